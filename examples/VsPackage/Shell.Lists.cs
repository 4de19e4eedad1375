// Stand-in for the Visual Studio shell (see Shell.cs): the task list and error list (the task
// providers registered with them), the debugger (its event sinks; Design mode, nothing launched),
// and an empty solution, which creates projects through the project factories registered with
// the shell.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsPackage
{
    public partial class Shell : IVsTaskList, IVsErrorList, IVsDebugger, IVsSolution
    {
        /// <summary>
        /// Keyed by the cookie handed out at registration. RefreshTasks and UpdateProviderInfo only
        /// check whether a cookie is present here.
        /// </summary>
        public readonly Dictionary<uint, IVsTaskProvider> TaskProviders = new Dictionary<uint, IVsTaskProvider>();
        /// <summary>
        /// Filled by AdviseDebuggerEvents. Nothing in this class calls these sinks, and GetMode
        /// always reports Design.
        /// </summary>
        public readonly Dictionary<uint, IVsDebuggerEvents> DebuggerEvents = new Dictionary<uint, IVsDebuggerEvents>();

        /// <summary>
        /// The cookie comes from ++m_lastCookie, a counter shared with debugger-event and
        /// solution-event registration. Cookies therefore never repeat across those three kinds of
        /// registration while the counter does not wrap.
        /// </summary>
        public int RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie) { pdwProviderCookie = ++m_lastCookie; TaskProviders[pdwProviderCookie] = pProvider; return 0; }
        /// <summary>
        /// Removing an unknown or already removed cookie gives E_INVALIDARG, so a double unregister
        /// is reported rather than ignored.
        /// </summary>
        public int UnregisterTaskProvider(uint dwProviderCookie) { return TaskProviders.Remove(dwProviderCookie) ? 0 : VSConstants.E_INVALIDARG; }
        /// <summary>
        /// Nothing is refreshed; the result only says whether the cookie is registered.
        /// </summary>
        public int RefreshTasks(uint dwProviderCookie) { return TaskProviders.ContainsKey(dwProviderCookie) ? 0 : VSConstants.E_INVALIDARG; }
        public int UpdateProviderInfo(uint dwProviderCookie) { return RefreshTasks(dwProviderCookie); }
        /// <summary>
        /// This and ForceShowErrors accept the call and do nothing.
        /// </summary>
        public int BringToFront() { return 0; }
        public int ForceShowErrors() { return 0; }
        /// <summary>
        /// The rest of the task list returns E_NOTIMPL, with out values left at their defaults
        /// (null for the enumerator).
        /// </summary>
        public int EnumTaskItems(out IVsEnumTaskItems ppenum) { ppenum = default(IVsEnumTaskItems); return VSConstants.E_NOTIMPL; }
        public int AutoFilter(VSTASKCATEGORY cat) { return VSConstants.E_NOTIMPL; }
        public int SetSilentOutputMode(int fSilent) { return VSConstants.E_NOTIMPL; }
        public int DumpOutput(uint dwReserved, VSTASKCATEGORY cat, IStream pstmOutput, out int pfOutputWritten) { pfOutputWritten = default(int); return VSConstants.E_NOTIMPL; }
        public int RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat) { return VSConstants.E_NOTIMPL; }
        public int UnregisterCustomCategory(VSTASKCATEGORY catAssigned) { return VSConstants.E_NOTIMPL; }
        public int AutoFilter2(ref Guid guidCustomView) { return VSConstants.E_NOTIMPL; }

        /// <summary>
        /// Writes element 0 of the caller's array, which must have at least one slot. Design mode
        /// tells the caller that no debugging session is running.
        /// </summary>
        public int GetMode(DBGMODE[] pdbgmode) { pdbgmode[0] = DBGMODE.DBGMODE_Design; return 0; }
        /// <summary>
        /// Stores the sink under a new cookie from the shared counter. UnadviseDebuggerEvents
        /// returns E_INVALIDARG for a cookie not in DebuggerEvents.
        /// </summary>
        public int AdviseDebuggerEvents(IVsDebuggerEvents pSink, out uint pdwCookie) { pdwCookie = ++m_lastCookie; DebuggerEvents[pdwCookie] = pSink; return 0; }
        public int UnadviseDebuggerEvents(uint dwCookie) { return DebuggerEvents.Remove(dwCookie) ? 0 : VSConstants.E_INVALIDARG; }
        /// <summary>
        /// Everything else on the debugger, from data tips to launching targets and breakpoints,
        /// returns E_NOTIMPL.
        /// </summary>
        public int GetDataTipValue(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines pTextBuf, Microsoft.VisualStudio.TextManager.Interop.TextSpan[] pTS, string pszExpression, out string pbstrValue) { pbstrValue = default(string); return VSConstants.E_NOTIMPL; }
        public int QueryStatusForTextPos(VsTextPos[] pTextPos, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText) { return VSConstants.E_NOTIMPL; }
        public int ExecCmdForTextPos(VsTextPos[] pTextPos, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut) { return VSConstants.E_NOTIMPL; }
        /// <summary>
        /// Callbacks passed as plain objects are not recorded, unlike the sinks kept in
        /// DebuggerEvents.
        /// </summary>
        public int AdviseDebugEventCallback(object punkDebuggerEvents) { return VSConstants.E_NOTIMPL; }
        public int UnadviseDebugEventCallback(object punkDebuggerEvents) { return VSConstants.E_NOTIMPL; }
        public int LaunchDebugTargets(uint cTargets, IntPtr rgDebugTargetInfo) { return VSConstants.E_NOTIMPL; }
        public int InsertBreakpointByName(ref Guid guidLanguage, string pszCodeLocationText) { return VSConstants.E_NOTIMPL; }
        public int RemoveBreakpointsByName(ref Guid guidLanguage, string pszCodeLocationText) { return VSConstants.E_NOTIMPL; }
        public int ToggleBreakpointByName(ref Guid guidLanguage, string pszCodeLocationText) { return VSConstants.E_NOTIMPL; }
        public int IsBreakpointOnName(ref Guid guidLanguage, string pszCodeLocationText, out int pfIsBreakpoint) { pfIsBreakpoint = default(int); return VSConstants.E_NOTIMPL; }
        public int ParseFileRedirection(string pszArgs, out string pbstrArgsProcessed, out IntPtr phStdInput, out IntPtr phStdOutput, out IntPtr phStdError) { pbstrArgsProcessed = default(string); phStdInput = default(IntPtr); phStdOutput = default(IntPtr); phStdError = default(IntPtr); return VSConstants.E_NOTIMPL; }
        public int GetENCUpdate(out object ppUpdate) { ppUpdate = default(object); return VSConstants.E_NOTIMPL; }
        public int AllowEditsWhileDebugging(ref Guid guidLanguageService) { return VSConstants.E_NOTIMPL; }

        // The solution: none is open, it has no projects.
        public int GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum) { ppenum = new NoHierarchies(); return 0; }
        /// <summary>
        /// Succeeds with all three paths null, since there is no solution directory, file or user
        /// options file to report.
        /// </summary>
        public int GetSolutionInfo(out string pbstrSolutionDirectory, out string pbstrSolutionFile, out string pbstrUserOptsFile) { pbstrSolutionDirectory = null; pbstrSolutionFile = null; pbstrUserOptsFile = null; return 0; }
        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IVsSolution reference.
        /// </summary>
        int IVsSolution.GetProperty(int propid, out object pvar)
        {
            // Answers two properties: IsSolutionOpen gives boxed false and ProjectCount gives
            // boxed 0. Any other id leaves pvar null.
            pvar = propid == (int)__VSPROPID.VSPROPID_IsSolutionOpen ? (object)false : propid == (int)__VSPROPID.VSPROPID_ProjectCount ? (object)0 : null;
            // A null pvar is what marks an unknown property. A supported property must therefore
            // never box to null, or it would be reported as E_NOTIMPL.
            return pvar == null ? VSConstants.E_NOTIMPL : 0;
        }
        /// <summary>
        /// Hands out a cookie from the shared counter but does not store the sink. Solution events
        /// are never raised, and unadvising any cookie succeeds.
        /// </summary>
        public int AdviseSolutionEvents(IVsSolutionEvents pSink, out uint pdwCookie) { pdwCookie = ++m_lastCookie; return 0; }
        public int UnadviseSolutionEvents(uint dwCookie) { return 0; }
        /// <summary>
        /// An enumerator over no hierarchies, returned by GetProjectEnum whatever flags or type
        /// filter are given.
        /// </summary>
        class NoHierarchies : IEnumHierarchies
        {
            /// <summary>
            /// Returns 1, not 0, with pceltFetched 0 and rgelt untouched, so a caller that loops
            /// while the result is 0 stops at once.
            /// </summary>
            public int Next(uint celt, IVsHierarchy[] rgelt, out uint pceltFetched) { pceltFetched = 0; return 1; }
            public int Skip(uint celt) { return 1; }
            public int Reset() { return 0; }
            /// <summary>
            /// No state needs copying, because every instance is empty.
            /// </summary>
            public int Clone(out IEnumHierarchies ppenum) { ppenum = new NoHierarchies(); return 0; }
        }
        // A new or opened project: the factory registered for the project type is asked whether it
        // can create the project from the moniker (a template, or the project file), then creates it
        // in the location under the name; the project comes back as the interface asked for. The
        // moniker goes in the shell's (Windows) form: the SDK's CanCreateProject reads a file name
        // by its backslashes (and throws on a Unix path's slashes); MONO_IOMAP=all maps it back.
        public int CreateProject(ref Guid rguidProjectType, string lpszMoniker, string lpszLocation, string lpszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppProject)
        {
            // Cleared first, so every early return hands back a null pointer.
            ppProject = IntPtr.Zero;
            // Turns every forward slash into a backslash, e.g. a/b/c.csproj becomes a\b\c.csproj.
            // A moniker already written with backslashes is left as it is.
            lpszMoniker = lpszMoniker.Replace('/', '\\');
            // The factory is chosen by the project type GUID alone; the moniker plays no part in
            // the choice.
            IVsProjectFactory factory = ProjectFactory(rguidProjectType);
            if (factory == null)
                return unchecked((int)0x80040154); // REGDB_E_CLASSNOTREG
            int canCreate, canceled;
            // canCreate is read only when CanCreateProject succeeded. A success with canCreate 0
            // becomes E_FAIL, so the caller never sees success without a project being created.
            int hr = factory.CanCreateProject(lpszMoniker, grfCreateFlags, out canCreate);
            if (hr != 0 || canCreate == 0)
                return hr != 0 ? hr : VSConstants.E_FAIL;
            // The factory fills ppProject for the interface iidProject. canceled is consulted only
            // when the factory reports success.
            hr = factory.CreateProject(lpszMoniker, lpszLocation, lpszName, grfCreateFlags, ref iidProject, out ppProject, out canceled);
            // A failing factory result is returned unchanged. Success with canceled nonzero
            // becomes E_ABORT, and success without cancellation returns the factory's 0.
            return hr != 0 || canceled == 0 ? hr : VSConstants.E_ABORT;
        }
        /// <summary>
        /// The remaining solution members return E_NOTIMPL, so nothing can be opened, saved,
        /// renamed, or looked up by projref or unique name.
        /// </summary>
        public int GenerateUniqueProjectName(string lpszRoot, out string pbstrProjectName) { pbstrProjectName = default(string); return VSConstants.E_NOTIMPL; }
        public int GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy) { ppHierarchy = default(IVsHierarchy); return VSConstants.E_NOTIMPL; }
        public int GetGuidOfProject(IVsHierarchy pHierarchy, out Guid pguidProjectID) { pguidProjectID = default(Guid); return VSConstants.E_NOTIMPL; }
        public int SaveSolutionElement(uint grfSaveOpts, IVsHierarchy pHier, uint docCookie) { return VSConstants.E_NOTIMPL; }
        public int CloseSolutionElement(uint grfCloseOpts, IVsHierarchy pHier, uint docCookie) { return VSConstants.E_NOTIMPL; }
        public int GetProjectOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = default(IVsHierarchy); pbstrUpdatedProjref = default(string); return VSConstants.E_NOTIMPL; }
        public int GetProjrefOfProject(IVsHierarchy pHierarchy, out string pbstrProjref) { pbstrProjref = default(string); return VSConstants.E_NOTIMPL; }
        public int GetProjectInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = default(object); return VSConstants.E_NOTIMPL; }
        public int AddVirtualProject(IVsHierarchy pHierarchy, uint grfAddVPFlags) { return VSConstants.E_NOTIMPL; }
        public int GetItemOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out uint pitemid, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = default(IVsHierarchy); pitemid = default(uint); pbstrUpdatedProjref = default(string); return VSConstants.E_NOTIMPL; }
        public int GetProjrefOfItem(IVsHierarchy pHierarchy, uint itemid, out string pbstrProjref) { pbstrProjref = default(string); return VSConstants.E_NOTIMPL; }
        public int GetItemInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = default(object); return VSConstants.E_NOTIMPL; }
        public int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy) { ppHierarchy = default(IVsHierarchy); return VSConstants.E_NOTIMPL; }
        public int GetUniqueNameOfProject(IVsHierarchy pHierarchy, out string pbstrUniqueName) { pbstrUniqueName = default(string); return VSConstants.E_NOTIMPL; }
        /// <summary>
        /// Explicit like GetProperty, and always returns E_NOTIMPL, so no solution property can be
        /// changed.
        /// </summary>
        int IVsSolution.SetProperty(int propid, object var) { return VSConstants.E_NOTIMPL; }
        public int OpenSolutionFile(uint grfOpenOpts, string pszFilename) { return VSConstants.E_NOTIMPL; }
        public int QueryEditSolutionFile(out uint pdwEditResult) { pdwEditResult = default(uint); return VSConstants.E_NOTIMPL; }
        public int CreateSolution(string lpszLocation, string lpszName, uint grfCreateFlags) { return VSConstants.E_NOTIMPL; }
        public int GetProjectFactory(uint dwReserved, Guid[] pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory) { ppProjectFactory = default(IVsProjectFactory); return VSConstants.E_NOTIMPL; }
        public int GetProjectTypeGuid(uint dwReserved, string pszMkProject, out Guid pguidProjectType) { pguidProjectType = default(Guid); return VSConstants.E_NOTIMPL; }
        public int OpenSolutionViaDlg(string pszStartDirectory, int fDefaultToAllProjectsFilter) { return VSConstants.E_NOTIMPL; }
        public int AddVirtualProjectEx(IVsHierarchy pHierarchy, uint grfAddVPFlags, ref Guid rguidProjectID) { return VSConstants.E_NOTIMPL; }
        public int QueryRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved, out int pfRenameCanContinue) { pfRenameCanContinue = default(int); return VSConstants.E_NOTIMPL; }
        public int OnAfterRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved) { return VSConstants.E_NOTIMPL; }
        public int RemoveVirtualProject(IVsHierarchy pHierarchy, uint grfRemoveVPFlags) { return VSConstants.E_NOTIMPL; }
        public int CreateNewProjectViaDlg(string pszExpand, string pszSelect, uint dwReserved) { return VSConstants.E_NOTIMPL; }
        public int GetVirtualProjectFlags(IVsHierarchy pHierarchy, out uint pgrfAddVPFlags) { pgrfAddVPFlags = default(uint); return VSConstants.E_NOTIMPL; }
        public int GenerateNextDefaultProjectName(string pszBaseName, string pszLocation, out string pbstrProjectName) { pbstrProjectName = default(string); return VSConstants.E_NOTIMPL; }
        public int GetProjectFilesInSolution(uint grfGetOpts, uint cProjects, string[] rgbstrProjectNames, out uint pcProjectsFetched) { pcProjectsFetched = default(uint); return VSConstants.E_NOTIMPL; }
        public int CanCreateNewProjectAtLocation(int fCreateNewSolution, string pszFullProjectFilePath, out int pfCanCreate) { pfCanCreate = default(int); return VSConstants.E_NOTIMPL; }
    }

}
