using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// OracleVSGCodeViewBase is the base class for VSG code view window frames,
  /// which are implemented with VsCodeWindow window frame.
  /// </summary>
  public class OracleVSGCodeViewBase : OracleVSGDocViewBase
  {
    #region Private members

    private IVsCodeWindow m_vsCodeWindow;

    #endregion Private members

    /// <summary>
    /// Constructor.
    /// </summary>
    public OracleVSGCodeViewBase(OracleUIVDocViewBase uivCodeView)
      : base(uivCodeView)
    {
      // Make sure the IVsTextLines exist because we're hosting in VsCodeWindow.
      ((OracleVSGCodeDocDataBase) UIVDocView.UILDocData.VSGDocData).SetVsTextLines();

      // Create our code window.
      Initialize(uivCodeView);
    }

    /// <summary>
    /// This method must ordinarily be overridden, but OracleVSGCodeViewBase
    /// hosts a VsCodeWindow window frame object.
    /// </summary>
    /// <returns>Null if not created.  Otherwise top level window frame.</returns>
    public override IVsWindowFrame OnCreateWindow()
    {
      IVsWindowFrame vsWinFrame;

      // Create the window frame for the VsCodeWindow.
      OracleUILDocDataBase uilDocData = UIVDocView.UILDocData;

      Guid persistenceSlotGUID = Guid.Empty;
      // The single-element array receives an output value from CreateDocumentWindow; later code
      // reads the cookie from the frame instead.
      int[] priNewDocCookie = new int[1] {0};

      int result = OracleEXTCom.S_OK;

      // Code window.
      Guid docViewCodeViewGUID = OracleEXTVs.GUID_VsTextEditor;
      Guid editorTypeGUID = OracleEXTVs.GUID_VsTextEditor;
      IVsUIShell vsUIShell = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsUIShell();
      OracleSVCDbg.ThrowIf(vsUIShell == null);

      IntPtr punkVsCodeWindow = IntPtr.Zero;
      IntPtr punkVsTextLines = IntPtr.Zero;

      // Item id of the document, also used when registering the doc data.
      uint priNewDocCookieNonNull = 0;

      try
      {
        // Get punkVsCodeWindow.
        punkVsCodeWindow = Marshal.GetIUnknownForObject(VsCodeWindow);

        // Get punkVsTextLines.
        punkVsTextLines = Marshal.GetIUnknownForObject(
            ((OracleVSGCodeDocDataBase)uilDocData.VSGDocData).VsTextLines);

        priNewDocCookieNonNull = uilDocData.VSGDocData.Id;

        result = vsUIShell.CreateDocumentWindow(
            0xD0u,
            uilDocData.VSGDocData.Path,
            OracleUILGlobal.UILOE.VSGOE.ComOuter as IVsUIHierarchy,
            priNewDocCookieNonNull, punkVsCodeWindow, punkVsTextLines,
            ref editorTypeGUID,
            uilDocData.Caption + priNewDocCookieNonNull,
            ref persistenceSlotGUID,
            (Microsoft.VisualStudio.OLE.Interop.IServiceProvider) null,
            uilDocData.Caption,
            this.UIVDocView.ViewCaption,
            priNewDocCookie,
            out vsWinFrame);
        OracleSVCDbg.ThrowIf(result != OracleEXTCom.S_OK);
      }
      finally
      {
        // Be sure we release COM IUnknowns.
        if (punkVsCodeWindow != IntPtr.Zero)
        {
          Marshal.Release(punkVsCodeWindow);
          punkVsCodeWindow = IntPtr.Zero;
        }

        if (punkVsTextLines != IntPtr.Zero)
        {
          Marshal.Release(punkVsTextLines);
          punkVsTextLines = IntPtr.Zero;
        }
      }

      // Add code window to window frames.
      object propWindowFrame;
      result = vsWinFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocCookie, out propWindowFrame);
      OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));
      // The frame returns the cookie as a boxed int, so it is unboxed as int and then cast to
      // uint.
      uint docCookie = (uint)(int)propWindowFrame;

      result = uilDocData.VSGDocData.OnRegisterDocData(docCookie, OracleUILGlobal.UILOE.VSGOE.ComOuter as IVsHierarchy, priNewDocCookieNonNull);
      OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));

      // Start tracking window's activate events.
      IVsCodeWindow vsCodeWindow = VsCodeWindow;
      IVsTextView textView = null;

      result = vsCodeWindow.GetPrimaryView(out textView);
      if (OracleEXTCom.FAILED(result))
      {
        textView = null;
        OracleSVCDbg.Assert(false, "IVsCodeWindow.GetPrimaryView failed with hr {0}", result);
      }

      if (textView == null)
      {
        OracleSVCDbg.Assert(false, "textView was null");
      }
      else
      {
        IntPtr textViewHwnd = textView.GetWindowHandle();
        if (textViewHwnd == IntPtr.Zero)
        {
          OracleSVCDbg.Assert(false, "textViewHwnd was 0");
        }
        else
        {
          // The window walked to is the third ancestor of the text view, stopping early if a
          // parent is zero; it is passed only to StartTrackActivateEvents, whose body is empty.
          for (int i = 0; i < 3; ++i)
          {
            IntPtr parentHwnd = OracleEXTWin32.GetParent(textViewHwnd);
            if (parentHwnd == IntPtr.Zero)
            {
              OracleSVCDbg.Assert(false, "parent was 0");
              break;
            }

            textViewHwnd = parentHwnd;
          }

          StartTrackActivateEvents(textViewHwnd);
        }
      }

      // Inherit the key bindings of the text editor.
      //
      result = vsWinFrame.SetGuidProperty((int)__VSFPROPID.VSFPROPID_InheritKeyBindings, ref docViewCodeViewGUID);
      OracleSVCDbg.ThrowIf(result != OracleEXTCom.S_OK);

      // Mark dirty-on-create docs dirty (see MarkDirtyOnCreate).
      //
      ((OracleVSGCodeDocDataBase)uilDocData.VSGDocData).SetMarkDirtyOnCreate();

      // Configure help context.
      this.SetHelpUserContext(vsWinFrame, 500 /*VSUSERCONTEXTUSAGE_PRIORITY_NORMAL*/);

      return (vsWinFrame);
    }

    /// <summary>
    /// Provides access to IVsCodeWindow interface pointer.
    /// </summary>
    public IVsCodeWindow VsCodeWindow
    {
      get { return (m_vsCodeWindow); }
    }

    #region Private methods

    /// <summary>
    /// Creates the code window and sets its text buffer.
    /// </summary>
    /// <param name="uivDocView">The view object that owns this code window.</param>
    void Initialize(OracleUIVDocViewBase uivDocView)
    {
      Guid codeWindowIID = typeof(Microsoft.VisualStudio.TextManager.Interop.IVsCodeWindow).GUID;
      IntPtr tempPtr = IntPtr.Zero;
      int retCode = OracleEXTCom.S_OK;

      ILocalRegistry vsLocalRegistry = (ILocalRegistry)
        OracleUILGlobal.VSGPkg.ServiceProvider.GetService(
        typeof(SLocalRegistry), typeof(ILocalRegistry));
      OracleSVCDbg.ThrowIf(vsLocalRegistry == null);

      retCode = vsLocalRegistry.CreateInstance(
                    typeof(VsCodeWindowClass).GUID,
                    null,
                    ref codeWindowIID,
                    (uint)CLSCTX.CLSCTX_INPROC_SERVER,
                    out tempPtr);
      OracleSVCDbg.ThrowIf(retCode != OracleEXTCom.S_OK);

      m_vsCodeWindow = Marshal.GetObjectForIUnknown(tempPtr) as
        IVsCodeWindow;
      // GetObjectForIUnknown holds its own reference, so the reference from CreateInstance is
      // released here.
      Marshal.Release(tempPtr);
      tempPtr = IntPtr.Zero;

      //
      // Set the buffer for this window right away.  If we don't, the
      // native code window may crash.
      //
      m_vsCodeWindow.SetBuffer(
        ((OracleVSGCodeDocDataBase)uivDocView.UILDocData.VSGDocData).VsTextLines);
    } // Initialize

    internal void AddCommandFilter()
    {
      OracleVSGCmdTarget cmdTarget = UIVDocView.CmdTarget;
      if (cmdTarget != null)
      {
        IVsTextView textView = null;
        int retVal = VsCodeWindow.GetPrimaryView(out textView);
        if (OracleEXTCom.SUCCEEDED(retVal))
        {
          IOleCommandTarget cmdTargetNext = null;
          // cmdTarget goes at the front of the view's filter chain, and NextCmdTarget receives the
          // old head; it is set only when insertion succeeds.
          retVal = textView.AddCommandFilter((IOleCommandTarget)cmdTarget, out cmdTargetNext);
          if (OracleEXTCom.SUCCEEDED(retVal))
          {
            cmdTarget.NextCmdTarget = cmdTargetNext;
          }
        }
      }
    }

    #endregion Private methods
  } // OracleVSGCodeViewBase
}
