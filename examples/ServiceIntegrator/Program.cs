// Does the host framework's part: signs in, builds a task, finds the module whose exported type
// is named after the task type in the module assemblies beside it (019's PatientAccess, 009's
// EnterpriseDataWarehouse, 011's NordeRia; as 019's test does) and runs it.
// Arguments: [task type] [Etc json]; the default downloads the sample document.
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

        var modules = new[] { "GalraNo.ManagedServiceIntegrator.PatientAccess", "ManagedServiceIntegrator.EnterpriseDataWarehouse", "ManagedServiceIntegrator.NordeRia" };
        var module = modules.SelectMany(m => Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m + ".dll")).GetExportedTypes())
            .First(t => t.Name == taskData.TaskType);
        // 009 and 011 take the task message of the framework's older namespace.
        object task = module.GetMethod("Run").GetParameters()[0].ParameterType == typeof(TaskData) ? (object)taskData
            : new ManagedServiceIntegrator.Framework.Messages.TaskData(null) { TaskType = taskData.TaskType, Etc = taskData.Etc };
        module.InvokeMember("Run", BindingFlags.InvokeMethod, null, Activator.CreateInstance(module),
            new object[] { task, Environment.GetEnvironmentVariable("MSI_CONNECTION_STRING"), true });

        Console.WriteLine("Ran " + taskData.TaskType + " with " + taskData.Etc);
        if (args.Length == 0)
            Console.WriteLine(localFile + ": " + File.ReadAllText(localFile));
    }
}
