using System;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using MSVSIP = Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// OracleVSGDocViewBase is the base class for VSG document views.
  /// A document view view is a window that will only be singly instanced
  /// within the VS environment (e.g. A Connection Editor.)  All document
  /// windows within our framework logically map to document views.
  /// OracleVSGDocViewBase is a WindowFrameNotify object.
  /// OracleVSGDocViewBase is also a VSG command target.  The Windows VSG
  /// code must provide this interface or a QueryInterface to it in
  /// order to receive the corresponding commands.  OracleVSGDocViewBase
  /// forwards Exec and QueryStatus to the command target of the associated
  /// view, so that a particular Window receives the correct commands.
  /// </summary>
  public abstract class OracleVSGDocViewBase : OracleVSGWindowBase,
    IOleCommandTarget, IDisposable
  {
    #region Private members

    /// <summary>
    /// Help user context.
    /// </summary>
    private IVsUserContext m_winFrameUserContext;
    private IVsUserContext m_userContext;
    private uint m_vscookieUserContext;

    /// <summary>
    /// Associated user interface view object.
    /// </summary>
    private OracleUIVDocViewBase m_uivDocView;

    #endregion

    /// <summary>
    /// Event.
    /// </summary>
    public event EventHandler DocumentClosing;

    /// <summary>
    /// Constructor.
    /// </summary>
    public OracleVSGDocViewBase(OracleUIVDocViewBase uivDocView)
    {
      // The view and its UILDocData and CmdTarget must be non-null here, because the constructor
      // subscribes to all three at once.
      m_uivDocView = uivDocView;

      // Add event handlers
      m_uivDocView.ViewCaptionChanged += new EventHandler(
        OnUIVDocViewCaptionChanged);
      m_uivDocView.UILDocData.PropsChanged += new
        OracleUILDocDataPropsChangedEventHandler(OnUILDocDataPropsChanged);
      m_uivDocView.CmdTarget.Changed += new
        EventHandler(OnCmdTargetChanged);
    }

    /// <summary>
    /// Dispose method.
    /// </summary>
    /// <param name="disposing">If true, dispose managed objects.</param>
    protected override void Dispose(bool disposing)
    {
      if (IsDisposed)
      {
        return;
      }

      if (disposing)
      {
        // object management
        if (m_uivDocView != null)
        {
          // A new delegate built from the same target and method compares equal, so -= removes the
          // subscription added in the constructor.
          m_uivDocView.ViewCaptionChanged -= new EventHandler(
            OnUIVDocViewCaptionChanged);
          m_uivDocView.UILDocData.PropsChanged -= new
            OracleUILDocDataPropsChangedEventHandler(OnUILDocDataPropsChanged);
          m_uivDocView.CmdTarget.Changed -= new
            EventHandler(OnCmdTargetChanged);
        }

        // Remove user context from window frame object.
        if (m_winFrameUserContext != null && m_vscookieUserContext != 0 )
        {
          int retVal = m_winFrameUserContext.RemoveSubcontext(
            m_vscookieUserContext);
          OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(retVal));
        }
      }

      // must clear list of event handlers to prevent failures with
      // evil GC Dispose.
      DocumentClosing = null;
      // Clearing the view before base.Dispose makes IsDisposed the only guard that stops Exec and
      // QueryStatus from dereferencing it.
      m_uivDocView = null;

      // Release help user context objects from the window frame, in
      // reverse order.
      m_winFrameUserContext = null;
      m_userContext = null;

      // base object.
      base.Dispose(disposing);
    }

    /// <summary>
    /// UIVDocView object.
    /// </summary>
    public OracleUIVDocViewBase UIVDocView
    {
      get { return (m_uivDocView); }
    }

    #region IOleCommandTarget Members

    /// <summary>
    /// Calls the Exec method on the UIV object.  This is called when the command
    /// is to be executed.  In UILDocDataBase, the UILDocData object
    /// then calls the corresponding Handler's Exec method to execute the
    /// command.
    /// </summary>
    /// <param name="pguidCmdGroup"></param>
    /// <param name="nCmdID"></param>
    /// <param name="nCmdexecopt"></param>
    /// <param name="pvaIn"></param>
    /// <param name="pvaOut"></param>
    /// <returns></returns>
    public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
    {
      // After disposal, commands report success without being forwarded, because UIVDocView is
      // null by then.
      if (IsDisposed)
      {
        // not implemented (?)
        return (OracleEXTCom.S_OK);
      }

      return (UIVDocView.CmdTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut));
    }

    /// <summary>
    /// Calls the QueryStatus method on the UIV object.  This is called so that
    /// VS IDE can properly handle enabling and disabling the commands.
    /// In the UILDocDataBase, the UILDocData object then calls the corresponding
    /// Handler's QueryStatus method to return the status of the command.
    /// </summary>
    /// <param name="pguidCmdGroup"></param>
    /// <param name="cCmds"></param>
    /// <param name="prgCmds"></param>
    /// <param name="pCmdText"></param>
    /// <returns></returns>
    public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
    {
      if (IsDisposed)
      {
        // not implemented (?)
        return (OracleEXTCom.S_OK);
      }

      return (UIVDocView.CmdTarget.QueryStatus(
        ref pguidCmdGroup, cCmds, prgCmds, pCmdText));
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// This method is called when the ViewCaption of the incoming view
    /// is edited.  In this case, we must update the caption in the
    /// view window frame.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnUIVDocViewCaptionChanged(object sender, EventArgs e)
    {
      // Caption changes that arrive before the frame is created are dropped; the caption is passed
      // in when the frame is created.
      if (VsWinFrame == null)
      {
        return;
      }

      // set caption
      int retVal = VsWinFrame.SetProperty(
        (int)MSVSIP.__VSFPROPID.VSFPROPID_EditorCaption,
        UIVDocView.ViewCaption);
      OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
    }

    /// <summary>
    /// This method is called when one or more of the UILDocDataBase's properties
    /// are edited.  In this case, we must update the caption and/or frame moniker of
    /// the view window frame.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="args"></param>
    private void OnUILDocDataPropsChanged(object source,
      OracleUILDocDataPropsChangedEventArgs args)
    {
      if (VsWinFrame != null)
      {
        // Set caption
        if (args.PropsChanged.Contains(OracleUILDocDataProp.Caption))
        {
          int retVal;
          retVal = VsWinFrame.SetProperty((int)__VSFPROPID.VSFPROPID_OwnerCaption,
            UIVDocView.UILDocData.Caption);
          OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);

          // The physical view name is the caption followed by the document id, matching the value
          // passed to CreateDocumentWindow in OracleVSGCodeViewBase.
          retVal = VsWinFrame.SetProperty((int)__VSFPROPID.VSFPROPID_pszPhysicalView,
            UIVDocView.UILDocData.Caption + UIVDocView.UILDocData.VSGDocData.Id);
          OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
        }

        // Set frame moniker.
        if (args.PropsChanged.Contains(OracleUILDocDataProp.Id))
        {
          // Get the old moniker first.
          int retVal;
          object frameMoniker;
          retVal = VsWinFrame.GetProperty(
            (int)__VSFPROPID.VSFPROPID_pszMkDocument,
            out frameMoniker);
          OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);

          // Update RDT with new frame moniker; hierarchy and item id unchanged.
          IVsRunningDocumentTable vsRdt =
            OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsRunningDocumentTable();

          // The new moniker is the document's Path; IntPtr(-1) and uint.MaxValue leave the
          // hierarchy and item id unchanged, as the comment above says.
          retVal = vsRdt.RenameDocument(
            (string)frameMoniker,
            UIVDocView.UILDocData.VSGDocData.Path,
            new IntPtr(-1),
            uint.MaxValue);
          OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
        }
      }
    }

    /// <summary>
    /// This method is called when the command target itself changes,
    /// such as being dynamically swapped out.  For example, when a
    /// command target is used for SQL Scrapbook and a database connection
    /// is located, it then sets the SQLBoundToIDECommandTarget command
    /// target on itself.  As a result of this, we must then advise
    /// the VSG command target that its 'NextCmdTarget' has changed, so
    /// that bottom up command dispatching still works correctly.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCmdTargetChanged(object sender, EventArgs e)
    {
      // Request an update.
      OracleUILGlobal.VSGPkg.UpdateCommands();
    }

    #endregion

    #region Close handling

    /// <summary>
    /// This method is called when the window is closing.  However, it
    /// cannot be cancelled and the tool window may be closed if it needs
    /// to be (however, we'll prompt the user).
    /// </summary>
    protected override void OnClosing(ref uint pgrfSaveOptions)
    {
      base.OnClosing(ref pgrfSaveOptions);

      // Skip saving if the frame is closed without saving.
      if (pgrfSaveOptions != (uint)__FRAMECLOSE.FRAMECLOSE_NoSave)
      {
        __VSRDTSAVEOPTIONS vsSaveOptions =
          __VSRDTSAVEOPTIONS.RDTSAVEOPT_DocClose;
        if ((pgrfSaveOptions & (uint)__FRAMECLOSE.FRAMECLOSE_PromptSave) != 0)
        {
          vsSaveOptions |= __VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave;
        }

        // Invoke DocData.Save and discard results.
        UIVDocView.UILDocData.VSGDocData.Save(vsSaveOptions);

        // indicate closing.
        pgrfSaveOptions = (uint)__FRAMECLOSE.FRAMECLOSE_NoSave;
      }

      // Closing event.
      if (DocumentClosing != null)
      {
        // DocumentClosing is raised with null args, unlike the other events, which pass a new
        // EventArgs.
        DocumentClosing(this, null);
      }
    }

    #endregion

    /// <summary>
    /// This method configures the user context for the help system used
    /// when the view is active.
    /// </summary>
    /// <param name="winFrame">Window frame.</param>
    /// <param name="vsUserContextPriority">User context priority.</param>
    protected void SetHelpUserContext(IVsWindowFrame winFrame,
      int vsUserContextPriority)
    {
      // configure help user context if we haven't already done so.
      if (m_userContext != null)
      {
        // Only the first call configures help; later calls with a different frame or priority are
        // ignored.
        return;
      }

      int retVal = 0;
      object o = null;

      // Get the user context that VSG has attached to our pane's
      // window frame.
      retVal = winFrame.GetProperty((int)__VSFPROPID.VSFPROPID_UserContext, out o);
      OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
      m_winFrameUserContext = (IVsUserContext)o;

      // create new user context for our pane, and copy stuff over
      m_userContext = OracleUILGlobal.VSGPkg.ServiceProvider.CreateEmptyUserContext();
      if (m_userContext == null)
      {
        // If no user context can be created, m_userContext stays null, so a later call will try
        // again.
        return;
      }

      // associate with uildocdata.
      UIVDocView.UILDocData.VsUserContext = m_userContext;

      string[] strHelpKeywords = UIVDocView.UILDocData.HelpKeywords;
      if (strHelpKeywords != null)
      {
        foreach (string strContext in strHelpKeywords)
        {
          // Each keyword is added as a case-sensitive F1 lookup attribute named "keyword"; a null
          // keyword array adds none.
          retVal = m_userContext.AddAttribute(
            VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1_CaseSensitive,
            "keyword", strContext);
        }
      }

      // finally, add it as context
      retVal = m_winFrameUserContext.AddSubcontext(m_userContext,
        vsUserContextPriority, out m_vscookieUserContext);
    }
  }
}
