/*
 * Turns an AWS Secrets Manager secret URL into its region, secret id, version id, version stage
 * and connection key, and hands the rest to the SecretUrl base. Parse splits the URL through
 * ProviderUrl, checks its options against the static parameter lists, and then builds the
 * instance. GetSecureUrlStr rebuilds a URL string from the user-supplied source, the key parameter
 * and the secure auth section. CompareUrl decides whether two parsed URLs name the same secret
 * with matching authentication. The static lists are shared by every instance and are filled once
 * by the static constructor.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OracleInternal.Common
{
    internal class AwsSecretUrl : SecretUrl
    {
        #region Static fields

        /// <summary>
        /// The authentication lists hold the same array objects as AwsConfigUrl's lists, so a
        /// change to one class's arrays shows in the other.
        /// </summary>
        internal static string[] UrlAuthParamList;

        internal static string[] UrlSecureAuthParamList;

        internal static string[] UrlKeyParamList;

        internal static string[] UrlAcceptableParamList;

        #endregion

        #region Fields

        internal string m_regionName;
        internal string m_secretId;
        internal string m_versionId;
        internal string m_versionStage;
        #endregion

        # region Constructors        
        static AwsSecretUrl()
        {
            // Only the key list belongs to this class; it adds VERSIONID next to the common key
            // parameter.
            UrlKeyParamList = new string[]        {
            COMMON_KEY_PARAM, "VERSIONID"};
            UrlAuthParamList = AwsConfigUrl.UrlAuthParamList;
            UrlSecureAuthParamList = AwsConfigUrl.UrlSecureAuthParamList;
            UrlAcceptableParamList = AwsConfigUrl.UrlAcceptableParamList;
        }

        /// <summary>
        /// Parsing runs in a fixed order: split the URL, check the options against the lists, pull
        /// the region and secret id from the details, then read the optional key values.
        /// </summary>
        internal static AwsSecretUrl Parse
        (
             string secretUrl,
             UrlProviderRequestType requestType,
             bool bRemoteConfigurationFiltering
        )
        {
            string urlDetails;
            string providerUrlOptionsStr;
            string userProvidedUrlSource;
            OracleOpaqueString opaqueUrlOptions;

            // Extract the components of the config URL (providername, urldetails, queryparamlist)
            ProviderUrl.ExtractUrlInfo(UrlProviderType.Secret_AWS, secretUrl, out urlDetails, out providerUrlOptionsStr, out userProvidedUrlSource, out opaqueUrlOptions);

            // An empty or whitespace-only details part (the text before the options) cannot yield
            // a region or secret id, so it is rejected before any option parsing.
            if (string.IsNullOrWhiteSpace(urlDetails))
            {
                throw new ArgumentException
                    (OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID,
                    new string[] { "config-awssecretsmanager://...." }));
            }

            Dictionary<string, string> keyParameterValues;
            Dictionary<string, object> authenticationParameterValues;
            string regionName = null;
            string secretId = null;
            string versionId = null;
            string versionStage = null;
            string connKey = null;

            // The four static lists tell the parser which names are key parameters, which are
            // authentication parameters, which are secret authentication parameters and which are
            // allowed at all.
            ProviderUrl.ParseUrlOptions(urlDetails, providerUrlOptionsStr, UrlKeyParamList,
                UrlAuthParamList, UrlSecureAuthParamList, UrlAcceptableParamList,
                out keyParameterValues, out authenticationParameterValues);

            // Now extract the AWS region and secret id components from URL details                                                          
            AwsSecretInfo.ExtractAwsSecretInfo(urlDetails, out regionName, out secretId);

            // TryGetValue leaves the out variable null when the key is absent, so each missing
            // optional value reaches the constructor as null.
            keyParameterValues.TryGetValue("VERSIONID", out versionId);
            keyParameterValues.TryGetValue("VERSIONSTAGE", out versionStage);
            keyParameterValues.TryGetValue(COMMON_KEY_PARAM, out connKey);

            // We return region name in lower case                
            object regionNameObj;
            // An AWS_REGION authentication parameter overrides the region taken from the URL
            // details, and the result is lower-cased, so "US-East-1" becomes "us-east-1" and
            // regions compare equal regardless of case.
            regionName = authenticationParameterValues.TryGetValue("AWS_REGION", out regionNameObj) ? regionNameObj as String : regionName;
            regionName = regionName?.ToLowerInvariant();

            return new AwsSecretUrl(secretUrl, userProvidedUrlSource,
                opaqueUrlOptions, regionName, secretId, versionId, versionStage, connKey, 
                authenticationParameterValues, requestType, bRemoteConfigurationFiltering);
        }

        /// <summary>
        /// The base receives the connection key and authentication values, while the AWS-specific
        /// parts are kept in fields here.
        /// </summary>
        internal AwsSecretUrl(string userProvidedConnStr, string userProvidedUrlSource, 
            OracleOpaqueString opaqueUrlOptions, string regionName, string secretId, string versionId,
            string versionStage, string connKey, Dictionary<string, object> authParameterValues,                
            UrlProviderRequestType requestType,  bool bFiltering) : 
            base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, 
                connKey, authParameterValues, requestType, bFiltering, false, null)        {
            m_providerType = UrlProviderType.Secret_AWS;
            m_secretId = secretId;
            m_regionName = regionName;
            m_versionId = versionId;
            m_versionStage = versionStage;
        }
        #endregion

        #region Overrides
        internal override string SecretId => m_secretId;

        internal string RegionName => m_regionName;

        internal string VersionId => m_versionId;

        internal string VersionStage => m_versionStage;


        /// <summary>
        /// The result starts from the user-supplied source and adds only the key parameter and the
        /// secure auth section, so the version id and version stage do not appear in it.
        /// </summary>
        protected override string GetSecureUrlStr()
        {
            // We assume all the parameters supplied are okay to use as it has been validated already
            string secureStr = m_userProvidedUrlSource;

            bool combinedUrl = false;

            // With connKey "k1", the text "?" + COMMON_KEY_PARAM + "=k1" is appended, and
            // combinedUrl then tells GetSecureAuthStr that a query part has already been started.
            if (!string.IsNullOrEmpty(m_connKey))
            {
                secureStr = secureStr + '?' + COMMON_KEY_PARAM + "=" + m_connKey;
                combinedUrl = true;
            }

            string authSection = GetSecureAuthStr(UrlSecureAuthParamList, combinedUrl);

            //
            // Append the authentication section details if present
            //
            if (!string.IsNullOrWhiteSpace(authSection))
            {
                secureStr += authSection;
            }

            return secureStr;
        }

        /// <summary>
        /// The cast assumes the other URL is an AwsSecretUrl; any other type throws
        /// InvalidCastException.
        /// </summary>
        protected override bool CompareUrl(ProviderUrl otherConnStrUrl)
        {
            AwsSecretUrl otherRemoteUrl =
                (AwsSecretUrl)otherConnStrUrl;

            // string.Compare is case-sensitive and treats two nulls as equal, so a version missing
            // on both sides still matches.
            if (string.Compare(m_secretId, otherRemoteUrl.m_secretId) != 0)
            {
                return false;
            }

            if (string.Compare(m_regionName, otherRemoteUrl.m_regionName) != 0)
            {
                return false;
            }

            if (string.Compare(m_versionId, otherRemoteUrl.m_versionId) != 0)
            {
                return false;
            }

            if (string.Compare(m_versionStage, otherRemoteUrl.m_versionStage) != 0)
            {
                return false;
            }

            // Authentication is compared only after all four identifying parts match.
            return CompareAuthParameters(UrlAuthParamList, UrlSecureAuthParamList, otherConnStrUrl.AuthParameters);
        }
        #endregion
    }
}
