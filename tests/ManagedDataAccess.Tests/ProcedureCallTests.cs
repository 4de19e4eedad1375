using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Xunit;

namespace ManagedDataAccess.Tests
{
  // Stored procedure calls (the PL/SQL block "begin name(...); end;" the driver sends for them) with
  // return, output and REF CURSOR values, and the describe information of a query's columns, on the
  // database stand-in (stubs/OracleServer/start.sh must have run).
  public class ProcedureCallTests
  {
    /// <summary>
    /// Returns the environment variable, or the default when it is unset or empty, so a blank
    /// setting never reaches the connection string.
    /// </summary>
    static string Env(string name, string dflt)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? dflt : v;
    }

    static OracleConnection OpenConnection()
    {
      // The Data Source takes the form host:port/database, and each part falls back to its default
      // on its own.
      OracleConnection conn = new OracleConnection("User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" +
        Env("ORACLE_STANDIN_PASSWORD", "tiger") + ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" +
        Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl"));
      conn.Open();
      return conn;
    }

    /// <summary>
    /// For input a the procedure sets ret to 7 and doubled to 2a, and opens rows over 1..a in
    /// ascending order; with a = 3 that gives 7, 6 and rows 1, 2, 3. Because it is "create or
    /// replace", re-running it is harmless.
    /// </summary>
    const string Procedure =
      "create or replace procedure mda_call_test(inout ret integer, a integer, inout doubled integer, inout rows refcursor)" +
      " language plpgsql as $$ begin ret := 7; doubled := a * 2;" +
      " open rows for select g as n from generate_series(1, a) g order by g; end $$";

    [Fact]
    public void StoredProcedureHandsBackReturnOutputAndRefCursorValues()
    {
      using (OracleConnection conn = OpenConnection())
      {
        new OracleCommand(Procedure, conn).ExecuteNonQuery();
        OracleCommand cmd = new OracleCommand("mda_call_test", conn);
        cmd.CommandType = CommandType.StoredProcedure;
        // The parameters are added in the order of the procedure's arguments: ret, a, doubled,
        // rows.
        OracleParameter ret = cmd.Parameters.Add("ret", OracleDbType.Int32, ParameterDirection.ReturnValue);
        cmd.Parameters.Add("a", OracleDbType.Int32).Value = 3;
        OracleParameter doubled = cmd.Parameters.Add("doubled", OracleDbType.Int32, ParameterDirection.Output);
        OracleParameter rows = cmd.Parameters.Add("rows", OracleDbType.RefCursor, ParameterDirection.Output);

        cmd.ExecuteNonQuery();

        // Numeric output comes back as OracleDecimal, which must be cast explicitly before the int
        // comparison.
        Assert.Equal(7, (int)(OracleDecimal)ret.Value);
        Assert.Equal(6, (int)(OracleDecimal)doubled.Value);
        // The REF CURSOR output is an OracleRefCursor, and its rows are read through a reader of
        // their own.
        using (OracleDataReader r = ((OracleRefCursor)rows.Value).GetDataReader())
        {
          int n = 0;
          // Pre-incrementing n checks that the rows arrive as 1, 2, 3 in order; the count
          // afterwards rules out extra rows.
          while (r.Read())
            Assert.Equal(++n, r.GetInt32(0));
          Assert.Equal(3, n);
        }
      }
    }

    [Fact]
    public void OtherPlsqlBlocksGetTheServersError()
    {
      using (OracleConnection conn = OpenConnection())
      {
        new OracleCommand(Procedure, conn).ExecuteNonQuery();
        // The block makes two calls instead of the single-call form, so it is sent as it stands,
        // and the server's error comes back.
        OracleCommand cmd = new OracleCommand("begin mda_call_test(:r, 1, :d, :c); mda_call_test(:r, 2, :d, :c); end;", conn);
        cmd.Parameters.Add("r", OracleDbType.Int32, ParameterDirection.Output);
        cmd.Parameters.Add("d", OracleDbType.Int32, ParameterDirection.Output);
        cmd.Parameters.Add("c", OracleDbType.RefCursor, ParameterDirection.Output);
        Assert.Equal(900, Assert.Throws<OracleException>(() => cmd.ExecuteNonQuery()).Number);
      }
    }

    [Fact]
    public void SchemaTableDescribesTheColumns()
    {
      // An eight-hex-digit random suffix keeps parallel or leftover runs from clashing over the
      // table name.
      string table = "mda_schema_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      using (OracleConnection conn = OpenConnection())
      {
        new OracleCommand("create table " + table + " (id integer not null, name varchar(30), born date)", conn).ExecuteNonQuery();
        try
        {
          // SchemaOnly asks only for the column descriptions, not for rows.
          using (OracleDataReader r = new OracleCommand("select * from " + table, conn).ExecuteReader(CommandBehavior.SchemaOnly))
          {
            DataTable schema = r.GetSchemaTable();
            // The columns were created in lower case but are described in upper case, in table
            // order.
            Assert.Equal(new[] { "ID", "NAME", "BORN" }, new[] { schema.Rows[0]["ColumnName"], schema.Rows[1]["ColumnName"], schema.Rows[2]["ColumnName"] });
            Assert.Equal(1, schema.Rows[1]["ColumnOrdinal"]);
            // An integer column is reported as Decimal, not as an integer type.
            Assert.Equal((int)OracleDbType.Decimal, schema.Rows[0]["ProviderType"]);
            Assert.Equal((int)OracleDbType.Varchar2, schema.Rows[1]["ProviderType"]);
            Assert.Equal((int)OracleDbType.Date, schema.Rows[2]["ProviderType"]);
            Assert.Equal(30, schema.Rows[1]["ColumnSize"]);
            // The not null constraint on id is what makes AllowDBNull false; name has none.
            Assert.False((bool)schema.Rows[0]["AllowDBNull"]);
            Assert.True((bool)schema.Rows[1]["AllowDBNull"]);
          }
        }
        finally
        {
          // The drop sits in finally so the table goes away even when an assertion fails.
          new OracleCommand("drop table " + table, conn).ExecuteNonQuery();
        }
      }
    }
  }
}
