/*
 * Builds the secret-info object that fetches a secret named in a configuration section, choosing
 * the cloud from the section's TYPE value. CreateSecretInfo checks that the matching secret
 * provider is enabled, reads VALUE, and dispatches to a per-type factory. The Azure, OCI and AWS
 * factories parse the secret locator, collect AUTHENTICATION options through
 * GetAuthenticationOptions, and decide whether to use those options or reuse the authentication of
 * the provider that read the configuration. Errors in the cloud factories are wrapped in an
 * OracleException that names the provider type and the secret locator.
 */
using Microsoft.Extensions.Configuration;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using System;
using System.Collections.Generic;

namespace OracleInternal.UrlCommon
{
    abstract internal class CommonConfigSecret : OracleInternal.Common.AbstractSecret
    {
        #region createSecretInfoFromSecretProviders
        /// <summary>
        /// ExtractAzureSecretInfo splits the secret URI into a key container URI, a name and a
        /// version; any exception there or below is wrapped.
        /// </summary>
        static internal OracleInternal.Common.ConfigSecretInfo CreateAzureSecretInfo(OracleInternal.Common.AbstractUrlProvider urlProvider, string secretUriString, IConfiguration secretConfig)
        {
            try
            {
                string secretKeyContainerUriStr;
                string secretName;
                string secretVersion;

                OracleInternal.Common.AzureSecretInfo.ExtractAzureSecretInfo(secretUriString, out secretKeyContainerUriStr, out secretName, out secretVersion);

                Dictionary<string, object> authParameters;
                authParameters = GetAuthenticationOptions(secretConfig, OracleInternal.Common.AzureConfigUrl.SecretAuthParamList, OracleInternal.Common.AzureConfigUrl.UrlSecureAuthParamList);

                UrlProviderType confProviderType = urlProvider.ProviderType;

                // Explicit AUTHENTICATION options win. Without them, a configuration that was
                // itself read through Azure, as a config or secret provider, lends its already
                // built authentication; any other provider passes the empty dictionary on as is.
                if (authParameters != null && authParameters.Count > 0)
                {
                    return new OracleInternal.Common.AzureSecretInfo(authParameters, secretKeyContainerUriStr, secretName, secretVersion);
                }
                else if ((confProviderType == UrlProviderType.Azure)
                    || (confProviderType == UrlProviderType.Secret_Azure))
                {
                    return new OracleInternal.Common.AzureSecretInfo(urlProvider.UrlAuthentication, secretKeyContainerUriStr, secretName, secretVersion);
                }
                else
                {
                    return new OracleInternal.Common.AzureSecretInfo(authParameters, secretKeyContainerUriStr, secretName, secretVersion);
                }
            }
            catch (Exception e)
            {
                throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleInternal.Common.OracleTraceClassName.AzureSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.CreateSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, new string[] { OracleInternal.Common.SecretProviderType.Azure.ToString(), secretUriString }), e);
            }
        }

        /// <summary>
        /// The secret is identified by its OCID; the version number and stage are passed through as
        /// read from VERSIONNUMBER and STAGE, and may be null.
        /// </summary>
        static internal OracleInternal.Common.ConfigSecretInfo CreateOciSecretInfo(OracleInternal.Common.AbstractUrlProvider urlProvider, string secretOcid, IConfiguration secretConfig, string versionNumberStr, string stageStr)
        {
            try
            {
                Dictionary<string, object> authParameters;
                authParameters = GetAuthenticationOptions(secretConfig, OracleInternal.Common.OciConfigUrl.SecretAuthParamList, OracleInternal.Common.OciConfigUrl.UrlSecureAuthParamList);

                UrlProviderType confProviderType = urlProvider.ProviderType;

                // Same choice as for Azure: explicit options first, then the OCI provider's own
                // authentication when the configuration came through OCI, else the empty
                // dictionary.
                if (authParameters != null && authParameters.Count > 0)
                {
                    return new OracleInternal.Common.OciSecretInfo(authParameters, secretOcid, versionNumberStr, stageStr);
                }
                else if ((confProviderType == UrlProviderType.OCI)
                    || (confProviderType == UrlProviderType.Secret_OCI))
                {
                    return new OracleInternal.Common.OciSecretInfo(urlProvider.UrlAuthentication, secretOcid, versionNumberStr, stageStr);
                }
                else
                {
                    return new OracleInternal.Common.OciSecretInfo(authParameters, secretOcid, versionNumberStr, stageStr);
                }
            }
            catch (Exception e)
            {
                throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleInternal.Common.OracleTraceClassName.OciSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.CreateSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, new string[] { OracleInternal.Common.SecretProviderType.OCI.ToString(), secretOcid }), e);
            }
        }

        static internal OracleInternal.Common.ConfigSecretInfo CreateAwsSecretInfo(OracleInternal.Common.AbstractUrlProvider urlProvider, string secretUriString, IConfiguration secretConfig)
        {
            try
            {
                string secretName;
                string region;

                // The URI yields the secret name and possibly a region.
                OracleInternal.Common.AwsSecretInfo.ExtractAwsSecretInfo(secretUriString, out region, out secretName);

                // The section's AWS_REGION comes first, then the region from the URI, then an
                // empty string, so region is never null afterwards. For example, a URI carrying
                // region r1 with AWS_REGION set to r2 gives r2.
                region = secretConfig["AWS_REGION"] ?? region ?? string.Empty;

                Dictionary<string, object> authParameters;
                authParameters = GetAuthenticationOptions(secretConfig, OracleInternal.Common.AwsConfigUrl.SecretAuthParamList, OracleInternal.Common.AwsConfigUrl.UrlSecureAuthParamList);

                UrlProviderType confProviderType = urlProvider.ProviderType;
                // As for the other clouds, explicit options win, then the AWS provider's own
                // AwsUrlAuth when the configuration came through AWS, else the empty dictionary.
                // VERSIONID and STAGE are read from the section in every branch and may be null.
                if (authParameters != null && authParameters.Count > 0)
                {
                    return new OracleInternal.Common.AwsSecretInfo(authParameters, secretName, secretConfig["VERSIONID"], secretConfig["STAGE"], region);
                }
                else if ((confProviderType == UrlProviderType.AWS)
                    || (confProviderType == UrlProviderType.Secret_AWS))
                {
                    return new OracleInternal.Common.AwsSecretInfo(urlProvider.UrlAuthentication, secretName, secretConfig["VERSIONID"], secretConfig["STAGE"], region);
                }
                else
                {
                    return new OracleInternal.Common.AwsSecretInfo(authParameters, secretName, secretConfig["VERSIONID"], secretConfig["STAGE"], region);
                }
            }
            catch (Exception e)
            {
                throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleInternal.Common.OracleTraceClassName.AwsSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.CreateSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, new string[] { OracleInternal.Common.SecretProviderType.AWS.ToString(), secretUriString }), e);
            }
        }

        /// <summary>
        /// Only the secret name is used; urlProvider and any AUTHENTICATION section are ignored, so
        /// GCP secrets never reuse the configuration provider's authentication.
        /// </summary>
        static internal OracleInternal.Common.ConfigSecretInfo CreateGcpSecretInfo(OracleInternal.Common.AbstractUrlProvider urlProvider, string secretName)
        {
            try
            {
                return new OracleInternal.Common.GcpSecretInfo(secretName);
            }
            catch (Exception e)
            {
                throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleInternal.Common.OracleTraceClassName.GcpSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.CreateSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, new string[] { OracleInternal.Common.SecretProviderType.GCP.ToString(), secretName }), e);
            }
        }

        /// <summary>
        /// Not wrapped in a try block, so any exception from Base64SecretInfo reaches the caller
        /// unchanged.
        /// </summary>
        static internal OracleInternal.Common.Base64SecretInfo CreateBase64SecretInfo(string base64Secret)
        {
            return new OracleInternal.Common.Base64SecretInfo(base64Secret);
        }
        #endregion

        /// <summary>
        /// TYPE selects the provider, and VALUE holds the secret locator or, for Base64, the
        /// encoded secret itself.
        /// </summary>
        static internal OracleInternal.Common.ConfigSecretInfo CreateSecretInfo(OracleInternal.Common.AbstractUrlProvider configProvider, IConfiguration secretConfig)
        {
            OracleInternal.Common.SecretProviderType secretProviderType = GetProviderType(secretConfig["TYPE"]);

            // Types that map to Standard (Base64 and any unmapped type) skip the enabled-provider
            // check. The others require their Secret_ provider type to be enabled, or an
            // InvalidOperationException naming the provider is thrown.
            if ((SecretToUrlProviderType(secretProviderType) != UrlProviderType.Standard) &&
                !OracleConfiguration.m_enabledConfigProviders.Contains(SecretToUrlProviderType(secretProviderType)))
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PROVIDER_NOT_ENABLED, new string[] { OracleConfigurationProvider.GetProviderName(SecretToUrlProviderType(secretProviderType)) }));
            }

            string secretUri = secretConfig["VALUE"];

            // A missing or blank VALUE fails before dispatch, with -1 as the error number.
            if (string.IsNullOrWhiteSpace(secretUri))
            {
                throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleInternal.Common.OracleTraceClassName.CommonConfigSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.CreateSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, new string[] { secretProviderType.ToString(), secretConfig.ToString() }), -1);
            }

            switch (secretProviderType)
            {
                case (SecretProviderType.Azure):
                    return CreateAzureSecretInfo(configProvider, secretUri.Trim(), secretConfig);

                case (SecretProviderType.OCI):
                    // The OCI factory receives its version and stage directly; the Azure and AWS
                    // factories read theirs from the section themselves.
                    return CreateOciSecretInfo(configProvider, secretUri.Trim(), secretConfig, secretConfig["VERSIONNUMBER"], secretConfig["STAGE"]);

                case (SecretProviderType.AWS):
                    return CreateAwsSecretInfo(configProvider, secretUri.Trim(), secretConfig);

                case (SecretProviderType.GCP):
                    return CreateGcpSecretInfo(configProvider, secretUri.Trim());

                case (SecretProviderType.Base64):
                    // The Base64 value is passed untrimmed, while the locators of the other types
                    // are trimmed.
                    return CreateBase64SecretInfo(secretUri);

                // Types with no factory throw the same invalid-secret error as a blank VALUE.
                default:
                    throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleInternal.Common.OracleTraceClassName.CommonConfigSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.CreateSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, new string[] { secretProviderType.ToString(), secretConfig.ToString() }), -1);
            }
        }
        /// <summary>
        /// Maps a secret provider type to the UrlProviderType used for the enabled check. Base64
        /// and every other type without a case map to Standard, which CreateSecretInfo lets through
        /// without that check.
        /// </summary>
        static internal UrlProviderType SecretToUrlProviderType(OracleInternal.Common.SecretProviderType providerType)
        {
            switch (providerType)
            {
                case SecretProviderType.Azure:
                    return UrlProviderType.Secret_Azure;
                case SecretProviderType.OCI:
                    return UrlProviderType.Secret_OCI;
                case SecretProviderType.AWS:
                    return UrlProviderType.Secret_AWS;
                case SecretProviderType.GCP:
                    return UrlProviderType.Secret_GCP;
                default:
                    return UrlProviderType.Standard;
            }
        }

        /// <summary>
        /// Returns a new dictionary of the options under the AUTHENTICATION section, keyed by
        /// trimmed upper-case name; it is empty, never null, when the section is missing or has no
        /// usable entries. Entries with blank values are skipped before any name check, and a
        /// non-blank entry whose name is not in authParameterList throws. METHOD is stored under
        /// the key AUTHENTICATION, and names in secureAuthParameterList are wrapped in
        /// OracleOpaqueString.
        /// </summary>
        static internal Dictionary<string, object> GetAuthenticationOptions(IConfiguration config, string[] authParameterList, string[] secureAuthParameterList)
        {
            Dictionary<string, object> authParameters = new Dictionary<string, object>();
            IConfigurationSection authSection;
            // GetRequiredSection throws when the section does not exist; the catch turns that into
            // the empty result.
            try { authSection = config.GetRequiredSection("AUTHENTICATION"); } catch { authSection = null; }
            if (authSection == null)
            {
                return authParameters;
            }

            IEnumerable<IConfigurationSection> paramsSecList = authSection.GetChildren();
            if (paramsSecList == null)
            {
                return authParameters;
            }

            string paramName;
            string paramValue;
            foreach (IConfigurationSection paramSec in paramsSecList)
            {
                if (!string.IsNullOrWhiteSpace(paramSec.Value))
                {
                    // Normalizing here lets ' method ' or 'Method' match the upper-case names in
                    // the lists.
                    paramName = paramSec.Key.Trim().ToUpperInvariant();

                    if (Array.IndexOf(authParameterList, paramName) >= 0)
                    {
                        // Example: an AUTHENTICATION section holding 'Method' with value ' m '
                        // gives the entry AUTHENTICATION = 'm', provided METHOD is in
                        // authParameterList.
                        if (string.Compare(paramName, "METHOD") == 0)
                        {
                            // The first value wins; later entries that normalize to the same name
                            // are ignored rather than overwriting it.
                            if (!authParameters.ContainsKey("AUTHENTICATION"))
                            {
                                paramValue = (paramSec.Value).Trim();
                                authParameters.Add("AUTHENTICATION", paramValue);
                            }
                        }
                        else if (!authParameters.ContainsKey(paramName))
                        {
                            paramValue = (paramSec.Value).Trim();
                            if (Array.IndexOf(secureAuthParameterList, paramName) >= 0)
                            {
                                authParameters.Add(paramName, OracleOpaqueString.NewOracleOpaqueString(paramValue));
                            }
                            else
                            {
                                authParameters.Add(paramName, paramValue);
                            }
                        }
                    }
                    else
                    {
                        // The error names the key as written in the configuration, before trimming
                        // and upper-casing.
                        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET_URL, OracleInternal.Common.OracleTraceClassName.CommonConfigSecret.ToString(), OracleInternal.Common.OracleTraceFuncName.GetAuthenticationOptions.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET_URL, new string[] { paramSec.Key }), -1);
                    }
                }
            }

            return authParameters;
        }
    }
}
