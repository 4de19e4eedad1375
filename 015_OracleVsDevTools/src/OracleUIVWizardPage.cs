/*
 * A wizard page that holds its navigation state (next page, panel and four flags for moving next,
 * moving back, finishing and cancelling) and raises a change event whenever one of these values
 * actually changes. The wizard drives the page by calling OnEntered, OnExiting, OnCancelled and
 * OnFinished with a WizardPageEventArgs. Each of these raises the matching public event.
 * Exceptions from subscribers are written to the debug output and the activity log and then
 * swallowed. The one exception is OnExiting, which rethrows user-cancel and connection-open-cancel
 * exceptions to its caller.
 */
using System;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wizard's UI layer base class
    /// </summary>
    public class OracleUIVWizardPage
    {
        #region public classes;

        /// <summary>
        /// Carries the wizard that raised the page event and which wizard event occurred; both
        /// fields are readonly and set only by the constructor.
        /// </summary>
        public class WizardPageEventArgs : System.EventArgs
        {
            public readonly OracleUIVWizardBase Wizard;
            public readonly OracleUIVWizardBase.WizardEvent WizardEvent;

            public WizardPageEventArgs(OracleUIVWizardBase wizard, OracleUIVWizardBase.WizardEvent wizardEvent)
            {
                Wizard = wizard;
                WizardEvent = wizardEvent;
            }
        }

        #endregion public classes

        #region public delegates;

        /// <summary>
        /// Shared signature of the Entered, Exiting, Cancelled and Finished events, so one handler
        /// can serve all four.
        /// </summary>
        public delegate void WizardPageEventHandler(object sender, OracleUIVWizardPage.WizardPageEventArgs args);

        #endregion public delegates

        #region public events;

        public event WizardPageEventHandler Entered;
        public event WizardPageEventHandler Exiting;
        public event WizardPageEventHandler Cancelled;
        public event WizardPageEventHandler Finished;

        /// <summary>
        /// Raised by the property setters with an empty EventArgs; subscribers read the new value
        /// back from the sender.
        /// </summary>
        public event System.EventHandler NextPageChanged;
        public event System.EventHandler PanelChanged;

        public event System.EventHandler CanMoveNextChanged;
        public event System.EventHandler CanMoveBackChanged;
        public event System.EventHandler CanFinishChanged;
        public event System.EventHandler CanCancelChanged;

        #endregion public events

        #region Constructor

        /// <summary>
        /// All four flags start true, so a new page permits every action until something clears a
        /// flag; assigning true here raises no change event.
        /// </summary>
        public OracleUIVWizardPage()
        {
            m_canMoveNext = true;
            m_canMoveBack = true;
            m_canFinish = true;
            m_canCancel = true;
        }

        #endregion Constructor

        #region Events Handling;

        /// <summary>
        /// Handles the Entered event
        /// </summary>
        /// <param name="args"></param>
        public void OnEntered(OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Skipping on a null event avoids a NullReferenceException when nothing is subscribed.
            if (Entered != null)
            {
                // If one subscriber throws, the later subscribers in the invocation list are not
                // called, but the exception is not passed on to the wizard.
                try
                {
                    Entered(this, args);
                }
                catch (System.Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnEntered",
                        "Exception when initializing on entering a wizard page.", 0, ex);
                }
            }
        }

        /// <summary>
        /// Handles the "Exiting" event
        /// </summary>
        /// <param name="args"></param>
        public void OnExiting(OracleUIVWizardPage.WizardPageEventArgs args)
        {
            if (Exiting != null)
            {
                try
                {
                    Exiting(this, args);
                }
                catch (System.Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnEntered",
                        "Exception when processing on exiting a wizard page.", 0, ex);

					// Because && binds tighter than ||, this reads as (OracleIntEx with
					// UserCancel) or DataConnectionOpenCanceledException; only these two cases
					// reach the caller, and all other exceptions stop here after logging.
					if (ex is OracleIntEx && (ex as OracleIntEx).ExType == OracleIntExType.UserCancel
						|| ex is Microsoft.VisualStudio.Data.DataConnectionOpenCanceledException)
					{
						throw ex;
					}
                }
            }
        }

        /// <summary>
        /// Handles the "Cancelled" event
        /// </summary>
        /// <param name="args"></param>
        public void OnCancelled(OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Same pattern as OnEntered: subscriber failures are logged and never reach the
            // wizard.
            if (Cancelled != null)
            {
                try
                {
                    Cancelled(this, args);
                }
                catch (System.Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnCancelled",
                        "Exception when processing Cancel event in a wizard page.", 0, ex);
                }
            }
        }

        /// <summary>
        /// Handles the "Finished" event
        /// </summary>
        /// <param name="args"></param>
        public void OnFinished(OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Finish failures are logged only, so the caller cannot tell from this call whether
            // finishing succeeded.
            if (Finished != null)
            {
                try
                {
                    Finished(this, args);
                }
                catch (System.Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnFinished",
                        "Exception when processing Finish event in a wizard page.", 0, ex);
                }
            }
        }

        #endregion Events Handling;

        #region Public Properties;

        /// <summary>
        /// The setter raises NextPageChanged only when a different page is assigned; assigning the
        /// same page again is silent.
        /// </summary>
        public OracleUIVWizardPage NextPage
        {
            get
            {
                return m_nextPage;
            }
            set
            {
                if (m_nextPage != value)
                {
                    m_nextPage = value;
                    if (NextPageChanged != null)
                    {
                        NextPageChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Same change-only notification as NextPage, raised through PanelChanged.
        /// </summary>
        public OracleUIVDynamicPanel Panel
        {
            get
            {
                return m_panel;
            }
            set
            {
                if (m_panel != value)
                {
                    m_panel = value;
                    if (PanelChanged != null)
                    {
                        PanelChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Example: setting true then false raises CanMoveNextChanged once, and setting false again
        /// raises nothing. CanMoveBack, CanFinish and CanCancel follow the same rule.
        /// </summary>
        public bool CanMoveNext
        {
            get { return m_canMoveNext; }
            set
            {
                if (m_canMoveNext != value)
                {
                    m_canMoveNext = value;
                    if (CanMoveNextChanged != null)
                    {
                        CanMoveNextChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        public bool CanMoveBack
        {
            get { return m_canMoveBack; }
            set
            {
                if (m_canMoveBack != value)
                {
                    m_canMoveBack = value;
                    if (CanMoveBackChanged != null)
                    {
                        CanMoveBackChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        public bool CanFinish
        {
            get { return m_canFinish; }
            set
            {
                if (m_canFinish != value)
                {
                    m_canFinish = value;
                    if (CanFinishChanged != null)
                    {
                        CanFinishChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        public bool CanCancel
        {
            get { return m_canCancel; }
            set
            {
                if (m_canCancel != value)
                {
                    m_canCancel = value;
                    if (CanCancelChanged != null)
                    {
                        CanCancelChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        #endregion Public Properties;

        #region OracleUIVWizardPage Private Data Members

        /// <summary>
        /// Null until assigned, which means no next page has been set.
        /// </summary>
        private OracleUIVWizardPage m_nextPage;

        private OracleUIVDynamicPanel m_panel;
        private bool m_canMoveNext;
        private bool m_canMoveBack;
        private bool m_canFinish;
        private bool m_canCancel;

        #endregion OracleUIVWizardPage Private Data Members
    }
}
