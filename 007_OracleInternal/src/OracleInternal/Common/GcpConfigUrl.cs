/*
 * Parses a Google Cloud Storage configuration location, written as semicolon-separated PROJECT,
 * BUCKET and OBJECT pairs, into a ConfigUrl. The static constructor builds the name tables that
 * Parse passes to ProviderUrl.ParseUrlOptions, and a SUBSCRIPTIONNAME option turns on change
 * notification. Parse validates the string, splits it into the three names and calls the
 * constructor, which also hands the object name to the base as the config name. GetSecureUrlStr
 * and CompareUrl follow the same steps as AwsConfigUrl, using these tables.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace OracleInternal.Common
{
  internal class GcpConfigUrl : ConfigUrl
  {
    // URL Pattern: config-gcpstorage:///PROJECT=GOOGLE_CLOUD_PROJECT_ID;BUCKET=BUCKET_ID;OBJECT=OBJECT_ID

    internal const string GCP_PROJECTID = "PROJECT";
    internal const string GCP_BUCKETNAME = "BUCKET";
    internal const string GCP_OBJECTNAME = "OBJECT";

    internal const string GCP_SUBSCRIPTIONNAME = "SUBSCRIPTIONNAME";

    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;
    internal static string[] SecretAuthParamList;
    internal static string[] ChangeNotifParamList;

    static GcpConfigUrl()
    {
      // Key options are the common key, the three location names and SUBSCRIPTIONNAME, 5 in all;
      // the only auth name is COMMON_AUTH_PARAM, and no auth name is treated as secure.
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, GCP_PROJECTID, GCP_BUCKETNAME, GCP_OBJECTNAME, GCP_SUBSCRIPTIONNAME };
      UrlAuthParamList = new string[] { COMMON_AUTH_PARAM };
      UrlSecureAuthParamList = new string[0];
      ChangeNotifParamList = new string[0];
      // Acceptable names are the 5 key names followed by the single auth name, 6 entries.
      UrlAcceptableParamList = new string[UrlKeyParamList.Length + UrlAuthParamList.Length];
      UrlKeyParamList.CopyTo(UrlAcceptableParamList, 0);
      UrlAuthParamList.CopyTo(UrlAcceptableParamList, UrlKeyParamList.Length);
      // The loop skips COMMON_AUTH_PARAM, which is the only auth entry here, so
      // SecretAuthParamList ends up holding only "METHOD".
      List<string> lsecretIdList = new List<string>();
      lsecretIdList.Add("METHOD");
      foreach (string authParam in UrlAuthParamList)
      {
        if (String.Compare(authParam, COMMON_AUTH_PARAM) != 0)
          lsecretIdList.Add(authParam);
      }
      SecretAuthParamList = lsecretIdList.ToArray();
    }

    internal string m_projectId;
    internal string m_bucketName;
    internal string m_objectName;

    public GcpConfigUrl(string userProvidedConnStr,
                       string userProvidedUrlSource,
                       OracleOpaqueString opaqueUrlOptions,
                       string projectId,
                       string bucketName,
                       string objectName,
                       string connKey,
                       Dictionary<string, object> authParameters,
                       UrlProviderRequestType requestType,
                       bool bFiltering,
                       bool enlistForChangeNotifications,
                       Dictionary<string, string> changeNotificationMeta
                       )
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, objectName, connKey, authParameters, requestType, bFiltering,
        enlistForChangeNotifications, changeNotificationMeta)
    {
      m_providerType = UrlProviderType.GCP;
      m_projectId = projectId;
      m_bucketName = bucketName;
      m_objectName = objectName;
    }

    /// <summary>
    /// The key option is appended first, as in AwsConfigUrl; ChangeNotifParamList is empty, so no
    /// change-notification name is offered to GetChangeNotifStr.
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
      string changeNotifParams = GetChangeNotifStr(ChangeNotifParamList);

      if (!String.IsNullOrWhiteSpace(secUrlParams))
        secUrl += secUrlParams;

      if (!String.IsNullOrWhiteSpace(changeNotifParams))
        secUrl += changeNotifParams;

      return secUrl;
    }

    /// <summary>
    /// Throws ArgumentException for a blank location, for a string that does not form a valid Uri
    /// after the fixed prefix, and for any malformed or unknown pair.
    /// </summary>
    internal static GcpConfigUrl Parse(string userProvidedUrlConnStr, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlConnStr;
      string urlQueryStr;
      string urlSource;
      OracleOpaqueString urlOptions;

      ProviderUrl.ExtractUrlInfo(UrlProviderType.GCP, userProvidedUrlConnStr, out urlConnStr, out urlQueryStr, out urlSource, out urlOptions);
      if (String.IsNullOrWhiteSpace(urlConnStr))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-gcpstorage://...."));

      // The prefix exists only so that the Uri constructor can check the location; the built Uri
      // is discarded and any exception it raises becomes the inner exception.
      string urlStrToParse = "http://config-gcpstorage:///" + urlConnStr;

      try
      {
        new Uri(urlStrToParse);
      }
      catch(Exception e)
      {
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, urlConnStr), e);
      }

      // Names missing from the string stay null and reach the constructor as null.
      string projectId = null;
      string bucketName = null;
      string objectName = null;
      try
      {
        // Example: "PROJECT=p1; bucket=b1;OBJECT=cfg.json" yields p1, b1 and cfg.json, because
        // keys are trimmed and upper-cased and values are trimmed. A segment without '=', such as
        // the empty one after a trailing ';', fails at propertyTuple[1] and lands in the catch
        // below.
        foreach (string conStrProp in urlConnStr.Split(';'))
        {
          string[] propertyTuple = conStrProp.Split('=');
          string propertyKey = propertyTuple[0].Trim().ToUpperInvariant();
          string propertyValue = propertyTuple[1].Trim();

          if(propertyKey == GCP_PROJECTID)
          {
            projectId = propertyValue;
          }
          else if(propertyKey == GCP_BUCKETNAME)
          {
            bucketName = propertyValue;
          }
          else if(propertyKey == GCP_OBJECTNAME)
          {
            objectName = propertyValue;
          }
          else
          {
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, urlConnStr));
          }
        }
      }
      catch
      {
        // Every failure in the loop, including the ArgumentException for an unknown name, is
        // replaced here by a new ArgumentException that carries no inner exception.
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, urlConnStr));
      }
      string connKey = null;

      // Verify URL parameters
      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      // Options are read from the location string and the query; only SUBSCRIPTIONNAME and the
      // common key are taken from the result.
      ProviderUrl.ParseUrlOptions(urlConnStr, urlQueryStr, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
                                  out suppliedUrlParameterValues, out authParameters);

      bool bChangeNotification = false;
      Dictionary<string, string> changeNotifMeta = new Dictionary<string, string>();

      // A subscription name both enables change notification and is copied into the metadata that
      // CompareUrl compares.
      if (suppliedUrlParameterValues.ContainsKey(GCP_SUBSCRIPTIONNAME))
      {
        bChangeNotification = true;
        changeNotifMeta[GCP_SUBSCRIPTIONNAME] = suppliedUrlParameterValues[GCP_SUBSCRIPTIONNAME];
      }

      if (suppliedUrlParameterValues.ContainsKey(COMMON_KEY_PARAM))
      {
        connKey = suppliedUrlParameterValues[COMMON_KEY_PARAM];
      }

      return new GcpConfigUrl(userProvidedUrlConnStr, urlSource, urlOptions, projectId, bucketName, objectName, connKey, authParameters, requestType,
        bRemoteConfigurationFiltering, bChangeNotification, changeNotifMeta);
    }
    /// <summary>
    /// A non-GcpConfigUrl argument throws InvalidCastException. Project, bucket, object and config
    /// name are compared case-sensitively in that order, then change-notification metadata and auth
    /// parameters.
    /// </summary>
    protected override bool CompareUrl(ProviderUrl otherConfigUrl)
    {
      GcpConfigUrl otherAwsConfigUrl = (GcpConfigUrl)otherConfigUrl;
      if (String.Compare(m_projectId, otherAwsConfigUrl.m_projectId) != 0)
        return false;

      if (String.Compare(m_bucketName, otherAwsConfigUrl.m_bucketName) != 0)
        return false;

      if (String.Compare(m_objectName, otherAwsConfigUrl.m_objectName) != 0)
        return false;

      if (String.Compare(m_configName, otherAwsConfigUrl.m_configName) != 0)
        return false;

      if (!CompareChangeNotifMeta(otherAwsConfigUrl))
        return false;

      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherConfigUrl.AuthParameters);
    }
  }
}
