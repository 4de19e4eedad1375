using System;
using System.Transactions;
using Oracle.DataAccess.Client;
using OracleInternal.ConnectionPool;
using OracleInternal.ServiceObjects;

namespace OracleInternal.MTS {
    internal enum MTSTxnType {
        None = 0,
        Local,
        Distributed
    }

    /// <summary>The System.Transactions transaction a pooled connection is in.</summary>
    internal class MTSTxnCtx {
        internal MTSTxnType m_txnType = MTSTxnType.None;
        internal string m_txnLocalID;
    }

    internal static class PSPEManager {
        /// <summary>Promotion goes through System.Transactions ("UseDotNetAPIForPromotion").</summary>
        internal static bool s_bUseDotNetAPIForPromotion = true;
    }

    /// <summary>
    /// Enlistment of a connection in a System.Transactions transaction. The distributed resource
    /// manager (DTCImpl, ManagedDTCImpl) drives MSDTC, which is not here; so the connection enlists
    /// as a volatile participant: its work runs in a local transaction on its session that the
    /// transaction's outcome commits or rolls back.
    /// </summary>
    internal static class MTSRMManager {
        internal static void CCPEnlistTransaction(OracleConnectionImpl conImpl, Transaction txn, OracleConnection con) {
            OracleTransactionImpl localTxn = new OracleTransactionImpl(conImpl);
            conImpl.m_mtsTxnCtx.m_txnType = MTSTxnType.Local;
            conImpl.m_mtsTxnCtx.m_txnLocalID = txn.TransactionInformation.LocalIdentifier;
            try {
                txn.EnlistVolatile(new LocalEnlistment(conImpl, localTxn), EnlistmentOptions.None);
            }
            catch {
                // the transaction has already ended
                new LocalEnlistment(conImpl, localTxn).End(false);
                throw;
            }
        }

        sealed class LocalEnlistment : IEnlistmentNotification {
            readonly OracleConnectionImpl m_conImpl;
            readonly OracleTransactionImpl m_localTxn;

            internal LocalEnlistment(OracleConnectionImpl conImpl, OracleTransactionImpl localTxn) {
                m_conImpl = conImpl;
                m_localTxn = localTxn;
            }

            public void Prepare(PreparingEnlistment preparingEnlistment) {
                preparingEnlistment.Prepared();
            }

            public void Commit(Enlistment enlistment) {
                try {
                    End(true);
                }
                finally {
                    enlistment.Done();
                }
            }

            public void Rollback(Enlistment enlistment) {
                try {
                    End(false);
                }
                finally {
                    enlistment.Done();
                }
            }

            public void InDoubt(Enlistment enlistment) {
                Rollback(enlistment);
            }

            /// <summary>
            /// Ends the session's local transaction and the connection's enlistment, so that it can
            /// enlist again; a session its connection released unpooled meanwhile is destroyed.
            /// </summary>
            internal void End(bool commit) {
                try {
                    if (commit)
                        m_localTxn.Commit();
                    else
                        m_localTxn.Rollback();
                }
                finally {
                    m_conImpl.m_mtsTxnCtx.m_txnType = MTSTxnType.None;
                    m_conImpl.m_mtsTxnCtx.m_txnLocalID = null;
                    if (m_conImpl.m_bDestroyAfterTxn)
                        m_conImpl.Destroy();
                }
            }
        }
    }
}
