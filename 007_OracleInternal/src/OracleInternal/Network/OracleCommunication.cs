using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleServer.Managed;

namespace OracleInternal.Network
{
  /// <summary>
  /// The driver's link to one server session. This is where the driver talks to the database: the
  /// calls go to the server stand-in (stubs/OracleServer/Managed), and the server's errors come
  /// back as OracleExceptions with their ORA numbers.
  /// </summary>
  internal partial class OracleCommunication
  {
    ServerSession m_session;
    internal ConnectionOption m_connectionOption;

    internal bool IsConnected { get { return m_session != null; } }

    internal bool InTransaction { get { return m_session != null && m_session.InTransaction; } }

    internal ServerResult Execute(string sql, IList<ServerBind> binds, int timeoutSeconds)
    {
      return Call(() => m_session.Execute(sql, binds, timeoutSeconds));
    }

    internal string GetSessionTimeZone() { return Call(() => m_session.GetTimeZone()); }
    internal void SetSessionTimeZone(string timeZone) { Call(() => { m_session.SetTimeZone(timeZone); return 0; }); }

    internal void BeginTransaction() { Call(() => { m_session.Begin(); return 0; }); }
    internal void Commit() { Call(() => { m_session.Commit(); return 0; }); }
    internal void Rollback() { Call(() => { m_session.Rollback(); return 0; }); }
    internal void Save(string name) { Call(() => { m_session.Savepoint(name); return 0; }); }
    internal void Rollback(string name) { Call(() => { m_session.RollbackTo(name); return 0; }); }

    internal void Disconnect()
    {
      if (m_session != null)
      {
        m_session.Close();
        m_session = null;
      }
    }

    T Call<T>(Func<T> f)
    {
      try
      {
        return f();
      }
      catch (ServerException e)
      {
        string ds = m_connectionOption == null ? string.Empty : m_connectionOption.Host;
        throw new OracleException(e.Number, ds, string.Empty, e.Message, e);
      }
    }
  }
}
