// Stand-in for the Visual Studio shell (see Shell.cs): the task list and error list (the task
// providers registered with them), the debugger (its event sinks; Design mode, nothing launched),
// and an empty solution, which creates projects through the project factories registered with
// the shell.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsPackage
{
    public partial class Shell : IVsTaskList, IVsErrorList, IVsDebugger, IVsSolution
    {
        public readonly Dictionary<uint, IVsTaskProvider> TaskProviders = new Dictionary<uint, IVsTaskProvider>();
        public readonly Dictionary<uint, IVsDebuggerEvents> DebuggerEvents = new Dictionary<uint, IVsDebuggerEvents>();

        public int RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie) { pdwProviderCookie = ++m_lastCookie; TaskProviders[pdwProviderCookie] = pProvider; return 0; }
        public int UnregisterTaskProvider(uint dwProviderCookie) { return TaskProviders.Remove(dwProviderCookie) ? 0 : unchecked((int)0x80070057); }
        public int RefreshTasks(uint dwProviderCookie) { return TaskProviders.ContainsKey(dwProviderCookie) ? 0 : unchecked((int)0x80070057); }
        public int UpdateProviderInfo(uint dwProviderCookie) { return RefreshTasks(dwProviderCookie); }
        public int BringToFront() { return 0; }
        public int ForceShowErrors() { return 0; }
        public int EnumTaskItems(out IVsEnumTaskItems ppenum) { ppenum = default(IVsEnumTaskItems); return unchecked((int)0x80004001); }
        public int AutoFilter(VSTASKCATEGORY cat) { return unchecked((int)0x80004001); }
        public int SetSilentOutputMode(int fSilent) { return unchecked((int)0x80004001); }
        public int DumpOutput(uint dwReserved, VSTASKCATEGORY cat, IStream pstmOutput, out int pfOutputWritten) { pfOutputWritten = default(int); return unchecked((int)0x80004001); }
        public int RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat) { return unchecked((int)0x80004001); }
        public int UnregisterCustomCategory(VSTASKCATEGORY catAssigned) { return unchecked((int)0x80004001); }
        public int AutoFilter2(ref Guid guidCustomView) { return unchecked((int)0x80004001); }

        public int GetMode(DBGMODE[] pdbgmode) { pdbgmode[0] = DBGMODE.DBGMODE_Design; return 0; }
        public int AdviseDebuggerEvents(IVsDebuggerEvents pSink, out uint pdwCookie) { pdwCookie = ++m_lastCookie; DebuggerEvents[pdwCookie] = pSink; return 0; }
        public int UnadviseDebuggerEvents(uint dwCookie) { return DebuggerEvents.Remove(dwCookie) ? 0 : unchecked((int)0x80070057); }
        public int GetDataTipValue(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines pTextBuf, Microsoft.VisualStudio.TextManager.Interop.TextSpan[] pTS, string pszExpression, out string pbstrValue) { pbstrValue = default(string); return unchecked((int)0x80004001); }
        public int QueryStatusForTextPos(VsTextPos[] pTextPos, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText) { return unchecked((int)0x80004001); }
        public int ExecCmdForTextPos(VsTextPos[] pTextPos, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut) { return unchecked((int)0x80004001); }
        public int AdviseDebugEventCallback(object punkDebuggerEvents) { return unchecked((int)0x80004001); }
        public int UnadviseDebugEventCallback(object punkDebuggerEvents) { return unchecked((int)0x80004001); }
        public int LaunchDebugTargets(uint cTargets, IntPtr rgDebugTargetInfo) { return unchecked((int)0x80004001); }
        public int InsertBreakpointByName(ref Guid guidLanguage, string pszCodeLocationText) { return unchecked((int)0x80004001); }
        public int RemoveBreakpointsByName(ref Guid guidLanguage, string pszCodeLocationText) { return unchecked((int)0x80004001); }
        public int ToggleBreakpointByName(ref Guid guidLanguage, string pszCodeLocationText) { return unchecked((int)0x80004001); }
        public int IsBreakpointOnName(ref Guid guidLanguage, string pszCodeLocationText, out int pfIsBreakpoint) { pfIsBreakpoint = default(int); return unchecked((int)0x80004001); }
        public int ParseFileRedirection(string pszArgs, out string pbstrArgsProcessed, out IntPtr phStdInput, out IntPtr phStdOutput, out IntPtr phStdError) { pbstrArgsProcessed = default(string); phStdInput = default(IntPtr); phStdOutput = default(IntPtr); phStdError = default(IntPtr); return unchecked((int)0x80004001); }
        public int GetENCUpdate(out object ppUpdate) { ppUpdate = default(object); return unchecked((int)0x80004001); }
        public int AllowEditsWhileDebugging(ref Guid guidLanguageService) { return unchecked((int)0x80004001); }

        // The solution: none is open, it has no projects.
        public int GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum) { ppenum = new NoHierarchies(); return 0; }
        public int GetSolutionInfo(out string pbstrSolutionDirectory, out string pbstrSolutionFile, out string pbstrUserOptsFile) { pbstrSolutionDirectory = null; pbstrSolutionFile = null; pbstrUserOptsFile = null; return 0; }
        int IVsSolution.GetProperty(int propid, out object pvar)
        {
            pvar = propid == (int)__VSPROPID.VSPROPID_IsSolutionOpen ? (object)false : propid == (int)__VSPROPID.VSPROPID_ProjectCount ? (object)0 : null;
            return pvar == null ? unchecked((int)0x80004001) : 0;
        }
        public int AdviseSolutionEvents(IVsSolutionEvents pSink, out uint pdwCookie) { pdwCookie = ++m_lastCookie; return 0; }
        public int UnadviseSolutionEvents(uint dwCookie) { return 0; }
        class NoHierarchies : IEnumHierarchies
        {
            public int Next(uint celt, IVsHierarchy[] rgelt, out uint pceltFetched) { pceltFetched = 0; return 1; }
            public int Skip(uint celt) { return 1; }
            public int Reset() { return 0; }
            public int Clone(out IEnumHierarchies ppenum) { ppenum = new NoHierarchies(); return 0; }
        }
        // A new or opened project: the factory registered for the project type is asked whether it
        // can create the project from the moniker (a template, or the project file), then creates it
        // in the location under the name; the project comes back as the interface asked for. The
        // moniker goes in the shell's (Windows) form: the SDK's CanCreateProject reads a file name
        // by its backslashes (and throws on a Unix path's slashes); MONO_IOMAP=all maps it back.
        public int CreateProject(ref Guid rguidProjectType, string lpszMoniker, string lpszLocation, string lpszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppProject)
        {
            ppProject = IntPtr.Zero;
            lpszMoniker = lpszMoniker.Replace('/', '\\');
            IVsProjectFactory factory = ProjectFactory(rguidProjectType);
            if (factory == null)
                return unchecked((int)0x80040154); // REGDB_E_CLASSNOTREG
            int canCreate, canceled;
            int hr = factory.CanCreateProject(lpszMoniker, grfCreateFlags, out canCreate);
            if (hr != 0 || canCreate == 0)
                return hr != 0 ? hr : unchecked((int)0x80004005); // E_FAIL
            hr = factory.CreateProject(lpszMoniker, lpszLocation, lpszName, grfCreateFlags, ref iidProject, out ppProject, out canceled);
            return hr != 0 || canceled == 0 ? hr : unchecked((int)0x80004004); // E_ABORT
        }
        public int GenerateUniqueProjectName(string lpszRoot, out string pbstrProjectName) { pbstrProjectName = default(string); return unchecked((int)0x80004001); }
        public int GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy) { ppHierarchy = default(IVsHierarchy); return unchecked((int)0x80004001); }
        public int GetGuidOfProject(IVsHierarchy pHierarchy, out Guid pguidProjectID) { pguidProjectID = default(Guid); return unchecked((int)0x80004001); }
        public int SaveSolutionElement(uint grfSaveOpts, IVsHierarchy pHier, uint docCookie) { return unchecked((int)0x80004001); }
        public int CloseSolutionElement(uint grfCloseOpts, IVsHierarchy pHier, uint docCookie) { return unchecked((int)0x80004001); }
        public int GetProjectOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = default(IVsHierarchy); pbstrUpdatedProjref = default(string); return unchecked((int)0x80004001); }
        public int GetProjrefOfProject(IVsHierarchy pHierarchy, out string pbstrProjref) { pbstrProjref = default(string); return unchecked((int)0x80004001); }
        public int GetProjectInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = default(object); return unchecked((int)0x80004001); }
        public int AddVirtualProject(IVsHierarchy pHierarchy, uint grfAddVPFlags) { return unchecked((int)0x80004001); }
        public int GetItemOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out uint pitemid, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = default(IVsHierarchy); pitemid = default(uint); pbstrUpdatedProjref = default(string); return unchecked((int)0x80004001); }
        public int GetProjrefOfItem(IVsHierarchy pHierarchy, uint itemid, out string pbstrProjref) { pbstrProjref = default(string); return unchecked((int)0x80004001); }
        public int GetItemInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = default(object); return unchecked((int)0x80004001); }
        public int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy) { ppHierarchy = default(IVsHierarchy); return unchecked((int)0x80004001); }
        public int GetUniqueNameOfProject(IVsHierarchy pHierarchy, out string pbstrUniqueName) { pbstrUniqueName = default(string); return unchecked((int)0x80004001); }
        int IVsSolution.SetProperty(int propid, object var) { return unchecked((int)0x80004001); }
        public int OpenSolutionFile(uint grfOpenOpts, string pszFilename) { return unchecked((int)0x80004001); }
        public int QueryEditSolutionFile(out uint pdwEditResult) { pdwEditResult = default(uint); return unchecked((int)0x80004001); }
        public int CreateSolution(string lpszLocation, string lpszName, uint grfCreateFlags) { return unchecked((int)0x80004001); }
        public int GetProjectFactory(uint dwReserved, Guid[] pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory) { ppProjectFactory = default(IVsProjectFactory); return unchecked((int)0x80004001); }
        public int GetProjectTypeGuid(uint dwReserved, string pszMkProject, out Guid pguidProjectType) { pguidProjectType = default(Guid); return unchecked((int)0x80004001); }
        public int OpenSolutionViaDlg(string pszStartDirectory, int fDefaultToAllProjectsFilter) { return unchecked((int)0x80004001); }
        public int AddVirtualProjectEx(IVsHierarchy pHierarchy, uint grfAddVPFlags, ref Guid rguidProjectID) { return unchecked((int)0x80004001); }
        public int QueryRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved, out int pfRenameCanContinue) { pfRenameCanContinue = default(int); return unchecked((int)0x80004001); }
        public int OnAfterRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved) { return unchecked((int)0x80004001); }
        public int RemoveVirtualProject(IVsHierarchy pHierarchy, uint grfRemoveVPFlags) { return unchecked((int)0x80004001); }
        public int CreateNewProjectViaDlg(string pszExpand, string pszSelect, uint dwReserved) { return unchecked((int)0x80004001); }
        public int GetVirtualProjectFlags(IVsHierarchy pHierarchy, out uint pgrfAddVPFlags) { pgrfAddVPFlags = default(uint); return unchecked((int)0x80004001); }
        public int GenerateNextDefaultProjectName(string pszBaseName, string pszLocation, out string pbstrProjectName) { pbstrProjectName = default(string); return unchecked((int)0x80004001); }
        public int GetProjectFilesInSolution(uint grfGetOpts, uint cProjects, string[] rgbstrProjectNames, out uint pcProjectsFetched) { pcProjectsFetched = default(uint); return unchecked((int)0x80004001); }
        public int CanCreateNewProjectAtLocation(int fCreateNewSolution, string pszFullProjectFilePath, out int pfCanCreate) { pfCanCreate = default(int); return unchecked((int)0x80004001); }
    }

}
