using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The provider-wide settings the connections read when they open.</summary>
  public static partial class OracleConfiguration
  {
    /// <summary>Which properties were set through OracleConfiguration (by property name, a boxed bool).</summary>
    internal static Hashtable propertySetByOcfg = Hashtable.Synchronized(new Hashtable(StringComparer.OrdinalIgnoreCase));

    internal static readonly bool m_bIsWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

    // Token and password-based token authentication defaults.
    public static OracleTokenAuth TokenAuthentication { get; set; }
    public static string TokenLocation { get; set; }
    public static OraclePasswordAuth PasswordAuthentication { get; set; }
    public static string OciIamUrl { get; set; }
    public static string OciTenancy { get; set; }
    public static string OciCompartment { get; set; }
    public static string OciDatabase { get; set; }
    public static string OciConfigurationFile { get; set; }
    public static string OciProfile { get; set; }

    /// <summary>The connection properties an application may set (null: all); read from a JSON file on first use.</summary>
    internal static HashSet<string> AllowedProperties;
    internal static string s_allowedPropertiesFile = Environment.GetEnvironmentVariable("ORACLE_ALLOWED_PROPERTIES_FILE");
    internal static bool AllowedPropJsonFileReadPending
    {
      get { return AllowedProperties == null && !string.IsNullOrEmpty(s_allowedPropertiesFile); }
    }

    /// <summary>Reads the allowed properties: a JSON array of property names.</summary>
    internal static void ParseAllowedPropertiesJsonFile(string path)
    {
      path = path ?? s_allowedPropertiesFile;
      HashSet<string> allowed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
        foreach (JsonElement e in doc.RootElement.EnumerateArray())
          allowed.Add(e.GetString());
      AllowedProperties = allowed;
    }

    internal static void ValidateALVEnum(OracleAllowedLogonVersionClient value, string propertyName)
    {
      if (!Enum.IsDefined(typeof(OracleAllowedLogonVersionClient), value))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, propertyName));
    }

    /// <summary>The chunk migration connection timeout: seconds, a whole number of 0 or more.</summary>
    internal static void ProcessCMCT(string value, OracleConnectionInternal conn)
    {
      if (value == null)
        return;
      int seconds;
      if (!int.TryParse(value.Trim(), out seconds) || seconds < 0)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "ChunkMigrationConnectionTimeout"));
      conn.m_cmctOffset = seconds;
      conn.m_bTimeoutInCMCT = true;
      conn.m_bFromConfigCMCT = false;
    }

    /// <summary>The service relocation connection timeout: seconds, a whole number of 0 or more.</summary>
    internal static void ProcessSRCT(string value, OracleConnectionInternal conn)
    {
      if (value == null)
        return;
      int seconds;
      if (!int.TryParse(value.Trim(), out seconds) || seconds < 0)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "ServiceRelocationConnectionTimeout"));
      conn.m_srctOffset = seconds;
      conn.m_bDrainTimeoutInSRCT = true;
      conn.m_bFromConfigSRCT = false;
    }
  }
}
