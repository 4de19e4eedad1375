/*
 * Routes distributed-transaction work for Oracle connections to one of two back ends, chosen once
 * at type initialization from the managed-DTC configuration flag. DTCImpl is a static facade. Each
 * of its methods forwards to the single IDTCBaseImpl held in s_dtcImpl. The two
 * EnlistDistributedTransaction overloads also unmarshal the passwords, record the enlisted
 * transaction on the connection context and wipe the unmanaged password buffers. OraMTSImpl is the
 * back end used when the flag is off: it handles promotable single-phase enlistment through a
 * per-connection PromotableTxnMgr, enlists in a full DTC transaction through the native layer, and
 * hooks TransactionCompleted events. The PSPE calls depend on order, because EnlistPSPE creates
 * the manager that PSPEStartLocalTransaction and SetPSPE then use.
 */
using System;
using OracleInternal.Common;
using System.Transactions;
using System.EnterpriseServices;
using System.Runtime.InteropServices;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// Holds the process-wide choice of DTC back end; every member is static, so all connections
    /// share the same implementation for the life of the AppDomain.
    /// </summary>
    internal class DTCImpl
    {

        // This enum denotes the type of distributed transaction support we are using for OPDNET driver
        internal enum DTCComponent
        {
            OraMTS = 1,
            ManagedDTC = 2
        }

        /// <summary>
        /// The back end that every forwarding method calls; it is assigned only in the static
        /// constructor, which runs before any of those methods can execute.
        /// </summary>
        internal static IDTCBaseImpl s_dtcImpl = null;

        /// <summary>
        /// Records which back end s_dtcImpl holds; inside this class it is read only to pick the
        /// trace message.
        /// </summary>
        internal static DTCComponent s_dtcComponent = DTCComponent.OraMTS;
        
        /// <summary>
        /// Runs once, before first use of any DTCImpl member; the field initializers run first and
        /// are then overwritten, so the config flag alone decides the back end. Example:
        /// m_dtcUseManagedDTC true gives ManagedDTCImpl with ManagedDTC, false gives OraMTSImpl
        /// with OraMTS.
        /// </summary>
        static DTCImpl()
        {

            s_dtcImpl = null;
            s_dtcComponent = DTCComponent.OraMTS;

            // We want to check here whether m_dtcUseManagedDTC setting in App.config is true or false and 
            // set the appropriate impl. accordingly.

            if(ConfigBaseClass.m_dtcUseManagedDTC)
            {
                s_dtcImpl = new ManagedDTCImpl();
                s_dtcComponent = DTCComponent.ManagedDTC;
            }
            else
            {
                s_dtcImpl = new OraMTSImpl();
                s_dtcComponent = DTCComponent.OraMTS;
            }


            // Logs the choice only when private tracing is on; reading MELTALINConfig here runs
            // its static constructor first, which sets that flag from the configured trace level.
            if(MELTALINConfig.m_bTraceLevelPrivate)
            {
                if(s_dtcComponent == DTCComponent.ManagedDTC)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Private,
                    OracleTraceTag.MTS,
                    OracleTraceClassName.DTCImpl, 
                    OracleTraceFuncName.cctor, "DTC Implementation is using OraMTS Managed"); 
                }
                else
                {
                    MELTALINTrace.Write(OracleTraceLevel.Private,
                    OracleTraceTag.MTS,
                    OracleTraceClassName.DTCImpl, 
                    OracleTraceFuncName.cctor, "DTC Implementation is using OraMTS"); 
                }
                
            }
        }


        ///////////////////////// Begin Public To IDTCBaseImpl ///////////////////


        internal static bool EnlistPSPE(OracleConnection conn, 
                                        System.Transactions.Transaction txn,  
                                        bool bDbSupportPromotion)
        {
            // Returns the back end's result: true when the connection was enlisted as the
            // transaction's promotable single-phase resource.
            return(s_dtcImpl.EnlistPSPE(conn, txn, bDbSupportPromotion));
        }

        /// <summary>
        /// With OraMTSImpl this must follow a successful EnlistPSPE for the same connection,
        /// because it uses the manager that call created.
        /// </summary>
        internal static void PSPEStartLocalTransaction(OracleConnection conn)
        {
            s_dtcImpl.PSPEStartLocalTransaction(conn);
        }

        internal static void SetPSPE(OracleConnection conn)
        {
            s_dtcImpl.SetPSPE(conn);
        }

        /// <summary>
        /// The int returned is the back end's status code, passed through unchanged.
        /// </summary>
        internal static int Delist(OpoConCtx opoConCtx)
        {
            return(s_dtcImpl.Delist(opoConCtx));
        }

        internal static int DelistPromotedTxn(OpoConCtx opoConCtx)
        {
            return(s_dtcImpl.DelistPromotedTxn(opoConCtx));
        }

        /// <summary>
        /// Returns the back end's status; only 0 counts as success, and only then are the
        /// transaction and its local identifier stored on the context, so a failed enlistment
        /// leaves any earlier values in place.
        /// </summary>
        internal static unsafe int EnlistDistributedTransaction(OpoConCtx opoConCtx, 
                                                System.Transactions.Transaction txn)
        {
            int ret = -1;

            try
            {
                // Fills the unmanaged password fields on the context for the enlistment; the
                // finally block releases them whether enlistment succeeds, fails or throws.
                ConnectionDispenser.SetUnmarshalPasswords(opoConCtx);

                ret = s_dtcImpl.EnlistDistributedTransaction(opoConCtx, txn);

                if(ret == 0)
                {
                    opoConCtx.m_systemTransaction = txn;
                    // This is the same LocalIdentifier string that EnlistPSPE uses as the key into
                    // m_pspePrimaryResourceEntry.
                    opoConCtx.m_txnid = txn.TransactionInformation.LocalIdentifier;
                }

            }
            finally
            {
                // Each buffer is zeroed before it is freed, and its pointer is reset to
                // IntPtr.Zero so this check skips it on a later pass; OraMTSImpl frees the same
                // fields in its own finally block, so they may already be zero here.
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->passw)
                {
                Marshal.ZeroFreeGlobalAllocUnicode(opoConCtx.pOpoConValCtx->passw);
                opoConCtx.pOpoConValCtx->passw = IntPtr.Zero;
                }
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->proxyPassw)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(
                            opoConCtx.pOpoConValCtx->proxyPassw);
                    opoConCtx.pOpoConValCtx->proxyPassw = IntPtr.Zero;
                }
            }
            
            return(ret);
        }



        /// <summary>
        /// Same flow as the two-argument overload, but bImplicitEnlistment is passed to the back
        /// end; with OraMTSImpl that routes through ConnectionDispenser.Enlist instead of calling
        /// OpsCon.Enlist directly.
        /// </summary>
        internal static unsafe int EnlistDistributedTransaction(OpoConCtx opoConCtx, 
                                                System.Transactions.Transaction txn,
                                                bool bImplicitEnlistment)
        {
            int ret = -1;

            try
            {
                ConnectionDispenser.SetUnmarshalPasswords(opoConCtx);

                ret = s_dtcImpl.EnlistDistributedTransaction(opoConCtx, 
                                                     txn, bImplicitEnlistment);

                if(ret == 0)
                {
                    opoConCtx.m_systemTransaction = txn;
                    opoConCtx.m_txnid = txn.TransactionInformation.LocalIdentifier;
                }

            }
            finally
            {
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->passw)
                {
                Marshal.ZeroFreeGlobalAllocUnicode(opoConCtx.pOpoConValCtx->passw);
                opoConCtx.pOpoConValCtx->passw = IntPtr.Zero;
                }
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->proxyPassw)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(
                            opoConCtx.pOpoConValCtx->proxyPassw);
                    opoConCtx.pOpoConValCtx->proxyPassw = IntPtr.Zero;
                }
            }
            
            return(ret);
        }

        /// <summary>
        /// Forwards all four arguments unchanged; what is done with txnLocalId and pooledConCtx is
        /// up to the back end.
        /// </summary>
        internal static void RegisteringTransactionCompletedEventForRP(
                                System.Transactions.Transaction txn, 
                                string  txnLocalId,
                                OracleResourceHolder orh, 
                                PooledConCtx pooledConCtx)
        {
            s_dtcImpl.RegisteringTransactionCompletedEventForRP(txn, txnLocalId,
                                                        orh, pooledConCtx);
        }

        internal static void RegisteringTransactionCompletedEventForOraConn(
                                System.Transactions.Transaction txn, 
                                string  txnLocalId,
                                OracleConnection conn, 
                                PooledConCtx pooledConCtx)
        {
            s_dtcImpl.RegisteringTransactionCompletedEventForOraConn(txn, txnLocalId,
                                                        conn, pooledConCtx);
        }

        /// <summary>
        /// Reverses RegisteringTransactionCompletedEventForOraConn for the same transaction and
        /// connection.
        /// </summary>
        internal static void DeRegisteringTransactionCompletedEventForOraConn(
                                System.Transactions.Transaction txn, 
                                OracleConnection conn, 
                                PooledConCtx pooledConCtx)
        {
            s_dtcImpl.DeRegisteringTransactionCompletedEventForOraConn(txn,
                                                        conn, pooledConCtx);
        }

        ///////////////////////// End Public To IDTCBaseImpl ///////////////////

    }

    
    /// <summary>
    /// Back end used when managed DTC is not configured; it has no fields of its own, so all state
    /// lives on the OracleConnection, its PromotableTxnMgr and the OpoConCtx passed in.
    /// </summary>
    internal class OraMTSImpl : IDTCBaseImpl
    {
        

        //=========================================================================
        // EnlistPSPE () It will invoke the EnlistPromotableSinglePhase function which;
        //               - Puts current connection under the Transaction PSPE
        //=========================================================================
        public unsafe bool EnlistPSPE(OracleConnection conn, 
                                      System.Transactions.Transaction txn,  
                                      bool bDbSupportPromotion)
        {

            bool ret = false;
            
            // The manager is created once per connection and reused on later enlistments; the
            // credentials below are copied on every call, so it carries the connection's current
            // ones.
            if (conn.m_promoteTxnMgr == null)
            {
                conn.m_promoteTxnMgr = new PromotableTxnMgr();
            }
            
            conn.m_promoteTxnMgr.m_orclCredential =  conn.m_orclCredential;
            conn.m_promoteTxnMgr.m_opaquePassw = conn.m_opaquePassw;
            conn.m_promoteTxnMgr.m_opaqueProxyPassw = conn.m_opaqueProxyPassw;

            // System.Transactions returns false when the transaction already has a promotable
            // single-phase or durable enlistment; in that case false goes back to the caller and
            // nothing is recorded.
            ret = txn.EnlistPromotableSinglePhase(conn.m_promoteTxnMgr);

            if(ret == true)
            {
                // put this entry into the static hashtable
                try
                {
                // Records whether the database supports promotion and the context's PSPE value
                // under the transaction's local identifier. Any exception from Add, such as one
                // for a key already present, is swallowed, so ret stays true even when no entry
                // was stored.
                OracleConnection.m_pspePrimaryResourceEntry.Add(txn.TransactionInformation.LocalIdentifier,   //key
                                                new PSPEPrimaryConnectionInfo(  bDbSupportPromotion, 
                                                conn.m_opoConCtx.pOpoConValCtx->PSPE));                    //value
                }
                catch
                {
                    // ignore ? Most likely reason is already added primary connection
                }
            }
            
            return(ret);
        }

        //=========================================================================
        // PSPEStartLocalTransaction () It will invoke BeginTransaction() for local optimization
        //=========================================================================
        public void PSPEStartLocalTransaction(OracleConnection conn)
        {
            // Stores the new local OracleTransaction on the manager; if EnlistPSPE has not run for
            // this connection, m_promoteTxnMgr is null and this throws NullReferenceException.
            conn.m_promoteTxnMgr.m_oraTransaction = conn.BeginTransaction();
        }

        //=========================================================================
        // SetPSPE () It will copy the connection contexts and invoke
        //             ConnectionDispenser.CopyPooledConCtx for local optimization
        //=========================================================================
        public unsafe void SetPSPE(OracleConnection conn)
        {
            // The manager receives the connection's native context handles and a copy of its
            // pooled value context; if m_promoteTxnMgr is null, the cast yields null and the next
            // assignment throws.
            PromotableTxnMgr ptxnmgr  = (PromotableTxnMgr)(conn.m_promoteTxnMgr);
            ptxnmgr.m_opsConCtx       = conn.m_opoConCtx.opsConCtx;
            ptxnmgr.m_opsErrCtx       = conn.m_opoConCtx.opsErrCtx;
            ptxnmgr.m_opoConRefCtx    = conn.m_opoConCtx.opoConRefCtx;
            ConnectionDispenser.CopyPooledConCtx(ref ptxnmgr.m_pOpoConValCtx, 
                                                 conn.m_opoConCtx.pOpoConValCtx);
            // The flag is set after the copy, so it is written to both the connection's value
            // context and the manager's copy rather than carried over.
            conn.m_opoConCtx.pOpoConValCtx->InMtsTxn = (byte)1;
            ptxnmgr.m_pOpoConValCtx->InMtsTxn = (byte)1;

        }

        public unsafe int EnlistDistributedTransaction(OpoConCtx opoConCtx, 
                                                System.Transactions.Transaction txn) 
        {
            int ret = -1;
            try
            {
               

                // GetDtcTransaction promotes the System.Transactions transaction to MSDTC if it is
                // not already promoted; the cast gives the native layer the COM ITransaction to
                // enlist in.
                opoConCtx.opoConRefCtx.pITransaction  = 
		                          (ITransaction)TransactionInterop.
                                                GetDtcTransaction(txn);

		        ConnectionDispenser.SetUnmarshalPasswords(opoConCtx);
                    
                // Enlists directly through the native connection, using the transaction reference
                // just stored on opoConRefCtx; its status code is returned as is.
                ret = OpsCon.Enlist(opoConCtx.opsConCtx, 
				                    opoConCtx.pOpoConValCtx,
				                    opoConCtx.opoConRefCtx);

            }
            finally
            {
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->passw)
                {
                Marshal.ZeroFreeGlobalAllocUnicode(opoConCtx.pOpoConValCtx->passw);
                opoConCtx.pOpoConValCtx->passw = IntPtr.Zero;
                }
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->proxyPassw)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(
                            opoConCtx.pOpoConValCtx->proxyPassw);
                    opoConCtx.pOpoConValCtx->proxyPassw = IntPtr.Zero;
                }
            }
            
            return(ret);
        }

        // MELTALIN.NET UDTC implementation.
        // This Function handles EnlistDistributedTransaction
        // It gets the DTC transaction and calls ConnectionDispenser.Enlist()
        public unsafe int EnlistDistributedTransaction(OpoConCtx opoConCtx,
                                                System.Transactions.Transaction txn,
                                                bool bImplicitEnlistment)
        {
            int ret = -1;
            
            try
            {
                opoConCtx.opoConRefCtx.pITransaction  = 
		                          (ITransaction)TransactionInterop.
                                                GetDtcTransaction(txn); 

                ConnectionDispenser.SetUnmarshalPasswords(opoConCtx);
        
                // Unlike the two-argument overload, enlistment goes through ConnectionDispenser,
                // which also receives whether the enlistment is implicit.
                ret = ConnectionDispenser.Enlist(opoConCtx, bImplicitEnlistment);
            }
            finally
            {
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->passw)
                {
                Marshal.ZeroFreeGlobalAllocUnicode(opoConCtx.pOpoConValCtx->passw);
                opoConCtx.pOpoConValCtx->passw = IntPtr.Zero;
                }
                if (IntPtr.Zero != opoConCtx.pOpoConValCtx->proxyPassw)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(
                            opoConCtx.pOpoConValCtx->proxyPassw);
                    opoConCtx.pOpoConValCtx->proxyPassw = IntPtr.Zero;
                }
            }
            
            return(ret);
        }


        // This Function handles Delist
        // we do not call Connection dispenser BECAUSE
        // Connection dispenser delist is a little more complex than just
        // dec ref count
        // it also checks for connection pooling, etc.  So whatever needs to
        // be handled there.
        public unsafe int Delist(OpoConCtx opoConCtx)
        {
            int ret = -1;
            
            // Delisting reuses the same OpsCon.Enlist call as enlistment but with the transaction
            // reference cleared to null; the native result is returned unchanged.
            opoConCtx.opoConRefCtx.pITransaction  = null;
            
            ret = OpsCon.Enlist(opoConCtx.opsConCtx, 
                                opoConCtx.pOpoConValCtx,
                                opoConCtx.opoConRefCtx);
            
            return(ret);
        }

        public int DelistPromotedTxn(OpoConCtx opoConCtx)
        {
            int ret = -1;
            // Only the native connection handle is needed here; no transaction reference or
            // passwords are set up for this call.
            ret = OpsCon.DelistPromotedTxn(opoConCtx.opsConCtx);
            return(ret);
        }

        public void RegisteringTransactionCompletedEventForRP(
                                System.Transactions.Transaction txn, 
                                string  txnLocalId,
                                OracleResourceHolder orh, 
                                PooledConCtx pooledConCtx) 
        {
            // Each call adds another subscription, so calling this twice for the same holder makes
            // its TransactionCompleted run twice.
            txn.TransactionCompleted    +=   new 
                    TransactionCompletedEventHandler(orh.TransactionCompleted);
        }

        public void RegisteringTransactionCompletedEventForOraConn(
                                System.Transactions.Transaction txn, 
                                string  txnLocalId,
                                OracleConnection conn, 
                                PooledConCtx pooledConCtx)
        {
            // register for TransactionCompleted event to call ConnectionDispenser.Delist()
            txn.TransactionCompleted    +=   new 
                    TransactionCompletedEventHandler(conn.TransactionComplete);
        }

        public void DeRegisteringTransactionCompletedEventForOraConn(
                                System.Transactions.Transaction txn, 
                                OracleConnection conn, 
                                PooledConCtx pooledConCtx)
        {
            // Deregister from the TransactionCompleted event
           txn.TransactionCompleted    -=   new 
                    TransactionCompletedEventHandler(conn.TransactionComplete);
        }
        
    }
    

}
