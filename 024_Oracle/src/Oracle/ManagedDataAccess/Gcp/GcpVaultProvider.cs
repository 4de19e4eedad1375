/*
 * Resolves a Google Secret Manager secret, named by the URL's secret id, either into connection
 * information or into a password. GetConnectionInfo checks AUTHENTICATION first, then lets the
 * inherited logic read the secret as JSON configuration or as a connection string. GetSecretInfo
 * wraps the raw text as a password without that check.
 */
using System.Collections.Generic;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.UrlCommon;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Extensions.Configuration;

namespace Oracle.ManagedDataAccess.Gcp
{
  internal class GcpVaultProvider : CommonVaultProvider
  {
    #region Constructors

    internal GcpVaultProvider(SecretUrl secretUrl) : base(secretUrl)
    {
    }

    #endregion

    #region Protected Methods

    protected override UrlAuth GetAuthentication()
    {
      return null;
    }

    #endregion Protected Methods

    #region Internal Methods
    internal string GetSecretStr()
    {
      return GcpSecret.GetSecret(SecretUrl.SecretId);
    }

    internal override UrlProviderInfo GetConnectionInfo()
    {
      GcpUrlAuth.CheckForAuthType((Dictionary<string, object>)((ProviderUrl)SecretUrl).AuthParameters);

      string secretStr = GetSecretStr();

      return GetConnectionInfo(this, secretStr, SecretUrl.SecretId, ((ProviderUrl)SecretUrl).RemoteConfigurationFiltering);
    }

    internal override UrlProviderInfo GetSecretInfo()
    {
      string secretStr = GetSecretStr();
      return GetSecretInfo(secretStr);
    }
    #endregion Internal Methods
  }
}
