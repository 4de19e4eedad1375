using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;

namespace OracleInternal.Common
{
  /// <summary>
  /// The driver's settings: the "oracle.dataaccess.client" section of the application
  /// configuration (read by SettingsConfigSectionHandler) and the UDT mappings section (read by
  /// UdtCustomTypeMappingsConfigSectionHandler).
  /// </summary>
  internal static class ConfigBaseClass
  {
    internal enum TraceLevel
    {
      Off = 0,
      Public = 1,
      Private = 2,
      Network = 4
    }

    internal const string SettingsSectionName = "oracle.dataaccess.client";
    internal const string UdtMappingsSectionName = "oracle.dataaccess.client.udtmappings";

    [Configuration("TraceLevel")]
    internal static TraceLevel m_TraceLevel = TraceLevel.Off;
    [Configuration("DemandOraclePermission")]
    internal static bool m_DemandOraclePermission = false;
    [Configuration("FetchArrayPooling")]
    internal static bool m_fetchArrayPooling = false;
    [Configuration("CheckConStatus")]
    internal static bool m_checkConStatus = true;
    [Configuration("ApplicationEdition")]
    internal static string m_appEdition = null;
    [Configuration("DllPath")]
    internal static string m_oraOpsDllPath = AppDomain.CurrentDomain.BaseDirectory;
    [Configuration("TNS_ADMIN")]
    internal static string m_TnsAdminLocation = null;

    /// <summary>The settings section (name/value), empty when the application has none.</summary>
    internal static NameValueCollection m_settings = new NameValueCollection();
    /// <summary>UDT custom type mappings by "[DATASOURCE.]schema.type".</summary>
    internal static Hashtable m_udtCustomTypeMappings = new Hashtable();

    static ConfigBaseClass()
    {
      Load();
    }

    /// <summary>Reads both sections and sets the fields marked with their entry names.</summary>
    internal static void Load()
    {
      NameValueCollection settings = ConfigurationManager.GetSection(SettingsSectionName) as NameValueCollection;
      m_settings = settings ?? new NameValueCollection();
      Hashtable udt = ConfigurationManager.GetSection(UdtMappingsSectionName) as Hashtable;
      m_udtCustomTypeMappings = udt ?? new Hashtable();

      foreach (System.Reflection.FieldInfo fi in typeof(ConfigBaseClass).GetFields(
                 System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
      {
        object[] attrs = fi.GetCustomAttributes(typeof(ConfigurationAttribute), false);
        if (attrs.Length == 0)
          continue;
        string value = m_settings[((ConfigurationAttribute)attrs[0]).ConfigEntry];
        if (value == null)
          continue;
        if (fi.FieldType == typeof(string))
          fi.SetValue(null, value);
        else if (fi.FieldType.IsEnum)
          fi.SetValue(null, Enum.ToObject(fi.FieldType, int.Parse(value)));
        else
          fi.SetValue(null, Convert.ChangeType(value, fi.FieldType));
      }
    }

    /// <summary>
    /// Error code translation of a SQL translation profile; -1 when none is configured for the
    /// data source and user.
    /// </summary>
    internal static int GetSTFTranslatedErrorCode(string dataSource, string userId, int errCode)
    {
      return -1;
    }

    /// <summary>
    /// The directories searched for the Oracle Net files, in order: the TNS_ADMIN entry of the
    /// settings section, the TNS_ADMIN environment variable and ORACLE_HOME/network/admin.
    /// </summary>
    static ArrayList OraFileDirectories()
    {
      ArrayList dirs = new ArrayList();
      string home = Environment.GetEnvironmentVariable("ORACLE_HOME");
      string[] candidates = { m_TnsAdminLocation, Environment.GetEnvironmentVariable("TNS_ADMIN"),
                              String.IsNullOrEmpty(home) ? null : Path.Combine(home, "network", "admin") };
      foreach (string dir in candidates)
      {
        if (!String.IsNullOrEmpty(dir) && !dirs.Contains(dir))
          dirs.Add(dir);
      }
      return dirs;
    }

    static string OraFileName(OraFiles file)
    {
      switch (file)
      {
        case OraFiles.SqlNet: return "sqlnet.ora";
        case OraFiles.Ldap: return "ldap.ora";
        default: return "tnsnames.ora";
      }
    }

    /// <summary>The first directory of the search path that holds the file; null when none does.</summary>
    internal static string CurOraFileLoc(OraFiles file)
    {
      foreach (string dir in OraFileDirectories())
      {
        if (File.Exists(Path.Combine(dir, OraFileName(file))))
          return dir;
      }
      return null;
    }

    /// <summary>
    /// The directories searched for tnsnames.ora. bIsTnsNameEnabled tells whether tnsnames.ora is
    /// a naming method: true unless the sqlnet.ora found lists NAMES.DIRECTORY_PATH without TNSNAMES.
    /// </summary>
    internal static ArrayList GetTnsNamesSearchPath(out bool bIsTnsNameEnabled)
    {
      bIsTnsNameEnabled = true;
      string sqlnetDir = CurOraFileLoc(OraFiles.SqlNet);
      if (sqlnetDir != null)
      {
        foreach (string line in File.ReadAllLines(Path.Combine(sqlnetDir, OraFileName(OraFiles.SqlNet))))
        {
          string entry = line.Trim();
          if (entry.StartsWith("NAMES.DIRECTORY_PATH", StringComparison.OrdinalIgnoreCase))
            bIsTnsNameEnabled = entry.IndexOf("TNSNAMES", StringComparison.OrdinalIgnoreCase) >= 0;
        }
      }
      return OraFileDirectories();
    }
  }
}
