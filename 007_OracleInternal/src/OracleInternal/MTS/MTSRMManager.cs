/*
 * Ties a connection's session to a System.Transactions transaction. CCPEnlistTransaction builds a
 * local context, makes it both the MTS context and the current transaction context of the
 * connection, begins a server transaction, turns autocommit off and enlists a LocalEnlistment. The
 * transaction manager then drives that enlistment, which commits or rolls back on the server.
 * Every outcome ends in End, which clears both context fields and restores autocommit.
 */
using System;
using System.Transactions;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.ServiceObjects;

namespace OracleInternal.MTS
{
  /// <summary>
  /// Enlists a session in the ambient System.Transactions transaction: the session's work runs in a
  /// local transaction on the server that the transaction's outcome commits or rolls back.
  /// </summary>
  internal static class MTSRMManager
  {
    internal static void CCPEnlistTransaction(OracleConnectionImpl connImpl, Transaction txn, OracleConnection conn)
    {
      MTSTxnCtx ctx = new MTSTxnCtx();
      ctx.m_txnType = MTSTxnType.Local;
      ctx.m_mtsTxnBranch = new MTSTxnBranch();
      ctx.m_mtsTxnRM = new MTSTxnRM();
      connImpl.m_mtsTxnCtx = ctx;
      connImpl.m_txnCtx = ctx;
      connImpl.m_oracleCommunication.BeginTransaction();
      connImpl.SetAutoCommit(false);
      ctx.m_mtsTxnRM.m_state = RMTxnState.Enlisted;
      // A volatile enlistment is not recovered after a process failure. The manager calls Prepare
      // and then Commit or Rollback, or calls InDoubt.
      txn.EnlistVolatile(new LocalEnlistment(connImpl, ctx), EnlistmentOptions.None);
    }

    sealed class LocalEnlistment : IEnlistmentNotification
    {
      readonly OracleConnectionImpl m_connImpl;
      readonly MTSTxnCtx m_ctx;

      internal LocalEnlistment(OracleConnectionImpl connImpl, MTSTxnCtx ctx)
      {
        m_connImpl = connImpl;
        m_ctx = ctx;
      }

      public void Prepare(PreparingEnlistment preparingEnlistment)
      {
        m_ctx.m_mtsTxnRM.m_state = RMTxnState.Prepared_ToCommit;
        // Votes prepared without contacting the server. The server commit happens only in Commit.
        preparingEnlistment.Prepared();
      }

      public void Commit(Enlistment enlistment)
      {
        try
        {
          m_connImpl.m_oracleCommunication.Commit();
          m_ctx.m_mtsTxnRM.m_state = RMTxnState.Committed;
        }
        finally
        {
          // Sits in finally, so the connection leaves the transaction, gets autocommit back and
          // reports Done even when the server commit throws.
          End();
          enlistment.Done();
        }
      }

      public void Rollback(Enlistment enlistment)
      {
        try
        {
          // Skips the server call when the transport is down, yet the state is still marked
          // RolledBack.
          if (m_connImpl.m_oracleCommunication.IsConnected)
            m_connImpl.m_oracleCommunication.Rollback();
          m_ctx.m_mtsTxnRM.m_state = RMTxnState.RolledBack;
        }
        finally
        {
          End();
          enlistment.Done();
        }
      }

      public void InDoubt(Enlistment enlistment)
      {
        End();
        enlistment.Done();
      }

      /// <summary>
      /// Undoes what CCPEnlistTransaction set up: both context fields, the shared context's type
      /// and autocommit.
      /// </summary>
      void End()
      {
        m_ctx.m_txnType = MTSTxnType.None;
        m_connImpl.m_mtsTxnCtx = null;
        m_connImpl.m_txnCtx = null;
        m_connImpl.SetAutoCommit(true);
      }
    }
  }
}
