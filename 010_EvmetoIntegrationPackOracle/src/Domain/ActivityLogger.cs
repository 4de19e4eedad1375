/*
 * Forwards log messages and report events to an Orchestrator activity response, and does nothing
 * when no response was given. The Log methods format the message with the invariant culture and
 * put the context in front of it. The Report methods pass the summary as given and format only the
 * details, through Strings.FormatInvariant.
 */
using System.Globalization;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class ActivityLogger : IActivityLogger
    {
        /// <summary>
        /// Label shown in square brackets before every Log message; Report events do not carry it.
        /// </summary>
        private readonly string _context;
        private readonly IActivityResponse _response;

        public ActivityLogger(string context, IActivityResponse response)
        {
            _context = context;
            _response = response;
        }
        public void LogInfo(string message, params object[] arguments)
        {
            _response?.LogInfoMessage(Format(message, arguments));
        }

        public void LogWarning(string message, params object[] arguments)
        {
            _response?.LogWarningMessage(Format(message, arguments));
        }

        public void LogError(string message, params object[] arguments)
        {
            _response?.LogErrorMessage(Format(message, arguments));
        }

        public void ReportInfo(string summary, string format, params object[] arguments)
        {
            if(_response != null)
            {
                var details = Strings.FormatInvariant(format, arguments);
                _response.ReportInfoEvent(summary, details);
            }
        }

        public void ReportWarning(string summary, string format, params object[] arguments)
        {
            if(_response != null)
            {
                var details = Strings.FormatInvariant(format, arguments);
                _response.ReportWarningEvent(summary, details);
            }
        }

        public void ReportError(string summary, string format, params object[] arguments)
        {
            if(_response != null)
            {
                var details = Strings.FormatInvariant(format, arguments);
                _response.ReportErrorEvent(summary, details);
            }
        }

        /// <summary>
        /// Formats twice with the invariant culture: first the caller's arguments into the message,
        /// then the context prefix. For context "Select Rows" and LogInfo("Read {0} rows", 3) the
        /// result is "[Select Rows] Read 3 rows". The message is a format string, so literal braces
        /// in it must be doubled.
        /// </summary>
        private string Format(string message, params object[] arguments)
        {
            var details = string.Format(CultureInfo.InvariantCulture, message, arguments);
            return string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", _context, details);
        }
    }
}
