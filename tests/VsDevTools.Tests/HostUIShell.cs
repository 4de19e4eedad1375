using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsDevTools.Tests
{
    // Stand-ins of the shell's UI service (IVsUIShell: message boxes answered with their default
    // button, the rest not implemented) and activity log (IVsActivityLog: entries kept as
    // "source: description", one log for every host) on the tests' host.
    public partial class PackageTests
    {
        internal partial class Host : IVsUIShell, IVsActivityLog
        {
            internal static readonly List<string> Log = new List<string>();

            public int LogEntry(uint actType, string pszSource, string pszDescription) { lock (Log) Log.Add(pszSource + ": " + pszDescription); return 0; }
            public int LogEntryGuid(uint actType, string pszSource, string pszDescription, Guid guid) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryHr(uint actType, string pszSource, string pszDescription, int hr) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryGuidHr(uint actType, string pszSource, string pszDescription, Guid guid, int hr) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryPath(uint actType, string pszSource, string pszDescription, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryGuidPath(uint actType, string pszSource, string pszDescription, Guid guid, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryHrPath(uint actType, string pszSource, string pszDescription, int hr, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }
            public int LogEntryGuidHrPath(uint actType, string pszSource, string pszDescription, Guid guid, int hr, string pszPath) { return LogEntry(actType, pszSource, pszDescription); }

            public int ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult)
            {
                // IDOK 1, IDYES 6, IDNO 7
                pnResult = msgbtn != OLEMSGBUTTON.OLEMSGBUTTON_YESNO ? 1 : msgdefbtn == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST ? 6 : 7;
                return 0;
            }
            public int GetToolWindowEnum(out IEnumWindowFrames ppenum) { ppenum = default(IEnumWindowFrames); return unchecked((int)0x80004001); }
            public int GetDocumentWindowEnum(out IEnumWindowFrames ppenum) { ppenum = default(IEnumWindowFrames); return unchecked((int)0x80004001); }
            public int FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return unchecked((int)0x80004001); }
            public int CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot, ref Guid rguidAutoActivate, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return unchecked((int)0x80004001); }
            public int CreateDocumentWindow(uint grfCDW, string pszMkDocument, IVsUIHierarchy pUIH, uint itemid, IntPtr punkDocView, IntPtr punkDocData, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidCmdUI, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszOwnerCaption, string pszEditorCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return unchecked((int)0x80004001); }
            public int SetErrorInfo(int hr, string pszDescription, uint dwReserved, string pszHelpKeyword, string pszSource) { return unchecked((int)0x80004001); }
            public int ReportErrorInfo(int hr) { return unchecked((int)0x80004001); }
            public int GetDialogOwnerHwnd(out IntPtr phwnd) { phwnd = default(IntPtr); return unchecked((int)0x80004001); }
            public int EnableModeless(int fEnable) { return unchecked((int)0x80004001); }
            public int SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled) { pbstrDocumentNew = default(string); pfCanceled = default(int); return unchecked((int)0x80004001); }
            public int SetupToolbar(IntPtr hwnd, IVsToolWindowToolbar ptwt, out IVsToolWindowToolbarHost pptwth) { pptwth = default(IVsToolWindowToolbarHost); return unchecked((int)0x80004001); }
            public int SetForegroundWindow() { return unchecked((int)0x80004001); }
            public int TranslateAcceleratorAsACmd(Microsoft.VisualStudio.OLE.Interop.MSG[] pMsg) { return unchecked((int)0x80004001); }
            public int UpdateCommandUI(int fImmediateUpdate) { return unchecked((int)0x80004001); }
            public int UpdateDocDataIsDirtyFeedback(uint docCookie, int fDirty) { return unchecked((int)0x80004001); }
            public int RefreshPropertyBrowser(int dispid) { return unchecked((int)0x80004001); }
            public int SetWaitCursor() { return unchecked((int)0x80004001); }
            public int PostExecCommand(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, ref object pvaIn) { return unchecked((int)0x80004001); }
            public int ShowContextMenu(uint dwCompRole, ref Guid rclsidActive, int nMenuId, POINTS[] pos, Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget pCmdTrgtActive) { return unchecked((int)0x80004001); }
            public int SetMRUComboText(ref Guid pguidCmdGroup, uint dwCmdID, string lpszText, int fAddToList) { return unchecked((int)0x80004001); }
            public int SetToolbarVisibleInFullScreen(Guid[] pguidCmdGroup, uint dwToolbarId, int fVisibleInFullScreen) { return unchecked((int)0x80004001); }
            public int FindToolWindowEx(uint grfFTW, ref Guid rguidPersistenceSlot, uint dwToolWinId, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return unchecked((int)0x80004001); }
            public int GetAppName(out string pbstrAppName) { pbstrAppName = default(string); return unchecked((int)0x80004001); }
            public int GetVSSysColor(VSSYSCOLOR dwSysColIndex, out uint pdwRGBval) { pdwRGBval = default(uint); return unchecked((int)0x80004001); }
            public int SetMRUComboTextW(Guid[] pguidCmdGroup, uint dwCmdID, string pwszText, int fAddToList) { return unchecked((int)0x80004001); }
            public int PostSetFocusMenuCommand(ref Guid pguidCmdGroup, uint nCmdID) { return unchecked((int)0x80004001); }
            public int GetCurrentBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = default(IVsWindowFrame); pbstrData = default(string); ppunk = default(object); return unchecked((int)0x80004001); }
            public int AddNewBFNavigationItem(IVsWindowFrame pWindowFrame, string bstrData, object punk, int fReplaceCurrent) { return unchecked((int)0x80004001); }
            public int OnModeChange(DBGMODE dbgmodeNew) { return unchecked((int)0x80004001); }
            public int GetErrorInfo(out string pbstrErrText) { pbstrErrText = default(string); return unchecked((int)0x80004001); }
            public int GetOpenFileNameViaDlg(VSOPENFILENAMEW[] pOpenFileName) { return unchecked((int)0x80004001); }
            public int GetSaveFileNameViaDlg(VSSAVEFILENAMEW[] pSaveFileName) { return unchecked((int)0x80004001); }
            public int GetDirectoryViaBrowseDlg(VSBROWSEINFOW[] pBrowse) { return unchecked((int)0x80004001); }
            public int CenterDialogOnWindow(IntPtr hwndDialog, IntPtr hwndParent) { return unchecked((int)0x80004001); }
            public int GetPreviousBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = default(IVsWindowFrame); pbstrData = default(string); ppunk = default(object); return unchecked((int)0x80004001); }
            public int GetNextBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = default(IVsWindowFrame); pbstrData = default(string); ppunk = default(object); return unchecked((int)0x80004001); }
            public int GetURLViaDlg(string pszDlgTitle, string pszStaticLabel, string pszHelpTopic, out string pbstrURL) { pbstrURL = default(string); return unchecked((int)0x80004001); }
            public int RemoveAdjacentBFNavigationItem(RemoveBFDirection rdDir) { return unchecked((int)0x80004001); }
            public int RemoveCurrentNavigationDupes(RemoveBFDirection rdDir) { return unchecked((int)0x80004001); }
        }
    }
}
