/*
 * Parses an OCI Object Storage address into its host, region, namespace, bucket and object name,
 * with its key, authentication and change-notification parameters. The static constructor builds
 * the accepted names, plus a secret authentication list that other code can use. Parse checks the
 * path's fixed /n/, /b/ and /o/ markers and takes the region from the host. It turns
 * EVENT_LISTENER_PATH and EVENT_LISTENER_PORT into change-notification metadata, which the base
 * class receives with an enlist flag. ListenerResourceId and ListenerPrefix are derived from those
 * stored values.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// OCI Object Storage address:
  /// config-ociobject://objectstorage.&lt;region&gt;.oraclecloud.com/n/&lt;namespace&gt;/b/&lt;bucket&gt;/o/&lt;object&gt;.
  /// EVENT_LISTENER_PATH (and EVENT_LISTENER_PORT) turn on change notification through a local
  /// HTTP listener that the object storage events are delivered to.
  /// </summary>
  internal class OciConfigUrl : ConfigUrl
  {
    internal const string OCI_HOST_PREFIX = "objectstorage.";
    internal const string EVENT_LISTENER_PATH = "EVENT_LISTENER_PATH";
    internal const string EVENT_LISTENER_PORT = "EVENT_LISTENER_PORT";
    internal const string DEFAULT_EVENT_LISTENER_PORT = "8080";

    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;
    internal static string[] SecretAuthParamList;
    internal static string[] ChangeNotifParamList;

    static OciConfigUrl()
    {
      // The listener names are key parameters, so they take part in the address's identity rather
      // than its authentication.
      ChangeNotifParamList = new string[] { EVENT_LISTENER_PATH, EVENT_LISTENER_PORT };
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, EVENT_LISTENER_PATH, EVENT_LISTENER_PORT };
      UrlAuthParamList = new string[] { COMMON_AUTH_PARAM, "OCI_PROFILE", "OCI_CONFIG_FILE", "OCI_TENANCY", "OCI_USER", "OCI_FINGERPRINT",
        "OCI_KEY_FILE", "OCI_PASS_PHRASE" };
      UrlSecureAuthParamList = new string[] { "OCI_PASS_PHRASE" };
      UrlAcceptableParamList = new string[UrlKeyParamList.Length + UrlAuthParamList.Length];
      UrlKeyParamList.CopyTo(UrlAcceptableParamList, 0);
      UrlAuthParamList.CopyTo(UrlAcceptableParamList, UrlKeyParamList.Length);
      // SecretAuthParamList is "METHOD" followed by every authentication name except
      // COMMON_AUTH_PARAM, which gives eight entries from the list above.
      List<string> secretAuthParams = new List<string>();
      secretAuthParams.Add("METHOD");
      foreach (string authParam in UrlAuthParamList)
      {
        if (String.Compare(authParam, COMMON_AUTH_PARAM) != 0)
          secretAuthParams.Add(authParam);
      }
      SecretAuthParamList = secretAuthParams.ToArray();
    }

    internal static OciConfigUrl Parse(string userProvidedUrlStr, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlStr;
      string urlQuery;
      string urlSource;
      OracleOpaqueString urlOptions;
      ProviderUrl.ExtractUrlInfo(UrlProviderType.OCI, userProvidedUrlStr, out urlStr, out urlQuery, out urlSource, out urlOptions);
      if (String.IsNullOrWhiteSpace(urlStr))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-ociobject://...."));

      // host/n/<namespace>/b/<bucket>/o/<object...>
      string[] parts = urlStr.Split(new char[] { '/' }, 7);
      // The markers must be exactly lower-case n, b and o. The namespace, bucket and object must
      // be non-empty, or the address is rejected with MELTALIN_INVALID_VALUE.
      if (parts.Length != 7 || parts[1] != "n" || parts[3] != "b" || parts[5] != "o" ||
          parts[2].Length == 0 || parts[4].Length == 0 || parts[6].Length == 0)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, urlStr));

      string host = parts[0];
      string regionName = null;
      // The region is the second dot-separated label of a host that starts with "objectstorage.",
      // lower-cased, so "objectstorage.Region1.oraclecloud.com" gives "region1". Any other host,
      // or one with only two labels, leaves the region null.
      if (host.StartsWith(OCI_HOST_PREFIX, StringComparison.OrdinalIgnoreCase))
      {
        string[] hostParts = host.Split('.');
        if (hostParts.Length > 2)
          regionName = hostParts[1].ToLowerInvariant();
      }

      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      ProviderUrl.ParseUrlOptions(urlStr, urlQuery, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
        out suppliedUrlParameterValues, out authParameters);
      string connKey;
      suppliedUrlParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);

      Dictionary<string, string> changeNotifMeta = new Dictionary<string, string>();
      string listenerPath;
      // Metadata is built only when a listener path is given, so a port on its own is ignored. The
      // path loses its leading and trailing slashes, and the port falls back to 8080.
      if (suppliedUrlParameterValues.TryGetValue(EVENT_LISTENER_PATH, out listenerPath))
      {
        string port;
        changeNotifMeta[EVENT_LISTENER_PATH] = listenerPath.Trim('/');
        changeNotifMeta[EVENT_LISTENER_PORT] = suppliedUrlParameterValues.TryGetValue(EVENT_LISTENER_PORT, out port) ? port : DEFAULT_EVENT_LISTENER_PORT;
      }

      // Change notification is enlisted exactly when the metadata is non-empty, which means only
      // when EVENT_LISTENER_PATH was present.
      return new OciConfigUrl(userProvidedUrlStr, urlSource, urlOptions, host, regionName, parts[2], parts[4], parts[6], connKey, authParameters,
        requestType, bRemoteConfigurationFiltering, changeNotifMeta.Count > 0, changeNotifMeta);
    }

    string m_host;
    string m_regionName;
    string m_namespaceName;
    string m_bucketName;

    internal OciConfigUrl(string userProvidedConnStr, string userProvidedUrlSource, OracleOpaqueString opaqueUrlOptions, string host,
      string regionName, string namespaceName, string bucketName, string objectName, string connKey, Dictionary<string, object> authParameters,
      UrlProviderRequestType requestType, bool bFiltering, bool bEnlistForChangeNotification, Dictionary<string, string> changeNotificationMeta)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, objectName, connKey, authParameters, requestType, bFiltering,
        bEnlistForChangeNotification, changeNotificationMeta)
    {
      m_providerType = UrlProviderType.OCI;
      m_host = host;
      m_regionName = regionName;
      m_namespaceName = namespaceName;
      m_bucketName = bucketName;
    }

    internal string RegionName => m_regionName;

    internal string NamespaceName => m_namespaceName;

    internal string BucketName => m_bucketName;

    /// <summary>
    /// The resource id object storage events name for this object.
    /// </summary>
    internal string ListenerResourceId => "/n/" + m_namespaceName + "/b/" + m_bucketName + "/o/" + m_configName;

    /// <summary>
    /// The HTTP listener prefix the events are delivered to; null without EVENT_LISTENER_PATH.
    /// </summary>
    internal string ListenerPrefix
    {
      get
      {
        string path;
        if (!m_changeNotificationMeta.TryGetValue(EVENT_LISTENER_PATH, out path))
          return null;
        return "http://+:" + m_changeNotificationMeta[EVENT_LISTENER_PORT] + "/" + (path.Length > 0 ? path + "/" : string.Empty);
      }
    }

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

    protected override bool CompareUrl(ProviderUrl otherConfigUrl)
    {
      OciConfigUrl other = (OciConfigUrl)otherConfigUrl;
      // The host is compared without regard to case, and the namespace, bucket and object name
      // must match exactly. The region is not compared, since it comes from the host.
      if (String.Compare(m_host, other.m_host, StringComparison.OrdinalIgnoreCase) != 0 ||
          String.Compare(m_namespaceName, other.m_namespaceName) != 0 || String.Compare(m_bucketName, other.m_bucketName) != 0 ||
          String.Compare(m_configName, other.m_configName) != 0)
        return false;
      // Two addresses for the same object still differ if their listener settings differ.
      if (!CompareChangeNotifMeta(other))
        return false;
      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherConfigUrl.AuthParameters);
    }
  }
}
