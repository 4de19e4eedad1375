// Does the host framework's part: signs in, builds a task, finds the module whose exported type
// is named after the task type in the PatientAccess assembly beside it (as 019's test does) and
// runs it. Arguments: [task type] [Etc json]; the default downloads the sample document.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GalraNo.ManagedServiceIntegrator.Framework;
using GalraNo.ManagedServiceIntegrator.Framework.Messages;

class Program
{
    static void Main(string[] args)
    {
        var localFile = Path.Combine(Path.GetTempPath(), "msi-example", "letter.txt");
        var taskData = new TaskData(null)
        {
            ClientName = "msi-exampleclient",
            TaskType = args.Length > 0 ? args[0] : "DocumentDownload",
            Etc = args.Length > 1 ? args[1]
                : "{ \"FileName\": \"letter.txt\", \"S3Location\": \"documents\", \"LocalFilePath\": \"" + localFile.Replace("\\", "\\\\") + "\" }",
            ExtractDate = DateTime.Now,
            VersionNumber = new Version(1, 0, 0, 0),
        };

        Aws.SetCognitoToken(taskData.ClientName, Environment.GetEnvironmentVariable("MSI_COGNITO_PASSWORD")).Wait();

        var dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GalraNo.ManagedServiceIntegrator.PatientAccess.dll");
        var module = Assembly.LoadFile(dll).GetExportedTypes().First(t => t.Name == taskData.TaskType);
        module.InvokeMember("Run", BindingFlags.InvokeMethod, null, Activator.CreateInstance(module),
            new object[] { taskData, Environment.GetEnvironmentVariable("MSI_CONNECTION_STRING"), true });

        Console.WriteLine("Ran " + taskData.TaskType + " with " + taskData.Etc);
        if (args.Length == 0)
            Console.WriteLine(localFile + ": " + File.ReadAllText(localFile));
    }
}
