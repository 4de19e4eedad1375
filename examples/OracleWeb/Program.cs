// Start of the Oracle.Web providers (028): does ASP.NET's part. It puts the connection string (from settings pointing
// at the database stand-in) into <connectionStrings>, initializes each provider from a config collection and calls
// it. The schema (028_OracleWeb/sql/ora_aspnet_schema.sql) and sitemap.sql are loaded beforehand with psql.
// The personalization provider is not started: Mono's System.Web has no WebParts personalization base classes.
// Settings: ORACLE_STANDIN_HOST (localhost) ORACLE_STANDIN_PORT (5432) ORACLE_STANDIN_DATABASE (orcl)
//           ORACLE_STANDIN_USER (scott) ORACLE_STANDIN_PASSWORD (tiger)
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Profile;
using Oracle.ManagedDataAccess.Client;
using Oracle.Web.Caching;
using Oracle.Web.Profile;
using Oracle.Web.SiteMap;

static class Program
{
    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    static NameValueCollection ProviderConfig()
    {
        return new NameValueCollection
        {
            { "connectionStringName", "OracleStandIn" },
            { "applicationName", "OracleWebExample" },
            { "commandTimeout", "30" }
        };
    }

    static void Call(string what, Func<object> call)
    {
        try
        {
            Console.WriteLine(what + ": " + call());
        }
        catch (Exception e)
        {
            Console.WriteLine(what + ": the stand-in answered " + e.Message);
        }
    }

    static int Main()
    {
        string connectionString = "Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=" + Setting("ORACLE_STANDIN_HOST", "localhost")
            + ")(PORT=" + Setting("ORACLE_STANDIN_PORT", "5432") + "))(CONNECT_DATA=(SERVICE_NAME="
            + Setting("ORACLE_STANDIN_DATABASE", "orcl") + ")));User Id=" + Setting("ORACLE_STANDIN_USER", "scott")
            + ";Password=" + Setting("ORACLE_STANDIN_PASSWORD", "tiger");
        // Mono's <connectionStrings> collection takes additions at run time.
        ConfigurationManager.ConnectionStrings.Add(new ConnectionStringSettings("OracleStandIn", connectionString));

        // Profile: save a property for a user, read it back, find and count profiles, delete.
        var profiles = new OracleProfileProvider();
        profiles.Initialize("OracleProfileProvider", ProviderConfig());
        var context = new SettingsContext();
        context["UserName"] = "alice";
        context["IsAuthenticated"] = true;
        var properties = new SettingsPropertyCollection();
        properties.Add(new SettingsProperty("Color", typeof(string), profiles, false, "", SettingsSerializeAs.String,
            new SettingsAttributeDictionary(), false, false));
        Call("Profile: save Color of alice", () =>
        {
            var anonymous = new SettingsContext();
            anonymous["UserName"] = null;
            SettingsPropertyValueCollection values = profiles.GetPropertyValues(anonymous, properties);
            values["Color"].PropertyValue = "Blue";
            profiles.SetPropertyValues(context, values);
            return "saved";
        });
        Call("Profile: Color of alice", () => profiles.GetPropertyValues(context, properties)["Color"].PropertyValue);
        int total;
        Call("Profile: profiles matching 'al%'", () => profiles.FindProfilesByUserName(ProfileAuthenticationOption.All, "al%", 0, 10, out total).Count);
        Call("Profile: inactive profiles", () => profiles.GetNumberOfInactiveProfiles(ProfileAuthenticationOption.All, DateTime.Now.AddDays(1)));
        Call("Profile: deleted profiles", () => profiles.DeleteProfiles(new[] { "alice" }));

        // Site map: the tree built from ora_aspnet_sitemap, within a request as ASP.NET would serve it.
        var siteMap = new OracleSiteMapProvider();
        siteMap.Initialize("OracleSiteMapProvider", ProviderConfig());
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
        Call("Site map", () =>
        {
            SiteMapNode root = siteMap.BuildSiteMap();
            string text = root == null ? "(no root)" : root.Title;
            if (root != null)
                foreach (SiteMapNode node in siteMap.GetChildNodes(root))
                    text += " > " + node.Title;
            return text;
        });
        HttpContext.Current = null;
        siteMap.Dispose();

        // Cache dependency: a cached item tied to a query's result set (the stand-in sends no change notifications).
        Call("Cache dependency", () =>
        {
            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();
                var command = new OracleCommand("SELECT title FROM ora_aspnet_sitemap", connection);
                var dependency = new OracleCacheDependency(command);
                command.ExecuteNonQuery();
                HttpRuntime.Cache.Insert("titles", "cached", dependency);
                return dependency.GetUniqueID() + ", item cached = " + (HttpRuntime.Cache["titles"] != null);
            }
        });
        return 0;
    }
}
