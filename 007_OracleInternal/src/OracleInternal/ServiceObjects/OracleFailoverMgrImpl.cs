using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// Transparent application failover and application continuity of a connection: its failover
  /// type and the state of a replay of the calls that were in flight when the session was lost.
  /// </summary>
  internal class OracleFailoverMgrImpl
  {
    internal enum ReplayLifecycle
    {
      INTERNALLY_DISABLED = 0,
      EXTERNALLY_DISABLED,
      CONN_DEAD,
      ENABLED_NOT_REPLAYING,
      REPLAYING,
      REPLAYING_LASTCALL,
      REPLAYING_STATIC
    }

    internal ReplayLifecycle m_lifecycle = ReplayLifecycle.ENABLED_NOT_REPLAYING;
    internal int m_failoverType;
    internal bool m_isAutoAC;
    internal bool m_bReplayDisabled;
    internal CallHistoryRecord m_currentlyReplayingCHR;
    internal bool m_bExecutingEndReplayBeforeReplayingFailedCall;
    internal bool m_bEndReplayCompleted;
    internal OracleConnection m_originalConn;

    /// <summary>The application did something replay cannot repeat (named by operation): replay is off for the connection.</summary>
    internal static void DisableReplayByApplicationCall(OracleConnection conn, string operation)
    {
      if (conn == null || conn.m_delegate == null || conn.m_delegate.m_oracleConnectionImpl == null)
        return;
      OracleFailoverMgrImpl mgr = conn.m_delegate.m_oracleConnectionImpl.m_failoverMgrImpl;
      if (mgr != null)
      {
        mgr.m_lifecycle = ReplayLifecycle.EXTERNALLY_DISABLED;
        mgr.m_bReplayDisabled = true;
      }
    }

    /// <summary>Ends the replay: the connection goes back to normal operation.</summary>
    internal void EndReplay(OracleConnection conn, object reason)
    {
      m_lifecycle = ReplayLifecycle.ENABLED_NOT_REPLAYING;
      m_currentlyReplayingCHR = null;
    }
  }
}
