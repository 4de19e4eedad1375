/*
 * Parses an Azure Key Vault secret address into the vault name, the secret name and an optional
 * version, along with its key and authentication query parameters. The static constructor builds
 * the accepted parameter names, reusing the Azure configuration address's authentication lists.
 * Parse splits the address into its path, query and source, then pulls the three names out of the
 * path and checks the query against those lists before it builds the instance. GetSecureUrlStr and
 * CompareUrl then work only from the stored fields and the authentication parameters kept by the
 * base SecretUrl.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// Azure Key Vault secret address:
  /// config-azurevault://&lt;vault&gt;.vault.azure.net/secrets/&lt;name&gt;[/&lt;version&gt;].
  /// </summary>
  internal class AzureSecretUrl : SecretUrl
  {
    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;

    /// <summary>
    /// The authentication lists are the same array instances as AzureConfigUrl's, so a secret
    /// address accepts exactly the authentication parameters of an Azure configuration address.
    /// </summary>
    static AzureSecretUrl()
    {
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM };
      UrlAuthParamList = AzureConfigUrl.UrlAuthParamList;
      UrlSecureAuthParamList = AzureConfigUrl.UrlSecureAuthParamList;
      // The accepted list holds the key parameters first and the authentication parameters after
      // them. With one key name and n authentication names it has 1 + n entries.
      UrlAcceptableParamList = new string[UrlKeyParamList.Length + UrlAuthParamList.Length];
      UrlKeyParamList.CopyTo(UrlAcceptableParamList, 0);
      UrlAuthParamList.CopyTo(UrlAcceptableParamList, UrlKeyParamList.Length);
    }

    internal string m_keyVaultName;
    internal string m_secretName;
    internal string m_secretVersion;

    internal static AzureSecretUrl Parse(string secretUrl, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlStr;
      string urlQuery;
      string urlSource;
      OracleOpaqueString urlOptions;
      ProviderUrl.ExtractUrlInfo(UrlProviderType.Secret_Azure, secretUrl, out urlStr, out urlQuery, out urlSource, out urlOptions);
      // An address with an empty or whitespace path after its scheme is rejected here, before the
      // vault and secret names are looked for.
      if (String.IsNullOrWhiteSpace(urlStr))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-azurevault://...."));

      string keyVaultName;
      string secretName;
      string secretVersion;
      AzureSecretInfo.ExtractAzureSecretInfo(urlStr, out keyVaultName, out secretName, out secretVersion);

      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      ProviderUrl.ParseUrlOptions(urlStr, urlQuery, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
        out suppliedUrlParameterValues, out authParameters);
      string connKey;
      // TryGetValue leaves connKey null when the address carries no key parameter. GetSecureUrlStr
      // then leaves the key out.
      suppliedUrlParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);

      return new AzureSecretUrl(secretUrl, urlSource, urlOptions, keyVaultName, secretName, secretVersion, connKey, authParameters,
        requestType, bRemoteConfigurationFiltering);
    }

    internal AzureSecretUrl(string userProvidedConnStr, string userProvidedUrlSource, OracleOpaqueString opaqueUrlOptions, string keyVaultName,
      string secretName, string secretVersion, string connKey, Dictionary<string, object> authParameters, UrlProviderRequestType requestType,
      bool bFiltering)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, connKey, authParameters, requestType, bFiltering, false, null)
    {
      m_providerType = UrlProviderType.Secret_Azure;
      m_keyVaultName = keyVaultName;
      m_secretName = secretName;
      m_secretVersion = secretVersion;
    }

    internal override string SecretId => m_secretName;

    protected override string GetSecureUrlStr()
    {
      // Rebuilds the address from its source, which has no query, and adds back only the key and
      // the secure authentication parameters. bSep records whether a query part was already
      // started, and it is passed to GetSecureAuthStr.
      string secUrl = m_userProvidedUrlSource;
      bool bSep = false;
      if (!String.IsNullOrEmpty(m_connKey))
      {
        secUrl = String.Format("{0}{1}{2}={3}", secUrl, QUERY_SEPARATOR, COMMON_KEY_PARAM, m_connKey);
        bSep = true;
      }
      string secUrlParams = GetSecureAuthStr(UrlSecureAuthParamList, bSep);
      if (!String.IsNullOrWhiteSpace(secUrlParams))
        secUrl += secUrlParams;
      return secUrl;
    }

    protected override bool CompareUrl(ProviderUrl otherUrl)
    {
      // The cast throws InvalidCastException unless otherUrl is an AzureSecretUrl.
      AzureSecretUrl other = (AzureSecretUrl)otherUrl;
      // The vault name is compared without regard to case, while the secret name and version must
      // match exactly. Two addresses with no version (both null) compare equal, but a null version
      // never matches a given one.
      if (String.Compare(m_keyVaultName, other.m_keyVaultName, StringComparison.OrdinalIgnoreCase) != 0 ||
          String.Compare(m_secretName, other.m_secretName) != 0 || String.Compare(m_secretVersion, other.m_secretVersion) != 0)
        return false;
      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherUrl.AuthParameters);
    }
  }
}
