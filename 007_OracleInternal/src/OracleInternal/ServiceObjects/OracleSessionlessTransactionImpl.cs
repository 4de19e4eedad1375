/*
 * Keeps the state of one sessionless transaction: the connection it runs on, its id bytes and two
 * flags. Commit and Rollback send their call over that connection's communication object and then
 * clear both flags, so afterwards the object counts as neither attached to a connection nor
 * active.
 */
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.ServiceObjects
{
  /// <summary>A sessionless transaction: one transaction id that sessions attach to and detach from.</summary>
  internal class OracleSessionlessTransactionImpl
  {
    internal OracleConnectionImpl m_connImpl;
    internal SessionlessTxnBranch m_txnBranch = new SessionlessTxnBranch();
    internal bool IsAssociatedWithConnection;
    internal bool IsInActiveTransaction;

    internal string TransactionID
    {
      // Decodes the id bytes as UTF-8, and gives null while no id bytes have been set.
      get { return m_txnBranch.TransactionIdBytes == null ? null : System.Text.Encoding.UTF8.GetString(m_txnBranch.TransactionIdBytes); }
    }

    internal void Commit(OracleConnection conn)
    {
      m_connImpl.m_oracleCommunication.Commit();
      IsInActiveTransaction = IsAssociatedWithConnection = false;
    }

    internal void Rollback(OracleConnection conn)
    {
      m_connImpl.m_oracleCommunication.Rollback();
      IsInActiveTransaction = IsAssociatedWithConnection = false;
    }

    internal class SessionlessTxnBranch
    {
      internal byte[] TransactionIdBytes;
    }
  }
}
