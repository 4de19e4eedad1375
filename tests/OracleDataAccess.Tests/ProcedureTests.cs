/*
 * Runs a plpgsql procedure through a StoredProcedure command to check how return, output and
 * input-output parameters are filled. It also reads columns declared VARCHAR2 and NVARCHAR2 back
 * as strings. Each test creates its object on an open connection and drops it in finally.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using Xunit;

namespace OracleDataAccess.Tests
{
    /// <summary>A stored procedure's out values, and columns of orafce's VARCHAR2/NVARCHAR2 types.</summary>
    public class ProcedureTests
    {
        [Fact]
        public void StoredProcedureHandsBackReturnOutAndInputOutputValues()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                // Every out value is an INOUT argument of the procedure. ret comes first in its
                // signature, even though its parameter is added last.
                ItemsTable.Run(con, "CREATE OR REPLACE PROCEDURE odp14_call(INOUT ret integer, a integer, INOUT doubled integer, INOUT note text)" +
                                    " LANGUAGE plpgsql AS $$ BEGIN ret := 7; doubled := a * 2; note := note || '!'; END $$");
                try
                {
                    OracleCommand cmd = new OracleCommand("odp14_call", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Parameters are added in the order a, doubled, note, ret, which differs from
                    // the argument order ret, a, doubled, note. The asserts expect each value to
                    // land on the right argument anyway, with ret read as the ReturnValue.
                    cmd.Parameters.Add("a", OracleDbType.Int32).Value = 21;
                    OracleParameter doubled = cmd.Parameters.Add("doubled", OracleDbType.Int32, ParameterDirection.Output);
                    // Size 10 and value "hi". The procedure appends '!', so the returned "hi!"
                    // still fits in the size.
                    OracleParameter note = cmd.Parameters.Add("note", OracleDbType.Varchar2, 10, "hi", ParameterDirection.InputOutput);
                    OracleParameter ret = cmd.Parameters.Add("ret", OracleDbType.Int32, ParameterDirection.ReturnValue);
                    cmd.ExecuteNonQuery();
                    Assert.Equal(7, ret.Value);
                    Assert.Equal(42, doubled.Value);
                    Assert.Equal("hi!", note.Value.ToString());
                }
                finally
                {
                    ItemsTable.Run(con, "DROP PROCEDURE odp14_call");
                }
            }
        }

        [Fact]
        public void Varchar2ColumnsReadAsStrings()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                ItemsTable.Run(con, "CREATE TABLE odp14_v2 (note VARCHAR2(20), nnote NVARCHAR2(20))");
                try
                {
                    ItemsTable.Run(con, "INSERT INTO odp14_v2 VALUES ('one', 'eins')");
                    using (OracleDataReader rdr = new OracleCommand("SELECT note, nnote FROM odp14_v2", con).ExecuteReader())
                    {
                        Assert.True(rdr.Read());
                        // GetFieldType reports string for the VARCHAR2 column, and GetValue on the
                        // NVARCHAR2 column gives back a string as well.
                        Assert.Equal(typeof(string), rdr.GetFieldType(0));
                        Assert.Equal("one", rdr.GetString(0));
                        Assert.Equal("eins", rdr.GetValue(1));
                    }
                }
                finally
                {
                    ItemsTable.Run(con, "DROP TABLE odp14_v2");
                }
            }
        }
    }
}
