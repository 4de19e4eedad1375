// Stand-in for the host framework's AWS helper: objects come from the local S3 folder, and the
// Cognito sign-in (a service that can't be had here) is a plain stand-in.
using System.Threading.Tasks;
using ManagedServiceIntegrator.Framework;

namespace GalraNo.ManagedServiceIntegrator.Framework
{
    public static class Aws
    {
        // Signs in nowhere: the stand-in buckets need no token.
        public static Task SetCognitoToken(string userName, string password)
        {
            return Task.CompletedTask;
        }

        public static void DownloadFile(string localPath, string bucketName, string key)
        {
            S3Folder.Download(localPath, bucketName, key);
        }
    }
}
