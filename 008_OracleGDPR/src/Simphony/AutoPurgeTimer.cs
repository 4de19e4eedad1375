/*
 * Hourly timer that runs the controller's auto purge. On each tick, if auto purge is enabled, it
 * purges data from the earliest SQL datetime up to midnight AutoPurgeDays days before today, then
 * records an AutoPurge GDPR log entry. The constructor only configures the timer and subscribes to
 * Elapsed; the owner must start it before any tick happens.
 */
using System;
using System.Data.SqlTypes;
using System.Timers;
using Oracle.GDPR.Common;

namespace Oracle.GDPR.Simphony
{
    public class AutoPurgeTimer : System.Timers.Timer
    {
        private readonly IGdprDataController _controller;
        public AutoPurgeTimer(IGdprDataController controller)
        {
            _controller = controller;
            Interval = TimeSpan.FromHours(1).TotalMilliseconds;
            AutoReset = true;
            Elapsed += RunAutoPurge;
        }

        public void RunAutoPurge(object sender, ElapsedEventArgs args)
        {
            if (!_controller.AutoPurgeEnabled)
                return;
            try
            {
                var periodFrom = SqlDateTime.MinValue.Value;
                // The enabled flag and the day count are read from the controller on every tick;
                // with AutoPurgeDays 30, periodTo is 00:00 on the date 30 days before today.
                var periodTo = DateTime.Now.Date.AddDays(-_controller.AutoPurgeDays);

                _controller.PurgeData(periodFrom, periodTo);
                _controller.WriteToGdprLog(new GdprLogEntry()
                {
                    EmployeeID = 0,
                    Function = GdprFunction.AutoPurge,
                    PeriodFrom = periodFrom,
                    PeriodTo = periodTo
                });
            }
            catch (Exception e)
            {
                // An exception from either the purge or the GDPR log write ends up here and is
                // written to the controller's general log. Because it is caught, the
                // auto-resetting timer keeps firing every hour.
                _controller.WriteToLog(
                    "GDPR AutoPurge has raised an exception. Message: " + e.Message + "; StackTrace: " +
                    e.StackTrace);
            }
        }
    }
}
