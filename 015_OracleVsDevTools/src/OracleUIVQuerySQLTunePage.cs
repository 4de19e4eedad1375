/*
 * Tunes a single SQL statement as a background task and shows the result in a panel on a tab page.
 * TuneSQL refuses to start while an implement step is running, clears earlier results, splits the
 * text into statements and rejects several statements unless lastQueryOnly is set. It then starts
 * the task on its own asynchronous command. The result comes back through GridQueryResult as an
 * OMO object, which replaces any earlier panel and subscribes to its implement events. Those
 * events set and clear m_bImplementInProgress under a lock. The other output methods do nothing.
 */
namespace Oracle.VsDevTools
{
  using Microsoft.VisualStudio.OLE.Interop;
  using System;
	using System.Collections;
  using System.Data;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Shell.Interop;
  using Microsoft.VisualStudio.Package;

	internal class OracleUIVQuerySQLTunePage : TabPage, IOracleUIVQueryOutput
	{
		string               m_queryString;
    OracleUIVQueryDoc    m_uivQueryDoc;
    OracleUIVTuneSQLPanel m_tuneSQLPanel;
    OracleUILAsyncQueryCommand m_asyncSQLTuneCmd;

    /// <summary>
    /// True between the panel's ImplementStarting and ImplementFinished events; TuneSQL refuses to
    /// run while it is set.
    /// </summary>
    bool m_bImplementInProgress;


		internal OracleUIVQuerySQLTunePage(OracleUIVQueryDoc uivQueryDoc)
    {
			this.InitializeComponent();
			m_tuneSQLPanel = null;
      m_queryString = string.Empty;
      m_uivQueryDoc = uivQueryDoc;

      m_asyncSQLTuneCmd = new OracleUILAsyncQueryCommand();
      this.m_bImplementInProgress = false;
		}

		/// <summary>
		/// Returns true only when a tuning task was started; false means it was refused or there
		/// was nothing to tune.
		/// </summary>
		public bool TuneSQL(string queryString, bool lastQueryOnly)
		{
      if (m_bImplementInProgress)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                                              OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningImplementAlreadyRunning),
                                              MessageBoxIcon.Error,
                                              MessageBoxButtons.OK,
                                              MessageBoxDefaultButton.Button1);
        return false;
      }

      // Dispose off the prior results
      if (m_tuneSQLPanel != null)
      {
        m_tuneSQLPanel.ClearResults();
      }            

      // Example: if GetQueries returns two statements and lastQueryOnly is true, the second one is
      // tuned; with lastQueryOnly false the warning is shown and false is returned.
      ArrayList queries = m_asyncSQLTuneCmd.GetQueries(queryString);
      if (queries == null || queries.Count < 1)
      {
        return false;
      }

      // If lastQueryOnly is false, queryString may be multiple statements
      // We only tune the last one
      if (!lastQueryOnly && queries.Count > 1)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgNoMultipleStmtSupport), 0, OracleVSGMsgBoxBtns.Ok,
                                     OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        return false;
      }

      // The last statement is taken; with a single statement that is the only one.
      m_queryString = (string)queries[queries.Count - 1];

			m_asyncSQLTuneCmd.ExecuteSQLTuningTask(m_uivQueryDoc, m_queryString);
      return true;
		}

    public void CancelQuery()
    {
			if (m_asyncSQLTuneCmd != null)
      {
        m_asyncSQLTuneCmd.CancelQuery(QueryExecuteMode.TuneSQL);
      }
    }

    /// <summary>
    /// True once any result panel has been built; ClearResults in TuneSQL does not make it false.
    /// </summary>
    public bool ContainResults()
    {
      return(m_tuneSQLPanel != null);
    }

    private void InitializeComponent()
    {
      this.Name = "OracleUIVQuerySQLTunePlanPage";
      this.Text = OracleSVCRes.GetString(OracleRESStr.TuneSQL);
    }

    /// <summary>
    /// Only the state and result events are wired here; no completion handler is attached.
    /// </summary>
    void IOracleUIVQueryOutput.Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn)
    {
      m_asyncSQLTuneCmd.UILQueryStateEventHandler += new OracleUILQueryStateEventHandler(queryDoc.OnQueryStateEvent);
      m_asyncSQLTuneCmd.UILQueryResultEventHandler += new OracleUILQueryResultEventHandler(queryDoc.OnQueryResultEvent);
      m_asyncSQLTuneCmd.Initialize(conn);
    }

    void IOracleUIVQueryOutput.OnClosing()
    {
      if (m_tuneSQLPanel != null)
      {
        m_tuneSQLPanel.OnClosing();
      }
    }

    void IOracleUIVQueryOutput.AppendQueryResult(string s)
    {
    }

    void IOracleUIVQueryOutput.ResetQueryResult(bool flag)
    {
    }

    void IOracleUIVQueryOutput.GridQueryResult(DataSet ds)
    {
    } 
    
    void IOracleUIVQueryOutput.GridQueryResult(Management.Omo.OmoObject omoObj)
    {
      // Any other OMO type makes the cast throw, and a null argument casts to null and fails the
      // assert.
      Management.Omo.SQLTuningAdvisorTaskExecution result = (Management.Omo.SQLTuningAdvisorTaskExecution)omoObj;
      OracleSVCDbg.Assert(result != null);

      if (m_tuneSQLPanel != null)
      {
        // The earlier panel is taken off the page before a new one is made, so the page holds at
        // most one run.
        Controls.Remove(m_tuneSQLPanel);  // only keep at most 1 run in the content
        m_tuneSQLPanel = null;
      }

      m_tuneSQLPanel = new OracleUIVTuneSQLPanel(result, m_uivQueryDoc.UILDocData.ConnCtx, m_asyncSQLTuneCmd.UIVDocView);
      // These handlers keep m_bImplementInProgress in step with the panel's implement step.
      m_tuneSQLPanel.ImplementStarting += OnTuneSQLImplementStarting;
      m_tuneSQLPanel.ImplementFinished += OnTuneSQLImplementFinished;
      m_tuneSQLPanel.TabStop = false;
      Controls.Add(m_tuneSQLPanel);

      // This ensures a successful TuneSQL run is reflected in the TuneSQL Toolbar button state
      m_uivQueryDoc.AddTuneSQLPage();
    }

    bool OnTuneSQLImplementStarting()
    {
      // The lock keeps writes to the flag in order with the one in OnTuneSQLImplementFinished.
      lock (this)
      {
        m_bImplementInProgress = true;
      }

      return true;
    }

    internal void OnTuneSQLImplementFinished()
    {
      lock (this)
      {
        // A finish is expected only after a matching start.
        OracleSVCDbg.Assert(m_bImplementInProgress);
        m_bImplementInProgress = false;
      }
    }

    void IOracleUIVQueryOutput.AppendQueryStatus(string s)
    {
    }
    void IOracleUIVQueryOutput.AppendQueryError(string s)
    {
    }

    void IOracleUIVQueryOutput.EnableContextMenu()
    {
      return;
    }
    void IOracleUIVQueryOutput.DisableContextMenu()
    {
      return;
    }

    /// <summary>
    /// Dispose of Resources
    /// </summary>
    /// <param name="disposing">True if managed resources requested to be disposed, False if just unmanaged resources to be disposed </param>
    protected override void Dispose(bool disposing)
    {
      // Properly cleanup asynchronous query command
      if (disposing && m_asyncSQLTuneCmd != null)
      {
        m_asyncSQLTuneCmd.Dispose();
        // Cleared so CancelQuery does nothing after disposal.
        m_asyncSQLTuneCmd = null;
      }

      base.Dispose (disposing);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      // Focus is passed on to the result panel.
      m_tuneSQLPanel.Focus();
      base.OnGotFocus(e);
    }
  }
}
