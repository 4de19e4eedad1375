/*
 * Bucket and file name that InsertNotes reads from the task's JSON.
 */
namespace ManagedServiceIntegrator.NordeRia.Messages
{
    public class NoteMetaData
    {
        public string BucketName { get; set; }
        public string FileName { get; set; }
    }
}
