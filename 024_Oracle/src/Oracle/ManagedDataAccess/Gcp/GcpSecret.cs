/*
 * Reads a secret's payload from Google Secret Manager as text. Both GetSecret overloads build a
 * client that talks over REST through RestGrpcAdapter and request the version named by the full
 * secret resource name. They wrap any failure in an OracleException that names the GCP provider
 * and the secret.
 */
using System;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using Oracle.ManagedDataAccess.Client;
using Google.Cloud.SecretManager.V1;
using Google.Api.Gax.Grpc;
using Google.Api.Gax.Grpc.Rest;


namespace Oracle.ManagedDataAccess.Gcp
{
  internal class GcpSecret : CommonConfigSecret
  {
    /// <summary>
    /// Takes the name from a GcpSecretInfo. The cast sits outside the try, so passing any other
    /// ConfigSecretInfo throws an unwrapped cast exception.
    /// </summary>
    internal static string GetSecret(ConfigSecretInfo secretInfo)
    {
      GcpSecretInfo gcpSecretInfo = (GcpSecretInfo)secretInfo;
      try
      {
        var client = new SecretManagerServiceClientBuilder()
        {
          GrpcAdapter = RestGrpcAdapter.Default
        }.Build();

        var result = client.AccessSecretVersion(new AccessSecretVersionRequest
        {
          // The name can also end in "latest" instead of specifying a version
          // number explicitly.
          Name = gcpSecretInfo.m_secretName
        });
        // The payload bytes are returned decoded as a UTF-8 string.
        return result.Payload.Data.ToStringUtf8();
      }
      catch(Exception ex)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.GcpSecret.ToString(), 
          OracleTraceFuncName.GetSecret.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.GCP.ToString(), gcpSecretInfo.m_secretName), ex);
      }
      
    }

    /// <summary>
    /// Performs the same lookup for a bare resource name; GcpVaultProvider calls it with the URL's
    /// secret id.
    /// </summary>
    internal static string GetSecret(string secretName)
    {
      try
      {
        var client = new SecretManagerServiceClientBuilder()
        {
          GrpcAdapter = RestGrpcAdapter.Default
        }.Build();

        var result = client.AccessSecretVersion(new AccessSecretVersionRequest
        {
          // The name can also end in "latest" instead of specifying a version
          // number explicitly.
          Name = secretName
        });
        return result.Payload.Data.ToStringUtf8();
      }
      catch (Exception ex)
      {
        // Errors from building the client, missing access rights or a missing version all end
        // here, with the original exception kept as inner.
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.GcpSecret.ToString(), 
          OracleTraceFuncName.GetSecret.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, 
          SecretProviderType.GCP.ToString(), 
          secretName), ex);
      }
    }
  }
}
