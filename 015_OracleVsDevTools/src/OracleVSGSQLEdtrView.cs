/*
 * Wraps a shell code window created through the package and forwards most interface calls to it.
 * When the pane window is created, it fills a private command target. Two standard commands are
 * hidden, and a context-menu command and three SQL execute commands are added, whose handlers run
 * or cancel scripts through the document and package. AddCommandFilter puts that target into the
 * primary text view's command chain, keeping the previous target as its next one. The command
 * handlers assume UpdateMenuItems has run, which happens on a successful CreatePaneWindow. The
 * text-event, toolbox, drop-target and outline members throw on every call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// A thin wrapper class around IVsCodeWindow.
  /// </summary>
  public class OracleVSGSQLEdtrView :
    IOleCommandTarget, IVsWindowPane,
    IVsTextLinesEvents, IVsTextBufferDataEvents,
    IVsToolboxUser, IDropTarget,
    IVsDocOutlineProvider, IVsCodeWindow, IVsFindTarget,
    IDisposable
  {
    /// <summary>
    /// The package creates the code window, refreshes command UI, shows the context menu and
    /// provides the script-run services.
    /// </summary>
    private OracleVSGPkg m_vsgPkg;
    /// <summary>
    /// This is the inner code window that receives all forwarded IVsCodeWindow, IVsWindowPane,
    /// IVsFindTarget and IOleCommandTarget calls.
    /// </summary>
    private IVsCodeWindow m_vsCodeWindow;
    /// <summary>
    /// Holds this view's commands; its Changed event makes the package refresh command state.
    /// </summary>
    protected OracleVSGCmdTarget m_cmdTarget;
    /// <summary>
    /// These four command fields stay null until UpdateMenuItems runs, and OnCmdCtxMenu reads the
    /// three execute commands.
    /// </summary>
    private OracleVSGCmd m_cmdCtxMenu;
    private OracleVSGCmd m_cmdExecuteSQL;
    private OracleVSGCmd m_cmdExecuteSQLSel;
    private OracleVSGCmd m_cmdExecuteSQLCancel;
    
    /// <summary>
    /// The document supplies the file path, the project hierarchy check and ExecuteScript.
    /// </summary>
    private OracleVSGSQLEdtrDoc m_sqlEdtrDoc;

    /// <summary>
    /// Makes AddCommandFilter run at most once. It is set even when GetPrimaryView fails, so a
    /// failed insert is not retried.
    /// </summary>
    private bool m_bCmdTargetAdded = false;

    #region Initialization, Disposal, Pane Mgmt

    /// <summary>
    /// Changed is wired before any command exists, so every later command change reaches the
    /// package.
    /// </summary>
    public OracleVSGSQLEdtrView(OracleVSGPkg pkg, OracleVSGSQLEdtrDoc pDoc)
    {
      m_vsgPkg = pkg;
      m_sqlEdtrDoc = pDoc;
      
      m_cmdTarget = new OracleVSGCmdTarget();
      m_cmdTarget.Changed += new EventHandler(OnCmdTargetChanged);
      // Get the interface.
      Guid clsid = typeof(VsCodeWindowClass).GUID;
      Guid uuid = typeof(IVsCodeWindow).GUID;
      // The window is created from the CLSID of VsCodeWindowClass and the IID of IVsCodeWindow.
      m_vsCodeWindow = (IVsCodeWindow)pkg.CreateInstance(ref clsid, ref uuid, typeof(IVsCodeWindow));
    }  // public OracleVSGSQLEdtrView(OracleVSGPkg pkg, OracleVSGSQLEdtrDoc pDoc).

    /// <summary>
    /// All command changes happen between BeginUpdate and EndUpdate on the command target. The
    /// method returns 1 in every case.
    /// </summary>
    private int UpdateMenuItems(OracleVSGPkg pkg)
    {
      // Update the menu handler on the command target.
      m_cmdTarget.BeginUpdate();

      uint[] ausStdCmds = new uint[]{
        255u, 12306u
      };

      OracleVSGCmd vsgCmd;
      foreach (uint uiStdCmd in ausStdCmds)
      {
        // Each listed standard command is created in the standard command group and marked hidden.
        vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, uiStdCmd);
        vsgCmd.Hidden = true;
      }

      // Listen for context menu events.
      m_cmdCtxMenu = m_cmdTarget.CreateCmd(OracleEXTVs.CLSID_CTextViewCommandGroup, 102);
      // Running this command rebuilds the execute commands' enabled state before the menu is
      // shown.
      m_cmdCtxMenu.Execed += new OracleVSGCmdExecHandler(OnCmdCtxMenu);

      m_cmdExecuteSQL = m_cmdTarget.CreateCmd(OracleEXTVs.guidDataCmdId, 12313u);
      m_cmdExecuteSQL.Execed += new OracleVSGCmdExecHandler(OnCmdExecuteSQL);
      // These initial states require a project hierarchy. OnCmdCtxMenu later overwrites them from
      // the script-running state.
      m_cmdExecuteSQL.Enabled = m_sqlEdtrDoc.ProjectHierarchy != null;

      m_cmdExecuteSQLSel = m_cmdTarget.CreateCmd(OracleEXTVs.guidDataCmdId, 12344u);
      m_cmdExecuteSQLSel.Execed += new OracleVSGCmdExecHandler(OnCmdExecuteSQLSelection);
      m_cmdExecuteSQLSel.Enabled = m_sqlEdtrDoc.ProjectHierarchy != null;

      m_cmdExecuteSQLCancel = m_cmdTarget.CreateCmd(OracleEXTVs.guidDataCmdId, 12318u);
      m_cmdExecuteSQLCancel.Execed += new OracleVSGCmdExecHandler(OnCmdExecuteSQLCancel);
      m_cmdExecuteSQLCancel.Enabled = m_sqlEdtrDoc.ProjectHierarchy != null;

      m_cmdTarget.EndUpdate();

      return 1;
    }  // private int UpdateMenuItems(OracleVSGPkg pkg).

    internal void AddCommandFilter()
    {
      if (!m_bCmdTargetAdded)
      {
        IVsTextView vsTextView;
        // The filter goes on the primary view only, not on a secondary split view.
        int hr = m_vsCodeWindow.GetPrimaryView(out vsTextView);
        if (OracleEXTCom.SUCCEEDED(hr))
        {
          IOleCommandTarget pOldCmdTarget = null;
          vsTextView.AddCommandFilter(m_cmdTarget, out pOldCmdTarget);
          if (OracleEXTCom.SUCCEEDED(hr))
          {
            // The target displaced by the insert becomes the next target, so commands this target
            // does not handle continue down the chain.
            m_cmdTarget.NextCmdTarget = pOldCmdTarget;
          }  // if (OracleEXTCom.SUCCEEDED(hr)).
        }  // if (OracleEXTCom.SUCCEEDED(hr)).

        m_bCmdTargetAdded = true;
      }  // if (!m_bCmdTargetAdded).
    }  // internal void AddCommandFilter().

    #endregion

    #region Event Handling

    private void OnCmdTargetChanged(object sender, EventArgs e)
    {
      // Any change on the command target makes the package refresh its command UI.
      m_vsgPkg.UpdateCommands();
    }  // private void OnCmdTargetChanged(object sender, EventArgs e).

    private void OnCmdExecuteSQL(object sender, OracleVSGCmdExecArgs args)
    {
      // Runs the whole file by path. For example, C:\s\a.sql becomes @'C:\s\a.sql' with an empty
      // second argument and false.
      string text = "@'" + m_sqlEdtrDoc.MkDocument + "'";
      m_sqlEdtrDoc.ExecuteScript(text,String.Empty,false);      
    }

    private void OnCmdExecuteSQLSelection(object sender, OracleVSGCmdExecArgs args)
    {
        // With no selection (null), nothing runs.
        string selText = GetSelectedText();
        if (selText != null)
        {
          FileInfo tempFile = new FileInfo(m_sqlEdtrDoc.MkDocument);
          // Passes the selected text itself, plus the file's folder in the same quoted form, for
          // example @'C:\s\', with true.
          m_sqlEdtrDoc.ExecuteScript(selText, "@'" + tempFile.DirectoryName + "\\'", true);
        }
    }

    private void OnCmdExecuteSQLCancel(object sender, OracleVSGCmdExecArgs args)
    {
      // Cancelling is handed to the package's project services, whatever is running.
      m_vsgPkg.DBProjectServices.CancelScriptRun();
    }

    private void OnCmdCtxMenu(object sender, OracleVSGCmdExecArgs args)
    {
      bool bScriptRunning;
      m_vsgPkg.DBProjectServices.IsScriptRunning(out bScriptRunning);

      // While a script runs, only Cancel is enabled. When idle, Execute is enabled, and Execute
      // Selection also needs a non-empty selection.
      m_cmdExecuteSQLCancel.Enabled = bScriptRunning;
      m_cmdExecuteSQL.Enabled = !bScriptRunning;
      m_cmdExecuteSQLSel.Enabled = !bScriptRunning && GetSelectedText() != null;

      try
      {
        Point location = Point.Empty;
        object[] aobjParams = args.Args;
        // Coordinates come from the first two arguments, as two ints or two shorts. Mixed or other
        // types keep Point.Empty, which is (0, 0).
        if (aobjParams != null && aobjParams.Length >= 2)
        {
          object objX = aobjParams[0];
          object objY = aobjParams[1];
          if (objX is int && objY is int)
          {
            location.X = (int)objX;
            location.Y = (int)objY;
          }
          else if (objX is short && objY is short)
          {
            location.X = (short)objX;
            location.Y = (short)objY;
          }
        }
        // Passing m_cmdTarget lets the menu's items query and run this view's commands. Any
        // failure here is only logged.
        m_vsgPkg.ShowContextMenu(OracleRESSat.guidCmdSet, 4182, location, m_cmdTarget);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
      }
    }  // private void OnCmdCtxMenu(object sender, OracleVSGCmdExecArgs args).
    
    /// <summary>
    /// Calls through this object's own forwarding GetPrimaryView. It returns null when
    /// GetSelectedText does not return 0 or the selection is empty.
    /// </summary>
    private string GetSelectedText()
    {
      string selText;
      IVsTextView vsTextV = null;
      ((IVsCodeWindow) this).GetPrimaryView(out vsTextV);

      if (vsTextV.GetSelectedText(out selText) == 0 && selText != string.Empty)
      {
        return selText;
      }
      return null;
    }

    #endregion

    #region IOleCommandTarget Members

    int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
    {
      // Exec goes straight to the code window, not to m_cmdTarget. The view commands reach
      // m_cmdTarget through the filter inserted by AddCommandFilter.
      return ((IOleCommandTarget)m_vsCodeWindow).Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
    }  // int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint	nCmdexecopt, IntPtr	pvaIn, IntPtr pvaOut).

    int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
    {
      // Only prgCmds[0] is checked. The trace writes data only and does not change the forwarded
      // result.
      if (pguidCmdGroup == OracleRESSat.guidCmdSet && prgCmds[0].cmdID == 12318u)
      {
        using(MethodTracer traceMethod = new MethodTracer("QueryStatus() with OracleEXTVs.icmdCancel"))
        {
          traceMethod.WriteData("guidCmdSet", OracleRESSat.guidCmdSet);
          traceMethod.WriteData("prgCmds[0].cmdID", prgCmds[0].cmdID);
        }  // using(MethodTracer traceMethod = new MethodTracer("QueryStatus() with OracleEXTVs.icmdCancel")).
      }  // if (pguidCmdGroup == OracleRESSat.guidCmdSet).
      return ((IOleCommandTarget)m_vsCodeWindow).QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
    }  // int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText).

    #endregion

    #region IVsWindowPane Members

    int IVsWindowPane.ClosePane()
    {
      return ((IVsWindowPane) m_vsCodeWindow).ClosePane();
    }

    int IVsWindowPane.CreatePaneWindow(IntPtr hwndParent, int x, int y, int cx, int cy, out IntPtr hwnd)
    {
      // Commands are created only when the inner window returns 0. Any other code is passed back
      // without them.
      int hr = ((IVsWindowPane) m_vsCodeWindow).CreatePaneWindow(hwndParent, x, y, cx, cy, out hwnd);
      if (hr == 0)
      {
        UpdateMenuItems(m_vsgPkg);
      }
      return hr;
    }

    int IVsWindowPane.GetDefaultSize(SIZE[] pSize)
    {
      return ((IVsWindowPane) m_vsCodeWindow).GetDefaultSize(pSize);
    }

    int IVsWindowPane.LoadViewState(IStream pStream)
    {
      return ((IVsWindowPane) m_vsCodeWindow).LoadViewState(pStream);
    }

    int IVsWindowPane.SaveViewState(IStream pStream)
    {
      return ((IVsWindowPane) m_vsCodeWindow).SaveViewState(pStream);
    }

    int IVsWindowPane.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
    {
      return ((IVsWindowPane) m_vsCodeWindow).SetSite(psp);
    }

    int IVsWindowPane.TranslateAccelerator(MSG[] lpmsg)
    {
      return ((IVsWindowPane) m_vsCodeWindow).TranslateAccelerator(lpmsg);
    }
    #endregion

    #region IVsTextLinesEvents Members

    void IVsTextLinesEvents.OnChangeLineAttributes(int iFirstLine, int iLastLine)
    {
      // Every IVsTextLinesEvents member throws a plain Exception, so callers reaching them through
      // this object get that exception.
      throw new Exception("IVsTextLinesEvents.OnChangeLineAttributes or operation is not implemented.");
    }

    void IVsTextLinesEvents.OnChangeLineText(TextLineChange[] pTextLineChange, int fLast)
    {
      throw new Exception("IVsTextLinesEvents.OnChangeLineText or operation is not implemented.");
    }

    #endregion

    #region IVsTextBufferDataEvents Members

    void IVsTextBufferDataEvents.OnFileChanged(uint grfChange, uint dwFileAttrs)
    {
      // Both buffer data events throw on every call, including OnLoadCompleted, which would
      // otherwise return an int.
      throw new Exception("IVsTextBufferDataEvents.OnFileChanged is not implemented.");
    }

    int IVsTextBufferDataEvents.OnLoadCompleted(int fReload)
    {
      throw new Exception("IVsTextBufferDataEvents.OnLoadCompleted is not implemented.");
    }

    #endregion

    #region IVsToolboxUser Members

    int IVsToolboxUser.IsSupported(IDataObject pDO)
    {
      // Toolbox queries always throw instead of returning a code.
      throw new Exception("IVsToolboxUser.IsSupported is not implemented.");
    }

    int IVsToolboxUser.ItemPicked(IDataObject pDO)
    {
      throw new Exception("IVsToolboxUser.ItemPicked is not implemented.");
    }

    #endregion

    #region IOleDropTarget Members

    void IDropTarget.DragEnter(IDataObject pDataObj, uint grfKeyState, POINTL pt, ref uint pdwEffect)
    {
      // All four drop-target members throw, so drags through this object end in an exception.
      throw new Exception("IOleDropTarget.DragEnter is not implemented.");
    }

    void IDropTarget.DragLeave()
    {
      throw new Exception("IOleDropTarget.DragLeave is not implemented.");
    }

    void IDropTarget.DragOver(uint grfKeyState, POINTL pt, ref uint pdwEffect)
    {
      throw new Exception("IOleDropTarget.DragOver is not implemented.");
    }

    void IDropTarget.Drop(IDataObject pDataObj, uint grfKeyState, POINTL pt, ref uint pdwEffect)
    {
      throw new Exception("IOleDropTarget.Drop is not implemented.");
    }

    #endregion

    #region IVsDocOutlineProvider Members

    int IVsDocOutlineProvider.GetOutline(out IntPtr phwnd, out IOleCommandTarget ppCmdTarget)
    {
      // Outline requests always throw instead of returning a failure code.
      throw new Exception("IVsDocOutlineProvider.GetOutline is not implemented.");
    }

    int IVsDocOutlineProvider.GetOutlineCaption(VSOUTLINECAPTION nCaptionType, out string pbstrCaption)
    {
      throw new Exception("IVsDocOutlineProvider.GetOutlineCaption is not implemented.");
    }

    int IVsDocOutlineProvider.OnOutlineStateChange(uint dwMask, uint dwState)
    {
      throw new Exception("IVsDocOutlineProvider.OnOutlineStateChange is not implemented.");
    }

    int IVsDocOutlineProvider.ReleaseOutline(IntPtr hwnd, IOleCommandTarget pCmdTarget)
    {
      throw new Exception("IVsDocOutlineProvider.ReleaseOutline is not implemented.");
    }

    #endregion

    #region IVsCodeWindow Members

    int IVsCodeWindow.Close()
    {
      // Each IVsCodeWindow member forwards unchanged to the inner code window and returns its
      // result.
      return m_vsCodeWindow.Close();
    }

    int IVsCodeWindow.GetBuffer(out IVsTextLines ppBuffer)
    {
      return m_vsCodeWindow.GetBuffer(out ppBuffer);
    }

    int IVsCodeWindow.GetEditorCaption(READONLYSTATUS dwReadOnly, out string pbstrEditorCaption)
    {
      return m_vsCodeWindow.GetEditorCaption(dwReadOnly, out pbstrEditorCaption);
    }

    int IVsCodeWindow.GetLastActiveView(out IVsTextView ppView)
    {
      return m_vsCodeWindow.GetLastActiveView(out ppView);
    }

    int IVsCodeWindow.GetPrimaryView(out IVsTextView ppView)
    {
      return m_vsCodeWindow.GetPrimaryView(out ppView);
    }

    int IVsCodeWindow.GetSecondaryView(out IVsTextView ppView)
    {
      return m_vsCodeWindow.GetSecondaryView(out ppView);
    }

    int IVsCodeWindow.GetViewClassID(out Guid pclsidView)
    {
      return m_vsCodeWindow.GetViewClassID(out pclsidView);
    }

    int IVsCodeWindow.SetBaseEditorCaption(string[] pszBaseEditorCaption)
    {
      return m_vsCodeWindow.SetBaseEditorCaption(pszBaseEditorCaption);
    }

    int IVsCodeWindow.SetBuffer(IVsTextLines pBuffer)
    {
      return m_vsCodeWindow.SetBuffer(pBuffer);
    }

    int IVsCodeWindow.SetViewClassID(ref Guid clsidView)
    {
      return m_vsCodeWindow.SetViewClassID(ref clsidView);
    }

    #endregion

    #region IVsFindTarget Members

    int IVsFindTarget.Find(string pszSearch, uint grfOptions, int fResetStartPoint, IVsFindHelper pHelper, out uint pResult)
    {
      // Find and replace members forward to the inner code window cast to IVsFindTarget.
      return ((IVsFindTarget) m_vsCodeWindow).Find(pszSearch, grfOptions, fResetStartPoint, pHelper, out pResult);
    }

    int IVsFindTarget.GetCapabilities(bool[] pfImage, uint[] pgrfOptions)
    {
      return ((IVsFindTarget) m_vsCodeWindow).GetCapabilities(pfImage, pgrfOptions);
    }

    int IVsFindTarget.GetCurrentSpan(TextSpan[] pts)
    {
      return ((IVsFindTarget) m_vsCodeWindow).GetCurrentSpan(pts);
    }

    int IVsFindTarget.GetFindState(out object ppunk)
    {
      return ((IVsFindTarget) m_vsCodeWindow).GetFindState(out ppunk);
    }

    int IVsFindTarget.GetMatchRect(RECT[] prc)
    {
      return ((IVsFindTarget) m_vsCodeWindow).GetMatchRect(prc);
    }

    int IVsFindTarget.GetProperty(uint propid, out object pvar)
    {
      return ((IVsFindTarget) m_vsCodeWindow).GetProperty(propid, out pvar);
    }

    int IVsFindTarget.GetSearchImage(uint grfOptions, IVsTextSpanSet[] ppSpans, out IVsTextImage ppTextImage)
    {
      return ((IVsFindTarget) m_vsCodeWindow).GetSearchImage(grfOptions, ppSpans, out ppTextImage);
    }

    int IVsFindTarget.MarkSpan(TextSpan[] pts)
    {
      return ((IVsFindTarget) m_vsCodeWindow).MarkSpan(pts);
    }

    int IVsFindTarget.NavigateTo(TextSpan[] pts)
    {
      return ((IVsFindTarget) m_vsCodeWindow).NavigateTo(pts);
    }

    int IVsFindTarget.NotifyFindTarget(uint notification)
    {
      return ((IVsFindTarget) m_vsCodeWindow).NotifyFindTarget(notification);
    }

    int IVsFindTarget.Replace(string pszSearch, string pszReplace, uint grfOptions, int fResetStartPoint, IVsFindHelper pHelper, out int pfReplaced)
    {
      return ((IVsFindTarget) m_vsCodeWindow).Replace(pszSearch, pszReplace, grfOptions, fResetStartPoint, pHelper, out pfReplaced);
    }

    int IVsFindTarget.SetFindState(object pUnk)
    {
      return ((IVsFindTarget) m_vsCodeWindow).SetFindState(pUnk);
    }

    #endregion

    #region IDisposable Members

    void IDisposable.Dispose()
    {
      ((IDisposable)m_vsCodeWindow).Dispose();
    }

    #endregion
  }  // public class OracleVSGSQLEdtrView : ....
}  // namespace Oracle.VsDevTools.
