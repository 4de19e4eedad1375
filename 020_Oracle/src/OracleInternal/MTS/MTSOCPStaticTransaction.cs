/*
 * Provides the connection-pool versions of the pieces used to enlist a connection in a
 * System.Transactions transaction: a promotable single-phase manager, a transaction branch, a
 * per-connection transaction context and a resource manager. The manager records the primary
 * connection's promotion settings in a static table keyed by the transaction's local identifier,
 * and ResetForPromotedTxn removes that entry again. The context writes the in-transaction flag
 * straight into the pooled connection's native memory. The resource manager raises its completion
 * event when resource proxies are released and then drops all handlers, so each set of subscribers
 * is notified once.
 */
using System;
using System.Transactions;
using OracleInternal.ConnectionPool;
using OracleInternal.Common;
using Oracle.DataAccess.Client;
using OracleInternal.TwoPhaseCommit;

namespace OracleInternal.MTS
{
    internal class OCPFWPSPEManager : FWPSPEManager
    {
        internal OCPFWPSPEManager(OracleConnectionImpl connImpl, Transaction txn,
                                        MTSTxnRM txnRM, MTSTxnBranch txnBranch) :
                                base(connImpl, txn, txnRM, txnBranch)
        {
        }

        internal override void InitialPSPEConn(Transaction txn, OracleConnectionImpl connImpl)
        {
            try
            {
                // The key comes from the inherited m_sysTxn, not the txn parameter. The stored
                // value holds whether the connection supports promotable transactions and a flag
                // that is 1 only when the connection string sets Promotable, otherwise 0.
                OracleConnection.m_pspePrimaryResourceEntry.Add(m_sysTxn.TransactionInformation.LocalIdentifier,
                                                                new PSPEPrimaryConnectionInfo(connImpl.IsSupportPromotableTransaction,
                                                                                              connImpl.m_cs.m_promotableTransaction == PromotableTransaction.Promotable ? 1 : 0));
            }
            catch (Exception ex)
            {
                // If Add throws, for example because the key is already present, the entry under
                // this local identifier is removed before the exception propagates.
                OracleConnection.m_pspePrimaryResourceEntry.Remove(m_sysTxn.TransactionInformation.LocalIdentifier);
                throw ex;
            }
        }

        internal override void ResetForPromotedTxn(OracleConnectionImpl connImpl, Transaction txn, string txnLocalId)
        {
            // Removing the static entry and clearing the pooled context's manager reference
            // detaches the connection from this manager once the transaction has been promoted.
            OracleConnection.m_pspePrimaryResourceEntry.Remove(txnLocalId);
            connImpl.pooledConCtx.m_promotableTxnManager = null;
        }
    }


    internal class OCPMTSTxnBranch : MTSTxnBranch
    {
        private OracleConnectionImpl m_connImpl;

        internal OCPMTSTxnBranch(MTSTxnRM txnRM, int branchNum) : base(txnRM, branchNum)
        {
        }

        /// <summary>
        ///   returns OracleConnection
        /// </summary>
        internal override OracleConnectionImpl GetConnection(bool bMustMatch, out bool bMatchFound)
        {
            // The branch tracks a single connection, so a match is reported whatever bMustMatch
            // is. The result is null until SetConnection has been called.
            bMatchFound = true;
            return m_connImpl;
        }

        /// <summary>
        ///   sets OracleConnection
        /// </summary>
        internal override void SetConnection(OracleConnectionImpl connImpl)
        {
            m_connImpl = connImpl;
        }

        /// <summary>
        ///   Can connection be reset?
        /// </summary>
        internal override bool CanResetConnection(bool bMatchConn, TxnBranchState branchState)
        {
            // Reset is allowed only when both conditions hold; a branch that is Done but has an
            // unmatched connection returns false.
            return ((bMatchConn) && (branchState == TxnBranchState.Done));
        }
    }

    internal class OCPMTSTxnCtx : MTSTxnCtx
    {
        internal PooledConCtx m_pooledConCtx;

        internal OCPMTSTxnCtx() { }

        /// <summary>
        ///	  Initializes OCPMTSTxnCtx
        /// </summary>
        internal override void SetCtx(OracleConnectionImpl connImpl)
        {
            // SetTxnState dereferences this pooled context, so SetCtx must run first.
            m_pooledConCtx = connImpl.pooledConCtx;
        }

        /// <summary>
        ///	  set txn state for connection
        /// </summary>
        internal override unsafe void SetTxnState(bool bState)
        {
            try
            {
                // The bool becomes 1 or 0 in the native InMtsTxn field. Any exception is
                // swallowed, so a failed write leaves the flag unchanged without notice.
                int nState = bState == true ? 1 : 0;
                (*m_pooledConCtx.pOpoConValCtx).InMtsTxn = nState;
            }
            catch { };
        }

        /// <summary>
        ///   Resets the context for reuse
        /// </summary>
        internal override void Reset(OracleConnectionImpl connImpl)
        {
            // The base reset runs first; then the local transaction id and branch are cleared so
            // the context can serve a new transaction, and the connection's MTS state is reset
            // through MTSRMManager.
            Reset();
            m_txnLocalID = String.Empty;
            m_mtsTxnBranch = null;
            MTSRMManager.ResetForMTSConnImplOnly(connImpl);
        }

    }

    internal class OCPMTSTxnRM : MTSTxnRM
    {
        internal event RMTransactionCompletedEventHandler RMTransactionCompletedEvent;

        /// <summary>
        ///	  Fires the RMTransactionCompletedEvent.
        /// </summary>
        internal void FireTranactionCompletedEvent()
        {
            // The null check skips the call when nothing subscribed; handlers get this RM as
            // sender and null event arguments.
            if (RMTransactionCompletedEvent != null)
            {
                RMTransactionCompletedEvent(this, null);
            }
            // Clearing the event after firing means a later release does not notify the same
            // handlers again.
            RMTransactionCompletedEvent = null;
        }

        /// <summary>
        ///   Constructor
        /// </summary>
        internal OCPMTSTxnRM() : base(false)
        {
        }

        /// <summary>
        ///   Releases resource proxies that are currently being held by txnRM
        /// </summary>
        internal override void ReleaseRPs(SyncQueueList<ConnectionString> csList, Transaction txn)
        {
            // The trace message, with the RM guid, state and local transaction id, is built only
            // when private tracing is enabled.
            if (MELTALINConfig.m_bTraceLevelPrivate)
            {
                MELTALINTrace.Write(OracleTraceLevel.MTSPRIVATE,
                               OracleTraceTag.MTSTXNMGR_TRC,
                               OracleTraceClassName.OCPMTSTXNRM,
                               OracleTraceFuncName.RELEASERPS,
                               new string[] { "FireTransactionCompleted event(): MTSTxnRM : " + this.m_RMGuid.ToString() +
                                                                                 " RMState = " + this.m_state.ToString() +
                                                                                 " Local TxnID = " + this.m_sysTxn.TransactionInformation.LocalIdentifier });                
            }

            // Neither csList nor txn is consulted; releasing the proxies simply raises the
            // completion event.
            FireTranactionCompletedEvent();
        }

        internal override void ReleaseRP(ConnectionString cs, Transaction txn)
        {
            // The event fires only for a connection string whose m_constring is non-null, and any
            // exception from tracing or from handlers is swallowed.
            if (cs.m_constring != null)
            {
                try
                {
                    if (MELTALINConfig.m_bTraceLevelPrivate)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.MTSPRIVATE, OracleTraceTag.MTSTXNMGR_TRC,
                                       OracleTraceClassName.OCPMTSTXNRM, OracleTraceFuncName.RELEASERP,
                                       new string[] { "FireTransactionCompleted event(): MTSTxnRM : " + this.m_RMGuid.ToString() +
                                                                                         " RMState = " + this.m_state.ToString() +
                                                                                         " Local TxnID = " + this.m_sysTxn.TransactionInformation.LocalIdentifier });                        
                    }

                    FireTranactionCompletedEvent();
                }
                catch
                {
                }
            }
        }
    }

}
