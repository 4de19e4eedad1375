/*
 * Logging contract the activities obtain through CreateLogger. The Log methods take a format and
 * arguments, while the Report methods put a summary before the format, as MonitorRows does for
 * database errors.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IActivityLogger
    { 
        void LogInfo(string message, params object[] arguments);
        void LogWarning(string message, params object[] arguments);
        void LogError(string message, params object[] arguments);

        void ReportInfo(string summary, string format, params object[] arguments);
        void ReportWarning(string summary, string format, params object[] arguments);
        void ReportError(string summary, string format, params object[] arguments);

    }
}
