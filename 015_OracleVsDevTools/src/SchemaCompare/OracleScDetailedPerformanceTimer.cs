/*
 * Writes per-step population timings to the trace output, one line for each timed step of building
 * the left or right model. It overrides the base handler without calling it and handles only
 * population notifications whose processing item is set. This is the complement of the base class,
 * which times the whole population where the item is None; compare notifications are ignored here.
 * The inherited stopwatch is restarted on a start notification, and is stopped and reported on any
 * other notification type.
 */
using System;
using System.Diagnostics;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Detailed performance timer for testing model and db provider performance with measures for whole comparison process
    /// </summary>
    class OracleScDetailedPerformanceTimer : OracleScPerformanceTimer
    {
        #region Constructor

        public OracleScDetailedPerformanceTimer()
        {
        }

        #endregion

        #region subscribers

        /// <summary>
        /// Handles progress notification events sent by controller and writes results into Trace console
        /// </summary>
        /// <param name="sender">sender of the notification</param>
        /// <param name="e">processing event data</param>
        public override void ProcessProgressNotification(object sender, OracleScProcessingEventArgs e)
        {
            switch (e.Operation)
            {
                case OracleScProcessingOperation.PopulateLeftModel:
                case OracleScProcessingOperation.PopulateRightModel:
                    {
                        OracleScPopulationNotificationData populationNotificationData = e.UserInfo as OracleScPopulationNotificationData;
                        // A null payload, or an item of None, is left alone, so only item-level
                        // notifications are timed.
                        if ((populationNotificationData != null) && (populationNotificationData.ProcessingItem != OracleScProcessingItem.None))
                        {
                            if (populationNotificationData.NotificationType == OracleScProcessingNotificationType.StartProcessing)
                            {
                                // Restart zeroes the elapsed time, so each step is measured on its
                                // own rather than added to the previous one.
                                m_vStopWatch.Restart();
                            }
                            else /// OracleScProcessingNotificationType.StopProcessing
                            {
                                m_vStopWatch.Stop();

                                long msec = m_vStopWatch.ElapsedMilliseconds;

                                // If the item is none of the three below, the label stays empty
                                // and the line is still written with the object type and time.
                                string processingItemLabel = string.Empty;

                                switch (populationNotificationData.ProcessingItem)
                                {
                                    case OracleScProcessingItem.RetrieveDataFromDB:
                                        {
                                            processingItemLabel = "Retrieve Data from DB";
                                            break;
                                        }
                                    case OracleScProcessingItem.ExtractData_CreateModelObjects:
                                        {
                                            processingItemLabel = "Extract Data and Create Model Objects";
                                            break;
                                        }
                                    case OracleScProcessingItem.SortObjectCollection:
                                        {
                                            processingItemLabel = "Sort Object Collection";
                                            break;
                                        }
                                }

                                // Milliseconds are split into seconds and remainder with integer
                                // division, so 2345 ms prints as 2 s. and 345 ms.
                                string trace = string.Format("{0}: for {1} took {2} s. and {3} ms.", processingItemLabel, populationNotificationData.ObjectType, msec / 1000, msec % 1000);
                                Trace.WriteLine(trace);
                            }
                        }

                        break; ///OracleScProcessingOperation.PopulateLeftModel and OracleScProcessingOperation.PopulateRightModel
                    }
                // All other operations, including Compare, produce no output from this timer.
                default:
                    {
                        break;
                    }
            } //switch (e.Operation)
        }

        #endregion subscribers
    } // OracleScDetailedPerformanceTimer
} // Oracle.VsDevTools.SchemaCompare
