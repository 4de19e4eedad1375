/*
 * Hosts a Visual Studio code editor inside a WinForms control. On load, or on first use of
 * BufferTextString, it creates a text buffer and a code window, places the editor pane as a child
 * window of the control and keeps it sized to the control. View and buffer COM notifications
 * arrive through connection points and are re-raised as .NET events. Commands reach the control as
 * a filter in the view's command chain, which delegates to m_vCommandTarget. Text assigned through
 * BufferTextString is lexed into a token index of linked occurrence chains, which the margin
 * methods walk to find line spans that drive selection, caret placement and diff markers; Dispose
 * unadvises the sinks and closes the pane.
 */
namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using OLEInterop = Microsoft.VisualStudio.OLE.Interop;
    using VSInterop9 = Microsoft.VisualStudio.Shell.Interop;
    using VSInterop10 = Microsoft.VisualStudio.TextManager.Interop;
    using Oracle.VsDevTools.DDEX_Interface;
    using Oracle.VsDevTools.SchemaCompare.UI;
    using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;
    #endregion

    /// <summary>
    /// A Windows Form composing a VS Code Window
    /// </summary>
    public class OracleUIVScCodeWindowEditor : UserControl, OLEInterop.IOleCommandTarget, VSInterop10.IVsTextViewEvents, VSInterop10.IVsTextLinesEvents
    {
        /// <summary>
        /// Initializes a new instance of the OracleUIVScCodeWindowEditor class
        /// </summary>
        public OracleUIVScCodeWindowEditor()
        {
            // The designer setup runs first. InitializeComponentCustom then creates the command
            // target and the two token dictionaries, which CreateTokensForFasterSearch and the
            // margin lookups need, so both calls must finish before any text is set.
            InitializeComponent();
            InitializeComponentCustom();
        }

        private void CreateTokensForFasterSearch()
        {
            // Both tables are cleared first, so ids restart at zero and no chain can point into
            // nodes left from earlier text.
            m_AllTokensInCodeWindow.Clear();
            m_TokenIndexTable.Clear();

            if(!string.IsNullOrEmpty(BufferTextString))
            {
                // Lines are read without upper-casing. Zero-length lines are absent from the map,
                // but the keys are the real editor line indexes, so each token keeps its true line
                // number.
                Dictionary<int, string> allLines = GetAllLinesInEditor(false);
                List<LexerToken> lextokenList;
                TokenNodeInfo node, pNode;
                string content = null;
                // Starts at -1 so the first token gets id 0. Ids grow in text order, which makes
                // each chain non-decreasing by line, as the margin lookups assume.
                int counter = -1;
                foreach(int lineNo in allLines.Keys)
                {
                    lextokenList = LexerToken.parse(allLines[lineNo]);
                    foreach(LexerToken lexToken in lextokenList)
                    {
                        // Double-quoted identifiers are stored without their quotes and with their
                        // case kept, while every other token is upper-cased, so every lookup must
                        // use the same normal form.
                        if(lexToken.type == Token.DQUOTED_STRING)
                        {
                            content = lexToken.content.Trim(s_strDoubleQuotesCharArray);
                        }
                        else
                        {
                            content = lexToken.content.ToUpper();
                        }
                        node = new TokenNodeInfo(content, lineNo);
                        ++counter;
                        m_AllTokensInCodeWindow[counter] = node;
                        // A repeat of a known content walks its chain to the tail and appends the
                        // new id there; the walk is linear in the number of earlier occurrences.
                        if(m_TokenIndexTable.ContainsKey(content))
                        {
                            pNode = m_AllTokensInCodeWindow[m_TokenIndexTable[content]];
                            while(pNode.NextNodeId != -1)
                            {
                                pNode = m_AllTokensInCodeWindow[pNode.NextNodeId];
                            }
                            pNode.NextNodeId = counter;
                        }
                        else
                        {
                            // First occurrence, so this id becomes the head of the chain for that
                            // content.
                            m_TokenIndexTable[content] = counter;
                        }
                    }
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Tears down in reverse order of creation: unadvises the two event sinks with the cookies
        /// saved at creation, releases the subclassed view handle, closes the editor pane, then
        /// drops the COM references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A zero cookie means Advise never ran, for example when the window was never created,
            // so there is nothing to unadvise.
            if(m_vTextLinesEventsCookie != 0)
            {
                OLEInterop.IConnectionPointContainer connectionPointContainer = m_vTextLines as OLEInterop.IConnectionPointContainer;
                if(connectionPointContainer != null)
                {
                    OLEInterop.IConnectionPoint connectionPoint;
                    Guid id = typeof(VSInterop10.IVsTextLinesEvents).GUID;
                    connectionPointContainer.FindConnectionPoint(ref id, out connectionPoint);
                    if(connectionPoint != null)
                        connectionPoint.Unadvise(m_vTextLinesEventsCookie);
                }
            }

            if(m_vTextViewEventsCookie != 0)
            {
                OLEInterop.IConnectionPointContainer connectionPointContainer = m_vTextView as OLEInterop.IConnectionPointContainer;
                if(connectionPointContainer != null)
                {
                    OLEInterop.IConnectionPoint connectionPoint;
                    Guid id = typeof(VSInterop10.IVsTextViewEvents).GUID;
                    connectionPointContainer.FindConnectionPoint(ref id, out connectionPoint);
                    if(connectionPoint != null)
                        connectionPoint.Unadvise(m_vTextViewEventsCookie);
                }
            }

            // Releasing the handle detaches the accelerator-forwarding NativeWindow from the
            // view's window before the pane that owns that window is closed.
            if(m_vNativeWindow != null)
            {
                m_vNativeWindow.ReleaseHandle();
                m_vNativeWindow = null;
            }

            if(m_vCodeWindow != null)
            {
                VSInterop9.IVsWindowPane windowPane = m_vCodeWindow as VSInterop9.IVsWindowPane;
                if(windowPane != null)
                {
                    // ClosePane destroys the editor window that CreatePaneWindow placed inside
                    // this control.
                    windowPane.ClosePane();
                }
                m_vCodeWindow = null;
            }

            if(m_vTextBuffer != null)
                m_vTextBuffer = null;
            m_vTextLines = null;

            if(disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable Members

        #region Component Designer generated code

        /// <summary>
        /// Hooks SizeChanged so the hosted editor window follows the control's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.SizeChanged += new EventHandler(ProcessSizeChanged);
        }

        #endregion Component Designer generated code


        #region public event members

        /// <summary>
        /// Raised from OnChangeCaretLine with the view and the new and old caret lines.
        /// </summary>
        public event EventHandler<OracleScTextViewChangeCaretLineArgs> TextViewCaretLineChanged;

        /// <summary>
        /// Raised from OnChangeScrollInfo, passing the bar, range, visible units and first visible
        /// unit unchanged. ScrollTextView applies such a position to this view.
        /// </summary>
        public event EventHandler<OracleScTextViewChangeScrollInfoArgs> TextViewScrollInfoChanged;

        /// <summary>
        /// Raised with true when the view gains focus and with false when it loses focus.
        /// </summary>
        public event EventHandler<OracleScTextViewFocusArgs> TextViewFocusChanged;

        /// <summary>
        /// Raised when the view reports a buffer through OnSetBuffer.
        /// </summary>
        public event EventHandler<OracleScTextViewSetBufferArgs> TextViewBufferChanged;

        /// <summary>
        /// Raised when the buffer reports changed attributes for a range of lines, given as first
        /// and last line.
        /// </summary>
        public event EventHandler<OracleScTextLinesChangeLineAttributesArgs> TextLinesLineAttributesChanged;

        /// <summary>
        /// Raised for each OnChangeLineText notification, with the change records and the
        /// last-change flag.
        /// </summary>
        public event EventHandler<OracleScTextLinesChangeLineTextArgs> TextLinesLineTextChanged;

        #endregion public event members

       #region internals

       /// <summary>
       /// True after the mouse-button-down message seen in PreProcessMessage, and false again after
       /// the mouse-leave message; no keyboard message changes it.
       /// </summary>
       internal bool HasMouseOrKeyDownOccurred
       {
           get { return m_keyDownOnQuerywindowOccurred; }
       }

       #endregion

        #region public properties

        // BufferTextString property
        private string m_oldBufferString = string.Empty;
        public string BufferTextString
        {
            get
            {
                // Creates the editor window on first access in either direction, so the property
                // works before OnLoad has run.
                if(m_vCodeWindow == null)
                {
                    CreateCompareEditorWindow();
                }
                // The buffer is read only while the cache is null. After the first read or
                // assignment the cached string is returned, so later edits made through
                // EditorText, ReplaceText or typing do not show here.
                if(m_vBufferTextString == null)
                {
                    int iLastLineIdx, iLastColumnIdx;
                    m_vTextLines.GetLastLineIndex(out iLastLineIdx, out iLastColumnIdx);
                    m_vTextLines.GetLineText(0, 0, iLastLineIdx, iLastColumnIdx, out m_vBufferTextString);
                }
                return m_vBufferTextString;
            }
            set
            {
                if(m_vCodeWindow == null)
                {
                    CreateCompareEditorWindow();
                }
                // Any selection is cleared even when the new value turns out to equal the previous
                // one.
                m_vTextView.ClearSelection(1);
                // Compares with the last value passed in, not with the buffer, so assigning the
                // same string twice skips both the replace and the token rebuild.
                if(string.Equals(value, m_oldBufferString))
                    return;
                string strValue = string.Empty;
                if(value != null)
                {
                    strValue = value;
                }
                IntPtr pData = IntPtr.Zero;
                try
                {
                    // ReplaceLines takes a native pointer plus a character count, so the string is
                    // copied to COM task memory and freed in the finally block, even when the
                    // replace throws.
                    pData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemAuto(strValue);
                    int iLastLineIdx, iLastColumnIdx;
                    // The two out values come back as last line, then last column, and are passed
                    // to ReplaceLines in that order, so the whole existing text is replaced.
                    m_vTextLines.GetLastLineIndex(out iLastColumnIdx, out iLastLineIdx);
                    // The read-only state flag is cleared for the replace and set again
                    // afterwards, so text can be loaded into a pane that users cannot edit.
                    if(ReadOnly)
                    {
                        ReadOnly = false;
                        m_vTextLines.ReplaceLines(0, 0, iLastColumnIdx, iLastLineIdx, pData, strValue.Length, null);
                        ReadOnly = true;
                    }
                    else
                    {
                        m_vTextLines.ReplaceLines(0, 0, iLastColumnIdx, iLastLineIdx, pData, strValue.Length, null);
                    }
                }
                finally
                {
                    if(pData != IntPtr.Zero)
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pData);
                }
                // The cache holds the non-null string, so a null value reads back as empty, while
                // m_oldBufferString keeps the value as it was passed.
                m_vBufferTextString = strValue;
                // The token index is rebuilt only here, so the margin lookups reflect the text of
                // the last assignment to this property.
                CreateTokensForFasterSearch();
                m_vTextView.SetCaretPos(0, 0);
                m_oldBufferString = value;
            }
        }

        // ReadOnly property
        public bool ReadOnly
        {
            get
            {
                return m_vReadOnly;
            }
            set
            {
                // Only a real change touches the buffer. Before the buffer exists the value is
                // just stored, and CreateCompareEditorWindow later applies it to both the buffer
                // state flags and the view init flags.
                if(m_vReadOnly != value)
                {
                    m_vReadOnly = value;

                    if(m_vTextBuffer != null)
                    {
                        int iResult;
                        uint dwFlags;

                        iResult = m_vTextBuffer.GetStateFlags(out dwFlags);
                        OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

                        // Sets or clears only the read-only bit and keeps the other bits read back
                        // from the buffer. For example, flags 0x4 become 0x5 when read-only is
                        // turned on, and 0x4 again when it is turned off.
                        dwFlags = m_vReadOnly ?
                            dwFlags | s_vReadOnlyBufferStateFlag :
                            dwFlags & ~s_vReadOnlyBufferStateFlag;

                        iResult = m_vTextBuffer.SetStateFlags(dwFlags);
                        OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);
                    }
                }
            }
        }

        // ActiveLanguageService property
        protected Guid m_vActiveLanguageService = OracleRESSat.guidPLSQLLanguageService;
        public Guid ActiveLanguageService
        {
            get
            {
                return m_vActiveLanguageService;
            }
            set
            {
                // A changed GUID is pushed to an existing buffer at once. Buffer creation itself
                // sets guidPLSQLLanguageService, the same default this field starts with.
                if(m_vActiveLanguageService != value)
                {
                    m_vActiveLanguageService = value;

                    if(m_vTextBuffer != null)
                    {
                        int iResult = m_vTextBuffer.SetLanguageServiceID(ref m_vActiveLanguageService);
                        OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);
                    }
                }
            }
        }

        // DocumentID property
        protected string m_vDocumentID = string.Empty;
        public string DocumentID
        {
            get
            {
                return m_vDocumentID;
            }
            set
            {
                // Null is turned into empty, so neither the comparison nor the stored user-data
                // value is ever null.
                if(value == null)
                    value = string.Empty;

                if(m_vDocumentID != value)
                {
                    m_vDocumentID = value;

                    // The cast yields null while no buffer exists. The id is then only stored, and
                    // it is written to the buffer's user data when the window is created.
                    VSInterop10.IVsUserData userData = (VSInterop10.IVsUserData)m_vTextBuffer;
                    if(userData != null)
                    {
                        Guid guidIdUserData = OracleVSGCodeDocDataBase.guidIdUserData;
                        int iResult = userData.SetData(ref guidIdUserData, m_vDocumentID);
                        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(iResult));
                    }
                }
            }
        }

        // Active Marker Collection property
        protected List<VSInterop10.IVsTextLineMarker> m_vCurrentMarkers = new List<VSInterop10.IVsTextLineMarker>();

        #endregion

        #region package properties

        internal bool IsTextSelected
        {
            get
            {
                // reading the editor text refreshes the selection state
                string editorText = EditorText;
                // This value is current only because the read above just ran; the field is not
                // updated by selection events.
                return m_isTextSelected;
            }
        }

        internal int SelectionStartIndex { get; set; }
        
        /// <summary>
        /// Returns the selected text, or the whole buffer when the selection is empty, and records
        /// in m_isTextSelected which case applied.
        /// </summary>
        internal string EditorText
        {
            get
            {
                string s; m_vTextView.GetSelectedText(out s);
                m_isTextSelected = true;
                // An empty selection falls back to the full text, up to the end of the last line.
                // With no text lines the empty string is returned and the flag stays false.
                if(s == string.Empty)
                {
                    m_isTextSelected = false;
                    if(m_vTextLines != null)
                    {
                        int lineindex, lineLength, iLastColumnIdx;
                        m_vTextLines.GetLastLineIndex(out lineindex, out iLastColumnIdx);
                        m_vTextLines.GetLengthOfLine(lineindex, out lineLength);
                        m_vTextLines.GetLineText(0, 0, lineindex, lineLength, out s);
                    }
                }
                return s;
            }
            // Replaces the whole buffer with the value through ReloadLines, using a native Unicode
            // copy and a character count. Unlike BufferTextString, it does not touch the read-only
            // flag, the cache or the token index.
            set
            {
                int iLastLineNo, iLastLineLastColNo;
                // The end position is the last line and its length, so the span covers all
                // existing text.
                GetLastLineInfo(out iLastLineNo, out iLastLineLastColNo);
                IntPtr newText = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(value);
                int oldTextLength = value.Length;
                VSInterop10.TextSpan[] modifiedSpan = null;
                int hr = m_vTextLines.ReloadLines(0, 0, iLastLineNo, iLastLineLastColNo, newText, oldTextLength, modifiedSpan);
                OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(newText);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Selects from the buffer start to the end of the last line. With no text lines
        /// GetLastLineInfo gives 0,0, so the selection is empty.
        /// </summary>
        internal void SelectAll()
        {
            int lastLine, lastLineIndex;
            GetLastLineInfo(out lastLine, out lastLineIndex);
            m_vTextView.SetSelection(0, 0, lastLine, lastLineIndex);
        }

        /// <summary>
        /// Returns one line's text, or empty when no buffer exists.
        /// </summary>
        internal string GetTextFromLine(int lineIndex)
        {
            string value = string.Empty;
            if(m_vTextLines != null)
            {
                int lineLength;
                m_vTextLines.GetLengthOfLine(lineIndex, out lineLength);
                m_vTextLines.GetLineText(lineIndex, 0, lineIndex, lineLength, out value);
            }
            return value;
        }


        /// <summary>
        /// Returns the text inside the margin's span, passing its start line and column and its end
        /// line and column straight to GetLineText.
        /// </summary>
        internal string GetMultipleLinesText(ScCWTextMargin textMargin)
        {
            string lineValue = string.Empty;
            if(m_vTextLines != null)
            {
                m_vTextLines.GetLineText(textMargin.StartLineNo, textMargin.StartColumnNo, textMargin.EndLineNo, textMargin.EndColumnNo, out lineValue);
            }
            return lineValue;
        }

        /// <summary>
        /// Arguments come column first, unlike the line-first order of GetLineText. The result is
        /// the length of the text between the two positions, and zero when no buffer exists.
        /// </summary>
        internal int GetNumberofCharsInSelection(int startColumn, int startLine, int endColumn, int endLine)
        {
            string lineValue = string.Empty;
            if(m_vTextLines != null)
            {
                m_vTextLines.GetLineText(startLine, startColumn, endLine, endColumn, out lineValue);
            }
            return lineValue.Length;
        }

        /// <summary>
        /// Turns the zero-based last line index into a count. A last index of 4 gives 5 lines, and
        /// a missing buffer gives 1.
        /// </summary>
        internal int GetNumberofLinesInEditor()
        {
            int iLastLineNo, iLastLineLastColNo;
            GetLastLineInfo(out iLastLineNo, out iLastLineLastColNo);
            iLastLineNo += 1;
            return iLastLineNo;
        }

        internal int GetLineLength(int lineIndex)
        {
            int lineLength = 0;
            // Negative indexes, such as the -1 left by a margin lookup that found nothing, give 0
            // instead of reaching the buffer.
            if(m_vTextLines != null && lineIndex > -1)
            {
                m_vTextLines.GetLengthOfLine(lineIndex, out lineLength);
            }
            return lineLength;
        }

        /// <summary>
        /// The second output is the length of the last line from GetLengthOfLine, not the column
        /// from GetLastLineIndex. Both outputs are 0 when no buffer exists.
        /// </summary>
        internal void GetLastLineInfo(out int iLastLineNo, out int iLastLineLastColNo)
        {
            iLastLineNo = 0;
            iLastLineLastColNo = 0;
            if(m_vTextLines != null)
            {
                int iLastColumnIdx;
                m_vTextLines.GetLastLineIndex(out iLastLineNo, out iLastColumnIdx);
                m_vTextLines.GetLengthOfLine(iLastLineNo, out iLastLineLastColNo);
            }
        }

        /// <summary>
        /// Copies the view's current selection span into four outputs, with the column before the
        /// line for each end.
        /// </summary>
        internal void GetSelectionColumnAndLineInfo(out int startColumn, out int startLine, out int endColumn, out int endLine)
        {
            VSInterop10.TextSpan[] spanOut = new VSInterop10.TextSpan[1];
            m_vTextView.GetSelectionSpan(spanOut);
            startColumn = spanOut[0].iStartIndex;
            startLine = spanOut[0].iStartLine;
            endColumn = spanOut[0].iEndIndex;
            endLine = spanOut[0].iEndLine;
        }

        /// <summary>
        /// Despite its name, this only scrolls the span into view and moves the caret to the span's
        /// start; it does not select the text.
        /// </summary>
        internal void SetSelection(int startLine, int startIndex, int endLine, int endIndex)
        {
            VSInterop10.TextSpan textSpan = new VSInterop10.TextSpan();
            textSpan.iStartLine = startLine;
            textSpan.iEndLine = endLine;
            textSpan.iStartIndex = startIndex;
            textSpan.iEndIndex = endIndex;
                

            m_vTextView.EnsureSpanVisible(textSpan);
            m_vTextView.SetCaretPos(startLine, startIndex);
        }

        /// <summary>
        /// Replaces the text between the two positions with newtext through ReloadLines; arguments
        /// come column first, then line. Does nothing when no buffer exists.
        /// </summary>
        internal void ReplaceText(int startIndex, int startLine, int endIndex, int endLine, string newtext)
        {
            if(m_vTextLines == null)
                return;
            IntPtr pData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(newtext);
            
            VSInterop10.TextSpan[] modifiedSpan = null;

            int hr = m_vTextLines.ReloadLines(startLine, startIndex, endLine, endIndex , pData, newtext.Length, modifiedSpan);
            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pData);
        }
        #endregion

        #region overrides
        protected void InitializeComponentCustom()
        {
            m_vCommandTarget = new OracleVSGCmdTarget();
            m_AllTokensInCodeWindow = new Dictionary<int, TokenNodeInfo>();
            m_TokenIndexTable = new Dictionary<string, int>();
        }


        /// <summary>
        /// Runs before normal key handling. It tracks the mouse flag and hands plain and Shift
        /// arrow keys to the Visual Studio key filter, then always continues with the base
        /// handling.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            if(msg.Msg == 513) // Mouse button pressed event
            {
                m_keyDownOnQuerywindowOccurred = true;
            }
            else if(msg.Msg == 675) // Mouse leave event
            {
                m_keyDownOnQuerywindowOccurred = false;
            }

            // forward the WM_KEYDOWN message to VS
            if(msg.Msg == 0x100) /* WM_KEYDOWN */
            {
                // Modifier keys are combined with the key code, so only the exact combinations
                // listed below match. For example, Ctrl+Left falls to the default case and is not
                // forwarded.
                Keys input = (Keys)(msg.WParam.ToInt32()) | ModifierKeys;

                switch(input)
                {
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Shift | Keys.Left:
                    case Keys.Shift | Keys.Up:
                    case Keys.Shift | Keys.Right:
                    case Keys.Shift | Keys.Down:
                        {
                            OLEInterop.MSG[] messages = new OLEInterop.MSG[1];

                            messages[0].hwnd = msg.HWnd;
                            messages[0].lParam = msg.LParam;
                            messages[0].wParam = msg.WParam;
                            messages[0].message = (uint)msg.Msg;

                            // QueryService raises on a failure HRESULT, so this lookup either
                            // returns the filter service or throws.
                            VSInterop9.IVsFilterKeys2 filterKeys = this.QueryService<VSInterop9.IVsFilterKeys2>(typeof(VSInterop9.SVsFilterKeys));

                            Guid commandGroup;
                            uint nCmdID;
                            int cmdTranslated;
                            int cmdStartsMultiKeyChord;
                            int hr;

                            // Translation runs in the text-editor keyboard scope and allows modal
                            // state. Whatever it returns, processing continues with the base call
                            // below.
                            hr = filterKeys.TranslateAcceleratorEx(messages,
                                (uint)(VSInterop9.__VSTRANSACCELEXFLAGS.VSTAEXF_UseTextEditorKBScope | VSInterop9.__VSTRANSACCELEXFLAGS.VSTAEXF_AllowModalState),
                                0,
                                null,
                                out commandGroup,
                                out nCmdID,
                                out cmdTranslated,
                                out cmdStartsMultiKeyChord);
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
            }
            bool retVal = base.PreProcessMessage(ref msg);
            return retVal;
        }

        /// <summary>
        /// Gets a service from the service provider.
        /// </summary>
        /// <typeparam name="InterfaceType">The type of interface to get.</typeparam>
        /// <param name="serviceType">The type of service to get.</param>
        /// <returns>A service queried from the service provider (if available) or null.</returns>
        internal InterfaceType QueryService<InterfaceType>(Type serviceType)
            where InterfaceType : class
        {
            Guid serviceId = serviceType.GUID;
            Guid interfaceId = typeof(InterfaceType).GUID;
            IntPtr service;
            InterfaceType vsService = null;

            // Asks the package's OLE service provider for the service GUID and interface IID taken
            // from the two types' GUID values.
            int hr = OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider.QueryService(ref serviceId,
                ref interfaceId,
                out service);

            // A failure HRESULT becomes an exception rather than a null result.
            if(VSConstants.S_OK != hr)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            try
            {
                // The runtime callable wrapper holds its own reference, so the reference on the
                // raw pointer from QueryService is released in finally.
                vsService = (InterfaceType)Marshal.GetObjectForIUnknown(service);
            }
            finally
            {
                if(IntPtr.Zero != service)
                {
                    Marshal.Release(service);
                }
            }
            return vsService;
        }
        #endregion

        #region overrides, helpers

        /// <summary>
        /// Builds the editor in a fixed order: text buffer, its user data and state, code window
        /// bound to that buffer, view initialisation, pane window parented to this control, primary
        /// view, accelerator hook, command filter and event sinks. Each step uses the object made
        /// by the step before.
        /// </summary>
        private void CreateCompareEditorWindow()
        {
            int iResult;

            Guid guidWindow = typeof(VSInterop10.IVsCodeWindow).GUID;
            Guid guidBuffer = typeof(VSInterop10.IVsTextBuffer).GUID;
                        
            // The buffer is created by CLSID and then sited with the package's service provider,
            // which gives it access to Visual Studio services.
            object buffer = OracleProviderInterfaceUtilities.CreateLocalObjectFromClsID(typeof(VSInterop10.VsTextBufferClass).GUID);

            OLEInterop.IObjectWithSite site = buffer as OLEInterop.IObjectWithSite;
            
            if(site != null)
            {
                site.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            }
            m_vTextBuffer = buffer as VSInterop10.IVsTextBuffer;
            OracleSVCDbg.ThrowIf(m_vTextBuffer == null);

            // The variable is reused as a GUID holder; here it carries the language service id for
            // the new buffer.
            Guid userDataGuid = OracleRESSat.guidPLSQLLanguageService;
            iResult = m_vTextBuffer.SetLanguageServiceID(ref userDataGuid);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            VSInterop10.IVsUserData spUserData = (VSInterop10.IVsUserData)m_vTextBuffer;
            // A fresh GUID string is stored under the IVsUserData interface GUID as key, so each
            // editor's buffer gets a distinct value.
            string sticket = Guid.NewGuid().ToString();
            userDataGuid = typeof(VSInterop10.IVsUserData).GUID;
            iResult = spUserData.SetData(ref userDataGuid, sticket);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(iResult));

            userDataGuid = s_vVSBufferDetectLangSidGuid;
            iResult = spUserData.SetData(ref userDataGuid, false);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(iResult));

            // Applies any DocumentID set before the window existed.
            userDataGuid = OracleVSGCodeDocDataBase.guidIdUserData;
            iResult = spUserData.SetData(ref userDataGuid, m_vDocumentID);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(iResult));

            string initialContent = string.Empty;
            // The buffer starts empty; text arrives later through BufferTextString or EditorText.
            iResult = m_vTextBuffer.InitializeContent(initialContent, initialContent.Length);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            // Applies a ReadOnly value set before creation: either only the read-only bit is set,
            // or no bits at all.
            iResult = m_vTextBuffer.SetStateFlags(m_vReadOnly ? s_vReadOnlyBufferStateFlag : 0u);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            // m_vTextLines is the same buffer object seen through IVsTextLines; every text read
            // and edit in this class goes through it.
            m_vTextLines = m_vTextBuffer as VSInterop10.IVsTextLines;

            buffer = OracleProviderInterfaceUtilities.CreateLocalObjectFromClsID(typeof(VSInterop10.VsCodeWindowClass).GUID);

            site = buffer as OLEInterop.IObjectWithSite;
            if(site != null)
            {
                site.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            }

            m_vCodeWindow = buffer as VSInterop10.IVsCodeWindow;
            OracleSVCDbg.ThrowIf(m_vCodeWindow == null);

            iResult = m_vCodeWindow.SetBuffer(m_vTextLines);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            // create a primary view and initalize
            VSInterop10.INITVIEW[] m_VSInitView = new VSInterop10.INITVIEW[1];
            // One init view record: selection margin and drag-drop move on, widget margin and
            // virtual space off.
            m_VSInitView[0].fSelectionMargin = 1;
            m_VSInitView[0].fWidgetMargin = 0;
            m_VSInitView[0].fVirtualSpace = 0;
            m_VSInitView[0].fDragDropMove = 1;
            m_VSInitView[0].fVirtualSpace = 0;

            VSInterop10.IVsCodeWindowEx codeWinEx = (VSInterop10.IVsCodeWindowEx)m_vCodeWindow;

            // Read-only mode also adds s_vReadOnlyInitViewFlag to the view flags, matching the
            // buffer flag set above.
            iResult = codeWinEx.Initialize(
                s_vCodeWindowBehaviorFlags,
                0,
                null,
                null,
                s_vInitViewFlags | (m_vReadOnly ? s_vReadOnlyInitViewFlag : 0u),
                m_VSInitView);

            VSInterop9.IVsWindowPane windowPane = m_vCodeWindow as VSInterop9.IVsWindowPane;
            OracleSVCDbg.ThrowIf(windowPane == null);

            iResult = windowPane.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            // Reading Handle makes this control create its window if needed. The editor pane
            // becomes a child of it at the control's current size, and ProcessSizeChanged keeps
            // the two in step afterwards.
            iResult = windowPane.CreatePaneWindow(this.Handle, 0, 0, Width, Height, out m_vEditorHwnd);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            iResult = m_vCodeWindow.GetPrimaryView(out m_vTextView);
            OracleSVCDbg.ThrowIf(iResult != VSConstants.S_OK);

            m_vNativeWindow = new OracleCompareEditorControlNativeWindow(this);
            // Subclasses the view's window, so its accelerator messages can be routed through
            // OracleCompareEditorControlNativeWindow.
            m_vNativeWindow.AssignHandle(m_vTextView.GetWindowHandle());

            OLEInterop.IOleCommandTarget commandTarget;
            // Inserts this control into the view's command chain. The returned next target becomes
            // m_vCommandTarget's successor, so commands passed on to m_vCommandTarget can continue
            // down the chain.
            m_vTextView.AddCommandFilter(this, out commandTarget);

            if(commandTarget != null)
            {
                m_vCommandTarget.NextCmdTarget = commandTarget;
            }

            // Registers this control for view events; Dispose needs the stored cookie to unadvise.
            OLEInterop.IConnectionPointContainer connectionPointContainer = m_vTextView as OLEInterop.IConnectionPointContainer;
            OLEInterop.IConnectionPoint connectionPoint;
            if(connectionPointContainer != null)
            {
                guidWindow = typeof(VSInterop10.IVsTextViewEvents).GUID;
                connectionPointContainer.FindConnectionPoint(ref guidWindow, out connectionPoint);
                if(connectionPoint != null)
                    connectionPoint.Advise(this, out m_vTextViewEventsCookie);
            }

            // Registers for buffer events in the same way, which feed the TextLines events.
            connectionPointContainer = m_vTextLines as OLEInterop.IConnectionPointContainer;
            if(connectionPointContainer != null)
            {
                guidBuffer = typeof(VSInterop10.IVsTextLinesEvents).GUID;
                connectionPointContainer.FindConnectionPoint(ref guidBuffer, out connectionPoint);
                if(connectionPoint != null)
                    connectionPoint.Advise(this, out m_vTextLinesEventsCookie);
            }

        }
        
        /// <summary>
        /// Moves the caret to the buffer start; does nothing before the view exists.
        /// </summary>
        internal void GotoStart()
        {
            if(m_vTextView != null)
                m_vTextView.SetCaretPos(0, 0);
        }

        internal void GetMarginForPackageMethod(string methodName, out ScCWTextMargin methodMargin)
        {
            methodMargin = new ScCWTextMargin();
            if(string.IsNullOrEmpty(methodName))
                return;
            // Quotes are trimmed but case is kept, so an unquoted name matches only when given in
            // upper case, the form the token index stores.
            methodName = methodName.Trim(s_strDoubleQuotesCharArray);
            if(!m_TokenIndexTable.ContainsKey(methodName))
                return;
            ScCWTextMargin packageBodyMargin;
            GetMarginForPackageBody(out packageBodyMargin);
            int startLineNo = -1;
            int endLineNo = -1;
            //First find the start line number
            int nodeId = m_TokenIndexTable[methodName];
            // Chains are non-decreasing by line, so the first occurrence that passes the
            // body-start test is kept and later ones cannot replace it.
            do
            {
                if(startLineNo == -1 || startLineNo > m_AllTokensInCodeWindow[nodeId].LineNo)
                {
                    if(m_AllTokensInCodeWindow[nodeId].LineNo >= packageBodyMargin.StartLineNo)
                        startLineNo = m_AllTokensInCodeWindow[nodeId].LineNo;
                }
                nodeId = m_AllTokensInCodeWindow[nodeId].NextNodeId;
            }while(nodeId >= 0);

            //Find the end line number
            nodeId = m_TokenIndexTable[s_strEnd];
            // The END chain is scanned the same way, taking the nearest END at or after the start
            // line. If no name occurrence was in the body, the start stays -1 and the first END
            // anywhere is taken.
            do
            {
                if(endLineNo == -1 || endLineNo > m_AllTokensInCodeWindow[nodeId].LineNo)
                {
                    if(m_AllTokensInCodeWindow[nodeId].LineNo >= startLineNo)
                        endLineNo = m_AllTokensInCodeWindow[nodeId].LineNo;
                }
                nodeId = m_AllTokensInCodeWindow[nodeId].NextNodeId;
            }while(nodeId >= 0);

            methodMargin.StartLineNo = startLineNo;
            methodMargin.EndLineNo = endLineNo;
            methodMargin.StartColumnNo = 0;
            // The span ends at the end of the END line; when no END qualified, GetLineLength(-1)
            // yields 0.
            methodMargin.EndColumnNo = GetLineLength(endLineNo);
        }

        /// <summary>
        /// Finds the package body. The start is the line of a PACKAGE token whose next token id
        /// holds BODY, and the end is the line of the last END token, found through
        /// GetSingleLineMarginForGivenSingleKeyWord. The default margin is returned when either
        /// word is absent or no PACKAGE is directly followed by BODY.
        /// </summary>
        internal void GetMarginForPackageBody(out ScCWTextMargin txtMargin)
        {
            txtMargin = new ScCWTextMargin();
            if(!m_TokenIndexTable.ContainsKey(s_strPackage) || !m_TokenIndexTable.ContainsKey(s_strBody))
                return;
            Dictionary<int, object> alreadyVisitedNodes = new Dictionary<int, object>();

            //First find the line where PACKAGE token is present
            int nodeId = m_TokenIndexTable[s_strPackage];
            // Collects every PACKAGE occurrence id; ids are unique, so Add cannot meet a duplicate
            // key.
            do
            {
                alreadyVisitedNodes.Add(nodeId, null);
                nodeId = m_AllTokensInCodeWindow[nodeId].NextNodeId;
            }while(nodeId >= 0);

            int lineNo = -1;
            foreach(int tokenNodeid in alreadyVisitedNodes.Keys)
            {
                // Adjacency is by token id, and ids continue across lines, so PACKAGE at the end
                // of one line and BODY on the next still match, while any token between them
                // prevents a match.
                if(m_AllTokensInCodeWindow.ContainsKey(tokenNodeid + 1) && m_AllTokensInCodeWindow[tokenNodeid + 1].Content.Equals(s_strBody, StringComparison.InvariantCultureIgnoreCase))
                {
                    lineNo = m_AllTokensInCodeWindow[tokenNodeid].LineNo;
                    break;
                }
            }
            if(lineNo == -1)
                return;
            GetSingleLineMarginForGivenSingleKeyWord(s_strEnd, out txtMargin, false);
            txtMargin.StartLineNo = lineNo;
            txtMargin.StartColumnNo = 0;
        }

        /// <summary>
        /// Finds the first line inside the method's span that holds the argument token. If none
        /// does, the margin gets line -1 and end column 0.
        /// </summary>
        internal void GetMarginForPackageMethodArgument(string parMethodName, string argName, out ScCWTextMargin argMargin)
        {
            argMargin = new ScCWTextMargin();
            if(string.IsNullOrEmpty(argName))
                return;
            argName = argName.Trim(s_strDoubleQuotesCharArray);
            if(!m_TokenIndexTable.ContainsKey(argName))
                return;
            ScCWTextMargin methodMargin;
            GetMarginForPackageMethod(parMethodName, out methodMargin);
            int lineNo = -1;
            //First find the start line number
            int nodeId = m_TokenIndexTable[argName];
            do
            {
                if(lineNo == -1 || lineNo > m_AllTokensInCodeWindow[nodeId].LineNo)
                {
                    if(m_AllTokensInCodeWindow[nodeId].LineNo >= methodMargin.StartLineNo &&
                        m_AllTokensInCodeWindow[nodeId].LineNo <= methodMargin.EndLineNo)
                        lineNo = m_AllTokensInCodeWindow[nodeId].LineNo;
                }
                nodeId = m_AllTokensInCodeWindow[nodeId].NextNodeId;
            }while(nodeId >= 0);
            argMargin.StartLineNo = lineNo;
            argMargin.EndLineNo = lineNo;
            argMargin.StartColumnNo = 0;
            argMargin.EndColumnNo = GetLineLength(lineNo);
        }

        internal void GetBiggerMarginForGivenKeyWords(string[] words, out ScCWTextMargin txtMargin)
        {
            txtMargin = new ScCWTextMargin();

            if(m_vTextView != null && m_vTextLines != null && words.Length > 0)
            {
                int lineLength;
                int iLastLineNo = 0;
                int iLastColumnIdx = 0;
                string completeLine = String.Empty;
                m_vTextLines.GetLastLineIndex(out iLastLineNo, out iLastColumnIdx);
                if(iLastLineNo < 0)
                    return;

                Dictionary<int, int> lineIndexKeyAndLineLengthValueDictionary = new Dictionary<int, int>();
                // create VS text span for the range of text to highlight
                for(int lineindex = 0; lineindex <= iLastLineNo; lineindex++)
                {
                    m_vTextLines.GetLengthOfLine(lineindex, out lineLength);
                    if(lineLength > 0)
                    {
                        m_vTextLines.GetLineText(lineindex, 0, lineindex, lineLength, out completeLine);
                        completeLine = completeLine.ToUpper();
                        foreach(string word in words)
                        {
                            // This is a substring test, so a word also matches inside longer
                            // identifiers; empty words are skipped, and one match is enough for a
                            // line.
                            if(!string.IsNullOrEmpty(word) && completeLine.Contains(word.ToUpper()))
                            {
                                lineIndexKeyAndLineLengthValueDictionary[lineindex] = lineLength;
                                break;
                            }
                        }
                    }
                }
                // The minimum starts at the last line index and the maximum at -1, so any matching
                // line replaces both.
                int minimumLineIndex = iLastLineNo;
                int maximumLineIndex = -1;
                int correspondingLineLength = 0;
                foreach(Int32 lineIndex in lineIndexKeyAndLineLengthValueDictionary.Keys)
                {
                    if(lineIndex < minimumLineIndex)
                    {
                        minimumLineIndex = lineIndex;
                    }

                    if(lineIndex > maximumLineIndex)
                    {
                        maximumLineIndex = lineIndex;
                        correspondingLineLength = lineIndexKeyAndLineLengthValueDictionary[lineIndex];
                    }
                }
                // With no matching line the margin keeps its default values.
                if(lineIndexKeyAndLineLengthValueDictionary.Count > 0)
                {
                    txtMargin.StartLineNo = minimumLineIndex;
                    txtMargin.StartColumnNo = 0;
                    txtMargin.EndLineNo = maximumLineIndex;
                    txtMargin.EndColumnNo = correspondingLineLength;
                }
            }
        }

        /// <summary>
        /// Spans the whole text, ending at the length of the last line as given by GetLastLineInfo.
        /// </summary>
        internal void GetMarginForWholeTextInEditor(out ScCWTextMargin txtMargin)
        {
            txtMargin = new ScCWTextMargin();
            if(m_vTextView != null && m_vTextLines != null)
            {
                int iLastColumnIdx;
                int iLastLineNo = 0;
                GetLastLineInfo(out iLastLineNo, out iLastColumnIdx);

                if(iLastLineNo < 0)
                    return;

                txtMargin.StartLineNo = txtMargin.StartColumnNo = 0;
                txtMargin.EndLineNo = iLastLineNo;
                txtMargin.EndColumnNo = iLastColumnIdx;
            }
        }

        /// <summary>
        /// Maps line index to text for every non-empty line, optionally upper-cased. Zero-length
        /// lines are left out, so the keys can have gaps. Returns an empty map without a view or
        /// buffer, and null if the last line index is negative.
        /// </summary>
        private Dictionary<int, string> GetAllLinesInEditor(bool convertAllLinesToUppeCase)
        {
            Dictionary<int, string> allLinesInEditorDictionary = new Dictionary<int, string>();
            if(m_vTextView != null && m_vTextLines != null)
            {
                int iLastColumnIdx;
                int iLastLineNo = 0;
                int lineLength = 0;
                m_vTextLines.GetLastLineIndex(out iLastLineNo, out iLastColumnIdx);

                if(iLastLineNo < 0)
                    return null;

                string completeLine = string.Empty;
                for (int lineindex = 0; lineindex <= iLastLineNo; lineindex++)
                {
                    m_vTextLines.GetLengthOfLine(lineindex, out lineLength);
                    if(lineLength > 0)
                    {
                        m_vTextLines.GetLineText(lineindex, 0, lineindex, lineLength, out completeLine);
                        allLinesInEditorDictionary[lineindex] = convertAllLinesToUppeCase ? completeLine.ToUpper() : completeLine;
                    }
                }
            }
            return allLinesInEditorDictionary;
        }

        /// <summary>
        /// Maps each non-blank line's position among non-blank lines to its real line index,
        /// skipping empty and whitespace-only lines. For example, lines 'a', '', '  ', 'b' give 0
        /// to 0 and 1 to 3.
        /// </summary>
        internal Dictionary<int, int> GetMappingOfLineNumbersInCodeWindowWithAndWithoutemptyLines()
        {
            Dictionary<int, int> emptyLineNosMappedWithActualLineNos = new Dictionary<int, int>();
            Dictionary<int, string> allLinesInEditorDictionary = GetAllLinesInEditor(false);
            int i = 0;
            //Loop through all the key value pairs
            foreach(int lineNo in allLinesInEditorDictionary.Keys)
            {
                if(!String.IsNullOrEmpty(allLinesInEditorDictionary[lineNo].Trim()))
                {
                    emptyLineNosMappedWithActualLineNos[i] = lineNo;
                    i++;
                }
            }
            return emptyLineNosMappedWithActualLineNos;
        }

        /// <summary>
        /// Finds the first single line that holds all keywords, or else the first pair of
        /// consecutive non-empty lines that holds them together, and returns that one- or two-line
        /// span. A lone keyword goes straight to GetSingleLineMarginForGivenSingleKeyWord, where
        /// firstInstance picks the first or last occurrence; with several keywords firstInstance is
        /// not used.
        /// </summary>
        internal void GetOneOrTwoLinesMarginForGivenKeyWords(string[] keywords, out ScCWTextMargin txtMargin, bool firstInstance)
        {
            txtMargin = new ScCWTextMargin();

            if(m_vTextView != null && m_vTextLines != null && keywords.Length > 0)
            {
                if(keywords.Length == 1)
                {
                    GetSingleLineMarginForGivenSingleKeyWord(keywords[0], out txtMargin, firstInstance);
                    return;
                }
                string completeLine = string.Empty;
                int iLastColumnIdx;
                int iLastLineNo = 0;
                string keyword;

                m_vTextLines.GetLastLineIndex(out iLastLineNo, out iLastColumnIdx);

                if(iLastLineNo < 0)
                    return;

  
                // Plain keywords are upper-cased and matched by substring against these
                // upper-cased lines. Quoted keywords go through the token index instead, so their
                // case and token boundaries count.
                Dictionary<int, string> allLinesInEditorDictionary = GetAllLinesInEditor(true);

                int lineIndex = -1;
                bool oneLineContainsAllKeyWords = true;
                bool isdoubleQuotedString;

                //Next continue loop through all the keywords to check if they exist in the line
                foreach(int lineNo in allLinesInEditorDictionary.Keys)
                {
                    oneLineContainsAllKeyWords = true;

                    //Loop through all keywords and check if they are present in the code window lines
                    foreach(string key in keywords)
                    {
                        isdoubleQuotedString = IsStringInDoubleQuotes(key);
                        keyword = isdoubleQuotedString ? key.Trim(s_strDoubleQuotesCharArray) : key.ToUpper();
                        if(isdoubleQuotedString)
                        {
                            // A quoted keyword must appear as a token on this exact line; a miss
                            // ends the check for this line.
                            oneLineContainsAllKeyWords = ProcessDoubleQuotedStrings(keyword, lineNo);
                            if(oneLineContainsAllKeyWords)
                                continue;
                            else
                                break;

                        }
                        if(!allLinesInEditorDictionary[lineNo].Contains(keyword))
                        {
                            oneLineContainsAllKeyWords = false;
                            break;
                        }
                    }
                    if(oneLineContainsAllKeyWords)
                    {
                        lineIndex = lineNo;
                        break;
                    }
                }
                //Highlight one line
                if(oneLineContainsAllKeyWords && lineIndex != -1)
                {
                    txtMargin.EndLineNo = lineIndex;
                    txtMargin.EndColumnNo = allLinesInEditorDictionary[lineIndex].Length;
                    txtMargin.StartLineNo = lineIndex;
                    txtMargin.StartColumnNo = 0;
                    return;
                }
                else
                {
                    //Check if two lines contain all the keywords
                    if(keywords.Length > 0)
                    {
                        lineIndex = -1;
                        string twoConcatenatedLines;
                        oneLineContainsAllKeyWords = true;
                        int lineCount;
                        lineCount = 1;
                        foreach(int lineNo in allLinesInEditorDictionary.Keys)
                        {
                            oneLineContainsAllKeyWords = true;
                            lineCount = 1;

                            // Steps past lines missing from the map, which are exactly the
                            // zero-length ones within range.
                            while(lineNo + lineCount <= iLastLineNo)
                            {
                                if(allLinesInEditorDictionary.ContainsKey(lineNo + lineCount))
                                {
                                    break;
                                }
                                lineCount++;
                            }
                            if(lineNo + lineCount <= iLastLineNo)
                                twoConcatenatedLines = allLinesInEditorDictionary[lineNo] + s_strSpace + allLinesInEditorDictionary[lineNo + lineCount];
                            else
                            {
                                // No non-empty line follows, so no further pair exists and the
                                // search stops.
                                oneLineContainsAllKeyWords = false;
                                break;
                            }
                            //Loop through all keywords and check if they are present in the code window lines
                            foreach(string key in keywords)
                            {                               
                                isdoubleQuotedString = IsStringInDoubleQuotes(key);
                                keyword = isdoubleQuotedString ? key.Trim(s_strDoubleQuotesCharArray) : key.ToUpper();
                                if(isdoubleQuotedString)
                                {
                                    // In the pair test a quoted keyword may sit on either of the
                                    // two lines.
                                    oneLineContainsAllKeyWords = ProcessDoubleQuotedStrings(keyword, lineNo) || ProcessDoubleQuotedStrings(keyword, lineNo + lineCount);
                                    if(oneLineContainsAllKeyWords)
                                        continue;
                                    else
                                        break;

                                }
                                if(!twoConcatenatedLines.Contains(keyword))
                                {
                                    oneLineContainsAllKeyWords = false;
                                    break;
                                }
                            }
                            if(oneLineContainsAllKeyWords)
                            {
                                lineIndex = lineNo;
                                break;
                            }
                        }
                        //Highlight two lines
                        if(oneLineContainsAllKeyWords && lineIndex != -1)
                        {
                            // lineCount still holds the gap of the matching pair, because the loop
                            // was left by break.
                            txtMargin.EndLineNo = lineIndex + lineCount;
                            txtMargin.EndColumnNo = allLinesInEditorDictionary[lineIndex + lineCount].Length;
                            txtMargin.StartLineNo = lineIndex;
                            txtMargin.StartColumnNo = 0;
                        }
                    }
                }
            }
        }

        //Start private helper methodes for GetOneOrTwoLinesMarginForGivenKeyWords
        private bool ProcessDoubleQuotedStrings(string word, int curLineNo)
        {
            // Reports whether the token chain for word has any occurrence on curLineNo. The word
            // must already be in stored form: unquoted, with its original case.
            if(!m_TokenIndexTable.ContainsKey(word))
                return false;
            int nodeId = m_TokenIndexTable[word];
            int tmpLineNo = m_AllTokensInCodeWindow[nodeId].LineNo;
            // The chain head is checked first; otherwise the chain is walked until a node on the
            // line is found or the chain ends.
            if(tmpLineNo != curLineNo)
            {
                while(m_AllTokensInCodeWindow[nodeId].NextNodeId != -1)
                {
                    nodeId = m_AllTokensInCodeWindow[nodeId].NextNodeId;
                    tmpLineNo = m_AllTokensInCodeWindow[nodeId].LineNo;
                    if(tmpLineNo == curLineNo)
                        break;
                }
                if(tmpLineNo != curLineNo)
                    return false;
            }
            return true;
        }
        //End private helper methodes for GetOneOrTwoLinesMarginForGivenKeyWords

        internal void GetSingleLineMarginForGivenSingleKeyWord(string keyword, out ScCWTextMargin txtMargin, bool firstInstance)
        {
            txtMargin = new ScCWTextMargin();

            // An empty or whitespace-only keyword leaves the default margin. The keyword is
            // trimmed of quotes but not upper-cased before the lookup.
            if(m_vTextView != null && m_vTextLines != null && !string.IsNullOrEmpty(keyword) && keyword.Trim().Length > 0)
            {
                keyword = keyword.Trim(s_strDoubleQuotesCharArray);
                if(m_TokenIndexTable.ContainsKey(keyword))
                {
                    // firstInstance takes the chain head, the first occurrence in the text;
                    // otherwise the chain is walked to its tail, the last occurrence.
                    if(firstInstance)
                        txtMargin.EndLineNo = txtMargin.StartLineNo = m_AllTokensInCodeWindow[m_TokenIndexTable[keyword]].LineNo;
                    else
                    {
                        TokenNodeInfo tokenNode = m_AllTokensInCodeWindow[m_TokenIndexTable[keyword]];
                        while(tokenNode.NextNodeId != -1)
                        {
                            tokenNode = m_AllTokensInCodeWindow[tokenNode.NextNodeId];
                        }
                        txtMargin.EndLineNo = txtMargin.StartLineNo = tokenNode.LineNo;
                    }
                    txtMargin.StartColumnNo = 0;
                    // The span covers that whole line, from column 0 to its length.
                    txtMargin.EndColumnNo = GetLineLength(txtMargin.StartLineNo);
                }
            }
        }

        private bool IsStringInDoubleQuotes(string str)
        {
            // True only when the string both starts and ends with a double quote; a lone quote
            // character also passes, since it does both.
            return !string.IsNullOrEmpty(str) && str.StartsWith("\"") && str.EndsWith("\"");
        }

        internal void SelectAllLinesContainingGivenWords(string[] words)
        {
            // Computes the span of lines holding any of the words, scrolls it into view with the
            // caret at its start through SetSelection, then sets the caret again at column 0 of
            // the start line.
            if(m_vTextView != null && m_vTextLines != null)
            {
                ScCWTextMargin txtMargin;
                GetBiggerMarginForGivenKeyWords(words, out txtMargin);
                SetSelection(txtMargin.StartLineNo, txtMargin.StartColumnNo, txtMargin.EndLineNo, txtMargin.EndColumnNo);
                SetTextViewCaretPosition(txtMargin.StartLineNo);
            }
        }

        //Used in ddl wizard: start
        internal static char[] s_strDoubleQuotesCharArray = new char[] { '"' };
        /// <summary>
        /// Upper-case, matching how the token index stores unquoted tokens.
        /// </summary>
        private static string s_strPackage = "PACKAGE";
        private static string s_strEnd = "END";
        private static string s_strBody = "BODY";
        private static string s_strSpace = " ";
        //Used in ddl wizard: end

        #endregion
        #region overrides contd.

        protected override void OnLoad(EventArgs e)
        {
            // Creates the editor when the control loads, unless BufferTextString has already done
            // so.
            if(m_vCodeWindow == null)
            {
                CreateCompareEditorWindow();
            }
            base.OnLoad(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            try
            {
                // Marks that focus is being pushed into the editor, so the view's OnSetFocus
                // callback does not select this control again during this call.
                m_vSetFocusActive = true;

                if(m_vEditorHwnd != IntPtr.Zero)
                {
                    // Hands keyboard focus to the hosted editor window once that window exists.
                    OracleEXTWin32.SetFocus(m_vEditorHwnd);
                }

                base.OnGotFocus(e);
            }
            finally
            {
                // Reset in finally, so an exception cannot leave later focus changes from the view
                // ignored.
                m_vSetFocusActive = false;
            }
        }

        /// <summary>
        /// Sets the frame property with the given id to the text editor factory GUID and returns
        /// the HRESULT from SetGuidProperty.
        /// </summary>
        public static int InheritKeyBindings(VSInterop9.IVsWindowFrame frame)
        {
            Guid guidWindow = VSConstants.GUID_TextEditorFactory;
            return frame.SetGuidProperty(s_vInheritKeyBindingsPropertyId, ref guidWindow);
        }


        #endregion
        #region members Implementations

        /// <summary>
        /// Invalidates every marker this editor created and forgets them all.
        /// </summary>
        public void ClearTextMarkers()
        {
            foreach(VSInterop10.IVsTextLineMarker textMarker in m_vCurrentMarkers)
            {
                textMarker.Invalidate();
            }

            m_vCurrentMarkers.Clear();    
        }

        /// <summary>
        /// Replaces all current markers with one line marker per descriptor, using the marker type
        /// id mapped from the descriptor's kind. A null list only clears the markers.
        /// </summary>
        public void ApplyTextMarkers(List<OracleScCodeDiffMarkerDescriptor> markerList)
        {
            foreach(VSInterop10.IVsTextLineMarker textMarker in m_vCurrentMarkers)
            {
                textMarker.Invalidate();
            }

            m_vCurrentMarkers.Clear();

            if(markerList == null)
                return;
            int iLastLineIdx;
            int iLastColumnIdx;
            // One-element array, reused for every CreateLineMarker call to receive the new marker.
            VSInterop10.IVsTextLineMarker[] tempMarkers = new VSInterop10.IVsTextLineMarker[1];
            m_vTextLines.GetLastLineIndex(out iLastLineIdx, out iLastColumnIdx);
            OracleScTextMarkerTypeProvider.OracleScTextMarkerTypesInfo textMarkerInfo =
                OracleScTextMarkerTypeProvider.s_vInstance.m_vTextMarkerTypesInfo;
            foreach(OracleScCodeDiffMarkerDescriptor textMarker in markerList)
            {
                // A marker starting on the last line runs to the last column, because no following
                // line exists to end on.
                if(textMarker.m_vStartLine == iLastLineIdx)
                {
                    m_vTextLines.CreateLineMarker(textMarkerInfo.GetMarkerId(textMarker.m_vMarkerKind),
                        textMarker.m_vStartLine,
                        0,
                        iLastLineIdx,
                        iLastColumnIdx,
                        null,
                        tempMarkers);
                }
                else
                {
                    m_vTextLines.CreateLineMarker(textMarkerInfo.GetMarkerId(textMarker.m_vMarkerKind),
                        textMarker.m_vStartLine,
                        0,
                        textMarker.m_vEndLine,
                        0,
                        null,
                        tempMarkers);
                }

                // Only markers actually returned are kept, so ClearTextMarkers later invalidates
                // exactly those.
                if(tempMarkers[0] != null)
                {
                    m_vCurrentMarkers.Add(tempMarkers[0]);
                }
            }
        }

        #endregion

        #region private helpers

        private void ProcessSizeChanged(Object sender, EventArgs e)
        {
            // Keeps the hosted editor window filling this control by moving it to 0,0 with the
            // control's width and height.
            OracleEXTWin32.SetWindowPos(m_vEditorHwnd, // window to move
                IntPtr.Zero,
                0, // new left position
                0, // new top position
                Width, // new width
                Height, // new height
                0x0004); // SWP_NOZORDER: no z-order change
        }

		public void ScrollTextView(int iBar, int iFirstVisibleUnit)
		{
			// Applies a scroll position to the given bar; this is a no-op before the view exists.
			if(m_vTextView != null)
			{
				m_vTextView.SetScrollPosition(iBar, iFirstVisibleUnit);
			}
		}

		public void SetTextViewCaretPosition(int iNewLine)
		{
			// Moves the caret to column 0 of the line; this is a no-op before the view exists.
			if(m_vTextView != null)
			{
				m_vTextView.SetCaretPos(iNewLine, 0);
			}
		}

        #endregion
        #region members implementations

        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // This control sits in the view's command filter chain. Every command is delegated to
            // m_vCommandTarget, whose NextCmdTarget is the filter the view returned when this
            // control was added.
            return m_vCommandTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLEInterop.OLECMD[] prgCmds, IntPtr pCmdText)
        {
            return m_vCommandTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }

        /// <summary>
        /// Each view and buffer callback below re-raises the matching .NET event, and only when it
        /// has subscribers.
        /// </summary>
        void VSInterop10.IVsTextViewEvents.OnChangeCaretLine(VSInterop10.IVsTextView pView, int iNewLine, int iOldLine)
        {
            if(TextViewCaretLineChanged != null)
            {
                TextViewCaretLineChanged(this, new OracleScTextViewChangeCaretLineArgs(pView, iNewLine, iOldLine));
            }
        }

        void VSInterop10.IVsTextViewEvents.OnChangeScrollInfo(
            VSInterop10.IVsTextView pView, 
            int iBar, 
            int iMinUnit, 
            int iMaxUnits, 
            int iVisibleUnits, 
            int iFirstVisibleUnit
            )
        {
            if(TextViewScrollInfoChanged != null)
            {
                TextViewScrollInfoChanged(
                    this,
                    new OracleScTextViewChangeScrollInfoArgs(
                        pView,
                        iBar,
                        iMinUnit,
                        iMaxUnits,
                        iVisibleUnits,
                        iFirstVisibleUnit
                        )
                    );
            }
        }

        void VSInterop10.IVsTextViewEvents.OnKillFocus(VSInterop10.IVsTextView pView)
        {
            if(TextViewFocusChanged != null)
            {
                TextViewFocusChanged(this, new OracleScTextViewFocusArgs(pView, false));
            }        
        }

        void VSInterop10.IVsTextViewEvents.OnSetBuffer(VSInterop10.IVsTextView pView, VSInterop10.IVsTextLines pBuffer)
        {
            if(TextViewBufferChanged != null)
            {
                TextViewBufferChanged(this, new OracleScTextViewSetBufferArgs(pView, pBuffer));
            }
        }

        /// <summary>
        /// A focus change that comes from inside the editor also selects this control, so WinForms
        /// focus stays in step. The event reports true here and false in OnKillFocus.
        /// </summary>
        void VSInterop10.IVsTextViewEvents.OnSetFocus(VSInterop10.IVsTextView pView)
        {
            // Skipped while OnGotFocus is pushing focus into the editor, which would otherwise
            // select this control from inside its own focus handler.
            if(!m_vSetFocusActive)
            {
                this.Select();
            }

            if(TextViewFocusChanged != null)
            {
                TextViewFocusChanged(this, new OracleScTextViewFocusArgs(pView, true));
            }
        }

        void VSInterop10.IVsTextLinesEvents.OnChangeLineAttributes(int iFirstLine, int iLastLine)
        {
            if(TextLinesLineAttributesChanged != null)
            {
                TextLinesLineAttributesChanged(
                    this,
                    new OracleScTextLinesChangeLineAttributesArgs(
                        iFirstLine,
                        iLastLine)
                    );
            }
        }


        void VSInterop10.IVsTextLinesEvents.OnChangeLineText(VSInterop10.TextLineChange[] pTextLineChange, int fLast)
        {
            if(TextLinesLineTextChanged != null)
            {
                TextLinesLineTextChanged(this, new OracleScTextLinesChangeLineTextArgs(pTextLineChange, fLast));
            }
        }
        
        #endregion
        #region helper classes

        /// <summary>
        /// NativeWindow attached to the view's window handle. It implements
        /// IOracleScTranslateAccelerator by passing messages to the view's own window pane.
        /// </summary>
        public class OracleCompareEditorControlNativeWindow : NativeWindow, IOracleScTranslateAccelerator
        {
            private OracleUIVScCodeWindowEditor m_vEditor;

            public OracleCompareEditorControlNativeWindow(OracleUIVScCodeWindowEditor editor)
            {
                m_vEditor = editor;
            }

            public int TranslateAccelerator(OLEInterop.MSG[] lpmsg)
            {
                if(m_vEditor.m_vTextView != null)
                {
                    VSInterop9.IVsWindowPane windowPane = m_vEditor.m_vTextView as VSInterop9.IVsWindowPane;
                    if(windowPane != null)
                    {
                        return windowPane.TranslateAccelerator(lpmsg);
                    }
                }

                // S_FALSE reports the message as not handled when no view or pane is available.
                return VSConstants.S_FALSE;
            }
        }
        #endregion

        #region private helpers
        //Keep this UUID same as the IntelliSense module
        public static Guid s_vVSBufferDetectLangSidGuid = new Guid(0x17F375AC, 0xC814, 0x11D1, 0x88, 0xAD, 0x00, 0x00, 0xF8, 0x75, 0x79, 0xD2);

        /// <summary>
        /// Read-only bit, toggled in the buffer state flags by ReadOnly and set at creation.
        /// </summary>
        private const uint s_vReadOnlyBufferStateFlag = 1;
        /// <summary>
        /// Behavior flags passed to IVsCodeWindowEx.Initialize.
        /// </summary>
        private const uint s_vCodeWindowBehaviorFlags = 3;
        /// <summary>
        /// View init flags passed to Initialize for every editor; s_vReadOnlyInitViewFlag is added
        /// for read-only editors.
        /// </summary>
        private const uint s_vInitViewFlags = 6279 | 16384;
        private const uint s_vReadOnlyInitViewFlag = 512;
        /// <summary>
        /// Guid property id set on a window frame by InheritKeyBindings.
        /// </summary>
        private const int s_vInheritKeyBindingsPropertyId = -4011;

        /// <summary>
        /// True only during OnGotFocus, to stop the view's OnSetFocus from selecting this control
        /// again.
        /// </summary>
        private bool m_vSetFocusActive;

        /// <summary>
        /// Mouse state tracked by PreProcessMessage and read through HasMouseOrKeyDownOccurred.
        /// </summary>
        private bool m_keyDownOnQuerywindowOccurred = false;
        /// <summary>
        /// Set as a side effect of the EditorText getter and read by IsTextSelected.
        /// </summary>
        private bool m_isTextSelected = false;
        //This dictionary will have all the tokens present in this code window.
        private Dictionary<Int32, TokenNodeInfo> m_AllTokensInCodeWindow = null;
        //This dictionary will have the index of the token node in the AllTokens dictionary
        private Dictionary<string, int> m_TokenIndexTable = null;

        /// <summary>
        /// Receives the Exec and QueryStatus calls from the view's command chain; created in
        /// InitializeComponentCustom.
        /// </summary>
        protected OracleVSGCmdTarget m_vCommandTarget;
        protected VSInterop10.IVsCodeWindow m_vCodeWindow;
        protected VSInterop10.IVsTextView m_vTextView;
        /// <summary>
        /// Window created by CreatePaneWindow, zero until then; used for focus and resizing.
        /// </summary>
        protected IntPtr m_vEditorHwnd;
        protected VSInterop10.IVsTextBuffer m_vTextBuffer;
        protected VSInterop10.IVsTextLines m_vTextLines;
        /// <summary>
        /// Subclass of the view's window; released in Dispose.
        /// </summary>
        protected NativeWindow m_vNativeWindow;
        /// <summary>
        /// Connection cookies from Advise. Zero means not advised, which Dispose relies on.
        /// </summary>
        private uint m_vTextViewEventsCookie;
        private uint m_vTextLinesEventsCookie;
        /// <summary>
        /// Wanted read-only state, applied to the buffer by ReadOnly and at creation.
        /// </summary>
        protected bool m_vReadOnly;
        /// <summary>
        /// Cached buffer text, null until the first read or assignment through BufferTextString.
        /// </summary>
        protected string m_vBufferTextString;
        #endregion private helpers
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
		#endregion Component Designer generated code
	}
}
