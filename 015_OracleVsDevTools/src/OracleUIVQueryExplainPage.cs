namespace Oracle.VsDevTools
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.VisualStudio.Shell;
    using Oracle.Management.Omo;

    // ------------------------------------------------------------------
    // OracleUIVQueryExplainPage - Implementation of generic query Result
    // page for showing Explain Plan command result.
    // -----------------------------------------------------------------
    internal class OracleUIVQueryExplainPage : TabPage, IOracleUIVQueryOutput
    {
        private OracleUIVGridQueryOutput m_gridOutput;          // Explain plan in grid data
        private OracleUILAsyncQueryCommand m_asyncExplainCmd;   // command for explain plan
        private string m_queryString;

        #region Constructor
        internal OracleUIVQueryExplainPage()
        {
            // Create the actual data view.
            InitializeComponent();

            m_queryString = "";
            m_asyncExplainCmd = new OracleUILAsyncQueryCommand();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_gridOutput = new OracleUIVGridQueryOutput();

            // m_gridResult
            m_gridOutput.Location = new System.Drawing.Point(0, 0);
            m_gridOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            m_gridOutput.Name = "gridOutput";
        }
        #endregion

        #region OnClosing

        // Window is being closed
        void IOracleUIVQueryOutput.OnClosing()
        {
            // Nothing to do
        }
        #endregion

        #region Initialize

        /// <summary>
        /// The handlers are subscribed before Initialize(conn) so that state and result events
        /// raised during setup reach the query doc.
        /// </summary>
        void IOracleUIVQueryOutput.Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn)
        {
            m_asyncExplainCmd.UILQueryStateEventHandler +=
                new OracleUILQueryStateEventHandler(queryDoc.OnQueryStateEvent);
            m_asyncExplainCmd.UILQueryResultEventHandler +=
                new OracleUILQueryResultEventHandler(queryDoc.OnQueryResultEvent);

            m_asyncExplainCmd.Initialize(conn);
            m_asyncExplainCmd.SetQueryOutput(QueryOutputMode.Grid);

            // Passing true as changeMode skips the clear inside ShowGridOutput. The explicit reset
            // that follows clears the grid instead.
            ShowGridOutput(QueryExecuteMode.None, true);

            ResetQueryResult(true);

            m_gridOutput.Initialize(queryDoc);
        }
        #endregion

        #region AppendQueryResult

        void IOracleUIVQueryOutput.AppendQueryResult(string s)
        {
            m_gridOutput.AppendQueryResult(s);
        }
        #endregion

        #region ResetQueryResult

        void IOracleUIVQueryOutput.ResetQueryResult(bool flag)
        {
            m_gridOutput.ResetQueryResult(flag);
        }
        #endregion

        #region GridQueryResult

        /// <summary>
        /// The last query string is paired with the result grid when the list is not empty. An
        /// empty list gives an empty caption.
        /// </summary>
        void IOracleUIVQueryOutput.GridQueryResult(DataSet ds)
        {
            // Pack in the query string into the result clause of grid result
            // We do not lock the array because there is only one event processing
            // thread and it is impossible for AddScriptExecutionSQLText() to be
            // called at the same time.
            ArrayList list = m_asyncExplainCmd.GetQueries(m_queryString);
            if (list.Count > 0)
            {
                m_gridOutput.GridExplainResult(ds, (string)list[list.Count - 1]);
            }
            else
            {
                m_gridOutput.GridExplainResult(ds, "");
            }
        }

        void IOracleUIVQueryOutput.GridQueryResult(Oracle.Management.Omo.OmoObject omoObj)
        {
            // Should not be called in this scenario
        }
        #endregion

        #region AppendQueryStatus

        void IOracleUIVQueryOutput.AppendQueryStatus(string s)
        {
            m_gridOutput.AppendQueryStatus(s);
        }
        #endregion

        #region AppendQueryError

        void IOracleUIVQueryOutput.AppendQueryError(string s)
        {
            m_gridOutput.AppendQueryError(s);
        }
        #endregion

        #region EnableEditCommands

        void IOracleUIVQueryOutput.EnableContextMenu()
        {
            m_gridOutput.EnableContextMenu();
        }
        #endregion

        #region DisableEditCommands

        void IOracleUIVQueryOutput.DisableContextMenu()
        {
            m_gridOutput.DisableContextMenu();
        }
        #endregion

        #region SelectAll
        public void SelectAll()
        {
             m_gridOutput.DoSelectAll();
        }

        #endregion

        #region Execute Explain Plan
        public void ExecuteExplainPlan(string queryString, bool lastQueryOnly)
        {
            m_queryString = queryString;
            // The lastQueryOnly argument is not passed on here; true is always passed in its
            // place.
            m_asyncExplainCmd.ExecuteExplainPlan(queryString, true);
        }
        #endregion

        #region Reset Connection
        internal void ResetConnection()
        {
            m_asyncExplainCmd.ResetConnection();
        }
        #endregion

        #region AbortQuery
        public void CancelQuery()
        {
            if (m_asyncExplainCmd != null)
            {
                m_asyncExplainCmd.CancelQuery(QueryExecuteMode.ExplainPlan);
            }
        }
        #endregion

        #region SetScriptFileDir
        public void SetScriptFileDir(string dir)
        {
            m_asyncExplainCmd.SetScriptFileDir(dir);
        }
        #endregion

        #region ShowGridOutput
        // Dock the window
        internal void ShowGridOutput(QueryExecuteMode executeMode, bool changeMode)
        {
            // The grid is cleared only when the display mode is not changing. A mode change keeps
            // the existing rows.
            if (changeMode == false)
            {
                // Clear the window, only preserves the contents when we are not
                // changing the display mode.
                ResetQueryResult(changeMode);
            }

            // Check if it is already there
            if (!this.Controls.Contains(m_gridOutput))
            {
                this.Controls.Add(m_gridOutput);
            }

            // Window is docked to us, nothing else to do
        }
        #endregion

        #region ShowOutput

        internal void ShowOutput(QueryExecuteMode executeMode, QueryOutputMode outputMode, bool changeMode)
        {
            // The explain plan page can only show output in grid mode
            switch(outputMode)
            {
                case QueryOutputMode.Grid :
                    ShowGridOutput(executeMode, changeMode);
                    break;
                default :
                    System.Diagnostics.Debug.Assert(false, "Should not get here!");
                    break;
            }
        }
        #endregion

        #region ResetQueryResult

        public void ResetQueryResult(bool bChangeMode)
        {
            m_gridOutput.ResetQueryResult(bChangeMode);
        }
        #endregion

        #region Dispose
        protected override void Dispose( bool disposing )
        {
             using (MethodTracer mt = new MethodTracer("OracleUIVQueryResultPage.Dispose"))
             {
                 if (disposing && m_asyncExplainCmd != null)
                 {
                     m_asyncExplainCmd.Dispose();
                     m_asyncExplainCmd = null;
                 }
                 base.Dispose(disposing);
             }
        }
        #endregion

        /// <summary>Sets the focus to the page. Overriding this method causes the tab content to get focus accordingly
        /// </summary>
        /// <param name="e">The EventArgs class that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus is handed to the grid so the tab's content, not the tab page, takes keyboard
            // input.
            m_gridOutput.Focus(); //Sets focus to the tab content
            base.OnGotFocus(e);
        }

        internal void DoFocus()
        {
            m_gridOutput.Focus();
        }
    }
}
