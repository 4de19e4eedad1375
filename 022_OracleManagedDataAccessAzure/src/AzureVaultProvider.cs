/*
 * Fetches a Key Vault secret named by a secret URL and hands its text to the shared vault code,
 * either as connection information or as secret information. GetAuthentication builds the
 * credential from the URL's auth parameters, and GetSecretStr uses it to read the secret.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;

namespace Oracle.ManagedDataAccess.Azure
{
  internal class AzureVaultProvider : CommonVaultProvider
  {
    override protected UrlAuth GetAuthentication()
    {
      return (UrlAuth)AzureUrlAuth.GetAuthentication((Dictionary<string, Object>)SecretUrl.AuthParameters);
    }

    string GetSecretStr()
    {
      AzureUrlAuth azAuth = (AzureUrlAuth)UrlAuthentication;
      AzureSecretUrl secretUrl = (AzureSecretUrl)SecretUrl;

      return AzureSecret.GetSecretContent(azAuth.CredentialProvider, secretUrl.m_keyVaultName, secretUrl.m_secretName, secretUrl.m_secretVersion);
    }

    internal override UrlProviderInfo GetConnectionInfo()
    {
      // The secret is fetched again on each call, and its name is passed on with the text.
      string secretStr = GetSecretStr();
      return GetConnectionInfo(this, secretStr, ((AzureSecretUrl)SecretUrl).m_secretName, SecretUrl.RemoteConfigurationFiltering);      
    }

    internal override UrlProviderInfo GetSecretInfo()
    {
      string secretStr = GetSecretStr();
      return GetSecretInfo(secretStr);
    }

    internal AzureVaultProvider(SecretUrl secretUrl) : base(secretUrl)
    {
    }
  }
}
