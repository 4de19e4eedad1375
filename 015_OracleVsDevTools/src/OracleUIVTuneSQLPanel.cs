/*
 * Shows the results of one SQL tuning advisor task execution in a read-only grid and offers
 * buttons to implement a recommendation, preview its SQL and open the full task report. The grid
 * gets one row for each action of each recommendation of the first tuned statement. The
 * constructor builds the controls first, then fills the grid. Selecting a row enables buttons
 * according to the recommendation type in column 0. Implementing runs on a thread-pool thread
 * through an asynchronous delegate; meanwhile the Implement button becomes Cancel and the grid is
 * disabled until the completion step marshals back to the UI thread and restores both. Tab and
 * Shift+Tab movement between the grid and the buttons is routed by hand through key flags kept by
 * two nested control subclasses.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Microsoft.VisualStudio.Data.Services;
using IServiceProvider = System.IServiceProvider;
using EnvDTE;
using System.Text;
using VSLangProj;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Security.Permissions;
using System.Data.SqlClient;
using Oracle.Management.Omo;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace Oracle.VsDevTools
{
    //////////////////////////////////////////////////////////////////////////
	//
	internal class OracleUIVTuneSQLPanel : Panel
    {
        /// <summary>
        /// Signature for the handlers told that an implement run has ended; it is raised from the
        /// completion callback, which runs on a worker thread rather than the UI thread.
        /// </summary>
        public delegate void ImplementFinishedEvent();
        /// <summary>
        /// Signature for the handlers asked before an implement run starts; returning false cancels
        /// the run before any work is queued.
        /// </summary>
        public delegate bool ImplementStartingEvent();
        /// <summary>
        /// Raised by the Implement click after the optional confirmation; with several subscribers,
        /// only the last handler's return value decides whether implementing goes ahead.
        /// </summary>
        public event ImplementStartingEvent ImplementStarting;
        /// <summary>
        /// Raised from OnImplementSTARecCompletion on the worker thread, before the button and grid
        /// are restored on the UI thread.
        /// </summary>
        public event ImplementFinishedEvent ImplementFinished;

 
        #region Constructors

        //////////////////////////////////////////////////////////////////////
	    //
        protected override void OnGotFocus(EventArgs e)
        {
            // The panel itself is not a tab stop, so focus that lands on it is passed straight to
            // the grid.
            m_dgvTuneSQL.Focus();
            base.OnGotFocus(e);
        }
   
        //////////////////////////////////////////////////////////////////////
	    //
        public OracleUIVTuneSQLPanel(SQLTuningAdvisorTaskExecution staTaskExec, OracleUILConnCtx connCtx, OracleUIVDocViewBase uiv)
        {
            // The view, task execution and connection context are stored before any control is
            // built, because InitContent and the click handlers read them.
            m_uiv = uiv;
            m_staTaskExec = staTaskExec;
            m_connCtx = connCtx;
            // Controls must exist before InitContent, which adds rows to the grid.
            InitializeComponents();
            InitContent();
            // The panel and all its controls have TabStop off, so keyboard movement follows only
            // the LostFocus handlers below.
            TabStop = false;
        }

        #endregion Constructors


        #region Member Methods
        
        //////////////////////////////////////////////////////////////////////
        //
        public void InitializeComponents()
        {
            // Init m_dgvTuneSQL.
            //  
            this.m_dgvTuneSQL = new CustomeDataGridView();
            // The grid fills the panel from (3, 3); its size is set later by OnResizeTuneSQLPanel,
            // which runs once Dock = Fill resizes the panel.
            this.m_dgvTuneSQL.Location = new Point(3, 3);
            this.m_dgvTuneSQL.Name = "m_dgvTuneSQL";
            this.m_dgvTuneSQL.ReadOnly = true;
            this.m_dgvTuneSQL.TabIndex = 1;
            this.m_dgvTuneSQL.TabStop = false;
            // Columns are declared by hand, and rows are added as object arrays in InitContent, so
            // the order of the columns added below must match the order of the values in those
            // arrays.
            this.m_dgvTuneSQL.AutoGenerateColumns = false;
            this.m_dgvTuneSQL.BackgroundColor = System.Drawing.Color.White;
            this.m_dgvTuneSQL.AllowUserToAddRows = false;
            this.m_dgvTuneSQL.AllowUserToDeleteRows = false;
            this.m_dgvTuneSQL.AllowUserToOrderColumns = false;
            this.m_dgvTuneSQL.RowHeadersVisible = false;
            // Full-row single selection keeps SelectedCells[0].RowIndex pointing at the one chosen
            // recommendation, and both click handlers rely on that index.
            this.m_dgvTuneSQL.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvTuneSQL.MultiSelect = false;
            this.m_dgvTuneSQL.SelectionChanged += new EventHandler(OnTuneSQLGridSelectionChanged);
            this.m_dgvTuneSQL.SortCompare += new DataGridViewSortCompareEventHandler(this.OnDataGridView_SortCompare);
            this.m_dgvTuneSQL.LostFocus +=new EventHandler(m_dgvTuneSQL_LostFocus);
            this.m_dgvTuneSQL.CellFormatting += new DataGridViewCellFormattingEventHandler(OnTuneSQLGridCellFormatting);
            this.Controls.Add(m_dgvTuneSQL);


            // Column 0 holds the recommendation type. OnTuneSQLGridSelectionChanged reads it by
            // index to choose which buttons to enable.
            DataGridViewTextBoxColumn tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "Recommendation Type";
            tcoltemp.DataPropertyName = "RecommendationType";
            tcoltemp.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);
            
            tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "Findings";
            tcoltemp.DataPropertyName = "Findings";
            tcoltemp.HeaderText = OracleSVCRes.GetString(OracleRESStr.Findings);
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);
            
            tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "Recommendations";
            tcoltemp.DataPropertyName = "Recommendations";
            tcoltemp.HeaderText = OracleSVCRes.GetString(OracleRESStr.Recommendations);
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);

            tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "Rationale";
            tcoltemp.DataPropertyName = "Rationale";
            tcoltemp.HeaderText = OracleSVCRes.GetString(OracleRESStr.Rationale);
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);
	
            tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "Benefit";
            tcoltemp.DataPropertyName = "Benefit";
            tcoltemp.HeaderText = OracleSVCRes.GetString(OracleRESStr.BenefitPct);
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);

            // FindingId and RecId are hidden columns that carry the decimal keys used to look up
            // the recommendation again through FindSTARecommendation.
            tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "FindingId";
            tcoltemp.DataPropertyName = "FindingId";
            tcoltemp.HeaderText = "FindingId";
            tcoltemp.Visible = false;
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);

            tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "RecId";
            tcoltemp.DataPropertyName = "RecId";
            tcoltemp.HeaderText = "RecId";
            tcoltemp.Visible = false;
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);


            // Init m_btnTuneSQLImplement.
            //  
            this.m_btnTuneSQLImplement = new CustomeButton();
            // AutoSize lets the button fit both of its captions, Implement and Cancel, because the
            // caption also marks whether a run is in progress.
            this.m_btnTuneSQLImplement.AutoSize = true;
            this.m_btnTuneSQLImplement.Name = "m_btnTuneSQLImplement";
            this.m_btnTuneSQLImplement.Text = OracleSVCRes.GetString(OracleRESStr.CaptionImplement);
            this.m_btnTuneSQLImplement.Size = new Size(140, 20);
            this.m_btnTuneSQLImplement.TabIndex = 2;
            this.m_btnTuneSQLImplement.Click += new EventHandler(OnClickTuneSQLImplement);
            // Disabled until a row of a supported type is selected.
            this.m_btnTuneSQLImplement.Enabled = false;

            this.m_btnTuneSQLImplement.TabStop = false;
            this.m_btnTuneSQLImplement.LostFocus += new EventHandler(m_btnTuneSQLImplement_LostFocus);
            Controls.Add(this.m_btnTuneSQLImplement);

            // Init m_btnTuneSQLPreviewSQL.
            //  
            this.m_btnTuneSQLPreviewSQL = new CustomeButton();
            this.m_btnTuneSQLPreviewSQL.AutoSize = true;
            this.m_btnTuneSQLPreviewSQL.Name = "m_btnTuneSQLPreviewSQL";
            this.m_btnTuneSQLPreviewSQL.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql);
            // The resize handler places this button just right of the Implement button using
            // Implement's current width, so the two never overlap when the caption changes.
            this.m_btnTuneSQLPreviewSQL.Size = new Size(75, 20);
            this.m_btnTuneSQLPreviewSQL.TabIndex = 3;
            this.m_btnTuneSQLPreviewSQL.Click += new EventHandler(OnClickTuneSQLPreviewSQL);
            this.m_btnTuneSQLPreviewSQL.Enabled = false;
            this.m_btnTuneSQLPreviewSQL.TabStop = false;
            this.m_btnTuneSQLPreviewSQL.LostFocus += new EventHandler(m_btnTuneSQLPreviewSQL_LostFocus);
            Controls.Add(this.m_btnTuneSQLPreviewSQL);

            // Init m_btnTuneSQLPreviewExplainPlan.
            //  
            this.m_btnTuneSQLPreviewExplainPlan = new CustomeButton();
            this.m_btnTuneSQLPreviewExplainPlan.AutoSize = true;
            this.m_btnTuneSQLPreviewExplainPlan.Name = "m_btnTuneSQLPreviewExplainPlan";
            this.m_btnTuneSQLPreviewExplainPlan.Text = OracleSVCRes.GetString(OracleRESStr.PreviewExplainPlan);
            this.m_btnTuneSQLPreviewExplainPlan.Size = new Size(75, 20);
            this.m_btnTuneSQLPreviewExplainPlan.TabIndex = 3;
            this.m_btnTuneSQLPreviewExplainPlan.Click += new EventHandler(OnClickTuneSQLPreviewExplainPlan);
            // Hidden and never shown by this class; only its Enabled state is kept in step with
            // the selection.
            this.m_btnTuneSQLPreviewExplainPlan.Visible = false;
            this.m_btnTuneSQLPreviewExplainPlan.Enabled = false;
            this.m_btnTuneSQLPreviewExplainPlan.TabStop = false;
            Controls.Add(this.m_btnTuneSQLPreviewExplainPlan);

            // Init m_btnTuneSQLViewTuningReport.
            //  
            this.m_btnTuneSQLViewTuningReport = new CustomeButton();
            this.m_btnTuneSQLViewTuningReport.AutoSize = true;
            this.m_btnTuneSQLViewTuningReport.Name = "m_btnTuneSQLViewTuningReport";
            this.m_btnTuneSQLViewTuningReport.Text = OracleSVCRes.GetString(OracleRESStr.ViewReport);
            this.m_btnTuneSQLViewTuningReport.Size = new Size(75, 20);
            this.m_btnTuneSQLViewTuningReport.TabStop = false;
            this.m_btnTuneSQLViewTuningReport.TabIndex = 3;
            this.m_btnTuneSQLViewTuningReport.Click += new EventHandler(OnClickTuneSQLViewTuningReport);
            this.m_btnTuneSQLViewTuningReport.LostFocus += new EventHandler(m_btnTuneSQLViewTuningReport_LostFocus);
            Controls.Add(this.m_btnTuneSQLViewTuningReport);

            // Every control position is derived from the panel size in this handler; the
            // constructor sets none except the grid origin.
            this.Resize += new EventHandler(OnResizeTuneSQLPanel);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// When Tab leaves the report button, focus moves out of the panel to the owning query
        /// editor; the cast requires m_uiv to be an OracleUIVQueryDoc. Shift+Tab goes back to
        /// Preview SQL.
        /// </summary>
        private void m_btnTuneSQLViewTuningReport_LostFocus(object sender, System.EventArgs e)
        {
            // Each flag is cleared once it is used, so a later focus loss caused by a mouse click
            // does not repeat the move.
            if (m_btnTuneSQLViewTuningReport.m_TabPressed == true)
            {
                m_btnTuneSQLViewTuningReport.m_TabPressed = false;
                ((OracleUIVQueryDoc)m_uiv).QueryEditor.Focus();
            }
            else if (m_btnTuneSQLViewTuningReport.m_ShiftTabPressed == true)
            {
                m_btnTuneSQLViewTuningReport.m_ShiftTabPressed = false;
                m_btnTuneSQLPreviewSQL.Focus();
            }

        }

        /// <summary>
        /// Middle of the hand-built chain: Tab goes to View Report, Shift+Tab goes back to
        /// Implement.
        /// </summary>
        private void m_btnTuneSQLPreviewSQL_LostFocus(object sender, System.EventArgs e)
        {
            if (m_btnTuneSQLPreviewSQL.m_TabPressed == true)
            {
                m_btnTuneSQLPreviewSQL.m_TabPressed = false;
                m_btnTuneSQLViewTuningReport.Focus();
            }
            else if (m_btnTuneSQLPreviewSQL.m_ShiftTabPressed == true)
            {
                m_btnTuneSQLPreviewSQL.m_ShiftTabPressed = false;
                m_btnTuneSQLImplement.Focus();
            }

        }

        /// <summary>
        /// Tab goes to Preview SQL and Shift+Tab returns to the grid, whose own subclass tracks
        /// only plain Tab.
        /// </summary>
        private void m_btnTuneSQLImplement_LostFocus(object sender, System.EventArgs e)
        {
            if (m_btnTuneSQLImplement.m_TabPressed == true)
            {
                m_btnTuneSQLImplement.m_TabPressed = false;
                m_btnTuneSQLPreviewSQL.Focus();
            }
            else if (m_btnTuneSQLImplement.m_ShiftTabPressed == true)
            {
                m_btnTuneSQLImplement.m_ShiftTabPressed = false;
                m_dgvTuneSQL.Focus();
            }

        }

        /// <summary>
        /// The grid is the start of the chain, so only Tab is handled; from the grid, Tab always
        /// moves to Implement.
        /// </summary>
        void m_dgvTuneSQL_LostFocus(object sender, System.EventArgs e)
        {
            if (m_dgvTuneSQL.m_TabPressed == true)
            {
                m_dgvTuneSQL.m_TabPressed = false;
                m_btnTuneSQLImplement.Focus();
            }
            
        }

        /// <summary>
        /// Gives the long text columns a wrapped tooltip so the full text can be read when the cell
        /// cuts it off.
        /// </summary>
        private void OnTuneSQLGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Indexes 1 to 3 are Findings, Recommendations and Rationale. In the one-column
            // message layout the index is always 0, so no tooltip is set there.
            if (e.ColumnIndex > 0 && e.ColumnIndex < 4)
            {
                DataGridViewCell cell = m_dgvTuneSQL[e.ColumnIndex, e.RowIndex];
                string strContent = cell.Value as string;
                // The text is wrapped at 80 characters; a non-string value arrives here as null
                // through the as cast.
                cell.ToolTipText = OracleUILADDMUtils.WordWrap(strContent, 80);
            }

        }
                
        //////////////////////////////////////////////////////////////////////
	    //
        private void OnResizeTuneSQLPanel(object obj, EventArgs args)
        {
            // Re-set width and height for m_dgvTuneSQL.
            // 
            m_dgvTuneSQL.Size = new System.Drawing.Size(this.Width - 10,
                                                        this.Height - 30);
            // One column means the grid is in the message layout from ResetGridForErrorInfo, so
            // that single column is stretched to fill the width. The 3 px margin leaves room for
            // the border.
            if (m_dgvTuneSQL.Columns.Count == 1)
            {
                m_dgvTuneSQL.Columns[0].Width = m_dgvTuneSQL.Width - 3;
            }

            // Re-set location for m_btnTuneSQLViewTuningReport.
            //  
            this.m_btnTuneSQLViewTuningReport.Location = new System.Drawing.Point(
                                            m_dgvTuneSQL.Location.X + m_dgvTuneSQL.Width - m_btnTuneSQLViewTuningReport.Width,
                                            m_dgvTuneSQL.Height + 5);


            // Re-set location for m_btnTuneSQLPreviewExplainPlan.
            // 
            this.m_btnTuneSQLPreviewExplainPlan.Location = new System.Drawing.Point(235, m_dgvTuneSQL.Height + 5);

            // Re-set location for m_btnTuneSQLImplement.
            // 
            this.m_btnTuneSQLImplement.Location = new System.Drawing.Point(3, m_dgvTuneSQL.Height + 5);

            // Re-set location for m_btnTuneSQLPreviewSQL.
            // 
            this.m_btnTuneSQLPreviewSQL.Location = new System.Drawing.Point(m_btnTuneSQLImplement.Location.X + m_btnTuneSQLImplement.Width + 3,
                                                            m_dgvTuneSQL.Height + 5);
        }

        //////////////////////////////////////////////////////////////////////
	    //
        private void ResetGridForErrorInfo()
        {
            // The grid switches to a headerless single-column layout used to show one message
            // instead of recommendation rows.
            m_dgvTuneSQL.ColumnHeadersVisible = false;
            m_dgvTuneSQL.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // Reset datagridview m_dgvTuneSQL, and add single cell holding the error string.
            // 
            m_dgvTuneSQL.Columns.Clear();
            // Clearing the columns also drops FindingId and RecId, so a row in this layout holds
            // no keys for the click handlers.
            DataGridViewTextBoxColumn tcoltemp = new DataGridViewTextBoxColumn();
            tcoltemp.Name = "";
            tcoltemp.HeaderText = "";
            this.m_dgvTuneSQL.Columns.Add(tcoltemp);
        }

        //////////////////////////////////////////////////////////////////////
	    //
        public void ClearResults()
        {
            // Removes only the rows; the columns and the Implement and Preview button states are
            // left as they are.
            m_dgvTuneSQL.Rows.Clear();
            m_btnTuneSQLViewTuningReport.Enabled = false;
        }
        
        /// <summary>
        /// Fills the grid from the first SQL statement of the task execution. Any failure is only
        /// written to the debug log, which leaves the grid partly or wholly empty.
        /// </summary>
        private void InitContent()
        {
            try
            {
                // A null execution or one with no statements leaves the grid empty with its normal
                // columns.
                if(m_staTaskExec != null && m_staTaskExec.SQLStatements.Count > 0)
                {
                    SQLTuningAdvisorTaskSQL sqlStat = (SQLTuningAdvisorTaskSQL)(m_staTaskExec.SQLStatements[0]);
                    
                    // With no findings, the grid switches to the message layout and shows the
                    // no-recommendations text. The loops below then add nothing.
                    if(sqlStat.Findings.Count == 0)
                    {
                        ResetGridForErrorInfo();
                        //show information about no recommendations
                        m_dgvTuneSQL.Rows.Add(new object[] { OracleSVCRes.GetString(OracleRESStr.MsgNoSTARecommendations) });
                    }

                    /*
                     * It seems when no recommendation found then, 
                     * sqlStat.Findings.Count == 1 and sqlStat.Findings[0].Recommendations.Count == 0 must be true
                    */
                    if(sqlStat.Findings.Count == 1 && sqlStat.Findings[0].Recommendations.Count == 0)
                    {
                        // A single finding without recommendations also uses the message layout,
                        // but shows that finding's own text. The nested loops add no rows for it
                        // because its recommendation list is empty.
                        ResetGridForErrorInfo();
                        m_dgvTuneSQL.Rows.Add(new object[] { sqlStat.Findings[0].Finding});
                    }
                    // One row is added for each action, so a recommendation with two actions gives
                    // two rows sharing the same type, finding, rationale, benefit and ids. A
                    // recommendation with no actions gives no row.
                    foreach(SQLTuningAdvisorTaskFinding staFinding in sqlStat.Findings)
                    {
                        foreach(SQLTuningAdvisorTaskRec staRec in staFinding.Recommendations)
                        {
                            foreach(SQLTuningAdvisorTaskAction staAction in staRec.Actions)
                            {
                                // Rationale lines are joined with no separator, so ["abc", "def"]
                                // becomes "abcdef". The result is rebuilt for every action of the
                                // same recommendation.
                                string rationale = "";
                                foreach(string strRat in staRec.Rationale)
                                {
                                    rationale += strRat;
                                }
                                  //create a new row for any recommendation                       
                                  m_dgvTuneSQL.Rows.Add(new object[] { staRec.RecommendationType,
                                                                    staFinding.Finding,
                                                                    staAction.Recommendation,
                                                                    rationale,
                                                                    String.Format("{0:f}", staRec.BenefitPct),
                                                                    staFinding.FindingId,
                                                                    staRec.RecId});

                            }
                        }
                    }
                }
            }
            catch (OmoException oExc)
            {
                // OMO errors and all other errors are handled the same way: logged, not shown to
                // the user.
                OracleSVCDbg.WriteLine(oExc);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }
        
        //////////////////////////////////////////////////////////////////////
        //
        private void OnTuneSQLGridSelectionChanged(object obj, EventArgs args)
        {
            // Enable related buttons and action menu items when there is at least one cell selected. 
            //
            DataGridViewSelectedCellCollection dgvSelectedCells = m_dgvTuneSQL.SelectedCells;
            // With no selected cell, Implement, Preview SQL and Preview Explain Plan are all
            // disabled.
            if(dgvSelectedCells == null || dgvSelectedCells.Count < 1)
            {
                m_btnTuneSQLImplement.Enabled = false;
                m_btnTuneSQLPreviewExplainPlan.Enabled = false;
                m_btnTuneSQLPreviewSQL.Enabled = false;
            }
            else
            {
                DataGridViewRow rowSel = m_dgvTuneSQL.Rows[dgvSelectedCells[0].RowIndex];
                // Column 0 holds the recommendation type. Comparing its upper-cased value makes
                // the match ignore case, so "Sql Profile" still matches "SQL PROFILE".
                string strRecType = ((string)(rowSel.Cells[0].Value)).ToUpper();
                // STATISTICS enables Implement and Preview SQL, SQL PROFILE enables all three
                // action buttons, INDEX enables only the hidden explain-plan button, and any other
                // type disables them all.
                if (strRecType == "STATISTICS")
                {
                    m_btnTuneSQLImplement.Enabled = true;
                    m_btnTuneSQLPreviewSQL.Enabled = true;
                    m_btnTuneSQLPreviewExplainPlan.Enabled = false;
                }
                else if (strRecType == "SQL PROFILE")
                {
                    m_btnTuneSQLImplement.Enabled = true;
                    m_btnTuneSQLPreviewSQL.Enabled = true;
                    m_btnTuneSQLPreviewExplainPlan.Enabled = true;
                }
                else if (strRecType == "INDEX")
                {                    
                    m_btnTuneSQLImplement.Enabled = false;
                    m_btnTuneSQLPreviewSQL.Enabled = false;
                    m_btnTuneSQLPreviewExplainPlan.Enabled = true;
                }
                else
                {
                    m_btnTuneSQLImplement.Enabled = false;
                    m_btnTuneSQLPreviewExplainPlan.Enabled = false;
                    m_btnTuneSQLPreviewSQL.Enabled = false;
                }
            }
        }

        //////////////////////////////////////////////////////////////////////
	    //
        private void OnClickTuneSQLImplement(object obj, EventArgs args)
        {
            // Returns at once if the connection check fails; nothing else is changed.
            if (!OracleUILADDMUtils.CheckConnection(m_connCtx, false /*unsaved mode*/))
                return;
            

            // The ids go into fields rather than locals because ImplementSTARecMethod and
            // PostSTARecImlementCompletion format their output messages from m_curFindingId and
            // m_curRecId after this handler returns.
            DataGridViewRow row = m_dgvTuneSQL.Rows[m_dgvTuneSQL.SelectedCells[0].RowIndex];
            // The hidden cells hold the decimals placed there by InitContent, so the unboxing
            // casts need exactly decimal values.
            m_curFindingId = (decimal)row.Cells["FindingId"].Value;
            m_curRecId = (decimal)row.Cells["RecId"].Value;

            // Look for the recommended item
            SQLTuningAdvisorTaskRec staRec = OracleUILADDMUtils.FindSTARecommendation(m_staTaskExec.SQLStatements[0], m_curFindingId, m_curRecId);
            OracleSVCDbg.Assert(staRec != null);

            // The button caption serves as the run state: the Implement caption starts a run, and
            // any other caption (Cancel) stops the current one.
            if (m_btnTuneSQLImplement.Text == OracleSVCRes.GetString(OracleRESStr.CaptionImplement))
            {
                if (staRec.RecommendationType == "SQL PROFILE")
                {
                    // Only SQL profile recommendations ask for confirmation, with Cancel as the
                    // default button; any answer other than OK leaves everything unchanged.
                    DialogResult  res = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.TuneSQL),
                                                                              OracleSVCRes.GetString(OracleRESStr.MsgImplementSQLProfile),
                                                                              MessageBoxIcon.Question, MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2);
            
                    if (res != DialogResult.OK)
                        return;
                }

                // Subscribers get one chance to veto the run before any work is queued.
                if (ImplementStarting != null)
                {
                    bool beginImplement = ImplementStarting();
                    if (!beginImplement)
                    {
                        return;
                    }
                }
                // Queued before the UI changes. If the worker finishes very fast, the completion
                // step may restore the caption before the next two lines set it to Cancel.
                ImplementSTARecAsync(staRec);
                // While the run is going, the caption reads Cancel and the grid is disabled, so
                // the selection and the current ids cannot change.
                m_btnTuneSQLImplement.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel); 
                m_dgvTuneSQL.Enabled = false;
            }
            else
            {
                // The UI is restored right after the cancel request, without waiting; the
                // completion callback restores it again when the worker ends.
                CancelSTARecImplement();
                // Set the implement button back
                m_btnTuneSQLImplement.Text = OracleSVCRes.GetString(OracleRESStr.CaptionImplement);
                m_dgvTuneSQL.Enabled = true;
            }
        }

        //////////////////////////////////////////////////////////////////////
        // Async methods
        private delegate void ImplementSTARecDelegate(Oracle.Management.Omo.SQLTuningAdvisorTaskRec staRec);

        /// <summary>
        /// BeginInvoke on the delegate runs ImplementSTARecMethod on a thread-pool thread and calls
        /// OnImplementSTARecCompletion on that thread when it returns. No state object is passed.
        /// </summary>
        private void ImplementSTARecAsync(Oracle.Management.Omo.SQLTuningAdvisorTaskRec staRec)
        {
            ImplementSTARecDelegate implRec = new ImplementSTARecDelegate(this.ImplementSTARecMethod);
            AsyncCallback acb = new AsyncCallback(this.OnImplementSTARecCompletion);
            implRec.BeginInvoke(staRec, acb, null);
            System.Threading.Thread.Sleep(500);
        }

        /////////////////////////////////////////////////////////////////////
        //
        private void ImplementSTARecMethod(Oracle.Management.Omo.SQLTuningAdvisorTaskRec staRec)
        {
            // Runs on the worker thread, so the output-pane and message-box calls here go through
            // m_uiv and OracleUILGlobal off the UI thread.
            try
            {
                m_uiv.DisplayOutputString(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgImplementingSTATaskRec), m_curFindingId, m_curRecId));
                // The message shown above uses the current ids stored by the click handler.
                staRec.Implement(true);
            }
            catch (Exception e)
            {
                // Every exception is caught here, so EndInvoke in the completion step normally has
                // nothing to rethrow. The failure is logged, shown in a message box, written to
                // the output pane and written to the activity log.
                OracleSVCDbg.WriteLine(e);
                m_uiv.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.TuneSQL),
                                     e.Message,
                                     MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                m_uiv.DisplayOutputStringWithNewline(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTuneSQLPanel.ImplementSTARecMethod", "Exception when implementing STA recommendation", 0, e);
            }
        }

        //////////////////////////////////////////////////////////////////////
	    //
        private void OnImplementSTARecCompletion(IAsyncResult ar)
        {
            // The delegate that started the call is recovered from the AsyncResult, because
            // EndInvoke must be called on that same delegate.
            AsyncResult result = (AsyncResult)ar;
            ImplementSTARecDelegate d = (ImplementSTARecDelegate)result.AsyncDelegate;
            try
            {
                // EndInvoke ends the asynchronous call and rethrows anything the worker let
                // escape; such an exception is only logged.
                d.EndInvoke(ar);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
            // Raised on the worker thread, so subscribers that touch controls must marshal their
            // own calls.
            if (ImplementFinished != null)
            {
                ImplementFinished();
            }
            // The completion step runs after a cancel as well, so the "implemented" message is
            // also written after a cancelled run.
            PostSTARecImlementCompletion();
        }


        /// <summary>
        /// Takes no arguments, so the method can re-enter itself through Control.BeginInvoke.
        /// </summary>
        private delegate void PostSTARecImplementCompletionDelegate();

        //////////////////////////////////////////////////////////////////////
	    //
        public void PostSTARecImlementCompletion()
        {
            // On the UI thread the caption, the grid and the output message are updated directly.
            // From any other thread, the same method is queued to the UI thread.
            if (!InvokeRequired)
            {
                m_btnTuneSQLImplement.Text = OracleSVCRes.GetString(OracleRESStr.CaptionImplement);
                m_dgvTuneSQL.Enabled = true;
                m_uiv.DisplayOutputString(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgImplementedSTATaskRec), m_curFindingId, m_curRecId));
                return;
            }
            // The completion is marshalled to the UI thread and the worker blocks until it has
            // run, so the worker thread does not finish before the UI is restored.
            PostSTARecImplementCompletionDelegate poster = new PostSTARecImplementCompletionDelegate(this.PostSTARecImlementCompletion);
            IAsyncResult async = BeginInvoke(poster, null);
            // Waits with no timeout, so the calling thread blocks until the UI thread runs the
            // queued call.
            async.AsyncWaitHandle.WaitOne(Timeout.Infinite,true );
            EndInvoke(async);
        }

        //////////////////////////////////////////////////////////////////////
	    //
        private void CancelSTARecImplement()
        {
            // The old cursor is saved and restored in finally, so the wait cursor is cleared even
            // when the cancel fails.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // A new command is created by the provider for the context's connection and bound
                // to it; Cancel is then called on it. Failures are reported the same way as in the
                // implement worker.
                System.Data.Common.DbCommand cancel = DbProvider.GetInstance(m_connCtx.UILConn.MeltalinConn).CreateDbProviderCommand();
                cancel.Connection = m_connCtx.UILConn.MeltalinConn;
                cancel.Cancel();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.TuneSQL),
                                 ex.Message,
                                 MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTuneSQLPanel.CancelSTARecImplement", "Exception when canceling STA recommendation implement", 0, ex);
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        //////////////////////////////////////////////////////////////////////
	    //
        private void OnClickTuneSQLPreviewSQL(object obj, EventArgs args)
        {
            // Unlike Implement, this handler keeps the ids in locals, so previewing does not
            // change the fields used by a run in progress.
            if (!OracleUILADDMUtils.CheckConnection(m_connCtx, false /*unsaved mode*/))
                return;
            
            
            DataGridViewRow row = m_dgvTuneSQL.Rows[m_dgvTuneSQL.SelectedCells[0].RowIndex];
            // The hidden-column values are unboxed as decimals here as well.
            decimal findingId = (decimal)row.Cells["FindingId"].Value;
            decimal recId = (decimal)row.Cells["RecId"].Value;

            // Look for the recommended item
            SQLTuningAdvisorTaskRec staRec = OracleUILADDMUtils.FindSTARecommendation(m_staTaskExec.SQLStatements[0], findingId, recId);
            OracleSVCDbg.Assert(staRec != null);

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
            	// The preview text is passed through ReplaceCntlChar and handed to the dialog as a
            	// StringBuilder, together with the recommendation name and owner schema.
            	StringBuilder sqlBuf = new StringBuilder(OracleUILHelper.ReplaceCntlChar(staRec.GetPreviewSQL()));

            	// Run shows the dialog; this handler does nothing with its result.
            	OracleUILPreviewSqlDialog sqlPreview = new OracleUILPreviewSqlDialog(sqlBuf, staRec.Name, staRec.OwnerSchemaName, OracleUILObjectType.Unknown, m_connCtx);
                sqlPreview.Run();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.TuneSQL),
                                 ex.Message,
                                 MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTuneSQLPanel.OnClickSQLTunePreviewSQL", "Exception when previewing STA sql", 0, ex);
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        //////////////////////////////////////////////////////////////////////
        //
        private void OnClickTuneSQLPreviewExplainPlan(object obj, EventArgs args)
        {
            // Reads the first statement's SQL profile explain plan into a local variable.
            SQLTuningAdvisorTaskSQL tuneSQL = m_staTaskExec.SQLStatements[0];
            object explainPlan = tuneSQL.SQLProfileExplainPlan;
        }

        //////////////////////////////////////////////////////////////////////
	    //
        private void OnClickTuneSQLViewTuningReport(object obj, EventArgs args)
        {
            // Checks the connection first, then the version and owner rule below, before any
            // report is generated.
            if (!OracleUILADDMUtils.CheckConnection(m_connCtx, false /*unsaved mode*/))
                return;
            

            /*
             * We have restriction for seaving STA report in version before 11g, that is to say, A can save A's report(A can generate SQL report),
             * but A can't save B's report(A can't generate report of someone else)
            */
            if ((int)m_connCtx.UILConn.DBVersion < (int)DatabaseVersion.Ora11g &&
                !m_staTaskExec.IsOwnerSchemaSameAsLogOnSchema)
            {
                // Before 11g, a report can be saved only when the task owner schema is the logon
                // schema; if the owner is another schema, the user is shown a message and nothing
                // is generated.
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.TuneSQL), OracleSVCRes.GetString(OracleRESStr.MsgCannotSaveSTAReportSchema),
                                                                        MessageBoxIcon.Hand, MessageBoxButtons.OK,
                                                                        MessageBoxDefaultButton.Button1);
                return;
            }

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The report text is produced from the execution and opened in a new document
                // window tied to the parent task and the connection context.
                string sQLTuningAdvisorTaskReport = m_staTaskExec.GetReport();

                OracleUILReportDoc.LaunchDocWindow(m_staTaskExec.Parent, m_connCtx, sQLTuningAdvisorTaskReport);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.TuneSQL),
                                 ex.Message,
                                 MessageBoxIcon.Hand, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTuneSQLPanel.OnClickTuneSQLViewTuningReport", "Exception when view STA report", 0, ex);
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        //////////////////////////////////////////////////////////////////////
        //
        private void OnDataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs sce)
        {
            // Benefit cells hold strings made by "{0:f}" in InitContent, so a plain text sort
            // would order "10.00" before "9.50". Parsing both values as decimals gives 9.50 <
            // 10.00 instead.
            if (sce.Column.Name == "Benefit" ||
                 sce.Column.Name == "Impact")
            {
                // decimal.Parse uses the current culture, the same culture that formatted the
                // value. Other columns fall through to the grid's default compare.
                sce.SortResult = decimal.Compare(decimal.Parse((string)sce.CellValue1), decimal.Parse((string)sce.CellValue2));
                sce.Handled = true;
            }

        }

        /// <summary>
        /// Drops the task that owns this execution, then clears the reference so a second call does
        /// nothing. Errors are only logged.
        /// </summary>
        internal void OnClosing()
        {
            try
            {
                // The parent is cast to SQLTuningAdvisorTask before Drop; this requires the
                // execution's parent to be that type.
                if (m_staTaskExec != null)
                {
                    ((Oracle.Management.Omo.SQLTuningAdvisorTask)m_staTaskExec.Parent).Drop(OracleUILConn.AppendSchemaName);
                    m_staTaskExec = null;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }

        }

        #endregion
        #region private members

        /// <summary>
        /// Grid of recommendation rows, or a single message cell after ResetGridForErrorInfo.
        /// </summary>
        private CustomeDataGridView m_dgvTuneSQL;

        /// <summary>
        /// Its caption switches between Implement and Cancel to mark whether a run is in progress.
        /// </summary>
        private CustomeButton m_btnTuneSQLImplement;
        private CustomeButton m_btnTuneSQLPreviewExplainPlan;
        private CustomeButton m_btnTuneSQLPreviewSQL;
        private CustomeButton m_btnTuneSQLViewTuningReport;

        /// <summary>
        /// The task execution shown by this panel; it is set to null by OnClosing once its task has
        /// been dropped.
        /// </summary>
        private Oracle.Management.Omo.SQLTuningAdvisorTaskExecution m_staTaskExec;
        
        /// <summary>
        /// Connection context used for connection checks, the version test, cancelling and preview
        /// dialogs.
        /// </summary>
        private OracleUILConnCtx m_connCtx;
        
        /// <summary>
        /// Ids of the recommendation being implemented; they are written by the Implement click and
        /// read by the worker and the completion step.
        /// </summary>
        private decimal m_curFindingId;
        private decimal m_curRecId;

        /// <summary>
        /// Owning document view; it receives output-pane text and must be an OracleUIVQueryDoc for
        /// the Tab move out of the panel.
        /// </summary>
        private OracleUIVDocViewBase m_uiv;
        #endregion
        #region Inner Classes

        /// <summary>
        /// Grid that records whether the last processed command key was Tab, so the panel's
        /// LostFocus handler can decide where focus goes next.
        /// </summary>
        private class CustomeDataGridView : DataGridView
        {
            internal Boolean m_TabPressed = false;
            /// <summary>
            /// Clearing the flag before the base call means it reflects only the current message;
            /// ProcessCmdKey runs inside that base call for key-down messages and sets it again.
            /// </summary>
            override public Boolean PreProcessMessage(ref Message msg)
            {
                m_TabPressed = false;
                return base.PreProcessMessage(ref msg);

            }

            /// <summary>
            /// The key code is compared after removing modifiers, so Shift+Tab also sets the flag;
            /// the grid does not tell the two apart.
            /// </summary>
            override protected Boolean ProcessCmdKey(ref Message msg, Keys keyData)
            {
                Keys keyVal = keyData & Keys.KeyCode;
                if (keyVal == Keys.Tab)
                {
                    m_TabPressed = true;
                }
                else
                {
                    m_TabPressed = false;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        } // End of Inner class CustomeDataGridView

        /// <summary>
        /// Button that records whether the last command key was Tab or Shift+Tab for the panel's
        /// LostFocus handlers.
        /// </summary>
        private class CustomeButton : Button
        {
            internal Boolean m_TabPressed = false;
            internal Boolean m_ShiftTabPressed = false;
            /// <summary>
            /// Both flags are reset for each message, so only the key being processed counts.
            /// </summary>
            override public Boolean PreProcessMessage(ref Message msg)
            {
                m_TabPressed = false;
                m_ShiftTabPressed = false;
                return base.PreProcessMessage(ref msg);

            }

            override protected Boolean ProcessCmdKey(ref Message msg, Keys keyData)
            {
                Keys keyVal = keyData & Keys.KeyCode;
                // Back | LButton has the same value as Keys.Tab, so this compares keyData with
                // Shift+Tab exactly. Other modifier mixes fall to the plain Tab check.
                if (keyData == (Keys.Back | Keys.Shift | Keys.LButton))
                {
                    m_ShiftTabPressed = true;
                    m_TabPressed = false;
                }
                else if (keyVal == Keys.Tab)
                {
                    // The two flags are kept mutually exclusive, so a LostFocus handler sees at
                    // most one direction set.
                    m_TabPressed = true ;
                    m_ShiftTabPressed = false;
                }
                else
                {
                    m_TabPressed = false;
                    m_ShiftTabPressed = false;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        #endregion

    } // End of Class OracleUIVTuneSQLPanel
} // End of Namespace Oracle.VsDevTools
