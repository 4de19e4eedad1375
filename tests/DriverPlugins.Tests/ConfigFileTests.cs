/*
 * Reads local JSON configuration files through FileConfigUrl and the config-file provider and
 * checks the connection attributes they yield. These are the data source and user, a
 * base64-encoded password, driver settings under the MELTALIN section, and a section picked by the
 * key query option. One test opens a real connection from such a file, taking the host, port,
 * database and account from environment variables with defaults. The others check that a
 * plain-text password and an unknown setting are both refused.
 */
using System;
using System.IO;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>023: connection attributes from a local JSON configuration file (config-file://).</summary>
  public class ConfigFileTests : IDisposable
  {
    readonly string m_dir = Directory.CreateTempSubdirectory("cfgfile").FullName;

    public void Dispose() => Directory.Delete(m_dir, true);

    /// <summary>
    /// Every call rewrites the same db.json file. A query, when given, is appended to the URL as it
    /// is, so it must start with "?".
    /// </summary>
    internal UrlConnInfo Read(string json, string query = null)
    {
      string path = Path.Combine(m_dir, "db.json");
      File.WriteAllText(path, json);
      ConfigUrl url = FileConfigUrl.Parse("config-file://" + path + query, UrlProviderRequestType.ConnectInfo, false);
      AbstractConfigProvider provider = ConfigProviderDependenciesFactory.CreateConfigFileProvider(url);
      return (UrlConnInfo)provider.GetConnectionInfo();
    }

    [Fact]
    public void FileGivesConnectionAttributesAndBase64Password()
    {
      UrlConnInfo info = Read(@"{ ""connect_descriptor"": ""localhost:1521/orclpdb"", ""user"": ""scott"",
        ""password"": { ""type"": ""base64"", ""value"": ""dGlnZXI="" },
        ""MELTALIN"": { ""Statement Cache Size"": ""30"", ""FetchSize"": ""4096"" } }");

      Assert.Equal("localhost:1521/orclpdb", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Equal("scott", info.m_connStrBuilder["USER ID"]);
      Assert.Equal("tiger", info.m_userOpaquePassw.GetString());
      // Statement Cache Size lands in the connection string builder under its upper-case name.
      // FetchSize instead stays a string in m_attributes, also under an upper-case key.
      Assert.Equal("30", info.m_connStrBuilder["STATEMENT CACHE SIZE"].ToString());
      Assert.Equal("4096", info.m_attributes["FETCHSIZE"]);
    }

    [Fact]
    public void ConnectionWithConfigFileUrlOpensOnTheDatabase()
    {
      string password = Environment.GetEnvironmentVariable("ORACLE_STANDIN_PASSWORD") ?? "tiger";
      string user = Environment.GetEnvironmentVariable("ORACLE_STANDIN_USER") ?? "scott";
      string path = Path.Combine(m_dir, "conn.json");
      // The password is written base64-encoded, since a bare string password is refused. The entry
      // sits under "app", which the key option selects.
      File.WriteAllText(path, @"{ ""app"": { ""connect_descriptor"": """ + (Environment.GetEnvironmentVariable("ORACLE_STANDIN_HOST") ?? "localhost") + ":" +
        (Environment.GetEnvironmentVariable("ORACLE_STANDIN_PORT") ?? "5432") + "/" + (Environment.GetEnvironmentVariable("ORACLE_STANDIN_DATABASE") ?? "orcl") +
        @""", ""user"": """ + user + @""", ""password"": { ""type"": ""base64"", ""value"": """ + Convert.ToBase64String(Encoding.UTF8.GetBytes(password)) + @""" } } }");

      using var conn = new OracleConnection("config-file://" + path + "?key=app");
      conn.Open();
      using var cmd = new OracleCommand("select user from dual", conn);

      // Passes only if the session is logged in as the configured user. The user names are
      // compared ignoring case.
      Assert.Equal(user, cmd.ExecuteScalar()?.ToString(), ignoreCase: true);
    }

    [Fact]
    public void ConnectionKeySelectsNestedSection()
    {
      UrlConnInfo info = Read(@"{ ""db1"": { ""connect_descriptor"": ""h1/s1"", ""user"": ""u1"" },
        ""db2"": { ""connect_descriptor"": ""h2/s2"", ""user"": ""u2"" } }", "?key=db2");

      Assert.Equal("h2/s2", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Equal("u2", info.m_connStrBuilder["USER ID"]);
    }

    [Fact]
    public void PlainTextPasswordInFileIsRefused()
    {
      // A password given as a bare string instead of a typed object is refused with an
      // OracleException.
      Assert.Throws<OracleException>(() => Read(@"{ ""connect_descriptor"": ""h/s"", ""user"": ""u"", ""password"": ""tiger"" }"));
    }

    [Fact]
    public void UnknownSettingIsRefused()
    {
      // A setting under MELTALIN that the driver does not know is refused in the same way.
      Assert.Throws<OracleException>(() => Read(@"{ ""connect_descriptor"": ""h/s"", ""MELTALIN"": { ""NoSuchSetting"": ""1"" } }"));
    }
  }
}
