/*
 * Shared logic for vault providers that turn a fetched secret string into connection information
 * or a password. GetConfiguration decides whether the secret is a JSON document. GetConnectionInfo
 * reads a JSON secret through CommonConfigProvider.GetConnectionInfo and otherwise parses it as a
 * connection string. GetSecretInfo treats the whole secret as a password.
 */
using OracleInternal.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Extensions.Configuration;

namespace OracleInternal.UrlCommon
{
  internal abstract class CommonVaultProvider : AbstractVaultProvider
  {
    #region Constructors

    protected CommonVaultProvider(SecretUrl secretUrl) : base(secretUrl)
    {
    }

    #endregion

    #region Protected Methods

    protected bool GetConfiguration(string secretStr, out IConfiguration config)
    {
      // Leading whitespace is skipped by the test, so "  {\"a\":1}" is parsed, while "User Id=x;"
      // returns false without a parse and leaves config null.
      config = null!;

      // only a JSON document is read as configuration
      if (string.IsNullOrWhiteSpace(secretStr) || secretStr.Trim()[0] != '{')
        return false;

      // Text that starts with '{' but still fails to parse, such as "{broken", also returns false
      // and is then handled as a connection string.
      try
      {
        ConfigurationBuilder configurationBuilder = new ConfigurationBuilder();
        configurationBuilder.AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(secretStr)));
        config = configurationBuilder.Build();
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// With a connection key "k", settings are read under "k:MELTALIN:" and the connection under "k:";
    /// without one, under "MELTALIN:" and the root.
    /// </summary>
    protected virtual UrlProviderInfo GetConnectionInfo(CommonVaultProvider vaultProvider, string secretStr, string secretName, bool remoteConfigurationFiltering)
    {
      IConfiguration config;
      if (GetConfiguration(secretStr, out config))
      {
        string connKey = vaultProvider.m_providerUrl.ConnectionKey;
        if (string.IsNullOrWhiteSpace(connKey))
        {
          return CommonConfigProvider.GetConnectionInfo(this, config, "MELTALIN:", string.Empty, vaultProvider.m_providerUrl.RemoteConfigurationFiltering);
        }
        return CommonConfigProvider.GetConnectionInfo(this, config, connKey + ":MELTALIN:", connKey + ":", vaultProvider.m_providerUrl.RemoteConfigurationFiltering);
      }

      // otherwise the secret holds a connection string
      OracleConnectionStringBuilder connStrBuilder;
      // ProcessConnectionString fills these through ref parameters: the parsed attributes and, for
      // each of the password, proxy password and wallet password, a key and an opaque value.
      ConfigPasswKey passwordKey = default;
      ConfigPasswKey proxyPasswordKey = default;
      ConfigPasswKey walletPasswordKey = default;
      OracleOpaqueString? password = null;
      OracleOpaqueString? proxyPassword = null;
      OracleOpaqueString? walletPassword = null;
      Dictionary<string, string>? attributes = null;

      connStrBuilder = AbstractUrlProvider.ProcessConnectionString(secretStr, secretName, remoteConfigurationFiltering, false, vaultProvider.ProviderType,
        ref attributes, ref passwordKey, ref password, ref proxyPasswordKey, ref proxyPassword, ref walletPasswordKey, ref walletPassword);

      // The resulting string is traced using the URL's secure form and the three password keys.
      AbstractUrlProvider.TraceResultingConnStr(connStrBuilder, vaultProvider.m_providerUrl.SecureUrlConnStr, passwordKey, proxyPasswordKey, walletPasswordKey);

      // Everything parsed, passwords included, reaches the caller inside one UrlConnInfo.
      return new UrlConnInfo(vaultProvider, connStrBuilder, attributes, passwordKey, password, proxyPasswordKey, proxyPassword, walletPasswordKey, walletPassword);
    }

    /// <summary>
    /// A null or empty secret yields a VaultPasswInfo with a null password instead of failing;
    /// otherwise the whole text becomes an opaque password.
    /// </summary>
    protected virtual UrlProviderInfo GetSecretInfo(string secretStr)
    {
      OracleOpaqueString? passw = null;
      if (!string.IsNullOrEmpty(secretStr))
      {
        passw = AbstractUrlProvider.GetOpaquePassw(secretStr);
      }
      return new VaultPasswInfo(this, passw);
    }

    #endregion Protected Methods
  }
}
