using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>The names of the token authentication settings.</summary>
  internal enum TokenParam
  {
    OracleTokenAuth,
    OraclePasswordAuth,
    ClientId,
    ClientSecret,
    ClientCertificate,
    TenantId,
    Username,
    Password,
    RedirectUri,
    DatabaseApplicationIdUri,
    AZURE_ENV_CLIENT_SECRET,
    IAM_USERNAME,
    COMPARTMENT,
    DATABASE,
    CONFIGURATION_FILE,
    CONFIGURATION_PROFILE
  }

  /// <summary>
  /// Base of the per-provider token authentication settings an application sets; raising
  /// ClearTokenCacheEvent tells the token providers to drop the tokens they hold.
  /// </summary>
  public abstract class AbstractTokenAuthentication
  {
    /// <summary>Set once a connection has opened with the settings: they may not change afterwards.</summary>
    internal bool IsReadOnly { get; set; }

    internal static event EventHandler ClearTokenCacheEvent;

    internal static void ClearTokenCache(object sender)
    {
      EventHandler handler = ClearTokenCacheEvent;
      if (handler != null)
        handler(sender, EventArgs.Empty);
    }
  }

  /// <summary>
  /// The token authentication settings of one connection: the values by name, the application's
  /// provider-specific settings object, and the Azure identity settings of the environment
  /// (AZURE_CLIENT_ID, AZURE_TENANT_ID, AZURE_CLIENT_SECRET, AZURE_CLIENT_CERTIFICATE_PATH,
  /// AZURE_USERNAME, AZURE_PASSWORD). Once a connection uses it, it is read-only.
  /// </summary>
  internal class TokenConfiguration
  {
    readonly Dictionary<TokenParam, object> m_params = new Dictionary<TokenParam, object>();
    bool m_bReadOnly;

    internal readonly string AZURE_ENV_CLIENT_ID = Env("AZURE_CLIENT_ID");
    internal readonly string AZURE_ENV_TENANT_ID = Env("AZURE_TENANT_ID");
    internal readonly string AZURE_ENV_CLIENT_CERTIFICATE_PATH = Env("AZURE_CLIENT_CERTIFICATE_PATH");
    internal readonly string AZURE_ENV_USERNAME = Env("AZURE_USERNAME");
    internal readonly OracleOpaqueString AZURE_ENV_CLIENT_SECRET = OracleOpaqueString.NewOracleOpaqueString(Env("AZURE_CLIENT_SECRET"));
    internal readonly OracleOpaqueString AZURE_ENV_PASSW = OracleOpaqueString.NewOracleOpaqueString(Env("AZURE_PASSWORD"));

    internal TokenConfiguration()
    {
      if (AZURE_ENV_CLIENT_SECRET != null)
        m_params[TokenParam.AZURE_ENV_CLIENT_SECRET] = AZURE_ENV_CLIENT_SECRET;
    }

    static string Env(string name)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? null : v;
    }

    internal AbstractTokenAuthentication AbstractTokenAuthentication { get; set; }

    internal bool IsReadOnly { get { return m_bReadOnly; } }

    internal void MakeReadOnly() { m_bReadOnly = true; }

    internal void SetTokenParameterValue(TokenParam param, object value)
    {
      if (m_bReadOnly)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_READ_ONLY));
      m_params[param] = value;
    }

    /// <summary>The setting's value when it is set and of type T.</summary>
    internal bool TryGetTokenParameterValue<T>(TokenParam param, out T value)
    {
      object v;
      if (m_params.TryGetValue(param, out v) && v is T)
      {
        value = (T)v;
        return true;
      }
      value = default(T);
      return false;
    }
  }
}
