/*
 * Runs one document-download task end to end against the dev environment by signing in, building a
 * TaskData with JSON details in Etc, and calling Run on the type in the PatientAccess assembly
 * whose name matches TaskType. The test asserts nothing, so it passes unless a step throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using GalraNo.ManagedServiceIntegrator.Framework;
using GalraNo.ManagedServiceIntegrator.Framework.Messages;

using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace PatientAccess.UnitTests
{
    [TestClass]
    public class DocumentDownloadTests
    {


        [TestMethod]
        public void FullRunOnStage()
        {
            Config.DevEnvironment = true;

            // Wait blocks until the token call finishes; a failure surfaces here as an
            // AggregateException.
            Aws.SetCognitoToken("msi-exampleclient", "YOUR_COGNITO_PASSWORD").Wait();


            var taskData = new TaskData(null)
            {
                ClientName = "msi-exampleclient",
                TaskId = 0,
                QueryOverride = null,
                TaskType = "DocumentDownload",
                Etc = $@"{{
                    ""FileName"": ""SOME FILE IN S3 BUCKET"",
                    ""S3Location"": ""SOME BUCKET ON S3"",
                    ""PersonNumber"": ""SOME PERSON NUMBER IN DB"",
                    ""DocumentDate"": ""{DateTime.Now}"",
                    ""DocumentType"": ""SOME DOCUMENT TYPE"",
                    ""RelativePath"": ""SOME FILE PATH"",
                    ""LocalFilePath"": ""SOME FILE PATH""
                }}",
                ExtractDate = DateTime.Now.AddDays(-10),
                VersionNumber = new Version(1, 0, 0, 0),
                ExecutionTime = 0,
            };

            // CodeBase is a URI, so its path is unescaped to get a usable folder path.
            var codeBase = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            var dll = Path.GetDirectoryName(Uri.UnescapeDataString(codeBase.Path)) + "\\GalraNo.ManagedServiceIntegrator.PatientAccess.dll";
            // Matches on the simple type name, "DocumentDownload" here; with no match the result
            // is null.
            var  method = Assembly.LoadFile(dll)
                .GetExportedTypes().ToList().FirstOrDefault(t => t.Name == taskData.TaskType);

            // The null-conditional skips the call silently when no type matched.
            method?.InvokeMember("Run", BindingFlags.InvokeMethod, null, Activator.CreateInstance(method), new object[] { taskData, "Server=sqlserver.example\\CWC;Database=NGDemo;User Id=YOUR_DB_USER;Password=YOUR_DB_PASSWORD;", true });

        }



    }
}
