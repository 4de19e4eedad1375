// Stand-in for the OCI SDK's authentication providers (Oci.Common.Auth): only the members the OCI
// plug-in (025) calls. Config-file, simple and session-token providers hold real values read from
// the config file or given by the caller; instance principals need the cloud's metadata service
// and fail here.
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Text.Json;
using Oci.Common.Utils;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;

namespace Oci.Common.Auth
{
  /// <summary>
  /// Supplies the key id and RSA private key that the OCI service clients sign with. API-key
  /// providers build the id as tenancy/user/fingerprint and read the PEM key file only when
  /// GetPrivateKey is called, so a wrong path or passphrase fails there, not at construction.
  /// Session-token providers, including the resource principal one fed from environment variables,
  /// prefix the token with ST$ and borrow the private key of an inner provider. IsSessionTokenValid
  /// decodes the token's middle segment as base64url JSON and returns false on any parse failure or
  /// missing exp claim.
  /// </summary>
  public interface IBasicAuthenticationDetailsProvider
  {
    string KeyId { get; }
    RsaKeyParameters GetPrivateKey();
  }

  public interface IRegionProvider
  {
    Region Region { get; }
  }

  public interface ISupplier<T>
  {
    T GetKey();
  }

  public class PrivateKeySupplier : ISupplier<RsaKeyParameters>
  {
    readonly RsaKeyParameters m_key;

    public PrivateKeySupplier(RsaKeyParameters key)
    {
      m_key = key;
    }

    public RsaKeyParameters GetKey() => m_key;
  }

  /// <summary>Reads an RSA private key from a PEM file, decrypting it with the passphrase when given.</summary>
  public class FilePrivateKeySupplier : ISupplier<RsaKeyParameters>
  {
    readonly string m_path;
    readonly SecureString m_passphrase;

    public FilePrivateKeySupplier(string path, SecureString passphrase)
    {
      m_path = FileUtils.ExpandUserHome(path);
      m_passphrase = passphrase;
    }

    public FilePrivateKeySupplier(string path, string passphrase)
      : this(path, ToSecure(passphrase))
    {
    }

    static SecureString ToSecure(string s)
    {
      if (s == null)
        return null;
      var ss = new SecureString();
      foreach (char c in s)
        ss.AppendChar(c);
      return ss;
    }

    public RsaKeyParameters GetKey()
    {
      using (var reader = File.OpenText(m_path))
      {
        object pem = new PemReader(reader, m_passphrase == null ? null : new Password(m_passphrase)).ReadObject();
        if (pem is AsymmetricCipherKeyPair pair)
          return (RsaKeyParameters)pair.Private;
        if (pem is RsaKeyParameters key)
          return key;
        throw new InvalidDataException("No RSA private key in " + m_path);
      }
    }

    sealed class Password : IPasswordFinder
    {
      readonly SecureString m_s;
      public Password(SecureString s) { m_s = s; }
      public char[] GetPassword() => new System.Net.NetworkCredential(string.Empty, m_s).Password.ToCharArray();
    }
  }

  public class FileSecurePrivateKeySupplier : FilePrivateKeySupplier
  {
    public FileSecurePrivateKeySupplier(string path, SecureString passphrase) : base(path, passphrase)
    {
    }
  }

  public class SimpleAuthenticationDetailsProvider : IBasicAuthenticationDetailsProvider, IRegionProvider
  {
    public string UserId { get; set; }
    public string Fingerprint { get; set; }
    public string TenantId { get; set; }
    public Region Region { get; set; }
    public ISupplier<RsaKeyParameters> PrivateKeySupplier { get; set; }

    public string KeyId => TenantId + "/" + UserId + "/" + Fingerprint;

    public RsaKeyParameters GetPrivateKey() => PrivateKeySupplier?.GetKey();
  }

  /// <summary>API-key authentication from one profile of an OCI config file.</summary>
  public class ConfigFileAuthenticationDetailsProvider : SimpleAuthenticationDetailsProvider
  {
    public ConfigFileAuthenticationDetailsProvider(string profile)
      : this(ConfigFileReader.Parse(ConfigFileReader.DEFAULT_FILE_PATH, profile))
    {
    }

    public ConfigFileAuthenticationDetailsProvider(string configurationFilePath, string profile)
      : this(ConfigFileReader.Parse(configurationFilePath, profile))
    {
    }

    public ConfigFileAuthenticationDetailsProvider(ConfigFile configFile)
    {
      UserId = Required(configFile, ConfigUtils.USER);
      Fingerprint = Required(configFile, ConfigUtils.FINGERPRINT);
      TenantId = Required(configFile, ConfigUtils.TENANCY);
      PrivateKeySupplier = new FilePrivateKeySupplier(Required(configFile, ConfigUtils.KEY_FILE), configFile.GetValue(ConfigUtils.PASSPHRASE));
      string region = configFile.GetValue(ConfigUtils.REGION);
      if (!string.IsNullOrWhiteSpace(region))
        Region = Region.FromRegionCodeOrId(region);
    }

    internal static string Required(ConfigFile configFile, string key)
    {
      string v = configFile.GetValue(key);
      if (string.IsNullOrWhiteSpace(v))
        throw new InvalidDataException("missing " + key + " in config");
      return v;
    }
  }

  /// <summary>Session-token authentication: the token stands in the key id.</summary>
  public class SessionTokenAuthenticationDetailsProvider : IBasicAuthenticationDetailsProvider, IRegionProvider
  {
    readonly IBasicAuthenticationDetailsProvider m_keys;
    string m_sessionToken;

    public SessionTokenAuthenticationDetailsProvider(IBasicAuthenticationDetailsProvider provider, string sessionToken)
    {
      m_keys = provider;
      m_sessionToken = sessionToken;
      Region = (provider as IRegionProvider)?.Region;
    }

    public SessionTokenAuthenticationDetailsProvider(ConfigFile configFile)
    {
      m_sessionToken = File.ReadAllText(FileUtils.ExpandUserHome(ConfigFileAuthenticationDetailsProvider.Required(configFile, ConfigUtils.SECURITY_TOKEN_FILE))).Trim();
      m_keys = new SimpleAuthenticationDetailsProvider
      {
        PrivateKeySupplier = new FilePrivateKeySupplier(ConfigFileAuthenticationDetailsProvider.Required(configFile, ConfigUtils.KEY_FILE), configFile.GetValue(ConfigUtils.PASSPHRASE))
      };
      string region = configFile.GetValue(ConfigUtils.REGION);
      if (!string.IsNullOrWhiteSpace(region))
        Region = Region.FromRegionCodeOrId(region);
    }

    public Region Region { get; }

    public string KeyId => "ST$" + m_sessionToken;

    public RsaKeyParameters GetPrivateKey() => m_keys.GetPrivateKey();

    /// <summary>True while the token's exp claim lies in the future.</summary>
    public bool IsSessionTokenValid()
    {
      try
      {
        string[] parts = m_sessionToken.Split('.');
        string p = parts[1].Replace('-', '+').Replace('_', '/');
        p = p.PadRight(p.Length + (4 - p.Length % 4) % 4, '=');
        using var doc = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(p)));
        return DateTimeOffset.FromUnixTimeSeconds(doc.RootElement.GetProperty("exp").GetInt64()) > DateTimeOffset.UtcNow;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>No sign-in service here: the session stays as it is.</summary>
    public void Refresh()
    {
    }
  }

  /// <summary>Instance principals need the cloud's instance metadata service, which is not here.</summary>
  public class InstancePrincipalsAuthenticationDetailsProvider : IBasicAuthenticationDetailsProvider, IRegionProvider
  {
    public InstancePrincipalsAuthenticationDetailsProvider()
    {
      throw new InvalidOperationException("Instance principals: the instance metadata service is not reachable from this host.");
    }

    public Region Region => null;
    public string KeyId => null;
    public RsaKeyParameters GetPrivateKey() => null;
  }

  /// <summary>Resource principal from the OCI_RESOURCE_PRINCIPAL_* settings of a function's environment.</summary>
  public class ResourcePrincipalAuthenticationDetailsProvider : SessionTokenAuthenticationDetailsProvider
  {
    ResourcePrincipalAuthenticationDetailsProvider(IBasicAuthenticationDetailsProvider keys, string token) : base(keys, token)
    {
    }

    public static ResourcePrincipalAuthenticationDetailsProvider GetProvider()
    {
      string version = Environment.GetEnvironmentVariable("OCI_RESOURCE_PRINCIPAL_VERSION");
      string rpst = Environment.GetEnvironmentVariable("OCI_RESOURCE_PRINCIPAL_RPST");
      string pem = Environment.GetEnvironmentVariable("OCI_RESOURCE_PRINCIPAL_PRIVATE_PEM");
      if (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(rpst) || string.IsNullOrEmpty(pem))
        throw new InvalidOperationException("Resource principal: OCI_RESOURCE_PRINCIPAL_VERSION, _RPST and _PRIVATE_PEM must be set.");
      string token = File.Exists(rpst) ? File.ReadAllText(rpst).Trim() : rpst;
      var keys = new SimpleAuthenticationDetailsProvider
      {
        PrivateKeySupplier = new FilePrivateKeySupplier(pem, (SecureString)null)
      };
      string region = Environment.GetEnvironmentVariable("OCI_RESOURCE_PRINCIPAL_REGION");
      if (!string.IsNullOrEmpty(region))
        keys.Region = Region.FromRegionCodeOrId(region);
      return new ResourcePrincipalAuthenticationDetailsProvider(keys, token);
    }
  }
}
