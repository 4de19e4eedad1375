/*
 * Checks the Azure configuration, Key Vault and token paths without reaching Azure. Sign-in is
 * pointed at a local authority host with nothing behind it, so each fetch fails. The tests then
 * assert what the failure says about where the call was heading. The last test instead answers a
 * managed-identity token request from a local server named through IDENTITY_ENDPOINT and
 * IDENTITY_HEADER, and checks both the token and the request that fetched it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Azure;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// 022: the App Configuration and Key Vault hosts are fixed in the code (NAME.azconfig.io,
  /// NAME.vault.azure.net), so those jobs are followed up to the client call; sign-in goes to a
  /// local authority (AZURE_AUTHORITY_HOST) or a local managed-identity endpoint (IDENTITY_ENDPOINT).
  /// </summary>
  [Collection("env")]
  public class AzureTests : IDisposable
  {
    readonly string m_dir = Directory.CreateTempSubdirectory("azure").FullName;

    /// <summary>
    /// Removes the temporary directory and the configuration file in it after each test.
    /// </summary>
    public void Dispose() => Directory.Delete(m_dir, true);

    [Fact]
    public void KeyVaultPasswordIsRequestedFromTheNamedVault()
    {
      string path = Path.Combine(m_dir, "db.json");
      File.WriteAllText(path, @"{ ""connect_descriptor"": ""h/s"", ""user"": ""scott"",
        ""password"": { ""type"": ""azurevault"", ""value"": ""https://myvault.vault.azure.net/secrets/scott"",
          ""authentication"": { ""method"": ""AZURE_SERVICE_PRINCIPAL"", ""AZURE_TENANT_ID"": ""t1"", ""AZURE_CLIENT_ID"": ""c1"",
            ""AZURE_CLIENT_SECRET"": ""s1"", ""AZURE_AUTHORITY_HOST"": ""https://127.0.0.1:9/"" } } }");
      ConfigUrl url = FileConfigUrl.Parse("config-file://" + path, UrlProviderRequestType.ConnectInfo, false);

      // The vault secret cannot be fetched. The OracleException text, compared ignoring case, must
      // name the vault host taken from the password value.
      OracleException e = Assert.Throws<OracleException>(() => ConfigProviderDependenciesFactory.CreateConfigFileProvider(url).GetConnectionInfo());
      Assert.Contains("myvault.vault.azure.net", e.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    [Fact]
    public void AppConfigurationTokenIsRequestedFromTheAuthorityHostOfTheUrl()
    {
      ConfigUrl url = AzureConfigUrl.Parse("config-azure://myconfig?AUTHENTICATION=AZURE_SERVICE_PRINCIPAL&AZURE_TENANT_ID=t1&AZURE_CLIENT_ID=c1" +
        "&AZURE_CLIENT_SECRET=s1&AZURE_AUTHORITY_HOST=https://127.0.0.1:9/&AZURE_MAX_RETRIES=0", UrlProviderRequestType.ConnectInfo, true);

      // The error must name the credential class used for a service principal and the local
      // authority host taken from the URL.
      Exception e = Assert.ThrowsAny<Exception>(() => ConfigProviderDependenciesFactory.CreateAzureConfigProvider(url).GetConnectionInfo());
      Assert.Contains("ClientSecretCredential", e.Message);
      Assert.Contains("127.0.0.1:9", e.Message);
    }

    [Fact]
    public void ServicePrincipalWithoutTenantIsRefused()
    {
      ConfigUrl url = AzureConfigUrl.Parse("config-azure://myconfig?AUTHENTICATION=AZURE_SERVICE_PRINCIPAL&AZURE_CLIENT_ID=c1&AZURE_CLIENT_SECRET=s1",
        UrlProviderRequestType.ConnectInfo, true);
      // The tenant is also set to null in the environment, so it comes from neither the URL nor
      // the environment. The refusal must be an ArgumentException naming the missing setting.
      using var env = new EnvScope().Set("AZURE_TENANT_ID", null);

      ArgumentException e = Assert.Throws<ArgumentException>(() => ConfigProviderDependenciesFactory.CreateAzureConfigProvider(url).GetConnectionInfo());
      Assert.Contains("AZURE_TENANT_ID", e.Message);
    }

    [Fact]
    public void ManagedIdentityTokenIsRequestedForTheDatabaseApplication()
    {
      using var identity = new LocalHttpServer(r => (200, "application/json", Encoding.UTF8.GetBytes(
        "{\"access_token\":\"db-token\",\"expires_on\":\"" + DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() + "\",\"token_type\":\"Bearer\"}")));
      // The token request goes to the local server's /msi/token path. The value of IDENTITY_HEADER
      // must come back as the X-IDENTITY-HEADER request header.
      using var env = new EnvScope().Set("IDENTITY_ENDPOINT", identity.Url + "/msi/token").Set("IDENTITY_HEADER", "local-header");
      var conn = new OracleConnection(OpenTelemetryTests.ConnStr);
      conn.UseAzureTokenAuthentication(new AzureTokenAuthentication { ClientId = "c1", DatabaseApplicationIdUri = "https://db.example.com" });
      // the "Token Authentication" setting (managed identity), as the connection string would set it
      conn.m_tokenConfiguration.SetTokenParameterValue(TokenParam.OracleTokenAuth, OracleTokenAuth.AzureManagedIdentity);

      // Exactly one token request is expected. It must ask for the database application id URI as
      // its resource and carry the client id given to UseAzureTokenAuthentication.
      OracleAccessToken token = conn.m_tokenProvider.GetAccessToken(conn.m_tokenConfiguration);

      Assert.Equal("db-token", token.m_opaqueDBToken.GetString());
      LocalHttpServer.Request r = identity.Requests.Single();
      // The query is unescaped before matching because the resource value contains characters that
      // are escaped in URLs.
      Assert.Contains("resource=https://db.example.com", Uri.UnescapeDataString(r.Query));
      Assert.Contains("client_id=c1", r.Query);
      Assert.Equal("local-header", r.Headers["X-IDENTITY-HEADER"]);
    }
  }
}
