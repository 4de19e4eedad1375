/*
 * Checks session reuse and logoff through the connection pool on a live server. A second Open with
 * the same connection string must get the same internal connection, a wrong password must still be
 * refused, and Pooling=false must end the session on Close. The last test checks only the static
 * pool-name mapping.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.ServiceObjects;
using Xunit;

namespace ManagedDataAccess.Tests
{
  // Open/close through the connection pool (OracleConnectionInternal -> OracleConnectionDispenser ->
  // OraclePool -> OracleConnectionImpl) on the database stand-in (stubs/OracleServer/start.sh).
  public class PoolTests
  {
    static string Env(string name, string dflt)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? dflt : v;
    }

    // Each test names its own pool (the connection string text is the pool key).
    static string ConnStr(string password, int timeout)
    {
      // The Connection Timeout value is what each test changes (31, 32, 33), which makes its
      // connection string, and so its pool, distinct.
      return "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + password + ";Data Source=" +
        Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" +
        Env("ORACLE_STANDIN_DATABASE", "orcl") + ";Connection Timeout=" + timeout;
    }

    /// <summary>
    /// Re-reads the environment on each access, unlike a cached field.
    /// </summary>
    static string Password { get { return Env("ORACLE_STANDIN_PASSWORD", "tiger"); } }

    [Fact]
    public void SecondOpenReusesThePooledSession()
    {
      string cs = ConnStr(Password, 31);
      OracleConnectionImpl first;
      using (OracleConnection conn = new OracleConnection(cs))
      {
        conn.Open();
        // m_delegate.m_oracleConnectionImpl exposes the session object, so the test can compare
        // instances across opens.
        first = conn.m_delegate.m_oracleConnectionImpl;
        Assert.True(first.IsNewConnection);
      }
      using (OracleConnection conn = new OracleConnection(cs))
      {
        conn.Open();
        // Disposing the first connection returned its session to the pool, so the second Open gets
        // the very same object.
        Assert.Same(first, conn.m_delegate.m_oracleConnectionImpl);
        Assert.Equal(42, Convert.ToInt32(new OracleCommand("select 42 from dual", conn).ExecuteScalar()));
      }
    }

    [Fact]
    public void WrongPasswordIsNotServedFromThePool()
    {
      using (OracleConnection conn = new OracleConnection(ConnStr(Password, 32)))
        conn.Open();
      // The bad password makes the text differ from the pooled string, so no pooled session is
      // reused and logon must fail with 1017.
      OracleConnection bad = new OracleConnection(ConnStr(Password + "x", 32));
      Assert.Equal(1017, Assert.Throws<OracleException>(() => bad.Open()).Number);
    }

    [Fact]
    public void PoolingFalseLogsOffOnClose()
    {
      OracleConnection conn = new OracleConnection(ConnStr(Password, 33) + ";Pooling=false");
      conn.Open();
      OracleConnectionImpl impl = conn.m_delegate.m_oracleConnectionImpl;
      conn.Close();
      // With pooling off, Close ends the session instead of keeping it.
      Assert.False(impl.IsConnectionAlive());
    }

    [Fact]
    public void PoolNameIsRemovedByItsName()
    {
      OraclePoolNameCollection names = new OraclePoolNameCollection();
      names.Add("SalesPool", "Data Source=sales");
      names.Remove("SalesPool");
      // The mapping is keyed by connection string, so removing by pool name must also drop the
      // entry for Data Source=sales.
      Assert.False(OracleInternal.Common.ConfigBaseClass.m_connectionPoolNameMapping.ContainsKey("Data Source=sales"));
    }
  }
}
