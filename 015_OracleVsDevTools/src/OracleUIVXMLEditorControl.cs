using System;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using System.ComponentModel;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools
{
    // -------------------------------------------------------------------------------------------
    // Editor Pane Definition.
    // -------------------------------------------------------------------------------------------

    public class OracleUIVXMLEditorControl
        : UserControl, IOleCommandTarget
    {
        #region Embedded Nativewindow customized for vxmleditor
        /// <summary>
        /// Nested native window that subclasses the editor's primary text view so accelerators
        /// reaching that window are offered to the code window pane first.
        /// </summary>
        public class OracleCompareEditorControlNativeWindow : NativeWindow, IOracleTranslateAccelerator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="editor"></param>
            public OracleCompareEditorControlNativeWindow(OracleUIVXMLEditorControl editor)
            {
                m_vEditor = editor;
            }

            /// <summary>
            /// Handles TranslateAccelerator 
            /// First C is passed to the editor window, if that does not handle the command, VSTAAStatus is returned and 
            /// this function is called the command is passed on to VS which lets the parent window handle it first.
            /// </summary>
            /// <param name="lpmsg"></param>
            /// <returns> S_OK for handled keys, VSTAAStatus for unhandled keys</returns>
            public int TranslateAccelerator(MSG[] lpmsg)
            {
                // Before the editor window is created there is no view, so every accelerator is
                // reported as unhandled.
                if (m_vEditor.m_vTextView != null)
                {
                    //
                    // Only pass the accelerator to the editor if the return
                    // code is VSTAAStatus: meaning that the editor did not
                    // handle the accelerator.
                    IVsWindowPane vxdt =
                        m_vEditor.m_vTextView as IVsWindowPane;
                    if (vxdt != null)
                    {
                        // The pane's own result is returned unchanged, so a key the pane does not
                        // handle reaches the caller with the pane's own status and is passed on
                        // from there.
                        return
                            vxdt.TranslateAccelerator(lpmsg);
                    }
                }

                // S_FALSE tells the caller the key was not consumed here and should continue down
                // the normal translation path.
                return
                    (int)Microsoft.VisualStudio.VSConstants.S_FALSE;
            }



            // Fields
            private OracleUIVXMLEditorControl m_vEditor;
        } 
        #endregion

        /// <summary>
        /// The doc view is kept because PreProcessMessage forwards every message to its window
        /// pane, so it must not be null.
        /// </summary>
        public OracleUIVXMLEditorControl(OracleVSGDocView vsgDocView)
        {
            m_VSGDocView = vsgDocView;
            InitializeComponent();
            // The command target starts with no next target; it is chained to the view's filter
            // chain only once the editor window exists.
            m_vCommandTarget = new OracleVSGCmdTarget();

        }

        /// <summary>
        /// Set on a left button press and cleared on mouse leave, so it tracks pointer clicks
        /// rather than key presses despite its name.
        /// </summary>
        internal bool KeyDownHappnedOnCodeWin { get; private set; }

        /// <summary>
        /// Queries the package's OLE service provider directly and wraps the returned pointer as a
        /// managed interface of the requested type.
        /// </summary>
        internal InterfaceType QueryService<InterfaceType>(Type serviceType) where InterfaceType : class
        {
            Guid rGuidService = serviceType.GUID;
            Guid riid = typeof(InterfaceType).GUID;
            IntPtr ppvObject = IntPtr.Zero;
            InterfaceType rService = null;

            // Throws on a failed HRESULT instead of returning null, so callers never have to check
            // for a missing service.
            int hr = OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider.QueryService(ref rGuidService, ref riid, out ppvObject);
            
            if(ErrorHandler.Failed(hr))
                Marshal.ThrowExceptionForHR(hr);

            try
            {
                // Getting the managed wrapper adds its own reference, so the raw pointer from
                // QueryService is always released afterwards, even if the cast throws.
                rService =
                    (InterfaceType)Marshal.GetObjectForIUnknown(ppvObject);
            }
            finally
            {
                if (ppvObject != IntPtr.Zero)
                    Marshal.Release(ppvObject);
            }

            return rService;
        }

        /// <summary>
        /// The native window handle is released before the code window pane is closed, so the
        /// subclass is not left on a window that is being destroyed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Release the child window handle that was assigned to this class
            // in CreateEditorWindow.
            if (m_vNativeWindow != null)
            {
                m_vNativeWindow.ReleaseHandle();
                m_vNativeWindow = null;
            }

            if (m_vCodeWindow != null)
            {
                IVsWindowPane p = m_vCodeWindow as IVsWindowPane;
                if (p != null)
                    p.ClosePane();

                m_vCodeWindow = null;
            }
            if (m_vTextBuffer != null)
            {
                m_vTextBuffer = null;
            }
            // Only the managed references are dropped here; the buffer object itself is not closed
            // by this method.
            m_vTextLines = null;

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.SizeChanged += new EventHandler(ProcessSizeChanged);
        }

        /// <summary>
        /// Gets or Sets the text string in the buffer
        /// if the editor window has not been created, Creates it first, 
        /// sets it the text in the buffer
        /// </summary>
        public string BufferTextString
        {
            // Reading the text forces the editor window to be created, so this property works
            // before the control has loaded.
            get
            {
                if (m_vCodeWindow == null)
                {
                    CreateEditorWindow();
                }
                // The text is read from the buffer on every call, so edits typed into the
                // editor after the last set are seen by this getter.
                if (m_vTextLines != null)
                {
                    int iLine;
                    int iLineIndex;
                    m_vTextLines.GetLastLineIndex(out iLine, out iLineIndex);
                    // The range from (0,0) to the last line and index covers the whole buffer, so
                    // this returns the full text.
                    m_vTextLines.GetLineText(0, 0, iLine, iLineIndex, out m_vBufferTextString);
                }
                return (m_vBufferTextString);
            }
            // A null value is stored as an empty string, so setting null clears the buffer.
            set
            {
                if (m_vCodeWindow == null)
                {
                    CreateEditorWindow();
                }
                m_vTextView.ClearSelection(1);
                string sText = string.Empty;
                if (value != null)
                    sText = value;

                IntPtr ptr = IntPtr.Zero;
                try
                {
                    // ReplaceLines takes a native pointer and a character count, so the text is
                    // copied to CoTaskMem and freed in the finally block.
                    ptr = Marshal.StringToCoTaskMemAuto(sText);

                    int iLine;
                    int iLineIndex;
                    m_vTextLines.GetLastLineIndex(out iLine, out iLineIndex);
                    // A read-only buffer would reject ReplaceLines, so the flag is cleared for the
                    // replacement and then set again.
                    if (ReadOnly == true)
                    {
                        ReadOnly = false;
                        m_vTextLines.ReplaceLines(0, 0, iLine, iLineIndex, ptr, sText.Length, null);
                        ReadOnly = true;
                    }
                    else
                    {
                        // The whole existing range is replaced, so the new text overwrites
                        // everything rather than being inserted.
                        m_vTextLines.ReplaceLines(0, 0, iLine, iLineIndex, ptr, sText.Length, null);
                    }
                }
                finally
                {

                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(ptr);
                    }
                }

                // The cache is only updated after a successful replace, so a failure leaves the
                // previous cached value in place.
                m_vBufferTextString = sText;

                // The caret goes back to the start, because after a full replace its old position
                // no longer matches the new text.
                m_vTextView.SetCaretPos(0, 0);
            }
        }

        /// <summary>
        /// Gets or Sets the readonly flag on the editor buffer
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return (m_vReadOnly);
            }
            set
            {
                // Setting the same value does nothing, so the buffer's state flags are only
                // rewritten on a real change.
                if (m_vReadOnly != value)
                {
                    m_vReadOnly = value;
                    // If the buffer does not exist yet, only the field is set; CreateEditorWindow
                    // applies it when the buffer is built.
                    if (m_vTextBuffer != null)
                    {
                        int hr;
                        uint flags;

                        hr = m_vTextBuffer.GetStateFlags(out flags);
                        OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

                        // Read-only is expressed by toggling the BSF_USER_READONLY bit on the existing
                        // flags while keeping all other bits unchanged.
                        flags = (m_vReadOnly == true) ? flags | (uint)BUFFERSTATEFLAGS.BSF_USER_READONLY :
                            flags & ~(uint)BUFFERSTATEFLAGS.BSF_USER_READONLY;

                        hr = m_vTextBuffer.SetStateFlags(flags);
                        OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Active Language Service to be Assigned to
        /// the editor window.
        /// </summary>
        public Guid ActiveLanguageService
        {
            get
            {
                return (m_vActiveLanguageService);
            }
            set
            {
                // The new language service is only pushed to the buffer if it exists; otherwise
                // only the field changes.
                if (m_vActiveLanguageService != value)
                {
                    m_vActiveLanguageService = value;

                    if (m_vTextBuffer != null)
                    {
                        int hr = m_vTextBuffer.SetLanguageServiceID(ref m_vActiveLanguageService);
                        OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Document ID which is stored as a property in the buffer
        /// </summary>
        public string DocumentID
        {
            get
            {
                return (m_vDocumentID);
            }
            // Null is stored as an empty string, so the getter never returns null.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (m_vDocumentID != value)
                {
                    m_vDocumentID = value;

                    // This direct cast throws if the buffer is null, so DocumentID must not be set
                    // before the editor window has been created.
                    IVsUserData userDataBuffer = (IVsUserData)m_vTextBuffer;
                    if (userDataBuffer != null)
                    {
                        // The same key is written in CreateEditorWindow, so the ID on the buffer
                        // stays in sync whenever either path runs.
                        Guid idGuid = OracleVSGCodeDocDataBase.guidIdUserData;
                        int hr = userDataBuffer.SetData(ref idGuid, m_vDocumentID);
                        OracleSVCDbg.ThrowIf(ErrorHandler.Failed(hr));
                    }

                }
            }
        }

        #region Variables
        private System.ComponentModel.IContainer components;

        protected string m_vBufferTextString;

        protected bool m_vReadOnly;

        private OracleVSGDocView m_VSGDocView;

        protected IVsCodeWindow m_vCodeWindow;

        protected IVsTextView m_vTextView;

        protected IntPtr m_vEditorHwnd;

        protected IVsTextBuffer m_vTextBuffer;

        protected IVsTextLines m_vTextLines;

        protected NativeWindow m_vNativeWindow;

        protected OracleVSGCmdTarget m_vCommandTarget;

        private Guid m_xmlEditorGuid = new Guid("{f6819a78-a205-47b5-be1c-675b3c7f0b8e}");

        /// <summary>
        /// CreateEditorWindow assigns m_xmlEditorGuid to the buffer and does not use this field;
        /// this value only reaches the buffer through the ActiveLanguageService setter.
        /// </summary>
        protected Guid m_vActiveLanguageService = OracleRESSat.guidPLSQLLanguageService;

        protected string m_vDocumentID = string.Empty;

        /// <summary>
        /// Buffer user-data key that CreateEditorWindow sets to false so the buffer does not choose
        /// its language service by itself.
        /// </summary>
        public static Guid s_vVSBufferDetectLangSidGuid = new Guid(0x17f375ac, 0xc814, 0x11d1, 0x88, 0xad, 0, 0, 0xf8, 0x75, 0x79, 0xd2);

        #endregion Variables

        #region Editor Window Commands
        /// <summary>
        /// Initializes the text editor window.
        /// </summary>
        private void CreateEditorWindow()
        {
            // Builds the text buffer, configures it, then creates the code window on top of it.
            // The order matters: the buffer must be fully configured before SetBuffer, and the
            // pane must exist before its view handle can be subclassed.
            int iRc;
            object oTBResult;
            IObjectWithSite ows;
            Guid riid;
            Guid clsidLang;
            Guid clsidEditor;
            string sInitText;

            //
            //Get the editor services...
            //
            riid = typeof(IVsCodeWindow).GUID;
            riid = typeof(IVsTextBuffer).GUID;
            // Objects created locally by CLSID need a site before use, so SetSite runs before any
            // buffer call.
            oTBResult = OracleProviderInterfaceUtilities.CreateLocalObjectFromClsID(typeof(VsTextBufferClass).GUID);
            ows = oTBResult as IObjectWithSite;
            if (ows != null)
            {
                ows.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            }
            m_vTextBuffer = oTBResult as IVsTextBuffer;
            OracleSVCDbg.ThrowIf(m_vTextBuffer == null);

            //
            //Assign the XML editor language service to the buffer...
            //
            clsidLang = m_xmlEditorGuid;
            // The XML editor language service is always assigned here, whatever
            // ActiveLanguageService currently holds.
            iRc = m_vTextBuffer.SetLanguageServiceID(ref clsidLang);
            OracleSVCDbg.ThrowIf(iRc != VSConstants.S_OK);

            //
            //Setup buffer properties for the text buffer...
            //
            IVsUserData userData = (IVsUserData)m_vTextBuffer;

            // A fresh GUID string is stored under the IVsUserData interface GUID, so each buffer
            // created here carries a unique value under that key.
            string globalPropertyStr = Guid.NewGuid().ToString();

            riid = typeof(IVsUserData).GUID;
            iRc = userData.SetData(ref riid, globalPropertyStr);
            OracleSVCDbg.ThrowIf(ErrorHandler.Failed(iRc));

            clsidEditor = s_vVSBufferDetectLangSidGuid;
            // Language detection is turned off so the language service set above is not replaced
            // later.
            iRc = userData.SetData(ref clsidEditor, false);
            OracleSVCDbg.ThrowIf(ErrorHandler.Failed(iRc));

            clsidEditor = OracleVSGCodeDocDataBase.guidIdUserData;
            iRc = userData.SetData(ref clsidEditor, m_vDocumentID);
            OracleSVCDbg.ThrowIf(ErrorHandler.Failed(iRc));

            //
            //Initialize the editor buffer with no content ...
            //
            sInitText = String.Empty;
            // The buffer must be initialized before use; it starts empty and text is only loaded
            // through BufferTextString.
            iRc = m_vTextBuffer.InitializeContent(sInitText, sInitText.Length);
            OracleSVCDbg.ThrowIf(iRc != VSConstants.S_OK);

            //
            //Setup the readonly flag (if any) on the buffer ...
            //
            iRc = m_vTextBuffer.SetStateFlags((m_vReadOnly == true) ?
                (uint)BUFFERSTATEFLAGS.BSF_USER_READONLY : 0u);
            // This mirrors the ReadOnly setter: BSF_USER_READONLY is set when read-only and otherwise
            // the flags are cleared to zero.
            OracleSVCDbg.ThrowIf(iRc != VSConstants.S_OK);


            m_vTextLines = m_vTextBuffer as IVsTextLines;

            // 
            //Create the actual editor window on the previously created text buffer ...
            //
            oTBResult = OracleProviderInterfaceUtilities.CreateLocalObjectFromClsID(typeof(VsCodeWindowClass).GUID);
            ows = oTBResult as IObjectWithSite;
            if (ows != null)
            {
                ows.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            }
            m_vCodeWindow = oTBResult as IVsCodeWindow;

            // The result of SetBuffer is not checked, unlike the other calls in this method.
            iRc = m_vCodeWindow.SetBuffer(m_vTextLines);

            INITVIEW[] ppInitView = new INITVIEW[1];

            ppInitView[0].fSelectionMargin = 1;
            ppInitView[0].IndentStyle = vsIndentStyle.vsIndentStyleSmart;
            ppInitView[0].fWidgetMargin = 0;
            ppInitView[0].fVirtualSpace = 0;
            ppInitView[0].fDragDropMove = 1;
            ppInitView[0].fVisibleWhitespace = 0;

            // Drop-down bars and the splitter are disabled so the pane shows a single plain view.
            // The 512 bit in the view flags is added only when read-only.
            iRc = ((IVsCodeWindowEx)m_vCodeWindow).Initialize
                            ((uint)((_codewindowbehaviorflags.CWB_DISABLEDROPDOWNBAR) |
                                (_codewindowbehaviorflags.CWB_DISABLESPLITTER)),
                            VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter, null, null,
                            (uint)(5251 | (m_vReadOnly ? 512 : 0) | 16384),
                            ppInitView);

            OracleSVCDbg.ThrowIf(m_vCodeWindow as IVsWindowPane == null);
            iRc = ((IVsWindowPane)m_vCodeWindow).SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            OracleSVCDbg.ThrowIf(iRc != VSConstants.S_OK);

            // The pane is created as a child of this control with the control's current size;
            // later resizes are applied by ProcessSizeChanged.
            iRc = ((IVsWindowPane)m_vCodeWindow).CreatePaneWindow(this.Handle, 0, 0, this.Width, this.Height, out m_vEditorHwnd);
            OracleSVCDbg.ThrowIf(iRc != VSConstants.S_OK);

            iRc = m_vCodeWindow.GetPrimaryView(out m_vTextView);
            OracleSVCDbg.ThrowIf(iRc != VSConstants.S_OK);

            //
            //Assign the main Native window handle to this control so that
            //there is a single common handle all handle the keyboard
            //commands that are not passed to the editor window ...
            m_vNativeWindow =
                new OracleCompareEditorControlNativeWindow(this);

            // The primary view's own window is subclassed, so accelerators reaching it go through
            // OracleCompareEditorControlNativeWindow.
            m_vNativeWindow.AssignHandle(m_vTextView.GetWindowHandle());

            IOleCommandTarget icmd;
            // This control is added to the view's command filter chain; the next target returned
            // by AddCommandFilter becomes the fallback for m_vCommandTarget.
            m_vTextView.AddCommandFilter(this, out icmd);

            if (icmd != null)
            {
                m_vCommandTarget.NextCmdTarget = icmd;
            }
        }
        #endregion Editor Window Commands

        #region Sizing Routines
        /// <summary>
        /// Creation is lazy and guarded, so whichever comes first, load or a BufferTextString
        /// access, builds the window exactly once.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (m_vCodeWindow == null)
            {
                CreateEditorWindow();
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Focus is handed to the editor pane's window; before that window exists the control keeps
        /// the focus itself.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (m_vEditorHwnd != IntPtr.Zero)
                OracleEXTWin32.SetFocus(m_vEditorHwnd);

            base.OnGotFocus(e);
        }
        #endregion Sizing Routines

        #region Keyboard Pre and Post Processing Routines
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_MOUSELEAVE = 0x02A3;

        /// <summary>
        /// Every message is finally forwarded to the doc view's window pane, so that pane decides
        /// whether the message was handled.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == WM_LBUTTONDOWN)
            {
                KeyDownHappnedOnCodeWin = true;
            }
            else if (msg.Msg == WM_MOUSELEAVE)
            {
                KeyDownHappnedOnCodeWin = false;
            }

            if (msg.Msg == WM_KEYDOWN)
            {
                //
                //Build the MSG structure for the Text editor pane...
                // 
                MSG[] m = new MSG[1];
                m[0].hwnd = msg.HWnd;
                m[0].lParam = msg.LParam;
                m[0].wParam = msg.WParam;
                m[0].message = (uint)msg.Msg;

                // Throws if the filter keys service is unavailable, so every key down depends on
                // this service.
                IVsFilterKeys2 iVsFilterKeys2 = QueryService<IVsFilterKeys2>(typeof(SVsFilterKeys));

                //Let the environment translate the keystroke in the text editor scope...
                Guid scopeOut;
                uint cmdOut; int byPassOut; int trapped;
                // The keystroke is translated in the text editor keyboard scope so editor bindings
                // apply; the outputs are ignored, and the result never changes the return value.
                iVsFilterKeys2.TranslateAcceleratorEx(m,
                                        (uint)(__VSTRANSACCELEXFLAGS.VSTAEXF_UseTextEditorKBScope | __VSTRANSACCELEXFLAGS.VSTAEXF_AllowModalState),
                                        0, null,
                                        out scopeOut, out cmdOut, out byPassOut, out trapped);
            }
            return m_VSGDocView.VSGWindowPane.PreProcessMessage(ref msg);
        }

        // Inherit Key Bindings from the Environment("Visual Studio Settings");
        public static int InheritKeyBindings(IVsWindowFrame frame)
        {
            // Makes the frame use the text editor factory's key bindings, so keys in this frame
            // follow the user's editor settings.
            Guid g = VSConstants.GUID_TextEditorFactory;
            return (frame.SetGuidProperty((int)__VSFPROPID.VSFPROPID_InheritKeyBindings, ref g));
        }
        #endregion Keyboard Pre and Post Processing Routines

        /// <summary>
        /// Process the Size change events and repaint the editor window on these changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProcessSizeChanged(object sender, EventArgs e)
        {
            // The pane is stretched to fill the control; 0x0004 is the Win32 SWP_NOZORDER flag, so
            // the window's Z-order is left as it is.
            OracleEXTWin32.SetWindowPos(m_vEditorHwnd, IntPtr.Zero, 0, 0, this.Width, this.Height, 0x0004);
        }


        #region IOleCommandTarget Members

        /// <summary>
        /// Implements the IOleCommandTarget:Exec interface 
        /// </summary>
        /// <param name="pguidCmdGroup"></param>
        /// <param name="nCmdID"></param>
        /// <param name="nCmdexecopt"></param>
        /// <param name="pvaIn"></param>
        /// <param name="pvaOut"></param>
        /// <returns></returns>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // All commands are delegated to m_vCommandTarget, which falls back to the view's next
            // filter once CreateEditorWindow has chained it.
            return m_vCommandTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        /// <summary>
        /// Implements the IOleCommandTarget:QueryStatus interface 
        /// </summary>
        /// <param name="pguidCmdGroup"></param>
        /// <param name="cCmds"></param>
        /// <param name="prgCmds"></param>
        /// <param name="pCmdText"></param>
        /// <returns></returns>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            return m_vCommandTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }
        #endregion
    }
}
