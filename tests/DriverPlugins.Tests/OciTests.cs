using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Text;
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Oci;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// 025: configuration from Object Storage and passwords from Vault, through the OCI SDK stand-in
  /// that serves them from the folder named by OCI_LOCAL_DIR; API-key authentication from an OCI
  /// config file (OCI_CONFIG_FILE) with a key the test makes.
  /// </summary>
  [Collection("env")]
  public class OciTests : IDisposable
  {
    const string Ocid = "ocid1.vaultsecret.oc1.iad.scott";
    readonly string m_dir = Directory.CreateTempSubdirectory("oci").FullName;
    readonly string m_config;
    readonly EnvScope m_env;

    public OciTests()
    {
      string key = Path.Combine(m_dir, "api_key.pem");
      using (RSA rsa = RSA.Create(2048))
        File.WriteAllText(key, rsa.ExportRSAPrivateKeyPem());
      string config = m_config = Path.Combine(m_dir, "config");
      File.WriteAllText(config, "[DEFAULT]\nuser=ocid1.user.oc1..scott\nfingerprint=11:22:33\ntenancy=ocid1.tenancy.oc1..t\nregion=us-ashburn-1\nkey_file=" + key + "\n");
      m_env = new EnvScope().Set("OCI_LOCAL_DIR", m_dir).Set("OCI_CONFIG_FILE", config);
    }

    public void Dispose()
    {
      m_env.Dispose();
      Directory.Delete(m_dir, true);
    }

    void Put(string relative, string content)
    {
      string path = Path.Combine(m_dir, relative);
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllText(path, content);
    }

    [Fact]
    public void ObjectStorageConfigWithVaultPasswordGivesConnectionAttributes()
    {
      Put("objectstorage/myns/cfg/db.json", @"{ ""connect_descriptor"": ""dbhost:1521/orclpdb"", ""user"": ""scott"",
        ""password"": { ""type"": ""ocivault"", ""value"": """ + Ocid + @""" } }");
      Put("secrets/" + Ocid, "tiger");

      ConfigUrl url = OciConfigUrl.Parse("config-ociobject://objectstorage.us-ashburn-1.oraclecloud.com/n/myns/b/cfg/o/db.json",
        UrlProviderRequestType.ConnectInfo, true);
      UrlConnInfo info = (UrlConnInfo)ConfigProviderDependenciesFactory.CreateOciConfigProvider(url).GetConnectionInfo();

      Assert.Equal("dbhost:1521/orclpdb", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Equal("scott", info.m_connStrBuilder["USER ID"]);
      Assert.Equal("tiger", info.m_userOpaquePassw.GetString());
    }

    [Fact]
    public void VaultSecretHoldingJsonGivesConnectionAttributes()
    {
      Put("secrets/" + Ocid + "@2", @"{ ""connect_descriptor"": ""h2/s2"", ""user"": ""hr"" }");

      SecretUrl url = AbstractUrlProvider.ParseSecretUrl("config-ocivault://" + Ocid + "?VERSIONNUMBER=2", UrlProviderRequestType.ConnectInfo, true);
      UrlConnInfo info = (UrlConnInfo)AbstractUrlProvider.CreateVaultProvider(url).GetConnectionInfo();

      Assert.Equal("h2/s2", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Equal("hr", info.m_connStrBuilder["USER ID"]);
    }

    [Fact]
    public void ConnectionWithVaultSecretUrlOpensOnTheDatabase()
    {
      Put("secrets/" + Ocid, OpenTelemetryTests.ConnStr);
      Put("secrets/" + Ocid + "@PREVIOUS", OpenTelemetryTests.ConnStr.Replace("Password=", "Password=x"));

      using var conn = new OracleConnection("config-ocivault://" + Ocid);
      conn.Open();
      using var cmd = new OracleCommand("select user from dual", conn);

      Assert.Equal(Environment.GetEnvironmentVariable("ORACLE_STANDIN_USER") ?? "scott", cmd.ExecuteScalar()?.ToString(), ignoreCase: true);
      Assert.Equal(1017, Assert.Throws<OracleException>(() => new OracleConnection("config-ocivault://" + Ocid + "?STAGE=PREVIOUS").Open()).Number);
    }

    [Fact]
    public void UnknownAuthenticationIsRefused()
    {
      ConfigUrl url = OciConfigUrl.Parse("config-ociobject://objectstorage.us-ashburn-1.oraclecloud.com/n/myns/b/cfg/o/db.json?AUTHENTICATION=OCI_INTERACTIVE",
        UrlProviderRequestType.ConnectInfo, true);

      Assert.Throws<ArgumentException>(() => ConfigProviderDependenciesFactory.CreateOciConfigProvider(url).GetConnectionInfo());
    }
  
    // UseOciTokenAuthentication on a connection; the "Token Authentication" setting (API key) is set on
    // the connection's token configuration as the connection string would.
    OracleConnection TokenConnection(OciTokenAuthentication settings)
    {
      var conn = new OracleConnection(OpenTelemetryTests.ConnStr);
      conn.UseOciTokenAuthentication(settings);
      conn.m_tokenConfiguration.SetTokenParameterValue(TokenParam.OracleTokenAuth, OracleTokenAuth.OciApiKey);
      return conn;
    }

    [Fact]
    public void ApiKeyTokenIsRequestedForDatabaseScopeWithNewKeyPair()
    {
      OracleConnection conn = TokenConnection(new OciTokenAuthentication { Compartment = "ocid1.compartment.oc1..c1", Database = "ocid1.database.oc1..d1", ConfigurationFile = m_config });

      OracleAccessToken token = conn.m_tokenProvider.GetAccessToken(conn.m_tokenConfiguration);

      string payload = token.m_opaqueDBToken.GetString().Split('.')[1].Replace('-', '+').Replace('_', '/');
      using JsonDocument claims = JsonDocument.Parse(Convert.FromBase64String(payload.PadRight((payload.Length + 3) / 4 * 4, '=')));
      Assert.Equal("urn:oracle:db::id::ocid1.compartment.oc1..c1::ocid1.database.oc1..d1", claims.RootElement.GetProperty("scope").GetString());
      Assert.StartsWith("-----BEGIN PUBLIC KEY-----", claims.RootElement.GetProperty("jwk").GetString());
      Assert.StartsWith("-----BEGIN PRIVATE KEY-----", token.m_opaquePrivateKey.GetString());
    }

    [Fact]
    public void DatabaseWithoutCompartmentIsRefused()
    {
      OracleConnection conn = TokenConnection(new OciTokenAuthentication { Database = "ocid1.database.oc1..d1", ConfigurationFile = m_config });

      Assert.Throws<ArgumentException>(() => conn.m_tokenProvider.GetAccessToken(conn.m_tokenConfiguration));
    }

    [Fact]
    public void InteractiveLoginWithoutBrowserFailsInsteadOfWaiting()
    {
      OracleConnection conn = TokenConnection(new OciTokenAuthentication { ConfigurationFile = m_config });
      conn.m_tokenConfiguration.SetTokenParameterValue(TokenParam.OracleTokenAuth, OracleTokenAuth.OciInteractive);

      // No browser launcher on the path, so starting the browser throws.
      using (new EnvScope().Set("PATH", m_dir))
      {
        var login = System.Threading.Tasks.Task.Run(() => conn.m_tokenProvider.GetAccessToken(conn.m_tokenConfiguration));
        AggregateException e = Assert.Throws<AggregateException>(() => login.Wait(TimeSpan.FromSeconds(20)));
        Assert.IsType<System.ComponentModel.Win32Exception>(e.InnerException);
      }
    }

    [Fact]
    public void InteractiveLoginRedirectWithErrorFailsTheLogin()
    {
      OracleConnection conn = TokenConnection(new OciTokenAuthentication { ConfigurationFile = m_config });
      conn.m_tokenConfiguration.SetTokenParameterValue(TokenParam.OracleTokenAuth, OracleTokenAuth.OciInteractive);
      // A browser that starts and leaves the redirect to the test.
      string browser = Path.Combine(m_dir, "xdg-open");
      File.WriteAllText(browser, "#!/bin/sh\nexit 0\n");
      File.SetUnixFileMode(browser, UnixFileMode.UserRead | UnixFileMode.UserExecute);

      using (new EnvScope().Set("PATH", m_dir))
      using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
      {
        var login = System.Threading.Tasks.Task.Run(() => conn.m_tokenProvider.GetAccessToken(conn.m_tokenConfiguration));
        // A cancelled login comes back with error parameters in place of the tokens.
        for (int i = 0; i < 50 && !login.IsCompleted; i++)
        {
          try { http.GetAsync("http://localhost:8181/token?error=access_denied&error_description=cancelled").GetAwaiter().GetResult(); break; }
          catch (HttpRequestException) { Thread.Sleep(100); }
        }
        AggregateException e = Assert.Throws<AggregateException>(() => login.Wait(TimeSpan.FromSeconds(20)));
        Assert.IsType<InvalidDataException>(e.InnerException);
      }
    }
  
    [Fact]
    public void ObjectStorageEventOnWebhookDropsCachedConfiguration()
    {
      Put("objectstorage/myns/cfg/db.json", @"{ ""connect_descriptor"": ""h/s"", ""user"": ""scott"" }");
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      ConfigUrl url = OciConfigUrl.Parse("config-ociobject://objectstorage.us-ashburn-1.oraclecloud.com/n/myns/b/cfg/o/db.json?EVENT_LISTENER_PATH=oci-events&EVENT_LISTENER_PORT=" + port,
        UrlProviderRequestType.ConnectInfo, true);
      UrlConnInfo info = (UrlConnInfo)ConfigProviderDependenciesFactory.CreateOciConfigProvider(url).GetConnectionInfo();
      var cache = new UrlProviderCache();
      cache.Put(url, info);
      var watcher = (AbstractURLWatcher)Activator.CreateInstance(Assembly.Load("Oracle.ManagedDataAccess.Oci").GetType("Oracle.ManagedDataAccess.Oci.OciWatcher"),
        BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { cache }, null);
      watcher.AddProviderUrl(url);

      using (var http = new HttpClient())
        http.PostAsync("http://127.0.0.1:" + port + "/oci-events/", new StringContent(
          @"{ ""eventType"": ""com.oraclecloud.objectstorage.updateobject"", ""source"": ""ObjectStorage"", ""data"": { ""resourceId"": ""/n/myns/b/cfg/o/db.json"" } }"))
          .GetAwaiter().GetResult();
      for (int i = 0; i < 50 && cache.Get(url) != null; i++)
        Thread.Sleep(100);

      Assert.Null(cache.Get(url));
    }
  }
}
