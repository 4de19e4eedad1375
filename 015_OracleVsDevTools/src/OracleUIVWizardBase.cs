/*
 * Runs a multi-page wizard dialog whose Next, Back, Finish and Cancel buttons drive a page stack.
 * Run seeds the history, enters the start page and shows the dialog. MoveNext pushes the current
 * page and enters its NextPage, MoveBack pops the previous page, and Finish or Cancel raise paired
 * before and after events and set the dialog result. Each page change goes through ExitPage then
 * EnterPage, which unhook and hook the page's capability events and recompute which buttons are
 * enabled from m_running, the wizard-level flags and the current page's flags.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Windows.Forms;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;

    public class OracleUIVWizardBase : OracleUIVDialogBase
    {
        #region Protected Fields
        /// <summary>
        /// Created in InitializeComponent; at run time Initialize replaces their designer captions
        /// with resource strings and wires their Click handlers.
        /// </summary>
        protected Button m_bCancel;
        protected Button m_bFinish;
        protected Button m_bNext;
        protected Button m_bBack;
        protected OracleUIVDynamicPanelContainer m_dpcPages;
        #endregion

        #region Private Event
        /// <summary>
        /// Backing delegates for the public events; each is null until a handler is added and goes
        /// back to null when the last one is removed.
        /// </summary>
        private EventHandler m_Starting;
        private EventHandler m_Started;
        private EventHandler m_Finishing;
        private EventHandler m_Finished;
        private EventHandler m_Cancelling;
        private EventHandler m_Cancelled;
        #endregion

        #region Private Fields
        /// <summary>
        /// Set true by Run and false by Finish or Cancel; every navigation method throws and every
        /// button is disabled while it is false.
        /// </summary>
        private bool m_running;
        /// <summary>
        /// Optional pages to preload into the Back history; it is read only when Run starts.
        /// </summary>
        private ICollection m_startHistory;
        /// <summary>
        /// Pages that can be returned to with Back; MoveNext, Finish and Cancel push onto it, and
        /// MoveBack pops from it.
        /// </summary>
        private Stack m_history;
        /// <summary>
        /// Must be null before EnterPage is called; callers clear it after ExitPage, which does
        /// not.
        /// </summary>
        private OracleUIVWizardPage m_currentPage;
        private OracleUIVWizardPage m_startPage;
        /// <summary>
        /// Wizard-level permissions that are ANDed with the current page's own flags; Initialize
        /// sets both to true.
        /// </summary>
        private bool m_canFinish;
        private bool m_canCancel;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Oracle.VsDevTools.OracleUIVWizardBase.InitializeComponent()", Justification = "It is from designer")]
        private void InitializeComponent()
        {
            this.m_bCancel = new System.Windows.Forms.Button();
            this.m_bFinish = new System.Windows.Forms.Button();
            this.m_bNext = new System.Windows.Forms.Button();
            this.m_bBack = new System.Windows.Forms.Button();
            this.m_dpcPages = new Oracle.VsDevTools.OracleUIVDynamicPanelContainer();
            this.SuspendLayout();
            // 
            // m_bCancel
            // 
            this.m_bCancel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_bCancel.Location = new System.Drawing.Point(456, 347);
            this.m_bCancel.Name = "m_bCancel";
            this.m_bCancel.Size = new System.Drawing.Size(75, 25);
            this.m_bCancel.TabIndex = 4;
            this.m_bCancel.Text = "Cancel";
            // 
            // m_bFinish
            // 
            this.m_bFinish.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_bFinish.Location = new System.Drawing.Point(372, 347);
            this.m_bFinish.Name = "m_bFinish";
            this.m_bFinish.Size = new System.Drawing.Size(75, 25);
            this.m_bFinish.TabIndex = 3;
            this.m_bFinish.Text = "&Finish";
            // 
            // m_bNext
            // 
            this.m_bNext.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_bNext.Location = new System.Drawing.Point(288, 347);
            this.m_bNext.Name = "m_bNext";
            this.m_bNext.Size = new System.Drawing.Size(75, 25);
            this.m_bNext.TabIndex = 2;
            this.m_bNext.Text = "&Next >";
            // 
            // m_bBack
            // 
            this.m_bBack.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_bBack.Location = new System.Drawing.Point(204, 347);
            this.m_bBack.Name = "m_bBack";
            this.m_bBack.Size = new System.Drawing.Size(75, 25);
            this.m_bBack.TabIndex = 1;
            this.m_bBack.Text = "< &Back";
            // 
            // m_dpcPages
            // 
            this.m_dpcPages.ActivePanel = null;
            this.m_dpcPages.Dock = DockStyle.Top;
            this.m_dpcPages.Location = new System.Drawing.Point(0, 0);
            this.m_dpcPages.Name = "m_dpcPages";
            this.m_dpcPages.NoActivePanelSize = new System.Drawing.Size(150, 150);
            this.m_dpcPages.Size = new System.Drawing.Size(544, 336);
            this.m_dpcPages.TabIndex = 0;
            this.m_dpcPages.UsePanelSize = false;
            // 
            // OracleUIVWizardBase
            // 
            this.AcceptButton = this.m_bFinish;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_bCancel;
            this.ClientSize = new System.Drawing.Size(544, 381);
            this.Controls.Add(this.m_dpcPages);
            this.Controls.Add(this.m_bCancel);
            this.Controls.Add(this.m_bFinish);
            this.Controls.Add(this.m_bNext);
            this.Controls.Add(this.m_bBack);
            this.Name = "OracleUIVWizardBase";
            this.ResumeLayout(false);
        }
        #endregion

        #region Public Event
        /// <summary>
        /// Raised first in Run, before the history is built; an exception from a handler aborts the
        /// launch, and a user-cancel exception makes Run return Cancel. The accessors read the
        /// delegate, build a combined copy and publish it with CompareExchange, retrying if another
        /// thread replaced the delegate in between, so concurrent adds are not lost.
        /// </summary>
        public event EventHandler Starting
        {
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            add
            {
                EventHandler event2;
                EventHandler event3 = this.m_Starting;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Combine(event2, value);
                    // CompareExchange returns the value it found, so any result other than the
                    // snapshot means another thread changed the field and the loop combines again
                    // against the newer delegate.
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Starting, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
            
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            remove
            {
                EventHandler event2;
                EventHandler event3 = this.m_Starting;
                do
                {
                    event2 = event3;
                    // Delegate.Remove yields null when the last handler is removed, which turns
                    // the null checks in Run, Finish and Cancel into no-ops.
                    EventHandler event4 = (EventHandler)Delegate.Remove(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Starting, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
        }

        /// <summary>
        /// Raised after the start page has been entered; an exception from a handler is logged and
        /// the wizard still opens.
        /// </summary>
        public event EventHandler Started
        {
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            add
            {
                EventHandler event2;
                EventHandler event3 = this.m_Started;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Combine(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Started, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
            
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            remove
            {
                EventHandler event2;
                EventHandler event3 = this.m_Started;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Remove(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Started, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
        }

        /// <summary>
        /// Raised by Finish before the current page is exited; a handler that throws stops the
        /// finish, leaving the page active and the wizard running.
        /// </summary>
        public event EventHandler Finishing
        {
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            add
            {
                EventHandler event2;
                EventHandler event3 = this.m_Finishing;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Combine(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Finishing, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
            
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            remove
            {
                EventHandler event2;
                EventHandler event3 = this.m_Finishing;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Remove(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Finishing, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
        }

        /// <summary>
        /// Raised after the last page has been exited; an exception is logged and the dialog still
        /// closes with OK.
        /// </summary>
        public event EventHandler Finished
        {
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            add
            {
                EventHandler event2;
                EventHandler event3 = this.m_Finished;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Combine(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Finished, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
            
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            remove
            {
                EventHandler event2;
                EventHandler event3 = this.m_Finished;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Remove(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Finished, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
        }

        /// <summary>
        /// Raised by Cancel before the current page is exited; a handler that throws keeps the
        /// wizard open on the current page.
        /// </summary>
        public event EventHandler Cancelling
        {
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event"), SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            add
            {
                EventHandler event2;
                EventHandler event3 = this.m_Cancelling;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Combine(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Cancelling, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
            
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event"), SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            remove
            {
                EventHandler event2;
                EventHandler event3 = this.m_Cancelling;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Remove(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Cancelling, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
        }

        /// <summary>
        /// Raised after the page has been exited on cancel; an exception is logged and the dialog
        /// result is still set to Cancel.
        /// </summary>
        public event EventHandler Cancelled
        {
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            add
            {
                EventHandler event2;
                EventHandler event3 = this.m_Cancelled;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Combine(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Cancelled, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
            
            [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Hier is the following event")]
            remove
            {
                EventHandler event2;
                EventHandler event3 = this.m_Cancelled;
                do
                {
                    event2 = event3;
                    EventHandler event4 = (EventHandler)Delegate.Remove(event2, value);
                    event3 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_Cancelled, event4, event2);
                }
                while ((object)event3 != (object)event2);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// All setup happens in Initialize; pages, the start page and the history are supplied
        /// afterwards by derived classes through the protected members.
        /// </summary>
        public OracleUIVWizardBase()
        {
            Initialize();
            return;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// In design mode only the controls are built, so the designer sees the literal captions
        /// and no navigation handlers are attached.
        /// </summary>
        private void Initialize()
        {
            if (this.DesignMode)
            {
                InitializeComponent();
                return;
            }

            this.SuspendLayout();

            InitializeComponent();

            // Captions are replaced after InitializeComponent, so the designer text (Finish, Next)
            // is kept only when design mode is true.
            this.m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            this.m_bFinish.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionFinish);
            this.m_bNext.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionNext);
            this.m_bBack.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionBack);

            this.ResumeLayout();

            this.m_bNext.Click += new EventHandler(OnBNextClick);
            this.m_bBack.Click += new EventHandler(OnBBackClick);
            this.m_bFinish.Click += new EventHandler(OnBFinishClick);
            this.m_bCancel.Click += new EventHandler(OnBCancelClick);

            // Both wizard-level flags start true, so by default the page flags alone decide
            // whether Finish and Cancel are enabled.
            this.m_canFinish = true;
            this.m_canCancel = true;

            // Each closing of the form pops one UIL context, whatever way the wizard ended.
            this.FormClosed += new FormClosedEventHandler(OracleUIVWizardBase_FormClosed);
        }

        void OracleUIVWizardBase_FormClosed(object sender, FormClosedEventArgs e)
        {
            OracleUILGlobal.PopUILContext();
        }

        /// <summary>
        /// Base OnLoad is called, so Load handlers attached to this form run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion
        
        #region Public Overrides
        /// <summary>
        /// Rebuilds the history and enters the start page before showing the dialog, so each call
        /// starts from StartPage with a fresh stack. Exceptions from setup or from showing the
        /// dialog return Cancel for a user-cancel exception and Abort for anything else, after
        /// logging.
        /// </summary>
        public override DialogResult Run(IWin32Window owner)
        {
            try
            {
                if (m_Starting != null)
                {
                    m_Starting(this, new EventArgs());
                }

                // new Stack(collection) pushes items in enumeration order, so the last item of
                // StartHistory is on top and is the first page reached by Back.
                if (m_startHistory == null)
                {
                    m_history = new Stack();
                }
                else
                {
                    m_history = new Stack(m_startHistory);
                }
                // A null start page is only logged: EnterPage then shows no panel and, because
                // every button needs a current page, all four buttons are disabled.
                if (m_startPage == null)
                {
                    OracleSVCDbg.WriteLine("StartPage == null");
                }
                m_running = true;
                // Cleared so the assertion in EnterPage holds even when Run is called again on the
                // same instance.
                m_currentPage = null;
                EnterPage(m_startPage, WizardEvent.Start);
                if (m_Started != null)
                {
                    try
                    {
                        m_Started(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.Run", "Exception when launching the wizard.", 0, ex);
                    }
                }
                
                // The base Run shows the dialog; Finish and Cancel end it by setting DialogResult.
                return base.Run(owner);
            }
            catch (Exception ex)
            {
                // Only an internal exception of type UserCancel is treated as a normal
                // cancellation; no activity-log entry is written for it.
                if (ex is OracleIntEx && ((OracleIntEx)ex).ExType == OracleIntExType.UserCancel)
                {
                    // User has cancelled the wizard launching; return Cancel.
                    return DialogResult.Cancel;
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.Run", "Exception when trying to launch the wizard. Aborting the wizard.", 0, ex);
                    return DialogResult.Abort;
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Unhooks the page's change events before calling OnExiting, so flag changes made while
        /// the page exits no longer update the buttons. It leaves m_currentPage set; callers must
        /// clear it before EnterPage.
        /// </summary>
        protected void ExitPage(WizardEvent wizardEvent, bool addToHistory)
        {
            if (m_currentPage != null)
            {
                // Removing a new delegate instance works because delegates compare equal when they
                // wrap the same method on the same target.
                m_currentPage.CanCancelChanged -= new EventHandler(OnCurrentPageCanCancelChanged);
                m_currentPage.CanFinishChanged -= new EventHandler(OnCurrentPageCanFinishChanged);
                m_currentPage.CanMoveBackChanged -= new EventHandler(OnCurrentPageCanMoveBackChanged);
                m_currentPage.CanMoveNextChanged -= new EventHandler(OnCurrentPageCanMoveNextChanged);
                m_currentPage.OnExiting(new OracleUIVWizardPage.WizardPageEventArgs(this, wizardEvent));
                // Back passes false, so the page being left is not pushed again; Next, Finish and
                // Cancel pass true.
                if (addToHistory)
                {
                    m_history.Push(m_currentPage);
                }
            }
            // The panel is cleared before the buttons are refreshed; m_currentPage is still set at
            // that point, so the buttons reflect the exited page's flags.
            m_dpcPages.ActivePanel = null;
            UpdateNavButtons();
            return;
        }

        /// <summary>
        /// Shows the page's panel, subscribes to its four capability events and calls OnEntered
        /// with the reason for entering. A null page clears the panel and leaves all buttons
        /// disabled.
        /// </summary>
        protected void EnterPage(OracleUIVWizardPage newPage, WizardEvent wizardEvent)
        {
            // Guards against entering a page while another is still hooked, which would leave the
            // old page's handlers attached.
            OracleSVCDbg.Assert(m_currentPage == null);
            m_currentPage = newPage;
            if (newPage == null)
            {
                m_dpcPages.ActivePanel = null;
            }
            else
            {
                m_dpcPages.ActivePanel = m_currentPage.Panel;
                m_currentPage.CanCancelChanged += new EventHandler(OnCurrentPageCanCancelChanged);
                m_currentPage.CanFinishChanged += new EventHandler(OnCurrentPageCanFinishChanged);
                m_currentPage.CanMoveBackChanged += new EventHandler(OnCurrentPageCanMoveBackChanged);
                m_currentPage.CanMoveNextChanged += new EventHandler(OnCurrentPageCanMoveNextChanged);
                // OnEntered runs after the handlers are attached, and the buttons are recomputed
                // afterwards, so flags the page sets on entry are reflected either way.
                m_currentPage.OnEntered(new OracleUIVWizardPage.WizardPageEventArgs(this, wizardEvent));
            }
            UpdateNavButtons();
            return;
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Must be set before Run; changes made after Run starts have no effect until the next Run.
        /// </summary>
        protected ICollection StartHistory
        {
            get
            {
                return m_startHistory;
            }
            set
            {
                m_startHistory = value;
            }
        }

        /// <summary>
        /// Must be set before Run; if it is null the wizard opens with no page.
        /// </summary>
        protected OracleUIVWizardPage StartPage
        {
            get
            {
                return m_startPage;
            }
            set
            {
                m_startPage = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Null between ExitPage and EnterPage and after Finish or Cancel.
        /// </summary>
        public OracleUIVWizardPage CurrentPage
        {
            get
            {
                return m_currentPage;
            }
        }

		/// <summary>
		/// Leaves the current page, pushes it onto the history and enters its NextPage. Layout is
		/// suspended so the panel swap redraws once, and the finally block resumes layout even if a
		/// page throws.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "arg1")]
        public void MoveNext()
        {
            // Throws unless the wizard is running, a page is current, it has a NextPage and it
            // allows moving on, matching the rule that enables the Next button.
            OracleSVCDbg.ThrowIf(!m_running || m_currentPage == null || m_currentPage.NextPage == null || !m_currentPage.CanMoveNext);
            this.SuspendLayout();
            try
            {
                ExitPage(WizardEvent.Next, true);
                // NextPage is read after OnExiting has run, so a page may choose its successor
                // while exiting.
                OracleUIVWizardPage arg1 = m_currentPage.NextPage;
                // Cleared before EnterPage to satisfy its assertion; ExitPage leaves the field
                // set.
                m_currentPage = null;
                EnterPage(arg1, WizardEvent.Next);
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Returns to the page on top of the history without pushing the current one, so Back then
        /// Next goes forward again through NextPage rather than through a stored forward list.
        /// </summary>
        public void MoveBack()
        {
            // A null current page is allowed here, so Back still works when history exists but no
            // page is showing, for example after a null start page with a preloaded StartHistory.
            OracleSVCDbg.ThrowIf(!m_running || (m_currentPage != null && !m_currentPage.CanMoveBack) || m_history.Count == 0);
            
            this.SuspendLayout();

            try
            {
                ExitPage(WizardEvent.Back, false);
                m_currentPage = null;
                // The history holds only wizard pages, because only ExitPage pushes onto it, with
                // m_currentPage, and StartHistory is expected to hold pages too; any other item
                // would fail this cast.
                OracleUIVWizardPage arg1 = (OracleUIVWizardPage)m_history.Pop();
                EnterPage(arg1, WizardEvent.Back);
            }
            finally
            {
                this.ResumeLayout(true);
            }

            return;
        }

        /// <summary>
        /// Raises Finishing, exits the current page with reason Finish, raises Finished and then
        /// sets the dialog result. Because an exception in Finishing escapes before the page is
        /// exited, it leaves the wizard unchanged on the current page.
        /// </summary>
        public void Finish()
        {
            // Same rule as the Finish button, except that the wizard-level CanFinish flag is not
            // checked here.
            OracleSVCDbg.ThrowIf(!m_running || (m_currentPage != null && !m_currentPage.CanFinish));

            if (m_Finishing != null)
            {
                m_Finishing(this, new EventArgs());
            }
            // The finished page is pushed onto the history like a Next step, so the stack ends
            // holding every page visited.
            ExitPage(WizardEvent.Finish, true);
            m_currentPage = null;
            if (m_Finished != null)
            {
                try
                {
                    m_Finished(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.Finish", "Exception when processing Finish event in the wizard.", 0, ex);
                }
            }
            // Cleared before DialogResult is set so any later navigation call throws.
            m_running = false;
            // Setting DialogResult on the shown dialog closes it, and base.Run in Run then returns
            // OK.
            DialogResult = DialogResult.OK;
            return;
        }

        /// <summary>
        /// Mirrors Finish with the Cancel events and result; an exception in Cancelling leaves the
        /// wizard open on the current page.
        /// </summary>
        public void Cancel()
        {
            // The wizard-level CanCancel flag is not checked here, only the page's own CanCancel.
            OracleSVCDbg.ThrowIf(!m_running || (m_currentPage != null && !m_currentPage.CanCancel));

            if (m_Cancelling != null)
            {
                m_Cancelling(this, new EventArgs());
            }
            ExitPage(WizardEvent.Cancel, true);
            m_currentPage = null;
            if (m_Cancelled != null)
            {
                try
                {
                    m_Cancelled(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.Cancel", "Exception when processing Cancel event in the wizard.", 0, ex);
                }
            }
            m_running = false;
            // Closes the dialog so Run returns Cancel.
            DialogResult = DialogResult.Cancel;
            return;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Recomputes all four buttons from the current state and moves focus to Finish whenever it
        /// is enabled.
        /// </summary>
        private void UpdateNavButtons()
        {
            UpdateBNext();
            UpdateBBack();
            UpdateBFinish();
            UpdateBCancel();
            // Add this line to work around .NET framework issue on focus
            if (m_bFinish.Enabled)
            {
                // Finish is also the AcceptButton, so pressing Enter while it is enabled finishes
                // the wizard.
                m_bFinish.Focus();
            }
        }

        /// <summary>
        /// Example: a running wizard on a page with CanMoveNext true but NextPage null keeps Next
        /// disabled, so the last page cannot move on.
        /// </summary>
        private void UpdateBNext()
        {
            m_bNext.Enabled = (m_running && m_currentPage != null && m_currentPage.CanMoveNext && m_currentPage.NextPage != null);
            return;
        }

        /// <summary>
        /// Back needs a non-empty history as well as the page's permission, so it is disabled on
        /// the first page unless StartHistory preloaded entries.
        /// </summary>
        private void UpdateBBack()
        {
            m_bBack.Enabled = (m_running && m_currentPage != null && m_currentPage.CanMoveBack && m_history.Count > 0);
            return;
        }

        /// <summary>
        /// Both the wizard-level flag and the page flag must be true; setting CanFinish to false
        /// disables Finish on every page.
        /// </summary>
        private void UpdateBFinish()
        {
            m_bFinish.Enabled = (m_running && m_canFinish && m_currentPage != null && m_currentPage.CanFinish);
            return;
        }

        /// <summary>
        /// Cancel is disabled with no current page, so a wizard opened with a null start page
        /// cannot be cancelled from the button.
        /// </summary>
        private void UpdateBCancel()
        {
            m_bCancel.Enabled = (m_running && m_canCancel && m_currentPage != null && m_currentPage.CanCancel);
            return;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// The click handlers call the public navigation methods and log any exception, so a failed
        /// step leaves the dialog open instead of ending the message loop.
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code will not throw in this case")]
        private void OnBNextClick(Object sender, System.EventArgs e)
        {
            try
            {
                MoveNext();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnBNextClick", "Exception when processing Next button click in the wizard.", 0, ex);
            }

            return;
        }

        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code probably should not throw here")]
        private void OnBBackClick(Object sender, System.EventArgs e)
        {
            try
            {
                MoveBack();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnBBackClick", "Exception when processing Back button click in the wizard.", 0, ex);
            }

            return;
        }

        /// <summary>
        /// Virtual so derived wizards can replace what Finish does on click, for example by
        /// checking input before calling Finish.
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code probably should not throw here")]
        protected virtual void OnBFinishClick(Object sender, System.EventArgs e)
        {
            try
            {
                Finish();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnBFinishClick", "Exception when processing Finish button click in the wizard.", 0, ex);
            }

            return;
        }

        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code probably should not throw here")]
        private void OnBCancelClick(Object sender, System.EventArgs e)
        {
            try
            {
                Cancel();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnBCancelClick", "Exception when processing Cancel button click in the wizard.", 0, ex);
            }

            return;
        }

        /// <summary>
        /// The four page-change handlers each refresh only the button their flag affects, and are
        /// attached only while their page is current.
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code will not throw in this case")]
        private void OnCurrentPageCanCancelChanged(Object sender, System.EventArgs e)
        {
            try
            {
                UpdateBCancel();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnCurrentPageCanCancelChanged", "Exception when enabling/disabling Cancel button in the current wizard page.", 0, ex);
            }

            return;
        }

        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code will not throw in this case")]
        private void OnCurrentPageCanMoveNextChanged(Object sender, System.EventArgs e)
        {
            try
            {
                UpdateBNext();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnCurrentPageCanMoveNextChanged", "Exception when enabling/disabling Next button in the current wizard page.", 0, ex);
            }

            return;
        }

        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code will not throw in this case")]
        private void OnCurrentPageCanMoveBackChanged(Object sender, System.EventArgs e)
        {
            try
            {
                UpdateBBack();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnCurrentPageCanMoveBackChanged", "Exception when enabling/disabling Back button in the current wizard page.", 0, ex);
            }

            return;
        }

        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", Justification="Code will not throw in this case")]
        private void OnCurrentPageCanFinishChanged(Object sender, System.EventArgs e)
        {
            try
            {
                UpdateBFinish();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardBase.OnCurrentPageCanFinishChanged", "Exception when enabling/disabling Finish button in the current wizard page.", 0, ex);
            }

            return;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Wizard-level permission ANDed with the current page's CanCancel when the Cancel button
        /// is enabled.
        /// </summary>
        public bool CanCancel
        {
            get
            {
                return m_canCancel;
            }
            set
            {
                // The button is refreshed only when the value really changes; setting the same
                // value does nothing.
                if (m_canCancel != value)
                {
                    m_canCancel = value;
                    UpdateBCancel();
                    return;
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Wizard-level permission ANDed with the current page's CanFinish when the Finish button
        /// is enabled; only a real change refreshes the button.
        /// </summary>
        public bool CanFinish
        {
            get
            {
                return m_canFinish;
            }
            set
            {
                if (m_canFinish != value)
                {
                    m_canFinish = value;
                    UpdateBFinish();
                    return;
                }
                else
                {
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Reason passed to a page's OnEntered or OnExiting: Start only on entering the first page
        /// in Run, Next and Back on both sides of a move, and Finish or Cancel only on exit.
        /// </summary>
        public enum WizardEvent
        {
            Start,
            Next,
            Back,
            Cancel,
            Finish,
        }
    }
}
