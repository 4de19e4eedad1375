/*
 * Turns ActivityOptions into an Oracle connect descriptor once, at construction, and hands out
 * connections that are already open with the session time zone set to UTC. The options object is
 * kept, so ShowAllAccessibleTables reads its live value. ConnectionString is a snapshot that later
 * changes to the options do not touch.
 */
using System;
using System.Text;
using Evmeto.IntegrationPack.Oracle.Data;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    /// <summary>
    /// Manages building Oracle connections.
    /// </summary>
    public class ConnectionFactory : IConnectionFactory
    {
        private readonly ActivityOptions _options;

        public ConnectionFactory(ActivityOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
            ConnectionString = BuildConnectionString();
        }

        /// <summary>
        /// Settable, so a caller can replace the built string; CreateConnection uses whatever value
        /// is here at the time of the call.
        /// </summary>
        public string ConnectionString { get; set; }

        public bool ShowAllAccessibleTables => _options.ShowAllAccessibleTables;

        /// <summary>
        /// Creates an Oracle connection and opens it.
        /// </summary>
        /// <returns>An open connection to the Oracle database.</returns>
        public OracleConnection CreateConnection()
        {
            var connection = new OracleConnection(ConnectionString);
            // The caller owns the returned open connection and must dispose it.
            connection.Open();

            // Set the connection's time zone to UTC, since we want to write timestamps in UTC
            var session = connection.GetSessionInfo();
            session.TimeZone = "UTC";
            // Changing TimeZone on the fetched session object reaches the server session only once
            // it is passed back here.
            connection.SetSessionInfo(session);

            return connection;
        }

        private string BuildConnectionString()
        {
            // Options are appended as they stand, with only the password wrapped in double quotes.
            // For example, ServerName db1, Port 1521 and DatabaseName ORCL give a descriptor
            // containing (HOST=db1)(PORT=1521) and (SERVICE_NAME=ORCL), followed by User ID,
            // Password and Connect Timeout.
            string connectionString = new StringBuilder("Data Source=(DESCRIPTION=(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=")
                .Append(_options.ServerName)
                .Append(")(PORT=")
                .Append(_options.Port)
                .Append(")))(CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME=")
                .Append(_options.DatabaseName)
                .Append(")));User ID=")
                .Append(_options.UserName)
                .Append(";Password=\"")
                .Append(_options.Password)
                .Append("\";Connect Timeout=")
                .Append(_options.ConnectTimeout)
                .ToString();

            return connectionString;
        }
    }
}
