/*
 * Shows a query's output on a tab page and sends results, status, errors, selection, focus and
 * context-menu calls to either a grid view or a text view, chosen by m_outputMode. The constructor
 * builds both views and an asynchronous query command. Initialize wires the command's state,
 * result and completion events to the query document, connects it, forces Grid mode and puts the
 * grid view on the page. Only one view sits in Controls at a time, and ShowOutput swaps them.
 * Execute, commit, rollback and cancel calls go on to the command, which Dispose releases.
 */
namespace Oracle.VsDevTools {
  using System;
  using System.Data;
	using System.Windows.Forms;

	/// <summary>
  /// This class handles showing tabs with different query output modes.
	/// </summary>
	internal class OracleUIVQueryResultPage : TabPage, IOracleUIVQueryOutput
	{
    /// <summary>
    /// Returns null once Dispose has run.
    /// </summary>
    internal OracleUILAsyncQueryCommand AsyncQueryCommand
    {
      get 
      {
        return m_asyncQueryCmd;
      }
    }

    OracleUIVGridQueryOutput	  m_gridOutput;			    
    OracleUIVTextQueryOutput    m_textOutput;         
    OracleUILAsyncQueryCommand  m_asyncQueryCmd;      // asynchronous query command
    /// <summary>
    /// Each routing method below checks only Grid and Text, so any other value makes those calls do
    /// nothing.
    /// </summary>
    QueryOutputMode             m_outputMode = QueryOutputMode.Grid;  // output result mode
    OracleUIVQueryDoc	          m_queryDoc;				    

    internal OracleUIVQueryResultPage()
    {
			InitializeComponent();
      // InitializeComponent must run first, since it creates the grid view these handlers are
      // attached to.
      m_gridOutput.AttachEventHandlrsForResultPage();
      m_asyncQueryCmd = new OracleUILAsyncQueryCommand();
      m_outputMode = QueryOutputMode.Grid;
    }

	  /// <summary>
	  /// Both views are created docked to fill the page but neither is added to Controls here;
	  /// ShowGridOutput or ShowTextOutput adds one of them.
	  /// </summary>
	  private void InitializeComponent()
    {
			this.m_gridOutput = new OracleUIVGridQueryOutput();
			m_gridOutput.Location = new System.Drawing.Point(0, 0);
			m_gridOutput.Dock = DockStyle.Fill;
      m_gridOutput.Name = "gridOutput";
			this.m_textOutput = new OracleUIVTextQueryOutput(false);				
      m_textOutput.Location = new System.Drawing.Point(0, 0);
			m_textOutput.Dock = DockStyle.Fill;
			m_textOutput.Name = "textOutput";
		}

    #region interfaces to be BaseViewData

    void IOracleUIVQueryOutput.OnClosing()
		{
      return;
		}

    void IOracleUIVQueryOutput.Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn)
		{
      m_queryDoc = queryDoc;

      // The handlers are the document's own methods, so state, result and completion events raised
      // by the command reach the query document.
      m_asyncQueryCmd.UILQueryStateEventHandler += new OracleUILQueryStateEventHandler (queryDoc.OnQueryStateEvent);
      m_asyncQueryCmd.UILQueryResultEventHandler += new OracleUILQueryResultEventHandler (queryDoc.OnQueryResultEvent);
      m_asyncQueryCmd.QueryExecutionCompleted += new QueryExecutionCompletedEventHandler (queryDoc.OnQueryeExecutionCompletionEvent);

      m_asyncQueryCmd.Initialize (conn);
      m_asyncQueryCmd.SetQueryOutput(m_outputMode);

      // Grid is forced whatever mode was set before, and SetQueryOutputMode passes it to the
      // command again, replacing the value given just above.
      m_outputMode = QueryOutputMode.Grid;
      SetQueryOutputMode(m_outputMode, true, true);

      // changeMode is true, so ShowGridOutput skips its own reset; the call on the next line
      // clears both views instead.
      ShowGridOutput(QueryExecuteMode.None, true);
      ResetQueryResult (true);

      m_gridOutput.Initialize(queryDoc);
      m_textOutput.Initialize(queryDoc);
		}     

    /// <summary>
    /// Only the grid view needs its scroll bar maximum reset once a query finishes.
    /// </summary>
    internal void QueryCompleted()
    {
      if ( m_outputMode == QueryOutputMode.Grid )
        m_gridOutput.ResetScrollBarMax();
    }

		void IOracleUIVQueryOutput.AppendQueryResult(string s)
		{
      if ( m_outputMode == QueryOutputMode.Grid )
        m_gridOutput.AppendQueryResult (s);
      else if (m_outputMode == QueryOutputMode.Text)
        ((IOracleUIVQueryOutput)m_textOutput).AppendQueryResult(s);
		}

    void IOracleUIVQueryOutput.ResetQueryResult (bool flag)
    {
	    if ( m_outputMode == QueryOutputMode.Grid )
        m_gridOutput.ResetQueryResult (flag);
	    else if (m_outputMode == QueryOutputMode.Text)
        ((IOracleUIVQueryOutput)m_textOutput).ResetQueryResult(flag);
    }

    /// <summary>
    /// DataSet results go only to the grid; in Text mode they are dropped.
    /// </summary>
    void IOracleUIVQueryOutput.GridQueryResult(System.Data.DataSet ds) 
    {
      if (m_outputMode == QueryOutputMode.Grid)
        // for DataSet Grid output only
        m_gridOutput.GridQueryResult(ds);
    }

    /// <summary>
    /// Results that arrive as an OMO object are not shown by this page.
    /// </summary>
    void IOracleUIVQueryOutput.GridQueryResult(Management.Omo.OmoObject omoObj)
    {
     //Nothing to do
    }


		void IOracleUIVQueryOutput.AppendQueryStatus(string s)
		{
		  if ( m_outputMode == QueryOutputMode.Grid )
			  m_gridOutput.AppendQueryStatus (s);
		  else if (m_outputMode == QueryOutputMode.Text)
        ((IOracleUIVQueryOutput)m_textOutput).AppendQueryStatus(s);
		}

		void IOracleUIVQueryOutput.AppendQueryError(string s)
		{
		  if ( m_outputMode == QueryOutputMode.Grid )
			  m_gridOutput.AppendQueryError (s);
		  else if ( m_outputMode == QueryOutputMode.Text )
        ((IOracleUIVQueryOutput)m_textOutput).AppendQueryError(s);
		}

		void IOracleUIVQueryOutput.EnableContextMenu()
		{
		  if ( m_outputMode == QueryOutputMode.Grid )
        m_gridOutput.EnableContextMenu();
		  else if (m_outputMode == QueryOutputMode.Text)
        ((IOracleUIVQueryOutput)m_textOutput).EnableContextMenu();
		}

		void IOracleUIVQueryOutput.DisableContextMenu()
		{
		  if ( m_outputMode == QueryOutputMode.Grid )
        m_gridOutput.DisableContextMenu();
		  else if (m_outputMode == QueryOutputMode.Text)
        ((IOracleUIVQueryOutput)m_textOutput).DisableContextMenu();
		}
    public void SelectAll()
    {
      if ( m_outputMode == QueryOutputMode.Grid )
        m_gridOutput.DoSelectAll();
	    else if ( m_outputMode == QueryOutputMode.Text )
        m_textOutput.DoSelectAll();
    }


    #endregion interfaces to be BaseViewData

    #region public methods

    public void ExecuteQuery(string queryString, bool lastQueryOnly)
    {
      m_asyncQueryCmd.ExecuteQuery(queryString, lastQueryOnly);
    }

    public void ExecuteCommit()
    {
	    if ( m_asyncQueryCmd != null )
	      m_asyncQueryCmd.ExecuteCommit();
    }

    public void ExecuteRollback()
    {
	    if ( m_asyncQueryCmd != null )
	      m_asyncQueryCmd.ExecuteRollback();
    }

    public void ResetTransaction(bool mode)
    {
	    if ( m_asyncQueryCmd != null )
	      m_asyncQueryCmd.ResetTransaction(mode);
    }

    internal void ResetConnection()
    {
      m_asyncQueryCmd.ResetConnection();
    }

    public void CancelQuery()
    {
	    if ( m_asyncQueryCmd != null )
        m_asyncQueryCmd.CancelQuery (QueryExecuteMode.Query);
    }

    /// <summary>
    /// Stores the mode and tells the command but does not change which view is visible; ShowOutput
    /// does that.
    /// </summary>
    internal void SetQueryOutputMode(QueryOutputMode mode, bool initial, bool changeMode)
    {
	    m_outputMode = mode;
      m_asyncQueryCmd.SetQueryOutput(m_outputMode);
    }

    public void SetScriptFileDir(string dir)
    {
      m_asyncQueryCmd.SetScriptFileDir(dir);
    }

	  /// <summary>
	  /// When changeMode is false both views are cleared first. Removing the text view does nothing
	  /// if it is absent, and the Contains check keeps the grid from being added twice.
	  /// </summary>
	  internal void ShowGridOutput(QueryExecuteMode executeMode, bool changeMode)
    {
      if (!changeMode)
        ResetQueryResult(changeMode);

      Controls.Remove(m_textOutput);
      if (!Controls.Contains(m_gridOutput))
      {
        Controls.Add(m_gridOutput);
      }
	  }

    internal void ShowTextOutput(QueryExecuteMode executeMode, bool changeMode)
    {
      if (!changeMode)
        ResetQueryResult(changeMode);

      Controls.Remove(m_gridOutput);
      if (!Controls.Contains(m_textOutput))
      {
        Controls.Add(m_textOutput);
      }
    }

    /// <summary>
    /// Modes other than Grid and Text leave the page unchanged.
    /// </summary>
    internal void ShowOutput(QueryExecuteMode executeMode, QueryOutputMode outputMode, bool changeMode)
    {
	    switch (outputMode)
      {		
		    case QueryOutputMode.Grid:
          ShowGridOutput(executeMode, changeMode);
					break;
        case QueryOutputMode.Text:
          ShowTextOutput(executeMode, changeMode);
          break;
		    default:
			    break;
	    }
    }

    /// <summary>
    /// Clears both views, unlike the interface ResetQueryResult, which clears only the view for the
    /// current mode.
    /// </summary>
    public void ResetQueryResult (bool bChangeMode)
    {
	    m_gridOutput.ResetQueryResult(bChangeMode);
	    m_textOutput.ResetQueryResult(bChangeMode);
    }


    /// <summary>
    /// Dispose of Resources
    /// </summary>
    /// <param name="disposing">True if managed resources requested to be disposed, False if just unmanaged resources to be disposed </param>
    protected override void Dispose(bool disposing)
    {
      using (new MethodTracer("OracleUIVQueryResultPage.Dispose"))
      {
        // Properly cleanup asynchronous query command
        if (disposing && m_asyncQueryCmd != null)
        {
          m_asyncQueryCmd.Dispose();
          // Setting the field to null makes the null-checked forwarding methods do nothing after
          // disposal.
          m_asyncQueryCmd = null;
        }

        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Focus is handed to whichever view the current mode selects.
    /// </summary>
    protected override void OnGotFocus(EventArgs e)
    {
      if (m_outputMode == QueryOutputMode.Grid)
        m_gridOutput.Focus();
      else if (m_outputMode == QueryOutputMode.Text)
        m_textOutput.Focus();
      base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
    }

    #endregion public methods
  }
}
