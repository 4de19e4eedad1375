// Stand-in for the host framework's AWS helper: objects come from the local S3 folder.
namespace ManagedServiceIntegrator.Framework
{
    public static class Aws
    {
        public static void DownloadFile(string localPath, string bucketName, string key)
        {
            S3Folder.Download(localPath, bucketName, key);
        }
    }
}
