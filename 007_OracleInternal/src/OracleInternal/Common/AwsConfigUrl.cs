using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace OracleInternal.Common
{
  internal class AwsConfigUrl : ConfigUrl
  {
    // AWS S3 URI pattern
    // http://<bucket-name>.s3.<region-code>.amazonaws.com/<key>?VERSIONID=<version-id>

    internal const string AWS_BUCKET_PREFIX = ".s3.";
    internal const string AWS_REGION_SUFFIX = ".amazonaws.com";
    internal const string AWS_S3_URI_PREFIX = "s3://";
    internal const string AWS_S3_ARN_PREFIX = "arn:aws:s3:::";

    internal const string AWS_VERSIONID_PARAM = "VERSIONID";
    internal const string AWS_VERSIONSTAGE_PARAM = "VERSIONSTAGE";

    // AWS SDK config params
    internal const string AWS_AUTH_PROFILE_PARAM = "AWS_PROFILE";
    internal const string AWS_AUTH_REGION_PARAM = "AWS_REGION";
    internal const string AWS_AUTH_ENDPOINTURL_PARAM = "AWS_ENDPOINT_URL";
    internal const string AWS_AUTH_KEYID_PARAM = "AWS_ACCESS_KEY_ID";
    internal const string AWS_AUTH_SECRETKEY_PARAM = "AWS_SECRET_ACCESS_KEY";
    internal const string AWS_AUTH_SESSIONTOKEN_PARAM = "AWS_SESSION_TOKEN";
    internal const string AWS_AUTH_PROFILE_SERVICES_PARAM = "SERVICES";
    internal const string AWS_AUTH_PROFILE_SSO_SESSION_PARAM = "SSO_SESSION";
    internal const string AWS_AUTH_SSO_STARTURL_PARAM = "SSO_START_URL";
    internal const string AWS_AUTH_SSO_REGION_PARAM = "SSO_REGION";
    internal const string AWS_AUTH_SSO_ACCOUNTID_PARAM = "SSO_ACCOUNT_ID";
    internal const string AWS_AUTH_SSO_ROLENAME_PARAM = "SSO_ROLE_NAME";
    internal const string AWS_AUTH_SSO_SCOPES_PARAM = "SSO_REGISTRATION_SCOPES";

    internal const string AWS_SQS_QUEUE_URL = "QUEUEURL";

    // optional webhook event listener port
    internal const string WEBHOOK_EVENT_LISTENER_PORT = "EVENT_LISTENER_PORT";

    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;
    internal static string[] SecretAuthParamList;
    internal static string[] ChangeNotifParamList;

    static AwsConfigUrl()
    {
      // Key options are the common key, the object version and the SQS queue URL that switches on
      // change notification.
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, AWS_VERSIONID_PARAM, AWS_SQS_QUEUE_URL };
      UrlAuthParamList = new string[] { COMMON_AUTH_PARAM, AWS_AUTH_PROFILE_PARAM, AWS_AUTH_REGION_PARAM, AWS_AUTH_KEYID_PARAM, AWS_AUTH_SECRETKEY_PARAM, 
        AWS_AUTH_SESSIONTOKEN_PARAM, AWS_AUTH_SSO_STARTURL_PARAM, AWS_AUTH_SSO_REGION_PARAM, AWS_AUTH_SSO_ACCOUNTID_PARAM};
      // Subset of auth names handled as secure (access key id, secret key, session token, SSO
      // account id); it is passed to the base helpers separately from the full auth list.
      UrlSecureAuthParamList = new string[] { AWS_AUTH_KEYID_PARAM, AWS_AUTH_SECRETKEY_PARAM, AWS_AUTH_SESSIONTOKEN_PARAM, AWS_AUTH_SSO_ACCOUNTID_PARAM };
      ChangeNotifParamList = new string[] { AWS_SQS_QUEUE_URL };

      // The 3 key names are followed by the 9 auth names, 12 entries in all, because the second
      // CopyTo starts at UrlKeyParamList.Length.
      UrlAcceptableParamList = new string[UrlKeyParamList.Length + UrlAuthParamList.Length];
      UrlKeyParamList.CopyTo(UrlAcceptableParamList, 0);
      UrlAuthParamList.CopyTo(UrlAcceptableParamList, UrlKeyParamList.Length);
      // SecretAuthParamList is "METHOD" followed by every auth name except COMMON_AUTH_PARAM,
      // giving 9 entries here.
      List<string> lsecretIdList = new List<string>();
      lsecretIdList.Add("METHOD");
      foreach (string authParam in UrlAuthParamList)
      {
        if (String.Compare(authParam, COMMON_AUTH_PARAM) != 0)
          lsecretIdList.Add(authParam);
      }
      SecretAuthParamList = lsecretIdList.ToArray();
    }

    /// <summary>
    /// Throws ArgumentException when the extracted URL part is blank or when no bucket and key can
    /// be found; version id and connection key come only from query options.
    /// </summary>
    internal static AwsConfigUrl Parse(string userProvidedUrlStr, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlStr;
      string urlQuery;
      string urlSource;
      OracleOpaqueString urlOptions;
      ProviderUrl.ExtractUrlInfo(UrlProviderType.AWS, userProvidedUrlStr, out urlStr, out urlQuery, out urlSource, out urlOptions);
      if (String.IsNullOrWhiteSpace(urlStr))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-awss3://...."));

      string regionName = null;
      string bucketName = null;
      string configName = null;
      string versionID = null;
      string connKey = null;

      string str = urlStr;

      int substrIndex = 0;

      if (str.StartsWith(AWS_S3_URI_PREFIX, StringComparison.InvariantCultureIgnoreCase))
      {
        substrIndex = AWS_S3_URI_PREFIX.Length;
      }
      else if (str.StartsWith(AWS_S3_ARN_PREFIX, StringComparison.InvariantCultureIgnoreCase))
      {
        substrIndex = AWS_S3_ARN_PREFIX.Length;
      }

      Uri s3Uri;
      if (ProviderUrl.TryCreateUri(str, out s3Uri) && s3Uri.Host.EndsWith(AWS_REGION_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
      {

        string[] bucketNameAndRegion = s3Uri.Host.Split('.');
        bucketName = bucketNameAndRegion[0];
        configName = s3Uri.LocalPath.TrimStart('/');
        regionName = bucketNameAndRegion[2];
      }
      else
      {
        int pathStartIndex = str.IndexOf('/', substrIndex);
        if (pathStartIndex != -1)
        {
          bucketName = str.Substring(substrIndex, pathStartIndex - substrIndex);
          configName = str.Substring(pathStartIndex + 1);
        }
      }

      if (String.IsNullOrEmpty(bucketName) || String.IsNullOrEmpty(configName))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, urlStr));

      // Verify URL parameters
      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      ProviderUrl.ParseUrlOptions(urlStr, urlQuery, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList, out suppliedUrlParameterValues, out authParameters);

      suppliedUrlParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);
      suppliedUrlParameterValues.TryGetValue(AWS_VERSIONID_PARAM, out versionID);

      // get the appropriate region name
      // 1. from AWS Authentication parameter
      // 2. From Url supplied host region
      // 3. from AWS_REGION environment variable
      regionName = authParameters.TryGetValue(AWS_AUTH_REGION_PARAM, out object authRegionParamValue) ? (authRegionParamValue as string) :
                   (!String.IsNullOrEmpty(regionName) ? regionName : Environment.GetEnvironmentVariable(AWS_AUTH_REGION_PARAM));
      // Lower-cased so that CompareUrl, which compares case-sensitively, treats US-WEST-2 and
      // us-west-2 as one region; a null region stays null.
      regionName = regionName?.ToLowerInvariant();

      bool bChangeNotification = false;
      Dictionary<string, string> changeNotifMeta = new Dictionary<string, string>();

      // The assignment inside the condition makes the flag equal to whether a queue URL option was
      // supplied, so the flag and the metadata entry are set together.
      if (bChangeNotification = suppliedUrlParameterValues.TryGetValue(AWS_SQS_QUEUE_URL, out string sqsQueueUrl))
      {
        changeNotifMeta[AWS_SQS_QUEUE_URL] = sqsQueueUrl.Trim();
      }
      
      return new AwsConfigUrl(userProvidedUrlStr, urlSource, urlOptions, regionName, bucketName, configName, versionID, connKey, authParameters,
        requestType, bRemoteConfigurationFiltering, bChangeNotification, changeNotifMeta);
    }

    string m_regionName = string.Empty;
    string m_bucketName = string.Empty;
    string m_region = string.Empty;
    string m_versionId = string.Empty;
    string m_sqsQueueUrl = string.Empty;
    string m_listenerPrefix = string.Empty;

    internal AwsConfigUrl(string userProvidedConnStr,
                          string userProvidedUrlSource,
                          OracleOpaqueString opaqueUrlOptions,
                          string regionName,
                          string bucketName,
                          string configName, 
                          string versionId,
                          string connKey,
                          Dictionary<string, object> options,
                          UrlProviderRequestType requestType,
                          bool bFiltering,
                          bool bEnlistForChangeNotification,
                          Dictionary<string, string> changeNotificationMeta)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, configName, connKey, options, requestType, bFiltering,
        bEnlistForChangeNotification, changeNotificationMeta)
    {
      m_providerType = UrlProviderType.AWS;
      // Replaces the empty default; this can be null when no auth parameter, host region or
      // AWS_REGION environment variable supplied a region.
      m_regionName = regionName;
      m_bucketName = bucketName;
      m_versionId = versionId;
    }

    internal string RegionName
    {
      get { return m_regionName; }
    }

    internal string BucketName
    {
      get { return m_bucketName; }
    }

    internal string VersionId
    {
      get { return m_versionId; }
    }

    /// <summary>
    /// Starts from the user-supplied source and appends the key option when present; bSep records
    /// that a query parameter was already added and is passed to GetSecureAuthStr. Any secure auth
    /// part and then any change-notification part are appended after it, in that order.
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

      if(!String.IsNullOrWhiteSpace(secUrlParams))
        secUrl += secUrlParams;

      if(!String.IsNullOrWhiteSpace(changeNotifParams))
        secUrl += changeNotifParams;

      return secUrl;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the other URL is not an AwsConfigUrl. Region,
    /// bucket, key and version are compared case-sensitively in that order, with two nulls counting
    /// as equal; change-notification metadata and then the auth parameters decide the rest.
    /// </summary>
    protected override bool CompareUrl(ProviderUrl otherConfigUrl)
    {
      AwsConfigUrl otherAwsConfigUrl = (AwsConfigUrl)otherConfigUrl;
      if (String.Compare(m_regionName, otherAwsConfigUrl.m_regionName) != 0)
        return false;

      if (String.Compare(m_bucketName, otherAwsConfigUrl.m_bucketName) != 0)
        return false;

      if (String.Compare(m_configName, otherAwsConfigUrl.m_configName) != 0)
        return false;

      if (String.Compare(m_versionId, otherAwsConfigUrl.m_versionId) != 0)
        return false;

      if (!CompareChangeNotifMeta(otherAwsConfigUrl))
        return false;

      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherConfigUrl.AuthParameters);
    }
  }
}
