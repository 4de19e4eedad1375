/*
 * Times schema-compare work from the controller's progress notifications and writes the results to
 * the trace output. Population notifications with no processing item time a whole left or right
 * model population. Compare notifications are grouped into runs of consecutive objects of one
 * type: the stopwatch resumes for each object in a run and pauses between objects. When a
 * different type starts, the summed time and the count for the finished run are written. The
 * stopwatch, last type and count persist across calls, so the handler expects start and stop
 * notifications to arrive in order.
 */
using System.Diagnostics;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Used for performance testing of the Schema Comparing model and SC database provider
    /// </summary>
    class OracleScPerformanceTimer
    {
        /// <summary>
        /// Shared with derived timers, which use it for their own measurements.
        /// </summary>
        protected Stopwatch m_vStopWatch;

        /// <summary>
        /// Type of the current compare run; None means no run has been recorded yet.
        /// </summary>
        protected OracleScObjectType m_vLastObjectType;

        protected uint m_vObjectCount;

        #region constructors

        public OracleScPerformanceTimer()
        {
            m_vStopWatch = new Stopwatch();
        }

        #endregion constructors

        #region subscribers

        /// <summary>
        /// Handles progress notification events sent by controller and writes results into Trace console
        /// </summary>
        /// <param name="sender">sender of the notification</param>
        /// <param name="e">processing event data</param>
        public virtual void ProcessProgressNotification(object sender, OracleScProcessingEventArgs e)
        {
            switch (e.Operation)
            {
                case OracleScProcessingOperation.PopulateLeftModel:
                case OracleScProcessingOperation.PopulateRightModel:
                    {
                        OracleScPopulationNotificationData populationNotificationData = e.UserInfo as OracleScPopulationNotificationData;
                        // Only notifications without an item are timed here; item-level ones are
                        // handled by the detailed subclass.
                        if ((populationNotificationData != null) && (populationNotificationData.ProcessingItem == OracleScProcessingItem.None))
                        {
                            if (populationNotificationData.NotificationType == OracleScProcessingNotificationType.StartProcessing)
                            {
                                m_vStopWatch.Restart();
                            }
                            else /// OracleScProcessingNotificationType.StopProcessing
                            {
                                m_vStopWatch.Stop();

                                long msec = m_vStopWatch.ElapsedMilliseconds;

                                // The operation decides the label, so PopulateLeftModel prints
                                // left and PopulateRightModel prints right.
                                string trace = string.Format("Populate {0} model: for {1} took {2} s. and {3} ms.", e.Operation == OracleScProcessingOperation.PopulateLeftModel ? "left" : "right", 
                                    populationNotificationData.ObjectType, msec / 1000, msec % 1000);
                                Trace.WriteLine(trace);
                            }
                        }

                        break; ///OracleScProcessingOperation.PopulateLeftModel and OracleScProcessingOperation.PopulateRightModel
                    }
                case OracleScProcessingOperation.Compare:
                    {
                        OracleScComparisonNotificationData comparisonNotificationData = e.UserInfo as OracleScComparisonNotificationData;

                        if (comparisonNotificationData != null)
                        {
                            if (comparisonNotificationData.NotificationType == OracleScProcessingNotificationType.StartProcessing)
                            {
                                IOracleScObject pObject = comparisonNotificationData.LeftOperand;
                                // When the left operand is null, the right operand supplies the
                                // object type.
                                if (pObject == null)
                                {
                                    pObject = comparisonNotificationData.RightOperand;
                                }

                                // A type change closes the previous run. With 3 check constraints
                                // compared before a foreign key arrives, this writes "Compare 3
                                // objects of type CheckConstraint" with their summed time, then
                                // starts a new run at count 1.
                                if (m_vLastObjectType != pObject.ObjectType)
                                {
                                    if (m_vLastObjectType != OracleScObjectType.None)
                                    {
                                        long msec = m_vStopWatch.ElapsedMilliseconds;

                                        string trace = string.Format("Compare {0} objects of type {1}: took {2} s. and {3} ms.", m_vObjectCount, m_vLastObjectType, msec / 1000, msec % 1000);
                                        Trace.WriteLine(trace);
                                    }

                                    m_vLastObjectType = pObject.ObjectType;
                                    m_vObjectCount = 1;
                                    m_vStopWatch.Restart();
                                }
                                else
                                {
                                    ++m_vObjectCount;
                                    // Start, unlike Restart, resumes without clearing, adding this
                                    // object's time to the run total.
                                    m_vStopWatch.Start();
                                }

                            }
                            else
                            {
                                // Pausing on each stop keeps the time between comparisons out of
                                // the run total.
                                m_vStopWatch.Stop();
                            }
                        }

                        break; ///OracleScProcessingOperation.Compare
                    }
            } //switch (e.Operation)
        }

        #endregion subscribers
    } // class OracleScPerformanceTimer
} // Oracle.VsDevTools.SchemaCompare
