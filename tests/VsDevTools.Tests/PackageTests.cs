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
        // The grids show a binary value as two hex digits a byte, whatever its length.
        [Fact]
        public void Grid_shows_a_long_binary_value_as_its_hex_digits()
        {
            byte[] value = new byte[5000];
            value[4999] = 0x0A;
            string shown = (string)OracleUIVHelper.ConvertValue(value, typeof(string));
            Assert.Equal(10000, shown.Length);
            Assert.EndsWith("000A", shown);
        }

        // The shell's stand-in (examples/VsPackage) all tests site their package on: the data
        // providers keep the first shell's services for the process.
        internal static readonly VsPackage.Shell Shell = new VsPackage.Shell();

        // The package sited on the shell (once), for the jobs that reach the shell's services.
        internal static OracleVSGPkg SitedPackage()
        {
            if (OracleUILGlobal.VSGPkg == null || OracleUILGlobal.VSGPkg.ServiceProvider == null)
                Shell.Load(new OracleVSGPkg());
            return OracleUILGlobal.VSGPkg;
        }

        // Sited on the shell, the package proffers its services (the package service and its SQL
        // and PL/SQL language services among them) and registers for idle time. (Its option pages
        // are DialogPages, which need WPF to be created: not under Mono.)
        [Fact]
        public void Package_sited_on_the_host_registers_its_services()
        {
            OracleVSGPkg package = new OracleVSGPkg();
            Assert.Equal(0, Shell.Load(package));
            Assert.Same(package, OracleUILGlobal.VSGPkg);
            Assert.Same(package, Shell.Proffered[OracleRESSat.guidOracleDevToolsSvc]);
            Assert.Same(package, Shell.Proffered[OracleRESSat.guidPLSQLLanguageService]);
            Assert.Same(package, Shell.Proffered[OracleRESSat.guidSqlLangService]);
            Assert.Same(package, Shell.Proffered[OracleRESSat.guidMessageBoxService]);
            Assert.Contains(package, Shell.Components);
            Assert.NotNull(package.PLSQLLanguageService);

        }

        // A database project's .sql scripts set to open in the global editor read back so: the
        // project stores 1 for the global editor and reads its map from what it stored.
        [Fact]
        public void Database_project_reads_back_the_global_editor_choice_it_stored()
        {
            SitedPackage();
            OracleVsDBProjHierarchy project = new OracleVsDBProjHierarchy();
            project.SetSite(Shell);
            string script = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "emp.sql");
            project.AddNewFileNodeToHierarchy(project, script);
            int prop = (int)__VSPSEPROPID.VSPSEPROPID_UseGlobalEditorByDefault;
            object useGlobal;

            Assert.Equal(0, project.SetSpecificEditorProperty(script, prop, true));
            Assert.Equal(0, project.GetSpecificEditorProperty(script, prop, out useGlobal));
            Assert.Equal(1, useGlobal);
        }
    }
}
