using System;
using System.Collections;

namespace OracleInternal.Network
{
  /// <summary>
  /// Resolves a data source alias: the entries of tnsnames.ora and the LDAP directory settings
  /// (ldap.ora) in effect.
  /// </summary>
  internal static class AddressResolution
  {
    static Hashtable s_tnsNames = new Hashtable(StringComparer.OrdinalIgnoreCase);
    static Hashtable s_ldapParams = new Hashtable(StringComparer.OrdinalIgnoreCase);

    internal static void SetNewTNSHT(Hashtable tnsNames)
    {
      s_tnsNames = tnsNames ?? new Hashtable(StringComparer.OrdinalIgnoreCase);
    }

    internal static void SetNewLDAP(Hashtable configParams, Hashtable ldapParams)
    {
      Hashtable ht = new Hashtable(StringComparer.OrdinalIgnoreCase);
      if (configParams != null)
        foreach (DictionaryEntry e in configParams)
          if (e.Key.ToString().StartsWith("LDAP", StringComparison.OrdinalIgnoreCase) || e.Key.ToString().StartsWith("DIRECTORY", StringComparison.OrdinalIgnoreCase))
            ht[e.Key] = e.Value;
      if (ldapParams != null)
        foreach (DictionaryEntry e in ldapParams)
          ht[e.Key] = e.Value;
      s_ldapParams = ht;
    }

    /// <summary>The connect descriptor of an alias, or the data source itself when it is no alias.</summary>
    internal static string Resolve(string dataSource)
    {
      if (string.IsNullOrEmpty(dataSource))
        return dataSource;
      object descriptor = s_tnsNames[dataSource.Trim()];
      return descriptor == null ? dataSource : descriptor.ToString();
    }
  }
}
