using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OracleInternal.Common
{
  /// <summary>
  /// Azure App Configuration address: config-azure://&lt;configuration name&gt;. KEY is the prefix of
  /// the keys to read and LABEL their label; the SERVICE_BUS_* parameters name the Service Bus
  /// entity that announces changes.
  /// </summary>
  internal class AzureConfigUrl : ConfigUrl
  {
    /// <summary>
    /// These are query parameter names as they are written in the address.
    /// </summary>
    internal const string AZURE_LABEL_PARAM = "LABEL";
    internal const string SERVICE_BUS_HOST = "SERVICE_BUS_HOST";
    internal const string SERVICE_BUS_QUEUE = "SERVICE_BUS_QUEUE";
    internal const string SERVICE_BUS_TOPIC = "SERVICE_BUS_TOPIC";
    internal const string SERVICE_BUS_SUBSCRIPTION = "SERVICE_BUS_SUBSCRIPTION";

    /// <summary>
    /// These lists are filled once by the static constructor and shared by every instance.
    /// </summary>
    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;
    internal static string[] SecretAuthParamList;
    internal static string[] ChangeNotifParamList;

    static AzureConfigUrl()
    {
      ChangeNotifParamList = new string[] { SERVICE_BUS_HOST, SERVICE_BUS_QUEUE, SERVICE_BUS_TOPIC, SERVICE_BUS_SUBSCRIPTION };
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, AZURE_LABEL_PARAM, SERVICE_BUS_HOST, SERVICE_BUS_QUEUE, SERVICE_BUS_TOPIC, SERVICE_BUS_SUBSCRIPTION };
      UrlAuthParamList = new string[] { COMMON_AUTH_PARAM, "AZURE_TENANT_ID", "AZURE_CLIENT_ID", "AZURE_CLIENT_SECRET", "AZURE_CLIENT_CERTIFICATE_PATH",
        "AZURE_CLIENT_CERTIFICATE_PASSWORD", "AZURE_MANAGED_IDENTITY_CLIENT_ID", "AZURE_REDIRECT_URL", "AZURE_AUTHORITY_HOST",
        "AZURE_MAX_RETRIES", "AZURE_RETRY_TIMEOUT" };
      UrlSecureAuthParamList = new string[] { "AZURE_CLIENT_SECRET", "AZURE_CLIENT_CERTIFICATE_PASSWORD" };
      // The acceptable list is the key list followed by the auth list: 6 + 11 = 17 names.
      UrlAcceptableParamList = new string[UrlKeyParamList.Length + UrlAuthParamList.Length];
      UrlKeyParamList.CopyTo(UrlAcceptableParamList, 0);
      UrlAuthParamList.CopyTo(UrlAcceptableParamList, UrlKeyParamList.Length);
      List<string> secretAuthParams = new List<string>();
      // The secret list is "METHOD" followed by every auth name except COMMON_AUTH_PARAM. The
      // comparison is case-sensitive.
      secretAuthParams.Add("METHOD");
      foreach (string authParam in UrlAuthParamList)
      {
        if (String.Compare(authParam, COMMON_AUTH_PARAM) != 0)
          secretAuthParams.Add(authParam);
      }
      SecretAuthParamList = secretAuthParams.ToArray();
    }

    internal static AzureConfigUrl Parse(string userProvidedUrlStr, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlStr;
      string urlQuery;
      string urlSource;
      OracleOpaqueString urlOptions;
      ProviderUrl.ExtractUrlInfo(UrlProviderType.Azure, userProvidedUrlStr, out urlStr, out urlQuery, out urlSource, out urlOptions);
      // Missing or blank text after the scheme is rejected, and the message shows the expected
      // form.
      if (String.IsNullOrWhiteSpace(urlStr))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-azure://...."));

      // An App Configuration store name: letters, digits and '-'.
      if (!Regex.IsMatch(urlStr, "^[A-Za-z0-9-]+$"))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, urlStr));

      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      // The values read below come from suppliedUrlParameterValues (KEY, LABEL and the Service Bus
      // names), while authParameters goes to the base constructor as it is.
      ProviderUrl.ParseUrlOptions(urlStr, urlQuery, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
        out suppliedUrlParameterValues, out authParameters);

      string connKey;
      string label;
      // TryGetValue leaves null when a parameter is absent, so connKey and label may both be null.
      suppliedUrlParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);
      suppliedUrlParameterValues.TryGetValue(AZURE_LABEL_PARAM, out label);

      Dictionary<string, string> changeNotifMeta = new Dictionary<string, string>();
      // Only the Service Bus parameters actually supplied get an entry, so absent ones are neither
      // compared nor written back out.
      foreach (string param in ChangeNotifParamList)
      {
        string value;
        if (suppliedUrlParameterValues.TryGetValue(param, out value))
          changeNotifMeta[param] = value;
      }

      // Only SERVICE_BUS_HOST turns on enlistment; a queue or topic given without a host does not.
      return new AzureConfigUrl(userProvidedUrlStr, urlSource, urlOptions, urlStr, connKey, label, authParameters, requestType,
        bRemoteConfigurationFiltering, changeNotifMeta.ContainsKey(SERVICE_BUS_HOST), changeNotifMeta);
    }

    string m_label;

    internal AzureConfigUrl(string userProvidedConnStr, string userProvidedUrlSource, OracleOpaqueString opaqueUrlOptions, string configName,
      string connKey, string label, Dictionary<string, object> authParameters, UrlProviderRequestType requestType, bool bFiltering,
      bool bEnlistForChangeNotification, Dictionary<string, string> changeNotificationMeta)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, configName, connKey, authParameters, requestType, bFiltering,
        bEnlistForChangeNotification, changeNotificationMeta)
    {
      m_providerType = UrlProviderType.Azure;
      m_label = label;
    }

    /// <summary>
    /// The prefix of the keys the configuration is read from (the KEY parameter).
    /// </summary>
    internal string Prefix => m_connKey;

    internal string Label => m_label;

    /// <summary>
    /// Starts from the source and appends KEY, then LABEL, then the auth string, then the Service
    /// Bus values. bSep records whether a parameter has already been written, so the first one
    /// follows QUERY_SEPARATOR and every later one follows PARAM_SEPARATOR. With KEY "app" and
    /// LABEL "prod" the result is source, QUERY_SEPARATOR, "KEY=app", PARAM_SEPARATOR,
    /// "LABEL=prod".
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
      if (!String.IsNullOrEmpty(m_label))
      {
        secUrl = String.Format("{0}{1}{2}={3}", secUrl, bSep ? PARAM_SEPARATOR : QUERY_SEPARATOR, AZURE_LABEL_PARAM, m_label);
        bSep = true;
      }
      // bSep is passed in so the auth string can use the right separator.
      string secUrlParams = GetSecureAuthStr(UrlSecureAuthParamList, bSep);
      if (!String.IsNullOrWhiteSpace(secUrlParams))
      {
        secUrl += secUrlParams;
        bSep = true;
      }
      // The order follows ChangeNotifParamList, not the order of the original address.
      foreach (string param in ChangeNotifParamList)
      {
        string value;
        if (m_changeNotificationMeta.TryGetValue(param, out value))
        {
          secUrl = String.Format("{0}{1}{2}={3}", secUrl, bSep ? PARAM_SEPARATOR : QUERY_SEPARATOR, param, value);
          bSep = true;
        }
      }
      return secUrl;
    }

    protected override bool CompareUrl(ProviderUrl otherConfigUrl)
    {
      // The cast throws InvalidCastException when the other address is not an AzureConfigUrl.
      AzureConfigUrl other = (AzureConfigUrl)otherConfigUrl;
      if (String.Compare(m_configName, other.m_configName, StringComparison.OrdinalIgnoreCase) != 0)
        return false;
      // Store names ignore case, but labels are compared case-sensitively; two null labels count
      // as equal.
      if (String.Compare(m_label, other.m_label) != 0)
        return false;
      if (!CompareChangeNotifMeta(other))
        return false;
      // The auth parameters are compared last, and only once the name, label and Service Bus
      // values all match.
      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherConfigUrl.AuthParameters);
    }
  }
}
