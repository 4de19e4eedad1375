// Stand-in for the Visual Studio shell (see Shell.cs): its UI service (IVsUIShell: message boxes
// answered with their default button and written out, document and tool windows in plain forms),
// the window frame that shows a view's pane in such a form, and the activity log (IVsActivityLog:
// entries kept as "source: description", one log for every host).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsPackage
{
    public partial class Shell : IVsUIShell, IVsActivityLog
    {
        /// <summary>
        /// Static, so every Shell instance adds to the same list. LogEntry takes a lock on the list
        /// itself before each add, so code that enumerates it while entries may still arrive needs
        /// the same lock.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        // Written to the console as they come (the example); the tests read the lists.
        public static bool Echo;
        /// <summary>
        /// One "title: text" entry for each ShowMessageBox call on this instance, in call order.
        /// Unlike Log, adds to this list take no lock.
        /// </summary>
        public readonly List<string> MessageBoxes = new List<string>();
        /// <summary>
        /// Every frame this shell has created and not yet closed, in creation order. CloseFrame
        /// removes a frame, and FindToolWindow searches this list.
        /// </summary>
        public readonly List<Frame> Frames = new List<Frame>();

        /// <summary>
        /// Every LogEntry overload ends here, and it always returns 0 (S_OK). Each entry is stored
        /// whatever its type, but only error entries are echoed, and only while Echo is set.
        /// </summary>
        public int LogEntry(uint actType, string pszSource, string pszDescription)
        {
            lock (Log) Log.Add(pszSource + ": " + pszDescription);
            // An error entry: what failed, the exception's message and the first frame of the
            // code it was thrown in (past the runtime's and the package's throw helpers).
            if (Echo && actType == (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_ERROR)
            {
                // (lines: what failed, the exception's source, its message, its stack)
                string[] lines = pszDescription.Replace("<![CDATA[", "").Replace("]]>", "").Split('\n');
                // For a description such as "Open failed\nSource\n  boom\n  at A.B()", lines[2]
                // trims to "boom". With fewer than three lines the message is empty, and only
                // lines[0] is printed.
                string message = lines.Length > 2 ? lines[2].Trim() : "";
                // Picks the first stack line that starts with "at " and belongs neither to System
                // nor to a throw helper. It stays null when there is no such line, and then no
                // frame is printed.
                string frame = Array.Find(lines, l => l.Trim().StartsWith("at ") && !l.Trim().StartsWith("at System.") && !l.Contains("ThrowIf") && !l.Contains("ThrowOnFailure"));
                // The frame is cut at " [0x" and only the part before it is kept. For example, "at
                // A.B() [0x0001c] in x.cs:12" prints as "at A.B()".
                Console.WriteLine("activity log: {0}{1}{2}", lines[0], message == "" ? "" : "\n    " + message, frame == null ? "" : "\n    " + frame.Split(new[] { " [0x" }, StringSplitOptions.None)[0].Trim());
            }
            return 0;
        }
        /// <summary>
        /// The GUID, HRESULT and path arguments of these overloads are dropped. Only the entry
        /// type, source and description reach LogEntry.
        /// </summary>
        public int LogEntryGuid(uint actType, string pszSource, string pszDescription, Guid guid) { return LogEntry(actType, pszSource, pszDescription); }
        public int LogEntryHr(uint actType, string pszSource, string pszDescription, int hr) { return LogEntry(actType, pszSource, pszDescription); }
        public int LogEntryGuidHr(uint actType, string pszSource, string pszDescription, Guid guid, int hr) { return LogEntry(actType, pszSource, pszDescription); }
        public int LogEntryPath(uint actType, string pszSource, string pszDescription, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
        public int LogEntryGuidPath(uint actType, string pszSource, string pszDescription, Guid guid, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
        public int LogEntryHrPath(uint actType, string pszSource, string pszDescription, int hr, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
        public int LogEntryGuidHrPath(uint actType, string pszSource, string pszDescription, Guid guid, int hr, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }

        /// <summary>
        /// No window is shown: the box is recorded and, with Echo set, printed. Any button set
        /// other than Yes/No answers OK (1), so an OK/Cancel box always answers OK. A Yes/No box
        /// answers Yes (6) when its first button is the default, and No (7) otherwise.
        /// </summary>
        public int ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult)
        {
            MessageBoxes.Add(pszTitle + ": " + pszText);
            if (Echo)
                Console.WriteLine("message box: {0}: {1}", pszTitle, pszText);
            // IDOK 1, IDYES 6, IDNO 7
            pnResult = msgbtn != OLEMSGBUTTON.OLEMSGBUTTON_YESNO ? 1 : msgdefbtn == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST ? 6 : 7;
            return 0;
        }

        // A document window: the view's pane in a form, shown when the frame is.
        public int CreateDocumentWindow(uint grfCDW, string pszMkDocument, IVsUIHierarchy pUIH, uint itemid, IntPtr punkDocView, IntPtr punkDocData, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidCmdUI, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszOwnerCaption, string pszEditorCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame)
        {
            // The document window gets Guid.Empty as its persistence slot, which FindToolWindow
            // never matches. So only tool windows can be found by slot.
            Frame frame = new Frame(this, Marshal.GetObjectForIUnknown(punkDocView), Guid.Empty);
            // A zero doc-data pointer is stored as null rather than converted.
            frame.Properties[(int)__VSFPROPID.VSFPROPID_DocData] = punkDocData == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(punkDocData);
            frame.Properties[(int)__VSFPROPID.VSFPROPID_pszMkDocument] = pszMkDocument;
            frame.Properties[(int)__VSFPROPID.VSFPROPID_Hierarchy] = pUIH;
            frame.Properties[(int)__VSFPROPID.VSFPROPID_ItemID] = itemid;
            frame.Properties[(int)__VSFPROPID.VSFPROPID_OwnerCaption] = pszOwnerCaption;
            frame.Properties[(int)__VSFPROPID.VSFPROPID_EditorCaption] = pszEditorCaption;
            // The cookie is the frame's position in Frames, counting tool windows too. With two
            // frames already open, the new document window gets 3.
            frame.Properties[(int)__VSFPROPID.VSFPROPID_DocCookie] = Frames.Count + 1;
            Frames.Add(frame);
            // The frame is returned without being shown. Its form is created only when the caller
            // calls Show.
            ppWindowFrame = frame;
            return 0;
        }

        // A tool window: the tool's pane in a form.
        public int CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot, ref Guid rguidAutoActivate, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame)
        {
            // The tool object is already a managed object here, so it is used as the view
            // directly. Its persistence slot is kept so that FindToolWindow can find it.
            Frame frame = new Frame(this, punkTool, rguidPersistenceSlot);
            // Frame.Caption prefers this property over the owner and editor captions that document
            // windows set.
            frame.Properties[(int)__VSFPROPID.VSFPROPID_Caption] = pszCaption;
            Frames.Add(frame);
            ppWindowFrame = frame;
            return 0;
        }
        public int FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame)
        {
            // The slot is copied because a ref parameter cannot be used inside the lambda below.
            Guid slot = rguidPersistenceSlot;
            // Returns the first frame in creation order whose slot matches. An empty slot never
            // matches anything, even a document window's Guid.Empty.
            ppWindowFrame = Frames.Find(f => f.PersistenceSlot == slot && slot != Guid.Empty);
            return ppWindowFrame != null ? 0 : 1; // S_FALSE: no such tool window
        }
        /// <summary>
        /// The tool-window id is ignored, and the search is by slot only.
        /// </summary>
        public int FindToolWindowEx(uint grfFTW, ref Guid rguidPersistenceSlot, uint dwToolWinId, out IVsWindowFrame ppWindowFrame) { return FindToolWindow(grfFTW, ref rguidPersistenceSlot, out ppWindowFrame); }
        /// <summary>
        /// Returns a zero handle, so dialogs get no owner window.
        /// </summary>
        public int GetDialogOwnerHwnd(out IntPtr phwnd) { phwnd = IntPtr.Zero; return 0; }
        public int EnableModeless(int fEnable) { return 0; }
        public int SetWaitCursor() { return 0; }
        public int UpdateCommandUI(int fImmediateUpdate) { return 0; }
        public int RefreshPropertyBrowser(int dispid) { return 0; }
        /// <summary>
        /// Always the same fixed name.
        /// </summary>
        public int GetAppName(out string pbstrAppName) { pbstrAppName = "Visual Studio"; return 0; }

        /// <summary>
        /// The remaining IVsUIShell members do nothing: they set their out values to defaults and
        /// return E_NOTIMPL.
        /// </summary>
        public int GetToolWindowEnum(out IEnumWindowFrames ppenum) { ppenum = default(IEnumWindowFrames); return VSConstants.E_NOTIMPL; }
        public int GetDocumentWindowEnum(out IEnumWindowFrames ppenum) { ppenum = default(IEnumWindowFrames); return VSConstants.E_NOTIMPL; }
        public int SetErrorInfo(int hr, string pszDescription, uint dwReserved, string pszHelpKeyword, string pszSource) { return VSConstants.E_NOTIMPL; }
        public int ReportErrorInfo(int hr) { return VSConstants.E_NOTIMPL; }
        public int SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled) { pbstrDocumentNew = default(string); pfCanceled = default(int); return VSConstants.E_NOTIMPL; }
        public int SetupToolbar(IntPtr hwnd, IVsToolWindowToolbar ptwt, out IVsToolWindowToolbarHost pptwth) { pptwth = default(IVsToolWindowToolbarHost); return VSConstants.E_NOTIMPL; }
        public int SetForegroundWindow() { return VSConstants.E_NOTIMPL; }
        public int TranslateAcceleratorAsACmd(Microsoft.VisualStudio.OLE.Interop.MSG[] pMsg) { return VSConstants.E_NOTIMPL; }
        public int UpdateDocDataIsDirtyFeedback(uint docCookie, int fDirty) { return VSConstants.E_NOTIMPL; }
        public int PostExecCommand(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, ref object pvaIn) { return VSConstants.E_NOTIMPL; }
        public int ShowContextMenu(uint dwCompRole, ref Guid rclsidActive, int nMenuId, POINTS[] pos, Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget pCmdTrgtActive) { return VSConstants.E_NOTIMPL; }
        public int SetMRUComboText(ref Guid pguidCmdGroup, uint dwCmdID, string lpszText, int fAddToList) { return VSConstants.E_NOTIMPL; }
        public int SetToolbarVisibleInFullScreen(Guid[] pguidCmdGroup, uint dwToolbarId, int fVisibleInFullScreen) { return VSConstants.E_NOTIMPL; }
        public int GetVSSysColor(VSSYSCOLOR dwSysColIndex, out uint pdwRGBval) { pdwRGBval = default(uint); return VSConstants.E_NOTIMPL; }
        public int SetMRUComboTextW(Guid[] pguidCmdGroup, uint dwCmdID, string pwszText, int fAddToList) { return VSConstants.E_NOTIMPL; }
        public int PostSetFocusMenuCommand(ref Guid pguidCmdGroup, uint nCmdID) { return VSConstants.E_NOTIMPL; }
        public int GetCurrentBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = default(IVsWindowFrame); pbstrData = default(string); ppunk = default(object); return VSConstants.E_NOTIMPL; }
        public int AddNewBFNavigationItem(IVsWindowFrame pWindowFrame, string bstrData, object punk, int fReplaceCurrent) { return VSConstants.E_NOTIMPL; }
        public int OnModeChange(DBGMODE dbgmodeNew) { return VSConstants.E_NOTIMPL; }
        public int GetErrorInfo(out string pbstrErrText) { pbstrErrText = default(string); return VSConstants.E_NOTIMPL; }
        public int GetOpenFileNameViaDlg(VSOPENFILENAMEW[] pOpenFileName) { return VSConstants.E_NOTIMPL; }
        public int GetSaveFileNameViaDlg(VSSAVEFILENAMEW[] pSaveFileName) { return VSConstants.E_NOTIMPL; }
        public int GetDirectoryViaBrowseDlg(VSBROWSEINFOW[] pBrowse) { return VSConstants.E_NOTIMPL; }
        public int CenterDialogOnWindow(IntPtr hwndDialog, IntPtr hwndParent) { return VSConstants.E_NOTIMPL; }
        public int GetPreviousBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = default(IVsWindowFrame); pbstrData = default(string); ppunk = default(object); return VSConstants.E_NOTIMPL; }
        public int GetNextBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = default(IVsWindowFrame); pbstrData = default(string); ppunk = default(object); return VSConstants.E_NOTIMPL; }
        public int GetURLViaDlg(string pszDlgTitle, string pszStaticLabel, string pszHelpTopic, out string pbstrURL) { pbstrURL = default(string); return VSConstants.E_NOTIMPL; }
        public int RemoveAdjacentBFNavigationItem(RemoveBFDirection rdDir) { return VSConstants.E_NOTIMPL; }
        public int RemoveCurrentNavigationDupes(RemoveBFDirection rdDir) { return VSConstants.E_NOTIMPL; }

        /// <summary>
        /// A window frame: a form that holds the view's pane (IVsWindowPane), sited on the shell,
        /// and the frame's properties as the package set them.
        /// </summary>
        public class Frame : IVsWindowFrame
        {
            /// <summary>
            /// Used to site the pane when the form is first built, and to remove this frame from
            /// the shell's Frames on close.
            /// </summary>
            readonly Shell m_shell;
            /// <summary>
            /// The object shown in the frame: a document view or a tool. Only an IVsWindowPane gets
            /// a window built for it, and it may also be null.
            /// </summary>
            public readonly object View;
            public readonly Guid PersistenceSlot;
            /// <summary>
            /// Keyed by __VSFPROPID values. The constructor fills DocView and SPFrame, the creating
            /// shell method adds the rest, and SetProperty or SetGuidProperty can add or replace
            /// any entry.
            /// </summary>
            public readonly Dictionary<int, object> Properties = new Dictionary<int, object>();
            /// <summary>
            /// Null until the first Show, which builds the form. Later calls to Show reuse it.
            /// </summary>
            public Form Form;

            public Frame(Shell shell, object view, Guid persistenceSlot)
            {
                m_shell = shell;
                View = view;
                PersistenceSlot = persistenceSlot;
                // These two are set for every frame, so GetProperty always answers DocView and
                // SPFrame.
                Properties[(int)__VSFPROPID.VSFPROPID_DocView] = view;
                Properties[(int)__VSFPROPID.VSFPROPID_SPFrame] = shell;
            }

            /// <summary>
            /// A string Caption property wins. Otherwise the owner and editor captions are joined:
            /// "Proj" and "Form1.cs [Design]" give "Proj Form1.cs [Design]". With neither set, " "
            /// trims to "".
            /// </summary>
            public string Caption
            {
                get
                {
                    object owner, editor, caption;
                    Properties.TryGetValue((int)__VSFPROPID.VSFPROPID_OwnerCaption, out owner);
                    Properties.TryGetValue((int)__VSFPROPID.VSFPROPID_EditorCaption, out editor);
                    Properties.TryGetValue((int)__VSFPROPID.VSFPROPID_Caption, out caption);
                    return caption as string ?? (owner + " " + editor).Trim();
                }
            }

            /// <summary>
            /// The first call builds the form, sites the pane and creates its window; every call
            /// then shows the form. It always returns 0.
            /// </summary>
            public int Show()
            {
                if (Form == null)
                {
                    Form = new Form();
                    Form.Text = Caption;
                    // Always 800 by 600. The pane window is sized to the form's client area.
                    Form.Size = new System.Drawing.Size(800, 600);
                    IVsWindowPane pane = View as IVsWindowPane;
                    if (pane != null)
                    {
                        IntPtr hwnd;
                        // The site is set before the pane window is created, so the pane already
                        // has the shell as its service provider while it builds its window.
                        pane.SetSite(m_shell);
                        // Reading Form.Handle creates the form's window handle. The pane window is
                        // placed at (0, 0) and filled to the client area.
                        pane.CreatePaneWindow(Form.Handle, 0, 0, Form.ClientSize.Width, Form.ClientSize.Height, out hwnd);
                        // FromHandle gives null for a window that is not a Windows Forms control,
                        // and such a window is left as it is. A control is given the form as
                        // parent only when it has none yet.
                        Control control = Control.FromHandle(hwnd);
                        if (control != null && control.Parent == null)
                            control.Parent = Form;
                    }
                    if (Echo)
                        Console.WriteLine("window: {0} ({1})", Caption, View == null ? "no view" : View.GetType().Name);
                }
                // The form is shown modeless, so Show returns at once.
                Form.Show();
                return 0;
            }
            /// <summary>
            /// Same as Show, so the form is activated as well.
            /// </summary>
            public int ShowNoActivate() { return Show(); }
            public int Hide() { if (Form != null) Form.Hide(); return 0; }
            /// <summary>
            /// Returns 0 (S_OK) when the form exists and is visible, and 1 (S_FALSE) otherwise,
            /// including before the first Show.
            /// </summary>
            public int IsVisible() { return Form != null && Form.Visible ? 0 : 1; }
            public int IsOnScreen(out int pfOnScreen) { pfOnScreen = IsVisible() == 0 ? 1 : 0; return 0; }
            /// <summary>
            /// The save options are ignored. The pane is closed before the form, and the frame is
            /// then dropped from the shell's Frames, so FindToolWindow no longer returns it.
            /// </summary>
            public int CloseFrame(uint grfSaveOptions)
            {
                IVsWindowPane pane = View as IVsWindowPane;
                if (pane != null)
                    pane.ClosePane();
                if (Form != null)
                    Form.Close();
                m_shell.Frames.Remove(this);
                return 0;
            }
            /// <summary>
            /// An unknown property leaves pvar null.
            /// </summary>
            public int GetProperty(int propid, out object pvar) { return Properties.TryGetValue(propid, out pvar) ? 0 : unchecked((int)0x80020003); } // DISP_E_MEMBERNOTFOUND
            /// <summary>
            /// Every set refreshes the form's title, so a caption change shows at once on a form
            /// that already exists.
            /// </summary>
            public int SetProperty(int propid, object var) { Properties[propid] = var; if (Form != null) Form.Text = Caption; return 0; }
            /// <summary>
            /// A missing or non-Guid value gives Guid.Empty and still returns 0.
            /// </summary>
            public int GetGuidProperty(int propid, out Guid pguid) { object v; pguid = Properties.TryGetValue(propid, out v) && v is Guid ? (Guid)v : Guid.Empty; return 0; }
            /// <summary>
            /// Unlike SetProperty, this does not refresh the form's title.
            /// </summary>
            public int SetGuidProperty(int propid, ref Guid rguid) { Properties[propid] = rguid; return 0; }
            /// <summary>
            /// riid is ignored: the view's IUnknown is returned whatever interface is asked for. A
            /// null view gives E_NOINTERFACE and a zero pointer.
            /// </summary>
            public int QueryViewInterface(ref Guid riid, out IntPtr ppv) { ppv = View == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(View); return View == null ? VSConstants.E_NOINTERFACE : 0; }
            public int SetFramePos(VSSETFRAMEPOS dwSFP, ref Guid rguidRelativeTo, int x, int y, int cx, int cy) { return VSConstants.E_NOTIMPL; }
            public int GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy) { pguidRelativeTo = default(Guid); px = default(int); py = default(int); pcx = default(int); pcy = default(int); return VSConstants.E_NOTIMPL; }
        }
    }
}
