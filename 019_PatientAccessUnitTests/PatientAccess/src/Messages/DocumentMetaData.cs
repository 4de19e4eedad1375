namespace GalraNo.ManagedServiceIntegrator.PatientAccess.Messages
{
    /// <summary>
    /// Deserialized from TaskData.Etc; FileName is the storage object name in the S3Location
    /// bucket, LocalFilePath where the downloaded copy is written.
    /// </summary>
    public class DocumentMetaData
    {
        public string FileName { get; set; }
        public string S3Location { get; set; }
        public string LocalFilePath { get; set; }
    }
}
