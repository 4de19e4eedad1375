/*
 * Shows one ADDM action in a panel: its name and description and, when the action carries both a
 * SQL id and SQL text, a tab control with that SQL. For actions whose code is RunSQLTuningAdvisor,
 * InitContent looks up an existing tuning task and shows the Tune SQL button. That button starts
 * an asynchronous tuning task through the document data, or cancels the running one.
 * OnSQLTuningTaskCompletion moves to the UI thread, resets the button and replaces the tuning tab
 * with a new OracleUIVTuneSQLPanel. AdjustSize lays out every control by hand on each resize, and
 * m_bInit keeps it idle until InitializeComponent has created the controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    // this is the panel to display the detail information of an individual ADDM finding
    internal class OracleUIVADDMActionPanel : OracleUIVADDMPanelBase
    {
        /// <summary>
        /// The button caption is the only state: if it reads the TuneSQL text a task is started,
        /// otherwise one is taken to be running and is cancelled. The caption changes only when the
        /// document data reports success, so a failed start or cancel leaves it unchanged.
        /// </summary>
        private void OnClickTuneSQL(object obj, EventArgs args)
        {
            OracleUILADDMDocData pDocData = (OracleUILADDMDocData)UIVDocView.UILDocData;

            // Returns before touching the cursor or button if the document's connection check
            // fails.
            if (!OracleUILADDMUtils.CheckConnection(pDocData.ConnCtx, false))
                return;

            //
            // set the cursor to the busy state
            //  
            Cursor currCursor = Cursor.Current;
            // The previous cursor is restored in the finally block, even when the start or cancel
            // call throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (m_btnTuneSQL.Text == OracleSVCRes.GetString(OracleRESStr.TuneSQL))
                {
                    // Starts tuning for the SQL id currently shown in m_tbSQLID, passing this
                    // panel along.
                    if (pDocData.ExecuteSQLTuningTaskAsync(this, m_tbSQLID.Text, true))
                    {
                        m_btnTuneSQL.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);

                        // Clears the results of any earlier tuning run so they do not stay on
                        // screen while the new task runs.
                        if (m_tuneSQLPanel != null)
                            m_tuneSQLPanel.ClearResults();
                    }
                }
                else
                {
                    if (pDocData.CancelSQLTuningTask())
                    {
                        m_btnTuneSQL.Text = OracleSVCRes.GetString(OracleRESStr.TuneSQL);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so the caption keeps whatever value it had
                // before the failing call.
                OracleSVCDbg.WriteLine(e);
            }
            finally
            {
                //
                // finally reset the cursor
                //
                Cursor.Current = currCursor;
            }
        }

        // This method is called when the sql tuning execution has finished.
        //
        internal override void OnSQLTuningTaskCompletion(SQLTuningAdvisorTaskExecution taskExec)
        {
            // Controls may only be touched on the UI thread; any other caller goes through the
            // else branch, which re-enters this method by BeginInvoke.
            if (InvokeRequired == false)
            {
                //
                // re-enable the UI controls
                //
                m_btnTuneSQL.Text = OracleSVCRes.GetString(OracleRESStr.TuneSQL);

                // The caption is reset before the null check, so the button returns to its start
                // state even when no execution is passed.
                if (taskExec == null)
                    return;

                taskExec.Initialize();

                //
                // remove the Tune SQL tab if we are viewing one
                //
                if (m_tuneSQLPanel != null)
                {
                    // Detaches the tab page and the old panel and drops the reference before
                    // AddTuneSQLPage builds the new one, so only one tuning panel is held at a
                    // time.
                    m_tcOutput.Controls.Remove(m_tpTuneSQL);

                    m_tpTuneSQL.Controls.Remove(m_tuneSQLPanel);

                    m_tuneSQLPanel = null;
                }

                //
                // add a tuneSQL tab
                //
                AddTuneSQLPage(taskExec);
            }
            else
            {
                OnSQLTuningTaskCompletionDelegate pIMI = new OnSQLTuningTaskCompletionDelegate(OnSQLTuningTaskCompletion);

                // Queues this same method on the UI thread, then blocks the calling thread until
                // it has run. EndInvoke collects the result and rethrows any exception raised on
                // the UI thread.
                IAsyncResult res = BeginInvoke(pIMI, new object[] { taskExec });

                // Wait for the end of the call and then explictly call End().
                res.AsyncWaitHandle.WaitOne(-1, true);

                EndInvoke(res);
            }
        }

        /// <summary>
        /// InitializeComponent never adds the explain plan page to the tab control, so it is
        /// attached on first use and then selected.
        /// </summary>
        private void OnClickExplainPlan(object obj, EventArgs args)
        {
            //
            // back to explain plan tab
            //
            if (!m_tcOutput.Controls.Contains(m_tpExplainPlan))
                m_tcOutput.Controls.Add(m_tpExplainPlan);

            m_tcOutput.SelectedTab = m_tpExplainPlan;
        }

        /// <summary>
        /// Only stores the action and builds the controls; the action's data is shown later by
        /// InitContent.
        /// </summary>
        internal OracleUIVADDMActionPanel(ADDMTaskAction taskAction, OracleUIVADDMDocView uiv) : base(uiv) 
        {
            m_taskAction = taskAction;
            m_bInit = false;
            m_tuneSQLPanel = null;

            InitializeComponent();

            // Check if the controls have tooltips
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        /// <summary>
        /// Worked example at the initial size of 417x399 with margins and gaps of 5: boxWidth = 417
        /// - 10 = 407, the output panel starts at y = 5 + 125 + 5 = 135, and its height is 399 -
        /// 125 - 5 - 10 - 5 = 254.
        /// </summary>
        private void AdjustSize()
        {
            if (!m_bInit)
                return;

            int width = Size.Width;
            int height = Size.Height;

            int actionHeight = 125;
            int boxWidth = width - m_marginX * 2;

            m_pAction.Location = new System.Drawing.Point(m_marginX, m_marginY);

            m_pAction.Size = new System.Drawing.Size(boxWidth, actionHeight);

            m_pActionDetail.Location = new System.Drawing.Point(m_marginX, m_marginY);

            m_pOutput.Location = new System.Drawing.Point(m_marginX, m_pAction.Bottom + m_gapY);

            m_pOutput.Size = new System.Drawing.Size(boxWidth, height - actionHeight - m_gapY - 2*m_marginX - m_gapY);

            //
            // Adjust the var's in the  Action panel and associated buttons
            //
            m_pActionDetail.Location = new System.Drawing.Point(m_marginX, m_marginY);

            // Leaves space below the detail panel for the button row: its height is the action box
            // height less two margins, one button height and two gaps.
            m_pActionDetail.Size = new System.Drawing.Size(m_pAction.Width - 2 * m_marginX, m_pAction.Height - 2 * m_marginY - m_btnExplain.Height - 2*m_gapY);

            m_lActionName.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);

            m_tbActionName.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);

            m_tbActionName.Size = new System.Drawing.Size(m_pActionDetail.Width - m_textBoxMarginX - m_marginX, 20);

            m_lActionDesc.Location = new System.Drawing.Point(m_labelMarginX, m_tbActionName.Bottom + m_gapY);

            m_tbActionDesc.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbActionName.Bottom + m_gapY);

            m_tbActionDesc.Size = new System.Drawing.Size(m_pActionDetail.Width - m_textBoxMarginX - m_marginX, 40);


            // The buttons are right-aligned under the detail panel, with Explain placed m_gapX to
            // the left of Tune SQL.
            m_btnTuneSQL.Location = new System.Drawing.Point(m_pActionDetail.Right - m_btnTuneSQL.Width, m_pActionDetail.Bottom + m_gapY);

            m_btnExplain.Location = new System.Drawing.Point(m_btnTuneSQL.Left - m_gapX - m_btnExplain.Width, m_pActionDetail.Bottom + m_gapY);
            //
            // Adjust the var's in the  output panel
            //
            m_tcOutput.Location = new System.Drawing.Point(m_marginX, 0);

            m_tcOutput.Size = new System.Drawing.Size(m_pOutput.Width - 2 * m_marginX, m_pOutput.Height);

            m_lSQLID.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);

            m_tbSQLID.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);

            m_tbSQLID.Size = new System.Drawing.Size(m_tcOutput.Width - m_textBoxMarginX - m_marginX - m_gapX, 20);

            m_lSQLText.Location = new System.Drawing.Point(m_labelMarginX, m_tbSQLID.Bottom + m_gapY);

            m_tbSQLText.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbSQLID.Bottom + m_gapY);

            // The SQL text box fills the rest of the tab control's client height, less two gaps
            // and 20 pixels.
            m_tbSQLText.Size = new System.Drawing.Size(m_tcOutput.Width - m_textBoxMarginX - m_marginX - m_gapX, m_tcOutput.ClientSize.Height - m_tbSQLText.Top - m_gapY*2 - 20);
        }

        /// <summary>
        /// Creates the controls and hides the SQL fields and buttons until InitContent decides what
        /// to show. Only the SQL tab is added to the tab control; the tuning and explain plan pages
        /// are created here but attached later. m_bInit is set before AdjustSize runs, because
        /// AdjustSize does nothing until then.
        /// </summary>
        private void  InitializeComponent()
        {
            m_pAction = new System.Windows.Forms.Panel();
            m_pActionDetail = new System.Windows.Forms.Panel();

            m_pOutput = new System.Windows.Forms.Panel();

            //
            //Initialize the action panel contents
            //
            m_tbActionName = new System.Windows.Forms.TextBox();
            m_lActionName = new System.Windows.Forms.Label();
            m_tbActionDesc = new System.Windows.Forms.TextBox();
            m_lActionDesc = new System.Windows.Forms.Label();
            //
            // Initialize the buttons in the action panel
            //
            m_btnExplain = new System.Windows.Forms.Button();
            m_btnTuneSQL = new System.Windows.Forms.Button();

            //
            // Initialize the sql id & text in the output panel's tuning pane
            //
            m_tbSQLID = new System.Windows.Forms.TextBox();
            m_lSQLID = new System.Windows.Forms.Label();
            m_tbSQLText = new System.Windows.Forms.TextBox();
            m_lSQLText = new System.Windows.Forms.Label();
            //
            // create the output panel
            //
            m_tcOutput = new System.Windows.Forms.TabControl();
            m_tpSQL = new System.Windows.Forms.TabPage();
            m_tpExplainPlan = new System.Windows.Forms.TabPage();
            m_tpTuneSQL = new System.Windows.Forms.TabPage();

            m_dgvExplainPlan = new System.Windows.Forms.DataGridView();

            SuspendLayout();
            //
            // create the action panel
            //
            m_pAction.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
            m_pAction.Name = "m_pAction";
            m_pAction.TabIndex = 1;
            AddControl(m_pAction);
            //
            // create the action detail panel
            //
            m_pActionDetail.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
            m_pActionDetail.Name = "m_pActionDetail";
            m_pActionDetail.TabIndex = 1;
            m_pAction.Controls.Add(m_pActionDetail);

            //
            // initialize the action name related variables
            //
            m_lActionName.AutoSize = true;
            m_lActionName.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
            m_lActionName.Name = "m_lActionName";
            m_lActionName.TabIndex = 1;
            m_lActionName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionName);
            m_pActionDetail.Controls.Add(m_lActionName);

            m_tbActionName.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);
            m_tbActionName.Name = "m_tbActionName";
            m_tbActionName.ReadOnly = true;
            m_tbActionName.Size = new System.Drawing.Size(202, 20);
            m_tbActionName.TabIndex = 2;
            m_pActionDetail.Controls.Add(m_tbActionName);

            //
            // initialize the action description related variables
            //
            m_lActionDesc.AutoSize = true;
            m_lActionDesc.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
            m_lActionDesc.Name = "m_lActionDesc";
            m_lActionDesc.TabIndex = 1;
            m_lActionDesc.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDescriptionLabel);
            m_pActionDetail.Controls.Add(m_lActionDesc);

            m_tbActionDesc.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);
            m_tbActionDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            m_tbActionDesc.Multiline = true;
            m_tbActionDesc.Name = "m_tbActionDesc";
            m_tbActionDesc.ReadOnly = true;
            m_tbActionDesc.Size = new System.Drawing.Size(202, 20);
            m_tbActionDesc.TabIndex = 2;
            m_pActionDetail.Controls.Add(m_tbActionDesc);
            //
            // create the explain button
            //
            m_btnExplain.AutoSize = true;
            m_btnExplain.Name = "m_btnExplain";
            m_btnExplain.Text = OracleSVCRes.GetString(OracleRESStr.CaptionExplainPlanPage);
            m_btnExplain.Size = new System.Drawing.Size(172, 20);
            m_btnExplain.TabIndex = 2;

            m_btnExplain.Visible = false;
            m_btnExplain.Click += new System.EventHandler(OnClickExplainPlan);
            m_pAction.Controls.Add(m_btnExplain);
            // 
            // m_btnTuneSQL
            // 
            m_btnTuneSQL.AutoSize = true;
            m_btnTuneSQL.Name = "m_btnTuneSQL";
            m_btnTuneSQL.Text = OracleSVCRes.GetString(OracleRESStr.TuneSQL);
            m_btnTuneSQL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            m_btnTuneSQL.Size = new System.Drawing.Size(172, 20);
            m_btnTuneSQL.TabIndex = 2;
            m_btnTuneSQL.Visible = false;
            m_btnTuneSQL.Click += new System.EventHandler(OnClickTuneSQL);
            m_pAction.Controls.Add(m_btnTuneSQL);
            //
            // create the output panel
            //
            m_pOutput.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
            m_pOutput.Name = "m_pOutput";
            m_pOutput.TabIndex = 1;
            AddControl(m_pOutput);

            m_tcOutput.Name = "m_tcOutput";
            m_tcOutput.TabIndex = 1;
            m_tcOutput.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDescriptionColumn);
            m_tcOutput.Visible = false;
            m_pOutput.Controls.Add(m_tcOutput);

            m_tpSQL.Name = "m_tpSQL";
            m_tpSQL.TabIndex = 1;
            m_tpSQL.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSQL);
            m_tcOutput.Controls.Add(m_tpSQL);

            m_tpTuneSQL.Name = "m_tpTuneSQL";
            m_tpTuneSQL.TabIndex = 1;
            m_tpTuneSQL.Text = OracleSVCRes.GetString(OracleRESStr.TuneSQL);

            m_tpExplainPlan.Name = "m_tpExplainPlan";
            m_tpExplainPlan.TabIndex = 1;
            m_tpExplainPlan.Text = OracleSVCRes.GetString(OracleRESStr.CaptionExplainPlanPage);

            m_dgvExplainPlan.Dock = DockStyle.Fill;
            m_dgvExplainPlan.Name = "m_dgvExplainPlan";
            m_dgvExplainPlan.ReadOnly = true;
            m_dgvExplainPlan.TabIndex = 1;
            m_dgvExplainPlan.AutoGenerateColumns = false;
            m_dgvExplainPlan.BackgroundColor = Color.White;

            // basically just following the macro generated code from the form designer here
            #region winformstuff
            this.m_dgvExplainPlan.AllowUserToAddRows = false;
            this.m_dgvExplainPlan.AllowUserToDeleteRows = false;
            this.m_dgvExplainPlan.AllowUserToOrderColumns = false;
            this.m_dgvExplainPlan.RowHeadersVisible = false;
            this.m_dgvExplainPlan.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvExplainPlan.MultiSelect = false;
            #endregion

            m_tpExplainPlan.Controls.Add(m_dgvExplainPlan);

            // initialize the sql id variables
            //
            m_lSQLID.AutoSize = true;
            m_lSQLID.Name = "m_lSQLID";
            m_lSQLID.TabIndex = 1;
            m_lSQLID.Text = OracleSVCRes.GetString(OracleRESStr.CaptionId);

            m_lSQLID.Visible = false;
            m_tpSQL.Controls.Add(m_lSQLID);

            m_tbSQLID.Name = "m_tbSQLID";
            m_tbSQLID.ReadOnly = true;
            m_tbSQLID.TabIndex = 2;

            m_tbSQLID.Visible = false;
            m_tpSQL.Controls.Add(m_tbSQLID);

            //
            // initialize the sql text variables
            // 
            m_lSQLText.AutoSize = true;
            m_lSQLText.Name = "m_lSQLText";
            m_lSQLText.TabIndex = 1;
            m_lSQLText.Text = OracleSVCRes.GetString(OracleRESStr.MenuCaptionText);
            
            m_lSQLText.Visible = false;
            m_tpSQL.Controls.Add(m_lSQLText);

            m_tbSQLText.Name = "m_tbSQLText";
            m_tbSQLText.Multiline = true;
            m_tbSQLText.ScrollBars = ScrollBars.Vertical;
            m_tbSQLText.ReadOnly = true;
            m_tbSQLText.Size = new System.Drawing.Size(202, 20);
            m_tbSQLText.TabIndex = 2;

            m_tbSQLText.Visible = false;
            m_tpSQL.Controls.Add(m_tbSQLText);

            m_bInit = true;

            // Adjust tab size
            AdjustSize();

            AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Size = new System.Drawing.Size(417, 399);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Both size events run the same layout. AdjustSize only assigns positions and sizes, so
        /// running it twice for one resize is harmless.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e) 
        {
            base.OnSizeChanged(e);

            AdjustSize();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            AdjustSize();
        }

        /// <summary>
        /// Fills the controls from the stored action. Its SQL id field feeds both the tuning task
        /// lookup below and the Tune SQL click.
        /// </summary>
        internal override void InitContent()
        {
            m_tbActionName.Text = m_taskAction.DisplayName;

            m_tbActionDesc.Text = m_taskAction.Description;

            // The SQL section is shown only when both the id and the text differ from the empty
            // string; otherwise the tab control stays hidden and m_tbSQLID keeps no text.
            if (m_taskAction.SQLStatement.SqlId != string.Empty
                && m_taskAction.SQLStatement.SqlText != string.Empty)
            {
                m_tcOutput.Visible = true;

                m_lSQLID.Visible = true;
                m_tbSQLID.Visible = true;
                m_tbSQLID.Text = m_taskAction.SQLStatement.SqlId;

                m_lSQLText.Visible = true;
                m_tbSQLText.Visible = true;
                // Control characters are passed through ReplaceCntlChar before the text is
                // displayed.
                m_tbSQLText.Text = OracleUILHelper.ReplaceCntlChar(m_taskAction.SQLStatement.SqlText);
            }

            // Only RunSQLTuningAdvisor actions show the tune button and look up an existing tuning task. A
            // failed lookup is logged and the button is still shown.
            if (m_taskAction.ActionCode == ActionCode.RunSQLTuningAdvisor)
            {
                try
                {
                    OracleUILADDMDocData pDocData = (OracleUILADDMDocData)UIVDocView.UILDocData;

                    // The lookup uses the separate ConnCtxSQLTune connection and the SQL id text
                    // box, which is empty when the SQL section above was skipped.
                    SQLTuningAdvisorTaskExecution taskExec = OracleUILADDMUtils.GetSQLTuningTask(
                        pDocData.ConnCtxSQLTune,
                        pDocData.Task,
                        m_tbSQLID.Text);

                    if (taskExec != null)
                    {
                        taskExec.Initialize();

                        AddTuneSQLPage(taskExec);
                    }
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }

                m_btnTuneSQL.Visible = true;
            }
        }

        /// <summary>
        /// Builds the tuning panel on the main ConnCtx and forwards its implement start and finish
        /// events to the document data. It then adds the tuning tab and selects it.
        /// OnSQLTuningTaskCompletion removes any previous panel before calling this.
        /// </summary>
        private void AddTuneSQLPage(SQLTuningAdvisorTaskExecution staTaskExec)
        {
            OracleUILADDMDocData pDocData = (OracleUILADDMDocData)UIVDocView.UILDocData;

            m_tuneSQLPanel = new OracleUIVTuneSQLPanel(staTaskExec, pDocData.ConnCtx, UIVDocView);

            m_tuneSQLPanel.ImplementStarting += pDocData.OnTuneSQLImplementStarting;
            m_tuneSQLPanel.ImplementFinished += pDocData.OnTuneSQLImplementFinished;

            m_tuneSQLPanel.TabStop = false;

            //
            // add it to the existing panel
            //
            m_tpTuneSQL.Controls.Add(m_tuneSQLPanel);

            m_tcOutput.Controls.Add(m_tpTuneSQL);

            m_tcOutput.SelectedTab = m_tpTuneSQL;
        }

        /// <summary>
        /// Closing is also passed on to the tuning panel when one exists.
        /// </summary>
        internal override void OnClosing()
        {
            base.OnClosing();
            if (m_tuneSQLPanel != null)
                m_tuneSQLPanel.OnClosing();
        }

        /// <summary>
        /// Signature used to marshal OnSQLTuningTaskCompletion onto the UI thread.
        /// </summary>
        private delegate void OnSQLTuningTaskCompletionDelegate(SQLTuningAdvisorTaskExecution taskExec);

        private Panel m_pAction;
        private Panel m_pActionDetail;
        private Panel m_pOutput;
        private TextBox m_tbActionName;
        private Label m_lActionName;
        private TextBox m_tbActionDesc;
        private Label m_lActionDesc;
        private TextBox m_tbSQLID;
        private Label m_lSQLID;
        private TextBox m_tbSQLText;
        private Label m_lSQLText;
        private Button m_btnExplain;
        private Button m_btnTuneSQL;
        private TabControl m_tcOutput;
        private TabPage m_tpSQL;
        private TabPage m_tpTuneSQL;
        private TabPage m_tpExplainPlan;
        private DataGridView m_dgvExplainPlan;

        /// <summary>
        /// Layout spacing in pixels, used by AdjustSize and by the initial control positions.
        /// </summary>
        private int m_marginX = 5;
        private int m_marginY = 5;
        private int m_textBoxMarginX = 120;
        private int m_labelMarginX = 10;
        private int m_labelMarginY = 10;
        private int m_gapX = 5;
        private int m_gapY = 5;

        /// <summary>
        /// False until InitializeComponent has created every control; AdjustSize returns
        /// immediately while it is false.
        /// </summary>
        private bool m_bInit;
        private ADDMTaskAction m_taskAction;
        /// <summary>
        /// Null whenever no tuning tab is shown; the click handler, the completion handler and
        /// OnClosing all check it.
        /// </summary>
        private OracleUIVTuneSQLPanel m_tuneSQLPanel = null;
    }
}
