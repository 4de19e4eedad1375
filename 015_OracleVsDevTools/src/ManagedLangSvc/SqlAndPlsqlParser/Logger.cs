/*
 * Hands out one shared Logger, created on the first getLogger call; the class name argument does
 * not affect which instance is returned, and log accepts a level, text and exception.
 */
using System;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// Shared logger instance for the parser.
    /// </summary>
    public class Logger
    {
        private static Logger instance;

        public static Logger getLogger(string className)
        {
            if (instance == null)
            {
                instance = new Logger();
            }
            return instance;
        }

        public void log(LoggerLevel loggerLevel, string stackTrace, Exception e)
        {
        }
    }
}
