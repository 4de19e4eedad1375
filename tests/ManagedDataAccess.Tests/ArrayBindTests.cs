/*
 * Checks that one INSERT with array-bound parameters runs once per array element, in a scratch
 * table created before and dropped after the test.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace ManagedDataAccess.Tests
{
  // Array binding of the managed driver on the database stand-in (stubs/OracleServer/start.sh must have run).
  public class ArrayBindTests
  {
    /// <summary>
    /// Falls back to the default when the environment variable is unset or empty.
    /// </summary>
    static string Env(string name, string dflt)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? dflt : v;
    }

    [Fact]
    public void ArrayBoundInsertRunsOncePerElement()
    {
      // Eight hex digits of a new GUID give each run its own table name, so parallel or leftover
      // runs don't collide.
      string table = "mda_arr_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      string cs = "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password='" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
        "';Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" +
        Env("ORACLE_STANDIN_DATABASE", "orcl");
      using (OracleConnection conn = new OracleConnection(cs))
      {
        conn.Open();
        new OracleCommand("create table " + table + " (id integer, name varchar2(20))", conn).ExecuteNonQuery();
        try
        {
          OracleCommand insert = new OracleCommand("insert into " + table + " (id, name) values (:id, :name)", conn);
          // ArrayBindCount 3 matches the length of both arrays. ExecuteNonQuery returns the rows
          // affected over all three executions, and the ids sum to 1 + 2 + 3 = 6.
          insert.ArrayBindCount = 3;
          insert.Parameters.Add("id", OracleDbType.Int32).Value = new int[] { 1, 2, 3 };
          insert.Parameters.Add("name", OracleDbType.Varchar2).Value = new string[] { "a", "b", "c" };
          Assert.Equal(3, insert.ExecuteNonQuery());
          Assert.Equal(6L, Convert.ToInt64(new OracleCommand("select sum(id) from " + table, conn).ExecuteScalar()));
        }
        finally
        {
          // Runs even when an assertion fails, so the scratch table does not outlive the test.
          new OracleCommand("drop table " + table, conn).ExecuteNonQuery();
        }
      }
    }
  }
}
