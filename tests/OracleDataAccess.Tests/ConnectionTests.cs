/*
 * Opens connections to the database named by StandIn.ConnectionString. It checks connection state,
 * the reported server version, the error for a bad password, and that the password is dropped from
 * ConnectionString once the connection is open.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using Xunit;

namespace OracleDataAccess.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void OpenAndClose()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                Assert.Equal(ConnectionState.Open, con.State);
                Assert.Equal(Environment.GetEnvironmentVariable("ORACLE_STANDIN_SERVER_VERSION") ?? "19.0.0.0.0", con.ServerVersion);
                con.Close();
                Assert.Equal(ConnectionState.Closed, con.State);
                // ServerVersion can only be read while the connection is open; after Close it
                // throws.
                Assert.Throws<InvalidOperationException>(() => con.ServerVersion);
                // the pooled session comes back on the next open
                con.Open();
                Assert.Equal(ConnectionState.Open, con.State);
            }
        }

        [Fact]
        public void WrongPasswordGivesServersMessage()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString("wrong-password")))
            {
                // A failed open must surface the server's own message text inside an
                // OracleException and leave the connection Closed, not half open.
                OracleException e = Assert.Throws<OracleException>(() => con.Open());
                Assert.Equal(1017, e.Number);
                Assert.Contains("password authentication failed", e.Message);
                Assert.Equal(ConnectionState.Closed, con.State);
            }
        }

        [Fact]
        public void PasswordIsDroppedFromConnectionStringAfterOpen()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                // Once open, the string keeps the user id but no longer carries a password entry
                // in any letter case.
                Assert.DoesNotContain("Password", con.ConnectionString, StringComparison.OrdinalIgnoreCase);
                Assert.Contains("user id", con.ConnectionString, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
