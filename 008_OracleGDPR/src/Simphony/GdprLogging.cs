/*
 * Client-side logger that sends GDPR log entries as GDPR_LOG network messages to the
 * check-and-posting address and returns only whether the send succeeded. A shared instance is kept
 * in a static field. The parameterless Instance returns null until the two-argument Instance has
 * been called, and later calls keep the first networking object and application name.
 */
using System;
using EMC.Data.Sql;
using Micros.PosCore.Extensibility.Networking;
using Newtonsoft.Json;
using Oracle.GDPR.Common;

namespace Oracle.GDPR.Simphony
{
    public class GdprLogging
    {
        private Networking m_networking;

        private static GdprLogging m_instance;
        public static GdprLogging Instance()
        {
            return m_instance;
        }

        public static GdprLogging Instance(Networking networking, string application)
        {
            if (m_instance == null)
            {
                m_instance = new GdprLogging(networking, application);
            }
            return m_instance;
        }

        private string m_application = "";

        public GdprLogging(Networking networking, string application)
        {
            m_networking = networking;
            m_application = application;
        }

        /// <summary>
        /// No period is set, so PeriodFrom stays DateTime.MinValue; the receiving service reads
        /// that as an entry without a period and leaves both period columns NULL.
        /// </summary>
        public bool WriteToLog(GdprFunction function, Int64 employeeID)
        {
            var logEntry = new GdprLogEntry() {Function = function, EmployeeID = employeeID};
            var stringData = JsonConvert.SerializeObject(logEntry);

            var message = new NetworkMessage()
            {
                Address = m_networking.AddressGenerator.FromCheckandPosting(),
                Application = m_application,
                Command = GdprNetworkService.Commands.GDPR_LOG.ToString(),
                DataAsUnicode = stringData
            };
            return m_networking.Send(message).IsSuccess;
        }

        /// <summary>
        /// Passing DateTime.MinValue as periodFrom makes the receiver treat the entry as having no
        /// period, and then periodTo is not stored either.
        /// </summary>
        public bool WriteToLog(GdprFunction function, Int64 employeeID, DateTime periodFrom, DateTime periodTo)
        {
            var logEntry = new GdprLogEntry() {Function = function, EmployeeID = employeeID, PeriodFrom = periodFrom, PeriodTo = periodTo};
            var stringData = JsonConvert.SerializeObject(logEntry);

            var message = new NetworkMessage()
            {
                Address = m_networking.AddressGenerator.FromCheckandPosting(),
                Application = m_application,
                Command = GdprNetworkService.Commands.GDPR_LOG.ToString(),
                DataAsUnicode = stringData
            };
            return m_networking.Send(message).IsSuccess;
        }
    }
}
