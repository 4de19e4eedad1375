/*
 * Hosts a Visual Studio code window, backed by a text buffer tied to the PL/SQL language service,
 * inside a WinForms parent control, and exposes that buffer's text and selection to the owning
 * query document. Init must run first: it stores the service provider, CreateCodeWindow builds the
 * code window and buffer through the local registry, tags the buffer with user data, creates the
 * pane window and subscribes to text-line and user-context updates, then Init fetches the primary
 * view, subclasses its window and chains the document's command target as a filter. The text and
 * selection members all work over the shared m_vTextLines buffer and m_vTextView view. Buffer line
 * events are re-raised as .NET events, UpdateUserContext refreshes F1 help keywords from the word
 * at the caret, and Dispose undoes the subscriptions and closes the code window.
 */
#pragma warning disable 436

using System;
using System.IO;
using System.Drawing;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
  //-------------------------------------------------------------------------
  // OracleUIVQueryEditorCtrlNativeWindow
  //
  //
  //-------------------------------------------------------------------------
  internal class OracleUIVQueryEditorCtrlNativeWindow : NativeWindow, IDisposable,
                                                        IVsTextLinesEvents,
                                                        IOracleUIVQueryEditorNativeWindow,
                                                        IVsUserContextUpdate
  {
    /// <summary>
    /// Query document assigned in CreateCodeWindow; its view frame supplies the user context, and
    /// its command target is chained onto the view in Init.
    /// </summary>
    private OracleUIVQueryDoc m_queryDoc = null;
    /// <summary>
    /// Service provider passed to Init; QueryService uses it, and it becomes the site of created
    /// objects and of the code window pane.
    /// </summary>
    private Microsoft.VisualStudio.OLE.Interop.IServiceProvider m_serviceProvider = null;
    private IVsCodeWindow m_codeWindow = null;
    private IVsTextView m_vTextView = null;
    private IVsTextLines m_vTextLines = null;
    /// <summary>
    /// Handle of the primary text view window, which this NativeWindow subclasses through
    /// AssignHandle.
    /// </summary>
    private IntPtr m_commandHwnd = (IntPtr) 0;
    private int m_selectionLength = 0;
    private int m_selectionStartIndex = 0;
    /// <summary>
    /// Code window pane HWND from CreatePaneWindow; it stays zero until Init has run, and the Area
    /// setter checks for that before moving it.
    /// </summary>
    private IntPtr m_codeWinPaneHwnd = (IntPtr) 0;
    /// <summary>
    /// Connection-point cookie from advising IVsTextLinesEvents; zero means no subscription was
    /// made, so Dispose skips Unadvise.
    /// </summary>
    private UInt32 m_vTextLinesEventsCookie = 0;
    /// <summary>
    /// Refreshed only as a side effect of reading QueryText.
    /// </summary>
    private bool m_isTextSelected = false;
    public event EventHandler<OracleTextLinesChangeLineTextArgs> TextLinesLineTextChanged;
    public event EventHandler<OracleTextLinesChangeLineAttributesArgs> TextLinesLineAttributesChanged;

    /// <summary>
    /// Cookie from AdviseUpdate on the frame's user context, handed back to UnadviseUpdate in
    /// Dispose.
    /// </summary>
    private UInt32 m_userContextCookie = 0;
    /// <summary>
    /// User context of the document's window frame, obtained in SetUserContext; SetFocus marks it
    /// dirty.
    /// </summary>
    internal IVsUserContext m_winFrameUserContext = null;

    internal System.Drawing.Rectangle Area
    {
      set
      {
        if (m_codeWinPaneHwnd != (IntPtr) 0)
        {
          // Moves and resizes the pane to the given rectangle; SWP_NOZORDER keeps the current
          // z-order, so the zero insert-after handle is ignored.
          OracleEXTWin32.SetWindowPos(m_codeWinPaneHwnd, (IntPtr) 0,
                                      value.X,
                                      value.Y,
                                      value.Width,
                                      value.Height,
                                      (int) WindowPosFlags.SWP_NOZORDER);
        }
      }
    }

    internal bool IsTextSelected
    {
      get
      {
        // m_isTextSelected is only refreshed inside the QueryText getter, so without this read the
        // property would report the state left by an earlier QueryText access.
        string str = QueryText; // forces evaluation of this variable
        return m_isTextSelected;
      }
    }

    internal int SelectionStartIndex
    {
      get
      {
        return m_selectionStartIndex;
      }
      set
      {
        m_selectionStartIndex = value;
      }
    }


    internal string QueryText
    {
      get
      {
        // Returns the selected text when there is a selection, otherwise the whole buffer; with no
        // selection and no buffer, the empty string from the view is returned.
        string text;
        m_vTextView.GetSelectedText(out text);
        m_isTextSelected = true;
        // An empty selection means nothing is selected, so the flag is cleared and the whole
        // buffer is read instead.
        if (text == string.Empty)
        {
          m_isTextSelected = false;
          if (m_vTextLines != null)
          {
            int lastColumnNo, lastLineNo, dummy;
            // Here dummy receives the last line index and lastLineNo that line's end index. The
            // length of the last line then closes the span: for a buffer "select 1" / "from dual",
            // the last line is 1 with length 9, so text from (0,0) to (1,9) is read.
            m_vTextLines.GetLastLineIndex(out dummy, out lastLineNo);
            m_vTextLines.GetLengthOfLine(dummy, out lastColumnNo);
            m_vTextLines.GetLineText(0, 0, dummy, lastColumnNo, out text);
          }
        }
        return text;
      }
      set
      {
        int iLastLineNo;
        int iLastLineLastColNo;
        // The replacement span runs from (0,0) to the end of the last line, so the whole buffer is
        // swapped for value.
        GetLastLineInfo(out iLastLineNo, out iLastLineLastColNo);
        // ReloadLines takes a native UTF-16 copy, and value.Length gives its length in characters;
        // the copy is freed after the call.
        IntPtr p = Marshal.StringToCoTaskMemUni(value);
        TextSpan[] pChangedTextSpanInfo = null;
        int iRetVal =
          m_vTextLines.ReloadLines(0, 0, iLastLineNo, iLastLineLastColNo, p, value.Length, pChangedTextSpanInfo);
        OracleSVCDbg.ThrowIf(!(iRetVal == (int) OracleEXTCom.S_OK));
        Marshal.FreeCoTaskMem(p);
      }
    }
    /// <summary>
    /// Reads the whole buffer the same way as QueryText does with no selection, ignoring any
    /// selection; returns the empty string while no buffer exists.
    /// </summary>
    internal string GetAllEditorContents()
    {
        string allText = string.Empty;
        if (m_vTextLines != null)
        {
            int lastColumnNo, lastLineNo, dummy;
            m_vTextLines.GetLastLineIndex(out dummy, out lastLineNo);
            m_vTextLines.GetLengthOfLine(dummy, out lastColumnNo);
            m_vTextLines.GetLineText(0, 0, dummy, lastColumnNo, out allText);
        }
        return allText;
    }

    internal int SetSelectionLength
    {
      set
      {
        m_selectionLength = value;
      }
    }


    public void ClearQueryText()
    {
      // Goes through the QueryText setter, so the whole buffer is replaced with nothing.
      QueryText = string.Empty;
    }

    /// <summary>
    /// Parameters come as column then line and are reordered into the line-then-column form
    /// ReloadLines takes. Without a buffer the call does nothing.
    /// </summary>
    internal void ReplaceText(int startIndex, int startLine, int endIndex, int endLine, string newTxt)
    {
      if (m_vTextLines == null)
      {
        return;
      }
      IntPtr p = Marshal.StringToCoTaskMemUni(newTxt);
      TextSpan[] pChangedTextSpanInfo = null;
      int iRetVal =
        m_vTextLines.ReloadLines(startLine, startIndex, endLine, endIndex, p, newTxt.Length, pChangedTextSpanInfo);
      OracleSVCDbg.ThrowIf(!(iRetVal == (int) OracleEXTCom.S_OK));
      Marshal.FreeCoTaskMem(p);
    }

    public void SelectAll()
    {
      int iLastLineNo;
      int iLastLineLastColNo;
      GetLastLineInfo(out iLastLineNo, out iLastLineLastColNo);
      // Selects from the start of the buffer to the end of its last line, using GetLastLineInfo
      // for the end point.
      m_vTextView.SetSelection(0, 0, iLastLineNo, iLastLineLastColNo);
    }
    
    /// <summary>
    /// Returns one zero-based line, read up to the length GetLengthOfLine reports, or the empty
    /// string when no buffer exists.
    /// </summary>
    public string GetTextFromLine(int lineIndex)
    {
      string lineText = string.Empty;
      if (m_vTextLines != null)
      {
        int lastColNo;
        m_vTextLines.GetLengthOfLine(lineIndex, out lastColNo);
        m_vTextLines.GetLineText(lineIndex, 0, lineIndex, lastColNo, out lineText);
      }
      return lineText;
    }

    /// <summary>
    /// The count is the length of whatever text the buffer returns for the span, and zero while no
    /// buffer exists.
    /// </summary>
    public int GetNumberofCharsInSelection(int startColumn, int startLine, int endColumn, int endLine)
    {
      string lineText = string.Empty;
      if (m_vTextLines != null)
      {
        m_vTextLines.GetLineText(startLine, startColumn, endLine, endColumn, out lineText);
      }
      return lineText.Length;
    }

    public int GetNumberofLinesInEditor()
    {
      int lineNumber;
      int lastColNumber;
      GetLastLineInfo(out lineNumber, out lastColNumber);
      // Turns the zero-based last line index into a count: a last index of 2 gives 3 lines. With
      // no buffer GetLastLineInfo yields 0, so this returns 1.
      lineNumber++;
      return lineNumber;
    }
    
    public int GetLineLength(int lineIndex)
    {
      int lineLength = 0;
      if (m_vTextLines != null)
      {
        m_vTextLines.GetLengthOfLine(lineIndex, out lineLength);
      }
      return lineLength;
    }

    /// <summary>
    /// The view fills a single span, which is unpacked here into column-then-line order rather than
    /// the TextSpan's line-then-index order.
    /// </summary>
    public void GetSelectionColumnAndLineInfo(out int startColumn, out int startLine, out int endColumn, out int endLine)
    {
      TextSpan[] textSpan = new TextSpan[1];
      m_vTextView.GetSelectionSpan(textSpan);
      startColumn = textSpan[0].iStartIndex;
      startLine = textSpan[0].iStartLine;
      endColumn = textSpan[0].iEndIndex;
      endLine = textSpan[0].iEndLine;
    }

    /// <summary>
    /// Both outputs stay zero without a buffer. The second value from GetLastLineIndex is dropped
    /// and replaced by the length of the last line, which then serves as its end column.
    /// </summary>
    internal void GetLastLineInfo(out int iLastLineNo, out int iLastLineLastColNo)
    {
      iLastLineNo = 0;
      iLastLineLastColNo = 0;
      if (m_vTextLines != null)
      {
        int dummy;
        m_vTextLines.GetLastLineIndex(out iLastLineNo, out dummy);
        m_vTextLines.GetLengthOfLine(iLastLineNo, out iLastLineLastColNo);
      }
    }

    private void CreateCodeWindow(IntPtr parentHandle, out IVsCodeWindow codeWindow, OracleUIVQueryDoc queryDoc)
    {
        // The local registry obtained here creates the code window and text buffer in process
        // through CreateObject.
        ILocalRegistry localRegistry = this.QueryService<ILocalRegistry>(typeof(SLocalRegistry));

        m_queryDoc = queryDoc;

        // create the vs code window 
        Guid clsidCodeWindow = typeof(VsCodeWindowClass).GUID; // vsConstants::CLSID_CodeWindow - defined in vsshell.idl
        codeWindow =
          CreateObject(localRegistry, clsidCodeWindow, typeof(IVsCodeWindow).GUID) as IVsCodeWindow;


        // View settings: selection and widget margins shown, smart indent, no virtual space,
        // drag-and-drop moves text, and whitespace hidden.
        INITVIEW[] initView = new INITVIEW[1];
        initView[0].fSelectionMargin = (uint) 1;
        initView[0].IndentStyle = vsIndentStyle.vsIndentStyleSmart;
        initView[0].fWidgetMargin = (uint) 1;
        initView[0].fVirtualSpace = (uint) 0;
        initView[0].fDragDropMove = (uint) 1;
        initView[0].fVisibleWhitespace = (uint)0;

        IVsCodeWindowEx codeWindowEx = codeWindow as IVsCodeWindowEx;
        // The behavior flags turn off the navigation dropdown bar and the splitter; any failing
        // HRESULT is raised as an exception.
        int hr = codeWindowEx.Initialize((uint)_codewindowbehaviorflags.CWB_DISABLEDROPDOWNBAR |
                                              (uint)_codewindowbehaviorflags.CWB_DISABLESPLITTER,
                                          VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter, null,
                                          null, 9347u, // view initialization flags
                                          initView);

        if (hr != (int)OracleEXTCom.S_OK)
        {
            Marshal.ThrowExceptionForHR(hr);
        }
        // create vstextbuffer for the code window
        Guid clsidVsTextBuffer = typeof(VsTextBufferClass).GUID;
        IVsTextBuffer vsTextBuffer =
          CreateObject(localRegistry, clsidVsTextBuffer, typeof(IVsTextBuffer).GUID) as IVsTextBuffer;
        // initialize the text buffer
        vsTextBuffer.InitializeContent(string.Empty, 0);

        // Associates the buffer with the language service whose GUID is guidPLSQLLanguageService.
        Guid clsidSqlLanguageService = new Guid(OracleRESSat.guidPLSQLLanguageService.ToString());
        hr = vsTextBuffer.SetLanguageServiceID(ref clsidSqlLanguageService);
        // set buffer in code window
        m_vTextLines = vsTextBuffer as IVsTextLines;
        hr = codeWindow.SetBuffer(m_vTextLines);
        if (hr != (int)OracleEXTCom.S_OK)
        {
            Marshal.ThrowExceptionForHR(hr);
        }

        // set user data on text buffer
        IVsUserData iVsUserData = (IVsUserData)m_vTextLines;
        Guid guidIdUserData = OracleVSGCodeDocDataBase.guidIdUserData;
        // Three values are attached to the buffer: the document id under guidIdUserData, the
        // document path under the IVsUserData interface GUID, and true under s_guidQWUserData.
        hr = iVsUserData.SetData(ref guidIdUserData, queryDoc.UILDocData.Id);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

        guidIdUserData = typeof(IVsUserData).GUID;
        hr = iVsUserData.SetData(ref guidIdUserData, queryDoc.UILDocData.VSGDocData.Path);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

        guidIdUserData = OracleUIVQueryEditor.s_guidQWUserData;
        hr = iVsUserData.SetData(ref guidIdUserData, true);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

        // We only support one primary view at a time for the moment, so just create a pane and use the primary view        
        // set the site for the code window IVsWindowPane
        IVsWindowPane windowPane = codeWindow as IVsWindowPane;
        // The pane is sited with the same service provider before its window is created under the
        // parent handle.
        hr = windowPane.SetSite(m_serviceProvider);

        // create the code window pane window
        hr = windowPane.CreatePaneWindow(parentHandle,
                                         0, // x
                                         0, // y
                                         200, //cx
                                         200, //cy
                                         out m_codeWinPaneHwnd);
        // The 200 by 200 pane size is only an initial value; the Area setter later positions and
        // sizes the pane.
        if (hr != (int)OracleEXTCom.S_OK)
        {
            Marshal.ThrowExceptionForHR(hr);
        }

        //Set the user context
        SetUserContext();

        // set up ivstextlinesevent handler
        IConnectionPointContainer pTLCPC = m_vTextLines as IConnectionPointContainer;
        if (pTLCPC != null)
        {
            IConnectionPoint pTLCP;
            Guid iiidTLE = typeof(IVsTextLinesEvents).GUID;
            pTLCPC.FindConnectionPoint(ref iiidTLE, out pTLCP);
            if (pTLCP != null)
            {
                // Registers this object for buffer line events. If the buffer offers no container
                // or connection point, nothing is registered and the cookie stays zero.
                pTLCP.Advise(this, out m_vTextLinesEventsCookie);
            }
        }
    }

    private void SetUserContext()
    {
        int hr = 0;
        object objUserContext = null;
        // Gets the frame's user context and subscribes this object to its update callbacks, which
        // arrive in UpdateUserContext.
        hr = m_queryDoc.VSGDocView.VsWinFrame.GetProperty((int)(__VSFPROPID.VSFPROPID_UserContext), out objUserContext);
        OracleSVCDbg.Assert((hr == (int)OracleEXTCom.S_OK));

        m_winFrameUserContext = (IVsUserContext)objUserContext;

        hr = m_winFrameUserContext.AdviseUpdate(this, out m_userContextCookie);
    }

    /// <summary>
    /// Creates a COM object in process through the local registry and throws on a failing HRESULT.
    /// The wrapper from GetObjectForIUnknown holds its own reference, so the raw pointer's
    /// reference from CreateInstance is released in the finally block.
    /// </summary>
    private object CreateObject(ILocalRegistry localRegistry, Guid clsid, Guid iid)
    {
      object objMade;
      IntPtr ppunk = IntPtr.Zero;
      // create object from local registry
      int hr = localRegistry.CreateInstance(clsid,
                                            null, // aggregated outer (controlling) iUnknown
                                            ref iid,
                                            (uint)CLSCTX.CLSCTX_INPROC_SERVER,
                                            out ppunk);
      if (hr != (int)OracleEXTCom.S_OK)
      {
        Marshal.ThrowExceptionForHR(hr);
      }
      try
      {
        objMade = Marshal.GetObjectForIUnknown(ppunk);
      }
      finally
      {
        if (ppunk != IntPtr.Zero)
        {
          Marshal.Release(ppunk);
        }
      }
      // if the object implements IObjectWithSite, set our site on it
      IObjectWithSite objWithSite = objMade as IObjectWithSite;
      // Only objects that support IObjectWithSite are sited, and only once a service provider is
      // set.
      if ((objWithSite != null) && (m_serviceProvider != null))
      {
        objWithSite.SetSite(m_serviceProvider);
      }
      return objMade;
    }

    public void SetFocus()
    {
        // Marks the frame's user context dirty before giving the pane keyboard focus through
        // Win32.
        m_winFrameUserContext.SetDirty(Convert.ToInt32(true));
        OracleEXTWin32.SetFocus(m_codeWinPaneHwnd);
    }

    internal void Init(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider, UserControl parent, OracleUIVQueryDoc queryDoc)
    {
        m_serviceProvider = serviceProvider;

        // Order matters: the service provider must be stored before CreateCodeWindow queries it,
        // and the primary view exists only after the code window is built.
        CreateCodeWindow(parent.Handle, out m_codeWindow, queryDoc);

        // get the main text view
        int hr = m_codeWindow.GetPrimaryView(out m_vTextView);
        if (hr != (int)OracleEXTCom.S_OK)
        {
            Marshal.ThrowExceptionForHR(hr);
        }


        m_commandHwnd = m_vTextView.GetWindowHandle();

        // Subclasses the text view window so this NativeWindow receives its messages;
        // DestroyHandle only releases that subclass.
        AssignHandle(m_commandHwnd);

        OracleVSGCmdTarget objCmdTarget = queryDoc.CmdTarget;

        // chain on command filters
        if (m_vTextView != null)
        {
            // Without a document command target, Init returns here and no command filter is
            // chained.
            if (objCmdTarget == null) return;

            IOleCommandTarget pNextCommandTarget = null;
            hr = m_vTextView.AddCommandFilter((IOleCommandTarget)objCmdTarget, out pNextCommandTarget);

            if (OracleEXTCom.FAILED(hr))
            {
                OracleSVCDbg.Assert(false, "textView.AddCommandFilter failed with hr {0}", hr);
                return;
            }

            // AddCommandFilter returns the next target in the chain, which is stored on the
            // document's command target.
            objCmdTarget.NextCmdTarget = pNextCommandTarget;
        }
    }

    /// <summary>
    /// The service GUID comes from serviceType and the interface GUID from the type argument. A
    /// failing HRESULT throws, and the raw pointer is released once it has been wrapped.
    /// </summary>
    internal InterfaceType QueryService<InterfaceType>(Type serviceType) where InterfaceType : class
    {
      Guid guidService = serviceType.GUID;
      Guid guidType = typeof(InterfaceType).GUID;
      IntPtr ppvObject = IntPtr.Zero;
      InterfaceType service = default(InterfaceType);
      int hr = m_serviceProvider.QueryService(ref guidService, ref guidType, out ppvObject);
      if (hr != (int)OracleEXTCom.S_OK)
      {
        Marshal.ThrowExceptionForHR(hr);
      }
      try
      {
        service = (InterfaceType)Marshal.GetObjectForIUnknown(ppvObject);
      }
      finally
      {
        if (ppvObject != IntPtr.Zero)
        {
          Marshal.Release(ppvObject);
        }
      }
      return service;
    }

    //Query Handling
    public void SetSelection(int startIndex, int startLine, int endIndex, int endLine)
    {
       // Callers pass column then line, and the order is rearranged into the view's
       // line-then-column form.
       m_vTextView.SetSelection(startLine, startIndex, endLine, endIndex);
    }

    public override void DestroyHandle()
    {
      // Only detaches this NativeWindow from the view window; the window itself belongs to the
      // code window, which Dispose closes.
      ReleaseHandle();
    }

    #region IDispose implementation
    /// <summary>
    /// First unadvises the buffer line events when a cookie exists. Then, if the code window is
    /// still open, it unsubscribes from the user context, removes the document's command filter,
    /// and closes and clears the code window.
    /// </summary>
    public void Dispose()
    {
      // release IVsTextLinesEvents handler
      if (m_vTextLinesEventsCookie != 0)
      {
        IConnectionPointContainer pTLCPC = m_vTextLines as IConnectionPointContainer;
        if (pTLCPC != null)
        {
          IConnectionPoint pTLCP;
          Guid iiidTLE = typeof(IVsTextLinesEvents).GUID;
          pTLCPC.FindConnectionPoint(ref iiidTLE, out pTLCP);
          if (pTLCP != null)
          {
            pTLCP.Unadvise(m_vTextLinesEventsCookie);
          }
        }
      }
      if (m_codeWindow != null)
      {
        m_winFrameUserContext.UnadviseUpdate(m_userContextCookie);
        m_vTextView.RemoveCommandFilter((IOleCommandTarget)m_queryDoc.CmdTarget);
        m_codeWindow.Close(); // free code window
        m_codeWindow = null;
      }
    }
    #endregion

    #region IVsTextLinesEvents implementation
    void IVsTextLinesEvents.OnChangeLineAttributes(int iFirstLine, int iLastLine)
    {
      // The handler is copied to a local before the null check, so an unsubscribe between check
      // and call cannot leave a null delegate.
      EventHandler<OracleTextLinesChangeLineAttributesArgs> e = TextLinesLineAttributesChanged;
      if (e != null)
      {
        e(this, new OracleTextLinesChangeLineAttributesArgs(iFirstLine, iLastLine));
      }
    }

    void IVsTextLinesEvents.OnChangeLineText(TextLineChange[] pTextLineChange, int fLast)
    {
      EventHandler<OracleTextLinesChangeLineTextArgs> e = TextLinesLineTextChanged;
      if (e != null)
      {
        e(this, new OracleTextLinesChangeLineTextArgs(pTextLineChange, fLast));
      }
    }
    #endregion

    #region IVsUserContextUpdate implementation
    /// <summary>
    /// Clears the last active user context held by the language service, then reads the word around
    /// the caret. When that word is empty, it returns S_OK and leaves the context unchanged.
    /// </summary>
    int IVsUserContextUpdate.UpdateUserContext(IVsUserContext context, uint dwCookie)
    {
        if (OracleMLSLanguageService.m_objLastActiveUserContext != null)
        {
            OracleMLSLanguageService.m_objLastActiveUserContext.RemoveAllSubcontext();
            OracleMLSLanguageService.m_objLastActiveUserContext.RemoveAttribute(null, null);
        }
        // Get Current Line
        int iCursorLine;
        int hr = (int)OracleEXTCom.S_OK;
        int iCursorIndex = 0;
        TextSpan[] ts = new TextSpan[1];
        string strCurrentLineText = string.Empty;

        m_vTextView.GetCaretPos(out iCursorLine, out iCursorIndex);


        // Get Keyword text positions
        m_vTextView.GetWordExtent(iCursorLine,
                                  iCursorIndex,
                                  (uint)WORDEXTFLAGS.WORDEXT_CURRENT,
                                  ts);

        //Get Keyword text
       m_vTextLines.GetLineText(ts[0].iStartLine, ts[0].iStartIndex, ts[0].iEndLine, ts[0].iEndIndex, out strCurrentLineText);
       string keywordFromFilterOrDictionary = string.Empty;
        if (!string.IsNullOrEmpty(strCurrentLineText))
        {
            // The F1 keyword is derived from the caret word by OracleMLSUtils.GetF1Keyword and may
            // come back empty.
            keywordFromFilterOrDictionary = OracleMLSUtils.GetF1Keyword(strCurrentLineText);
        }
        else
        {
            return hr;
        }

        string F1ContextKeyword = "Oracle.ODT.VSDevTools.Oracle_Query_Window";
        // The context is reset before the fixed query window keyword and, when present, the
        // word-derived keyword are both added as F1 lookup attributes.
        context.RemoveAllSubcontext();
        context.RemoveAttribute(null, null);
        context.RemoveSubcontext(dwCookie);
        context.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", F1ContextKeyword);
        if (!string.IsNullOrEmpty(keywordFromFilterOrDictionary))
        {
            context.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", keywordFromFilterOrDictionary);
        }
        return hr;


    }
    #endregion //IVsUserContextUpdate
} // OracleUIVQueryEditorCtrlNative

/// <summary>
/// Carries the buffer's raw line change array and its fLast flag unchanged to
/// TextLinesLineTextChanged handlers.
/// </summary>
internal class OracleTextLinesChangeLineTextArgs : EventArgs {
  public TextLineChange[] m_pTextLineChange;
  public int m_vLast;
  public OracleTextLinesChangeLineTextArgs(TextLineChange[] pTextLineChange, int fLast) {
    m_pTextLineChange = pTextLineChange;
    m_vLast = fLast;
  }
} // OracleTextLinesChangeLineTextArgs

/// <summary>
/// Carries the first and last line whose attributes changed, as passed to OnChangeLineAttributes.
/// </summary>
internal class OracleTextLinesChangeLineAttributesArgs : EventArgs {
    public int m_vFirstLine;
    public int m_vLastLine;
    public OracleTextLinesChangeLineAttributesArgs(int iFirstLine, int iLastLine) {
    m_vFirstLine = iFirstLine;
    m_vLastLine = iLastLine;
    }
} // OracleTextLinesChangeLineAttributesArgs
} //namespace
