using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using Npgsql;
using Oracle.Web.Profile;
using Oracle.Web.SiteMap;
using Xunit;

namespace OracleWeb.Tests
{
    // The database stand-in (stubs/OracleServer/start.sh) with the ora_aspnet schema loaded; the providers find it
    // through <connectionStrings> as ASP.NET would give it to them.
    // Settings as in start.sh (ORACLE_STANDIN_*), defaults pointing at localhost.
    [CollectionDefinition("StandIn")]
    public sealed class StandInCollection : ICollectionFixture<StandIn>
    {
    }

    public sealed class StandIn
    {
        public const string Application = "OracleWebTests";

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static readonly string Host = Setting("ORACLE_STANDIN_HOST", "localhost");
        static readonly string Port = Setting("ORACLE_STANDIN_PORT", "5432");
        static readonly string Database = Setting("ORACLE_STANDIN_DATABASE", "orcl");
        static readonly string User = Setting("ORACLE_STANDIN_USER", "scott");
        static readonly string Password = Setting("ORACLE_STANDIN_PASSWORD", "tiger");

        public static readonly string ConnectionString = "Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=" + Host
            + ")(PORT=" + Port + "))(CONNECT_DATA=(SERVICE_NAME=" + Database + ")));User Id=" + User + ";Password=" + Password;

        public StandIn()
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ora_aspnet_schema.sql"));
            Run(schema);

            // ASP.NET's part: the connection string as <connectionStrings> gives it (Mono's collection takes additions).
            if (ConfigurationManager.ConnectionStrings["OracleStandIn"] == null)
                ConfigurationManager.ConnectionStrings.Add(new ConnectionStringSettings("OracleStandIn", ConnectionString));

            // Initialized here, before any test brings up ASP.NET's runtime: on Mono that switches the configuration
            // system to the web one, which has no <connectionStrings> of this process.
            Profiles = new OracleProfileProvider();
            Profiles.Initialize("OracleProfileProvider", ProviderConfig());
            SiteMap = new OracleSiteMapProvider();
            SiteMap.Initialize("OracleSiteMapProvider", ProviderConfig());
        }

        public OracleProfileProvider Profiles { get; private set; }

        public OracleSiteMapProvider SiteMap { get; private set; }

        public static void Run(string sql)
        {
            var csb = new NpgsqlConnectionStringBuilder
            {
                Host = Host, Port = int.Parse(Port), Database = Database, Username = User, Password = Password
            };
            using (var connection = new NpgsqlConnection(csb.ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }

        public static NameValueCollection ProviderConfig()
        {
            return new NameValueCollection
            {
                { "connectionStringName", "OracleStandIn" },
                { "applicationName", Application }
            };
        }
    }
}
