/*
 * Drives a session's local transaction through the connection's communication object. Begin
 * records the isolation level and starts the transaction. It issues SET TRANSACTION only for
 * Serializable, then turns autocommit off. Commit and Rollback send their call and then run End,
 * which turns autocommit back on and marks the connection as done with a commit or rollback. The
 * savepoint calls only send their request and leave the transaction open.
 */
using System.Data;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Network;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The local transaction of a session: begun by BeginTransaction (autocommit goes off), ended by
  /// Commit or Rollback (autocommit comes back); savepoints in between.
  /// </summary>
  internal class OracleTransactionImpl
  {
    internal OracleConnectionImpl m_connImpl;
    internal IsolationLevel m_isolationLevel;
    internal CallHistoryRecord m_callHistoryRecord;

    internal OracleTransactionImpl(OracleConnectionImpl connImpl, IsolationLevel isolationLevel)
    {
      m_connImpl = connImpl;
      m_isolationLevel = isolationLevel;
    }

    OracleCommunication Communication { get { return m_connImpl.m_oracleCommunication; } }

    internal void Begin(IsolationLevel isolationLevel)
    {
      m_isolationLevel = isolationLevel;
      Communication.BeginTransaction();
      // Any other isolation level sends no statement here.
      if (isolationLevel == IsolationLevel.Serializable)
        Communication.Execute("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE", null, 0);
      m_connImpl.SetAutoCommit(false);
    }

    internal void Commit(OracleConnection conn, out OracleLogicalTransaction logicalTransaction)
    {
      logicalTransaction = null;
      Communication.Commit();
      End();
    }

    internal void Rollback(OracleConnection conn, out OracleLogicalTransaction logicalTransaction)
    {
      logicalTransaction = null;
      Communication.Rollback();
      End();
    }

    /// <summary>
    /// Rolling back to a savepoint keeps the transaction open, so End is not called and autocommit
    /// stays off.
    /// </summary>
    internal void Rollback(OracleConnection conn, string savepointName)
    {
      Communication.Rollback(savepointName);
    }

    internal void Save(OracleConnection conn, string savepointName)
    {
      Communication.Save(savepointName);
    }

    void End()
    {
      m_connImpl.SetAutoCommit(true);
      m_connImpl.DoneCommitOrRollback = true;
    }
  }
}
