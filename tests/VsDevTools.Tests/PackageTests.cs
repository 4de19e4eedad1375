using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.DataAccess.Client;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The package's designers and query window over OMO and the unmanaged driver on the database
    // stand-in (stubs/OracleServer; ORACLE_STANDIN_* settings as tests/Omo.Tests reads them).
    [Collection("package")]
    public partial class PackageTests
    {
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }

        internal static readonly string ConnectionString =
            "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
            ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");

        internal static OracleUILConnCtx OpenConnCtx()
        {
            OracleConnection driverConn = new OracleConnection(ConnectionString);
            driverConn.Open();
            OracleSVCRes.Initialize(1033);
            if (OracleUILGlobal.VSGPkg == null)
                OracleUILGlobal.Initialize(new OracleVSGPkg());
            return new OracleUILConnCtx(new OracleUILConn(driverConn, "standin"));
        }

        // The sequence designer keeps its fields in one data row; the create script comes from an
        // OMO Sequence filled from that row.
        [Fact]
        public void Sequence_designer_builds_its_create_script_through_omo_from_its_fields()
        {
            OracleUILConnCtx connCtx = OpenConnCtx();
            OracleUILSequenceDesignerDocData doc = new OracleUILSequenceDesignerDocData(connCtx, "ORDERS_SEQ", connCtx.OwnerSchemaName, true);
            DataRow row = doc.DataRow;
            row[OracleUILSequenceDesignerDocData.SEQSTARTWITH] = 100m;
            row[OracleUILSequenceDesignerDocData.SEQINCREMENT] = 5m;
            row[OracleUILSequenceDesignerDocData.SEQCACHE] = false;

            string error;
            string sql = doc.OnCreateSqlStmt(out error).ToString();

            Assert.Equal(string.Empty, error);
            Assert.Contains("CREATE SEQUENCE", sql);
            Assert.Contains("ORDERS_SEQ", sql);
            Assert.Contains("INCREMENT BY 5", sql);
            Assert.Contains("START WITH 100", sql);
            Assert.Contains("NOCACHE", sql);
        }

        // A value the designer's row holds that OMO refuses (an increment of 0) comes back as the
        // error text, with no script.
        [Fact]
        public void Sequence_designer_reports_a_value_omo_refuses()
        {
            OracleUILConnCtx connCtx = OpenConnCtx();
            OracleUILSequenceDesignerDocData doc = new OracleUILSequenceDesignerDocData(connCtx, "BAD_SEQ", connCtx.OwnerSchemaName, true);
            doc.DataRow[OracleUILSequenceDesignerDocData.SEQINCREMENT] = 0m;

            string error;
            string sql = doc.OnCreateSqlStmt(out error).ToString();

            Assert.NotEqual(string.Empty, error);
            Assert.Equal(string.Empty, sql);
        }
        // The host's proffer service and component manager (the shell's part); QueryService hands
        // out the object itself, which the package turns back into it.
        internal partial class Host : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IProfferService, IOleComponentManager, IUIHostLocale2, IVsShell
        {
            internal readonly Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider> Proffered = new Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider>();
            internal readonly List<IOleComponent> Components = new List<IOleComponent>();
            // The data designer's shell services: the Server Explorer's connections (of both
            // provider APIs).
            internal readonly Dictionary<Guid, object> Services = new Dictionary<Guid, object> { { typeof(Microsoft.VisualStudio.Data.DataExplorerConnectionManager).GUID, new Microsoft.VisualStudio.Data.DataExplorerConnectionManager() },
                { typeof(Microsoft.VisualStudio.Data.Services.IVsDataHostService).GUID, new Microsoft.VisualStudio.Data.Services.HostDataService(new Microsoft.VisualStudio.Data.Services.HostExplorerConnectionManager()) } };

            public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
            {
                ppvObject = IntPtr.Zero;
                if (Services.ContainsKey(guidService))
                {
                    ppvObject = Marshal.GetIUnknownForObject(Services[guidService]);
                    return 0;
                }
                if (guidService != typeof(SProfferService).GUID && guidService != typeof(SOleComponentManager).GUID && guidService != typeof(SUIHostLocale).GUID && guidService != typeof(SVsShell).GUID && guidService != typeof(SVsUIShell).GUID && guidService != typeof(SVsActivityLog).GUID)
                    return unchecked((int)0x80004002);
                ppvObject = Marshal.GetIUnknownForObject(this);
                return 0;
            }
            public int ProfferService(ref Guid rguidService, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, out uint pdwCookie) { Proffered[rguidService] = psp; pdwCookie = (uint)Proffered.Count; return 0; }
            public int RevokeService(uint dwCookie) { return 0; }
            void IOleComponentManager.QueryService(ref Guid guidService, ref Guid iid, out IntPtr ppvObj) { QueryService(ref guidService, ref iid, out ppvObj); }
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
            public int GetDialogFont(UIDLGLOGFONT[] pLOGFONT) { return unchecked((int)0x80004001); }
            public int GetUILibraryFileName(string lpstrPath, string lpstrDllName, out string pbstrOut) { pbstrOut = null; return unchecked((int)0x80004001); }
            public int LoadUILibrary(string lpstrPath, string lpstrDllName, uint dwExFlags, out IntPtr phinstOut) { phinstOut = IntPtr.Zero; return unchecked((int)0x80004001); }
            public int LoadDialog(IntPtr hMod, uint dwDlgResId, out IntPtr ppDlgTemplate) { ppDlgTemplate = IntPtr.Zero; return unchecked((int)0x80004001); }
            public int MungeDialogFont(uint dwDlgSize, byte[] prgbDlgTemplate, out IntPtr prgbMungedDlgTemplate) { prgbMungedDlgTemplate = IntPtr.Zero; return unchecked((int)0x80004001); }

            // The shell's properties: its registry root and application data folder (a temporary
            // folder here).
            public int GetProperty(int propid, out object pvar)
            {
                pvar = propid == (int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot ? @"Software\Microsoft\VisualStudio\17.0" : propid == (int)__VSSPROPID.VSSPROPID_AppDataDir ? System.IO.Path.GetTempPath() : null;
                return pvar == null ? unchecked((int)0x80004001) : 0;
            }
            public int SetProperty(int propid, object var) { return unchecked((int)0x80004001); }
            public int GetPackageEnum(out IEnumPackages ppenum) { ppenum = null; return unchecked((int)0x80004001); }
            public int IsPackageInstalled(ref Guid guidPackage, out int pfInstalled) { pfInstalled = 0; return 0; }
            public int IsPackageLoaded(ref Guid guidPackage, out IVsPackage ppPackage) { ppPackage = null; return 0; }
            public int LoadPackage(ref Guid guidPackage, out IVsPackage ppPackage) { ppPackage = null; return unchecked((int)0x80004001); }
            public int LoadPackageString(ref Guid guidPackage, uint resid, out string pbstrOut) { pbstrOut = null; return unchecked((int)0x80004001); }
            public int LoadUILibrary(ref Guid guidPackage, uint dwExFlags, out IntPtr phinstOut) { phinstOut = IntPtr.Zero; return unchecked((int)0x80004001); }
            public int AdviseBroadcastMessages(IVsBroadcastMessageEvents pSink, out uint pdwCookie) { pdwCookie = 0; return 0; }
            public int UnadviseBroadcastMessages(uint dwCookie) { return 0; }
            public int AdviseShellPropertyChanges(IVsShellPropertyEvents pSink, out uint pdwCookie) { pdwCookie = 0; return 0; }
            public int UnadviseShellPropertyChanges(uint dwCookie) { return 0; }
        }

        // Microsoft.VisualStudio.Shell's part of IVsPackage.SetSite needs WPF (not in Mono); it
        // leads to the package's own site step, which is called here.
        static int SiteOn(Host host, OracleVSGPkg package)
        {
            return (int)typeof(OracleVSGPkg).GetMethod("IVsPackageSetSite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(package, new object[] { host });
        }

        // The package sited on the host (once), for the jobs that reach the shell's services.
        internal static OracleVSGPkg SitedPackage()
        {
            if (OracleUILGlobal.VSGPkg == null || OracleUILGlobal.VSGPkg.ServiceProvider == null)
                SiteOn(new Host(), new OracleVSGPkg());
            return OracleUILGlobal.VSGPkg;
        }

        // Sited on the host, the package proffers its services (the package service and its SQL
        // and PL/SQL language services among them) and registers for idle time. (Its option pages
        // are DialogPages, which need WPF to be created: not under Mono.)
        [Fact]
        public void Package_sited_on_the_host_registers_its_services()
        {
            Host host = new Host();
            OracleVSGPkg package = new OracleVSGPkg();
            Assert.Equal(0, SiteOn(host, package));
            Assert.Same(package, OracleUILGlobal.VSGPkg);
            Assert.Same(package, host.Proffered[OracleRESSat.guidOracleDevToolsSvc]);
            Assert.Same(package, host.Proffered[OracleRESSat.guidPLSQLLanguageService]);
            Assert.Same(package, host.Proffered[OracleRESSat.guidSqlLangService]);
            Assert.Same(package, host.Proffered[OracleRESSat.guidMessageBoxService]);
            Assert.Contains(package, host.Components);
            Assert.NotNull(package.PLSQLLanguageService);

        }
    }
}
