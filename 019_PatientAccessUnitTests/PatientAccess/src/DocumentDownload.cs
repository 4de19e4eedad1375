using GalraNo.ManagedServiceIntegrator.Framework;
using GalraNo.ManagedServiceIntegrator.Framework.Interfaces;
using GalraNo.ManagedServiceIntegrator.Framework.Messages;
using GalraNo.ManagedServiceIntegrator.PatientAccess.Messages;
using Newtonsoft.Json;

namespace GalraNo.ManagedServiceIntegrator.PatientAccess
{
    /// <summary>
    /// Task module that downloads the document named in the task from its bucket to the local
    /// file path.
    /// </summary>
    public class DocumentDownload : IModule
    {
        public void Run(TaskData taskData, string connString, bool obscure)
        {
            var document = JsonConvert.DeserializeObject<DocumentMetaData>(taskData.Etc);

            Aws.DownloadFile(document.LocalFilePath, document.S3Location, document.FileName);
        }
    }
}
