using System;
using System.Collections;
using System.IO;
using System.Text;

namespace OracleInternal.Common
{
  /// <summary>The Oracle Net configuration files (tnsnames.ora, sqlnet.ora, ldap.ora) and the statement cache size setting.</summary>
  internal static partial class ProviderConfig
  {
    /// <summary>The statement cache size and whether the application set it.</summary>
    internal sealed class ConfigValue
    {
      internal int Value;
      internal bool IsUserDefined;
    }

    internal static ConfigValue MaxStatementCacheSize = new ConfigValue();

    /// <summary>The path of fileName in the directory, or null when it is not there.</summary>
    internal static string GetFilePath(OraFiles file, string directory, string fileName)
    {
      if (string.IsNullOrEmpty(directory))
        return null;
      string path = Path.Combine(directory, fileName);
      return File.Exists(path) ? path : null;
    }

    /// <summary>
    /// Reads the NAME = VALUE entries of an .ora file into parameters (names in upper case). A value
    /// is the rest of the line, or a parenthesized list that may run over several lines; '#' starts
    /// a comment.
    /// </summary>
    internal static void NewOraFileParams(OraFiles file, string path, Hashtable parameters)
    {
      StringBuilder text = new StringBuilder();
      foreach (string line in File.ReadAllLines(path))
      {
        int hash = line.IndexOf('#');
        text.Append(hash >= 0 ? line.Substring(0, hash) : line).Append('\n');
      }
      string s = text.ToString();
      int i = 0;
      while (i < s.Length)
      {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        int eq = s.IndexOf('=', i);
        if (i >= s.Length || eq < 0)
          break;
        string name = s.Substring(i, eq - i).Trim().ToUpperInvariant();
        i = eq + 1;
        while (i < s.Length && (s[i] == ' ' || s[i] == '\t')) i++;
        StringBuilder value = new StringBuilder();
        if (i < s.Length && s[i] == '(')
        {
          int depth = 0;
          while (i < s.Length)
          {
            char c = s[i++];
            if (c == '(') depth++;
            else if (c == ')') depth--;
            if (!char.IsWhiteSpace(c))
              value.Append(c);
            if (depth == 0)
              break;
          }
        }
        else
        {
          while (i < s.Length && s[i] != '\n')
            value.Append(s[i++]);
        }
        if (name.Length > 0)
          parameters[name] = value.ToString().Trim();
      }
    }
  }
}
