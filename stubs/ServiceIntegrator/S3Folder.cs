// Stand-in for the S3 buckets the framework's Aws class reads: a local folder, named by the
// setting MSI_S3_FOLDER (default: the folder S3 beside the running program), holds one
// sub-folder per bucket, and each object is a file in it under its key.
using System;
using System.IO;

namespace ManagedServiceIntegrator.Framework
{
    internal static class S3Folder
    {
        public static string Root
        {
            get
            {
                return Environment.GetEnvironmentVariable("MSI_S3_FOLDER")
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "S3");
            }
        }

        // Copies the object key of the bucket to the local path, creating its folder.
        public static void Download(string localPath, string bucketName, string key)
        {
            var source = Path.Combine(Root, bucketName, key);
            if (!File.Exists(source))
            {
                throw new FileNotFoundException("The object " + key + " is not in the bucket " + bucketName + ".", source);
            }

            var folder = Path.GetDirectoryName(Path.GetFullPath(localPath));
            Directory.CreateDirectory(folder);
            File.Copy(source, localPath, true);
        }
    }
}
