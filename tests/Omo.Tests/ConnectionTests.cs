/*
 * Tests OMO's Connection on a database reached through StandIn. The tests check that opening
 * reports the server version string and maps it to a DatabaseVersion, and that compile flags
 * follow that version. They also check that queue table dates are read from dictionary views and
 * that server errors come back as OmoException. UtilsTests checks the quoting, literal escaping
 * and owner/name splitting helpers with no connection at all. Each Connection is closed in a
 * finally block.
 */
using System;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Xunit;

namespace Omo.Tests
{
    public class ConnectionTests
    {
        [Theory]
        [InlineData("9.2.0.1.0", DatabaseVersion.Ora9iR2)]
        [InlineData("10.1.0.2.0", DatabaseVersion.Ora10g)]
        [InlineData("10.2.0.4.0", DatabaseVersion.Ora10gR2)]
        [InlineData("19.3.0.0.0", DatabaseVersion.Ora11g)]
        public void OpenDetectsTheServerVersion(string serverVersion, DatabaseVersion expected)
        {
            // ServerVersion must echo the given string, and DBVersion must be the mapped enum. The
            // last case expects 19.3 to map to Ora11g.
            Connection conn = StandIn.OpenAsVersion(serverVersion);
            try
            {
                Assert.Equal(serverVersion, conn.ServerVersion);
                Assert.Equal(expected, conn.DBVersion);
            }
            finally
            {
                conn.Close();
            }
        }

        [Fact]
        public void DebugCompileOn11gR2AsksForOptimizeLevelOne()
        {
            // From 11.1.0.7 debugging is asked for through the optimization level.
            Connection conn = StandIn.OpenAsVersion("11.2.0.4.0");
            try
            {
                PLSQLCompilerFlags flags = new PLSQLCompilerFlags();
                flags.Debug = true;
                // Only the optimize-level clause is checked, not the rest of the parameter clause.
                Assert.Contains("PLSQL_OPTIMIZE_LEVEL = 1", flags.GetParameterClause(conn));
            }
            finally
            {
                conn.Close();
            }
        }

        [Fact]
        public void QueueTablesCarryTheirCreateAndModifyDates()
        {
            // Session-private views stand for the dictionary views the queue table query reads.
            OracleConnection driverConn = StandIn.OpenDriver(";Pooling=false");
            // Temporary views belong to the session that creates them, which is why this
            // connection was opened with pooling off. The casts give the text and numeric columns,
            // plus the two timestamps read back below.
            using (OracleCommand cmd = new OracleCommand("CREATE TEMP VIEW ALL_QUEUE_TABLES AS SELECT 'SCOTT'::text OWNER, 'QT1'::text QUEUE_TABLE, 'RAW'::text TYPE, NULL::text OBJECT_TYPE, "
                + "'ENQUEUE_TIME'::text SORT_ORDER, 'SINGLE'::text RECIPIENTS, 'NONE'::text MESSAGE_GROUPING, '10.0.0'::text COMPATIBLE, NULL::numeric PRIMARY_INSTANCE, "
                + "NULL::numeric SECONDARY_INSTANCE, NULL::text USER_COMMENT, 'NO'::text SECURE; "
                + "CREATE TEMP VIEW ALL_OBJECTS AS SELECT 'SCOTT'::text OWNER, 'QT1'::text OBJECT_NAME, 'TABLE'::text OBJECT_TYPE, "
                + "TIMESTAMP '2024-01-02 03:04:05' CREATED, TIMESTAMP '2024-02-03 04:05:06' LAST_DDL_TIME", driverConn))
                cmd.ExecuteNonQuery();
            // OMO's Connection wraps the already-open driver connection, so its queries run in the
            // session that holds the temporary views.
            Connection conn = new Connection(driverConn);
            try
            {
                // Index 0 is QT1, the only row. CreateDateTime must come from CREATED and
                // ModifyDateTime from LAST_DDL_TIME of the matching ALL_OBJECTS row.
                QueueTable qt = conn.GetQueueTables(true, false)[0];
                Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), qt.CreateDateTime);
                Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), qt.ModifyDateTime);
            }
            finally
            {
                conn.Close();
            }
        }

        [Fact]
        public void MetadataLoadingSendsItsQueryToTheServer()
        {
            // GetTables sends the Oracle dictionary query; the stand-in has no ALL_* views and
            // answers with its error, which OMO hands on as an OmoException.
            Connection conn = StandIn.Open();
            try
            {
                // Only the ORA- prefix is checked, so any server error text passes.
                OmoException ex = Assert.Throws<OmoException>(() => conn.GetTables(true, false));
                Assert.Contains("ORA-", ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }
    }

    public class UtilsTests
    {
        [Fact]
        public void AddQuotesAndEscape()
        {
            // AddQuotes wraps the name in double quotes, and the escape helper doubles each single
            // quote, which is the SQL rule for a quote inside a string literal.
            Assert.Equal("\"EMP\"", Utils.AddQuotes("EMP"));
            Assert.Equal("O''Brien''s", Utils.EscapeSpecialStringLiteralCharacters("O'Brien's"));
        }

        [Theory]
        [InlineData("\"hr\".\"emp\"", "\"hr\"", "\"emp\"")]
        [InlineData("\"a.b\"", "", "\"a.b\"")]
        [InlineData("HR.EMP", "HR", "EMP")]
        [InlineData("EMP", "", "EMP")]
        [InlineData("E", "", "E")]
        public void ExtractOwnerAndName(string combined, string schema, string name)
        {
            // Quoted owner and name keep their quotes. A dot inside one quoted identifier is not a
            // separator, so the owner is empty. A plain dotted name splits at the dot. A name with
            // no dot gives an empty owner, down to a single character.
            string s, n;
            Utils.ExtractOwnerAndName(combined, out s, out n);
            Assert.Equal(schema, s);
            Assert.Equal(name, n);
        }
    }
}
