/*
 * Turns an Oracle token configuration into an Azure access token for database sign-in.
 * GetAccessToken resolves the database application ID URI and builds a "/.default" scope. It then
 * asks GetTokenCredential for an Azure.Identity credential, chosen by the configured token or
 * password authentication mode. Each credential builder reads identifiers in the same order:
 * values flagged as set on the AzureTokenAuthentication object, then token parameters, then the
 * AZURE_ENV_ properties. The one shared instance caches interactive-browser and device-code
 * credentials in concurrent dictionaries and clears both when AbstractTokenAuthentication raises
 * ClearTokenCacheEvent.
 */
using System;
using System.Linq;
using Azure.Core;
using Azure.Identity;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Oracle.ManagedDataAccess.Azure
{
    // Authentication provider for Azure Active Directory Authentication
    internal sealed class ActiveDirectoryTokenAuthenticationProvider : ITokenAuthenticationProvider
    {
        /// <summary>
        /// Private, so the only instance is the static s_Instance.
        /// </summary>
        private ActiveDirectoryTokenAuthenticationProvider()
        {
            // This subscription lets a cache-clear request drop every interactive and device-code
            // credential the shared instance holds.
            AbstractTokenAuthentication.ClearTokenCacheEvent += ClearInteractiveInstanceCache;
        }

        /// <summary>
        /// Returns the instance created at type initialization, so every caller shares the same
        /// credential caches.
        /// </summary>
        public static ActiveDirectoryTokenAuthenticationProvider GetInstanceSingleton()
        {
            return s_Instance;
        }

        /// <summary>
        /// Resolves the application ID URI, builds the scope, obtains a credential for the
        /// configured flow and requests one token synchronously. Exceptions from credential
        /// selection or the token request are traced and rethrown unchanged, so the caller sees the
        /// original Azure.Identity exception or ArgumentException.
        /// </summary>
        public OracleAccessToken GetAccessToken(TokenConfiguration tokenConfiguration)
        {
            if (ProviderConfig.m_bTraceLevelPrivate)
            {
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry,
                    OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                    OracleTraceFuncName.GetAccessToken);
            }

            OracleAccessToken? accessToken = null;

            AzureTokenAuthentication? azureTokenAuthentication = null;
            // A non-null authentication object is cast to AzureTokenAuthentication; an object of
            // another derived type throws InvalidCastException here, outside the try block, so no
            // error trace is written for it.
            if (tokenConfiguration.AbstractTokenAuthentication != null)
            {
                azureTokenAuthentication = (AzureTokenAuthentication)tokenConfiguration.AbstractTokenAuthentication;
            }

            string databaseApplicationIdUri;
            // A URI flagged as set on the authentication object takes priority over the token
            // parameter. If neither supplies one, no token request is attempted.
            if (azureTokenAuthentication is not null && azureTokenAuthentication.m_bDatabaseApplicationIdUri_Set)
            {
                databaseApplicationIdUri = azureTokenAuthentication.m_databaseApplicationIdUri;
            }
            else if (!tokenConfiguration.TryGetTokenParameterValue(TokenParam.DatabaseApplicationIdUri, out databaseApplicationIdUri))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Database Application ID URI"));
            }

            try
            {
                // The scope is the URI with "/.default" appended unless it is already there. For
                // example, "abc" becomes "abc/.default", while "abc/.default" is kept as is, so
                // the suffix is never doubled.
                var scope = new TokenRequestContext(new string[] { databaseApplicationIdUri.EndsWith(m_defaultScope) ? databaseApplicationIdUri : $"{databaseApplicationIdUri}{m_defaultScope}" });
                // The null-forgiving operator only quiets the compiler; every builder below checks
                // the authentication object for null and falls back to configuration values.
                // GetToken blocks the calling thread and gets no cancellation token, so any time
                // limit comes from the credential itself.
                var token = GetTokenCredential(tokenConfiguration, azureTokenAuthentication!).GetToken(scope, CancellationToken.None);
                accessToken = new OracleAccessToken(token.Token, token.ExpiresOn);
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is traced separately as a timeout. The bare throw keeps the
                // original stack trace.
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetAccessToken,
                        $@"azure authentication timed out.{Environment.NewLine}{e.ToString()}");
                }
                throw;
            }
            catch (System.Exception e)
            {
                // Any other failure is traced with its full text before being rethrown, including
                // the ArgumentException raised for missing configuration.
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetAccessToken,
                        $@"Error getting access token from Azure.{Environment.NewLine}{e.ToString()}");
                }
                throw;
            }
            finally
            {
                // Runs on both success and failure, so every traced entry has a matching exit
                // record.
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
                        OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetAccessToken);
                }
            }

            // Reached only after a successful request, so the returned value is a newly built
            // token despite the nullable declaration.
            return accessToken;
        }

        /// <summary>
        /// Handler for ClearTokenCacheEvent. After it runs, the next interactive or device-code
        /// request builds a new credential object instead of reusing a cached one.
        /// </summary>
        private void ClearInteractiveInstanceCache(object? sender, System.EventArgs args)
        {
            m_interactiveCredDict.Clear();
            m_deviceCodeCredentialDict.Clear();
        }

        /// <summary>
        /// Picks the flow from the OracleTokenAuth parameter first. The password mode is checked
        /// only when none of the five token modes match.
        /// </summary>
        private TokenCredential GetTokenCredential(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            OracleTokenAuth oracleTokenAuth;
            // The lookup results are ignored, so a missing parameter leaves whatever value the
            // lookup writes out; that value must still match a branch, or the method throws.
            tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.OracleTokenAuth, out oracleTokenAuth);

            OraclePasswordAuth oraclePasswordAuth;
            tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.OraclePasswordAuth, out oraclePasswordAuth);

            if (oracleTokenAuth == OracleTokenAuth.AzureServicePrincipal)
            {
                return GetServicePrincipalCredentials(tokenConfiguration, tokenAuthentication);
            }
            else if (oracleTokenAuth == OracleTokenAuth.AzureManagedIdentity)
            {
                return GetManagedIdentityCredentials(tokenConfiguration, tokenAuthentication);
            }
            else if (oracleTokenAuth == OracleTokenAuth.AzureInteractive)
            {
                return GetInteractiveCredentials(tokenConfiguration, tokenAuthentication);
            }
            else if (oracleTokenAuth == OracleTokenAuth.AzureDefault)
            {
                return GetChainedTokenCredentials(tokenConfiguration, tokenAuthentication);
            }
            else if (oracleTokenAuth == OracleTokenAuth.AzureDeviceCode)
            {
                return GetDeviceCodeCredentials(tokenConfiguration, tokenAuthentication);
            }
            else if (oraclePasswordAuth == OraclePasswordAuth.AzureToken)
            {
                return GetUsernamePasswordCredential(tokenConfiguration, tokenAuthentication);
            }
            // Reached when neither parameter names a supported Azure flow.
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(
                ResourceStringConstants.MELTALIN_INVALID_VALUE,
                "TokenAuthentication/PasswordAuthentication"));
        }

        /* 
         This resolves credential sources in the following order; each source that can be configured is added to the chain.
         1. Service principal: Azure config parameters specified as part of Oracle connection string, or as environment or system variables (CLIENT_CERTIFICATE or CLIENT_SECRET)
         2. Username and password as specified as part of Oracle connection string or environment variables.
         3. Managed Identity Azure config parameters if specified as part of Oracle connection string else driver automatically selects from environment variables or system variables
         4. Visual Studio (Will only work in local dev environment)
        */
        private TokenCredential GetChainedTokenCredentials(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            // Each builder below is tried on its own. A builder that throws for missing or invalid
            // settings is traced and skipped, and the others still run. ChainedTokenCredential
            // later asks the sources in list order and uses the first one that returns a token.
            var credentialSourceList = new System.Collections.Generic.List<TokenCredential>();

            // Credential source Azure Service Principal: Configuration from Oracle connection string or environment or system variables (Can be Secret or Certificate)
            try
            {
                // Service principal goes first, so when a secret or certificate is configured it
                // is tried before any user-based source.
                credentialSourceList.Add(GetServicePrincipalCredentials(tokenConfiguration, tokenAuthentication));
            }
            catch
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None,
                        OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetChainedTokenCredentials,
                        "Azure Service Principal Auth Flow cannot be added to Chained Token Auth Flow because of incompatible configuration parameters.");
                }
            }

            // Credential source username password: Configuration from Oracle connection string 
            try
            {
                credentialSourceList.Add(GetUsernamePasswordCredential(tokenConfiguration, tokenAuthentication));
            }
            catch
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None,
                        OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetChainedTokenCredentials,
                        "Azure Password Auth Flow cannot be added to Chained Token Auth Flow because of incompatible configuration parameters.");
                }
            }

            // Credential source managed identity: Configuration from Oracle connection string 
            try
            {
                // GetManagedIdentityCredentials has no throw of its own. This source is therefore
                // normally added even when no identity is configured, and it then uses the
                // system-assigned identity.
                credentialSourceList.Add(GetManagedIdentityCredentials(tokenConfiguration, tokenAuthentication));
            }
            catch
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None,
                        OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetChainedTokenCredentials,
                        "Azure Managed Identity Auth Flow cannot be added to Chained Token Auth Flow because of incompatible configuration parameters.");
                }
            }

            // Visual studio
            try
            {
                credentialSourceList.Add(GetVisualStudioCredentials(tokenConfiguration, tokenAuthentication));
            }
            catch
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None,
                        OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetChainedTokenCredentials,
                        "Visual Studio Auth Flow cannot be added to Chained Token Auth Flow because of incompatible configuration parameters.");
                }
            }

            // All four builders failed, so there is nothing to chain; this throws here rather than
            // returning an empty chain.
            if (!credentialSourceList.Any())
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetChainedTokenCredentials,
                        "Unable to authenticate using Azure Default Auth flow. No auth flow sources can be configured.");
                }
                throw new ArgumentException("Unable to authenticate using Azure Default Auth flow. No auth flow sources can be configured.");
            }

            return new ChainedTokenCredential(credentialSourceList.ToArray());
        }

        /// <summary>
        /// Requires a client ID and a tenant ID, then looks for a secret before a certificate. A
        /// secret yields ClientSecretCredential and a certificate file yields
        /// ClientCertificateCredential. When neither is found, the AZURE_ENV_ properties are tried
        /// in the same secret-then-certificate order. If they also supply nothing, an
        /// ArgumentException is thrown.
        /// </summary>
        private TokenCredential GetServicePrincipalCredentials(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            var clientId = GetClientId(tokenConfiguration, tokenAuthentication);
            // Null or whitespace-only IDs count as missing. That throw is what lets
            // GetChainedTokenCredentials skip this source.
            if (string.IsNullOrWhiteSpace(clientId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "ClientId"));
            }
            var tenantId = GetTenantId(tokenConfiguration, tokenAuthentication);
            if (string.IsNullOrWhiteSpace(tenantId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "TenantId"));
            }

            // Fixed authority host; both credential types built below receive these options.
            var authority = "https://login.microsoftonline.com";
            var tokenCredentialOptions = new TokenCredentialOptions
            {
                AuthorityHost = new Uri(authority)
            };

            OracleOpaqueString? clientSecret = null;
            // Unlike the client and tenant IDs, the ClientSecret token parameter takes priority
            // over a secret set on the authentication object. The AZURE_ENV_CLIENT_SECRET
            // parameter is checked last. A missing secret is only traced, because a certificate
            // can still be used.
            if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.ClientSecret, out clientSecret))
            {
                if (tokenAuthentication is not null && tokenAuthentication.m_bClientSecret_Set)
                {
                    clientSecret = tokenAuthentication.m_opaqueClientSecret;
                }
                else if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.AZURE_ENV_CLIENT_SECRET, out clientSecret) &&
                    ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetServicePrincipalCredentials,
                        "Client secret is not configured on driver.");
                }
            }
            // Any secret object that was found selects the secret flow and skips the certificate
            // lookup entirely, since only null is tested here.
            if (clientSecret is not null)
            {
                return new ClientSecretCredential(tenantId, clientId, clientSecret.GetString(), tokenCredentialOptions);
            }
            else
            {
                string? clientCertificate;
                // The certificate path follows the usual order: the object's value when flagged as
                // set, then the ClientCertificate token parameter.
                if (tokenAuthentication is not null && tokenAuthentication.m_bClientCertificate_Set)
                {
                    clientCertificate = tokenAuthentication.m_clientCertificate;
                }
                else if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.ClientCertificate, out clientCertificate) &&
                    ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetServicePrincipalCredentials,
                        "Client certificate is not configured on driver.");
                }

                // A missing or whitespace path falls through to the environment properties below.
                if (!string.IsNullOrWhiteSpace(clientCertificate))
                {
                    X509Certificate2 x509Certificate2;
                    try
                    {
                        // Any load failure is replaced by a generic invalid-value
                        // ArgumentException, so the original exception text does not reach the
                        // caller. The certificate password is read only from the authentication
                        // object; there is no token-parameter lookup for it.
                        x509Certificate2 = CreateX509Certificate2(clientCertificate, tokenAuthentication?.m_opaqueClientCertificatePassw);
                    }
                    catch
                    {
                        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Client certificate credentials"));
                    }
                    return new ClientCertificateCredential(tenantId, clientId, x509Certificate2, tokenCredentialOptions);
                }
                else
                {
                    // fallback to environment variables.
                    // Activate Client Secret or Client Certificate credential from environment variables
                    if (!tokenConfiguration.AZURE_ENV_CLIENT_SECRET.IsNull())
                    {
                        // A non-null AZURE_ENV_CLIENT_SECRET is chosen over
                        // AZURE_ENV_CLIENT_CERTIFICATE_PATH, keeping the secret-first order used
                        // above.
                        return new ClientSecretCredential(tenantId, clientId, tokenConfiguration.AZURE_ENV_CLIENT_SECRET.GetString(), tokenCredentialOptions);
                    }
                    else if (!string.IsNullOrWhiteSpace(tokenConfiguration.AZURE_ENV_CLIENT_CERTIFICATE_PATH) &&
                        HelperClass.CheckForFileSecurity(tokenConfiguration.AZURE_ENV_CLIENT_CERTIFICATE_PATH, "AZURE_CLIENT_CERTIFICATE_PATH"))
                    {
                        X509Certificate2 x509Certificate2;
                        try
                        {
                            // The environment certificate path is used only when
                            // HelperClass.CheckForFileSecurity returns true for it. The password
                            // still comes from the authentication object, not the environment.
                            x509Certificate2 = CreateX509Certificate2(tokenConfiguration.AZURE_ENV_CLIENT_CERTIFICATE_PATH, tokenAuthentication?.m_opaqueClientCertificatePassw);
                        }
                        catch
                        {
                            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Client certificate credentials"));
                        }
                        return new ClientCertificateCredential(tenantId, clientId, x509Certificate2, tokenCredentialOptions);
                    }
                }
            }
            // Reached when the environment secret is null and the environment certificate path is
            // blank or fails the file check.
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE,
                "Unable to authenticate using Azure Service Principal. Configuration of secret or certificate"));
        }

        /// <summary>
        /// Loads a certificate file, with a password when one is given. The path goes through
        /// HelperClass.CheckForUncFilePath before any file is opened.
        /// </summary>
        private X509Certificate2 CreateX509Certificate2(string certificatePath, OracleOpaqueString? certificatePassw = null)
        {
            HelperClass.CheckForUncFilePath(certificatePath, "CLIENT_CERTIFICATE", false, true);
            if (certificatePassw is not null)
            {
                return new X509Certificate2(certificatePath, certificatePassw.GetString());
            }
            else
            {
                return new X509Certificate2(certificatePath);
            }
        }

        /// <summary>
        /// Builds a managed identity credential for a user-assigned identity when a client ID is
        /// found: first the object's value, then the ClientId parameter, then AZURE_ENV_CLIENT_ID.
        /// Otherwise it passes null, which Azure.Identity treats as the system-assigned identity.
        /// Nothing here throws for missing settings.
        /// </summary>
        private TokenCredential GetManagedIdentityCredentials(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            string? userAssignedClientId;
            if (tokenAuthentication is not null && tokenAuthentication.m_bClientId_Set)
            {
                userAssignedClientId = tokenAuthentication.m_clientId;
            }
            else if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.ClientId, out userAssignedClientId))
            {
                if (!string.IsNullOrWhiteSpace(tokenConfiguration.AZURE_ENV_CLIENT_ID))
                {
                    // fallback to environment variables.
                    userAssignedClientId = tokenConfiguration.AZURE_ENV_CLIENT_ID;
                }
                else
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                            OracleTraceFuncName.GetManagedIdentityCredentials,
                            "User assigned managed identity is not configured on driver.");
                    }
                }
            }
            return new ManagedIdentityCredential(userAssignedClientId);
        }

        /// <summary>
        /// Reuses one InteractiveBrowserCredential per combination of username, client ID, tenant
        /// ID and redirect URI, and builds and caches a new one on a miss. Unlike the
        /// service-principal flow, missing client or tenant IDs are allowed here and leave those
        /// options at their library defaults.
        /// </summary>
        private TokenCredential GetInteractiveCredentials(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            string? redirectUri;
            // The default redirect URI is exempt from the well-formedness check below.
            string defaultRedirectUri = "http://localhost";
            if (tokenAuthentication is not null && tokenAuthentication.m_bRedirectUri_Set)
            {
                redirectUri = tokenAuthentication.m_redirectUri;
            }
            else if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.RedirectUri, out redirectUri))
            {
                redirectUri = defaultRedirectUri;

                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None, OracleTraceClassName.ActiveDirectoryTokenAuthenticationProvider,
                        OracleTraceFuncName.GetInteractiveCredentials,
                        @"Redirect Uri is not configured. Default redirect uri will be used for Azure Interactive Token Authentication");
                }
            }

            if (!string.Equals(redirectUri, defaultRedirectUri, StringComparison.OrdinalIgnoreCase) &&
                !Uri.IsWellFormedUriString(redirectUri, UriKind.RelativeOrAbsolute))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE,
                    "Redirect uri configured for interactive authentication method"));
            }

            var clientId = GetClientId(tokenConfiguration, tokenAuthentication);
            var tenantId = GetTenantId(tokenConfiguration, tokenAuthentication);
            string? userName;
            tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.Username, out userName);

            // Tuple equality compares all four items by value, nulls included, so identical
            // settings map to the same cached credential. The username only forms part of the key;
            // it is not passed to the credential options.
            var interactiveCredKey = new Tuple<string?, string?, string?, string?>(userName, clientId, tenantId, redirectUri);
            InteractiveBrowserCredential? interactiveBrowserCredential = null;
            // TryAdd never overwrites an existing entry. If two threads miss together, the
            // dictionary keeps the first one stored, and each caller still returns the instance it
            // built.
            if (m_interactiveCredDict.ContainsKey(interactiveCredKey))
            {
                interactiveBrowserCredential = m_interactiveCredDict[interactiveCredKey];
            }
            else
            {
                var interactiveBrowserCredentialOptions = new InteractiveBrowserCredentialOptions
                {
                    RedirectUri = new Uri(redirectUri)
                };
                if (!string.IsNullOrWhiteSpace(clientId))
                {
                    interactiveBrowserCredentialOptions.ClientId = clientId;
                }
                if (!string.IsNullOrWhiteSpace(tenantId))
                {
                    interactiveBrowserCredentialOptions.TenantId = tenantId;
                }
                var newInteractiveBrowserCredential = new InteractiveBrowserCredential(interactiveBrowserCredentialOptions);
                m_interactiveCredDict.TryAdd(interactiveCredKey, newInteractiveBrowserCredential);
                interactiveBrowserCredential = newInteractiveBrowserCredential;
            }

            return interactiveBrowserCredential;
        }

        /// <summary>
        /// The username/password flow needs a client ID, tenant ID, username and password. Each
        /// missing value throws, which the default chain treats as a reason to skip this source.
        /// </summary>
        private TokenCredential GetUsernamePasswordCredential(TokenConfiguration tokenConfiguration,
            AzureTokenAuthentication? tokenAuthentication)
        {
            var clientId = GetClientId(tokenConfiguration, tokenAuthentication);
            if (string.IsNullOrWhiteSpace(clientId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "ClientId"));
            }
            var tenantId = GetTenantId(tokenConfiguration, tokenAuthentication);
            if (string.IsNullOrWhiteSpace(tenantId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "TenantId"));
            }

            string? username;
            // The username comes only from the Username token parameter or AZURE_ENV_USERNAME; no
            // authentication-object field is read for it, and the same holds for the password.
            if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.Username, out username))
            {
                if (!string.IsNullOrWhiteSpace(tokenConfiguration.AZURE_ENV_USERNAME))
                {
                    username = tokenConfiguration.AZURE_ENV_USERNAME;
                }
                else
                {
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Username"));
                }
            }

            string? password;
            OracleOpaqueString? passwordObj;
            // The opaque password is converted to a plain string here, because
            // UsernamePasswordCredential takes a string.
            if (tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.Password, out passwordObj))
            {
                password = passwordObj.GetString();
            }
            else if (!tokenConfiguration.AZURE_ENV_PASSW.IsNull())
            {
                password = tokenConfiguration.AZURE_ENV_PASSW.GetString();
            }
            else
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Password"));
            }

            return new UsernamePasswordCredential(username, password, tenantId, clientId);
        }

        /// <summary>
        /// Needs only a tenant ID and is used only as the last source of the default chain.
        /// </summary>
        private TokenCredential GetVisualStudioCredentials(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            var tenantId = GetTenantId(tokenConfiguration, tokenAuthentication);
            if (string.IsNullOrWhiteSpace(tenantId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "TenantId"));
            }
            return new VisualStudioCredential(new VisualStudioCredentialOptions
            {
                TenantId = tenantId
            });
        }

        /// <summary>
        /// The device code flow requires client and tenant IDs. It caches one DeviceCodeCredential
        /// per username, client ID and tenant ID, like the interactive cache but without a redirect
        /// URI.
        /// </summary>
        private TokenCredential GetDeviceCodeCredentials(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            var clientId = GetClientId(tokenConfiguration, tokenAuthentication);
            if (string.IsNullOrWhiteSpace(clientId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "ClientId"));
            }
            var tenantId = GetTenantId(tokenConfiguration, tokenAuthentication);
            if (string.IsNullOrWhiteSpace(tenantId))
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "TenantId"));
            }
            string? userName;
            tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.Username, out userName);

            var deviceCodeCredKey = new Tuple<string?, string?, string?>(userName, clientId, tenantId);
            DeviceCodeCredential? deviceCodeCredential = null;
            if (m_deviceCodeCredentialDict.ContainsKey(deviceCodeCredKey))
            {
                deviceCodeCredential = m_deviceCodeCredentialDict[deviceCodeCredKey];
            }
            else
            {
                // The callback lambda captures the authentication object of the call that first
                // creates the credential. Later calls that hit the cache keep that callback, even
                // if their own object carries a different one.
                var newDeviceCodeCredential = new DeviceCodeCredential(new DeviceCodeCredentialOptions
                {
                    ClientId = clientId,
                    TenantId = tenantId,
                    DeviceCodeCallback = (info, token) => DeviceCodeCallbackHandler(tokenAuthentication?.m_customDeviceCodeCallback, info)
                });
                m_deviceCodeCredentialDict.TryAdd(deviceCodeCredKey, newDeviceCodeCredential);
                deviceCodeCredential = newDeviceCodeCredential;
            }

            return deviceCodeCredential;
        }

        /// <summary>
        /// Delivers the device code message. With no custom handler, the message is written to the
        /// console and an already completed task is returned. Otherwise the custom handler's task
        /// is returned for the library to await.
        /// </summary>
        private System.Threading.Tasks.Task DeviceCodeCallbackHandler(Func<DeviceCodeInfo, System.Threading.Tasks.Task>? customCallbackHandler, DeviceCodeInfo info)
        {
            if (customCallbackHandler is null)
            {
                Console.WriteLine(info.Message);
                return System.Threading.Tasks.Task.FromResult<int>(0);
            }
            return customCallbackHandler.Invoke(info);
        }

        /// <summary>
        /// Client ID order: the object's value when flagged as set, then the ClientId token
        /// parameter, then AZURE_ENV_CLIENT_ID. The environment value is taken only when the
        /// parameter lookup fails, so a parameter that is present but blank wins. Callers decide
        /// whether a null or blank result is an error.
        /// </summary>
        private string? GetClientId(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            string? clientId = null;
            if (tokenAuthentication is not null && tokenAuthentication.m_bClientId_Set)
            {
                clientId = tokenAuthentication.m_clientId;
            }
            else if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.ClientId, out clientId) &&
                !string.IsNullOrWhiteSpace(tokenConfiguration.AZURE_ENV_CLIENT_ID))
            {
                // fallback to environment variables.
                clientId = tokenConfiguration.AZURE_ENV_CLIENT_ID;
            }
            // With no source found, this is null or whatever the failed lookup wrote out.
            return clientId;
        }

        /// <summary>
        /// Applies the same three-step order as GetClientId to the tenant ID.
        /// </summary>
        private string? GetTenantId(TokenConfiguration tokenConfiguration, AzureTokenAuthentication? tokenAuthentication)
        {
            string? tenantId = null;
            if (tokenAuthentication is not null && tokenAuthentication.m_bTenantId_Set)
            {
                tenantId = tokenAuthentication.m_tenantId;
            }
            else if (!tokenConfiguration.TryGetTokenParameterValue(OracleInternal.Common.TokenParam.TenantId, out tenantId) &&
                !string.IsNullOrWhiteSpace(tokenConfiguration.AZURE_ENV_TENANT_ID))
            {
                // fallback to environment variables.
                tenantId = tokenConfiguration.AZURE_ENV_TENANT_ID;
            }
            return tenantId;
        }

        /// <summary>
        /// Suffix that GetAccessToken appends to turn the application ID URI into a scope.
        /// </summary>
        private string m_defaultScope = "/.default";
        /// <summary>
        /// Interactive credentials keyed by username, client ID, tenant ID and redirect URI. The
        /// dictionary is concurrent because the single instance serves all callers.
        /// </summary>
        private ConcurrentDictionary<Tuple<string?, string?, string?, string?>, InteractiveBrowserCredential> m_interactiveCredDict =
            new ConcurrentDictionary<Tuple<string?, string?, string?, string?>, InteractiveBrowserCredential>();
        /// <summary>
        /// Device code credentials keyed by username, client ID and tenant ID.
        /// </summary>
        private ConcurrentDictionary<Tuple<string?, string?, string?>, DeviceCodeCredential> m_deviceCodeCredentialDict =
            new ConcurrentDictionary<Tuple<string?, string?, string?>, DeviceCodeCredential>();
        /// <summary>
        /// Created during type initialization, which runs the private constructor and its event
        /// subscription once.
        /// </summary>
        private static readonly ActiveDirectoryTokenAuthenticationProvider s_Instance = new ActiveDirectoryTokenAuthenticationProvider();
    }
}
