using System;
using System.Collections.Generic;
using System.Text;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the addresses of remote configurations and secrets:
  /// &lt;scheme&gt;://&lt;details&gt;?NAME=value&amp;NAME=value. The details are parsed by each provider;
  /// the query holds the connection KEY, the AUTHENTICATION method with its parameters and the
  /// change-notification settings. Parameter names are case-insensitive and kept upper-case.
  /// Authentication values named in a provider's secure list are kept as OracleOpaqueString and
  /// left out of the printable (secure) address.
  /// </summary>
  internal abstract class ProviderUrl
  {
    internal const string COMMON_KEY_PARAM = "KEY";
    internal const string COMMON_AUTH_PARAM = "AUTHENTICATION";
    internal const char QUERY_SEPARATOR = '?';
    internal const char PARAM_SEPARATOR = '&';

    static readonly Dictionary<UrlProviderType, string> s_schemes = new Dictionary<UrlProviderType, string>
    {
      { UrlProviderType.AWS, "config-awss3://" },
      { UrlProviderType.Secret_AWS, "config-awssecretsmanager://" },
      { UrlProviderType.GCP, "config-gcpstorage://" },
      { UrlProviderType.Secret_GCP, "config-gcpsecretmanager://" },
      { UrlProviderType.Azure, "config-azure://" },
      { UrlProviderType.Secret_Azure, "config-azurevault://" },
      { UrlProviderType.OCI, "config-ociobject://" },
      { UrlProviderType.Secret_OCI, "config-ocivault://" },
      { UrlProviderType.File, "config-file://" },
    };

    /// <summary>
    /// Whether addresses of the provider type name a vault secret.
    /// </summary>
    internal static bool IsSecretType(UrlProviderType providerType)
    {
      return providerType == UrlProviderType.Secret_Azure || providerType == UrlProviderType.Secret_OCI ||
        providerType == UrlProviderType.Secret_AWS || providerType == UrlProviderType.Secret_GCP;
    }

    /// <summary>
    /// The scheme an address of the provider type starts with.
    /// </summary>
    internal static string GetScheme(UrlProviderType providerType)
    {
      string scheme;
      return s_schemes.TryGetValue(providerType, out scheme) ? scheme : null;
    }

    internal UrlProviderType m_providerType = UrlProviderType.Standard;
    protected string m_userProvidedConnStr;
    protected string m_userProvidedUrlSource;
    protected OracleOpaqueString m_opaqueUrlOptions;
    protected string m_connKey;
    protected Dictionary<string, object> m_authParameters;
    protected UrlProviderRequestType m_requestType;
    protected bool m_bFiltering;
    protected bool m_bEnlistForChangeNotification;
    internal Dictionary<string, string> m_changeNotificationMeta;

    internal ProviderUrl(string userProvidedConnStr,
                         string userProvidedUrlSource,
                         OracleOpaqueString opaqueUrlOptions,
                         string connKey,
                         Dictionary<string, object> authParameters,
                         UrlProviderRequestType requestType,
                         bool bFiltering,
                         bool bEnlistForChangeNotification,
                         Dictionary<string, string> changeNotificationMeta)
    {
      m_userProvidedConnStr = userProvidedConnStr;
      m_userProvidedUrlSource = userProvidedUrlSource;
      m_opaqueUrlOptions = opaqueUrlOptions;
      m_connKey = connKey;
      m_authParameters = authParameters ?? new Dictionary<string, object>();
      m_requestType = requestType;
      m_bFiltering = bFiltering;
      m_bEnlistForChangeNotification = bEnlistForChangeNotification;
      m_changeNotificationMeta = changeNotificationMeta ?? new Dictionary<string, string>();
    }

    internal UrlProviderType ProviderType => m_providerType;

    internal string UserProvidedUrlStr => m_userProvidedConnStr;

    internal string ConnectionKey => m_connKey;

    internal Dictionary<string, object> AuthParameters => m_authParameters;

    internal UrlProviderRequestType RequestType => m_requestType;

    internal bool RemoteConfigurationFiltering => m_bFiltering;

    internal bool EnlistForChangeNotification => m_bEnlistForChangeNotification;

    internal Dictionary<string, string> ChangeNotificationMeta => m_changeNotificationMeta;

    /// <summary>
    /// Identifies the configured entity independent of authentication: the address without its
    /// query. Watchers key their watch lists with it.
    /// </summary>
    internal virtual string UrlProviderUniqueID => m_userProvidedUrlSource;

    /// <summary>
    /// The address with the key and the non-secret parameters only, safe to trace.
    /// </summary>
    internal string SecureUrlConnStr => GetSecureUrlStr();

    protected abstract string GetSecureUrlStr();

    protected abstract bool CompareUrl(ProviderUrl otherUrl);

    public override bool Equals(object obj)
    {
      ProviderUrl other = obj as ProviderUrl;
      return other != null && other.GetType() == GetType() && other.m_providerType == m_providerType &&
        string.Equals(m_connKey, other.m_connKey) && CompareUrl(other);
    }

    public override int GetHashCode()
    {
      return GetType().GetHashCode() ^ (m_connKey == null ? 0 : m_connKey.GetHashCode());
    }

    /// <summary>
    /// Splits a user address into its details (scheme and leading '/' removed), its query, the
    /// address without the query and the query as an opaque string.
    /// </summary>
    internal static void ExtractUrlInfo(UrlProviderType providerType, string userProvidedUrl, out string urlStr, out string urlQuery,
      out string urlSource, out OracleOpaqueString urlOptions)
    {
      string source = (userProvidedUrl ?? string.Empty).Trim();
      string rest = source;
      string scheme;
      if (s_schemes.TryGetValue(providerType, out scheme) && rest.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
        rest = rest.Substring(scheme.Length);

      int query = rest.IndexOf(QUERY_SEPARATOR);
      urlStr = (query < 0 ? rest : rest.Substring(0, query)).TrimStart('/').Trim();
      urlQuery = query < 0 ? null : rest.Substring(query + 1);
      urlSource = query < 0 ? source : source.Substring(0, source.Length - rest.Length + query);
      urlOptions = OracleOpaqueString.NewOracleOpaqueString(urlQuery);
    }

    internal static bool TryCreateUri(string uriStr, out Uri uri)
    {
      return Uri.TryCreate(uriStr, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    /// <summary>
    /// Reads the query parameters. A name outside acceptableParamList is an error. Names of
    /// authParamList go to authParameters (secure ones as OracleOpaqueString), the others to
    /// suppliedParameterValues; a repeated name keeps its last value.
    /// </summary>
    internal static void ParseUrlOptions(string urlStr, string urlQuery, string[] keyParamList, string[] authParamList,
      string[] secureAuthParamList, string[] acceptableParamList,
      out Dictionary<string, string> suppliedParameterValues, out Dictionary<string, object> authParameters)
    {
      suppliedParameterValues = new Dictionary<string, string>();
      authParameters = new Dictionary<string, object>();
      if (string.IsNullOrWhiteSpace(urlQuery))
        return;

      foreach (string param in urlQuery.Split(PARAM_SEPARATOR))
      {
        if (string.IsNullOrWhiteSpace(param))
          continue;
        int eq = param.IndexOf('=');
        string name = (eq < 0 ? param : param.Substring(0, eq)).Trim().ToUpperInvariant();
        string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(param.Substring(eq + 1).Trim());

        if (Array.IndexOf(acceptableParamList, name) < 0)
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_URL_PARAMETER, name, urlStr));

        if (Array.IndexOf(authParamList, name) >= 0)
        {
          if (Array.IndexOf(secureAuthParamList, name) >= 0)
            authParameters[name] = OracleOpaqueString.NewOracleOpaqueString(value);
          else
            authParameters[name] = value;
        }
        else
        {
          suppliedParameterValues[name] = value;
        }
      }
    }

    /// <summary>
    /// "?NAME=value&amp;..." (or starting with '&amp;' when bSep) for the authentication parameters
    /// that are not secure.
    /// </summary>
    protected string GetSecureAuthStr(string[] secureAuthParamList, bool bSep)
    {
      StringBuilder sb = new StringBuilder();
      foreach (KeyValuePair<string, object> param in m_authParameters)
      {
        if (Array.IndexOf(secureAuthParamList, param.Key) >= 0 || !(param.Value is string))
          continue;
        sb.Append(bSep ? PARAM_SEPARATOR : QUERY_SEPARATOR).Append(param.Key).Append('=').Append((string)param.Value);
        bSep = true;
      }
      return sb.ToString();
    }

    /// <summary>
    /// "&amp;NAME=value" for each change-notification setting of the list.
    /// </summary>
    protected string GetChangeNotifStr(string[] changeNotifParamList)
    {
      StringBuilder sb = new StringBuilder();
      foreach (string name in changeNotifParamList)
      {
        string value;
        if (m_changeNotificationMeta.TryGetValue(name, out value))
          sb.Append(sb.Length == 0 && !SecureStrHasQuery() ? QUERY_SEPARATOR : PARAM_SEPARATOR).Append(name).Append('=').Append(value);
      }
      return sb.ToString();
    }

    private bool SecureStrHasQuery()
    {
      if (!string.IsNullOrEmpty(m_connKey))
        return true;
      foreach (object value in m_authParameters.Values)
        if (value is string)
          return true;
      return false;
    }

    protected bool CompareChangeNotifMeta(ProviderUrl other)
    {
      if (m_bEnlistForChangeNotification != other.m_bEnlistForChangeNotification || m_changeNotificationMeta.Count != other.m_changeNotificationMeta.Count)
        return false;
      foreach (KeyValuePair<string, string> meta in m_changeNotificationMeta)
      {
        string value;
        if (!other.m_changeNotificationMeta.TryGetValue(meta.Key, out value) || value != meta.Value)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Equal when every authentication parameter is absent from both or present in both with the
    /// same value; secure values compare by content.
    /// </summary>
    protected bool CompareAuthParameters(string[] authParamList, string[] secureAuthParamList, Dictionary<string, object> otherAuthParameters)
    {
      foreach (string name in authParamList)
      {
        object mine, theirs;
        bool bMine = m_authParameters.TryGetValue(name, out mine);
        bool bTheirs = otherAuthParameters.TryGetValue(name, out theirs);
        if (bMine != bTheirs)
          return false;
        if (bMine && !object.Equals(mine, theirs))
          return false;
      }
      return true;
    }
  }
}
