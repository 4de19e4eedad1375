/*
 * Logging level enum with a single member, WARNING, valued 0.
 */
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
    {
    public enum LoggerLevel
        {
        WARNING
        }
    }
