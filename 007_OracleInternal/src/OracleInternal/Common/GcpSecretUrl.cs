/*
 * Parses a Google Cloud Secret Manager secret path into a SecretUrl whose SecretId names one
 * secret version. Parse reads the path and query options, appends /versions/latest when no version
 * segment is present, and builds an instance that never enlists for change notification. The auth,
 * secure and acceptable name tables are those of GcpConfigUrl, so the auth options accepted match
 * that type.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace OracleInternal.Common
{
  internal class GcpSecretUrl : SecretUrl
  {
    internal string m_secretVersionName;
    internal const string GCP_SECRET_VERSION_PREFIX = "/versions/";
    internal const string GCP_SECRET_VERSION_LATEST = "latest";

    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;

    /// <summary>
    /// Reading GcpConfigUrl's static fields runs its static constructor first, so these arrays are
    /// already filled; they are the same array instances, not copies.
    /// </summary>
    static GcpSecretUrl()
    {
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, "VERSIONID" };
      UrlAuthParamList = GcpConfigUrl.UrlAuthParamList;
      UrlSecureAuthParamList = GcpConfigUrl.UrlSecureAuthParamList;
      UrlAcceptableParamList = GcpConfigUrl.UrlAcceptableParamList;
    }

    /// <summary>
    /// Passes false and null to the base, so a secret URL never enlists for change notification.
    /// </summary>
    public GcpSecretUrl(string userProvidedConnStr,
                       string userProvidedUrlSource,
                       OracleOpaqueString opaqueUrlOptions,
                       string SecretVersionName,
                       string connKey,
                       Dictionary<string, object> authParameterValues,
                       UrlProviderRequestType requestType,
                       bool bFiltering
                       )
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, connKey, authParameterValues, requestType, bFiltering, false, null)
    {
      m_providerType = UrlProviderType.Secret_GCP;
      m_secretVersionName = SecretVersionName;
    }

    internal override string SecretId
    {
      get
      {
        return m_secretVersionName;
      }
    }

    internal static GcpSecretUrl Parse(string secretUrl, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlConnStr;
      string urlQueryStr;
      string urlSource;
      OracleOpaqueString urlOptions;

      ProviderUrl.ExtractUrlInfo(UrlProviderType.Secret_GCP, secretUrl, out urlConnStr, out urlQueryStr, out urlSource, out urlOptions);
      if (String.IsNullOrWhiteSpace(urlConnStr))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-gcpsecretmanager://...."));

      // Verify URL parameters
      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameterValues;
      // Options are parsed before the version suffix is added, so they see the path as written.
      ProviderUrl.ParseUrlOptions(urlConnStr, urlQueryStr, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
                                 out suppliedUrlParameterValues, out authParameterValues);

      string secretName = urlConnStr;
      // Example: projects/p1/secrets/db becomes projects/p1/secrets/db/versions/latest, while
      // projects/p1/secrets/db/versions/3 is kept; the check ignores case.
      if (urlConnStr.IndexOf(GCP_SECRET_VERSION_PREFIX, StringComparison.InvariantCultureIgnoreCase) < 0)
      {
        secretName += GCP_SECRET_VERSION_PREFIX + GCP_SECRET_VERSION_LATEST;
      }

      string connKey = null;
      if (suppliedUrlParameterValues.ContainsKey(COMMON_KEY_PARAM))
      {
        connKey = suppliedUrlParameterValues[COMMON_KEY_PARAM];
      }

      return new GcpSecretUrl(secretUrl, urlSource, urlOptions, secretName, connKey, authParameterValues, requestType,
        bRemoteConfigurationFiltering);
    }

    /// <summary>
    /// Equal only when the full version names match case-sensitively and the auth parameters
    /// compare equal; a different URL type throws InvalidCastException at the cast.
    /// </summary>
    protected override bool CompareUrl(ProviderUrl otherUrl)
    {
      GcpSecretUrl otherGcpSecretConfigUrl = (GcpSecretUrl)otherUrl;

      if(String.Compare(m_secretVersionName, otherGcpSecretConfigUrl.m_secretVersionName) != 0)
        return false;

      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherUrl.AuthParameters);
    }

    /// <summary>
    /// Unlike the config URLs, no change-notification part is appended, since this type carries
    /// none.
    /// </summary>
    protected override string GetSecureUrlStr()
    {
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
  }
}
