using System;
using System.Data;

using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using IOLE =Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using VSRDT = Microsoft.VisualStudio.Shell.Interop;
using VSDbg = Microsoft.VisualStudio.Debugger.Interop;



namespace Oracle.VsDevTools
{
    // ==============================================================
    //
    // OracleUIVQueryDoc definition
    //
    // ==============================================================
    internal class OracleUIVQueryDoc 
		:
		OracleUIVDocViewBase,
		IOracleUIVQueryDoc
	{
        #region Designer Controls

        // <summary>
        // Layout
        // </summary>
        private System.Windows.Forms.ToolBar m_toolbar;
        private System.Windows.Forms.ToolBarButton m_tbExecQueryButton;
        private System.Windows.Forms.ToolBarButton m_tbToggleQryOutputButton;
        private System.Windows.Forms.ToolBarButton m_tbCancelQueryButton;
        private System.Windows.Forms.ToolBarButton m_tbExplainPlanButton;
		private System.Windows.Forms.ToolBarButton m_tbTuneSQLButton;
        private System.Windows.Forms.ToolBarButton m_tbCommitButton;
        private System.Windows.Forms.ToolBarButton m_tbRollbackButton;
        private System.Windows.Forms.ToolBarButton m_tbAutoCommitButton;
        private System.Windows.Forms.ToolBarButton m_tbOutputModeButton;
        private System.Windows.Forms.ToolBarButton m_tbMSQueryDesignerButton;
        private System.Windows.Forms.ImageList m_tbImageList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Timer reloadTimer;
        private System.ComponentModel.IContainer components;

		// <summary>
		// Query Edit Node of the Query editor view
		// </summary>
		private OracleUIVQueryEditor m_queryEditor;
		
		// <summary>
		// Query Result Node of the Query editor view
		// </summary>
		private OracleUIVQueryResult m_queryResult;

		// <summary>
		// Status Bar Cookie.  Whenever the query is executed
		// we use it to update the progress bar. We get the
		// cookie from Visual Studio
		// </summary>
		private uint m_progressCookie = 0u;

		// <summary>
		// Progress bar update used to increment the progress
		// complete bar - updated by the reload timer 
		// </summary>
		private uint m_progressComplete = 0u;

		// <summary>
		// Progress bar total
		// </summary>
		private uint m_progressTotal = 100u;

		// <summary>
		// Status variable that keeps the state of the query view
		// </summary>
		private QueryStates m_state;

		// <summary>
		// The Visual Studio status bar
		// </summary>
		private Microsoft.VisualStudio.Shell.Interop.IVsStatusbar		m_vsStatusBar = null;

		// <summary>
		// The height of the splitter between the query window and the output window
		// </summary>
		int								SPLTR_HEIGHT = 3;

		// <summary>
		// A flag to indicate if the output is in hidden mode
		// </summary>
		bool							m_bHideOutput = true;

		// <summary>
		// A flag that indicates whether the commit mode is in autocommit or not
		// </summary>
		bool							m_bAutoCommitMode = true;

		// <summary>
		// The query output mode
		// </summary>
		QueryOutputMode					m_queryOutputMode = QueryOutputMode.Grid;
		
		// <summary>
		// This dictates the height of the query window in percentage,
		// so that even after a resize the query window will retain its size
		// </summary>
		int								m_qryEditHeightInPercentage = 50;

		// <summary>
		// Wait for the other thread before exiting
		// </summary>
		private System.Threading.AutoResetEvent 
										m_waitForOtherThread;
		
		// <summary>
		// Other thread is requesting its turn to fill in the Database.
		// This would happen when the multiple threads are trying to update the
		// query results for large amounts of data.
		// </summary>
		private bool					m_isOtherExecuteRequested;

		#endregion

		#region VS Commands

		// <summary>
		// VS Command Instances
		// </summary>
		private OracleVSGCmd m_cmdCtxMenu;
		private Guid		 m_ctxMenuGuid;
		private int			 m_ctxMenuId;
		private OracleVSGCmd m_cmdExecQuery;
		private OracleVSGCmd m_cmdSetQueryOutputGrid;
		private OracleVSGCmd m_cmdSetQueryOutputText;
		private OracleVSGCmd m_cmdToggleQryOutput;
		private OracleVSGCmd m_cmdCancelQuery;
		private OracleVSGCmd m_cmdExplainPlan;
		private OracleVSGCmd m_cmdTuneSQL;
        private OracleVSGCmd m_cmdCommit;
        private OracleVSGCmd m_cmdRollback;
		private OracleVSGCmd m_cmdSetAutoCommitOn;
		private OracleVSGCmd m_cmdSetAutoCommitOff;
		private OracleVSGCmd m_cmdLaunchMSQueryDesigner;
		private OracleVSGCmd m_cmdSelectAll;
		private OracleVSGCmd m_cmdClearAll;

		private OracleVSGCmd m_cmdToggleOutputMode;
		private OracleVSGCmd m_cmdToggleAutoCommitMode;


		#endregion

		#region Editor Contents

		// <summary>
		// The text currently highlighted in the query editor if
		// any.
		// </summary>
		internal override string SelectedText
		{
			get
			{
				bool hasSelection;
				string queryText;
				queryText = GetQueryText(out hasSelection);
				if(hasSelection)
				{
					return queryText;
				}
				else 
				{
					return string.Empty;			
				}
			}
			set 
			{
				m_queryEditor.NativeCodeWindow.QueryText = value;
			}
		}
		// <summary>
		// Returns the current state of the query editor.
		// </summary>
		internal QueryStates CurrentQueryState
		{
			get{return m_state;}
		}
		
		internal QueryOutputMode QueryWindowOutputMode
		{
			get { return m_queryOutputMode; }
		}

		#endregion

		#region VS Editor Glue code

		private Microsoft.VisualStudio.Shell.Interop.IVsStatusbar VsStatusBar 
		{
			get
			{
				// The shell service is fetched once and cached. It stays null if the service is
				// unavailable.
				if (null == m_vsStatusBar)
				{
					object loc_VsStatusBar = OracleUILGlobal.VSGPkg.ServiceProvider.GetService(
						typeof(Microsoft.VisualStudio.Shell.Interop.SVsStatusbar),
						typeof(Microsoft.VisualStudio.Shell.Interop.IVsStatusbar));
					m_vsStatusBar = loc_VsStatusBar as IVsStatusbar;
				}
				return m_vsStatusBar;
			}
		}
		
		internal OracleUIVQueryEditor QueryEditor
		{
			get
			{
				return m_queryEditor;
			}
		}

		internal override int SelectionLength 
		{
			get 
			{
				return m_queryEditor.NativeCodeWindow.QueryText.Length;
			} 
			set
			{
				m_queryEditor.NativeCodeWindow.SetSelectionLength = value;
			}
		}

		internal override int SelectionStartIndex 
		{
			get 
			{
				return m_queryEditor.NativeCodeWindow.SelectionStartIndex;
			} 
			set
			{
				m_queryEditor.NativeCodeWindow.SelectionStartIndex = value;
			}
		}

		internal void WaitForOtherThreadToComplete()
		{
			m_waitForOtherThread.WaitOne();
		}

		internal override int GetLineLength(int lineIndex)
		{
			return m_queryEditor.NativeCodeWindow.GetLineLength(lineIndex);
		}

		internal override int GetNumberofCharsInSelection(int startColumn, int startLine, int endColumn, int endLine)
		{
			return m_queryEditor.NativeCodeWindow.GetNumberofCharsInSelection(startColumn, startLine, endColumn, endLine);
		}

		internal override int GetNumberofLinesInEditor()
		{
			return m_queryEditor.NativeCodeWindow.GetNumberofLinesInEditor();
		}

		internal override string GetTextFromLine(int lineIndex)
		{
			return m_queryEditor.NativeCodeWindow.GetTextFromLine(lineIndex);
		}
		#endregion

		#region Constructors

		// <summary>
		// Default constructor for OracleUIVQueryDoc
		// </summary>
		public OracleUIVQueryDoc(OracleUILQueryDoc uilQueryDoc)
			:
			base(uilQueryDoc)
		{
			using(new MethodTracer("OracleUIVQueryDoc.OracleUIVQueryDoc"))
			{
				m_ctxMenuGuid = OracleRESSat.guidCmdSet;
				m_ctxMenuId = 4168;

				// Created signalled, so the first WaitForOtherThreadToComplete returns at once.
				// Being auto-reset, each completion lets exactly one waiter through.
				m_waitForOtherThread = new System.Threading.AutoResetEvent(true);

				bool isDebugging = OracleUILGlobal.VSGPkg.IsDebuggerRunning;

				// The command objects exist only when a command target was set up. Every command
				// update in this class is guarded on m_cmdTarget for the same reason.
				if(null != m_cmdTarget)
				{
					m_cmdExecQuery.Enabled = false;
					m_cmdCancelQuery.Enabled = false;
					m_cmdExplainPlan.Enabled = false;
					m_cmdTuneSQL.Enabled = false;
					m_cmdSelectAll.Enabled = false;
					m_cmdClearAll.Enabled = false;
					m_cmdToggleQryOutput.Enabled = true;
					m_cmdCommit.Enabled		 = false;
					m_cmdRollback.Enabled	 = false;
					m_cmdSetAutoCommitOn.Enabled = false;
					m_cmdSetAutoCommitOff.Enabled = true;
					m_cmdSetQueryOutputGrid.Enabled = false;
					m_cmdSetQueryOutputText.Enabled = true;
					
					m_cmdLaunchMSQueryDesigner.Enabled = true;
					m_cmdToggleAutoCommitMode.Enabled = true;
					m_cmdToggleOutputMode.Enabled = true;
				}
				// InitializeComponent2 builds m_queryEditor and m_queryResult, which Initialize
				// needs, so the order is fixed.
				InitializeComponent();
				InitializeComponent2();
				Initialize();
			}
		}

		#endregion
		
		/// <summary>
		/// Maps a shortcut to the enabled state of its toolbar button. Keys with no button, listed
		/// or not, give false.
		/// </summary>
		internal bool GetButtonStatus(Keys keydata)
		{
			bool status = false;

			switch(keydata)
			{
				case Keys.R | Keys.Control:
					status = m_tbExecQueryButton.Enabled;
					break;
				case Keys.Q | Keys.Control:
					status = m_tbCancelQueryButton.Enabled;
					break;
				case Keys.T | Keys.Control:
					status = m_tbToggleQryOutputButton.Enabled;
					break;
				case Keys.E | Keys.Control:
					status = m_tbExplainPlanButton.Enabled;
					break;
				case Keys.K | Keys.Control:
					status = m_tbCommitButton.Enabled;
					break;
				case Keys.L | Keys.Control:
					status = m_tbRollbackButton.Enabled;
					break;
				case Keys.U | Keys.Control:
					status = m_tbAutoCommitButton.Enabled;
					break;
				case Keys.M | Keys.Control:
					status = m_tbOutputModeButton.Enabled;
					break;
				case Keys.G | Keys.Control:
					status = m_tbTuneSQLButton.Enabled;
					break; 
				case Keys.L | Keys.Shift | Keys.Control:
					status = m_tbMSQueryDesignerButton.Enabled;
					break;
				case Keys.F | Keys.Control:
					break;
				case Keys.H | Keys.Control:
					break;
				case Keys.I | Keys.Control:
					break;
				case Keys.J | Keys.Control:
					break;
				case Keys.N | Keys.Control:
					break;
				case Keys.O | Keys.Control:
					break;
				case Keys.P | Keys.Control:
					break;
				case Keys.S | Keys.Control:
					break;
				default:
					break;
			}
			return status;
		}

		internal override void GetSelectionColumnAndLineInfo(out int startColumn, out int startLine, out int endColumn, out int endLine)
		{
			m_queryEditor.NativeCodeWindow.GetSelectionColumnAndLineInfo(
				out startColumn, out startLine, out endColumn, out endLine);
		}

		private void OnCmdCtxMenu(object sender, OracleVSGCmdExecArgs args)
		{
			try
			{
				// <args.Args[0]> mouse x screen coordinate
				// <args.Args[1]> mouse y screen coordinate
				System.Drawing.Point loc_ptMouse = System.Drawing.Point.Empty;

				object[] objs = args.Args;
				// The menu command supplies the mouse position as two ints or two shorts. Anything
				// else leaves the point at (0,0).
				if ((null != objs) && (2 <= objs.Length))
				{
					object obj0 = objs[0];
					object obj1 = objs[1];
					if ((obj0 is int) && (obj1 is int))
					{
						// dwords; hi-word is zeroed
						loc_ptMouse.X = (int)obj0;
						loc_ptMouse.Y = (int)obj1;
					}
					else if ((obj0 is short) && (obj1 is short))
					{
						// words; hi-word not zeroed
						loc_ptMouse.X = (short)obj0;
						loc_ptMouse.Y = (short)obj1;
					}
				}

				OracleUILGlobal.VSGPkg.ShowContextMenu(
					m_ctxMenuGuid, m_ctxMenuId, loc_ptMouse, CmdTarget);
			}
			catch (Exception excep)
			{
				OracleSVCDbg.WriteLine(excep);
			}
		}
		protected override void OnInitCmdTarget()
		{
			// Add commands and connect to events
			OracleUILQueryDoc loc_UILQueryDoc = (OracleUILQueryDoc)m_uilDocData;
			OracleUILConnCtx loc_connCtx = loc_UILQueryDoc.ConnCtx;

			// Query commands are created only when there is a connection context. Without one, the
			// m_cmd fields stay null.
			if (null != loc_connCtx)
			{
				m_cmdCtxMenu = m_cmdTarget.CreateCmd(
					OracleEXTVs.CLSID_CTextViewCommandGroup, 102u);
				m_cmdCtxMenu.Execed += new OracleVSGCmdExecHandler(OnCmdCtxMenu);
				
				m_cmdExecQuery = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 55u);
				m_cmdExecQuery.Execed += new OracleVSGCmdExecHandler(OnCmdExecuteQuery);
				
				m_cmdToggleQryOutput = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 56u);
				m_cmdToggleQryOutput.Execed += new OracleVSGCmdExecHandler(OnCmdToggleQueryOutput);

				m_cmdSetQueryOutputGrid = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 130u);
				m_cmdSetQueryOutputGrid.Execed += new OracleVSGCmdExecHandler(OnCmdQueryOutputMode);

				m_cmdSetQueryOutputText = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 129u);
				m_cmdSetQueryOutputText.Execed += new OracleVSGCmdExecHandler(OnCmdQueryOutputMode);

				m_cmdCancelQuery = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 57u);
				m_cmdCancelQuery.Execed += new OracleVSGCmdExecHandler(OnCmdCancelQuery);
				
				m_cmdExplainPlan = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 75u);
				m_cmdExplainPlan.Execed += new OracleVSGCmdExecHandler(OnCmdExplainPlan);
				
				m_cmdTuneSQL = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 117u);
				m_cmdTuneSQL.Execed += new OracleVSGCmdExecHandler(OnCmdTuneSQL);
				
				m_cmdCommit = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 72u);
				m_cmdCommit.Execed += new OracleVSGCmdExecHandler(OnCmdCommit);
				
				m_cmdRollback = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 73u);
				m_cmdRollback.Execed += new OracleVSGCmdExecHandler(OnCmdRollback);

				m_cmdSetAutoCommitOn = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 121u);
				m_cmdSetAutoCommitOn.Execed += new OracleVSGCmdExecHandler(OnCmdSetAutoCommitMode);

				m_cmdSetAutoCommitOff = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 128u);
				m_cmdSetAutoCommitOff.Execed += new OracleVSGCmdExecHandler(OnCmdSetAutoCommitMode);

				m_cmdLaunchMSQueryDesigner = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 118u);
				m_cmdLaunchMSQueryDesigner.Execed += 
					new OracleVSGCmdExecHandler(OnCmdLaunchMSQueryDesigner);

				m_cmdSelectAll = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 119u);
				m_cmdSelectAll.Execed += new OracleVSGCmdExecHandler(OnCmdSelectAll);

				m_cmdClearAll = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 120u);
				m_cmdClearAll.Execed += new OracleVSGCmdExecHandler(OnCmdClearAll);

				m_cmdToggleAutoCommitMode = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 132u);
				m_cmdToggleAutoCommitMode.Execed += new OracleVSGCmdExecHandler(OnToggleAutoCommit);
				// The toggle commands are hidden and serve only as shortcut targets. The visible
				// menu uses the separate On/Off and Grid/Text commands.
				m_cmdToggleAutoCommitMode.Hidden = true;

				m_cmdToggleOutputMode = m_cmdTarget.CreateCmd(
					OracleRESSat.guidCmdSet, 131u);
				m_cmdToggleOutputMode.Execed += new OracleVSGCmdExecHandler(OnToggleOutputMode);
				m_cmdToggleOutputMode.Hidden = true;

				////////////////////
				//
				// Standard commands that we have to handle for the window
				//
				OracleVSGCmd cmdOpen = m_cmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97, 222u);
				cmdOpen.Execed += new OracleVSGCmdExecHandler(OnCmdOpen);

				OracleVSGCmd cmdClose = m_cmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97, 223u);
				cmdClose.Execed += new OracleVSGCmdExecHandler(OnCmdClose);


				OracleVSGCmd cmdPageSetup = m_cmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97, 174u);
				cmdPageSetup.Enabled = false;

				OracleVSGCmd cmdSelectAll = CmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97, 31u);
				cmdSelectAll.Execed += new OracleVSGCmdExecHandler(OnCmdSelectAll);

				OracleVSGCmd cmdShowInternet = m_cmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97, 277u);
				cmdShowInternet.Enabled = false;
				cmdShowInternet.Hidden  = true;

				OracleVSGCmd cmdShowHelp = m_cmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97, 278u);
				cmdShowHelp.Enabled = false;
				cmdShowHelp.Hidden  = true;
			}

			// The base overload still runs whether or not a connection exists.
			OnInitCmdTarget(false);
		}

		#region API's for projects to call

		// ==============================================================
		//
		// API's that the projects can use to implement the query functionality 
		//
		// ==============================================================

		// <summary>
		// reset the connection to bind the native code window to the new connection 
		// </summary>
		public void ResetConnection()
		{
			m_queryResult.ResetConnection();
		}

		// <summary>
		// Toggle Between the Query Editor and the Query Output
		// while showing either of them.
		// </summary>
		public void ToggleQueryOutput()
		{
			if(true == m_bHideOutput)
				HideOutput(false);			
			else
				HideOutput(true);
		}

		// <summary>
		// Command handler that launches the Microsoft Query Designer.
		// </summary>
		protected void OnCmdLaunchMSQueryDesigner(object source, OracleVSGCmdExecArgs args)
		{
			LaunchMSQueryDesigner();
		}

		// <summary>
		// Launch the Microsoft Query Designer. 
		// </summary>
		public void LaunchMSQueryDesigner()
		{
			OracleUILQueryDoc loc_UILQueryDoc = UILDocData as OracleUILQueryDoc;
			Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation loc_oproviderConnInfo =
				Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation.FindConnection(
				loc_UILQueryDoc.Conn.MeltalinConn.ConnectionString, 
				Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionString, 
				Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders);

			if(null == loc_oproviderConnInfo)
			{
				return ;
			}
			Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.LaunchMSQueryDesigner(
				loc_oproviderConnInfo.UIHierarchy, true);
			return ;
		}

		// <summary>
		// Toggle Auto commit mode
		// </summary>
		public void ToggleAutoCommitMode()
		{
			// The button is disabled while Executing or Cancelling, so this also blocks the
			// command and menu paths during those states.
			if (false == m_tbAutoCommitButton.Enabled)
				return;

			if (m_bAutoCommitMode)
				SetAutoCommitMode(false);
			else
				SetAutoCommitMode(true);

			UpdateAutoCommitModeToolbarButtons();
			UpdateSetAutoCommitModeMenuItems();
		}

		public void ToggleQueryOutputMode()
		{
			if (m_queryOutputMode == QueryOutputMode.Grid)
				SetQueryOutput(QueryOutputMode.Text);
			else
				SetQueryOutput(QueryOutputMode.Grid);

			UpdateQueryOutputModeToolbarButtons();
			UpdateSetQueryOutputModeMenuItems(m_queryOutputMode);
		}

		public void UpdateSetQueryOutputModeMenuItems(QueryOutputMode mode)
		{
			if (null == m_cmdTarget)
				return;

			if (mode == QueryOutputMode.Grid)
			{
				m_cmdSetQueryOutputGrid.Enabled = false;
				m_cmdSetQueryOutputText.Enabled = true;
			}
			else 
			{
				m_cmdSetQueryOutputGrid.Enabled = true;
				m_cmdSetQueryOutputText.Enabled = false;
			}
		}

		public void UpdateSetAutoCommitModeMenuItems()
		{
			if (null == m_cmdTarget)
				return;


			if(true == m_bAutoCommitMode)
			{
				m_cmdSetAutoCommitOn.Enabled = false;
				m_cmdSetAutoCommitOff.Enabled = true;
				m_cmdRollback.Enabled = false;
				m_cmdCommit.Enabled = false;
			}
			else
			{
				m_cmdSetAutoCommitOn.Enabled = true;
				m_cmdSetAutoCommitOff.Enabled = false;
				m_cmdRollback.Enabled = true;
				m_cmdCommit.Enabled = true;
			}
		}

		// <summary>
		// Execute the query
		// </summary>
		public void ExecuteQuery()
		{
			try
			{
				// Marks that this execution supersedes one that is still retrieving, so
				// OnQueryeExecutionCompletionEvent ignores the older run's completion.
				if(m_state == QueryStates.Retrieving)
				{
					m_isOtherExecuteRequested = true;
				}
				else
				{
					m_isOtherExecuteRequested = false;
				}
				bool hasSelection;
				string queryText = GetQueryText(out hasSelection);
				// Whitespace-only text is not sent, and the output panel stays as it is.
				if((null == queryText)||(0 == queryText.Trim().Length))
					return;
				HideOutput(false);
				this.reloadTimer.Start();
				// With no selection, the whole editor text is run. The flag passed is the inverse
				// of hasSelection.
				this.m_queryResult.ExecuteQuery(queryText, !hasSelection);
				this.m_queryEditor.Focus();
			}
			catch (System.Exception excp)
			{
				OracleSVCDbg.WriteLine(excp.Message);
			}
		}

		// <summary>
		// Execute Explain Plan
		// </summary>
		public void ExecuteExplainPlan()
		{
			bool hasSelection;
			string queryText = GetQueryText(out hasSelection);
			if (string.Empty == queryText)
				return;
			HideOutput(false);
			this.reloadTimer.Start();
			this.m_queryResult.ExecuteExplainPlan(queryText, !hasSelection);
		}

        public void TuneSQL()
        {
            bool hasSelection;
            string queryText = GetQueryText(out hasSelection);
            if (string.Empty != queryText)
            {
                HideOutput(false);
                this.m_queryResult.TuneSQL(queryText, !hasSelection);
            }
        }

		// <summary>
		// Cancel the query
		// </summary>
		public void CancelQuery()
		{
			this.m_queryResult.CancelQuery();					
		}

		public void SetQueryOutput(QueryOutputMode mode)
		{
			try
			{
				// Output mode cannot change under a running fetch. The result set is reset first,
				// then this thread blocks until the completion event signals, and only then is the
				// mode switched.
				if (m_state == QueryStates.Retrieving)
				{
					m_queryResult.m_queryPage.AsyncQueryCommand.QueryCommand.ResetResultSet();
					WaitForOtherThreadToComplete();
				}
				m_queryOutputMode = mode;
				this.m_queryResult.SetQueryOutputInternal(QueryExecuteMode.None, mode, false, true);
			}
			catch (System.Exception excp)
			{
				OracleSVCDbg.WriteLine(excp.Message);
			}
		}


		public void ExecuteCommit()
		{
			if(null != m_queryResult)
				m_queryResult.ExecuteCommit();
		}
		
		public void ExecuteRollback()
		{
			if(null != m_queryResult)
				m_queryResult.ExecuteRollback();
		}

		// <summary>
		// Auto commit mode
		// </summary>
		// <param name="mode">auto commit mode state: true = on , false = off</param>
		public void SetAutoCommitMode(bool mode)
		{
			// Setting the current mode again is a no-op. Turning auto-commit off starts a
			// transaction reset with true, and turning it on uses false.
			if (mode != m_bAutoCommitMode)
			{
				m_bAutoCommitMode = mode;

				if(mode)
					m_queryResult.ResetTransaction(false);
				else
					m_queryResult.ResetTransaction(true);
			}
		}

		public bool GetAutoCommitMode() 
		{
			return m_bAutoCommitMode;
		}

		public void SetDirty(bool bDirty) 
		{
			(UILDocData as OracleUILQueryDoc).IsDirty = bDirty;
		}

		#endregion API's for projects to call

		//================================================================

		#region Events

		private void Closing(object sender, EventArgs args)
		{
			// The running query is cancelled before the state is forced to Ready, so the result
			// view closes with no fetch in progress.
			using(new MethodTracer("OracleUIVQueryDoc.Closing"))
			{
				this.CancelQuery();
				this.UpdateQueryStateInternal(QueryStates.Ready);
				this.m_queryResult.Closing();
			}
		}
		#endregion

		protected override OracleVSGDocViewBase CreateVSGDocView()
		{
			OracleVSGDocView loc_VSGDocView = new OracleVSGDocView(this);
			loc_VSGDocView.StatusBarActivated +=
				new EventHandler(this.UpdateStatusBar);
			loc_VSGDocView.DocumentClosing += new EventHandler(Closing);
			loc_VSGDocView.VSGWindowPane.Controls.Add(this);

			return loc_VSGDocView;
		}

		//================================================================
		#region Event Handlers

		// ==============================================================
		//
		// Event Handlers for the commands
		//
		// ==============================================================
		protected void OnCmdQueryOutputMode(object source, OracleVSGCmdExecArgs args)
		{
			this.ToggleQueryOutputMode();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}

		protected void OnCmdCancelQuery(object source, OracleVSGCmdExecArgs args)
		{
			this.CancelQuery();
		}

		protected void OnCmdToggleQueryOutput(object source, OracleVSGCmdExecArgs args)
		{
			this.ToggleQueryOutput();
		}

		protected void OnCmdExecuteQuery(object source, OracleVSGCmdExecArgs args)
		{
			this.ExecuteQuery();
		}


		protected void OnCmdSelectAll(object source, OracleVSGCmdExecArgs args)
		{
			// Select All goes to whichever pane has focus. If neither has it, nothing happens.
			if(true == this.m_queryEditor.Focused || true == this.m_queryEditor.ContainsFocus)
			{
				m_queryEditor.NativeCodeWindow.SelectAll();
			}
			else if(true == this.m_queryResult.Focused || true == this.m_queryResult.ContainsFocus)
			{
				m_queryResult.DoSelectAll();
			}			
		}

		private string GetQueryText(out bool selected)
		{
			string sQueryToRetrieve = string.Empty;

			// Obtain the current query text from the query editing control
			sQueryToRetrieve = m_queryEditor.NativeCodeWindow.QueryText;

			// Determines whether any of the query is selected or not
			selected = m_queryEditor.NativeCodeWindow.IsTextSelected;	
			return sQueryToRetrieve;
		}


		protected void OnCmdClearAll(object source, OracleVSGCmdExecArgs args)
		{
			m_queryEditor.NativeCodeWindow.ClearQueryText();
		}

		protected void OnCmdOpen(object source, OracleVSGCmdExecArgs args)
		{
		    string fileLoadMessage;
			OracleUILQueryDoc loc_UILQueryDoc = UILDocData as OracleUILQueryDoc;
			// Opening a new script first closes the current one, prompting to save pending edits,
			// so its text and name are never mixed with the new file.
			if(loc_UILQueryDoc.IsFileOpen)
			{
                // a script file is currently open; save it if it has unsaved changes
                if (loc_UILQueryDoc.IsDirty)
                {
                    UILDocData.VSGDocData.Save(VSRDT.__VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave | VSRDT.__VSRDTSAVEOPTIONS.RDTSAVEOPT_SaveNoChildren);
                }
				m_queryEditor.NativeCodeWindow.ClearQueryText();
				SetDirty(false);
				loc_UILQueryDoc.ScriptFileName = null;
			}
	
            // open the script file
			if(loc_UILQueryDoc.OpenScriptFileForEdit(out fileLoadMessage))
			{
				// the file was opened and read into the query text window.
				m_queryEditor.NativeCodeWindow.QueryText = fileLoadMessage;				
			    SetDirty(false);
				loc_UILQueryDoc.UpdateCaption();
				string scriptFileDir = loc_UILQueryDoc.ScriptFileName;
				int lastslash;
				// The directory keeps its trailing backslash. A name without a backslash leaves
				// the result save directory unchanged.
				if ((lastslash = scriptFileDir.LastIndexOf('\\')) != -1)
				{
					string directory = scriptFileDir.Substring(0, lastslash+1); // include the slash 
					// update the query page with this directory so we can save the results from here.
					m_queryResult.SetScriptFileDir(directory);
				}				
			    
				this.VSGDocView.SetVisible(true, true);
			}
		}

		protected void OnCmdClose(object source, OracleVSGCmdExecArgs args)
		{
		    try
		    {
				OracleUILQueryDoc loc_UILQueryDoc = UILDocData as OracleUILQueryDoc;
			    // With a script file open, Close only detaches the file and keeps the window. With
			    // no file, it closes the window.
			    if(loc_UILQueryDoc.IsFileOpen)
			    {
				    if(loc_UILQueryDoc.IsDirty)
				    {
						bool fileSaved = false;
						fileSaved = UILDocData.VSGDocData.Save(VSRDT.__VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave | VSRDT.__VSRDTSAVEOPTIONS.RDTSAVEOPT_SaveNoChildren);
						// The contents are written only if the save prompt reported a save.
						if(fileSaved)
						    loc_UILQueryDoc.SaveContentToFile(this.GetEditorContents(),false);
				    }
				    m_queryEditor.NativeCodeWindow.ClearQueryText();
				    SetDirty(false);
				    loc_UILQueryDoc.ScriptFileName = null;
			    }
			    else
			    {
				    this.VSGDocView.Close();
			    }
		    }
		    catch( OracleIntEx oex)
		    {
				OracleSVCDbg.WriteLine(oex);
				OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUIVQueryDoc.OnCmdClose",
					"Exception when closing the file open in the query editor",
					0, oex);
		    }
		}

		protected void OnCmdExplainPlan(object source, OracleVSGCmdExecArgs args)
		{
			this.ExecuteExplainPlan();
		}

		protected void OnToggleAutoCommit(object source, OracleVSGCmdEventArgs args)
		{
			this.ToggleAutoCommitMode();
		}

		protected void OnToggleOutputMode(object source, OracleVSGCmdEventArgs args)
		{
			this.ToggleQueryOutputMode();
		}

		protected void OnCmdTuneSQL(object source, OracleVSGCmdExecArgs args)
		{
			this.TuneSQL();
		}

		protected void OnCmdSetAutoCommitMode(object source, OracleVSGCmdExecArgs args)
		{
			this.ToggleAutoCommitMode();
		}

		protected void OnCmdCommit(object source, OracleVSGCmdExecArgs args)
		{
			this.ExecuteCommit();
		}
		protected void OnCmdRollback(object source, OracleVSGCmdExecArgs args)
		{
			this.ExecuteRollback();
		}

		#endregion Event Handlers
		#region Dispose
		// <summary>
		// Clean up any resources being used.
		// </summary>
		protected override void Dispose(bool disposing)
		{
			using(new MethodTracer("OracleUIVQueryDoc.Dispose"))
			{
				if (disposing && (components != null)) 
				{
					components.Dispose();
					components = null;
				}
				base.Dispose(disposing);
			}
		}

		#endregion Dispose

		#region Component Designer generated code

		#region "Designer initialization code"
		// ==============================================================
		//
		// Designer Initialization Code, do not use windows forms to modify this 
		// piece of code.
		//
		// ==============================================================

		// <summary>
		// Set the labels, and layout information for this Document.
		// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_toolbar = new System.Windows.Forms.ToolBar();
			this.m_tbExecQueryButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbToggleQryOutputButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbCancelQueryButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbExplainPlanButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbTuneSQLButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbCommitButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbRollbackButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbAutoCommitButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbOutputModeButton = new System.Windows.Forms.ToolBarButton();
			this.m_tbMSQueryDesignerButton = new System.Windows.Forms.ToolBarButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.reloadTimer = new System.Windows.Forms.Timer(this.components);
			this.m_pContent.SuspendLayout();
			// 
			// m_pContent
			// 
			this.m_pContent.Controls.Add(this.panel1);
			this.m_pContent.Controls.Add(this.m_toolbar);
			this.m_pContent.Controls.Add(this.splitter1);
			this.m_pContent.Controls.Add(this.panel2);
			this.m_pContent.Name = "m_pContent";
			this.m_pContent.Size = new System.Drawing.Size(762, 431);
			// 
			// m_toolbar
			// 
			this.m_toolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.m_toolbar.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_toolbar.ButtonSize = new System.Drawing.Size(16, 16);
			this.m_toolbar.Divider = true;
			this.m_toolbar.DropDownArrows = true;
			this.m_toolbar.Location = new System.Drawing.Point(0, 0);
			this.m_toolbar.ShowToolTips = true;
			this.m_toolbar.Size = new System.Drawing.Size(762, 29);
			this.m_toolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_toolbar.TabIndex = 0;
			this.m_toolbar.Wrappable = false;
			this.m_toolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnToolBarButtonClicked);
			// 
			// m_tbExecQueryButton
			// 
			this.m_tbExecQueryButton.ImageIndex = 0;
			this.m_tbExecQueryButton.ToolTipText = "Execute Query";
			// 
			// m_tbCancelQueryButton
			// 
			this.m_tbCancelQueryButton.ImageIndex = 1;
			this.m_tbCancelQueryButton.ToolTipText = "Cancel Query";
			// 
			// m_tbToggleQryOutputButton
			// 
			this.m_tbToggleQryOutputButton.ImageIndex = 2;
			this.m_tbToggleQryOutputButton.ToolTipText = "Toggle Query Output";
			this.m_tbToggleQryOutputButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.m_tbToggleQryOutputButton.Pushed = false;
			// 
			// m_tbExplainPlanButton
			// 
			this.m_tbExplainPlanButton.ImageIndex = 3;
			this.m_tbExplainPlanButton.ToolTipText = "Explain Plan";
			// 
			// m_tbTuneSQLButton
			// 
			this.m_tbTuneSQLButton.ImageIndex = 12;
			this.m_tbTuneSQLButton.ToolTipText = "Tune SQL";
			// 
			// m_tbCommitButton
			// 
			this.m_tbCommitButton.ImageIndex = 4;
			this.m_tbCommitButton.ToolTipText = "Commit";
			// 
			// m_tbRollbackButton
			// 
			this.m_tbRollbackButton.ImageIndex = 5;
			this.m_tbRollbackButton.ToolTipText = "Rollback";
			// 
			// m_tbAutoCommitButton
			// 
			this.m_tbAutoCommitButton.ImageIndex = 6;
			this.m_tbAutoCommitButton.ToolTipText = "AutoCommit Mode";
			this.m_tbAutoCommitButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// m_tbOutputModeButton
			// 
			this.m_tbOutputModeButton.ImageIndex = 7;
			this.m_tbOutputModeButton.ToolTipText = "Set Output Mode";
			this.m_tbOutputModeButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// m_tbMSQueryDesignerButton
			// 
			this.m_tbMSQueryDesignerButton.ImageIndex = 11;
			this.m_tbMSQueryDesignerButton.ToolTipText = "Microsoft Query Designer";
			// 
			// 
			// Add buttons to the toolbar
			//
			this.m_toolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.m_tbExecQueryButton,
				this.m_tbCancelQueryButton,
				this.m_tbToggleQryOutputButton,
				this.m_tbExplainPlanButton,
				this.m_tbTuneSQLButton,
				this.m_tbCommitButton,
				this.m_tbRollbackButton,
				this.m_tbAutoCommitButton,
				this.m_tbOutputModeButton,
				this.m_tbMSQueryDesignerButton});
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(0, 220);
			this.splitter1.MinExtra = 50;
			this.splitter1.MinSize = 80;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(762, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.splitter1.Visible = false;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Enabled = false;
			this.panel2.Location = new System.Drawing.Point(0, 223);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(762, 208);
			this.panel2.TabIndex = 2;
			this.panel2.Visible = false;
			// 
			// reloadTimer
			// 
			this.reloadTimer.Tick += new System.EventHandler(this.ReloadTimer_Tick);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 29);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(762, 191);
			this.panel1.TabIndex = 3;
			// 
			// OracleUIVQueryDoc
			// 
			this.Name = "OracleUIVQueryDoc";
			this.Size = new System.Drawing.Size(766, 493);
			this.m_pContent.ResumeLayout(false);
		}

		// ==============================================================
		//
		// Designer initialization code 2
		//
		// ==============================================================

		// <summary>
		// Set the labels, and layout information for this Document.
		// This only contains certain non designer generated items initialization
		// </summary>
		private void InitializeComponent2()
		{
			using(new MethodTracer("OracleUIVQueryDoc.InitializeComponent2"))
			{
				this.SuspendLayout();
				
				this.HasSavePanel = false;
				
				//
				// Set up the tool bar buttons
				//
 
                this.m_tbImageList = new System.Windows.Forms.ImageList();
                this.m_tbImageList.ImageSize = new System.Drawing.Size(16,16);	
				
				# region Add Query Toolbar button bitmaps
				// Add Query Toolbar button bitmaps
				// Images are sequential per the Execute...Output...Commit...AutoCommit..
				// Output mode...etc.. as shown in the layout defined above
				//
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.ExecuteQuery));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.CancelQuery));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.ToggleQueryOutput));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.ExplainPlan));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.Commit));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.Rollback));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.AutoCommitMode));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.QueryOutputModeGrid));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.ToggleOutputVisible));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.AutoCommitOff));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.QueryOutputModeText));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.LaunchMSQueryDesigner));
				this.m_tbImageList.Images.Add(
					OracleSVCRes.GetBitmap(OracleRESBmp.Tune));
				#endregion Add Query Toolbar button bitmaps
				
				this.m_toolbar.ImageList = m_tbImageList;

				// Adjust the size of the Query Editor and the Query Result to fill the window up.
				// Have both of them visible as the toolbar button is in its push state
				int x,y;

				// The query window whould be all on top of the Visual studio Window GDI
				x = this.m_pContent.Size.Width;
				// The editor panel starts with the full height below the toolbar, because the
				// output is hidden until the first execution.
				y = m_pContent.Size.Height - m_toolbar.Height;		// To account for the toolbar

				this.panel1.Location = new System.Drawing.Point(0,m_toolbar.Height);
				this.panel1.Size = new System.Drawing.Size(x,y);

				// The Query Edit Node.
				this.m_queryEditor = new OracleUIVQueryEditor(this);
				this.m_queryEditor.Dock = System.Windows.Forms.DockStyle.Fill;
				this.m_queryEditor.Font = new System.Drawing.Font("Courier New", 10f);
				this.m_queryEditor.Name = "m_queryEditor";
				this.m_queryEditor.TabIndex = 0;
				this.m_queryEditor.Location = new System.Drawing.Point(0, 0);
				this.m_queryEditor.Size = new System.Drawing.Size(x,y);
				this.panel1.Controls.Add(this.m_queryEditor);
				
				this.reloadTimer.Interval = 1;

                // Adjust the size of the Query Editor and the Query Result to fill the window up.
                // Have both of them invisible as the Query Window gets revealed with the first execute query executed
                m_queryResult = new OracleUIVQueryResult();

                m_queryResult.Location = new System.Drawing.Point(0,0);
                m_queryResult.Dock = System.Windows.Forms.DockStyle.Fill;
                m_queryResult.Name = "m_queryResult";
                m_queryResult.TabStop = false;
				panel2.Controls.Add(m_queryResult);

				//
				// Add tool tip text to the buttons
				//
				m_tbExecQueryButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionExecuteQuery );
				m_tbCancelQueryButton.ToolTipText = OracleSVCRes.GetString(OracleRESStr.MenuCaptionCancelQuery);
				m_tbToggleQryOutputButton.ToolTipText = OracleSVCRes.GetString(OracleRESStr.MenuCaptionToggleQueryOutput);

				m_tbExplainPlanButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionExplainPlan );
				m_tbTuneSQLButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.TuneSQL);

				m_tbCommitButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionCommit );
				m_tbRollbackButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionRollback  );
				m_tbAutoCommitButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionAutoCommitMode );
				m_tbOutputModeButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionSetQueryOutput );
			    m_tbMSQueryDesignerButton.ToolTipText =OracleSVCRes.GetString(OracleRESStr.MenuCaptionLaunchMSQueryDesigner );
				m_tbMSQueryDesignerButton.ImageIndex = 11;

				//
				// Disable buttons appropriately
				//
				m_tbExecQueryButton.Enabled = false;
				m_tbCancelQueryButton.Enabled = false;
				m_tbToggleQryOutputButton.Enabled = true;
				m_tbExplainPlanButton.Enabled = false;
				m_tbTuneSQLButton.Enabled = false;
				m_tbCommitButton.Enabled = false;
				m_tbRollbackButton.Enabled = false;
				m_tbAutoCommitButton.Enabled = true;
				m_tbOutputModeButton.Enabled = true;
				m_tbMSQueryDesignerButton.Enabled = true;
				//
				// Set the initial height of the SPLITTER SPLTR_HEIGHT
				//
				this.splitter1.Size = new System.Drawing.Size(762, SPLTR_HEIGHT);
				this.splitter1.SplitterMoved += new SplitterEventHandler(this.OnSplitterMoved);
				this.ResumeLayout(false);
			}
		}


		// ==============================================================
		//
		// Non Designer Generated initialization code 
		//
		// ==============================================================

		// <summary>
		// Do the initialization here, this gets called
		// </summary>
		private void Initialize()
		{
			try
			{
				OracleUILQueryDoc loc_UILQueryDoc = UILDocData as OracleUILQueryDoc;
				this.m_queryResult.Initialize(this, loc_UILQueryDoc.Conn);
			}
			catch (System.Exception excp)
			{
				OracleSVCDbg.WriteLine(excp.Message);
			}
		}

		#endregion "Designer generated code"

		#endregion


		#region Other Methods not generated by the Designer

		// <summary>
		// Toggle the query output (hide the query output)
		// </summary>
		// <param name="bHide">a boolean to signify the toggle output state</param>
		private void HideOutput(bool bHide)
		{
			if (bHide)
			{
				// Does nothing when already hidden, so repeated calls leave sizes and the button
				// image untouched.
				if (!(m_bHideOutput == true))
				{
					//
					// Do the following:
					// a. Reset the Query editor window size so that it fills up the visible part of the
					//	  screen from top to bottom
					// b. Hide the splitter, query result and hence the output of the query
					// c. Update the appropriate attributes.
					//
					this.panel1.Size = new System.Drawing.Size(m_pContent.Size.Width, m_pContent.Size.Height - m_toolbar.Height);
					this.splitter1.Visible = false;
					this.splitter1.Enabled = false;
					this.panel2.Visible = false;
					this.panel2.Enabled = false;
					m_bHideOutput = true;
					this.m_tbToggleQryOutputButton.Pushed = false;
					// Image 2 means output hidden, and image 8 is used when it is shown.
					m_tbToggleQryOutputButton.ImageIndex = 2;
				}
				
			}
			else
			{
				// Editor height is the stored percentage of the area below the toolbar. For
				// example, with 431 content, a 29 toolbar and 50%: 402 total, editor 201, splitter
				// at 201 and 3 high, output at 204 with height 198.
				if (m_bHideOutput)
				{
					//
					// Do the following
					// a. Readjust the query editor window size proportional to the size we need it.
					// b. Bring back the splitter into visibility
					// c. Bring back the Query result
					// d. Update the appropriate flags
					//
					int x = m_pContent.Size.Width,
						totalymintoolbar = m_pContent.Size.Height - m_toolbar.Height,	
						y = (int) System.Math.Round((totalymintoolbar * m_qryEditHeightInPercentage)/100.00); ;
					this.panel1.Size = new System.Drawing.Size(x, y);
					this.m_queryEditor.Location = new System.Drawing.Point(0,0);

					this.splitter1.Location = new System.Drawing.Point(0, y);
					this.splitter1.Size = new System.Drawing.Size(x, SPLTR_HEIGHT);
					this.splitter1.Visible = true;
					this.splitter1.Enabled = true;

					this.panel2.Location = new System.Drawing.Point(0, y + SPLTR_HEIGHT);
					this.panel2.Size = new System.Drawing.Size(x, totalymintoolbar - (y + SPLTR_HEIGHT));
					this.panel2.Visible = true;
					this.panel2.Enabled = true;					
					
					// The percentage is re-derived from the rounded pixel height, so repeated
					// resizes keep it consistent with what is shown.
					m_qryEditHeightInPercentage = (int) System.Math.Round((y * 100.00)/totalymintoolbar);
					m_bHideOutput = false;
					this.m_tbToggleQryOutputButton.Pushed = true;
					m_tbToggleQryOutputButton.ImageIndex = 8;
				}
			}
		}

		/// <summary>
		/// Query state events can be raised off the UI thread. BeginInvoke posts the update without
		/// blocking the sender.
		/// </summary>
		internal void OnQueryStateEvent(object sender
			, OracleUILQueryStateEventArgs args)
		{
			// Extract the fields to be passed
			QueryStates state = args.QueryState;
			if (this.InvokeRequired)
			{
				// Only if need be cross threads
				UpdateQueryStateInternalDelegate updateQueryStateDel = 
					new UpdateQueryStateInternalDelegate(this.UpdateQueryStateInternal);
				this.BeginInvoke(updateQueryStateDel, new object [] { state } );
			}
			else
			{
				this.UpdateQueryStateInternal(state);
			}
		}

		private void QueryCompleted()
		{
			this.m_queryResult.m_queryPage.QueryCompleted();
		}

		/// <summary>
		/// Runs when an execution finishes, possibly off the UI thread.
		/// </summary>
		internal void OnQueryeExecutionCompletionEvent()
		{
			// The event must be signalled before the early return below. SetQueryOutput blocks the
			// UI thread in WaitForOtherThreadToComplete, and a missed Set would leave it waiting
			// for good.
			this.m_waitForOtherThread.Set();
			// A new execute was issued while the previous run was still retrieving. The finished
			// run's completion is dropped so it does not overwrite the newer run's page, and the
			// flag is cleared for the next run.
			if(this.m_isOtherExecuteRequested)
			{
				this.m_isOtherExecuteRequested = false;
				return;
			}
			if (this.InvokeRequired)
			{
				// Only if need be cross threads
				QueryCompletionInternalDelegate queryCompletionDel = 
					new QueryCompletionInternalDelegate(this.QueryCompleted);
				this.BeginInvoke(queryCompletionDel);
			}
			else
			{
				this.QueryCompleted();
			}
		}

		/// <summary>
		/// Sets toolbar and menu state for the new query state, then passes the state on to the
		/// result view and status bar.
		/// </summary>
		private void UpdateQueryStateInternal(QueryStates newState)
		{
			// Update the following:
			// a. The toolbar state
			// b. The state variable
			// c. Make an API call to the query results page by passing this information to that.

			if (this.IsDisposed)
				return;

			// 1. Update the m_state member
			m_state = newState;

			switch(m_state)
			{
				// Ready and Retrieving share one layout. Execute, Explain and Tune need editor
				// text, and Commit and Rollback are only offered in manual commit mode.
				case QueryStates.Ready:
				case QueryStates.Retrieving:
					// Enable the buttons depending on the editor contents
				{
					string sEditorContents = this.GetEditorContents();
					if(String.Empty == sEditorContents)
					{
						m_tbExecQueryButton.Enabled = false;
						m_tbExplainPlanButton.Enabled = false;
						m_tbTuneSQLButton.Enabled = false;
					}
					else
					{
						m_tbExecQueryButton.Enabled = true;
						m_tbExplainPlanButton.Enabled = true;
						m_tbTuneSQLButton.Enabled = true;
					}
					m_tbCancelQueryButton.Enabled = false;
					m_tbOutputModeButton.Enabled = true;
					m_tbAutoCommitButton.Enabled = true;
					m_tbToggleQryOutputButton.Enabled = true;
					if(this.m_bAutoCommitMode)
					{
						m_tbCommitButton.Enabled = false;
						m_tbRollbackButton.Enabled = false;
					}
					else
					{
						m_tbCommitButton.Enabled = true;
						m_tbRollbackButton.Enabled = true;
					}
					break;
				}
				// Only Cancel stays available, so output mode, commit mode and the split cannot
				// change under a running statement.
				case QueryStates.Executing:
					// Disable all toolbar buttons except the cancel query
				{
					m_tbExecQueryButton.Enabled = false;
					m_tbExplainPlanButton.Enabled = false;
					m_tbTuneSQLButton.Enabled = false;

					m_tbCancelQueryButton.Enabled = true;
					m_tbToggleQryOutputButton.Enabled = false;
					m_tbCommitButton.Enabled = false;
					m_tbRollbackButton.Enabled = false;
					m_tbAutoCommitButton.Enabled = false;
					m_tbOutputModeButton.Enabled = false;
					break;
				}
				case QueryStates.Cancelling:
					// Disable all toolbar buttons
				{
					m_tbExecQueryButton.Enabled = false;
					m_tbExplainPlanButton.Enabled = false;
					m_tbTuneSQLButton.Enabled = false;

					m_tbCancelQueryButton.Enabled = false;
					m_tbToggleQryOutputButton.Enabled = false;
					m_tbCommitButton.Enabled = false;
					m_tbRollbackButton.Enabled = false;
					m_tbAutoCommitButton.Enabled = false;
					m_tbOutputModeButton.Enabled = false;
					break;
				}
				// States not listed keep every button as it was except Toggle Output.
				default:
				{
					m_tbToggleQryOutputButton.Enabled = true;
					break;
				}
			}

			// Allow others to react to the status like status bar etc..
			m_queryResult.UpdateQueryStateInternal(m_state);
			UpdateMenuState();
			UpdateStatusBarStatus(true);
		}

		internal void ProcessMesgForQueryEditor(Keys keyData)
		{		
			OracleUIVQueryEditor.UpdateStatusBar = true;
			
			// Only Cancel and the Query Designer are acted on here. Cancel runs whether or not its
			// button is enabled, while the designer requires its button to be enabled.
			bool enable;
			// Set status for the toolbar buttons
			enable = GetButtonStatus(keyData);

			switch(keyData)
			{
				case (Keys.Q | Keys.Control):
				{
					// Cancel the query
					CancelQuery();
					break;
				}
				case (Keys.L | Keys.Shift | Keys.Control):
				{
					// Launch MS Query Designer
					if(enable)
						LaunchMSQueryDesigner();
					break;
				}
			}
		}

		public void UpdateMenuState()
		{
			if(null == m_cmdTarget)
				return;
			// States with no case leave command enablement unchanged.
			switch(m_state)
			{
				case QueryStates.Ready :
				case QueryStates.Retrieving :
				{
					string sEditorContents = this.GetEditorContents();
					if(String.Empty == sEditorContents)
					{
						m_cmdExecQuery.Enabled = false;
						m_cmdExplainPlan.Enabled = false;
						m_cmdTuneSQL.Enabled = false;
						m_cmdSelectAll.Enabled = false;
						m_cmdClearAll.Enabled = false;
					}
					else
					{
						m_cmdExecQuery.Enabled = true;
						m_cmdExplainPlan.Enabled = true;
						m_cmdTuneSQL.Enabled = true;
						m_cmdSelectAll.Enabled = true;
						m_cmdClearAll.Enabled = true;
					}
					m_cmdToggleQryOutput.Enabled = true;
					m_cmdCancelQuery.Enabled = false;

					
					if(this.m_queryOutputMode == QueryOutputMode.Grid)
					{
						m_cmdSetQueryOutputGrid.Enabled = false;
						m_cmdSetQueryOutputText.Enabled = true;
					}
					else 
					{
						m_cmdSetQueryOutputGrid.Enabled = true;
						m_cmdSetQueryOutputText.Enabled = false;
					}

					bool loc_bAutoCommitMode = GetAutoCommitMode();
					
					m_cmdCommit.Enabled = !loc_bAutoCommitMode;
					m_cmdRollback.Enabled =!loc_bAutoCommitMode;
					
					m_cmdSetAutoCommitOn.Enabled = !loc_bAutoCommitMode;
					m_cmdSetAutoCommitOff.Enabled = loc_bAutoCommitMode;

					m_cmdToggleAutoCommitMode.Enabled = true;
					m_cmdToggleOutputMode.Enabled = true;
					
					break;
				}
				case QueryStates.Executing :
				{
					m_cmdExecQuery.Enabled = false;
					m_cmdExplainPlan.Enabled = false;
					m_cmdTuneSQL.Enabled = false;
					m_cmdToggleQryOutput.Enabled = false;
					m_cmdCancelQuery.Enabled = true;
					m_cmdSetQueryOutputGrid.Enabled = false;
					m_cmdSetQueryOutputText.Enabled = false;
					// Select All stays enabled while executing so the grid or editor can still be
					// selected.
					m_cmdSelectAll.Enabled = true;
					m_cmdClearAll.Enabled = false;
					m_cmdCommit.Enabled = false;
					m_cmdRollback.Enabled = false;
					m_cmdSetAutoCommitOn.Enabled = false;
					m_cmdSetAutoCommitOff.Enabled = false;
					m_cmdToggleAutoCommitMode.Enabled = false;
					m_cmdToggleOutputMode.Enabled = false;
					break;
				}
				case QueryStates.Cancelling:
				{
					m_cmdExecQuery.Enabled = false;
					m_cmdExplainPlan.Enabled = false;
					m_cmdTuneSQL.Enabled = false;
					m_cmdToggleQryOutput.Enabled = false;
					m_cmdCancelQuery.Enabled = false;
					m_cmdSetQueryOutputGrid.Enabled = false;
					m_cmdSetQueryOutputText.Enabled = false;
					m_cmdSelectAll.Enabled = true;
					m_cmdClearAll.Enabled = false;
					m_cmdCommit.Enabled = false;
					m_cmdRollback.Enabled = false;
					m_cmdSetAutoCommitOff.Enabled = false;
					m_cmdSetAutoCommitOn.Enabled = false;

					m_cmdToggleAutoCommitMode.Enabled = false;
					m_cmdToggleOutputMode.Enabled = false;
					break;						
				}
			}		
		}

		/// <summary>
		/// Marshals result updates to the UI thread in the same way as state events, without
		/// blocking the sender.
		/// </summary>
		internal void OnQueryResultEvent(object sender, OracleUILQueryResultEventArgs args)
		{
			// Extract the fields to be passed
			if (this.InvokeRequired)
			{
				// Only if need be cross threads
				UpdateQueryResultpublicDelegate updateQueryResultDel = 
					new UpdateQueryResultpublicDelegate(this.UpdateQueryResultInternal);
				this.BeginInvoke(updateQueryResultDel, new object [] { args });
			}
			else
			{
				this.UpdateQueryResultInternal(args);
			}
		}

		internal void UpdateQueryResultInternal(OracleUILQueryResultEventArgs args)
		{
			// Update the desired properties of the Query Result component
			try
			{
				m_queryResult.UpdateQueryResultInternal(args);
			}
			catch(Exception excep)
			{
				throw excep;
			}
		}

		private void UpdateStatusBar(object o, EventArgs args)
		{
			if(OracleUIVQueryEditor.UpdateStatusBar)
			{
				UpdateStatusBar();
			}
		}

		private void UpdateStatusBar()
		{
			UpdateStatusBarStatus(false);
			UpdateStatusBarProgress();
		}

		public void UpdateToolBarStatus(bool bButtonStatus)
		{
			m_tbExecQueryButton.Enabled = bButtonStatus;
			m_tbExplainPlanButton.Enabled = bButtonStatus;
			m_tbTuneSQLButton.Enabled = bButtonStatus;
			UpdateSQLStmtMenuItemsStatus(bButtonStatus);
		}

		public void UpdateSQLStmtMenuItemsStatus(bool bButtonStatus)
		{
			if(null == m_cmdTarget)
				return;
			m_cmdExecQuery.Enabled = bButtonStatus;
			m_cmdExplainPlan.Enabled = bButtonStatus;
			m_cmdTuneSQL.Enabled = bButtonStatus;

			// Enable Select all and clear all only when there
			// is some contents in the editor
			m_cmdSelectAll.Enabled = bButtonStatus;
			m_cmdClearAll.Enabled = bButtonStatus;
		}

		private static string GetQueryStateString(QueryStates state)
		{
			string loc_state = string.Empty;
			switch (state)
			{
				case QueryStates.Ready:
				{
					loc_state = OracleSVCRes.GetString(OracleRESStr.MsgQueryReady);
					break;
				}
				case QueryStates.Executing:
				{
					loc_state = OracleSVCRes.GetString(OracleRESStr.MsgQueryExecuting);
					break;
				}
				case QueryStates.Cancelling:
				{
					loc_state = OracleSVCRes.GetString(OracleRESStr.MsgQueryCancelling);
					break;
				}
				case QueryStates.Retrieving:
				{
					loc_state = string.Empty;
					break;
				}
			}
			return loc_state;
		}

		private void UpdateStatusBarStatus(bool updateProgress)
		{
			// Update the desired properties of the Query Result component
			if(this.IsDisposed)
				return;
			// Retrieving maps to an empty string, so the status bar shows the Ready text during
			// retrieval as well.
			string loc_state = (null == GetQueryStateString(m_state) ? "": GetQueryStateString(m_state));


			if(null == loc_state || loc_state.Equals(string.Empty))
				loc_state = GetQueryStateString(QueryStates.Ready);


			// A cookie of 0 means no progress slot has been obtained yet. The Progress call fills
			// m_progressCookie by reference.
			if(0 == m_progressCookie)
			{
				VsStatusBar.Progress(ref m_progressCookie, 1, null, m_progressComplete,m_progressTotal);
			}

			// In order to keep the flickering at a minimum we perform this job only if the state is ready, we are also subscribed
			// to the UpdateStatusBarProgress method, so the status bar does get updated with a good progress status
			if(QueryStates.Ready == m_state || QueryStates.Retrieving == m_state)
			{
				this.reloadTimer.Stop();
				this.reloadTimer.Interval = 1;
				if(updateProgress)
				{
					// Shows the bar at 100% for 100 ms on the UI thread, then clears it
					// (in-progress 0).
					VsStatusBar.Progress(ref m_progressCookie, 1, null, m_progressTotal,m_progressTotal);
					System.Threading.Thread.Sleep(100);
					VsStatusBar.Progress(ref m_progressCookie, 0, null, m_progressTotal,m_progressTotal);
				}
				// Resetting to 0 makes UpdateStatusBarProgress a no-op until the timer advances it
				// again.
				this.m_progressComplete = 0;
				this.m_queryEditor.NativeCodeWindow.SetFocus();
			}
			VsStatusBar.SetText(loc_state);
		}

		private void UpdateStatusBarProgress()
		{
			// Update the desired properties of the Query Result component
			if(this.IsDisposed)
				return;
			// Progress is only drawn after at least one timer tick.
			if(0 == this.m_progressComplete)
				return;
			if(0 == this.m_progressCookie)
			{
				VsStatusBar.Progress(ref m_progressCookie, 1, null, m_progressComplete,m_progressTotal);
			}
			VsStatusBar.Progress(ref m_progressCookie, 1, null, m_progressComplete, m_progressTotal);
			string loc_state = (null == GetQueryStateString(m_state) ? "": GetQueryStateString(m_state));

			if(null == loc_state || loc_state.Equals(string.Empty))
				loc_state = GetQueryStateString(QueryStates.Ready);
			VsStatusBar.SetText(loc_state);
		}

		/// <summary>
		/// Fakes progress while a query runs, because the real completion point is unknown. From 0
		/// it adds 10 per tick up to 50 (0,10,...,50). Then it adds 4 per tick until 75 is reached
		/// (54,...,74,78). Then it adds 1 per tick and stops at 98, so the bar never shows 100
		/// until UpdateStatusBarStatus reports Ready.
		/// </summary>
		private void ReloadTimer_Tick(object sender, System.EventArgs e)
		{
			using(new MethodTracer("OracleUIVQueryDoc.ReloadTimer_Tick"))
			{
				if(m_progressComplete < m_progressTotal-2)
				{
					if(m_progressComplete >= 75)
						m_progressComplete++;
					else if(m_progressComplete >= 50)
						m_progressComplete +=4;
					else
						m_progressComplete +=10;
				}
				// The interval grows by 1000 ms on every tick (1, 1001, 2001, ...), so each later
				// step comes slower. UpdateStatusBarStatus puts it back to 1 when the query ends.
				this.reloadTimer.Interval += 1000;
				UpdateStatusBarProgress();
			}
		}


		#region Overriden methods

		// <summary>
		// The size of the Document has changed
		// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			ResizeQueryWindow();
		}

		#endregion

		#region Toolbar Events

		protected void OnToolBarButtonClicked(object sender, ToolBarButtonClickEventArgs e)
		{
			// Evaluate which button is clicked and act accordingly
			switch(m_toolbar.Buttons.IndexOf(e.Button))
			{
				case 0:
					// Execute Query
					ExecuteQuery();
					break;
				case 1:
					// Cancel Query
					CancelQuery();
					break;
				case 2:
					// Toggle Query Output
					ToggleQueryOutput();
					break;
				case 3:
					// Explain Plan
					ExecuteExplainPlan();
					break;
				case 4:
					// Tune SQL
					TuneSQL();
					break;
				case 5:
					// Commit
					ExecuteCommit();
					break;
				case 6:
					// Rollback 
					ExecuteRollback();
					break;
				case 7:
					// Toggle AutoCommitMode
					ToggleAutoCommitMode();
					break;
				case 8:
					// Toggle Output Mode
					ToggleQueryOutputMode();
					break;
				case 9:
					// Launch MS Query Designer
					LaunchMSQueryDesigner();
					break;
				default:
					break;
			}
		}


		// <summary>
		// Update the toolbar commit mode
		// </summary>
		public void UpdateAutoCommitModeToolbarButtons()
		{
			if (m_bAutoCommitMode)
			{
				m_tbCommitButton.Enabled = false;
				m_tbRollbackButton.Enabled = false;

				// Set Image to Auto commit mode
				m_tbAutoCommitButton.ImageIndex = 6;
				m_tbAutoCommitButton.Pushed = false;
			}
			else 
			{
				m_tbCommitButton.Enabled = true;
				m_tbRollbackButton.Enabled = true;
				// Set Image to Manual commit mode
				this.m_tbAutoCommitButton.ImageIndex = 9;	
				this.m_tbAutoCommitButton.Pushed = true;
			}
		}		
		#endregion

		#region Generic Events

		/// <summary>
		/// The user's drag defines the new split. For example, panel1 at 150 of 402 gives
		/// round(37.31) = 37%, which later resizes keep.
		/// </summary>
		private void OnSplitterMoved (object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			int tempy;
			tempy = m_pContent.Size.Height - m_toolbar.Height; // take into account toolbar
			m_qryEditHeightInPercentage = (int) System.Math.Round((panel1.Size.Height * 100.00)/tempy);
			ResizeQueryWindow();				
		}

		/// <summary>
		/// Resize the window according to the new size of the window 
		/// </summary>
		private void ResizeQueryWindow()
		{
			// Only lays out the split while output is shown. When hidden, panel1 fills the area
			// through HideOutput instead.
			if(null != this.panel1 && null != this.splitter1 && null != this.panel2 && !this.m_bHideOutput)
			{
				int totalx, totaly, totalymintoolbar,y;
				// The query window would be all on top of the Visual studio Window GDI.
				// the toolbar height is subtracted from the y coordinate

				totalymintoolbar = m_pContent.Size.Height - m_toolbar.Height; 
				totalx = m_pContent.Size.Width;
				// Same arithmetic as HideOutput: the area below the toolbar times the percentage,
				// rounded; the splitter and output panel take the rest.
				y = (int) System.Math.Round((totalymintoolbar * m_qryEditHeightInPercentage)/100.00);
				this.panel1.Size = new System.Drawing.Size(totalx, y);
				this.splitter1.Location = new System.Drawing.Point(0,y);
				this.splitter1.Size = new System.Drawing.Size(totalx, SPLTR_HEIGHT);					
				this.splitter1.Visible = true;
				this.splitter1.Enabled = true;
				this.panel2.Location = new System.Drawing.Point(0,y + SPLTR_HEIGHT);
				this.panel2.Size = new System.Drawing.Size(totalx, totalymintoolbar -(y+SPLTR_HEIGHT));
				this.panel2.Visible = true;
				this.panel2.Enabled = true;
				m_qryEditHeightInPercentage = (int) System.Math.Round((y * 100.00)/totalymintoolbar);
			}
		}
		
		// <summary>
		// return all the text in the query editor
		// </summary>
		// <returns>TheQuery Text</returns>
		public string GetEditorContents()
		{
			return this.m_queryEditor.NativeCodeWindow.GetAllEditorContents();
		}


		// <summary>
		// Update the toolbar output mode
		// </summary>
		public void UpdateQueryOutputModeToolbarButtons()
		{

			// Grid uses image 7 not pushed, and text uses image 10 pushed.
			if (this.m_queryOutputMode == QueryOutputMode.Grid)
			{
				// Set Image to grid output mode
				this.m_tbOutputModeButton.Pushed = false;
				m_tbOutputModeButton.ImageIndex = 7;
			}
			else 
			{
				// Set Image to text output mode
				this.m_tbOutputModeButton.Pushed = true;
				m_tbOutputModeButton.ImageIndex = 10;
			}
		}
			
		#endregion

		#endregion

		/// <summary>
		/// Sets the selected text within the control to the specified range.
		/// </summary>
		/// <param name="startIndex">The zero-based character index of the first character of the selection.</param>
		/// <param name="startLine">The line index of the editor container.</param>
		/// <param name="endIndex">The zero-based character index of the last character of the selection.</param>
		/// <param name="endLine">The line index of the editor container.</param>
		internal override void SetSelection(int startIndex, int startLine, int endIndex, int endLine)
		{
			m_queryEditor.NativeCodeWindow.SetSelection(startIndex, startLine, endIndex, endLine);
		}

		internal override void ReplaceText(int startIndex, int startLine, int endIndex, int endLine, string newtext)
		{
			m_queryEditor.NativeCodeWindow.ReplaceText(startIndex, startLine, endIndex, endLine, newtext);
		}

		public bool GetQueryStateReady()
		{
			if( QueryStates.Ready == m_state || QueryStates.Retrieving == m_state)
				return true;
			else
				return false;
		}

        internal void AddTuneSQLPage()
        {
            m_queryResult.AddTuneSQLPage();
        }

		private delegate void UpdateQueryStateInternalDelegate(QueryStates state);
		private delegate void UpdateQueryResultpublicDelegate(OracleUILQueryResultEventArgs args);
		private delegate void QueryCompletionInternalDelegate();
	}//class OracleUIVQueryDoc
}//namespace Oracle.VsDevTools
