/*
 * Looks up sqlnet.ora parameters in a Hashtable given at construction and exposes the ones the
 * connection uses as properties. Every property goes through GetValue, so the same lookup rules
 * apply to all of them. An absent parameter always reads as null, or as false for WalletOverride.
 */
using System;
using System.Collections;

namespace OracleInternal.Common
{
  /// <summary>The sqlnet.ora settings in effect for a connection (from TNS_ADMIN or the global configuration).</summary>
  internal class SqlNetOraConfig
  {
    readonly Hashtable m_params;

    internal SqlNetOraConfig(Hashtable parameters)
    {
      // A null table becomes an empty one, so every later lookup returns null instead of throwing.
      m_params = parameters ?? new Hashtable();
    }

    internal string GetValue(string name)
    {
      // Tries the name as given first, then its upper-case form, so a table keyed in upper case
      // still answers a lookup such as "token_auth"; any stored object is returned through
      // ToString.
      object v = m_params[name];
      if (v == null)
        v = m_params[name.ToUpperInvariant()];
      return v == null ? null : v.ToString();
    }

    /// <summary>SQLNET.WALLET_OVERRIDE: the wallet's credentials replace the user and password.</summary>
    internal bool WalletOverride
    {
      get
      {
        string v = GetValue("SQLNET.WALLET_OVERRIDE");
        // Only TRUE, YES or ON in any case, or exactly "1", turn the override on; an absent value,
        // "0", "false" or any other text leaves it off.
        return v != null && (string.Equals(v, "TRUE", StringComparison.OrdinalIgnoreCase) || v == "1"
          || string.Equals(v, "YES", StringComparison.OrdinalIgnoreCase) || string.Equals(v, "ON", StringComparison.OrdinalIgnoreCase));
      }
    }

    internal string TokenAuthentication { get { return GetValue("TOKEN_AUTH"); } }
    internal string TokenLocation { get { return GetValue("TOKEN_LOCATION"); } }
    internal string PasswAuthentication { get { return GetValue("PASSWORD_AUTH"); } }
    internal string OciIamUrl { get { return GetValue("OCI_IAM_URL"); } }
    internal string OciTenancy { get { return GetValue("OCI_TENANCY"); } }
    internal string OciCompartment { get { return GetValue("OCI_COMPARTMENT"); } }
    internal string OciDatabase { get { return GetValue("OCI_DATABASE"); } }
    internal string OciConfigurationFile { get { return GetValue("OCI_CONFIG_FILE"); } }
    internal string OciProfile { get { return GetValue("OCI_PROFILE"); } }

    /// <summary>SQLNET.ALLOWED_LOGON_VERSION_CLIENT.</summary>
    internal string AllowedLogonVersionClient
    {
      get { return GetValue("SQLNET.ALLOWED_LOGON_VERSION_CLIENT"); }
    }
  }
}
