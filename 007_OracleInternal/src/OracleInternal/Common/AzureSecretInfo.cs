using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// A secret of an Azure key vault: the vault name, the secret name and an optional version,
  /// with the authentication options given with it or the authentication of the configuration
  /// it was found in.
  /// </summary>
  internal class AzureSecretInfo : ConfigSecretInfo
  {
    internal const string AZURE_VAULT_HOST_SUFFIX = ".vault.azure.net";
    internal const string AZURE_SECRETS_PATH = "secrets";

    internal Dictionary<string, object> m_authOptions;
    internal UrlAuth m_azureAuth;
    internal string m_keyVaultName;
    internal string m_secretName;
    internal string m_secretVersion;

    /// <summary>
    /// Splits https://&lt;vault&gt;.vault.azure.net/secrets/&lt;name&gt;[/&lt;version&gt;] (the scheme may be
    /// left out) into the vault name, the secret name and the version (null when absent).
    /// </summary>
    internal static void ExtractAzureSecretInfo(string secretUriString, out string keyVaultName, out string secretName, out string secretVersion)
    {
      string uriString = secretUriString.Trim();
      if (uriString.IndexOf("://", StringComparison.Ordinal) < 0)
        uriString = "https://" + uriString;

      Uri uri;
      string[] segments = null;
      if (Uri.TryCreate(uriString, UriKind.Absolute, out uri) && uri.Host.EndsWith(AZURE_VAULT_HOST_SUFFIX, StringComparison.OrdinalIgnoreCase))
        segments = uri.AbsolutePath.Trim('/').Split('/');

      if (segments == null || segments.Length < 2 || segments.Length > 3 ||
          String.Compare(segments[0], AZURE_SECRETS_PATH, StringComparison.OrdinalIgnoreCase) != 0 || segments[1].Length == 0)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, secretUriString));

      keyVaultName = uri.Host.Substring(0, uri.Host.Length - AZURE_VAULT_HOST_SUFFIX.Length);
      secretName = segments[1];
      secretVersion = segments.Length == 3 && segments[2].Length > 0 ? segments[2] : null;
    }

    internal AzureSecretInfo(string keyVaultName, string secretName, string secretVersion)
      : base(SecretProviderType.Azure)
    {
      m_keyVaultName = keyVaultName;
      m_secretName = secretName;
      m_secretVersion = secretVersion;
    }

    internal AzureSecretInfo(Dictionary<string, object> authOptions, string keyVaultName, string secretName, string secretVersion)
      : this(keyVaultName, secretName, secretVersion)
    {
      m_authOptions = authOptions;
    }

    internal AzureSecretInfo(UrlAuth urlAuth, string keyVaultName, string secretName, string secretVersion)
      : this(keyVaultName, secretName, secretVersion)
    {
      m_azureAuth = urlAuth;
    }

    internal UrlAuth CloudAuthentication => m_azureAuth;
  }
}
