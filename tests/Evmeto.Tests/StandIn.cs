using System;
using Evmeto.IntegrationPack.Oracle.Data;
using Npgsql;

namespace Evmeto.Tests
{
    // The database stand-in (stubs/OracleServer/start.sh) with one table and one view for the activities to design
    // against. Settings as in start.sh (ORACLE_STANDIN_*), defaults pointing at localhost.
    public sealed class StandIn
    {
        public const string Table = "evmeto_items";
        public const string View = "evmeto_items_view";
        public const string Dates = "evmeto_dates";

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public StandIn()
        {
            // An activity shows its design errors in a message box; with no display that fails at once instead of
            // waiting for a click (e.g. under xvfb-run).
            Environment.SetEnvironmentVariable("DISPLAY", null);
            var csb = new NpgsqlConnectionStringBuilder
            {
                Host = Options().ServerName, Port = Options().Port, Database = Options().DatabaseName,
                Username = Options().UserName, Password = Options().Password
            };
            using (var connection = new NpgsqlConnection(csb.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText =
                        "CREATE TABLE IF NOT EXISTS " + Table + " (id integer PRIMARY KEY, name varchar(50) NOT NULL, note varchar(100));" +
                        "CREATE OR REPLACE VIEW " + View + " AS SELECT id, name FROM " + Table + ";" +
                        "CREATE TABLE IF NOT EXISTS " + Dates + " (\"AT\" timestamp); DELETE FROM " + Dates + ";" +
                        "INSERT INTO " + Dates + " VALUES ('2024-03-05 10:30:00');";
                    command.ExecuteNonQuery();
                }
            }
        }

        public static ActivityOptions Options()
        {
            return new ActivityOptions
            {
                ServerName = Setting("ORACLE_STANDIN_HOST", "localhost"),
                Port = int.Parse(Setting("ORACLE_STANDIN_PORT", "5432")),
                DatabaseName = Setting("ORACLE_STANDIN_DATABASE", "orcl"),
                UserName = Setting("ORACLE_STANDIN_USER", "scott"),
                Password = Setting("ORACLE_STANDIN_PASSWORD", "tiger")
            };
        }
    }
}
