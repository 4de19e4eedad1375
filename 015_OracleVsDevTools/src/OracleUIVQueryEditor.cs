namespace Oracle.VsDevTools
{
	using System;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.OLE.Interop;
	using Microsoft.VisualStudio.Shell.Interop;
	
	// Description:	The Query Editor Control is for editing a query / sql.  A QueryEditor consists of a native
	//				Visual Studio code window hosted in a user control.  The service provider that is passed
	//				to Init is handed on to the native window.
	internal class OracleUIVQueryEditor : System.Windows.Forms.UserControl
	{
   	private  System.ComponentModel.Container components = null;
		private  OracleUIVQueryEditorCtrlNativeWindow         m_codeEditorNativeWindow;
	  /// <summary>
	  /// Static, so a shortcut handled in one editor changes the flag seen by every editor
	  /// instance.
	  /// </summary>
	  internal  static bool UpdateStatusBar = true;
	  public static readonly Guid s_guidQWUserData = new Guid("5CE30E23-1FFE-4aed-B7DD-15220EEECF1C");
		OracleUIVQueryDoc m_queryDoc;

		internal OracleUIVQueryEditorCtrlNativeWindow NativeCodeWindow
		{
			get { return m_codeEditorNativeWindow; }
		}

    internal OracleUIVQueryEditor(OracleUIVQueryDoc queryDoc)
    {
			m_queryDoc = queryDoc;
      SuspendLayout();			
      Init(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
      ResumeLayout(false);
    }
		
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
    using (new MethodTracer("OracleUIVQueryEditor.Dispose"))
    {
      try
      {
        if (disposing)
        {
          if (components != null)
            components.Dispose();
          // The native window is disposed whether or not components is set, and its text-change
          // handler is removed first.
          if (m_codeEditorNativeWindow != null)
          {
            m_codeEditorNativeWindow.TextLinesLineTextChanged -= new EventHandler<OracleTextLinesChangeLineTextArgs>(m_codeEditorNativeWindow_TextLinesLineTextChanged);
            m_codeEditorNativeWindow.Dispose();
          }
          components = null;
        }
      }
      finally
      {
        // base.Dispose runs in finally so the control is torn down even if freeing the native
        // window throws.
        base.Dispose (disposing);
      }
    }
	}

	// Description:	Create and link in the native code editor window (from Visual Studio)
	//				and listen for changes of its text.
    private void Init(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider)
    {
			m_codeEditorNativeWindow = new OracleUIVQueryEditorCtrlNativeWindow();
			m_codeEditorNativeWindow.Init(serviceProvider, this, m_queryDoc);
			m_codeEditorNativeWindow.TextLinesLineTextChanged += new EventHandler<OracleTextLinesChangeLineTextArgs>(m_codeEditorNativeWindow_TextLinesLineTextChanged);
		}
    
		// Description:	marks the document dirty and updates the toolbar state
		//				when the query text changes.
		public void m_codeEditorNativeWindow_TextLinesLineTextChanged(object sender, OracleTextLinesChangeLineTextArgs args)
		{
      if (args != null)
      {
        // Read before the dirty flag and toolbar update so the enable decision uses the text after
        // the change.
        string queryText = m_codeEditorNativeWindow.QueryText;
        //the doc is dirty since the last save, set the IsDirty flag
        m_queryDoc.SetDirty(true);
        // The toolbar is updated only when no query is running, so typing during execution cannot
        // enable Execute.
        if (m_queryDoc.GetQueryStateReady())
        {
          //the new query text is not empty, set the ExecuteQueryButton to be enabled
          if (queryText.Trim().Length > 0)
          {
            m_queryDoc.UpdateToolBarStatus(true);
          }
          else
          {
            //the new query text is empty, set the ExecuteQueryButton to be disabled
            m_queryDoc.UpdateToolBarStatus(false);
          }
        }
      }

		}

    protected override void OnSizeChanged(EventArgs e)
		{            
      if (m_codeEditorNativeWindow != null)
			{
        SuspendLayout();
        // The native window is not a child control, so it is resized by hand on each size change.
        m_codeEditorNativeWindow.Area = new System.Drawing.Rectangle(new System.Drawing.Point(this.Left, this.Top), this.Size);
        ResumeLayout();
      }    
    }

    public override bool PreProcessMessage(ref Message msg)
		{
      bool bCallParentPreProcessMsg = true;
			// Reset on every message; the handlers below clear it for shortcuts that change state
			// themselves.
			OracleUIVQueryEditor.UpdateStatusBar = true;
      bool bTranslateMessage = true;

      try
      {
        switch(msg.Msg)
        {
          case (int)OracleEXTWin32.Messages.WM_LBUTTONUP:
            // Any click or keystroke marks the window frame dirty.
            m_codeEditorNativeWindow.m_winFrameUserContext.SetDirty(Convert.ToInt32(true));
            break;

          case (int)OracleEXTWin32.Messages.WM_KEYDOWN:
            {
              m_codeEditorNativeWindow.m_winFrameUserContext.SetDirty(Convert.ToInt32(true));

              // Modifiers are read from current state, not from the message, so a key read this
              // way can differ from the real chord if state lags; the Ctrl+C group below deals
              // with that.
              Keys key = (Keys)msg.WParam | Control.ModifierKeys;
              //determine if the exec button bar is enabled
              bool bExecButtonEnabled = ((OracleUIVQueryDoc)m_queryDoc).GetButtonStatus(key);

              if ( key == (Keys.Control | Keys.T) )
              {
                // Toggle Text/Grid Output mode
                if ( bExecButtonEnabled )
                  m_queryDoc.ToggleQueryOutput();
                bCallParentPreProcessMsg = false;
                OracleUIVQueryEditor.UpdateStatusBar = false;
              }
              else if ( key == (Keys.Control | Keys.R) )
              {
                // Execute
                if ( bExecButtonEnabled )
                  m_queryDoc.ExecuteQuery();
                // Handled shortcuts return true and do not reach the window pane even when
                // disabled, so Visual Studio never sees these chords.
                bCallParentPreProcessMsg = false;
              }
              else if ( key == (Keys.Control | Keys.E) )
              {
                // Execute Explain Plan
                if ( bExecButtonEnabled )
                  m_queryDoc.ExecuteExplainPlan();
                bCallParentPreProcessMsg = false;
              }
              else if ( key == (Keys.Control | Keys.Q) )
              {
                // Cancel Query
                m_queryDoc.CancelQuery();
                bCallParentPreProcessMsg = false;
              }
              else if ( key == (Keys.Control | Keys.K) )
              {
                // Commit
                if (bExecButtonEnabled)
                  m_queryDoc.ExecuteCommit();
                bCallParentPreProcessMsg = false;
              }
              else if ( key == (Keys.Control | Keys.L) )
              {
                // Rollback
                if (bExecButtonEnabled)
                  m_queryDoc.ExecuteRollback();
                bCallParentPreProcessMsg = false;
              }
              else if ( key == (Keys.Control | Keys.U) )
              {
                // Toggle AutoCommit
                if (bExecButtonEnabled)
                  m_queryDoc.ToggleAutoCommitMode();
                bCallParentPreProcessMsg = false;
                OracleUIVQueryEditor.UpdateStatusBar = false;
              }
              else if ( key == (Keys.Control | Keys.M) )
              {
                // Toggle Text/Grid Query Result Output mode
                if ( bExecButtonEnabled )
                  m_queryDoc.ToggleQueryOutputMode();
                bCallParentPreProcessMsg = false;
                OracleUIVQueryEditor.UpdateStatusBar = false;
              }
              else if ( key == (Keys.Control | Keys.G) )
              {
                //TuneSQL 
                if (bExecButtonEnabled)
                  m_queryDoc.TuneSQL();
                bCallParentPreProcessMsg = false;
              }              
              else if ( key == (Keys.Control | Keys.Shift | Keys.L) )
              {
                //Launch MS Query Designer 
                if (bExecButtonEnabled)
                  m_queryDoc.LaunchMSQueryDesigner();
                bCallParentPreProcessMsg = false;
              }
              else if ( key == (Keys.Control | Keys.Shift | Keys.X) )
              {
                // Clear Content
                m_codeEditorNativeWindow.ClearQueryText();  // Clear the editing window - use this approach to ensure the code highlighting state is cleared
                bCallParentPreProcessMsg = false;
              }
              else if ( key == Keys.Delete ||
                        key == (Keys.Control | Keys.C) ||
                        key == (Keys.Control | Keys.F) ||
                        key == (Keys.Control | Keys.H) ||
                        key == (Keys.Control | Keys.O) ||
                        key == (Keys.Control | Keys.S) ||
                        key == (Keys.Control | Keys.V) ||
                        key == (Keys.Control | Keys.X) ||
                        key == (Keys.Control | Keys.Y) ||
                        key == (Keys.Control | Keys.Z) )
              {
                // Ctrl+X,C,V ... has to handled specially, else the ModifierKeys out-of-sync problem 
                // happens in pre-process method
                // Listing these to clear UpdateStatusBar so other keystrokes can toggle it again 
                OracleUIVQueryEditor.UpdateStatusBar = false;
              }
              else if ( key == Keys.I ||
                        key == Keys.P ||
                        key == Keys.R )
              {
                // Leave these keys to the normal message dispatch
                bTranslateMessage = false;
                // Returning false here lets these plain letters go through normal dispatch instead
                // of command routing.
                bCallParentPreProcessMsg = false;
              }
              else
              {
                // Pass Editor related key to editor
                MSG[] lpMsg = new MSG[1];
                lpMsg[0].hwnd = msg.HWnd;
                lpMsg[0].lParam = msg.LParam;
                lpMsg[0].wParam = msg.WParam;
                lpMsg[0].message = (uint)msg.Msg;

                // Keys not listed above are offered to the text editor's key bindings so editor
                // commands still work inside this control.
                IVsFilterKeys2 vsFilterKeys=NativeCodeWindow.QueryService<IVsFilterKeys2>(typeof(SVsFilterKeys));
                Guid guidCmdGroup;
                uint nCmd;
                int hr;
                int fCmdIsKeyBindingTrigger;
                vsFilterKeys.TranslateAcceleratorEx(lpMsg, (uint)(__VSTRANSACCELEXFLAGS.VSTAEXF_UseTextEditorKBScope | __VSTRANSACCELEXFLAGS.VSTAEXF_AllowModalState), 0, null, out guidCmdGroup, out nCmd, out hr, out fCmdIsKeyBindingTrigger);

			          // These combined masks match specific Ctrl and Ctrl+Shift chords; matched
			          // ones stay here instead of going to the window pane.
			          switch (key) 
                {
				          case (Keys.LButton | Keys.MButton | Keys.Space | Keys.Control):
				          case (Keys.RButton | Keys.MButton | Keys.Space | Keys.Control):
				          case (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Control):
				          case (Keys.Back | Keys.Space | Keys.Control):
				          case (Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift | Keys.Control):
				          case (Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift | Keys.Control):
				          case (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift | Keys.Control):
				          case (Keys.Back | Keys.Space | Keys.Shift | Keys.Control):
					          bCallParentPreProcessMsg = false;
					          break;
			          }
              }
            }
            break;

          case (int)OracleEXTWin32.Messages.WM_CHAR:
            bCallParentPreProcessMsg = false;
            // Characters go to normal dispatch so typed text reaches the editor and is not handled
            // as a command.
            bTranslateMessage = false;
            break;
        }
      }
      catch {}

      if ( bCallParentPreProcessMsg )
      {
 			  // Unhandled messages go to the hosting pane.
 			  return (m_queryDoc.VSGDocView as OracleVSGDocView).VSGWindowPane.PreProcessMessage(ref msg);
      }
      else
      {
        return bTranslateMessage;
      }
		}

    protected override void OnGotFocus(EventArgs e)
    {
      if (m_codeEditorNativeWindow != null)
      {
        // Focus is passed to the native window, which has the caret; base.OnGotFocus is not
        // called.
        m_codeEditorNativeWindow.SetFocus();
      }
    }
	}

}
