/*
 * Runs modules the way the host picks them, by task type, inside a fresh temporary work folder
 * that becomes the current folder, with an S3 folder holding notes-bucket and named by
 * MSI_S3_FOLDER. PutNotes writes the input file into that bucket, and RunModule finds the module
 * type and runs it. Since no SQL Server can be reached, the InsertNotes tests show how far a run
 * gets: download into Download, then parsing, then the failing connection. Dispose restores the
 * folder and the variable and deletes the work folder.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ManagedServiceIntegrator.Framework.Interfaces;
using ManagedServiceIntegrator.Framework.Messages;
using ManagedServiceIntegrator.NordeRia;
using Xunit;

namespace ServiceIntegrator.Tests
{
    // One class: the tests change the current folder, so they run one after another.
    public class ModuleTests : IDisposable
    {
        // Nothing listens on this port: SQL Server can't be had, so a run ends at the connection.
        const string ConnString = "Server=localhost,1;Database=NGDemo;User Id=sa;Password=x;Connect Timeout=2";

        /// <summary>
        /// Read when the instance is made, before the constructor switches folders, so Dispose can
        /// put the old folder back.
        /// </summary>
        readonly string m_oldFolder = Environment.CurrentDirectory;
        /// <summary>
        /// A new GUID for each instance; xUnit makes one instance per test, so every test gets its
        /// own folder.
        /// </summary>
        readonly string m_work = Path.Combine(Path.GetTempPath(), "msi-tests-" + Guid.NewGuid().ToString("N"));

        public ModuleTests()
        {
            // Creating the nested path also creates m_work and S3.
            Directory.CreateDirectory(Path.Combine(m_work, "S3", "notes-bucket"));
            Environment.SetEnvironmentVariable("MSI_S3_FOLDER", Path.Combine(m_work, "S3"));
            // Set last, after the folders exist. The Download folder then lands under m_work.
            Environment.CurrentDirectory = m_work;
        }

        public void Dispose()
        {
            // Switched back first, so the work folder is no longer the current folder when it is
            // deleted.
            Environment.CurrentDirectory = m_oldFolder;
            Environment.SetEnvironmentVariable("MSI_S3_FOLDER", null);
            // The recursive delete also removes whatever the module downloaded.
            Directory.Delete(m_work, true);
        }

        /// <summary>
        /// anyModuleType is used only to reach its assembly. First throws InvalidOperationException
        /// if no exported type carries the task type's name.
        /// </summary>
        static void RunModule(Type anyModuleType, string taskType, string etc, string connString)
        {
            // As the host does: the module is the exported type named after the task type.
            var taskData = new TaskData(null) { TaskType = taskType, Etc = etc };
            var type = anyModuleType.Assembly.GetExportedTypes().First(t => t.Name == taskData.TaskType);
            ((IModule)Activator.CreateInstance(type)).Run(taskData, connString, true);
        }

        void PutNotes(string fileName, params string[] lines)
        {
            // For example, PutNotes("notes.txt", ...) writes m_work/S3/notes-bucket/notes.txt.
            File.WriteAllLines(Path.Combine(m_work, "S3", "notes-bucket", fileName), lines);
        }

        [Fact]
        public void InsertNotesDownloadsAndParsesTheFileUpToTheInsert()
        {
            // Two well-formed lines with six pipe-separated fields each.
            PutNotes("notes.txt", "P1|E1|-|first note|2024-01-02 10:00|one", "P2|E2|-|second note|2024-01-03 11:00|two");

            // A SqlException means the run got as far as the database, so download and parsing
            // already succeeded.
            Assert.Throws<SqlException>(() => RunModule(typeof(InsertNotes), "InsertNotes",
                "{ \"BucketName\": \"notes-bucket\", \"FileName\": \"notes.txt\" }", ConnString));

            // The downloaded copy holds both lines.
            Assert.Equal(2, File.ReadAllLines(Path.Combine(m_work, "Download", "notes.txt")).Length);
        }

        [Fact]
        public void InsertNotesStopsAtABadLineBeforeAnyInsert()
        {
            // The second line has only three fields, so reading a later field runs past the split
            // array.
            PutNotes("bad.txt", "P1|E1|-|first note|2024-01-02 10:00|one", "P2|E2|-");

            // The exception type differs from SqlException, which shows the run stopped while
            // parsing, before the connection.
            Assert.Throws<IndexOutOfRangeException>(() => RunModule(typeof(InsertNotes), "InsertNotes",
                "{ \"BucketName\": \"notes-bucket\", \"FileName\": \"bad.txt\" }", ConnString));
        }

        [Fact]
        public void InsertNotesRefusesAFileNameOutsideTheDownloadFolder()
        {
            PutNotes("notes.txt", "P1|E1|-|first note|2024-01-02 10:00|one");

            // "../notes.txt" points at the work folder itself, outside Download.
            Assert.Throws<ArgumentException>(() => RunModule(typeof(InsertNotes), "InsertNotes",
                "{ \"BucketName\": \"notes-bucket\", \"FileName\": \"../notes.txt\" }", ConnString));
            // Nothing was written at the path the name points to.
            Assert.False(File.Exists(Path.Combine(m_work, "notes.txt")));
        }

        [Fact]
        public void EnterpriseDataWarehouseModuleRuns()
        {
            // Passes when Run returns without throwing, with Etc null.
            RunModule(typeof(ManagedServiceIntegrator.EnterpriseDataWarehouse.EnterpriseDataWarehouse),
                "EnterpriseDataWarehouse", null, ConnString);
        }
    }
}
