/*
 * Hosts SQL results as tab pages: a query page, an explain plan page and, when tuning is
 * requested, a lazily created SQL tuning page. Each execute method first calls ResetExecuteOutput,
 * which clears the target page and points m_queryOutput at it; later result and state updates are
 * forwarded there. Initialize must run before any update, since it sets m_queryOutput to a
 * placeholder used until a first execution. Tab selection uses fixed indices that depend on the
 * order in which pages are added.
 */
using System;
using System.Resources;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal class OracleUIVQueryResult : TabControl
    {
        /// <summary>
        /// Tab positions: InitializeComponent adds the query page first and the explain plan page
        /// second, and AddTuneSQLPage places the tuning page after them.
        /// </summary>
        private static readonly int g_queryTabIndex = 0;
        private static readonly int g_explainPlanTabIndex = 1;
        private static readonly int g_tuneSQLTabIndex = 2;
        
        private OracleUILConn m_uilConn;
        private OracleUIVQueryDoc m_queryDoc;
        
        internal OracleUIVQueryResultPage m_queryPage;
        internal OracleUIVQueryExplainPage m_explainPlanPage;
        /// <summary>
        /// Created only by TuneSQL and cleared again when tuning produced nothing, so CancelQuery
        /// and Closing check it for null.
        /// </summary>
        internal OracleUIVQuerySQLTunePage m_tuneSQLPage;
        
        private QueryStates m_state;
        private QueryExecuteMode m_executeMode;        
        
        /// <summary>
        /// Page that currently receives result and state updates; ResetExecuteOutput switches it,
        /// otherwise it is the no-output placeholder.
        /// </summary>
        private IOracleUIVQueryOutput m_queryOutput;
        private OracleUIVNoQueryOutput m_noOutput;
        
        #region constructor
        public OracleUIVQueryResult()
        {
            InitializeComponent();
        }
        #endregion

        #region public methods
        internal void Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn)
        {
            m_queryDoc = queryDoc;
            m_uilConn = conn;
            
            ((IOracleUIVQueryOutput)m_queryPage).Initialize(queryDoc, conn);
            ((IOracleUIVQueryOutput)m_explainPlanPage).Initialize(queryDoc, conn);
            
            // Until an execution selects a page, updates go to the placeholder.
            m_queryOutput = m_noOutput;
        }
        
        internal void ResetConnection()
        {
            m_queryPage.ResetConnection();
            m_explainPlanPage.ResetConnection();
        }
        
        public void CancelQuery()
        {
            m_queryPage.CancelQuery();
            m_explainPlanPage.CancelQuery();
            if (m_tuneSQLPage != null)
            {
                m_tuneSQLPage.CancelQuery();
            }
        }

        #region update methods
        public void UpdateQueryResultInternal(OracleUILQueryResultEventArgs args)
        {
            // A disposed control ignores late updates.
            if (this.IsDisposed)
            {
                return;
            }

            // Each non-null part of the event is forwarded in this order, so one event may carry
            // several parts, for example a status plus a data set.
            if (args.Result != null)
            {
                m_queryOutput.AppendQueryResult(args.Result);
            }

            if (args.Status != null)
            {
                m_queryOutput.AppendQueryStatus(args.Status);
            }

            if (args.Error != null)
            {
                m_queryOutput.AppendQueryError(args.Error);
            }

            if (args.DataSet != null)
            {
                m_queryOutput.GridQueryResult(args.DataSet);
            }

            // Casting to object makes this a plain reference check that bypasses any == operator
            // defined on the type.
            if ((object)args.OmoObj != null)
            {
                m_queryOutput.GridQueryResult(args.OmoObj);
            }
        }

        internal void UpdateQueryStateInternal(QueryStates newState)
        {
            if (this.IsDisposed)
            {
                return;
            }

            m_state = newState;
            // Ready and Retrieving enable the output's context menu, Executing and Cancelling
            // disable it, and any other state leaves it unchanged.
            switch (m_state)
            {
                case QueryStates.Ready:
                case QueryStates.Retrieving:
                    m_queryOutput.EnableContextMenu();
                    break;
                case QueryStates.Executing:
                    m_queryOutput.DisableContextMenu();
                    break;
                case QueryStates.Cancelling:
                    m_queryOutput.DisableContextMenu();
                    break;
                default:
                    break;
            }
        }

        internal void SetQueryOutputInternal(QueryExecuteMode executeMode, QueryOutputMode outputMode, bool initial, bool changeMode)
        {
            // Only the None and Query modes touch the query page; on the initial call its output
            // mode is set without the output being shown.
            switch (executeMode)
            {
                case QueryExecuteMode.None:
                case QueryExecuteMode.Query:
                    if (!initial)
                    {
                        m_queryPage.ShowOutput(executeMode, outputMode, changeMode);
                    }
                    m_queryPage.SetQueryOutputMode(outputMode, initial, changeMode);
                    break;
                default:
                    break;
            }
        }

        #endregion

        // Set the script file directory for exporting result
        public void SetScriptFileDir(string dir)
        {
            m_queryPage.SetScriptFileDir(dir);
            m_explainPlanPage.SetScriptFileDir(dir);
        }

        /// <summary>
        /// Clears only the page for the given mode; flag is passed through unchanged.
        /// </summary>
        public void ResetQueryResult(QueryExecuteMode executeMode, bool flag)
        {
            switch (executeMode)
            {
                case QueryExecuteMode.Query:
                    m_queryPage.ResetQueryResult(flag);
                    break;
                case QueryExecuteMode.ExplainPlan:
                    m_explainPlanPage.ResetQueryResult(flag);
                    break;
                case QueryExecuteMode.TuneSQL:
                    ((IOracleUIVQueryOutput)m_tuneSQLPage).ResetQueryResult(flag);
                    break;
                default:
                    break;
            }
        }

        public void ResetExecuteOutput(QueryExecuteMode executeMode)
        {
            m_executeMode = executeMode;

            // If QueryCommand is retrieving data, cancel the Binding to grid.
            if (m_queryPage.AsyncQueryCommand.QueryState == QueryStates.Retrieving)
            {
                // Unbinding the grid and waiting for the other thread both finish before the
                // output mode below is set.
                m_queryPage.AsyncQueryCommand.QueryCommand.ResetResultSet();
                m_queryDoc.WaitForOtherThreadToComplete();
            }
            // Set Query command output mode before executing.
            m_queryPage.AsyncQueryCommand.QueryCommand.SetOutputMode(m_queryDoc.QueryWindowOutputMode);

            // Clears the page that will receive output and routes later updates there; None leaves
            // the current target unchanged.
            switch (executeMode)
            {
                case QueryExecuteMode.Query:
                    m_queryPage.ResetQueryResult(false);
                    m_queryOutput = m_queryPage;
                    break;
                case QueryExecuteMode.ExplainPlan:
                    m_explainPlanPage.ResetQueryResult(false);
                    m_queryOutput = m_explainPlanPage;
                    break;
                case QueryExecuteMode.TuneSQL:
                    ((IOracleUIVQueryOutput)m_tuneSQLPage).ResetQueryResult(false);
                    m_queryOutput = m_tuneSQLPage;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every execute method follows one order: record the mode, reset and retarget output, run
        /// the command, then bring the matching tab to the front.
        /// </summary>
        public void ExecuteQuery(string queryString, bool lastQueryOnly)
        {
            m_executeMode = QueryExecuteMode.Query;
            ResetExecuteOutput(QueryExecuteMode.Query);
            m_queryPage.ExecuteQuery(queryString, lastQueryOnly);
            base.SelectedIndex = g_queryTabIndex;
        }

        public void ExecuteExplainPlan(string queryString, bool lastQueryOnly)
        {
            m_executeMode = QueryExecuteMode.ExplainPlan;
            ResetExecuteOutput(QueryExecuteMode.ExplainPlan);
            m_explainPlanPage.ExecuteExplainPlan(queryString, true);
            base.SelectedIndex = g_explainPlanTabIndex;
        }

        public void TuneSQL(string queryString, bool lastQueryOnly)
        {
            // Returns without doing anything when the tuning-pack check fails.
            if (!OracleUILADDMUtils.ShowTuningPackReqMsg())
            {
                return;
            }

            // Created on first use and initialized with the same document and connection as the
            // other pages.
            if (m_tuneSQLPage == null)
            {
                m_tuneSQLPage = new OracleUIVQuerySQLTunePage(m_queryDoc);
                ((IOracleUIVQueryOutput)m_tuneSQLPage).Initialize(m_queryDoc, m_uilConn);
            }

            m_executeMode = QueryExecuteMode.TuneSQL;
            ResetExecuteOutput(QueryExecuteMode.TuneSQL);
            // If tuning fails and the page holds no results, the reference is dropped, so the next
            // call builds a fresh page.
            if (!m_tuneSQLPage.TuneSQL(queryString, lastQueryOnly) && !m_tuneSQLPage.ContainResults())
            {
                m_tuneSQLPage = null;
            }
        }

        internal void AddTuneSQLPage()
        {
            // Requires TuneSQL to have created the page; the Contains check keeps repeated calls
            // from adding it twice.
            OracleSVCDbg.Assert(m_tuneSQLPage != null);
            if (!this.Controls.Contains(m_tuneSQLPage))
            {
                this.Controls.Add(m_tuneSQLPage);
            }
            base.SelectedTab = m_tuneSQLPage;
            // Index 2 is valid only once the tuning page is the third tab.
            base.SelectedIndex = g_tuneSQLTabIndex;
        }

        public void ExecuteCommit()
        {
            m_executeMode = QueryExecuteMode.Query;
            ResetExecuteOutput(QueryExecuteMode.Query);
            m_queryPage.ExecuteCommit();
            base.SelectedIndex = g_queryTabIndex;
        }

        public void ExecuteRollback()
        {
            m_executeMode = QueryExecuteMode.Query;
            ResetExecuteOutput(QueryExecuteMode.Query);
            m_queryPage.ExecuteRollback();
            base.SelectedIndex = g_queryTabIndex;
        }

        public void ResetTransaction(bool mode)
        {
            m_queryPage.ResetTransaction(mode);
        }

        #endregion

        #region private methods
        /// <summary>
        /// Builds both fixed pages and the placeholder output inside one suspended layout pass; the
        /// add order places the query page at index 0 and the explain plan page at index 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);

            m_queryPage = new OracleUIVQueryResultPage();
            m_queryPage.Name = "OracleUIVQueryResultPage";
            m_queryPage.TabIndex = g_queryTabIndex;
            m_queryPage.Text = OracleSVCRes.GetString(OracleRESStr.CaptionQuery);
            this.Controls.Add(m_queryPage);

            m_explainPlanPage = new OracleUIVQueryExplainPage();
            m_explainPlanPage.Name = "OracleUIVExplainPlanPage";
            m_explainPlanPage.TabIndex = g_queryTabIndex;
            m_explainPlanPage.Text = OracleSVCRes.GetString(OracleRESStr.CaptionExplainPlanPage);
            this.Controls.Add(m_explainPlanPage);
            
            m_noOutput = new OracleUIVNoQueryOutput();

            this.ResumeLayout();
        }

        /// <summary>
        /// The enter, leave and lost-focus handlers only defer to the base control.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        internal void DoSelectAll()
        {
            // Pages are told apart by Name; the tuning page matches neither name, so select-all
            // does nothing there.
            TabPage curPage = this.TabPages[this.SelectedIndex];
            if(String.Compare(curPage.Name, m_queryPage.Name)==0)
            {
                m_queryPage.SelectAll();
            }
            else if(String.Compare(curPage.Name, m_explainPlanPage.Name)==0)
            {
                m_explainPlanPage.SelectAll();
            }
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            // Passes focus to the visible query or explain plan page before the base handler runs.
            TabPage curPage = this.TabPages[this.SelectedIndex];
            if (String.Compare(curPage.Name, m_queryPage.Name) == 0)
            {
                m_queryPage.Focus();
            }
            else if (String.Compare(curPage.Name, m_explainPlanPage.Name) == 0)
            {
                m_explainPlanPage.Focus();
            }

            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Notifies each created page that the window is closing, including the tuning page if it
        /// exists.
        /// </summary>
        internal void Closing()
        {
            ((IOracleUIVQueryOutput)m_queryPage).OnClosing();
            ((IOracleUIVQueryOutput)m_explainPlanPage).OnClosing();
            if (m_tuneSQLPage != null)
            {
                ((IOracleUIVQueryOutput)m_tuneSQLPage).OnClosing();
            }
        }
        #endregion
    }

}
