/*
 * Fetches a JSON configuration object from Google Cloud Storage and turns it into connection
 * information. GetConnectionInfo first checks the AUTHENTICATION parameter through GcpUrlAuth.
 * GetConfiguration then downloads the object named by the URL's bucket, object and project fields
 * into memory and builds an IConfiguration from it. Finally the inherited GetConnectionInfo reads
 * the settings under key prefixes chosen by the connection key. Download failures and parse
 * failures both surface as ArgumentException carrying the configuration name.
 */
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Extensions.Configuration;
using Google.Cloud.Storage.V1;
using System.IO;

namespace Oracle.ManagedDataAccess.Gcp
{
  internal class GcpConfigProvider : CommonConfigProvider
  {
    #region Internal Constructors

    internal GcpConfigProvider(ConfigUrl configUrl) : base(configUrl)
    {
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// No URL-level authentication object is supplied; StorageClient.Create is called without
    /// credentials, so it uses the application default credentials.
    /// </summary>
    protected override UrlAuth GetAuthentication()
    {
      return null;
    }

    #endregion Protected Methods

    #region Internal Methods

    internal override UrlProviderInfo GetConnectionInfo()
    {
      ProviderUrl providerUrl = (ProviderUrl)(GcpConfigUrl)base.ConfigUrl;

      GcpUrlAuth.CheckForAuthType((Dictionary<string, object>)providerUrl.AuthParameters);

      IConfiguration config = GetConfiguration();

      string connKey = providerUrl.ConnectionKey;
      // Blank or whitespace-only keys count as absent. With key "db1" the prefixes are
      // "db1:MELTALIN:" and "db1:".
      if (string.IsNullOrWhiteSpace(connKey))
      {
        return GetConnectionInfo(this, config, "MELTALIN:", string.Empty, ((ProviderUrl)ConfigUrl).RemoteConfigurationFiltering);
      }
      else
      {
        return GetConnectionInfo(this, config, connKey + ":MELTALIN:", connKey + ":", ((ProviderUrl)ConfigUrl).RemoteConfigurationFiltering);
      }
    }
    #endregion Internal Methods

    #region Private Methods
    private IConfiguration GetConfiguration()
    {
      GcpConfigUrl gcpUrl = (GcpConfigUrl)ConfigUrl;

      using (MemoryStream objMemoryStream = new MemoryStream())
      {
        try
        {
          using (var storageClient = StorageClient.Create())
          {
            // UserProject, taken from the URL's project id, names the project the download request
            // is billed to.
            storageClient.DownloadObject(gcpUrl.m_bucketName, gcpUrl.m_objectName, objMemoryStream, new DownloadObjectOptions { UserProject = gcpUrl.m_projectId });
          }
        }
        catch(Exception ex)
        {
          // Any failure while creating the client or downloading, such as a missing bucket or
          // object, becomes an ArgumentException naming the configuration, with the cause kept as
          // inner exception.
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, gcpUrl.ConfigName), ex);
        }

        if (objMemoryStream != null)
        {
          // Add JSON configuration from the memory stream
          ConfigurationBuilder configurationBuilder = new ConfigurationBuilder();
          byte[] reader = objMemoryStream.ToArray();
          try
          {
            // The download leaves the stream positioned at its end, so it is rewound before the
            // JSON provider reads it.
            objMemoryStream.Position = 0;
            configurationBuilder.AddJsonStream(objMemoryStream);
            // Build and return the configuration
            return configurationBuilder.Build();
          }
          catch (Exception ex)
          {
            // Content that is not valid JSON fails here, when Build loads the stream.
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, gcpUrl.ConfigName), ex);
          }
        }

        // If execution reaches here, the object could not be retrieved
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, gcpUrl.ConfigName));
      }
    }

    /// <summary>
    /// Downloads an object into a new stream whose position is left at the end of the data; the
    /// caller owns the stream and must dispose it.
    /// </summary>
    private MemoryStream GetObject(StorageClient storageClient, string bucketName, string objectName)
    {
      MemoryStream objectData = new MemoryStream();
      storageClient.DownloadObject(bucketName, objectName, objectData);
      return objectData;
    }

    #endregion Private Methods

  }
}
