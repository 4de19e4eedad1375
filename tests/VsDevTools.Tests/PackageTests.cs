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
    public class PackageTests
    {
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }

        static OracleUILConnCtx OpenConnCtx()
        {
            OracleConnection driverConn = new OracleConnection(
                "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
                ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl"));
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
        class Host : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IProfferService, IOleComponentManager
        {
            internal readonly Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider> Proffered = new Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider>();
            internal readonly List<IOleComponent> Components = new List<IOleComponent>();

            public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
            {
                ppvObject = IntPtr.Zero;
                if (guidService != typeof(SProfferService).GUID && guidService != typeof(SOleComponentManager).GUID)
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
        }

        // Sited on the host, the package proffers its services (the package service and its SQL
        // and PL/SQL language services among them) and registers for idle time. (Its option pages
        // are DialogPages, which need WPF to be created: not under Mono.)
        [Fact]
        public void Package_sited_on_the_host_registers_its_services()
        {
            Host host = new Host();
            OracleVSGPkg package = new OracleVSGPkg();
            // Microsoft.VisualStudio.Shell's part of IVsPackage.SetSite needs WPF (not in Mono); it
            // leads to the package's own site step, which is called here.
            object hr = typeof(OracleVSGPkg).GetMethod("IVsPackageSetSite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(package, new object[] { host });

            Assert.Equal(0, (int)hr);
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
