using System;
using System.Data.SqlTypes;
using Oracle.GDPR;
using Oracle.GDPR.Common;
using Oracle.GDPR.Simphony;
using Xunit;

namespace Gdpr.Tests
{
    public class AutoPurgeTimerTests
    {
        /// <summary>The project's mock controller (365 days), keeping what the timer hands it.</summary>
        private class Controller : MockGdprController, IGdprDataController
        {
            public DateTime? From, To;
            public GdprLogEntry Logged;
            public string Log;
            public Exception PurgeFailure;

            public new void PurgeData(DateTime from, DateTime to)
            {
                if (PurgeFailure != null)
                    throw PurgeFailure;
                From = from;
                To = to;
            }

            public new bool WriteToGdprLog(GdprLogEntry logEntry)
            {
                Logged = logEntry;
                return true;
            }

            public new void WriteToLog(string log)
            {
                Log = log;
            }
        }

        [Fact]
        public void PurgesUpToTheCutOffDateAndLogsIt()
        {
            var controller = new Controller { AutoPurgeEnabled = true };

            new AutoPurgeTimer(controller).RunAutoPurge(null, null);

            Assert.Equal(SqlDateTime.MinValue.Value, controller.From);
            Assert.Equal(DateTime.Now.Date.AddDays(-365), controller.To);
            Assert.Equal(GdprFunction.AutoPurge, controller.Logged.Function);
            Assert.Equal(0, controller.Logged.EmployeeID);
            Assert.Equal(controller.To, controller.Logged.PeriodTo);
        }

        [Fact]
        public void DoesNothingWhileDisabled()
        {
            var controller = new Controller { AutoPurgeEnabled = false };

            new AutoPurgeTimer(controller).RunAutoPurge(null, null);

            Assert.Null(controller.From);
            Assert.Null(controller.Logged);
        }

        [Fact]
        public void PurgeFailureIsLoggedNotThrown()
        {
            var controller = new Controller { AutoPurgeEnabled = true, PurgeFailure = new InvalidOperationException("db down") };

            new AutoPurgeTimer(controller).RunAutoPurge(null, null);

            Assert.StartsWith("GDPR AutoPurge has raised an exception. Message: db down", controller.Log);
            Assert.Null(controller.Logged);
        }
    }
}
