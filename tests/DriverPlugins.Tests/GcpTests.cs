/*
 * Exercises the Google Cloud storage and Secret Manager providers up to their first network call.
 * GOOGLE_APPLICATION_CREDENTIALS points at a service account key written by the constructor. That
 * key's token endpoint is a local port with nothing behind it, so every fetch fails. The tests
 * read the failure: which object or secret version it concerned and which service host it
 * targeted. One test shows that an unsupported authentication value is refused with no inner
 * exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// 024: the Cloud Storage and Secret Manager clients have fixed service hosts
  /// (storage/secretmanager.googleapis.com), so these jobs are followed up to the client call: the
  /// credentials are a service account key the test writes, and the call fails at the fixed host.
  /// </summary>
  [Collection("env")]
  public class GcpTests : IDisposable
  {
    readonly string m_dir = Directory.CreateTempSubdirectory("gcp").FullName;
    readonly EnvScope m_env;

    public GcpTests()
    {
      string keyFile = Path.Combine(m_dir, "sa.json");
      // A fresh 2048-bit RSA key per test, exported as PKCS#8 PEM, gives the credential loader a
      // well-formed private key.
      using (RSA rsa = RSA.Create(2048))
        File.WriteAllText(keyFile, JsonSerializer.Serialize(new
        {
          type = "service_account",
          project_id = "local-project",
          private_key_id = "k1",
          private_key = rsa.ExportPkcs8PrivateKeyPem(),
          client_email = "driver@local-project.iam.gserviceaccount.com",
          client_id = "1",
          token_uri = "http://127.0.0.1:9/token"
        }));
      m_env = new EnvScope().Set("GOOGLE_APPLICATION_CREDENTIALS", keyFile);
    }

    public void Dispose()
    {
      m_env.Dispose();
      Directory.Delete(m_dir, true);
    }

    static UrlConnInfo ReadConfig(string url)
    {
      ConfigUrl configUrl = GcpConfigUrl.Parse(url, UrlProviderRequestType.ConnectInfo, true);
      ConstructorInfo ctor = ConfigProviderDependenciesFactory.GetConfigProvider(
        new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Gcp")), "Oracle.ManagedDataAccess.Gcp.GcpConfigProvider");
      return (UrlConnInfo)((AbstractConfigProvider)ctor.Invoke(new object[] { configUrl })).GetConnectionInfo();
    }

    [Fact]
    public void StorageConfigIsRequestedWithServiceAccountToken()
    {
      // The outer error names the object. The inner one comes from the storage client and names
      // its service host.
      ArgumentException e = Assert.Throws<ArgumentException>(() => ReadConfig("config-gcpstorage://project=local-project;bucket=cfg;object=db.json"));
      Assert.Contains("db.json", e.Message);
      Assert.Contains("storage.googleapis.com", e.InnerException.Message);
    }

    [Fact]
    public void UnsupportedAuthenticationIsRefusedBeforeAnyCall()
    {
      ArgumentException e = Assert.Throws<ArgumentException>(() => ReadConfig("config-gcpstorage://project=local-project;bucket=cfg;object=db.json?AUTHENTICATION=GCP_OTHER"));
      // No inner exception means the refusal came from the provider itself, not from a failed
      // service call.
      Assert.Null(e.InnerException);
    }

    [Fact]
    public void SecretManagerPasswordIsRequestedForTheSecretVersion()
    {
      string path = Path.Combine(m_dir, "db.json");
      File.WriteAllText(path, @"{ ""connect_descriptor"": ""h/s"", ""user"": ""scott"",
        ""password"": { ""type"": ""gcpsecretmanager"", ""value"": ""projects/local-project/secrets/scott/versions/1"" } }");
      ConfigUrl url = FileConfigUrl.Parse("config-file://" + path, UrlProviderRequestType.ConnectInfo, false);

      // The error text must contain both the secret version path from the password object and the
      // Secret Manager host.
      OracleException e = Assert.Throws<OracleException>(() => ConfigProviderDependenciesFactory.CreateConfigFileProvider(url).GetConnectionInfo());
      Assert.Contains("projects/local-project/secrets/scott/versions/1", e.ToString());
      Assert.Contains("secretmanager.googleapis.com", e.ToString());
    }
  }
}
