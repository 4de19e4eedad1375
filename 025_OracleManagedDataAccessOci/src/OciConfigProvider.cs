namespace Oracle.ManagedDataAccess.Oci
{
  using System;
  using System.IO;
  using System.Security;
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using global::Oci.Common;
  using global::Oci.ObjectstorageService;
  using global::Oci.ObjectstorageService.Requests;
  using global::Oci.Common.Auth;
  using Microsoft.Extensions.Configuration;
  using Org.BouncyCastle.Crypto.Parameters;
  using OracleInternal.Common;
  using OracleInternal.UrlCommon;
  using Oracle.ManagedDataAccess.Client;

  /// <summary>
  /// Loads the connection settings JSON from an Object Storage object and maps it into connection
  /// info.
  /// </summary>
  internal class OciConfigProvider : CommonConfigProvider
  {
    internal OciConfigProvider(ConfigUrl configUrl) : base(configUrl)
    {
    }

    /// <summary>
    /// Handle the OCI authentication.  This can be extended to handle additional authentication types.
    /// </summary>
    protected override UrlAuth GetAuthentication()
    {
      return OciUrlAuth.GetAuthentication((Dictionary<String, Object>)((ProviderUrl)ConfigUrl).AuthParameters, ((OciConfigUrl)ConfigUrl).RegionName);
    }

    internal override UrlProviderInfo GetConnectionInfo()
    {
      OciConfigUrl ociConfigUrl = (OciConfigUrl)ConfigUrl;
      Microsoft.Extensions.Configuration.IConfiguration config = GetConfiguration();
      string connection_key = ociConfigUrl.ConnectionKey;
      if (String.IsNullOrWhiteSpace(connection_key))
      {
        // Without a connection key the settings sit at the JSON root under "MELTALIN:"; with key "k"
        // they are read from "k:MELTALIN:" and "k:".
        return GetConnectionInfo(this, config, "MELTALIN:", string.Empty, ((ProviderUrl)ConfigUrl).RemoteConfigurationFiltering);
      }
      else
      {
        return GetConnectionInfo(this, config, connection_key + ":MELTALIN:", connection_key + ":", ((ProviderUrl)ConfigUrl).RemoteConfigurationFiltering);
      }
    }

    internal async Task<Stream> GetObject(ObjectStorageClient osClient, string nsName, string bucketName, string objName)
    {
      GetObjectRequest request = new GetObjectRequest
      {
        NamespaceName = nsName,
        BucketName = bucketName,
        ObjectName = objName
      };
      var response = (await osClient.GetObject(request));
      return response.InputStream;
    }

    // Dealing with CancellationTokenSource and await pattern seems to cause all sorts of deadlocks.  Do this the old fashion way by
    // waiting on the task result.
    private Microsoft.Extensions.Configuration.IConfiguration GetConfiguration()
    {

      OciConfigUrl ociConfigUrl = ((OciConfigUrl)ConfigUrl);

      IBasicAuthenticationDetailsProvider auth = ((OciUrlAuth)UrlAuthentication).AuthenticationProvider;

      Stream stream = null;
      try
      {
        // Any fetch failure, including bad credentials or a missing object, is reported as an
        // invalid attribute naming the config object, with the cause kept as inner exception.
        try
        {
          using (var osClient = new ObjectStorageClient(auth, null))
          {
            // The regional client sets the region and sets the client endpoint retaining the region across downstream calls.
            // Should not see a Client  region name be a non-valid value at this point.
            if (!String.IsNullOrWhiteSpace(ociConfigUrl.RegionName))
            {
              // Setting the region here overrides the region carried by the auth provider for this
              // client.
              osClient.SetRegion(ociConfigUrl.RegionName);
            }

            // Retrieve Object
            stream = GetObject(osClient, ociConfigUrl.NamespaceName, ociConfigUrl.BucketName, ociConfigUrl.ConfigName).GetAwaiter().GetResult();

          }
        }
        catch (Exception e)
        {
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, ociConfigUrl.ConfigName), e);
        }

        if (stream != null)
        {
          ConfigurationBuilder builder = new ConfigurationBuilder();
          try
          {
            builder.AddJsonStream(stream);
            // Build reads the whole stream, so disposing it in the finally block after returning
            // is safe for the built configuration.
            return builder.Build();
          }
          catch (Exception e)
          {
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, ociConfigUrl.ConfigName), e);
          }
        }
        // Reached only when the fetch returned no stream.
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, ociConfigUrl.ConfigName));
      }
      finally
      {
        if (stream != null)
        {
          stream.Dispose();
        }
      }

    }

  }


}
