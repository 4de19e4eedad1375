/*
 * Reads a secret's text from an Azure Key Vault and turns any failure into an OracleException that
 * names the secret. GetSecret picks the credential, either from auth options carried by the secret
 * info or from its cloud authentication, and passes it with the vault name, secret name and
 * version to GetSecretContent, which builds the vault URI and makes the call.
 */
using System;
using System.Security;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using Azure.Core;
using Azure.Security.KeyVault.Secrets;

namespace Oracle.ManagedDataAccess.Azure
{
  internal class AzureSecret: CommonConfigSecret
  {
    static internal String GetSecretContent(TokenCredential credential, string keyVaultName, string secretName, string secretVersion)
    {
      string keyVaultUriStr = "https://" + keyVaultName + ".VAULT.AZURE.NET";
      SecretClient secretClient = new SecretClient(new Uri(keyVaultUriStr), credential );

      try 
      {
        // A blank or whitespace version fetches the current version of the secret; otherwise that
        // exact version is requested. The first Value unwraps the response and the second is the
        // secret text.
        if(String.IsNullOrWhiteSpace(secretVersion))
          return secretClient.GetSecret(secretName).Value.Value;
        else
          return secretClient.GetSecret(secretName, secretVersion).Value.Value;
      }
      catch(Exception e)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.AzureSecret.ToString(), OracleTraceFuncName.GetSecretContent.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Azure.ToString(), secretName), e);
      }
    }
    
    static internal string GetSecret(ConfigSecretInfo secretInfo)
    {
      AzureSecretInfo secretProviderInfo = (AzureSecretInfo)secretInfo;

      try 
      {
        AzureUrlAuth azAuth = null;

        // Auth options given with the secret take priority; only when they are null is the already
        // built cloud authentication reused.
        if((Dictionary<string, Object>)secretProviderInfo.m_authOptions != null)
        {
          azAuth = (AzureUrlAuth)AzureUrlAuth.GetAuthentication((Dictionary<string, Object>)secretProviderInfo.m_authOptions);
        }
        else
        {
          azAuth = (AzureUrlAuth)secretProviderInfo.CloudAuthentication;
        }

        return GetSecretContent(azAuth.CredentialProvider, secretProviderInfo.m_keyVaultName, secretProviderInfo.m_secretName, secretProviderInfo.m_secretVersion);
      }
      catch(Exception e)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.AzureSecret.ToString(), OracleTraceFuncName.GetSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Azure.ToString(), secretProviderInfo.m_secretName), e);
      }
    }
  }
}
