// Stand-in for the Oracle Database server of the managed driver (007): what a server session tells
// about itself (user, session id, version) and the calls on the session as a whole (ping), run on the PostgreSQL session behind it.
using System;
using System.Data;
using Npgsql;

namespace OracleServer.Managed
{
  public sealed partial class ServerSession
  {
    /// <summary>The session is open.</summary>
    public bool IsOpen { get { return m_conn != null && m_conn.State == ConnectionState.Open; } }

    /// <summary>The user the session logged on as, in upper case as the server names users.</summary>
    public string User
    {
      get { return m_conn == null ? null : (string)Scalar("select upper(current_user)", null); }
    }

    /// <summary>The server process of the session (its session id).</summary>
    public int SessionId { get { return m_conn == null ? -1 : m_conn.ProcessID; } }

    /// <summary>A round trip that runs nothing.</summary>
    public void Ping()
    {
      Scalar("select 1", null);
    }
  }
}
