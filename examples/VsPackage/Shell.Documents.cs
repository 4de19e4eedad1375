// Stand-in for the Visual Studio shell (see Shell.cs): opening a file with an editor registered
// for it (in the Miscellaneous Files project: the factory's document and view, the document
// loaded, a document window showing the view), the aggregation of a flavored project
// (IVsCreateAggregateProject), and the edit query of a file (IVsQueryEditQuerySave2: no source
// control, a file that is not read-only can be edited).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Flavor;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsPackage
{
    public partial class Shell : IVsCreateAggregateProject, ILocalRegistryCorrected, IVsQueryEditQuerySave2
    {
        public readonly MiscFiles Misc = new MiscFiles();

        // Opens a file with the editor the package registered under editorType, as the shell's
        // "Open With": the editor's primary view, a new document and view from its factory, the
        // document loaded from the file, and a document window showing the view.
        public int OpenDocument(Guid editorType, string file, out IVsWindowFrame frame)
        {
            IVsEditorFactory factory = Editors.Values.First(e => e.Key == editorType).Value;
            Guid primary = VSConstants.LOGVIEWID_Primary, cmdUI;
            string physicalView, caption;
            IntPtr view, docData;
            int flags;
            Misc.Documents.Add(file);
            uint item = (uint)Misc.Documents.Count;
            ErrorHandler.ThrowOnFailure(factory.MapLogicalView(ref primary, out physicalView));
            ErrorHandler.ThrowOnFailure(factory.CreateEditorInstance(VSConstants.CEF_OPENFILE, file, physicalView, Misc, item, IntPtr.Zero, out view, out docData, out caption, out cmdUI, out flags));
            ErrorHandler.ThrowOnFailure(((IVsPersistDocData)Marshal.GetObjectForIUnknown(docData)).LoadDocData(file));
            ErrorHandler.ThrowOnFailure(CreateDocumentWindow((uint)flags, file, Misc, item, view, docData, ref editorType, physicalView, ref cmdUI, this, Path.GetFileName(file), caption, null, out frame));
            return frame.Show();
        }

        // A flavored project: the factory of each of its project types, outermost first, creates
        // its object for the outermost one; the last type is the base project (a language's
        // project system, which is the shell's own: none is registered here).
        public int CreateAggregateProject(string pszProjectTypeGuids, string pszFilename, string pszLocation, string pszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppvProject)
        {
            ppvProject = IntPtr.Zero;
            IntPtr outer = IntPtr.Zero, inner;
            foreach (string type in pszProjectTypeGuids.Split(';'))
            {
                IVsProjectFactory factory = ProjectFactory(new Guid(type));
                if (factory == null)
                    return unchecked((int)0x80040154); // REGDB_E_CLASSNOTREG: no factory of that project type
                int hr = ((IVsAggregatableProjectFactoryCorrected)factory).PreCreateForOuter(outer, out inner);
                if (hr != 0)
                    return hr;
                if (outer == IntPtr.Zero)
                    outer = inner;
            }
            // (then SetInnerProject, InitializeForOuter and OnAggregationComplete: not reached, as
            // no base project type is registered)
            return VSConstants.E_NOTIMPL;
        }

        // The local registry as the SDK's flavor factories ask it for the shell's project
        // aggregator (the same interface, the outer object as a pointer): no class either.
        int ILocalRegistryCorrected.CreateInstance(Guid clsid, IntPtr punkOuterIUnknown, ref Guid riid, uint dwFlags, out IntPtr ppvObj) { return CreateInstance(clsid, null, ref riid, dwFlags, out ppvObj); }
        int ILocalRegistryCorrected.GetClassObjectOfClsid(ref Guid clsid, uint dwFlags, IntPtr lpReserved, ref Guid riid, out IntPtr ppvClassObject) { ppvClassObject = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        int ILocalRegistryCorrected.GetTypeLibOfClsid(Guid clsid, out System.Runtime.InteropServices.ComTypes.ITypeLib pptLib) { pptLib = null; return VSConstants.E_NOTIMPL; }

        // The edit query: with no source control a file can be edited unless it is read-only.
        public int QueryEditFiles(uint rgfQueryEdit, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pfEditVerdict, out uint prgfMoreInfo)
        {
            bool editable = rgpszMkDocuments.Take(cFiles).All(f => (File.GetAttributes(f) & FileAttributes.ReadOnly) == 0);
            pfEditVerdict = (uint)(editable ? tagVSQueryEditResult.QER_EditOK : tagVSQueryEditResult.QER_EditNotOK);
            prgfMoreInfo = editable ? 0 : (uint)tagVSQueryEditResultFlags.QER_ReadOnlyNotUnderScc;
            return 0;
        }
        public int QuerySaveFiles(uint rgfQuerySave, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pdwQSResult) { pdwQSResult = 0; return VSConstants.E_NOTIMPL; }
        public int QuerySaveFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo, out uint pdwQSResult) { pdwQSResult = 0; return VSConstants.E_NOTIMPL; }
        public int DeclareReloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) { return VSConstants.E_NOTIMPL; }
        public int DeclareUnreloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) { return VSConstants.E_NOTIMPL; }
        public int OnAfterSaveUnreloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) { return VSConstants.E_NOTIMPL; }
        public int IsReloadable(string pszMkDocument, out int pbResult) { pbResult = 0; return VSConstants.E_NOTIMPL; }
        public int BeginQuerySaveBatch() { return VSConstants.E_NOTIMPL; }
        public int EndQuerySaveBatch() { return VSConstants.E_NOTIMPL; }

        /// <summary>
        /// The Miscellaneous Files project: the files opened outside a solution's projects, by
        /// item id (their place in the list, from 1).
        /// </summary>
        public class MiscFiles : IVsUIHierarchy
        {
            public readonly List<string> Documents = new List<string>();
            public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) { return VSConstants.E_NOTIMPL; }
            public int GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP) { ppSP = null; return VSConstants.E_NOTIMPL; }
            public int QueryClose(out int pfCanClose) { pfCanClose = 0; return VSConstants.E_NOTIMPL; }
            public int Close() { return VSConstants.E_NOTIMPL; }
            public int GetGuidProperty(uint itemid, int propid, out Guid pguid) { pguid = Guid.Empty; return VSConstants.E_NOTIMPL; }
            public int SetGuidProperty(uint itemid, int propid, ref Guid rguid) { return VSConstants.E_NOTIMPL; }
            public int GetProperty(uint itemid, int propid, out object pvar) { pvar = null; return VSConstants.E_NOTIMPL; }
            public int SetProperty(uint itemid, int propid, object var) { return VSConstants.E_NOTIMPL; }
            public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested) { ppHierarchyNested = IntPtr.Zero; pitemidNested = 0; return VSConstants.E_NOTIMPL; }
            public int GetCanonicalName(uint itemid, out string pbstrName) { pbstrName = null; return VSConstants.E_NOTIMPL; }
            public int ParseCanonicalName(string pszName, out uint pitemid) { pitemid = 0; return VSConstants.E_NOTIMPL; }
            public int Unused0() { return VSConstants.E_NOTIMPL; }
            public int AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) { pdwCookie = 0; return VSConstants.E_NOTIMPL; }
            public int UnadviseHierarchyEvents(uint dwCookie) { return VSConstants.E_NOTIMPL; }
            public int Unused1() { return VSConstants.E_NOTIMPL; }
            public int Unused2() { return VSConstants.E_NOTIMPL; }
            public int Unused3() { return VSConstants.E_NOTIMPL; }
            public int Unused4() { return VSConstants.E_NOTIMPL; }
            public int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, Microsoft.VisualStudio.OLE.Interop.OLECMD[] prgCmds, IntPtr pCmdText) { return VSConstants.E_NOTIMPL; }
            public int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut) { return VSConstants.E_NOTIMPL; }
        }
    }
}
