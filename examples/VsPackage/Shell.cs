// Stand-in for the Visual Studio shell, which can't be had here: the services the tools package
// asks for while it sites itself and runs its commands, each doing the shell's plain part and no
// more. The example (Program.cs) and the tests (tests/VsDevTools.Tests) share this one host.
// This file: the service provider, the proffer service, the component manager, the UI locale, the
// shell's properties and loaded packages, the local registry and the editor and project type
// registrations. Shell.UI.cs: the UI shell, its window frames and the activity log.
// Shell.Lists.cs: the task list, error list, debugger and solution. Shell.Explorer.cs: Server
// Explorer's connections and nodes (its window is a tool window of the shell). Shell.Documents.cs:
// opening documents, flavored projects' aggregation and the edit query.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsPackage
{
    public partial class Shell : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IProfferService, IOleComponentManager, IUIHostLocale2, IVsShell, ILocalRegistry3, IVsRegisterEditors, IVsRegisterProjectTypes
    {
        public readonly Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider> Proffered = new Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider>();
        public readonly List<IOleComponent> Components = new List<IOleComponent>();
        // Editor and project factories by registration cookie, as the package registered them.
        public readonly Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>> Editors = new Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>>();
        public readonly Dictionary<uint, KeyValuePair<Guid, IVsProjectFactory>> ProjectTypes = new Dictionary<uint, KeyValuePair<Guid, IVsProjectFactory>>();
        // Other services by service id: the data designer's (Server Explorer's connections of both
        // provider APIs, and the data connections of the first API's).
        public readonly Dictionary<Guid, object> Services = new Dictionary<Guid, object>();
        // The services this object serves itself.
        static readonly Guid[] s_own = { typeof(SProfferService).GUID, typeof(SOleComponentManager).GUID, typeof(SUIHostLocale).GUID, typeof(SVsShell).GUID,
            typeof(SVsUIShell).GUID, typeof(SVsActivityLog).GUID, typeof(SLocalRegistry).GUID, typeof(SVsRegisterEditors).GUID, typeof(SVsRegisterProjectTypes).GUID,
            typeof(SVsTaskList).GUID, typeof(SVsErrorList).GUID, typeof(SVsShellDebugger).GUID, typeof(SVsSolution).GUID,
            typeof(SVsCreateAggregateProject).GUID, typeof(SVsQueryEditQuerySave).GUID };
        uint m_lastCookie;

        public Shell()
        {
            Microsoft.VisualStudio.Data.DataExplorerConnectionManager explorer = new Microsoft.VisualStudio.Data.DataExplorerConnectionManager();
            Services[typeof(Microsoft.VisualStudio.Data.DataExplorerConnectionManager).GUID] = explorer;
            Services[typeof(Microsoft.VisualStudio.Data.DataConnectionManager).GUID] = new Microsoft.VisualStudio.Data.ExplorerDataConnectionManager(explorer);
            Services[typeof(Microsoft.VisualStudio.Data.Services.IVsDataHostService).GUID] = new Microsoft.VisualStudio.Data.Services.HostDataService(new Microsoft.VisualStudio.Data.Services.HostExplorerConnectionManager());
            // The shell's own tool window that shows those connections.
            Frame serverExplorer = new Frame(this, new Microsoft.VisualStudio.Data.DataExplorerWindow(), Microsoft.VisualStudio.VSConstants.StandardToolWindows.ServerExplorer);
            serverExplorer.Properties[(int)__VSFPROPID.VSFPROPID_Caption] = "Server Explorer";
            Frames.Add(serverExplorer);
        }

        // QueryService hands out the object itself; the caller turns the pointer back into it
        // (Marshal.GetObjectForIUnknown), so its IUnknown serves every interface it implements.
        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            if (Proffered.ContainsKey(guidService))
                return Proffered[guidService].QueryService(ref guidService, ref riid, out ppvObject);
            object service = Services.ContainsKey(guidService) ? Services[guidService] : Array.IndexOf(s_own, guidService) >= 0 ? this : null;
            if (service == null)
                return VSConstants.E_NOINTERFACE;
            ppvObject = Marshal.GetIUnknownForObject(service);
            return 0;
        }

        public int ProfferService(ref Guid rguidService, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, out uint pdwCookie)
        {
            Proffered[rguidService] = psp;
            pdwCookie = ++m_lastCookie;
            m_proffered[pdwCookie] = rguidService;
            return 0;
        }
        readonly Dictionary<uint, Guid> m_proffered = new Dictionary<uint, Guid>();
        public int RevokeService(uint dwCookie)
        {
            Guid service;
            if (!m_proffered.TryGetValue(dwCookie, out service))
                return VSConstants.E_INVALIDARG;
            Proffered.Remove(service);
            m_proffered.Remove(dwCookie);
            return 0;
        }

        void IOleComponentManager.QueryService(ref Guid guidService, ref Guid iid, out IntPtr ppvObj) { Marshal.ThrowExceptionForHR(QueryService(ref guidService, ref iid, out ppvObj)); }
        public int FRegisterComponent(IOleComponent piComponent, OLECRINFO[] pcrinfo, out uint pdwComponentID) { Components.Add(piComponent); pdwComponentID = (uint)Components.Count; return 1; }
        public int FRevokeComponent(uint dwComponentID) { return 1; }
        public int FReserved1(uint dwReserved, uint message, IntPtr wParam, IntPtr lParam) { return 0; }
        public int FUpdateComponentRegistration(uint dwComponentID, OLECRINFO[] pcrinfo) { return 1; }
        public int FOnComponentActivate(uint dwComponentID) { return 1; }
        public int FSetTrackingComponent(uint dwComponentID, int fTrack) { return 1; }
        public void OnComponentEnterState(uint dwComponentID, uint uStateID, uint uContext, uint cpicmExclude, IOleComponentManager[] rgpicmExclude, uint dwReserved) { }
        public int FOnComponentExitState(uint dwComponentID, uint uStateID, uint uContext, uint cpicmExclude, IOleComponentManager[] rgpicmExclude) { return 0; }
        public int FInState(uint uStateID, IntPtr pvoid) { return 0; }
        public int FContinueIdle() { return 1; }
        public int FPushMessageLoop(uint dwComponentID, uint uReason, IntPtr pvLoopData) { return 0; }
        public int FCreateSubComponentManager(object piunkOuter, object piunkServProv, ref Guid riid, out IntPtr ppvObj) { ppvObj = IntPtr.Zero; return 0; }
        public int FGetParentComponentManager(out IOleComponentManager ppicm) { ppicm = null; return 0; }
        public int FGetActiveComponent(uint dwgac, out IOleComponent ppic, OLECRINFO[] pcrinfo, uint dwReserved) { ppic = null; return 0; }

        // The shell's UI language: US English.
        public int GetUILocale(out uint plcid) { plcid = 1033; return 0; }
        public int GetDialogFont(UIDLGLOGFONT[] pLOGFONT) { return VSConstants.E_NOTIMPL; }
        public int GetUILibraryFileName(string lpstrPath, string lpstrDllName, out string pbstrOut) { pbstrOut = null; return VSConstants.E_NOTIMPL; }
        public int LoadUILibrary(string lpstrPath, string lpstrDllName, uint dwExFlags, out IntPtr phinstOut) { phinstOut = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int LoadDialog(IntPtr hMod, uint dwDlgResId, out IntPtr ppDlgTemplate) { ppDlgTemplate = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int MungeDialogFont(uint dwDlgSize, byte[] prgbDlgTemplate, out IntPtr prgbMungedDlgTemplate) { prgbMungedDlgTemplate = IntPtr.Zero; return VSConstants.E_NOTIMPL; }

        // The shell's properties: its registry root and application data folder (a temporary
        // folder here).
        public const string RegistryRoot = @"Software\Microsoft\VisualStudio\17.0";
        public int GetProperty(int propid, out object pvar)
        {
            pvar = propid == (int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot ? RegistryRoot : propid == (int)__VSSPROPID.VSSPROPID_AppDataDir ? System.IO.Path.GetTempPath() : null;
            return pvar == null ? VSConstants.E_NOTIMPL : 0;
        }
        public int SetProperty(int propid, object var) { return VSConstants.E_NOTIMPL; }
        public int GetPackageEnum(out IEnumPackages ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int IsPackageInstalled(ref Guid guidPackage, out int pfInstalled) { pfInstalled = 0; return 0; }
        // The packages the shell loaded: created by the host and sited here.
        public readonly Dictionary<Guid, IVsPackage> Packages = new Dictionary<Guid, IVsPackage>();
        public int Load(IVsPackage package) { Packages[package.GetType().GUID] = package; return package.SetSite(this); }
        public int IsPackageLoaded(ref Guid guidPackage, out IVsPackage ppPackage) { Packages.TryGetValue(guidPackage, out ppPackage); return 0; }
        public int LoadPackage(ref Guid guidPackage, out IVsPackage ppPackage) { return Packages.TryGetValue(guidPackage, out ppPackage) ? 0 : VSConstants.E_NOTIMPL; }
        public int LoadPackageString(ref Guid guidPackage, uint resid, out string pbstrOut) { pbstrOut = null; return VSConstants.E_NOTIMPL; }
        public int LoadUILibrary(ref Guid guidPackage, uint dwExFlags, out IntPtr phinstOut) { phinstOut = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int AdviseBroadcastMessages(IVsBroadcastMessageEvents pSink, out uint pdwCookie) { pdwCookie = 0; return 0; }
        public int UnadviseBroadcastMessages(uint dwCookie) { return 0; }
        public int AdviseShellPropertyChanges(IVsShellPropertyEvents pSink, out uint pdwCookie) { pdwCookie = 0; return 0; }
        public int UnadviseShellPropertyChanges(uint dwCookie) { return 0; }

        // The local registry: the shell creates a class by its class id from the classes packages
        // register, and Package.CreateInstance turns the object back with
        // Marshal.GetTypedObjectForIUnknown, which under Mono overflows the stack for any object
        // (Mono 6.8). No class is registered here: the package's COM wrappers are native classes
        // of the product (not in the repository), the text buffer and code window the shell's.
        public int CreateInstance(Guid clsid, object punkOuter, ref Guid riid, uint dwFlags, out IntPtr ppvObj)
        {
            ppvObj = IntPtr.Zero;
            return unchecked((int)0x80040154); // REGDB_E_CLASSNOTREG
        }
        public int GetTypeLibOfClsid(Guid clsid, out System.Runtime.InteropServices.ComTypes.ITypeLib pptLib) { pptLib = null; return VSConstants.E_NOTIMPL; }
        int ILocalRegistry.GetClassObjectOfClsid(ref Guid clsid, uint dwFlags, IntPtr lpReserved, ref Guid riid, out IntPtr ppvClassObject) { ppvClassObject = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int GetClassObjectOfClsid(ref Guid clsid, uint dwFlags, IntPtr lpReserved, ref Guid riid, IntPtr ppvClassObject) { return VSConstants.E_NOTIMPL; }
        public int GetLocalRegistryRoot(out string pbstrRoot) { pbstrRoot = RegistryRoot; return 0; }
        public int CreateManagedInstance(string codeBase, string assemblyName, string typeName, ref Guid riid, out IntPtr ppvObj) { ppvObj = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int GetClassObjectOfManagedClass(string codeBase, string assemblyName, string typeName, ref Guid riid, out IntPtr ppvClassObject) { ppvClassObject = IntPtr.Zero; return VSConstants.E_NOTIMPL; }

        // Editor and project type registrations, kept by cookie until revoked.
        public int RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie)
        {
            pdwCookie = ++m_lastCookie;
            Editors[pdwCookie] = new KeyValuePair<Guid, IVsEditorFactory>(rguidEditor, pVsPF);
            return 0;
        }
        public int UnregisterEditor(uint dwCookie) { return Editors.Remove(dwCookie) ? 0 : VSConstants.E_INVALIDARG; }
        public int RegisterProjectType(ref Guid rguidProjType, IVsProjectFactory pVsPF, out uint pdwCookie)
        {
            pdwCookie = ++m_lastCookie;
            ProjectTypes[pdwCookie] = new KeyValuePair<Guid, IVsProjectFactory>(rguidProjType, pVsPF);
            return 0;
        }
        public int UnregisterProjectType(uint dwCookie) { return ProjectTypes.Remove(dwCookie) ? 0 : VSConstants.E_INVALIDARG; }
        // The factory registered for a project type, or null.
        public IVsProjectFactory ProjectFactory(Guid projectType)
        {
            foreach (KeyValuePair<Guid, IVsProjectFactory> registered in ProjectTypes.Values)
                if (registered.Key == projectType)
                    return registered.Value;
            return null;
        }
    }
}
