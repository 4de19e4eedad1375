/*
 * Represents the connection's current local transaction. Every operation first checks that this
 * object is still the connection's m_oraTransaction, then passes the work to the connection's Txn
 * methods. Commit and Rollback also call TxnEnd and clear m_connection, which is what marks the
 * object Completed.
 */
using System;
using System.Data;
using System.Data.Common;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>A local transaction of one connection; Commit or Rollback ends it.</summary>
  public sealed class OracleTransaction : DbTransaction
  {
    /// <summary>
    /// End sets this to null. Both Completed and CheckActive treat null as an ended transaction.
    /// </summary>
    internal OracleConnection m_connection;
    internal IsolationLevel m_isolationLevel;

    internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
    {
      m_connection = connection;
      m_isolationLevel = isolationLevel;
    }

    public new OracleConnection Connection { get { return m_connection; } }

    /// <summary>The transaction has ended (committed or rolled back).</summary>
    internal bool Completed { get { return m_connection == null; } }

    protected override DbConnection DbConnection { get { return m_connection; } }

    public override IsolationLevel IsolationLevel { get { return m_isolationLevel; } }

    public override void Commit()
    {
      CheckActive();
      m_connection.TxnCommit();
      End();
    }

    public override void Rollback()
    {
      CheckActive();
      m_connection.TxnRollback();
      End();
    }

    /// <summary>Rolls back to a savepoint; the transaction stays open.</summary>
    public void Rollback(string savepointName)
    {
      CheckActive();
      m_connection.TxnRollback(savepointName);
    }

    public void Save(string savepointName)
    {
      CheckActive();
      m_connection.TxnSave(savepointName);
    }

    void CheckActive()
    {
      // The second test also fails once the connection has moved on to another transaction, so an
      // earlier transaction object cannot commit or roll back a newer one.
      if (m_connection == null || m_connection.m_oraTransaction != this)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));
    }

    void End()
    {
      // TxnEnd runs before the field is cleared, because clearing it removes the only path to the
      // connection.
      m_connection.TxnEnd();
      m_connection = null;
    }

    protected override void Dispose(bool disposing)
    {
      // Rolls back only a transaction that is still active on an open connection. Disposing after
      // Commit or Rollback does nothing, because m_connection is already null.
      if (disposing && m_connection != null && m_connection.m_oraTransaction == this
          && m_connection.State == ConnectionState.Open)
        Rollback();
      base.Dispose(disposing);
    }
  }
}
