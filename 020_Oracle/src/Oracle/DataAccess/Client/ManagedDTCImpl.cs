/*
 * Implements the distributed-transaction operations of IDTCBaseImpl by forwarding enlistment to
 * MTSRMManager and delisting to MTSTransactionImpl. Exceptions from those calls are traced through
 * OracleException.HandleError and turned into a fallback return value instead of propagating.
 * Several PSPE and delist members do no work and return fixed results. The three event methods
 * share one pattern: under the pooled context's m_rmLock, they use its current OCPMTSTxnRM only
 * when its local transaction id matches case-insensitively, then add or remove a completion
 * handler on it.
 */
namespace Oracle.DataAccess.Client
{
    using System.Transactions;
    using OracleInternal;
    using OracleInternal.Common;
    using OracleInternal.MTS;
    using OracleInternal.ServiceObjects;

    internal class ManagedDTCImpl : IDTCBaseImpl
    {
        /// <summary>
        /// For the Parallel Stateless Promotable Enlistment (PSPE)
        /// Enlist a PSPE with a transaction so we can promote it when needed.
        /// </summary>
        public bool EnlistPSPE(OracleConnection conn, Transaction txn, bool bDbSupportPromotion)
        {
            bool retVal = false;

            try
            {
                // explicitly state to pass the Opo context rather than the connection
                PSPEManager txnMgr;
                // The out PSPEManager is what later promotion needs, so it is stored on the
                // connection right after a successful call.
                retVal = MTSRMManager.OCPEnlistPSPE((OpoConCtx)conn.m_opoConCtx, txn, out txnMgr);
                // Reached only when OCPEnlistPSPE does not throw; on an exception m_promoteTxnMgr
                // keeps whatever value it had before.
                conn.m_promoteTxnMgr = txnMgr;
            }
            catch (System.Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Basic, OracleTraceClassName.ManagedDTCImpl, OracleTraceFuncName.EnlistPSPE, e);
                // A failed enlistment is reported as false, the same result as a call that simply
                // declined to enlist.
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// For PSPE
        /// </summary>
        public void PSPEStartLocalTransaction(OracleConnection conn)
        {
        }

        /// <summary>
        /// for PSPE
        /// </summary>
        public void SetPSPE(OracleConnection conn)
        {
            // nothing to do here
        }

        public int EnlistDistributedTransaction(OpoConCtx opoConCtx, Transaction txn)
        {
            // Both the success path and the catch path overwrite this initial -1.
            int retVal = -1;

            try
            {
                retVal = MTSRMManager.OCPEnlistDistributedTxnToSysTxn(opoConCtx, txn);
            }
            catch (System.Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Basic,
                                                OracleTraceClassName.ManagedDTCImpl,
                                                OracleTraceFuncName.EnlistDistributedTransaction,
                                                e);
                // Failure is returned as the enlist-failure error code rather than rethrown, so
                // callers must check the result.
                retVal = ErrRes.CON_MTS_ENLIST_FAIL;
            }

            return retVal;
        }

        public int EnlistDistributedTransaction(OpoConCtx opoConCtx, Transaction txn, 
                                                    bool bImplicitEnlistment)
        {
            // bImplicitEnlistment is ignored; implicit and explicit enlistment follow the same
            // path.
            return EnlistDistributedTransaction(opoConCtx, txn);
        }

        public int Delist(OpoConCtx opoConCtx)
        {
            try
            {
                MTSTransactionImpl.Detach(opoConCtx);
            }
            catch (System.Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Basic,
                                                OracleTraceClassName.ManagedDTCImpl,
                                                OracleTraceFuncName.Delist,
                                                e);
            }

            // Returns 0 even when Detach threw, so a traced failure still looks like success to
            // the caller.
            return 0;
        }

        /// <summary>
        /// This is only for a promoted transaction with delegated underlying enlistment.
        /// </summary>
        public int DelistPromotedTxn(OpoConCtx opoConCtx)
        {
            // Does no work and always reports 0.
            return 0;
        }

        /// <summary>
        /// Register for TransactionCompletedEvent for RP alone
        /// </summary>
        public void RegisteringTransactionCompletedEventForRP(Transaction txn, string txnLocalId, OracleResourceHolder orh, 
                                                        PooledConCtx pooledConCtx)
        {
            OCPMTSTxnRM ocpMTSTxnRM = null;

            // With a null pooled context nothing is registered and no error is raised.
            if (pooledConCtx != null)
            {
                lock (pooledConCtx.m_rmLock)
                {
                    // The ignoreCase argument is true, so ids differing only in letter case count
                    // as the same transaction; a mismatch leaves ocpMTSTxnRM null and nothing is
                    // subscribed.
                    if (pooledConCtx.m_mtsTxnRM != null &&
                        string.Compare(txnLocalId, pooledConCtx.m_mtsTxnRM.m_txnLocalID, true) == 0)
                    {
                        ocpMTSTxnRM = (OCPMTSTxnRM)pooledConCtx.m_mtsTxnRM;
                    }

                    if (ocpMTSTxnRM != null)
                    {
                        // Subscribing while still holding m_rmLock keeps the RM from being swapped
                        // between the id check and the subscription.
                        ocpMTSTxnRM.RMTransactionCompletedEvent += new RMTransactionCompletedEventHandler(orh.RemoveRM);
                    }
                }
            }
        }

        /// <summary>
        /// Register for TransactionCompletedEvent for OracleConnection
        /// </summary>
        public void RegisteringTransactionCompletedEventForOraConn(Transaction txn, string txnLocalId, OracleConnection conn, 
                                        PooledConCtx pooledConCtx)
        {
            OCPMTSTxnRM ocpMTSTxnRM = null;

            if (pooledConCtx != null)
            {
                lock (pooledConCtx.m_rmLock)
                {
                    if (pooledConCtx.m_mtsTxnRM != null &&
                        string.Compare(txnLocalId, pooledConCtx.m_mtsTxnRM.m_txnLocalID, true) == 0)
                    {
                        ocpMTSTxnRM = (OCPMTSTxnRM)pooledConCtx.m_mtsTxnRM;
                    }

                    if (ocpMTSTxnRM != null)
                    {
                        // conn.TransactionComplete then runs when this RM raises its completion
                        // event.
                        ocpMTSTxnRM.RMTransactionCompletedEvent += 
                            new RMTransactionCompletedEventHandler(conn.TransactionComplete);
                    }
                }
            }
        }

        /// <summary>
        /// Deregister for TransactionCompletedEvent for OracleConnection
        /// </summary>
        public void DeRegisteringTransactionCompletedEventForOraConn(Transaction txn, OracleConnection conn,
                                                                PooledConCtx pooledConCtx)
        {
            // The id comes from the connection's own context, not from a parameter; txn is not
            // used in this method.
            string txnLocalId = conn.m_opoConCtx.m_txnid;
            OCPMTSTxnRM ocpMTSTxnRM = null;

            if (pooledConCtx != null)
            {
                lock (pooledConCtx.m_rmLock)
                {
                    if (pooledConCtx.m_mtsTxnRM != null &&
                        string.Compare(txnLocalId, pooledConCtx.m_mtsTxnRM.m_txnLocalID, true) == 0)
                    {
                        ocpMTSTxnRM = (OCPMTSTxnRM)pooledConCtx.m_mtsTxnRM;
                    }

                    if (ocpMTSTxnRM != null)
                    {
                        // Removing a new delegate with the same target and method drops a matching
                        // earlier subscription; if none exists, the event is left unchanged.
                        ocpMTSTxnRM.RMTransactionCompletedEvent -=
                            new RMTransactionCompletedEventHandler(conn.TransactionComplete);
                    }
                }
            }
        }
    }
}
