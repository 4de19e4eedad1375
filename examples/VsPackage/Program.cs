// Start of the tools package: Visual Studio can't be had, so this host does the shell's part and
// no more (its services are the stand-ins of Shell*.cs). It sites the package; given a command id
// of the package's command set it runs that command as the shell would: on the package's command
// target, or with a Server Explorer node on the node's command handler through the data view's
// hierarchy (a connection to the database stand-in, by default of the ORACLE_STANDIN_* settings).
// It then pumps the windows the command opened, closing each after a moment, and closes the
// package.
//   VsPackage.exe                    site the package, list what it registered
//   VsPackage.exe <id>               a command of the package (139 Schema Compare, 71 SQL*Plus ...)
//   VsPackage.exe OracleDataAdapter drop a data adapter on a form's design surface
//   VsPackage.exe NewProject <folder> <name>
//                                    a new database project from the package's template
//   VsPackage.exe Open <file.sql>    open a SQL script with the package's SQL editor
//   VsPackage.exe OpenProject <file.csproj|file.vbproj>
//                                    open a project of the package's flavor
//   VsPackage.exe <id> <node> [connection string]
//                                    a command on a node: connection, a category (Tables,
//                                    Sequences ...) or an object (Tables/EMP)
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;

namespace VsPackage
{
    public static class Program
    {
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }

        [STAThread]
        public static int Main(string[] args)
        {
            Shell.Echo = true;
            string connectionString = args.Length > 2 ? args[2] : "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
                ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");
            Shell shell = new Shell();
            OracleVSGPkg package = new OracleVSGPkg();
            int hr = shell.Load(package);
            Console.WriteLine("SetSite: {0}", hr);
            foreach (KeyValuePair<Guid, IVsEditorFactory> editor in shell.Editors.Values)
                Console.WriteLine("registered editor {0}: {1}", editor.Key, editor.Value.GetType().Name);
            foreach (KeyValuePair<Guid, IVsProjectFactory> projectType in shell.ProjectTypes.Values)
                Console.WriteLine("registered project type {0}: {1}", projectType.Key, projectType.Value.GetType().Name);
            if (args.Length == 0)
            {
                foreach (Guid service in shell.Proffered.Keys)
                    Console.WriteLine("proffered service {0}", service);
            }
            else if (args[0] == "OracleDataAdapter")
                hr = Drop(shell, typeof(Oracle.DataAccess.Client.OracleDataAdapter));
            else if (args[0] == "NewProject")
                hr = NewProject(shell, args[1], args[2]);
            else if (args[0] == "Open")
                hr = Open(shell, System.IO.Path.GetFullPath(args[1]));
            else if (args[0] == "OpenProject")
                hr = OpenProject(shell, System.IO.Path.GetFullPath(args[1]));
            else
            {
                Guid cmdSet = OracleRESSat.guidCmdSet;
                uint cmdId = uint.Parse(args[0]);
                hr = Ended(shell, "command " + cmdId, () => args.Length == 1 ? Run((IOleCommandTarget)package, cmdSet, cmdId) : Run(shell.ExplorerNode(args[1], connectionString), cmdSet, cmdId));
            }
            Console.WriteLine("Close: {0} (editors left registered: {1}, project types: {2})", ((IVsPackage)package).Close(), shell.Editors.Count, shell.ProjectTypes.Count);
            return hr;
        }

        // The shell's part for a command of the package: its status, then the command if it is
        // enabled.
        static int Run(IOleCommandTarget target, Guid cmdSet, uint cmdId)
        {
            OLECMD[] cmd = { new OLECMD { cmdID = cmdId } };
            target.QueryStatus(ref cmdSet, 1, cmd, IntPtr.Zero);
            if (!Enabled(cmd[0]))
                return 1;
            return target.Exec(ref cmdSet, cmdId, 0, IntPtr.Zero, IntPtr.Zero);
        }

        // Server Explorer's part for a command on a node: the node's status, then the command if
        // it is enabled, on the hierarchy of the connection's tree, which hands both to the node's
        // command handler.
        static int Run(KeyValuePair<DataViewHierarchyAccessor, int> node, Guid cmdSet, uint cmdId)
        {
            IVsUIHierarchy hierarchy = node.Key.Hierarchy;
            uint itemId = (uint)node.Value;
            Console.WriteLine("node {0} ({1}), handler {2}", node.Key.GetNodeName(node.Value), node.Key.GetObjectType(node.Value), node.Key.Nodes[node.Value].CommandHandler.GetType().Name);
            OLECMD[] cmd = { new OLECMD { cmdID = cmdId } };
            hierarchy.QueryStatusCommand(itemId, ref cmdSet, 1, cmd, IntPtr.Zero);
            if (!Enabled(cmd[0]))
                return 1;
            return hierarchy.ExecCommand(itemId, ref cmdSet, cmdId, 0, IntPtr.Zero, IntPtr.Zero);
        }

        static bool Enabled(OLECMD cmd)
        {
            Console.WriteLine("command {0}: {1}", cmd.cmdID, (OLECMDF)cmd.cmdf);
            if ((cmd.cmdf & (uint)OLECMDF.OLECMDF_ENABLED) != 0)
                return true;
            Console.WriteLine("command {0} is not enabled: not run", cmd.cmdID);
            return false;
        }

        // The shell's "Open With" the package's SQL editor for a script.
        static int Open(Shell shell, string file)
        {
            IVsWindowFrame frame;
            return Ended(shell, "Open", () => shell.OpenDocument(OracleRESSat.guidSqlEdtrFactory, file, out frame));
        }

        // The solution's part for a project: opened with the factory of the project type the
        // solution names for it; here the owner the project file names (<OwnerKey>, the
        // package's flavor for the flavor's projects).
        static int OpenProject(Shell shell, string file)
        {
            Guid type = new Guid(System.Linq.Enumerable.First(System.Xml.Linq.XDocument.Load(file).Descendants(), e => e.Name.LocalName == "OwnerKey").Value), iid = Microsoft.VisualStudio.VSConstants.IID_IUnknown;
            IntPtr project = IntPtr.Zero;
            int hr = Ended(shell, "OpenProject", () => ((IVsSolution)shell).CreateProject(ref type, file, System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileNameWithoutExtension(file), (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iid, out project));
            Console.WriteLine("project {0}", project == IntPtr.Zero ? "not opened" : "opened");
            return hr;
        }

        // What a job of the shell returned, or the exception it ended in (where it was thrown);
        // the windows it opened are pumped meanwhile and until they are closed.
        static int Ended(Shell shell, string job, Func<int> run)
        {
            Timer pump = Pump(shell);
            try
            {
                int hr = run();
                Console.WriteLine("{0}: 0x{1:X8}", job, hr);
                return hr;
            }
            catch (Exception e)
            {
                // where it was thrown (past the runtime's and the SDK's throw helpers), and the
                // package's methods it went through
                string[] frames = Array.ConvertAll(Array.FindAll(e.StackTrace.Split('\n'), l => !l.Trim().StartsWith("at System.") && !l.Contains("ThrowOnFailure")), l => l.Split(new[] { " [0x" }, StringSplitOptions.None)[0].Trim());
                int hr = System.Runtime.InteropServices.Marshal.GetHRForException(e);
                Console.WriteLine("{0} ended in {1} (0x{2:X8}) {3}\n    {4}\n    at {5}", job, e.GetType().Name, hr, e.Message, frames[0], string.Join(" <- ",
                    frames.Where(l => l.StartsWith("at Oracle.VsDevTools.")).Select(l => l.Split(' ', '(')[1].Substring("Oracle.VsDevTools.".Length))));
                return hr;
            }
            finally
            {
                while (Application.OpenForms.Count > 0)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                pump.Dispose();
            }
        }

        // The forms designer's part: a form on a design surface whose services fall back on the
        // shell's, and a component dropped on it, which starts the designer the component names.
        static int Drop(Shell shell, Type type)
        {
            using (DesignSurface surface = new DesignSurface(new Microsoft.VisualStudio.Shell.ServiceProvider(shell)))
            {
                surface.BeginLoad(typeof(Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                IComponent component = host.CreateComponent(type);
                IDesigner designer = host.GetDesigner(component);
                List<string> verbs = new List<string>();
                foreach (DesignerVerb verb in designer.Verbs)
                    verbs.Add(verb.Text);
                Console.WriteLine("dropped {0} on a {1}: designer {2}, verbs: {3}", type.Name, host.RootComponent.GetType().Name, designer.GetType().Name, verbs.Count == 0 ? "none" : string.Join(", ", verbs));
                return 0;
            }
        }

        // The New Project dialog's part: the solution creates a database project from the
        // package's template (shipped beside its assembly) in the folder under the name. It
        // prints how the creation ended (the package's frames an exception went through) and what
        // the folder holds.
        static int NewProject(Shell shell, string location, string name)
        {
            Guid projectType = OracleRESSat.guidDBProjectType, iid = typeof(IVsHierarchy).GUID;
            string template = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectTemplates", "DatabaseProject.dbp");
            IntPtr project;
            int hr = Ended(shell, "CreateProject", () => ((IVsSolution)shell).CreateProject(ref projectType, template, location, name, (uint)__VSCREATEPROJFLAGS.CPF_CLONEFILE, ref iid, out project));
            if (System.IO.Directory.Exists(location))
                Console.WriteLine("{0} holds: {1}", location, string.Join(", ", System.IO.Directory.GetFileSystemEntries(location).Select(System.IO.Path.GetFileName).OrderBy(n => n)));
            return hr;
        }

        // What the command opened: each form (a dialog, a message box, a frame's window) is
        // written out when it appears and closed two seconds later; modal ones are pumped by
        // their own loop, which the timer ticks in.
        static Timer Pump(Shell shell)
        {
            Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                {
                    if (!seen.ContainsKey(form))
                    {
                        seen[form] = DateTime.Now;
                        if (!shell.Frames.Exists(f => f.Form == form))
                            Console.WriteLine("opened: {0} \"{1}\"", form.GetType().Name, form.Text);
                    }
                    else if (DateTime.Now - seen[form] > TimeSpan.FromSeconds(2))
                        form.Close();
                }
            };
            timer.Start();
            return timer;
        }
    }
}
