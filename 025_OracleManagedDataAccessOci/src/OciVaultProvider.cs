/*
 * Fetches the content of an OCI vault secret and hands it to the base class to parse as connection
 * or secret information. Authentication is built from the secret URL's auth parameters and region
 * name. GetSecretStr fetches the content synchronously, and any failure becomes an OracleException
 * naming the secret OCID.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Oci.Common.Auth;

using OracleInternal.Common;
using OracleInternal.UrlCommon;

using static OracleInternal.Common.ProviderConfig;

using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Oci
{
  internal class OciVaultProvider : CommonVaultProvider
  {
    internal OciVaultProvider(SecretUrl secretUrl) : base(secretUrl)
    {
    }

    /// <summary>
    /// Casts SecretUrl to both ProviderUrl and OciSecretUrl, so it has to be an OciSecretUrl.
    /// </summary>
    protected override UrlAuth GetAuthentication() => OciUrlAuth.GetAuthentication((Dictionary<string, object>)((ProviderUrl)SecretUrl).AuthParameters, ((OciSecretUrl)SecretUrl).RegionName);

    internal string GetSecretStr()
    {
      OciSecretUrl ociSecretUrl;
      var ociUrlAuthentication = (OciUrlAuth)UrlAuthentication;
      ociSecretUrl = (OciSecretUrl)SecretUrl;

      try
      {
        Task<string> task = OciSecret.GetSecretContentAsync(ociUrlAuthentication, ociSecretUrl.m_regionName, ociSecretUrl.m_secretOcid, ociSecretUrl.m_versionNumberStr, ociSecretUrl.m_stageStr);

        // Blocks on the async fetch; GetAwaiter().GetResult() rethrows the original exception
        // rather than an AggregateException, and the catch below wraps it.
        return task.GetAwaiter().GetResult();
      }
      catch (Exception e)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET,
                                  OracleTraceClassName.OciSecret.ToString(),
                                  OracleTraceFuncName.GetSecretContent.ToString(),
                                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.OCI.ToString(), ociSecretUrl.m_secretOcid), e);
      }
    }

    internal override UrlProviderInfo GetConnectionInfo()
    {
      string jsonStr = GetSecretStr();
      // The secret OCID and the URL's RemoteConfigurationFiltering setting go to the base parser
      // with the secret text.
      return GetConnectionInfo(this, jsonStr, ((OciSecretUrl)SecretUrl).m_secretOcid, ((ProviderUrl)SecretUrl).RemoteConfigurationFiltering);
    }

    internal override UrlProviderInfo GetSecretInfo()
    {
      string jsonStr = GetSecretStr();
      return GetSecretInfo(jsonStr);
    }
  } //end class
} //end namespace
