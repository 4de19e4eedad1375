// Stand-in for Kerberos.NET's krb5.conf model (Kerberos.NET.Configuration): parses the sections
// and the settings the client stand-in uses (default_realm, domain_realm).
using System;
using System.Collections.Generic;
using System.IO;

namespace Kerberos.NET.Configuration
{
  public class Krb5Config
  {
    readonly Dictionary<string, Dictionary<string, string>> m_sections =
      new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Keeps only plain top-level name = value strings for each section. Unlike Kerberos.NET's
    /// Krb5Config, it exposes no typed settings such as Defaults or Realms.
    /// </summary>
    public static Krb5Config Parse(string configuration)
    {
      var config = new Krb5Config();
      Dictionary<string, string> section = null;
      int depth = 0;
      foreach (string raw in configuration.Split('\n'))
      {
        string line = raw.Trim();
        if (line.Length == 0 || line[0] == '#' || line[0] == ';')
          continue;
        if (line[0] == '[' && line.EndsWith("]"))
        {
          string name = line.Substring(1, line.Length - 2).Trim();
          if (!config.m_sections.TryGetValue(name, out section))
            config.m_sections[name] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
          depth = 0;
          continue;
        }
        if (line == "}")
        {
          depth--;
          continue;
        }
        int eq = line.IndexOf('=');
        if (eq <= 0 || section == null)
          throw new InvalidDataException("Invalid krb5.conf line: " + raw);
        string key = line.Substring(0, eq).Trim();
        string value = line.Substring(eq + 1).Trim();
        if (value == "{")
        {
          depth++;
          continue;
        }
        // only top-level relations of a section are kept (realm blocks are not used)
        if (depth == 0)
          section[key] = value;
      }
      return config;
    }

    public string DefaultRealm => Get("libdefaults", "default_realm");

    string Get(string section, string key)
    {
      return m_sections.TryGetValue(section, out var s) && s.TryGetValue(key, out string v) ? v : null;
    }

    /// <summary>The realm of a host: the longest matching [domain_realm] entry, else the default realm.</summary>
    public string RealmOfHost(string host)
    {
      if (host != null && m_sections.TryGetValue("domain_realm", out var map))
      {
        string h = host.ToLowerInvariant();
        if (map.TryGetValue(h, out string exact))
          return exact;
        for (int dot = h.IndexOf('.'); dot >= 0; dot = h.IndexOf('.', dot + 1))
          if (map.TryGetValue(h.Substring(dot), out string domain))
            return domain;
      }
      return DefaultRealm;
    }
  }
}
