using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The package's dialogs and wizards on the host stand-in and the database stand-in.
    [Collection("package")]
    public class DialogTests
    {
        // Generate Create Script writes a queue as one block with its own "/" lines; the objects
        // after it are still split into statements, each followed by "/".
        [Fact]
        public void Generate_script_separates_the_statements_of_objects_after_a_queue()
        {
            OracleUILConnCtx connCtx = PackageTests.OpenConnCtx();
            Queue queue = new Queue(connCtx.OmoSchema);
            queue.Name = "DLG_Q";
            queue.QueueTableName = "DLG_QT";
            Sequence seq = new Sequence(connCtx.OmoSchema);
            seq.Name = "DLG_SEQ";
            string path = Path.GetTempFileName();
            OracleUILGenerateSqlDialog dialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { queue, seq });
            typeof(OracleUILGenerateSqlDialog).GetField("m_filePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, path);

            typeof(OracleUILGenerateSqlDialog).GetMethod("PostRun", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { DialogResult.OK });

            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.StartsWith("CREATE SEQUENCE", lines[lines.Length - 4]);
            Assert.Equal("/", lines[lines.Length - 1]);
        }
    }
}
