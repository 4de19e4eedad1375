using System;
using System.Data;
using System.Reflection;
using System.Threading;
using Microsoft.VisualStudio.Data.Services;
using Oracle.DataAccess.Client;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The query window on a connection the user named in Server Explorer (the data host stand-in of
    // stubs/VisualStudioData), over the unmanaged driver on the database stand-in.
    [Collection("package")]
    public class QueryWindowTests
    {
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }

        // Execute hands the editor text to the query page's asynchronous command: the parser splits
        // it, the last statement runs on the connection found by its Server Explorer name, and the
        // rows come back as the DataSet the page's grid binds.
        [Fact]
        public void Query_window_runs_the_last_statement_and_its_grid_shows_the_rows()
        {
            string connStr = "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
                ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");
            // Server Explorer (the shell's data host service) holds the connection under the name the
            // user gave it. The package looks the service up once per process and keeps it; the tests
            // share one process with several hosts, so the service is put where the package keeps it.
            HostExplorerConnectionManager explorer = new HostExplorerConnectionManager();
            explorer.AddConnection("standin.qw", new Guid("068377A0-9A77-45eb-9C83-D6DE15067E0E"), connStr, false);
            Type utilities = typeof(Oracle.VsDevTools.DDEX2.OracleProviderUtilities);
            utilities.GetField("s_vDataHostService", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new HostDataService(explorer));
            utilities.GetField("s_vDataExplorerConnectionManager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            OracleSVCRes.Initialize(1033);
            PackageTests.SitedPackage();
            OracleConnection driverConn = new OracleConnection(connStr);
            driverConn.Open();

            OracleUILAsyncQueryCommand cmd = new OracleUILAsyncQueryCommand();
            OracleUIVGridQueryOutput grid = new OracleUIVGridQueryOutput();
            ManualResetEvent done = new ManualResetEvent(false);
            string error = null;
            cmd.UILQueryResultEventHandler += (s, e) =>
            {
                error = error ?? e.Error;
                if (e.DataSet != null)
                    grid.GridQueryResult(e.DataSet);
            };
            cmd.QueryExecutionCompleted += () => done.Set();
            cmd.Initialize(new OracleUILConn(driverConn, "standin.qw"));
            cmd.SetQueryOutput(QueryOutputMode.Grid);

            cmd.ExecuteQuery("SELECT 1 FROM DUAL;\nSELECT USER FROM DUAL;", true);

            Assert.True(done.WaitOne(30000));
            Assert.Null(error);
            Assert.Equal(1, grid.GetDataGridRowCount());
            DataTable shown = ((DataSet)((System.Windows.Forms.DataGrid)grid.Control()).DataSource).Tables["TableData"];
            Assert.Equal(Env("ORACLE_STANDIN_USER", "scott").ToUpperInvariant(), shown.Rows[0][shown.Columns.Count - 1].ToString().ToUpperInvariant());
        }

        // The window's connection, opened with a wrong password and no prompting, ends neither open
        // nor opening.
        [Fact]
        public void A_connection_that_fails_to_open_is_not_left_opening()
        {
            OracleSVCRes.Initialize(1033);
            PackageTests.SitedPackage();
            OracleUILConn conn = new OracleUILConn(PackageTests.ConnectionString.Replace("Password=", "Password=x"));
            OracleUILGlobal.PushUILContext();
            try
            {
                OracleUILGlobal.UILContext.CanPrompt = false;
                Assert.Throws<OracleIntEx>(() => conn.Open());
            }
            finally
            {
                OracleUILGlobal.PopUILContext();
            }
            Assert.Equal(OracleUILConnState.None, conn.State);
        }

        // The driver connection the window runs on is built from the Server Explorer entry also
        // when that entry already has metadata pooling off.
        [Fact]
        public void Driver_connection_opens_from_an_explorer_entry_with_metadata_pooling_off()
        {
            string connStr = PackageTests.ConnectionString + ";Metadata Pooling=false";
            HostExplorerConnectionManager explorer = new HostExplorerConnectionManager();
            explorer.AddConnection("standin.mp", new Guid("068377A0-9A77-45eb-9C83-D6DE15067E0E"), connStr, false);
            Type utilities = typeof(Oracle.VsDevTools.DDEX2.OracleProviderUtilities);
            utilities.GetField("s_vDataHostService", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new HostDataService(explorer));
            utilities.GetField("s_vDataExplorerConnectionManager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            OracleSVCRes.Initialize(1033);
            PackageTests.SitedPackage();
            OracleUILConn conn = new OracleUILConn(connStr);
            conn.Name = "standin.mp";

            Assert.Equal(ConnectionState.Open, conn.MeltalinConn.State);
        }

        // The explorer's schema filter can be set on a connection not yet opened, and cleared on an
        // open one.
        [Fact]
        public void Schema_filter_is_set_before_the_connection_opens_and_cleared_after()
        {
            OracleUILConn closed = new OracleUILConn(PackageTests.ConnectionString);
            closed.IncludeSchemaNames = new string[] { "SCOTT" };
            OracleUILConn open = PackageTests.OpenConnCtx().UILConn;
            open.IncludeSchemaNames = new string[] { "SCOTT" };
            open.IncludeSchemaNames = null;

            Assert.Equal(new string[] { "SCOTT" }, closed.IncludeSchemaNames);
            Assert.Null(open.IncludeSchemaNames);
        }

        // The editor's text buffer: one line, "x"; ReloadLines keeps the text it got and where.
        class TextBuffer : System.Runtime.Remoting.Proxies.RealProxy
        {
            public string Inserted;
            public TextBuffer() : base(typeof(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines)) { }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                System.Runtime.Remoting.Messaging.IMethodCallMessage call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                object[] args = call.Args;
                if (call.MethodName == "GetLengthOfLine") args[1] = 1;
                if (call.MethodName == "ReloadLines") Inserted = args[0] + "," + args[1] + ":" + System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)args[4], (int)args[5]);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(0, args, args.Length, call.LogicalCallContext, call);
            }
        }

        // Server Explorer's drag data: SCOTT.EMP and SCOTT.DEPT under the root.
        class TwoTables : Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.IDSRefConsumer
        {
            public IntPtr GetFirstChildNode(IntPtr node) { return (IntPtr)((int)node + 1); }
            public IntPtr GetNextSiblingNode(IntPtr node) { return (int)node == 2 ? (IntPtr)3 : IntPtr.Zero; }
            public Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.__DSREFTYPE GetType(IntPtr node) { return Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.__DSREFTYPE.DSREFTYPE_TABLE; }
            public string GetName(IntPtr node) { return (int)node == 2 ? "EMP" : "DEPT"; }
            public string GetOwner(IntPtr node) { return "SCOTT"; }
            public object GetProperty(IntPtr node, ref Guid propertyGuid) { return null; }
        }

        // Tables dropped on the query editor add a SELECT for each at the end of its text.
        [Fact]
        public void Dropping_tables_on_the_editor_adds_a_select_for_each()
        {
            OracleUIVQueryEditorCtrlNativeWindow editor = new OracleUIVQueryEditorCtrlNativeWindow();
            TextBuffer buffer = new TextBuffer();
            typeof(OracleUIVQueryEditorCtrlNativeWindow).GetField("m_vTextLines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, buffer.GetTransparentProxy());
            Oracle.VsDevTools.DDEX2.OracleProviderQueryWindowDragAndDropHandler handler = new Oracle.VsDevTools.DDEX2.OracleProviderQueryWindowDragAndDropHandler(editor);
            // What DragEnter leaves for the drop, from the CF_DSREF data.
            handler.GetType().GetField("m_vDSRefConsumer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(handler, new TwoTables());
            handler.GetType().GetField("m_vObjectAllowedToDrop", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(handler, true);

            handler.DragDropEventHandler(null, new System.Windows.Forms.DragEventArgs(new System.Windows.Forms.DataObject(), 0, 0, 0, System.Windows.Forms.DragDropEffects.Copy, System.Windows.Forms.DragDropEffects.Copy));

            Assert.Equal("0,1:SELECT * FROM SCOTT.EMP;\nSELECT * FROM SCOTT.DEPT;\n", buffer.Inserted);
        }

        // A plain Save writes the script file the window opened; a failed write must say so, or the window is marked saved.
        [Fact]
        public void Saving_a_script_whose_folder_is_gone_reports_the_failure()
        {
            OracleSVCRes.Initialize(1033);
            PackageTests.SitedPackage();
            OracleUILQueryDoc doc = new OracleUILQueryDoc(new OracleUILConn());
            doc.ScriptFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "h1_gone_" + Guid.NewGuid(), "q.sql");
            Assert.False(doc.SaveContentToFile("select 1 from dual", false));
        }

        // Toggling the output mode enables the menu command of the other mode only. (The view is made
        // without its constructor: its window needs the Oracle explorer, which the host can't create.)
        [Fact]
        public void Toggling_the_output_mode_leaves_only_the_other_mode_on_the_menu()
        {
            OracleUIVQueryDoc view = (OracleUIVQueryDoc)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(OracleUIVQueryDoc));
            GC.SuppressFinalize(view);
            OracleVSGCmdTarget target = new OracleVSGCmdTarget();
            OracleVSGCmd grid = target.CreateCmd(OracleRESSat.guidCmdSet, 130u), text = target.CreateCmd(OracleRESSat.guidCmdSet, 129u);
            object[] fields = { "m_cmdTarget", target, "m_tbOutputModeButton", new System.Windows.Forms.ToolBarButton(), "m_cmdSetQueryOutputGrid", grid, "m_cmdSetQueryOutputText", text };
            for (int i = 0; i < fields.Length; i += 2)
                typeof(OracleUIVQueryDoc).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, fields[i + 1]);

            view.ToggleQueryOutputMode();
            Assert.Equal(QueryOutputMode.Grid, view.QueryWindowOutputMode);
            Assert.False(grid.Enabled);
            Assert.True(text.Enabled);
        }
    }
}
