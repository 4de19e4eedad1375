// Stand-in for the OCI SDK's common part (Oci.Common, Oci.Common.Utils): regions, client
// configuration, the config-file reader and the base of the service clients. Only the members the
// OCI plug-in (025) calls. The services read the local folder named by OCI_LOCAL_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using Oci.Common.Auth;

namespace Oci.Common
{
  /// <summary>
  /// Empty in this stub, and the clients ignore the instance they are given; the SDK's
  /// ClientConfiguration carries settings such as timeouts and retries.
  /// </summary>
  public class ClientConfiguration
  {
  }

  public sealed class Region
  {
    /// <summary>
    /// This stub knows only these eleven regions and puts each in the OC1 realm, so
    /// FromRegionCodeOrId refuses any other id or code; the SDK lists many more regions across
    /// several realms.
    /// </summary>
    static readonly List<Region> s_regions = new List<Region>
    {
      new Region("us-ashburn-1", "iad"), new Region("us-phoenix-1", "phx"),
      new Region("us-sanjose-1", "sjc"), new Region("ca-toronto-1", "yyz"),
      new Region("eu-frankfurt-1", "fra"), new Region("eu-amsterdam-1", "ams"),
      new Region("uk-london-1", "lhr"), new Region("ap-tokyo-1", "nrt"),
      new Region("ap-mumbai-1", "bom"), new Region("ap-sydney-1", "syd"),
      new Region("sa-saopaulo-1", "gru")
    };

    Region(string regionId, string regionCode)
    {
      RegionId = regionId;
      RegionCode = regionCode;
    }

    public string RegionId { get; }
    public string RegionCode { get; }
    public Realm Realm { get; } = Realm.OC1;

    public static Region[] Values()
    {
      return s_regions.ToArray();
    }

    public static Region FromRegionCodeOrId(string regionCodeOrId)
    {
      if (string.IsNullOrWhiteSpace(regionCodeOrId))
        throw new ArgumentException("Region code or id is empty.");
      string s = regionCodeOrId.Trim().ToLowerInvariant();
      foreach (Region r in s_regions)
        if (r.RegionId == s || r.RegionCode == s)
          return r;
      throw new ArgumentException("Unknown region: " + regionCodeOrId);
    }

    public override string ToString() => RegionId;
  }

  public sealed class Realm
  {
    public static readonly Realm OC1 = new Realm("oc1", "oraclecloud.com");

    Realm(string realmId, string secondLevelDomain)
    {
      RealmId = realmId;
      SecondLevelDomain = secondLevelDomain;
    }

    public string RealmId { get; }
    public string SecondLevelDomain { get; }
  }

  /// <summary>One profile of an OCI config file.</summary>
  public class ConfigFile
  {
    readonly Dictionary<string, string> m_values;

    internal ConfigFile(Dictionary<string, string> values, string profile)
    {
      m_values = values;
      Profile = profile;
    }

    public string Profile { get; }

    public string GetValue(string key)
    {
      return m_values.TryGetValue(key, out string v) ? v : null;
    }
  }

  /// <summary>Reads an OCI config file (INI form); DEFAULT values are inherited by other profiles.</summary>
  public static class ConfigFileReader
  {
    public const string DEFAULT_FILE_PATH = "~/.oci/config";
    public const string CONFIG_FILE_PATH_ENV_VAR_NAME = "OCI_CLI_CONFIG_FILE";

    public static ConfigFile Parse(string configurationFilePath, string profile)
    {
      string path = Utils.FileUtils.ExpandUserHome(configurationFilePath);
      profile = string.IsNullOrWhiteSpace(profile) ? "DEFAULT" : profile;
      var sections = new Dictionary<string, Dictionary<string, string>>();
      Dictionary<string, string> current = null;
      foreach (string raw in File.ReadAllLines(path))
      {
        string line = raw.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
          continue;
        if (line.StartsWith("[") && line.EndsWith("]"))
        {
          string name = line.Substring(1, line.Length - 2).Trim();
          if (!sections.TryGetValue(name, out current))
            sections[name] = current = new Dictionary<string, string>();
          continue;
        }
        int eq = line.IndexOf('=');
        if (eq <= 0 || current == null)
          throw new InvalidDataException("Invalid line in config file " + path + ": " + raw);
        current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
      }
      if (!sections.TryGetValue(profile, out Dictionary<string, string> values))
        throw new ArgumentException("No profile named " + profile + " exists in the configuration file " + path);
      var merged = new Dictionary<string, string>();
      if (sections.TryGetValue("DEFAULT", out Dictionary<string, string> defaults))
        foreach (var kv in defaults)
          merged[kv.Key] = kv.Value;
      foreach (var kv in values)
        merged[kv.Key] = kv.Value;
      return new ConfigFile(merged, profile);
    }
  }

  /// <summary>
  /// Base of the service clients: the signer (authentication provider), the region, and the local
  /// folder the services read (OCI_LOCAL_DIR).
  /// </summary>
  public abstract class ClientBase : IDisposable
  {
    public const string LocalDirSetting = "OCI_LOCAL_DIR";

    protected ClientBase(IBasicAuthenticationDetailsProvider provider, ClientConfiguration clientConfiguration)
    {
      Provider = provider ?? throw new ArgumentNullException(nameof(provider));
      if (provider is IRegionProvider rp)
        Region = rp.Region;
    }

    protected IBasicAuthenticationDetailsProvider Provider { get; }

    public Region Region { get; private set; }

    public void SetRegion(string regionId)
    {
      Region = Region.FromRegionCodeOrId(regionId);
    }

    /// <summary>
    /// The SDK signs an HTTPS request to the region's endpoint, but the stub maps the request to a
    /// file under OCI_LOCAL_DIR instead: the client's Region plays no part, and the private key is
    /// only checked for null, never used.
    /// </summary>
    protected string LocalPath(params string[] parts)
    {
      string dir = Environment.GetEnvironmentVariable(LocalDirSetting);
      if (string.IsNullOrEmpty(dir))
        throw new InvalidOperationException(LocalDirSetting + " is not set.");
      // the request is signed with the provider's private key before it is sent
      if (Provider.GetPrivateKey() == null)
        throw new OciException(401, "NotAuthenticated", "No private key to sign the request.");
      string[] all = new string[parts.Length + 1];
      all[0] = dir;
      Array.Copy(parts, 0, all, 1, parts.Length);
      return Path.Combine(all);
    }

    public virtual void Dispose()
    {
    }
  }

  public class OciException : Exception
  {
    public OciException(int statusCode, string serviceCode, string message) : base(message)
    {
      StatusCode = statusCode;
      ServiceCode = serviceCode;
    }

    public int StatusCode { get; }
    public string ServiceCode { get; }
  }
}

namespace Oci.Common.Utils
{
  public static class FileUtils
  {
    public static string ExpandUserHome(string path)
    {
      if (path != null && path.StartsWith("~"))
        return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + path.Substring(1);
      return path;
    }
  }

  public static class ConfigUtils
  {
    public const string FINGERPRINT = "fingerprint";
    public const string TENANCY = "tenancy";
    public const string USER = "user";
    public const string KEY_FILE = "key_file";
    public const string PASSPHRASE = "pass_phrase";
    public const string REGION = "region";
    public const string SECURITY_TOKEN_FILE = "security_token_file";
  }
}
