using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    /// <summary>
    /// This UserControl derivative is used to host a Visual Studio text view
    /// to show PL/SQL differences.
    /// </summary>
    public class OracleScEditorControl : UserControl, IOleCommandTarget, IVsTextViewEvents, IVsTextLinesEvents
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleScEditorControl()
        {
            InitializeComponent();
            InitializeComponentCustom();
        }

        /// <summary>
        /// This event is raised when the user changes the caret line in our Visual Studio text view.
        /// </summary>
        public event EventHandler<OracleScTextViewChangeCaretLineArgs> TextViewCaretLineChanged;

        /// <summary>
        /// This event is raised when the user scrolls in our Visual Studio text view.
        /// </summary>
        public event EventHandler<OracleScTextViewChangeScrollInfoArgs> TextViewScrollInfoChanged;

        /// <summary>
        /// This event is raised when our Visual Studio text view gains or loses focus.
        /// </summary>
        public event EventHandler<OracleScTextViewFocusArgs> TextViewFocusChanged;

        /// <summary>
        /// This event is raised when our Visual Studio text buffer is set.
        /// </summary>
        public event EventHandler<OracleScTextViewSetBufferArgs> TextViewBufferChanged;

        /// <summary>
        /// This event is raised when our Visual Studio text buffer tells us an attribute of a line has changed.
        /// </summary>
        public event EventHandler<OracleScTextLinesChangeLineAttributesArgs> TextLinesLineAttributesChanged;

        /// <summary>
        /// This event is raised when our Visual Studio text buffer tells us that the text in a line has changed.
        /// </summary>
        public event EventHandler<OracleScTextLinesChangeLineTextArgs> TextLinesLineTextChanged;

        /// <summary>
        /// This property controls the text in the Visual Studio text view.
        /// </summary>
        public string BufferTextString
        {
            get
            {
                if (m_vCodeWindow == null)
                {
                    // This property can be called before the user actually shows the
                    // form that contains this control. If that happens, we need to
                    // make sure our VS window is constructed before we try to use it.
                    CreateCompareEditorWindow();
                }

                // The cache is null until the setter first runs, so the first get reads the whole
                // buffer from line 0, column 0 to the last line index and column reported by the
                // buffer; later gets return the cached string until a text change clears it.
                if (m_vBufferTextString == null)
                {
                    //
                    // We reset the text so we need to update our cache.
                    //
                    int maxIndex, maxColumn;

                    m_vTextLines.GetLastLineIndex(out maxIndex, out maxColumn);
                    // GetLineText takes an end position, not a length, so the values from
                    // GetLastLineIndex cover every character; an empty buffer gives 0, 0 and an
                    // empty string.
                    m_vTextLines.GetLineText(0, 0, maxIndex, maxColumn, out m_vBufferTextString);
                }

                return m_vBufferTextString;
            }
            set
            {
                if (m_vCodeWindow == null)
                {
                    // This property can be called before the user actually shows the
                    // form that contains this control. If that happens, we need to
                    // make sure our VS window is constructed before we try to use it.
                    CreateCompareEditorWindow();
                }

                m_vTextView.ClearSelection(1);

                // A null value is treated as an empty string, so the buffer is cleared and the
                // cache holds String.Empty rather than null.
                string text = String.Empty;

                if (value != null)
                {
                    text = value;
                }

                IntPtr pText = IntPtr.Zero;

                try
                {
                    // The buffer takes a native pointer and a character count, so the text is
                    // copied into COM task memory and freed in the finally block even when
                    // ReplaceLines throws.
                    pText = Marshal.StringToCoTaskMemAuto(text);

                    int maxIndex, maxColumn;

                    m_vTextLines.GetLastLineIndex(out maxIndex, out maxColumn);

                    // ReplaceLines is rejected while the read-only state flag is set, so the flag
                    // is cleared for the replacement and set back afterwards; going through the
                    // property keeps m_vReadOnly and the buffer flag in step.
                    if (this.ReadOnly)
                    {
                        this.ReadOnly = false;

                        m_vTextLines.ReplaceLines(0, 0, maxIndex, maxColumn, pText, text.Length, null);

                        this.ReadOnly = true;
                    }
                    else
                    {
                        m_vTextLines.ReplaceLines(0, 0, maxIndex, maxColumn, pText, text.Length, null);
                    }
                }
                finally
                {
                    if (pText != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pText);
                    }
                }

                // cache the modified buffer text to avoid retreiving it from vs buffer when not required
                m_vBufferTextString = text;

                // After a full replacement the caret goes back to the top so the view does not
                // keep a position from the old text.
                m_vTextView.SetCaretPos(0, 0);
            }
        }

        /// <summary>
        /// This property controls whether the Visual Studio text in the view is read-only or not.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return m_vReadOnly;
            }
            set
            {
                if (m_vReadOnly != value)
                {
                    m_vReadOnly = value;

                    // Before the buffer exists only the field is stored; CreateCompareEditorWindow
                    // applies it through SetStateFlags and the view flags when the window is
                    // built.
                    if (m_vTextBuffer != null)
                    {
                        int hr;
                        uint stateFlags;

                        hr = m_vTextBuffer.GetStateFlags(out stateFlags);

                        OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

                        // Bit 1 of the buffer state flags is the read-only flag; only that bit is
                        // changed and the other flags are kept.
                        stateFlags = (m_vReadOnly) ? (stateFlags | 1) : (stateFlags & ~1U);

                        hr = m_vTextBuffer.SetStateFlags(stateFlags);

                        OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                    }
                }
            }
        }

        /// <summary>
        /// This property gets or sets the active language service.
        /// </summary>
        public Guid ActiveLanguageService
        {
            get
            {
                return m_vActiveLanguageService;
            }
            set
            {
                if (m_vActiveLanguageService != value)
                {
                    m_vActiveLanguageService = value;

                    // Before the buffer exists only the field changes; CreateCompareEditorWindow
                    // always attaches the PL/SQL language service, not this field.
                    if (m_vTextBuffer != null)
                    {
                        int hr = m_vTextBuffer.SetLanguageServiceID(ref m_vActiveLanguageService);

                        OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                    }
                }
            }
        }

        /// <summary>
        /// This property gets or sets the document id.
        /// </summary>
        public string DocumentID
        {
            get
            {
                return m_vDocumentID;
            }
            set
            {
                // Null is stored as String.Empty, so setting null after empty does nothing.
                if (value == null)
                {
                    value = String.Empty;
                }

                if (m_vDocumentID != value)
                {
                    m_vDocumentID = value;

                    // This cast runs even when the buffer has not been created; the null check
                    // below only helps when m_vTextBuffer is null, because a failed cast of a live
                    // object throws instead of giving null.
                    IVsUserData pUserData = (IVsUserData) m_vTextBuffer;

                    if (pUserData != null)
                    {
                        Guid DOC_DATA_PROPERTY_GUID_ID = OracleVSGCodeDocDataBase.guidIdUserData;

                        int hr = pUserData.SetData(ref DOC_DATA_PROPERTY_GUID_ID, m_vDocumentID);

                        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                    }
                }
            }
        }

        protected Guid m_vActiveLanguageService = OracleRESSat.guidPLSQLLanguageService;

        protected string m_vDocumentID = string.Empty;

        protected List<IVsTextLineMarker> m_vCurrentMarkers = new List<IVsTextLineMarker>();

        /// <summary>
        /// This constructor performs custom initialization.
        /// </summary>
        protected void InitializeComponentCustom()
        {
            m_vCommandTarget = new OracleVSGCmdTarget();
        }

        /// <summary>
        /// This method creates the buffers and visual studio text editor that
        /// will be used to show the PL/SQL differences.
        /// </summary>
        private void CreateCompareEditorWindow()
        {
            // The editor control will use resources provided by the package.
            //
            int hr;

            // Create our text buffer.
            //
            object textBuffer;

            // The buffer and the code window are created as local COM objects and sited on the
            // package service provider so they can find the editor services they need.
            textBuffer = OracleProviderInterfaceUtilities.CreateLocalObjectFromClsID(typeof(VsTextBufferClass).GUID);

            IObjectWithSite ows = textBuffer as IObjectWithSite;

            if (ows != null)
            {
                ows.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            }

            m_vTextBuffer = textBuffer as IVsTextBuffer;

            OracleSVCDbg.ThrowIf(m_vTextBuffer == null);

            // Attach our language service.
            // 
            Guid guidPLSQLLanguageService = OracleRESSat.guidPLSQLLanguageService;

            hr = m_vTextBuffer.SetLanguageServiceID(ref guidPLSQLLanguageService);
            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // Unless we set this, our Visual Studio window will try to detect the language service.
            //
            IVsUserData pUserData = (IVsUserData) m_vTextBuffer;
            Guid IID_IVsUserData = typeof(IVsUserData).GUID;
            string userDataGuid = Guid.NewGuid().ToString();

            // Setting user data under the IVsUserData interface id with a new GUID each time gives
            // every instance of this control its own identity.
            hr = pUserData.SetData(ref IID_IVsUserData, userDataGuid);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

            // Turn off language service detection.
            //
            IID_IVsUserData = s_vVSBufferDetectLangSidGuid;
            // The buffer would otherwise pick a language service from its content; switching
            // detection off keeps the PL/SQL service set above.
            hr = pUserData.SetData(ref IID_IVsUserData, false);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

            // Set document info.
            //
            IID_IVsUserData = OracleVSGCodeDocDataBase.guidIdUserData;
            hr = pUserData.SetData(ref IID_IVsUserData, m_vDocumentID);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

            // Initialize our text buffer.
            //
            string lines = String.Empty;

            hr = m_vTextBuffer.InitializeContent(lines, lines.Length);

            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // The read-only flag set before the window was built is applied here, since the
            // property setter skips the buffer while it is null.
            hr = m_vTextBuffer.SetStateFlags((uint)((m_vReadOnly) ? 1 : 0));

            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // Cache our lines pointer.
            //
            m_vTextLines = m_vTextBuffer as IVsTextLines;

            // Create our code window.
            //
            object codeWindow;

            codeWindow = OracleProviderInterfaceUtilities.CreateLocalObjectFromClsID(typeof(VsCodeWindowClass).GUID);

            ows = codeWindow as IObjectWithSite;

            if (ows != null)
            {
                ows.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            }

            m_vCodeWindow = codeWindow as IVsCodeWindow;

            OracleSVCDbg.ThrowIf(m_vCodeWindow == null);

            // Set our view's text buffer.
            //
            hr = m_vCodeWindow.SetBuffer(m_vTextLines);

            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // Set our view's properties.
            //
            INITVIEW[] initView = new INITVIEW[1];

            // fVirtualSpace is set twice; both assignments give 0.
            initView[0].fSelectionMargin = 1;
            initView[0].fWidgetMargin = 0;
            initView[0].fVirtualSpace = 0;
            initView[0].fDragDropMove = 1;
            initView[0].fVirtualSpace = 0;

            IVsCodeWindowEx pCodeWindowEx;

            pCodeWindowEx = (IVsCodeWindowEx) m_vCodeWindow;

            // Splitter and drop-down bar are turned off; the read-only view flag 0x0200 is added
            // only when m_vReadOnly is already true at creation.
            hr = pCodeWindowEx.Initialize(
                (uint)(_codewindowbehaviorflags.CWB_DISABLESPLITTER |
                       _codewindowbehaviorflags.CWB_DISABLEDROPDOWNBAR),
                VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter,
                null,
                null,
                0x1887U | ((m_vReadOnly) ? 0x0200U : 0U) | 0x4000U,
                initView);

            // Set up site.
            //
            IVsWindowPane pWindowPane = m_vCodeWindow as IVsWindowPane;
            OracleSVCDbg.ThrowIf(pWindowPane == null);

            hr = pWindowPane.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // Create our view.
            //
            hr = pWindowPane.CreatePaneWindow(this.Handle, 0, 0, this.Width, this.Height, out m_vEditorHwnd);
            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // Cache our text view pointer.
            //
            hr = m_vCodeWindow.GetPrimaryView(out m_vTextView);
            OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

            // Subclassing the Visual Studio editor and do translation window messages into commands
            // sent to editor.
            m_vNativeWindow = new OracleCompareEditorControlNativeWindow(this);

            // The native window is attached to the editor's window handle so accelerator
            // translation can be routed through this control; the handle is released in Dispose
            // before the pane closes.
            m_vNativeWindow.AssignHandle(m_vTextView.GetWindowHandle());

            // The following AddCommandFilter call will force our Exec and QueryStatus methods to be called.
            //
            IOleCommandTarget ppNextCmdTarget;

            // The filter goes into the view's command chain; the next target is passed to the
            // command helper so commands it does not handle can move on down the chain.
            m_vTextView.AddCommandFilter(this, out ppNextCmdTarget);

            if (ppNextCmdTarget != null)
            {
                m_vCommandTarget.NextCmdTarget = ppNextCmdTarget;
            }

            // Hook up to text view events.
            //
            IConnectionPointContainer pCPContainer = m_vTextView as IConnectionPointContainer;
            IConnectionPoint pCP;
            Guid refIID;

            if (pCPContainer != null)
            {
                refIID = typeof(IVsTextViewEvents).GUID;
                pCPContainer.FindConnectionPoint(ref refIID, out pCP);

                if (pCP != null)
                {
                    // The cookies are kept so Dispose can unadvise; a cookie of 0 means the advise
                    // never happened and Dispose skips it.
                    pCP.Advise(this, out m_vTextViewEventsCookie);
                }
            }

            // Hook up to text buffer events.
            //
            pCPContainer = m_vTextLines as IConnectionPointContainer;

            if (pCPContainer != null)
            {
                refIID = typeof(IVsTextLinesEvents).GUID;
                pCPContainer.FindConnectionPoint(ref refIID, out pCP);

                if (pCP != null)
                {
                    pCP.Advise(this, out m_vTextLinesEventsCookie);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The window may already have been built by an early call to BufferTextString, so it
            // is created only once.
            if (m_vCodeWindow == null)
            {
                CreateCompareEditorWindow();
            }

            base.OnLoad(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            try
            {
                // The flag lets IVsTextViewEvents.OnSetFocus tell this forwarded focus apart from
                // focus the editor takes on its own; finally clears it even if a handler throws.
                m_vSetFocusActive = true;

                if (m_vEditorHwnd != IntPtr.Zero)
                {
                    OracleEXTWin32.SetFocus(m_vEditorHwnd);
                }

                base.OnGotFocus(e);
            }
            finally
            {
                m_vSetFocusActive = false;
            }
        }

        public static int InheritKeyBindings(/*[in]*/ IVsWindowFrame frame)
        {
            // -4011 is the window frame property that makes the frame inherit key bindings from
            // the editor type given as a GUID.
            const int VSFPROPID_InheritKeyBindings = -4011;

            Guid guidEditorType = VSConstants.GUID_TextEditorFactory;

            return frame.SetGuidProperty(VSFPROPID_InheritKeyBindings, ref guidEditorType);
        }

        /// <summary>
        /// This method applies the specified markers into our Visual Studio text window.
        /// </summary>
        /// <param name="markerList"></param>
        public void ApplyTextMarkers(List<OracleScCodeDiffMarkerDescriptor> markerList)
        {
            //
            // Clear out our existing markers.
            //
            foreach (IVsTextLineMarker marker in m_vCurrentMarkers)
            {
                // Old markers are invalidated before new ones are made, so a null list simply
                // removes all highlighting.
                marker.Invalidate();
            }

            m_vCurrentMarkers.Clear();

            if (markerList == null)
            {
                return;
            }

            //
            // Create our markers.
            //
            OracleScTextMarkerTypeProvider.OracleScTextMarkerTypesInfo info =
                OracleScTextMarkerTypeProvider.s_vInstance.m_vTextMarkerTypesInfo;

            IVsTextLineMarker[] pMarker = new IVsTextLineMarker[1];

            foreach (OracleScCodeDiffMarkerDescriptor marker in markerList)
            {
                // Each marker covers whole lines from column 0 of the start line to column 0 of
                // the end line, so the end line itself is not highlighted; a marker the buffer
                // does not create is left out of the list.
                m_vTextLines.CreateLineMarker(
                    info.GetMarkerId(marker.m_vMarkerKind),
                    marker.m_vStartLine,
                    0,
                    marker.m_vEndLine,
                    0,
                    null,
                    pMarker);

                if (pMarker[0] != null)
                {
                    m_vCurrentMarkers.Add(pMarker[0]);
                }
            }
        }

        private void ProcessSizeChanged(object sender, EventArgs e)
        {
            // Only position and size change; 0x0004 leaves the Z order as it is.
            OracleEXTWin32.SetWindowPos(m_vEditorHwnd, IntPtr.Zero, 0, 0, this.Width, this.Height, /* SWP_NOZORDER */ 0x0004);
        }

        public void ScrollTextView(int iBar, int iFirstVisibleUnit)
        {
            // Before the window is created these calls do nothing.
            if (m_vTextView != null)
            {
                m_vTextView.SetScrollPosition(iBar, iFirstVisibleUnit);
            }
        }

        // This method always positions the cursor at column 0 of the specified line.
        //
        public void SetTextViewCaretPosition(int iNewLine)
        {
            if (m_vTextView != null)
            {
                m_vTextView.SetCaretPos(iNewLine, 0);
            }
        }

        #region IOleCommandTarget interface methods

        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            return m_vCommandTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            return m_vCommandTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }

        #endregion

        #region IVsTextViewEvents interface methods

        void IVsTextViewEvents.OnChangeCaretLine(IVsTextView pView, int iNewLine, int iOldLine)
        {
            if (TextViewCaretLineChanged != null)
            {
                TextViewCaretLineChanged(this, new OracleScTextViewChangeCaretLineArgs(pView, iNewLine, iOldLine));
            }
        }

        void IVsTextViewEvents.OnChangeScrollInfo(
            IVsTextView pView,
            int iBar,
            int iMinUnit,
            int iMaxUnits,
            int iVisibleUnits,
            int iFirstVisibleUnit)
        {
            if (TextViewScrollInfoChanged != null)
            {
                TextViewScrollInfoChanged(
                    this,
                    new OracleScTextViewChangeScrollInfoArgs(pView, iBar, iMinUnit, iMaxUnits, iVisibleUnits, iFirstVisibleUnit));
            }
        }

        void IVsTextViewEvents.OnKillFocus(IVsTextView pView)
        {
            if (TextViewFocusChanged != null)
            {
                TextViewFocusChanged(this, new OracleScTextViewFocusArgs(pView, false));
            }
        }

        void IVsTextViewEvents.OnSetBuffer(IVsTextView pView, IVsTextLines  pBuffer)
        {
            if (TextViewBufferChanged != null)
            {
                TextViewBufferChanged(this, new OracleScTextViewSetBufferArgs(pView, pBuffer));
            }
        }

        void IVsTextViewEvents.OnSetFocus(IVsTextView pView)
        {
            // Handle the case where Visual Studio tries to take focus away from our parent UI.
            // The SetFocusActive flag should be true when OnGotFocus is manually focusing us.
            if (!m_vSetFocusActive)
            {
                // Outside OnGotFocus the editor gained focus directly, so this control is selected
                // so its parent UI treats it as focused.
                this.Select();
            }

            if (TextViewFocusChanged != null)
            {
                // The focus argument is true here and false in OnKillFocus, so handlers can tell gain
                // from loss by that value.
                TextViewFocusChanged(this, new OracleScTextViewFocusArgs(pView, true));
            }
        }

        #endregion

        #region IVsTextLinesEvents interface methods

        void IVsTextLinesEvents.OnChangeLineAttributes(int iFirstLine, int iLastLine)
        {
            if (TextLinesLineAttributesChanged != null)
            {
                TextLinesLineAttributesChanged(this, new OracleScTextLinesChangeLineAttributesArgs(iFirstLine, iLastLine));
            }
        }

        void IVsTextLinesEvents.OnChangeLineText(TextLineChange[] pTextLineChange, int fLast)
        {
            m_vBufferTextString = null;
            if (TextLinesLineTextChanged != null)
            {
                TextLinesLineTextChanged(this, new OracleScTextLinesChangeLineTextArgs(pTextLineChange, fLast));
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Event connections are removed before the window and buffer references are dropped,
            // so no more callbacks reach a disposed control.
            if (m_vTextLinesEventsCookie != 0)
            {
                IConnectionPointContainer pCPContainer = m_vTextLines as IConnectionPointContainer;
                if (pCPContainer != null)
                {
                    IConnectionPoint pCP;
                    Guid refIID = typeof(IVsTextLinesEvents).GUID;

                    pCPContainer.FindConnectionPoint(ref refIID, out pCP);

                    if (pCP != null)
                    {
                        pCP.Unadvise(m_vTextLinesEventsCookie);
                    }
                }
            }

            if (m_vTextViewEventsCookie != 0)
            {
                IConnectionPointContainer pCPContainer = m_vTextView as IConnectionPointContainer;
                if (pCPContainer != null)
                {
                    IConnectionPoint pCP;
                    Guid refIID = typeof(IVsTextViewEvents).GUID;

                    pCPContainer.FindConnectionPoint(ref refIID, out pCP);

                    if (pCP != null)
                    {
                        pCP.Unadvise(m_vTextViewEventsCookie);
                    }
                }
            }

            // Make sure that we release the handle when we are disposed. After the call to
            // ReleaseHandle the window will no longer receive messages, which is important
            // because we don't want to send messages to a destroyed window.
            //
            if (m_vNativeWindow != null)
            {
                m_vNativeWindow.ReleaseHandle();
                m_vNativeWindow = null;
            }

            if (m_vCodeWindow != null)
            {
                IVsWindowPane pWindowPane = m_vCodeWindow as IVsWindowPane;
            
                if (pWindowPane != null)
                {
                    // Closing the pane takes down the editor window that was created inside this
                    // control's handle.
                    pWindowPane.ClosePane();
                }

                m_vCodeWindow = null;
            }

            if (m_vTextBuffer != null)
            {
                m_vTextBuffer = null;
            }

            m_vTextLines = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.SizeChanged += new System.EventHandler(this.ProcessSizeChanged);
        }

        protected string m_vBufferTextString;
        protected bool m_vReadOnly;
        protected OracleVSGCmdTarget m_vCommandTarget;
        protected IVsCodeWindow m_vCodeWindow;
        protected IVsTextView m_vTextView;
        protected IntPtr m_vEditorHwnd;
        protected IVsTextBuffer m_vTextBuffer;
        protected IVsTextLines m_vTextLines;
        protected NativeWindow m_vNativeWindow;
        private uint m_vTextViewEventsCookie;
        private uint m_vTextLinesEventsCookie;
        private bool m_vSetFocusActive;

        private IContainer components;

        public static Guid s_vVSBufferDetectLangSidGuid = new Guid(0x17F375AC, 0xC814, 0x11D1, 0x88, 0xAD, 0x00,
            0x00, 0xF8, 0x75, 0x79, 0xD2);

        public class OracleCompareEditorControlNativeWindow : NativeWindow, IOracleScTranslateAccelerator
        {
            public OracleCompareEditorControlNativeWindow(OracleScEditorControl editor)
            {
                m_vEditor = editor;
            }

            public int TranslateAccelerator(MSG[] lpmsg)
            {
                // Accelerators go to the text view's pane; S_FALSE is returned when the view or
                // pane is missing, so the message is left unhandled.
                if (m_vEditor.m_vTextView != null)
                {
                    IVsWindowPane pWindowPane = m_vEditor.m_vTextView as IVsWindowPane;

                    if (pWindowPane != null)
                    {
                        return pWindowPane.TranslateAccelerator(lpmsg);
                    }
                }

                return VSConstants.S_FALSE;
            }

            private OracleScEditorControl m_vEditor;
        }
    }
}
