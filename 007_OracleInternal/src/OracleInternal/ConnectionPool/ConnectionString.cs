/*
 * Parses a connection string into typed fields and resolves its data source. The constructor
 * splits the text into key/value pairs with Split, maps each key to a canonical name through
 * s_synonyms, converts the values with ToBool and ToInt, and then calls ResolveDataSource to fill
 * m_host, m_port and m_serviceName. The static methods work on the raw string instead: GetUrl
 * finds a configuration URL, GetUrlProviderType matches it against the provider schemes, and
 * GetConnInfoFromMELTALINUrlProvider asks the matching provider for the connection information.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// A parsed connection string: "key=value;" pairs (keys without case, values may be quoted), the
  /// user, password and data source, and the settings the connection uses. Data Source is an
  /// EZConnect string ([//]host[:port][/service]) or a connect descriptor (DESCRIPTION=...).
  /// </summary>
  internal partial class ConnectionString
  {
    /// <summary>
    /// Set only after a non-empty string has been parsed and its data source resolved; an empty or
    /// whitespace string leaves it false and every field at its default.
    /// </summary>
    internal bool m_bInitilialized;
    internal string m_compString;
    internal string m_userId;
    /// <summary>
    /// The Set flags tell a key given with an empty value apart from a key not given at all.
    /// </summary>
    internal bool m_bUserIdSet;
    internal OracleOpaqueString m_opaquePassw;
    internal bool m_bPasswSet;
    internal string m_proxyUserId;
    internal bool m_bProxyUserIdSet;
    internal OracleOpaqueString m_opaqueProxyPassw;
    internal bool m_bProxyPasswSet;
    internal string m_dataSource;
    internal bool m_pooling = true;
    internal int m_connectionTimeout = 15;
    internal int m_minPoolSize = 1;
    internal int m_maxPoolSize = 100;
    internal bool m_persistSecurityInfo;
    internal Enlist m_enlist = Enlist.True;

    // Resolved data source: where the server listens and which service (database) to use.
    internal string m_host;
    /// <summary>
    /// 1521 stays when the data source names no port.
    /// </summary>
    internal int m_port = 1521;
    internal string m_serviceName;

    /// <summary>
    /// Maps every accepted spelling to one canonical key compared without case, so "uid", "User"
    /// and "USER ID" all set the user.
    /// </summary>
    static readonly Dictionary<string, string> s_synonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
      { "USER ID", "USER ID" }, { "UID", "USER ID" }, { "USER", "USER ID" },
      { "PASSWORD", "PASSWORD" }, { "PWD", "PASSWORD" },
      { "PROXY USER ID", "PROXY USER ID" }, { "PROXY PASSWORD", "PROXY PASSWORD" },
      { "DATA SOURCE", "DATA SOURCE" }, { "SERVER", "DATA SOURCE" },
      { "POOLING", "POOLING" }, { "CONNECTION TIMEOUT", "CONNECTION TIMEOUT" }, { "CONNECT TIMEOUT", "CONNECTION TIMEOUT" },
      { "MIN POOL SIZE", "MIN POOL SIZE" }, { "MAX POOL SIZE", "MAX POOL SIZE" },
      { "PERSIST SECURITY INFO", "PERSIST SECURITY INFO" }, { "ENLIST", "ENLIST" },
    };

    internal ConnectionString(string connectionString)
    {
      m_compString = connectionString;
      if (connectionString == null || connectionString.Trim().Length == 0)
        return;
      // Pairs are applied in order, so when a key appears twice the later value wins.
      foreach (KeyValuePair<string, string> kv in Split(connectionString))
      {
        string key;
        if (!s_synonyms.TryGetValue(kv.Key, out key))
          continue;   // settings this driver keeps elsewhere (statement cache, HA, ...) are accepted as given
        string value = kv.Value;
        switch (key)
        {
          case "USER ID": m_userId = value; m_bUserIdSet = true; break;
          // Passwords are kept only in OracleOpaqueString form, never in a plain string field.
          case "PASSWORD": m_opaquePassw = OracleOpaqueString.NewOracleOpaqueString(value); m_bPasswSet = true; break;
          case "PROXY USER ID": m_proxyUserId = value; m_bProxyUserIdSet = true; break;
          case "PROXY PASSWORD": m_opaqueProxyPassw = OracleOpaqueString.NewOracleOpaqueString(value); m_bProxyPasswSet = true; break;
          case "DATA SOURCE": m_dataSource = value; break;
          case "POOLING": m_pooling = ToBool(key, value); break;
          case "CONNECTION TIMEOUT": m_connectionTimeout = ToInt(key, value); break;
          case "MIN POOL SIZE": m_minPoolSize = ToInt(key, value); break;
          case "MAX POOL SIZE": m_maxPoolSize = ToInt(key, value); break;
          case "PERSIST SECURITY INFO": m_persistSecurityInfo = ToBool(key, value); break;
          // "dynamic" in any case gives Enlist.Dynamic; otherwise the value must be a boolean
          // word, so "maybe" throws.
          case "ENLIST": m_enlist = string.Equals(value, "dynamic", StringComparison.OrdinalIgnoreCase) ? Enlist.Dynamic
              : (ToBool(key, value) ? Enlist.True : Enlist.False); break;
        }
      }
      // Runs after all pairs are applied, so the last Data Source given is the one resolved.
      ResolveDataSource();
      m_bInitilialized = true;
    }

    // Splits "a=b; c='d;e'" into pairs; '' or "" inside a quoted value stands for the quote.
    static List<KeyValuePair<string, string>> Split(string s)
    {
      var list = new List<KeyValuePair<string, string>>();
      int i = 0;
      while (i < s.Length)
      {
        while (i < s.Length && (s[i] == ';' || char.IsWhiteSpace(s[i]))) i++;
        // Leading ';' and whitespace are skipped, so "a=1;;  b=2" and a trailing ';' produce no
        // empty pairs.
        if (i >= s.Length) break;
        int eq = s.IndexOf('=', i);
        // A remaining segment without '=' makes the whole string malformed.
        if (eq < 0)
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED));
        string key = s.Substring(i, eq - i).Trim();
        i = eq + 1;
        while (i < s.Length && char.IsWhiteSpace(s[i]) && s[i] != ';') i++;
        var value = new StringBuilder();
        // In a quoted value a doubled quote stands for one, so 'it''s' yields it's and 'd;e' keeps
        // its ';'; text after the closing quote up to the next ';' is dropped, and an unclosed
        // quote takes the rest of the string.
        if (i < s.Length && (s[i] == '\'' || s[i] == '"'))
        {
          char q = s[i++];
          while (i < s.Length)
          {
            if (s[i] == q)
            {
              if (i + 1 < s.Length && s[i + 1] == q) { value.Append(q); i += 2; continue; }
              i++;
              break;
            }
            value.Append(s[i++]);
          }
          while (i < s.Length && s[i] != ';') i++;
          list.Add(new KeyValuePair<string, string>(key, value.ToString()));
        }
        else
        {
          // a connect descriptor keeps its ';'-free parentheses as one value
          int depth = 0;
          // A ';' ends the value only when depth is back at zero, so "(A=(B=1;C=2))" stays one
          // value.
          while (i < s.Length && (s[i] != ';' || depth > 0))
          {
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            value.Append(s[i++]);
          }
          list.Add(new KeyValuePair<string, string>(key, value.ToString().Trim()));
        }
      }
      return list;
    }

    static bool ToBool(string key, string value)
    {
      // Accepts true, yes, false and no in any case; anything else, including "1" or "0", throws
      // with the key in the message.
      if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase))
        return true;
      if (string.Equals(value, "false", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "no", StringComparison.OrdinalIgnoreCase))
        return false;
      throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, key));
    }

    static int ToInt(string key, string value)
    {
      int n;
      // Non-numeric and negative values throw, so "Min Pool Size=-1" is rejected, while 0 is
      // accepted.
      if (!int.TryParse(value, out n) || n < 0)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, key));
      return n;
    }

    internal void ResolveDataSource()
    {
      string ds = m_dataSource == null ? null : m_dataSource.Trim();
      if (string.IsNullOrEmpty(ds))
        return;
      // A value starting with '(' is a connect descriptor: the first HOST, PORT and SERVICE_NAME
      // entries are taken by Match, with SID used only when there is no service name, so "(PORT =
      // 1522)" sets port 1522.
      if (ds.StartsWith("("))
      {
        m_host = Match(ds, "HOST");
        string port = Match(ds, "PORT");
        // int.Parse throws on a non-numeric port.
        if (port != null) m_port = int.Parse(port);
        m_serviceName = Match(ds, "SERVICE_NAME") ?? Match(ds, "SID");
        return;
      }
      // EZConnect: the part before the first '/' is host and port, so
      // "//dbhost:1522/sales:dedicated/inst1" gives host "dbhost", port 1522 and service "sales".
      if (ds.StartsWith("//"))
        ds = ds.Substring(2);
      int slash = ds.IndexOf('/');
      string hostPort = slash < 0 ? ds : ds.Substring(0, slash);
      if (slash >= 0)
      {
        m_serviceName = ds.Substring(slash + 1);
        int colon = m_serviceName.IndexOf(':');       // ":server type" and "/instance" parts
        if (colon >= 0) m_serviceName = m_serviceName.Substring(0, colon);
        int slash2 = m_serviceName.IndexOf('/');
        if (slash2 >= 0) m_serviceName = m_serviceName.Substring(0, slash2);
      }
      int c = hostPort.LastIndexOf(':');
      // Only a ':' after any ']' separates a port, so "[::1]:1522" gives port 1522 and host "::1",
      // while "[::1]" keeps the default port.
      if (c >= 0 && hostPort.IndexOf(']') < c)
      {
        m_port = int.Parse(hostPort.Substring(c + 1));
        hostPort = hostPort.Substring(0, c);
      }
      m_host = hostPort.Trim('[', ']');
    }

    /// <summary>
    /// The provider a connection string names: a configuration or secret URL (config-file://,
    /// config-ocivault://, ...), given alone or as the Data Source; Standard for a keyword string.
    /// </summary>
    internal static UrlProviderType GetUrlProviderType(string connStr)
    {
      // Returns the first enum value whose scheme prefixes the URL, ignoring case; values without
      // a scheme are skipped, and a string with no URL gives Standard.
      string url = GetUrl(connStr);
      foreach (UrlProviderType type in Enum.GetValues(typeof(UrlProviderType)))
      {
        string scheme = ProviderUrl.GetScheme(type);
        if (scheme != null && url != null && url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
          return type;
      }
      return UrlProviderType.Standard;
    }

    static string GetUrl(string connStr)
    {
      if (string.IsNullOrWhiteSpace(connStr))
        return null;
      string s = connStr.Trim();
      // A whole string starting with "config-" is itself the URL; otherwise the first Data Source
      // (or Server) value is, and Split may throw on a malformed string.
      if (s.StartsWith("config-", StringComparison.OrdinalIgnoreCase))
        return s;
      foreach (KeyValuePair<string, string> kv in Split(s))
      {
        string key;
        if (s_synonyms.TryGetValue(kv.Key, out key) && key == "DATA SOURCE")
          return kv.Value;
      }
      return null;
    }

    /// <summary>True for a connection string a configuration or vault provider resolves.</summary>
    internal static bool IsUrlConnStrType(UrlProviderType providerType)
    {
      return providerType != UrlProviderType.Standard;
    }

    /// <summary>The connection attributes and passwords the provider of the URL gives.</summary>
    internal static UrlConnInfo GetConnInfoFromMELTALINUrlProvider(UrlProviderType providerType, string connStr,
      bool bRemoteConfigurationFiltering)
    {
      // The provider receives the URL found again through GetUrl; a null provider is reported as a
      // malformed connection string.
      AbstractUrlProvider provider = MELTALINUrlProviderFactory.CreateProvider(providerType, GetUrl(connStr),
        UrlProviderRequestType.ConnectInfo, bRemoteConfigurationFiltering);
      if (provider == null)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED));
      return (UrlConnInfo)provider.GetConnectionInfo();
    }

    static string Match(string descriptor, string name)
    {
      // Matches "(NAME = value)" with free spacing, ignoring case, and returns the first such
      // value; a value containing spaces or parentheses does not match, so the field stays null.
      Match m = Regex.Match(descriptor, @"\(\s*" + name + @"\s*=\s*([^)\s]+)\s*\)", RegexOptions.IgnoreCase);
      return m.Success ? m.Groups[1].Value : null;
    }
  }
}
