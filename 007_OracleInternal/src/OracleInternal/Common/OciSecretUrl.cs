/*
 * Parses an OCI vault secret address: the path must be a secret OCID, and the optional
 * VERSIONNUMBER and STAGE query values pick a version. It accepts the same authentication
 * parameters as an OCI Object Storage address. The constructor also stores the region read from
 * the OCID through OciSecretInfo. GetSecureUrlStr rebuilds the address with only its key and
 * secure authentication values, and CompareUrl matches the OCID, version, stage and authentication
 * parameters.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// OCI vault secret address: config-ocivault://&lt;secret OCID&gt;, with VERSIONNUMBER or STAGE to
  /// pick a version.
  /// </summary>
  internal class OciSecretUrl : SecretUrl
  {
    internal static string[] UrlAuthParamList;
    internal static string[] UrlSecureAuthParamList;
    internal static string[] UrlKeyParamList;
    internal static string[] UrlAcceptableParamList;

    static OciSecretUrl()
    {
      UrlKeyParamList = new string[] { COMMON_KEY_PARAM, "VERSIONNUMBER", "STAGE" };
      // These are the same arrays as OciConfigUrl's, so both address kinds accept and hide the
      // same authentication values.
      UrlAuthParamList = OciConfigUrl.UrlAuthParamList;
      UrlSecureAuthParamList = OciConfigUrl.UrlSecureAuthParamList;
      UrlAcceptableParamList = new string[UrlKeyParamList.Length + UrlAuthParamList.Length];
      UrlKeyParamList.CopyTo(UrlAcceptableParamList, 0);
      UrlAuthParamList.CopyTo(UrlAcceptableParamList, UrlKeyParamList.Length);
    }

    internal string m_secretOcid;
    internal string m_versionNumberStr;
    internal string m_stageStr;
    internal string m_regionName;

    internal static OciSecretUrl Parse(string secretUrl, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string urlStr;
      string urlQuery;
      string urlSource;
      OracleOpaqueString urlOptions;
      ProviderUrl.ExtractUrlInfo(UrlProviderType.Secret_OCI, secretUrl, out urlStr, out urlQuery, out urlSource, out urlOptions);
      // An empty path, or one not starting with "ocid1." in any case, is rejected before the query
      // is parsed.
      if (String.IsNullOrWhiteSpace(urlStr) || !urlStr.StartsWith("ocid1.", StringComparison.OrdinalIgnoreCase))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, "config-ocivault://...."));

      Dictionary<string, string> suppliedUrlParameterValues;
      Dictionary<string, object> authParameters;
      ProviderUrl.ParseUrlOptions(urlStr, urlQuery, UrlKeyParamList, UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
        out suppliedUrlParameterValues, out authParameters);
      string connKey, versionNumber, stage;
      suppliedUrlParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);
      // VERSIONNUMBER and STAGE are kept as the strings supplied, without checks, and either, both
      // or neither may be null.
      suppliedUrlParameterValues.TryGetValue("VERSIONNUMBER", out versionNumber);
      suppliedUrlParameterValues.TryGetValue("STAGE", out stage);

      return new OciSecretUrl(secretUrl, urlSource, urlOptions, urlStr, versionNumber, stage, connKey, authParameters, requestType,
        bRemoteConfigurationFiltering);
    }

    internal OciSecretUrl(string userProvidedConnStr, string userProvidedUrlSource, OracleOpaqueString opaqueUrlOptions, string secretOcid,
      string versionNumber, string stage, string connKey, Dictionary<string, object> authParameters, UrlProviderRequestType requestType,
      bool bFiltering)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, connKey, authParameters, requestType, bFiltering, false, null)
    {
      m_providerType = UrlProviderType.Secret_OCI;
      m_secretOcid = secretOcid;
      m_versionNumberStr = versionNumber;
      m_stageStr = stage;
      // The region is derived from the OCID here, so it is never taken from the query.
      m_regionName = OciSecretInfo.GetRegionFromOcid(secretOcid);
    }

    internal override string SecretId => m_secretOcid;

    internal string RegionName => m_regionName;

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

    protected override bool CompareUrl(ProviderUrl otherUrl)
    {
      OciSecretUrl other = (OciSecretUrl)otherUrl;
      // The OCID, version and stage must match exactly, and a missing value (null) equals only
      // another missing one. The region is not compared, since it follows from the OCID.
      if (String.Compare(m_secretOcid, other.m_secretOcid) != 0 || String.Compare(m_versionNumberStr, other.m_versionNumberStr) != 0 ||
          String.Compare(m_stageStr, other.m_stageStr) != 0)
        return false;
      return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherUrl.AuthParameters);
    }
  }
}
