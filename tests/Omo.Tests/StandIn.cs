using System;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Xunit;

// The tests share the database stand-in and its version setting, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Omo.Tests
{
    /// <summary>Opens OMO Connections on the database stand-in (stubs/OracleServer, ORACLE_STANDIN_* settings).</summary>
    static class StandIn
    {
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }

        internal static Connection Open()
        {
            return Open("");
        }

        static Connection Open(string extra)
        {
            return new Connection(OpenDriver(extra));
        }

        /// <summary>Opens a driver connection on the stand-in, as the one an OMO Connection is built on.</summary>
        internal static OracleConnection OpenDriver(string extra)
        {
            OracleConnection driverConn = new OracleConnection(
                "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
                ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl") + extra);
            driverConn.Open();
            return driverConn;
        }

        /// <summary>Opens a Connection while the stand-in reports the given server version.</summary>
        internal static Connection OpenAsVersion(string serverVersion)
        {
            string old = Environment.GetEnvironmentVariable("ORACLE_STANDIN_SERVER_VERSION");
            Environment.SetEnvironmentVariable("ORACLE_STANDIN_SERVER_VERSION", serverVersion);
            try
            {
                // A pooled session keeps the version it was opened with.
                return Open(";Pooling=false");
            }
            finally
            {
                Environment.SetEnvironmentVariable("ORACLE_STANDIN_SERVER_VERSION", old);
            }
        }
    }
}
