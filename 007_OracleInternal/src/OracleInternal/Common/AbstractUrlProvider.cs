using System;
using System.Collections.Generic;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the provider plug-ins: each one reads the configuration or secret an address names,
  /// authenticating with the UrlAuth it builds from the address (once, on first use). The static
  /// part holds what every provider shares: turning a configured connection string into a
  /// builder and its passwords, reading a password that is itself a vault address, and tracing
  /// the result without secrets.
  /// </summary>
  internal abstract class AbstractUrlProvider
  {
    /// <summary>
    /// Descriptor parameters a remote configuration may not put in DATA SOURCE when filtering is
    /// on: they point the driver at local files.
    /// </summary>
    internal static readonly string[] CONNDESC_FILTERING = { "WALLET_LOCATION", "MY_WALLET_DIRECTORY", "TOKEN_LOCATION", "TNS_ADMIN" };

    internal ProviderUrl m_providerUrl;

    private UrlAuth m_urlAuth;

    protected AbstractUrlProvider(ProviderUrl providerUrl)
    {
      m_providerUrl = providerUrl;
    }

    internal ProviderUrl ProviderUrl => m_providerUrl;

    internal UrlProviderType ProviderType => m_providerUrl.ProviderType;

    internal UrlAuth UrlAuthentication
    {
      get
      {
        if (m_urlAuth == null)
          m_urlAuth = GetAuthentication();
        return m_urlAuth;
      }
    }

    /// <summary>
    /// The credentials built from the address; providers whose client finds its own credentials
    /// (as the GCP storage client does) keep this default of none.
    /// </summary>
    protected virtual UrlAuth GetAuthentication()
    {
      return null;
    }

    internal abstract UrlProviderInfo GetConnectionInfo();

    internal abstract UrlProviderInfo GetSecretInfo();

    /// <summary>
    /// A read-only opaque copy of a password read as text; null stays null.
    /// </summary>
    internal static OracleOpaqueString GetOpaquePassw(string passw)
    {
      OracleOpaqueString opaque = OracleOpaqueString.NewOracleOpaqueString(passw);
      if (opaque != null)
        opaque.MakeReadOnly();
      return opaque;
    }

    static readonly Dictionary<UrlProviderType, string[]> s_vaultProviders = new Dictionary<UrlProviderType, string[]>
    {
      { UrlProviderType.Secret_Azure, new[] { "Oracle.ManagedDataAccess.Azure", "Oracle.ManagedDataAccess.Azure.AzureVaultProvider" } },
      { UrlProviderType.Secret_OCI, new[] { "Oracle.ManagedDataAccess.Oci", "Oracle.ManagedDataAccess.Oci.OciVaultProvider" } },
      { UrlProviderType.Secret_AWS, new[] { "Oracle.ManagedDataAccess.Aws", "Oracle.ManagedDataAccess.Aws.AwsVaultProvider" } },
      { UrlProviderType.Secret_GCP, new[] { "Oracle.ManagedDataAccess.Gcp", "Oracle.ManagedDataAccess.Gcp.GcpVaultProvider" } },
    };

    /// <summary>
    /// The secret address in value, parsed, or null when value is not a vault address.
    /// </summary>
    internal static SecretUrl ParseSecretUrl(string value, UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      string url = value.Trim();
      if (url.StartsWith(ProviderUrl.GetScheme(UrlProviderType.Secret_AWS), StringComparison.OrdinalIgnoreCase))
        return AwsSecretUrl.Parse(url, requestType, bRemoteConfigurationFiltering);
      if (url.StartsWith(ProviderUrl.GetScheme(UrlProviderType.Secret_GCP), StringComparison.OrdinalIgnoreCase))
        return GcpSecretUrl.Parse(url, requestType, bRemoteConfigurationFiltering);
      if (url.StartsWith(ProviderUrl.GetScheme(UrlProviderType.Secret_Azure), StringComparison.OrdinalIgnoreCase))
        return AzureSecretUrl.Parse(url, requestType, bRemoteConfigurationFiltering);
      if (url.StartsWith(ProviderUrl.GetScheme(UrlProviderType.Secret_OCI), StringComparison.OrdinalIgnoreCase))
        return OciSecretUrl.Parse(url, requestType, bRemoteConfigurationFiltering);
      return null;
    }

    /// <summary>
    /// The vault plug-in of the address's store, created through its internal (SecretUrl)
    /// constructor.
    /// </summary>
    internal static AbstractVaultProvider CreateVaultProvider(SecretUrl secretUrl)
    {
      string[] plugin = s_vaultProviders[secretUrl.ProviderType];
      ConstructorInfo ctor = Assembly.Load(plugin[0]).GetType(plugin[1], true)
        .GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SecretUrl) }, null);
      return (AbstractVaultProvider)ctor.Invoke(new object[] { secretUrl });
    }

    /// <summary>
    /// When value is a vault address, reads the password it names into secret and returns true;
    /// any other value returns false and leaves secret unchanged.
    /// </summary>
    internal static bool GetSecretFromSecretUrl(string value, ref OracleOpaqueString secret, bool bRemoteConfigurationFiltering)
    {
      if (string.IsNullOrWhiteSpace(value))
        return false;

      SecretUrl secretUrl = ParseSecretUrl(value, UrlProviderRequestType.PasswInfo, bRemoteConfigurationFiltering);
      if (secretUrl == null)
        return false;

      VaultPasswInfo passwInfo = CreateVaultProvider(secretUrl).GetSecretInfo() as VaultPasswInfo;
      secret = passwInfo == null ? null : passwInfo.Passw;
      return secret != null;
    }

    /// <summary>
    /// Parses a configured connection string. The passwords (user, proxy, wallet) are taken out of
    /// the builder into opaque strings marked as coming from the connection string; keywords that
    /// are not connection-string attributes go to attributes. With filtering, attributes of the
    /// black list are refused; with a TNS_ADMIN override the string's own TNS_ADMIN is dropped.
    /// </summary>
    internal static OracleConnectionStringBuilder ProcessConnectionString(string connStr, string source, bool bRemoteConfigurationFiltering,
      bool bTnsAdminOverride, UrlProviderType providerType, ref Dictionary<string, string> attributes,
      ref ConfigPasswKey passwKey, ref OracleOpaqueString opaquePassw,
      ref ConfigPasswKey proxyPasswKey, ref OracleOpaqueString opaqueProxyPassw,
      ref ConfigPasswKey walletPasswKey, ref OracleOpaqueString opaqueWalletPassw)
    {
      if (attributes == null)
        attributes = new Dictionary<string, string>();

      OracleConnectionStringBuilder parsed;
      try
      {
        parsed = new OracleConnectionStringBuilder(connStr);
      }
      catch (Exception ex)
      {
        throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.AbstractUrlProvider.ToString(),
          OracleTraceFuncName.GetConnectionInfo.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "'" + source + "'"), ex);
      }

      OracleConnectionStringBuilder result = new OracleConnectionStringBuilder();
      foreach (string key in parsed.Keys)
      {
        string name = key.Trim().ToUpperInvariant();
        string value = Convert.ToString(parsed[key]);
        switch (name)
        {
          case "PASSWORD":
            opaquePassw = GetOpaquePassw(value);
            passwKey = ConfigPasswKey.MELTALINConnStr;
            continue;
          case "PROXY PASSWORD":
            opaqueProxyPassw = GetOpaquePassw(value);
            proxyPasswKey = ConfigPasswKey.MELTALINConnStr;
            continue;
          case "WALLET_PASSWORD":
            opaqueWalletPassw = GetOpaquePassw(value);
            walletPasswKey = ConfigPasswKey.MELTALINConnStr;
            attributes["WALLET_PASSWORD"] = string.Empty;
            continue;
        }

        if (Array.IndexOf(ConAttrib.ConAttribWhiteList, name) < 0)
        {
          attributes[name] = value;
          continue;
        }
        if (bRemoteConfigurationFiltering && Array.IndexOf(ConAttrib.ConAttribBlackList, name) >= 0)
        {
          throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.AbstractUrlProvider.ToString(),
            OracleTraceFuncName.GetConnectionInfo.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "'" + source + " " + name + "'"), -1);
        }
        if (bTnsAdminOverride && name == "TNS_ADMIN")
          continue;
        result[name] = value;
      }
      return result;
    }

    /// <summary>
    /// Traces the connection string a provider produced (it holds no passwords) with where each
    /// password came from.
    /// </summary>
    internal static void TraceResultingConnStr(OracleConnectionStringBuilder connStrBuilder, string secureUrl,
      ConfigPasswKey passwKey, ConfigPasswKey proxyPasswKey, ConfigPasswKey walletPasswKey)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Config, OracleTraceClassName.AbstractUrlProvider, OracleTraceFuncName.GetConnectionInfo,
          string.Format("url={0}; connection string={1}; password={2}; proxy password={3}; wallet password={4}",
            secureUrl, connStrBuilder.ConnectionString, passwKey, proxyPasswKey, walletPasswKey));
      }
    }
  }
}
