// Stand-in for the host's database access (EMC data, SimphonyUtilities): database settings by alias
// and a SQL Server connection through System.Data.SqlClient. The server is named by an environment
// variable (default this machine); no SQL Server is installed here, so commands fail when they run.
using System;
using System.Data;
using System.Data.SqlClient;

namespace SimphonyUtilities.Settings
{
    public class DatabaseSettings
    {
        public enum DatabaseAlias
        {
            postalinterface
        }

        public string ConnectionString { get; private set; }

        /// <summary>SIMPHONY_DB_&lt;ALIAS&gt; holds the connection string, else SQL Server on this machine.</summary>
        public static DatabaseSettings GetDbSettings(DatabaseAlias alias)
        {
            var connectionString = Environment.GetEnvironmentVariable("SIMPHONY_DB_" + alias.ToString().ToUpperInvariant())
                ?? "Data Source=localhost;Initial Catalog=" + alias + ";Integrated Security=false;User ID=sa;Connect Timeout=3";
            return new DatabaseSettings { ConnectionString = connectionString };
        }
    }
}

namespace SimphonyUtilities
{
    public static class StringExtensions
    {
        public static bool TryParseToEnum<T>(this string value, out T result, bool ignoreCase) where T : struct
        {
            return Enum.TryParse(value, ignoreCase, out result) && Enum.IsDefined(typeof(T), result);
        }
    }
}

namespace EMC.Data.Sql
{
    /// <summary>A connection to the database the settings name; it is opened when first used.</summary>
    public class DatabaseConnection
    {
        private readonly SqlConnection m_connection;

        public DatabaseConnection(SimphonyUtilities.Settings.DatabaseSettings settings)
        {
            m_connection = new SqlConnection(settings.ConnectionString);
        }

        public IDbConnection Connection
        {
            get
            {
                if (m_connection.State != ConnectionState.Open)
                    m_connection.Open();
                return m_connection;
            }
        }

        public IDbCommand CreateCommand()
        {
            return m_connection.CreateCommand();
        }

        public void Close()
        {
            m_connection.Close();
        }
    }
}
