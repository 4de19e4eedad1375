using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.DataAccess.Client;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The package's jobs as the shell starts them, on the shell's stand-in (examples/VsPackage):
    // its services, Server Explorer's connections and nodes, the forms designer's design surface.
    [Collection("package")]
    public class ShellTests
    {
        static int Exec(KeyValuePair<DataViewHierarchyAccessor, int> node, uint cmdId)
        {
            Guid cmdSet = OracleRESSat.guidCmdSet;
            return node.Key.Hierarchy.ExecCommand((uint)node.Value, ref cmdSet, cmdId, 0, IntPtr.Zero, IntPtr.Zero);
        }

        // The query window command (54) on a connection the user added in Server Explorer: the
        // node's handler finds the connection among Server Explorer's and opens a query document
        // on it.
        [Fact]
        public void Query_window_on_a_server_explorer_connection_opens_its_query_document()
        {
            PackageTests.SitedPackage();
            Assert.Equal(0, Exec(PackageTests.Shell.ExplorerNode("connection", PackageTests.ConnectionString), 54));
            Assert.Contains(OracleUILGlobal.GetAllDocs().Cast<object>(), d => d is OracleUILQueryDoc);
        }

        // Sited on the shell, the package registers its task provider with the task list and its
        // debugger events with the shell's debugger.
        [Fact]
        public void Package_registers_its_task_provider_and_debugger_events_with_the_shell()
        {
            OracleVSGPkg package = PackageTests.SitedPackage();
            Assert.Contains(package.TaskProvider, PackageTests.Shell.TaskProviders.Values);
            Assert.Contains(package, PackageTests.Shell.DebuggerEvents.Values);
        }

        // New Sequence (20) on a connection's Sequences node: the handler finds the owner schema
        // through the node's parents in the hierarchy and opens a new sequence's designer document.
        [Fact]
        public void New_sequence_on_the_sequences_node_opens_a_sequence_designer_document()
        {
            PackageTests.SitedPackage();
            int before = OracleUILGlobal.GetAllDocs().OfType<OracleUILSequenceDesignerDocData>().Count();
            Assert.Equal(0, Exec(PackageTests.Shell.ExplorerNode("Sequences", PackageTests.ConnectionString), 20));
            Assert.Equal(before + 1, OracleUILGlobal.GetAllDocs().OfType<OracleUILSequenceDesignerDocData>().Count());
        }

        // Saving a connection whose password is to be saved: when the password can't be
        // encrypted (no encryption library here), the connection is still saved, without it.
        [Fact]
        public void Connection_saved_with_its_password_keeps_its_settings()
        {
            PackageTests.SitedPackage();
            OracleUILConn conn = PackageTests.OpenConnCtx().UILConn;
            conn.Id = "tests-saved-password";
            conn.Name = "saved";
            conn.SavePw = true;
            conn.Password = "tiger";
            conn.IncludeSchemaNames = new string[] { "SCOTT" };
            try
            {
                OracleSVCCfg.WriteConnCfg(conn);
                Assert.Equal("saved", OracleSVCCfg.ReadConnName(conn.Id));
            }
            finally
            {
                OracleSVCCfg.RemConnCfg(conn);
            }
        }

        // The debugger's moniker of an object type body, in the form the debug host's
        // GetMonikerName writes, reads back. (The host is made without its constructor: the
        // shell's stand-in has no debuggable protocol service, which parsing doesn't use.)
        [Fact]
        public void Debug_host_reads_back_the_moniker_of_an_object_type_body()
        {
            OracleVSGDebugHost host = (OracleVSGDebugHost)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(OracleVSGDebugHost));
            GC.SuppressFinalize(host);
            string moniker = "oracle:" + OracleUILDocDataBase.GetDocId("ADDR_T", "HR", "Object Type Body", "7");

            string connId, schema, name;
            int type;
            Assert.Equal(0, host.ParseMonikerName(moniker, out connId, out type, out schema, out name));
            Assert.Equal((int)OracleVSGDebugType.TypeBodyType, type);
            Assert.Equal("ADDR_T", name);
        }

        // At site time the package registers its SQL editor factory under the SQL editor's id and
        // its database project and project flavor factories; closing it releases all three.
        [Fact]
        public void Package_registers_its_editor_and_project_factories_and_releases_them_at_close()
        {
            VsPackage.Shell shell = PackageTests.Shell;
            List<uint> registered = shell.Editors.Keys.Concat(shell.ProjectTypes.Keys).ToList();
            OracleVSGPkg package = new OracleVSGPkg();
            Assert.Equal(0, shell.Load(package));
            Assert.Single(shell.Editors.Where(e => !registered.Contains(e.Key) && e.Value.Key == OracleRESSat.guidSqlEdtrFactory && e.Value.Value is OracleVSGSQLEdtrFactory));
            Assert.Single(shell.ProjectTypes.Where(p => !registered.Contains(p.Key) && p.Value.Value is OracleVsDBProjFactory));
            Assert.Single(shell.ProjectTypes.Where(p => !registered.Contains(p.Key) && p.Value.Value is OracleVsProjFactory));

            Assert.Equal(0, ((IVsPackage)package).Close());
            Assert.Equal(registered.OrderBy(c => c), shell.Editors.Keys.Concat(shell.ProjectTypes.Keys).OrderBy(c => c));
        }

        // New database project, as the New Project dialog asks the solution: the database project
        // factory the package registered creates it from the package's template. Into a missing
        // folder the project file is written and the project's folders made, up to the project's
        // prompt for its first database reference, which needs the package's explorer (host limit).
        // Into a folder that holds files the factory refuses with its message and writes nothing.
        [Fact]
        public void New_database_project_is_created_in_a_missing_folder_and_refused_in_one_that_holds_files()
        {
            PackageTests.SitedPackage();
            IVsSolution solution = PackageTests.Shell;
            Guid type = OracleRESSat.guidDBProjectType, iid = typeof(IVsHierarchy).GUID;
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectTemplates", "DatabaseProject.dbp");
            string folder = Path.Combine(Path.GetTempPath(), "dbproj" + Guid.NewGuid().ToString("N"));
            IntPtr project = IntPtr.Zero;
            COMException e = Assert.Throws<COMException>(() => solution.CreateProject(ref type, template, folder, "Sales", (uint)__VSCREATEPROJFLAGS.CPF_CLONEFILE, ref iid, out project));
            Assert.Contains("OracleUILGlobal.CreateOE", e.StackTrace);
            Assert.True(File.Exists(Path.Combine(folder, "Sales.dbp")));
            Assert.True(Directory.Exists(Path.Combine(folder, "Tables", "Triggers")));

            string message = null;
            using (System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 100 })
            {
                ok.Tick += (sender, args) =>
                {
                    foreach (OracleUIVMsgBox box in System.Windows.Forms.Application.OpenForms.OfType<OracleUIVMsgBox>().ToList())
                    {
                        message = box.Controls.Find("messageText", true)[0].Text;
                        box.Close();
                    }
                };
                ok.Start();
                Assert.Equal(Microsoft.VisualStudio.VSConstants.E_ABORT, solution.CreateProject(ref type, template, folder, "Other", (uint)__VSCREATEPROJFLAGS.CPF_CLONEFILE, ref iid, out project));
            }
            Assert.Equal(OracleSVCRes.GetString(OracleRESStr.DbProjNewProjFolderErr), message);
            Assert.False(File.Exists(Path.Combine(folder, "Other.dbp")));
            Directory.Delete(folder, true);
        }

        // An Oracle data adapter dropped on a form's design surface gets the data adapter wizard
        // as its designer, which loads the package through the shell.
        [Fact]
        public void Data_adapter_dropped_on_a_form_gets_the_data_adapter_wizard_as_its_designer()
        {
            OracleVSGPkg package = PackageTests.SitedPackage();
            using (DesignSurface surface = new DesignSurface(new Microsoft.VisualStudio.Shell.ServiceProvider(PackageTests.Shell)))
            {
                surface.BeginLoad(typeof(System.Windows.Forms.Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                IComponent adapter = host.CreateComponent(typeof(OracleDataAdapter));
                Assert.Same(package, Assert.IsType<OracleVSGDataAdapterWizardImpl>(host.GetDesigner(adapter)).VSGPkg);
            }
        }

        // The data adapter wizard reads a command's settings off the form through its form
        // object: an enum setting comes back as its value.
        [Fact]
        public void Form_object_reads_an_enum_setting_of_a_command_on_the_form()
        {
            PackageTests.SitedPackage();
            using (DesignSurface surface = new DesignSurface(new Microsoft.VisualStudio.Shell.ServiceProvider(PackageTests.Shell)))
            {
                surface.BeginLoad(typeof(System.Windows.Forms.Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                OracleVSGFormObject cmd = new OracleVSGFormObject(host.CreateComponent(typeof(OracleCommand)), host);
                Assert.Equal(System.Data.CommandType.Text, cmd["CommandType"]);
            }
        }
    }
}
