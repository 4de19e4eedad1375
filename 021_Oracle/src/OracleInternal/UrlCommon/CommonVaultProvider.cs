/*
 * Turns a secret string fetched from a vault into either connection information or a password.
 * GetConnectionInfo treats a secret that parses as a JSON object as a structured configuration,
 * handled by CommonConfigProvider.GetConnectionInfo, and otherwise as a connection string
 * processed by AbstractUrlProvider. GetSecretInfo wraps the secret as an opaque password, and
 * GetConfiguration is the shared test-and-parse step.
 */
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Extensions.Configuration;
using System.IO;
using Trace = OracleInternal.Common.Trace;

namespace OracleInternal.UrlCommon
{
    internal abstract class CommonVaultProvider : OracleInternal.Common.AbstractVaultProvider
    {
        protected CommonVaultProvider(OracleInternal.Common.SecretUrl secretUrl) : base(secretUrl) { }

        /// <summary>
        /// Returns false and leaves config null for null or blank input, for text whose first
        /// non-space character is not '{', and for any parse error; the exception itself is
        /// discarded.
        /// </summary>
        protected bool GetConfiguration(string secretStr, out IConfiguration config)
        {
            config = null;
            if (string.IsNullOrWhiteSpace(secretStr) ||
                (secretStr.Trim()[0] != '{'))
            {
                return false;
            }
            try
            {
                ConfigurationBuilder builder = new ConfigurationBuilder();

                // The string is encoded as UTF-8 for the JSON provider, which reads the stream
                // during Build.
                builder.AddJsonStream(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(secretStr)));

                config = builder.Build();

                return true;
            }
            catch
            {
                return false;
            }
        }

        protected virtual OracleInternal.Common.UrlProviderInfo GetConnectionInfo(CommonVaultProvider vaultProvider, string secretStr, string secretName, bool remoteConfigurationFiltering)
        {
            IConfiguration connInfo;
            // Only the JSON path uses the connection key, and its filtering flag comes from the
            // provider URL rather than from the remoteConfigurationFiltering parameter.
            if (GetConfiguration(secretStr, out connInfo))
            {
                string connKey = vaultProvider.m_providerUrl.ConnectionKey;
                if (string.IsNullOrWhiteSpace(connKey))
                {
                    return CommonConfigProvider.GetConnectionInfo(this, connInfo, ("MELTALIN:"), (string.Empty), vaultProvider.m_providerUrl.RemoteConfigurationFiltering);
                }
                else
                {
                    // With a connection key "k", settings are read from "k:MELTALIN:" and connection
                    // values from "k:"; without one, "MELTALIN:" and the root.
                    return CommonConfigProvider.GetConnectionInfo(this, connInfo, (connKey + ":MELTALIN:"), (connKey + ":"), vaultProvider.m_providerUrl.RemoteConfigurationFiltering);
                }
            }
            OracleConnectionStringBuilder connSB;
            ConfigPasswKey passwKey = ConfigPasswKey.Null;
            ConfigPasswKey proxyPasswKey = ConfigPasswKey.Null;
            ConfigPasswKey wltCertPasswKey = ConfigPasswKey.Null;
            OracleOpaqueString opaquePassw = null;
            OracleOpaqueString opaqueProxyPassw = null;
            OracleOpaqueString opaqueWltCertPassw = null;
            Dictionary<string, string> plugInParams = null;
            // A non-JSON secret is parsed as a connection string. The ref arguments come back
            // holding the plug-in parameters and the keys and opaque values of the password, proxy
            // password and wallet certificate password it contained, and all of them go into the
            // UrlConnInfo.
            connSB = AbstractUrlProvider.ProcessConnectionString(secretStr, secretName, remoteConfigurationFiltering, false, vaultProvider.ProviderType
                                                     , ref plugInParams, ref passwKey, ref opaquePassw, ref proxyPasswKey
                                                     , ref opaqueProxyPassw, ref wltCertPasswKey, ref opaqueWltCertPassw);

            // Trace the resulting connection string.
            AbstractUrlProvider.TraceResultingConnStr(connSB, vaultProvider.m_providerUrl.SecureUrlConnStr, passwKey, proxyPasswKey, wltCertPasswKey);

            return new OracleInternal.Common.UrlConnInfo(vaultProvider, connSB, plugInParams, passwKey, opaquePassw, proxyPasswKey, opaqueProxyPassw, wltCertPasswKey, opaqueWltCertPassw);
        }

        /// <summary>
        /// A null or empty secret yields a VaultPasswInfo with a null password, without calling
        /// GetOpaquePassw.
        /// </summary>
        protected virtual OracleInternal.Common.UrlProviderInfo GetSecretInfo(string secretStr)
        {
            OracleOpaqueString opaquePassw = null;

            if (!string.IsNullOrEmpty(secretStr))
            {
                opaquePassw = GetOpaquePassw(secretStr);
            }

            return new OracleInternal.Common.VaultPasswInfo(this, opaquePassw);
        }
    }
}
