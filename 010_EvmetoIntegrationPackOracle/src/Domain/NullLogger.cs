/*
 * Logger that discards every message and report. DatabaseActivity uses it when it creates a
 * gateway without a logger. A single shared instance is exposed, and the private constructor
 * prevents other instances.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class NullLogger : IActivityLogger
    {
        public static readonly NullLogger Instance = new NullLogger();

        private NullLogger()
        {
        }

        public void LogInfo(string message, params object[] arguments)
        {
        }

        public void LogWarning(string message, params object[] arguments)
        {
        }

        public void LogError(string message, params object[] arguments)
        {
        }

        public void ReportInfo(string summary, string format, params object[] arguments)
        {
        }

        public void ReportWarning(string summary, string format, params object[] arguments)
        {
        }

        public void ReportError(string summary, string format, params object[] arguments)
        {
        }
    }
}
