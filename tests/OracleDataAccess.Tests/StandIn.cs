/*
 * Builds the connection string used by every test in this project from environment variables, each
 * falling back to a default when unset. Data Source takes the host:port/database form.
 */
using System;

namespace OracleDataAccess.Tests
{
    /// <summary>Connection strings for the database stand-in (stubs/OracleServer/start.sh).</summary>
    static class StandIn
    {
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            // An empty variable counts the same as an unset one and gets the default.
            return String.IsNullOrEmpty(v) ? def : v;
        }

        internal static string DataSource =>
            Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");

        internal static string ConnectionString(string password = null) =>
            "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + (password ?? Env("ORACLE_STANDIN_PASSWORD", "tiger")) +
            ";Data Source=" + DataSource;
    }
}
