/*
 * Checks that an ASP.NET cache item inserted with an OracleCacheDependency built on a command is
 * removed once the wrapped OracleDependency raises its change event. The test reaches the
 * dependency and its event delegate through reflection on non-public fields, then invokes the
 * delegate itself.
 */
using System;
using System.Reflection;
using System.Web;
using Oracle.ManagedDataAccess.Client;
using Oracle.Web.Caching;
using Xunit;

namespace OracleWeb.Tests
{
    [Collection("StandIn")]
    public class CacheDependencyTests
    {
        // The stand-in sends no change notifications, so the OnChange the OracleDependency would raise when the
        // command's result changes is raised here through the dependency's own event: the cached item must go.
        [Fact]
        public void A_change_notification_of_the_command_evicts_the_cached_item()
        {
            using (var connection = new OracleConnection(StandIn.ConnectionString))
            {
                connection.Open();
                var command = new OracleCommand("SELECT title FROM ora_aspnet_sitemap", connection);
                var dependency = new OracleCacheDependency(command);
                command.ExecuteNonQuery();
                HttpRuntime.Cache.Insert("titles", "cached", dependency);
                Assert.NotNull(HttpRuntime.Cache["titles"]);

                var oracleDependency = (OracleDependency)typeof(OracleCacheDependency)
                    .GetField("m_dep", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dependency);
                // The cache dependency's unique ID is the OracleDependency's Id with its dashes
                // removed.
                Assert.Equal(oracleDependency.Id.Replace("-", ""), dependency.GetUniqueID());
                var onChange = (OnChangeEventHandler)typeof(OracleDependency)
                    .GetField("OnChange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oracleDependency);
                // The true argument lets Activator use a non-public constructor. The args are
                // created empty.
                var args = (OracleNotificationEventArgs)Activator.CreateInstance(typeof(OracleNotificationEventArgs), true);
                onChange(oracleDependency, args);

                Assert.Null(HttpRuntime.Cache["titles"]);
            }
        }
    }
}
