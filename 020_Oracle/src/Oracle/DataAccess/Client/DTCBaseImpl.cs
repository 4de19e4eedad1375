/*
 * Declares the abstract contract for attaching connections to System.Transactions transactions:
 * enlisting through promotable single-phase or distributed enlistment, delisting, and adding or
 * removing transaction-completed handlers for either a resource holder or a connection.
 */
using Oracle.DataAccess.Types;
using System.Diagnostics.CodeAnalysis;
using OracleInternal.SqlAndPlsqlParser;
using System.Transactions;

namespace Oracle.DataAccess.Client
{
  internal abstract class DTCBaseImpl
  {
    /// <summary>
    /// Takes the database's promotion support as a flag from the caller rather than reading it
    /// itself, and reports the outcome as a bool.
    /// </summary>
    internal abstract bool EnlistPSPE(OracleConnection conn, System.Transactions.Transaction txn, bool bDbSupportPromotion);
    internal abstract void  PSPEStartLocalTransaction(OracleConnection conn);
    internal abstract void SetPSPE(OracleConnection conn);
    /// <summary>
    /// The two distributed-enlistment overloads work on the native context and return an int
    /// status; the second adds a flag for implicit enlistment.
    /// </summary>
    internal abstract int EnlistDistributedTransaction(OpoConCtx opoConCtx, System.Transactions.Transaction txn);
    internal abstract int EnlistDistributedTransaction(OpoConCtx opoConCtx, Transaction txn,bool bImplicitEnlistment);
    internal abstract int Delist(OpoConCtx opoConCtx);
    internal abstract int DelistPromotedTxn(OpoConCtx opoConCtx);
    /// <summary>
    /// Register and deregister methods come in pairs, one for a resource holder and one for a
    /// connection, and each is also given the pooled context.
    /// </summary>
    internal abstract void RegisteringTransactionCompletedEventForRP(System.Transactions.Transaction txn, OracleResourceHolder orh,
                                                                     PooledConCtx pooledConCtx); 
    internal abstract void RegisteringTransactionCompletedEventForOraConn(System.Transactions.Transaction txn, 
                                                                  OracleConnection conn, PooledConCtx pooledConCtx);
     internal abstract void DeRegisteringTransactionCompletedEventForRP(Transaction txn, OracleResourceHolder orh,
                                                                        PooledConCtx pooledConCtx);
    internal abstract void DeRegisteringTransactionCompletedEventForOraConn(Transaction txn, OracleConnection conn,
                                                                            PooledConCtx pooledConCtx);
  }

}
