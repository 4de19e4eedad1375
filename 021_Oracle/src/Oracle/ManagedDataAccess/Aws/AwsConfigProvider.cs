/*
 * Loads a JSON configuration object from Amazon S3 and turns it into connection information.
 * GetConnectionInfo calls GetConfiguration, which builds an S3 client from the AwsUrlAuth
 * credentials and optional region, downloads the object named by the bucket, key and version in
 * the AWS config URL, and parses it. The result is handed to the shared
 * CommonConfigProvider.GetConnectionInfo, with key prefixes chosen from the connection key. A
 * failed download or parse surfaces as an ArgumentException.
 */
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.Extensions.Configuration;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using System;
using System.Net;

namespace Oracle.ManagedDataAccess.Aws
{
    internal class AwsConfigProvider : CommonConfigProvider
    {
        internal AwsConfigProvider(OracleInternal.Common.ConfigUrl configUrl)
                : base(configUrl)
        { }

        /// <summary>
        /// Credentials come from the URL's authentication parameters and the region from the region
        /// name in the URL; ConfigUrl must be an AwsConfigUrl or the cast throws.
        /// </summary>
        protected override OracleInternal.Common.UrlAuth GetAuthentication()
        {
            return AwsUrlAuth.GetAuthentication(ConfigUrl.AuthParameters, ((OracleInternal.Common.AwsConfigUrl)ConfigUrl).RegionName);
        }

        internal override OracleInternal.Common.UrlProviderInfo GetConnectionInfo()
        {
            OracleInternal.Common.AwsConfigUrl awsConfigUrl = (OracleInternal.Common.AwsConfigUrl)ConfigUrl;

            IConfiguration connInfo = GetConfiguration();

            string connKey = awsConfigUrl.ConnectionKey;
            // A null, empty or whitespace connection key means the JSON is read from its root,
            // with no key prefix.
            if (string.IsNullOrWhiteSpace(connKey))
            {
                return GetConnectionInfo((CommonConfigProvider)this, connInfo, ("MELTALIN:"), (string.Empty), ConfigUrl.RemoteConfigurationFiltering);
            }
            else
            { 
                // With a connection key "k", settings come from "k:MELTALIN:" and connection values
                // from "k:"; otherwise from "MELTALIN:" and the root.
                return GetConnectionInfo((CommonConfigProvider)this, connInfo, (connKey + ":MELTALIN:"), (connKey + ":"), ConfigUrl.RemoteConfigurationFiltering);
            }
        }

        private IConfiguration GetConfiguration()
        {
            OracleInternal.Common.AwsConfigUrl configUrl = (OracleInternal.Common.AwsConfigUrl)ConfigUrl;
            // The cast requires UrlAuthentication to be the AwsUrlAuth that GetAuthentication
            // returns.
            AwsUrlAuth awsUrlAuth = (AwsUrlAuth)UrlAuthentication;

            AmazonS3Client s3Client = null;
            GetObjectRequest getObjectRequest = null;
            GetObjectResponse getObjectResponse = null;
            try
            {
                // get configuration from S3 in json format

                s3Client = awsUrlAuth.Region == null ? new AmazonS3Client(awsUrlAuth.Credentials) : new AmazonS3Client(awsUrlAuth.Credentials, awsUrlAuth.Region);

                getObjectRequest = new GetObjectRequest()
                {
                    BucketName = configUrl.BucketName,
                    Key = configUrl.ConfigName,
                    VersionId = configUrl.VersionId
                };

                // The async S3 call is blocked on, so this method runs synchronously and any S3
                // error surfaces here.
                getObjectResponse = s3Client.GetObjectAsync(getObjectRequest).GetAwaiter().GetResult();

                if (getObjectResponse.HttpStatusCode == HttpStatusCode.OK)
                {
                    // Build reads the response stream while it runs, which is why disposing the
                    // response in the finally block after the return is harmless.
                    IConfigurationBuilder configBuilder = new ConfigurationBuilder().AddJsonStream(getObjectResponse.ResponseStream);
                    return configBuilder.Build();
                }

                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, new string[] { configUrl.ConfigName }));
            }
            catch (ArgumentException)
            {
                // Rethrown unchanged so the non-OK status error above is not wrapped a second
                // time.
                throw;
            }
            catch (Exception e)
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, new string[] { configUrl.ConfigName }), e);
            }
            finally
            {
                // Both disposals run on success and on failure; either object may still be null if
                // client construction or the request threw.
                getObjectResponse?.Dispose();
                s3Client?.Dispose();
            }
        }
    }
}
