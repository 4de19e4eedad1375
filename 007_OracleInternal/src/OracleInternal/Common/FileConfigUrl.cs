/*
 * Parses a local configuration file address into an expanded file path, an optional TNS_ADMIN
 * directory and an optional key. Parse splits the path and query by hand because the path must
 * keep its leading slash. It then checks the query against the accepted names, which here are only
 * the key and TNS_ADMIN. The instance stores the expanded path as its configuration name, and
 * CompareUrl matches on that path and the TNS_ADMIN value.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// Local JSON configuration file address: config-file://&lt;path&gt;. TNS_ADMIN sets the directory
  /// the configuration's connect identifiers are resolved in.
  /// </summary>
  internal class FileConfigUrl : ConfigUrl
  {
    internal const string FILE_TNS_ADMIN_PARAM = "TNS_ADMIN";

    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;

    static FileConfigUrl()
    {
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, FILE_TNS_ADMIN_PARAM };
      // A file address takes no authentication parameters, so both lists are empty.
      UrlAuthParamList = new string[0];
      UrlSecureAuthParamList = new string[0];
      UrlAcceptableParamList = UrlKeyParamList;
    }

    internal static FileConfigUrl Parse(string userProvidedUrlStr, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string scheme = ProviderUrl.GetScheme(UrlProviderType.File);
      // A null address becomes empty and then fails the path check below.
      string source = (userProvidedUrlStr ?? string.Empty).Trim();
      // The path keeps its leading '/', which the common extraction would strip.
      string rest = source.StartsWith(scheme, StringComparison.OrdinalIgnoreCase) ? source.Substring(scheme.Length) : source;
      // Only the first separator splits the address, so any later separator stays inside the
      // query.
      int query = rest.IndexOf(QUERY_SEPARATOR);
      string path = (query < 0 ? rest : rest.Substring(0, query)).Trim();
      string urlQuery = query < 0 ? null : rest.Substring(query + 1);
      if (String.IsNullOrWhiteSpace(path))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-file://...."));

      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      ProviderUrl.ParseUrlOptions(path, urlQuery, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
        out suppliedUrlParameterValues, out authParameters);
      string connKey, tnsAdmin;
      suppliedUrlParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);
      suppliedUrlParameterValues.TryGetValue(FILE_TNS_ADMIN_PARAM, out tnsAdmin);

      // Takes the source up to the separator, which is the scheme plus the untrimmed path. For
      // example, a 30-character source whose 16-character rest has its separator at 10 gives a
      // source of 30 - 16 + 10 = 24 characters.
      string urlSource = query < 0 ? source : source.Substring(0, source.Length - rest.Length + query);
      // Environment variables written as %NAME% in the path are expanded here, but the source used
      // by GetSecureUrlStr keeps them as typed.
      return new FileConfigUrl(userProvidedUrlStr, urlSource, OracleOpaqueString.NewOracleOpaqueString(urlQuery), Environment.ExpandEnvironmentVariables(path),
        tnsAdmin, connKey, authParameters, requestType, bRemoteConfigurationFiltering);
    }

    string m_urlTnsAdmin;

    internal FileConfigUrl(string userProvidedConnStr, string userProvidedUrlSource, OracleOpaqueString opaqueUrlOptions, string filePath,
      string urlTnsAdmin, string connKey, Dictionary<string, object> authParameters, UrlProviderRequestType requestType, bool bFiltering)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, filePath, connKey, authParameters, requestType, bFiltering, false, null)
    {
      m_providerType = UrlProviderType.File;
      m_urlTnsAdmin = urlTnsAdmin;
    }

    /// <summary>
    /// The TNS_ADMIN the address sets, or null.
    /// </summary>
    internal string UrlTnsAdmin => m_urlTnsAdmin;

    protected override string GetSecureUrlStr()
    {
      string secUrl = m_userProvidedUrlSource;
      if (!String.IsNullOrEmpty(m_connKey))
        secUrl = String.Format("{0}{1}{2}={3}", secUrl, QUERY_SEPARATOR, COMMON_KEY_PARAM, m_connKey);
      return secUrl;
    }

    protected override bool CompareUrl(ProviderUrl otherConfigUrl)
    {
      FileConfigUrl other = (FileConfigUrl)otherConfigUrl;
      // Two addresses are equal when the expanded path and the TNS_ADMIN value match exactly,
      // including case. The key is not compared.
      return String.Compare(m_configName, other.m_configName) == 0 && String.Compare(m_urlTnsAdmin, other.m_urlTnsAdmin) == 0;
    }
  }
}
