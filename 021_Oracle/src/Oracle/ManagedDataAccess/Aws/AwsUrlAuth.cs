/*
 * Resolves AWS credentials and an optional region for reaching AWS services, and derives a string
 * key for the credentials that a set of authentication parameters selects. GetAuthentication tries
 * the sources in order: an explicit access key and secret (with an optional session token), then a
 * named profile from the credential store chain and then from the shared config file, and finally
 * the SDK's default credential resolver. A region named in the URL overrides any profile region.
 * Instances are immutable once built and are read through the Credentials and Region properties.
 */
using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.Runtime.Credentials;
using Amazon.S3;
using Amazon.S3.Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using Trace = OracleInternal.Common.Trace;

namespace Oracle.ManagedDataAccess.Aws
{
    internal class AwsUrlAuth : OracleInternal.Common.UrlAuth
    {
        readonly AWSCredentials m_credentials;
        readonly Amazon.RegionEndpoint m_region;

        /// <summary>
        /// Region defaults to null, which leads AwsConfigProvider to build its S3 client without an
        /// explicit region.
        /// </summary>
        AwsUrlAuth(AWSCredentials credentials, Amazon.RegionEndpoint region = null)
        {
            m_credentials = credentials;
            m_region = region;
        }

        internal AWSCredentials Credentials
        {
            get
            {
                return m_credentials;
            }
        }

        internal Amazon.RegionEndpoint Region
        {
            get
            {
                return m_region;
            }
        }

        internal static OracleInternal.Common.UrlAuth GetAuthentication(Dictionary<string, object> authParameters, string regionNameInUrl)
        {
            try
            {
                // With no authentication parameters, the default credential resolver is used
                // directly and only the URL can supply a region; profile regions are not consulted
                // on this path.
                if (authParameters.Count == 0)
                {
                    if (string.IsNullOrEmpty(regionNameInUrl))
                    {
                        return new AwsUrlAuth(DefaultAWSCredentialsIdentityResolver.GetCredentials(null));
                    }
                    return new AwsUrlAuth(DefaultAWSCredentialsIdentityResolver.GetCredentials(null), Amazon.RegionEndpoint.GetBySystemName(regionNameInUrl));
                }

                AWSCredentials credentials = null;
                CredentialProfile credentialsProfile = null;
                Amazon.RegionEndpoint regionEndpoint = null;

                // Each value is looked up by the same name through
                // GetAuthValueFromAuthParamAndEnv, against the AWS list of allowed URL parameters.
                string awsAccessKeyId = OracleInternal.Common.UrlAuth.GetAuthValueFromAuthParamAndEnv(
                                                OracleInternal.Common.AwsConfigUrl.UrlAuthParamList,
                                                authParameters, "AWS_ACCESS_KEY_ID", "AWS_ACCESS_KEY_ID");
                string awsSecretAccessKey = OracleInternal.Common.UrlAuth.GetAuthValueFromAuthParamAndEnv(
                                                OracleInternal.Common.AwsConfigUrl.UrlAuthParamList,
                                                authParameters, "AWS_SECRET_ACCESS_KEY", "AWS_SECRET_ACCESS_KEY");
                string awsSessionToken = OracleInternal.Common.UrlAuth.GetAuthValueFromAuthParamAndEnv(
                                                OracleInternal.Common.AwsConfigUrl.UrlAuthParamList,
                                                authParameters, "AWS_SESSION_TOKEN", "AWS_SESSION_TOKEN");

                //check for Session Token

                if (!string.IsNullOrEmpty(awsAccessKeyId) && !string.IsNullOrEmpty(awsSecretAccessKey))
                {
                    // Reached only when the key id and secret are both non-empty; with only one of
                    // them, resolution falls through to the profile step. A token makes session
                    // credentials; without one, the key pair alone forms basic credentials.
                    if (!string.IsNullOrEmpty(awsSessionToken))
                    {
                        credentials = new SessionAWSCredentials(awsAccessKeyId, awsSecretAccessKey, awsSessionToken);
                    }
                    else
                    {
                        credentials = new BasicAWSCredentials(awsAccessKeyId, awsSecretAccessKey);
                    }
                }

                if (credentials == null)
                {
                    string awsProfileName = OracleInternal.Common.UrlAuth.GetAuthValueFromAuthParamAndEnv(
                                                    OracleInternal.Common.AwsConfigUrl.UrlAuthParamList,
                                                    authParameters, "AWS_PROFILE", "AWS_PROFILE");

                    if (!string.IsNullOrEmpty(awsProfileName))
                    {
                        var credentialStore = new CredentialProfileStoreChain();
                        // credentialsProfile is set whenever the profile exists, even if no
                        // credentials can be built from it, so a found profile still supplies its
                        // region below.
                        _ = credentialStore.TryGetProfile(awsProfileName, out credentialsProfile) && credentials == null && credentialStore.TryGetAWSCredentials(awsProfileName, out credentials);

                        // The shared config file path is tried only when the default store chain
                        // has no profile of that name.
                        if (credentialsProfile == null)
                        {
                            credentialStore = new CredentialProfileStoreChain(SharedCredentialsFile.DefaultConfigFilePath);
                            _ = credentialStore.TryGetProfile(awsProfileName, out credentialsProfile) && credentials == null && credentialStore.TryGetAWSCredentials(awsProfileName, out credentials);
                        }
                    }
                }

                // Using AWS default credentials provider
                if (credentials == null)
                {
                    // Reached when neither keys nor a resolvable profile yielded credentials,
                    // including when a named profile does not exist.
                    credentials = DefaultAWSCredentialsIdentityResolver.GetCredentials(null);
                }

                // The URL region wins. Otherwise the profile's region is used, which is null when
                // no profile was looked up or found, for example when credentials came from an
                // access key pair.
                regionEndpoint = string.IsNullOrEmpty(regionNameInUrl) ? credentialsProfile?.Region : Amazon.RegionEndpoint.GetBySystemName(regionNameInUrl);

                return new AwsUrlAuth(credentials, regionEndpoint);
            }
            catch (Exception exp)
            {
                // Errors are traced only when the private trace level is on, and are then rethrown
                // unchanged.
                if (OracleInternal.Common.ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleInternal.Common.OracleTraceLevel.Private, OracleInternal.Common.OracleTraceTag.Error,
                        OracleInternal.Common.OracleTraceClassName.AwsSecret, OracleInternal.Common.OracleTraceFuncName.GetAuthenticationOptions, exp);
                }
                throw;
            }
        }

        /// <summary>
        /// Looks only at the dictionary, not at environment variables, and combines hash codes of
        /// the values it finds. It uses the key id and secret (plus the token when present);
        /// failing that, the profile when the default store chain yields credentials for it;
        /// failing that, a fixed literal. For example, a dictionary holding only AWS_SESSION_TOKEN
        /// falls through to the literal, because the token counts only alongside a key pair.
        /// </summary>
        internal static string GetAuthParamsHashString(Dictionary<string, object> authParameters)
        {
            string authParamsHashStr;
            if (authParameters.TryGetValue("AWS_ACCESS_KEY_ID", out var awsAccessKeyId) && authParameters.TryGetValue("AWS_SECRET_ACCESS_KEY", out var awsSecretAccessKey))
            {
                authParamsHashStr = awsAccessKeyId.GetHashCode().ToString() + awsSecretAccessKey.GetHashCode().ToString();

                if (authParameters.TryGetValue("AWS_SESSION_TOKEN", out var awsSessionToken))
                {
                    authParamsHashStr += awsSessionToken.GetHashCode().ToString();
                }
            }
            else if (authParameters.TryGetValue("AWS_PROFILE", out var awsProfileName) && new CredentialProfileStoreChain().TryGetAWSCredentials((awsProfileName as OracleOpaqueString).GetString(), out _))
            {
                // The AWS_PROFILE value is expected to be an OracleOpaqueString for the store
                // lookup above, and only the default store chain is consulted here.
                authParamsHashStr = awsProfileName.GetHashCode().ToString();
            }
            else
            {
                authParamsHashStr = "aws_default_auth".GetHashCode().ToString();
            }

            return authParamsHashStr;
        }
    }
}
