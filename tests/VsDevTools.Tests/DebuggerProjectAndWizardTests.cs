using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The PL/SQL debugger's connection, connection state changes, the database project and the CLR
    // wizard, of the top level of the tools assembly.
    [Collection("package")]
    public class DebuggerProjectAndWizardTests
    {
        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = stream.Read(buffer, read, count - read);
                Assert.True(n > 0, "the debugger closed the connection");
                read += n;
            }
            return buffer;
        }

        // The debugger listens, the database connects back and both sides exchange the JDWP
        // handshake; then the virtual machine's start-up commands (ID sizes, version,
        // capabilities) go out and the peer's replies are read back into its properties.
        [Fact]
        public void Debugger_handshakes_with_the_database_and_reads_its_replies()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            JDWPDBListener listener = new JDWPDBListener();
            Socket connected = null;
            ManualResetEvent connectedEvent = new ManualResetEvent(false);
            listener.DBConnected += socket => { connected = socket; connectedEvent.Set(); };
            Assert.True(listener.StartListening("127.0.0.1", (ushort)port));

            using (TcpClient database = new TcpClient())
            {
                database.Connect(IPAddress.Loopback, port);
                NetworkStream stream = database.GetStream();
                Assert.Equal("JDWP-Handshake", Encoding.ASCII.GetString(ReadExactly(stream, 14)));
                byte[] handshake = Encoding.ASCII.GetBytes("JDWP-Handshake");
                stream.Write(handshake, 0, handshake.Length);
                Assert.True(connectedEvent.WaitOne(5000));

                List<byte> commands = new List<byte>();
                Thread peer = new Thread(() =>
                {
                    for (int n = 0; n < 3; n++)
                    {
                        byte[] header = ReadExactly(stream, 11);
                        commands.Add(header[10]);
                        List<byte> data = new List<byte>();
                        Action<int> int32 = v => { data.Add((byte)(v >> 24)); data.Add((byte)(v >> 16)); data.Add((byte)(v >> 8)); data.Add((byte)v); };
                        Action<string> text = v => { byte[] b = Encoding.UTF8.GetBytes(v); int32(b.Length); data.AddRange(b); };
                        if (header[10] == 7) { int32(4); int32(4); int32(8); int32(4); int32(4); }
                        else if (header[10] == 1) { text("PL/SQL"); int32(1); int32(4); text("11.2.0.4"); text("Oracle"); }
                        else { for (int k = 0; k < 7; k++) data.Add(1); }
                        byte[] reply = new byte[11 + data.Count];
                        reply[3] = (byte)reply.Length;
                        Array.Copy(header, 4, reply, 4, 4);
                        reply[8] = 0x80;
                        data.CopyTo(reply, 11);
                        stream.Write(reply, 0, reply.Length);
                    }
                });
                peer.Start();

                JDWPVirtualMachine vm = new JDWPVirtualMachine();
                Assert.True(vm.Start(connected));
                peer.Join();

                Assert.Equal(new byte[] { 7, 1, 12 }, commands.ToArray());
                Assert.Equal(8, vm.VMProperties.ObjectIDSize);
                Assert.Equal(11, vm.DBVersion);
                vm.Terminate();
            }
            listener.StopListening();
        }

        // Each command the debugger sends carries an ID of its own, which the database's reply
        // echoes.
        [Fact]
        public void Debugger_commands_carry_ids_of_their_own()
        {
            byte[] first = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE, 1).GetCommandMessage();
            byte[] second = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE, 1).GetCommandMessage();
            Assert.NotEqual(first.Skip(4).Take(4), second.Skip(4).Take(4));
        }

        // A connection going from Opening to None reports Opening as its only changed flag, so a
        // node listening for Opened leaves its children alone.
        [Fact]
        public void Connection_state_change_reports_only_the_flags_that_changed()
        {
            OracleUILConnStateChangedEventArgs args = new OracleUILConnStateChangedEventArgs(new OracleUILConn(), OracleUILConnState.Opening);
            Assert.Equal(OracleUILConnState.Opening, args.ChangedState);
        }

        // A project of the package's flavor opened again (already upgraded: ProjectTypeGuids, no
        // OwnerKey) is upgraded as it opens: its Oracle.DataAccess reference is rewritten and its
        // file keeps its non-ASCII text. (The aggregate project is the shell's: the upgrade-error
        // box comes up and is closed.)
        [Fact]
        public void Flavor_project_opened_again_upgrades_its_reference_and_keeps_its_text()
        {
            PackageTests.SitedPackage();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><PropertyGroup><ProjectTypeGuids>{4421DF55-0B3F-457c-9E90-9A5F1C2E0476};{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}</ProjectTypeGuids>" +
                "<AssemblyName>Caf\u00e9</AssemblyName></PropertyGroup><ItemGroup><Reference Include=\"Oracle.DataAccess\"><HintPath>a.dll</HintPath></Reference></ItemGroup></Project>");
            Guid type = typeof(OracleVsProjFactory).GUID, iid = Microsoft.VisualStudio.VSConstants.IID_IUnknown;
            IntPtr project;
            using (System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 100 })
            {
                ok.Tick += (sender, e) => { foreach (OracleUIVMsgBox box in System.Windows.Forms.Application.OpenForms.OfType<OracleUIVMsgBox>().ToList()) box.Close(); };
                ok.Start();
                ((IVsSolution)PackageTests.Shell).CreateProject(ref type, file, Path.GetTempPath(), "Flavor", (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iid, out project);
            }
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("<SpecificVersion>False</SpecificVersion><Private>False</Private></Reference>", text);
            Assert.Contains("Caf\u00e9", text);
        }

        // A library name typed in quotes on the CLR wizard's assembly page keeps its case and is
        // quoted once, in the library's CREATE statement and on the page.
        [Fact]
        public void Clr_wizard_creates_the_library_under_the_quoted_name_as_typed()
        {
            PackageTests.SitedPackage();
            OracleUILCLRWizard wizard = new OracleUILCLRWizard();
            wizard.Conn = PackageTests.OpenConnCtx().UILConn;
            wizard.AssemblyName = Path.Combine(Path.GetTempPath(), "MyLib.dll");
            wizard.AssemblySubdir = string.Empty;
            System.Windows.Forms.ComboBox libName = (System.Windows.Forms.ComboBox)typeof(OracleUIVCLRWizard)
                .GetField("m_assemblyPageAssemblyLibNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard.UIVDialog);
            libName.Text = "\"MyLib\"";
            typeof(OracleUIVCLRWizard).GetMethod("OnLibraryNameValidating", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(wizard.UIVDialog, new object[] { libName, new CancelEventArgs() });

            string sql = wizard.GetPreviewSql(true, false, new OracleUILCLRMethod[0], false).ToString();

            Assert.Contains("LIBRARY \"MyLib\" AS '$ORACLE_HOME\\bin\\clr\\MyLib.dll'", sql);
            Assert.Equal("\"MyLib\"", libName.Text);
        }
    }
}
