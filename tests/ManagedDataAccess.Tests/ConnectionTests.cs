/*
 * Runs the managed Oracle driver against a live server found through environment settings. The
 * tests cover connect strings, login failure, bind order, error numbers, commit and rollback, a
 * transaction-priority rule and tracing spans. Connection settings are read once into static
 * fields, and every test opens its own connection, so no session state passes between tests. Work
 * that changes shared things (a table, an environment variable, the command activity source) is
 * undone in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace ManagedDataAccess.Tests
{
  // Jobs of the managed driver on the database stand-in (stubs/OracleServer/start.sh must have run):
  // open/close, queries with binds, DML in a transaction.
  public class ConnectionTests
  {
    /// <summary>
    /// Returns the fallback when the variable is unset or empty, so an empty setting cannot blank
    /// out a host or a password.
    /// </summary>
    static string Env(string name, string dflt)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? dflt : v;
    }

    /// <summary>
    /// Static readonly fields are set once, when the class is first used. Changing the variables
    /// after that has no effect on them.
    /// </summary>
    static readonly string Host = Env("ORACLE_STANDIN_HOST", "localhost");
    static readonly string Port = Env("ORACLE_STANDIN_PORT", "5432");
    static readonly string Db = Env("ORACLE_STANDIN_DATABASE", "orcl");
    static readonly string User = Env("ORACLE_STANDIN_USER", "scott");
    static readonly string Password = Env("ORACLE_STANDIN_PASSWORD", "tiger");

    static string ConnStr(string password)
    {
      // Easy-connect form host:port/service. The password is wrapped in single quotes so that
      // characters such as ; inside it are not read as the end of the value.
      return "User Id=" + User + ";Password='" + password + "';Data Source=" + Host + ":" + Port + "/" + Db;
    }

    static OracleConnection OpenConnection()
    {
      // The caller owns the open connection and must close or dispose it.
      OracleConnection conn = new OracleConnection(ConnStr(Password));
      conn.Open();
      return conn;
    }

    [Fact]
    public void OpenAndCloseChangeState()
    {
      OracleConnection conn = OpenConnection();
      Assert.Equal(ConnectionState.Open, conn.State);
      conn.Close();
      Assert.Equal(ConnectionState.Closed, conn.State);
    }

    [Fact]
    public void WrongPasswordGivesOra01017()
    {
      // Appending one character gives a password that cannot match. The expected 1017 is Oracle's
      // invalid username/password error, and after the failed Open the state must still be Closed.
      OracleConnection conn = new OracleConnection(ConnStr(Password + "x"));
      OracleException e = Assert.Throws<OracleException>(() => conn.Open());
      Assert.Equal(1017, e.Number);
      Assert.Equal(ConnectionState.Closed, conn.State);
    }

    [Fact]
    public void ConnectDescriptorDataSourceOpens()
    {
      // The same server is given as a full DESCRIPTION with a TCP address and SERVICE_NAME, and
      // the password is left unquoted. This checks that the driver parses descriptor syntax as
      // well as host:port/service.
      string cs = "User Id=" + User + ";Password=" + Password + ";Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=tcp)(HOST=" +
        Host + ")(PORT=" + Port + "))(CONNECT_DATA=(SERVICE_NAME=" + Db + ")))";
      using (OracleConnection conn = new OracleConnection(cs))
      {
        conn.Open();
        Assert.Equal(ConnectionState.Open, conn.State);
      }
    }

    [Fact]
    public void BindsGoByPositionUnlessBindByName()
    {
      using (OracleConnection conn = OpenConnection())
      using (OracleCommand cmd = new OracleCommand("select :b as b, :a as a from dual", conn))
      {
        // Parameters are added in the order a then b, while the SQL uses :b first. Binding by
        // position gives :b the first value, so column B reads 1. With BindByName set, B reads 2
        // and A reads 1.
        cmd.Parameters.Add("a", OracleDbType.Int32).Value = 1;
        cmd.Parameters.Add("b", OracleDbType.Int32).Value = 2;
        using (OracleDataReader r = cmd.ExecuteReader())
        {
          Assert.True(r.Read());
          Assert.Equal(1, r.GetInt32(r.GetOrdinal("B")));
          // A select from dual yields exactly one row.
          Assert.False(r.Read());
        }
        cmd.BindByName = true;
        using (OracleDataReader r = cmd.ExecuteReader())
        {
          Assert.True(r.Read());
          Assert.Equal(2, r.GetInt32(r.GetOrdinal("B")));
          Assert.Equal(1, r.GetInt32(r.GetOrdinal("A")));
        }
      }
    }

    [Fact]
    public void MissingBindAndBadSqlGiveOracleExceptions()
    {
      using (OracleConnection conn = OpenConnection())
      {
        OracleCommand cmd = new OracleCommand("select :a, :b from dual", conn);
        // Only :a is bound, so ORA-01008 (not all variables bound) is expected. The 942 below is
        // ORA-00942, table or view does not exist.
        cmd.Parameters.Add("a", 1);
        Assert.Equal(1008, Assert.Throws<OracleException>(() => cmd.ExecuteScalar()).Number);

        cmd = new OracleCommand("select * from no_such_table_mda", conn);
        Assert.Equal(942, Assert.Throws<OracleException>(() => cmd.ExecuteReader()).Number);
      }
    }

    [Fact]
    public void DmlInTransactionCommitsAndRollsBack()
    {
      // An eight-character slice of a GUID in N format gives each run its own table name, so runs
      // do not collide on leftover tables.
      string table = "mda_txn_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      using (OracleConnection conn = OpenConnection())
      {
        // The table is created before any transaction begins. The finally block drops it even when
        // an assert fails.
        new OracleCommand("create table " + table + " (id integer, name varchar2(20))", conn).ExecuteNonQuery();
        try
        {
          OracleCommand insert = new OracleCommand("insert into " + table + " (id, name) values (:id, :name)", conn);
          // Parameters are declared once, and their Values are reset before each run, so one
          // command serves all three inserts.
          insert.Parameters.Add("id", OracleDbType.Int32);
          insert.Parameters.Add("name", OracleDbType.Varchar2);
          OracleCommand count = new OracleCommand("select count(*) from " + table, conn);

          OracleTransaction txn = conn.BeginTransaction();
          insert.Parameters[0].Value = 1;
          insert.Parameters[1].Value = "one";
          // ExecuteNonQuery returns the affected row count: 1 for one inserted row.
          Assert.Equal(1, insert.ExecuteNonQuery());
          txn.Rollback();
          // Convert.ToInt64 accepts whatever numeric type count(*) comes back as, so the compare
          // with 0L does not depend on the provider's type.
          Assert.Equal(0L, Convert.ToInt64(count.ExecuteScalar()));

          txn = conn.BeginTransaction();
          insert.Parameters[0].Value = 2;
          insert.Parameters[1].Value = "two";
          insert.ExecuteNonQuery();
          txn.Commit();
          // A transaction that has already been committed cannot be committed again.
          Assert.Throws<InvalidOperationException>(() => txn.Commit());

          // Work left in an open transaction is rolled back when the connection closes.
          conn.BeginTransaction();
          insert.Parameters[0].Value = 3;
          insert.ExecuteNonQuery();
          // Closing leaves the third insert uncommitted. After reopening, only the row with id 2
          // and name two remains: row 1 was rolled back and row 3 was lost at close.
          conn.Close();
          conn.Open();
          OracleCommand names = new OracleCommand("select name from " + table + " order by id", conn);
          using (OracleDataReader r = names.ExecuteReader())
          {
            Assert.True(r.Read());
            Assert.Equal("two", r.GetString(0));
            Assert.False(r.Read());
          }
        }
        finally
        {
          new OracleCommand("drop table " + table, conn).ExecuteNonQuery();
        }
      }
    }

    [Fact]
    public void TransactionPrioritySetInTransactionIsRefusedAndLeftUnchanged()
    {
      // A server that supports transaction priorities (23 on).
      string version = Environment.GetEnvironmentVariable("ORACLE_SERVER_VERSION");
      // The previous value is restored in finally. If the variable was unset before, null removes
      // it again.
      Environment.SetEnvironmentVariable("ORACLE_SERVER_VERSION", "23.0.0.0.0");
      try
      {
        // With pooling off, this session is neither taken from nor returned to the pool the other
        // tests use, so the priority set on it does not carry over.
        using (OracleConnection conn = new OracleConnection(ConnStr(Password) + ";Pooling=false"))
        {
          conn.Open();
          // This first setting is made before BeginTransaction, so it is accepted. The second
          // attempt, made inside the transaction, must throw and leave the value at Medium.
          conn.m_delegate.TransactionPriority = OracleTransactionPriority.Medium;
          OracleTransaction txn = conn.BeginTransaction();
          Assert.Throws<InvalidOperationException>(() => conn.m_delegate.TransactionPriority = OracleTransactionPriority.Low);
          Assert.Equal(OracleTransactionPriority.Medium, conn.m_delegate.TransactionPriority);
          txn.Rollback();
        }
      }
      finally
      {
        Environment.SetEnvironmentVariable("ORACLE_SERVER_VERSION", version);
      }
    }

    [Fact]
    public void CommandRunProducesSpanWhenTracingIsSet()
    {
      var spans = new List<Activity>();
      // The listener takes only spans from the driver's source name and samples all of them. Each
      // span is added to the list when it stops, under a lock.
      using (var listener = new ActivityListener
      {
        ShouldListenTo = s => s.Name == "Oracle.ManagedDataAccess.Core",
        Sample = (ref ActivityCreationOptions<ActivityContext> o) => ActivitySamplingResult.AllDataAndRecorded,
        ActivityStopped = a => { lock (spans) spans.Add(a); }
      })
      {
        // Registers the listener for the whole process. Disposing it when the using block ends
        // removes it again.
        ActivitySource.AddActivityListener(listener);
        // SetDbStatementForText puts the SQL text in the db.statement tag, which the checks below
        // use to find spans. The static is set back to null in finally because every command in
        // the process reads it.
        OracleCommand.OracleActivitySource = new OracleActivitySource { SetDbStatementForText = true };
        try
        {
          using (OracleConnection conn = OpenConnection())
          {
            new OracleCommand("select 1 from dual", conn).ExecuteScalar();
            Assert.Throws<OracleException>(() => new OracleCommand("select * from no_such_table_mda", conn).ExecuteScalar());
          }
        }
        finally
        {
          OracleCommand.OracleActivitySource = null;
        }
      }
      lock (spans)
      {
        // Spans are found by their statement text. The successful query must carry db.system
        // oracle and an Unset status, and the failing query's span must be marked Error.
        Activity ok = spans.Find(a => (string)a.GetTagItem("db.statement") == "select 1 from dual");
        Assert.NotNull(ok);
        Assert.Equal("oracle", ok.GetTagItem("db.system"));
        Assert.Equal(ActivityStatusCode.Unset, ok.Status);
        Activity failed = spans.Find(a => (string)a.GetTagItem("db.statement") == "select * from no_such_table_mda");
        Assert.Equal(ActivityStatusCode.Error, failed.Status);
      }
    }
  }
}
