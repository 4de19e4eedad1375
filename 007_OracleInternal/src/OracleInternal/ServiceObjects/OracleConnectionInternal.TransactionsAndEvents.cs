/*
 * Implements the internal connection's entry points for local transactions, sharding keys,
 * disposal, event dispatch and schema metadata loading. Commit, both Rollback overloads and Save
 * run the same guard sequence before handing work to the transaction implementation: disposed,
 * then closed, then enlisted in a distributed transaction. Each of them attaches the caller's
 * call-history record to that implementation only for the length of the call. The event helpers
 * forward to handlers stored on the public connection object (m_proxy), or, for HA events, to one
 * static handler shared by all connections. The metadata helpers load an embedded XML resource
 * into m_metaDataCollectionDS, and PopulateSupportedDataRows filters it by database version. Most
 * methods wrap their work in entry and exit trace records gated by the provider trace level.
 */
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Client = Oracle.ManagedDataAccess.Client;

namespace OracleInternal.ServiceObjects
{
    internal partial class OracleConnectionInternal
    {
#pragma warning restore 1591  
        #region Internal Sharding Related Methods

        /// <summary>
        ///  Set the shardingKey and superShardingKey for the connection
        /// </summary>
        /// <param name="shardingKey"></param>
        /// <param name="superShardingKey"></param>
        public void SetShardingKey(Client.OracleShardingKey shardingKey, Client.OracleShardingKey superShardingKey)
        {
            // Sharding keys can be set only while the connection is closed. Any other state throws
            // before either key object is touched.
            if (m_connectionState != ConnectionState.Closed)
            {
                throw new InvalidOperationException();
            }
            // A null argument leaves the matching stored key as it was. The two keys are handled
            // independently, so passing only a super sharding key keeps whatever sharding key was
            // set earlier.
            if (shardingKey != null)
            {
                // Build runs before encoding, and the encoded Base64 string is stored next to the
                // key object it came from.
                shardingKey.Build();
                string shardingKeyB64 = shardingKey.EncodeKeyinB64Format();
                // When encoding returns null, neither the key object nor its string is stored. The
                // pair of fields therefore stays consistent and keeps any earlier values.
                if (shardingKeyB64 != null)
                {
                    m_shardKey = shardingKey;
                    m_ShardingKeyB64 = shardingKeyB64;
                }
            }
            if (superShardingKey != null)
            {
                // The flag is set on the caller's object before Build, so the key is built as a
                // super sharding key. The caller's instance is changed in place.
                superShardingKey.IsSuperShardingKey = true;
                superShardingKey.Build();
                string superShardingKeyB64 = superShardingKey.EncodeKeyinB64Format();
                if (superShardingKeyB64 != null)
                {
                    m_shardGroupKey = superShardingKey;
                    m_SuperShardingKeyB64 = superShardingKeyB64;
                }
            }
        }

        #endregion

#pragma warning restore 1591  
        #region OracleInternal internal functions and properties

        /// <summary>
        /// Commits whatever the connection has pending: first a sessionless transaction if one is
        /// associated, then the local transaction if one is open. Failures go through HandleError
        /// and are rethrown, with one exception. An OracleException whose logical transaction
        /// reports both a completed user call and a done commit is swallowed, and Commit returns
        /// normally.
        /// </summary>
        internal void Commit(CallHistoryRecord callHistoryRecord)
        {
            if (ProviderConfig.m_bTraceLevelPublic == true)
            {
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnection, 
                    OracleTraceFuncName.Commit, TraceObj);   
            }
            // Only the local transaction's Commit fills this, through its out parameter. If the
            // failure happens before that call, or on the sessionless path, HandleError receives
            // null.
            OracleLogicalTransaction oracleLogicalTransaction = null;
            try
            {
                // The guards run in this order: disposed, closed, distributed. A disposed
                // connection reports ObjectDisposedException even when it is also closed.
                if (m_disposed == true)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (State == ConnectionState.Closed)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                                                               (ResourceStringConstants.OBJECT_CLOSED));       
                }
                // A connection enlisted in a distributed (MTS) transaction cannot commit locally.
                // A context object whose type is None does not count as enlisted and passes this
                // check.
                if (this.m_oracleConnectionImpl.m_mtsTxnCtx != null && 
                    this.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate == true)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, 
                            OracleTraceFuncName.Commit, TraceObj, new string[]{"Cannot call OracleConnection.Commit method when the connection is enlisted (either implicitly or explicitly) in a distributed txn"});
                    }
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                        (ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
                }

                try
                {
                    // Both branches can run in one call. The sessionless transaction is committed
                    // first, and if that throws, the local transaction is not committed in this
                    // call.
                    if (IsAssociatedWithSessionlessTransaction)
                    {
                        if (ProviderConfig.m_bTraceLevelPrivate == true)
                        {
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
                                OracleTraceFuncName.Commit, TraceObj, new string[] { "Committing the sessionless transaction with TxnID=" + SessionlessTxnImpl.TransactionID});
                        }
                        SessionlessTxnImpl.Commit(m_proxy);
                    }
                    if (IsInTransaction)
                    {
                        // The record is attached just before the commit. The finally below clears
                        // it whether the commit succeeds or throws, so it never outlives this
                        // call.
                        this.m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = callHistoryRecord;
                        this.m_oracleConnectionImpl.m_oracleTransactionImpl.Commit(this.m_proxy, out oracleLogicalTransaction);
                    }
                }
                finally
                {
                    // The null checks keep the cleanup from throwing a NullReferenceException of
                    // its own, which would replace the exception being propagated from the try
                    // block.
                    if (this.m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleTransactionImpl != null)
                        this.m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = null;
                }
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, 
                    OracleTraceFuncName.Commit, TraceObj, e, oracleLogicalTransaction);
                
                // Example: an OracleException whose logical transaction has UserCallCompleted true
                // and Committed true is not rethrown, so Commit returns normally. If either value
                // is false, or the logical transaction is null, the exception is rethrown. Any
                // exception that is not an OracleException is always rethrown.
                if (e is OracleException)
                {
                    if (((OracleException)e).OracleLogicalTransaction == null ||
                        ((OracleException)e).OracleLogicalTransaction.UserCallCompleted != true ||
                        ((OracleException)e).OracleLogicalTransaction.Committed != true)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // The exit record sits in the finally, so it is written on success and on failure
                // alike, and it pairs with the entry record above.
                if (ProviderConfig.m_bTraceLevelPublic == true)
                {
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleConnection, 
                        OracleTraceFuncName.Commit, TraceObj);
                }
            }
        }

        #region Rollback

        /// <summary>
        /// Rolls back pending work with the same guards and the same order as Commit: the
        /// sessionless transaction first, then the local transaction if one is open. The
        /// call-history record is attached and cleared in the same way.
        /// </summary>
        public void Rollback(CallHistoryRecord callHistoryRecord)
        {
            if (ProviderConfig.m_bTraceLevelPublic == true)
            {
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, 
                    OracleTraceClassName.OracleConnection, OracleTraceFuncName.Rollback, TraceObj);   
            }
            // Only the local transaction's Rollback fills this, through its out parameter. It
            // stays null for failures raised before that point.
            OracleLogicalTransaction oracleLogicalTransaction = null;
            try
            {
                if (m_disposed == true)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (State == ConnectionState.Closed)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                                                               (ResourceStringConstants.OBJECT_CLOSED));       
                }

                // Rolling back locally is refused while the connection is enlisted in a
                // distributed transaction, just as committing is.
                if (this.m_oracleConnectionImpl.m_mtsTxnCtx != null && 
                    this.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate == true)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, 
                            OracleTraceClassName.OracleConnection, 
                            OracleTraceFuncName.Rollback, TraceObj, new string[]{"Cannot call OracleConnection.Rollback method when the connection is enlisted (either implicitly or explicitly) in a distributed txn"});
                    }
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                        (ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
                }
                try
                {
                    // If the sessionless rollback throws, the local rollback below does not run in
                    // this call.
                    if (IsAssociatedWithSessionlessTransaction)
                    {
                        if (ProviderConfig.m_bTraceLevelPrivate == true)
                        {
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
                                OracleTraceFuncName.Commit, TraceObj, new string[] { "Rolling back the sessionless transaction with TxnID=" + SessionlessTxnImpl.TransactionID});
                        }
                        SessionlessTxnImpl.Rollback(m_proxy);
                    }
                    if (IsInTransaction)
                    {
                        this.m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = callHistoryRecord;
                        this.m_oracleConnectionImpl.m_oracleTransactionImpl.Rollback(this.m_proxy, out oracleLogicalTransaction);
                    }
                }
                finally
                {
                    if (this.m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleTransactionImpl != null)
                        this.m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = null;
                }
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, 
                                 OracleTraceFuncName.Rollback, TraceObj, e, oracleLogicalTransaction);

                // Uses the same swallowing rule as Commit. Only an OracleException whose logical
                // transaction shows a completed user call and Committed true is kept from
                // propagating. Everything else is rethrown after HandleError.
                if (e is OracleException)
                {
                    if (((OracleException)e).OracleLogicalTransaction == null ||
                        ((OracleException)e).OracleLogicalTransaction.UserCallCompleted != true ||
                        ((OracleException)e).OracleLogicalTransaction.Committed != true)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPublic == true)
                {
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit,
                        OracleTraceClassName.OracleConnection, OracleTraceFuncName.Rollback, TraceObj);
                }
            }
        }
        
        /// <summary>
        /// Rolls back to a named savepoint. Unlike the parameterless overload, it has no
        /// sessionless handling and no IsInTransaction check: it passes the name straight to the
        /// transaction implementation. Every exception is rethrown after tracing.
        /// </summary>
        public void Rollback(CallHistoryRecord callHistoryRecord, string savePointName)
        {
            if (ProviderConfig.m_bTraceLevelPublic == true)
            {
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry,
                    OracleTraceClassName.OracleConnection, OracleTraceFuncName.Rollback, TraceObj);   
            }

            try
            {
                if (m_disposed == true)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                
                if (State == ConnectionState.Closed)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                                                               (ResourceStringConstants.OBJECT_CLOSED));       
                }

                if (this.m_oracleConnectionImpl.m_mtsTxnCtx != null && 
                    this.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate == true)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, 
                            OracleTraceClassName.OracleConnection, 
                            OracleTraceFuncName.Rollback, TraceObj, new string[]{"Cannot call OracleConnection.Rollback method when the connection is enlisted (either implicitly or explicitly) in a distributed txn"});
                    }
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                        (ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
                }

                // The record is attached before the rollback and cleared in the finally below, as
                // in Commit.
                m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = callHistoryRecord;
                this.m_oracleConnectionImpl.m_oracleTransactionImpl.Rollback(this.m_proxy, savePointName);
            }
            catch (Exception e)
            {
                // Null is passed as the logical transaction because this path never obtains one.
                // The rethrow is unconditional.
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error, 
                                             OracleTraceClassName.OracleConnection, 
                                             OracleTraceFuncName.Rollback, TraceObj, e, null);
                throw;
            }
            finally
            {
                // Clearing the record shares this finally with the exit trace. It runs even when a
                // guard above threw, so the null checks keep the cleanup from failing on its own.
                if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleTransactionImpl != null )
                    m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = null;
                
                if (ProviderConfig.m_bTraceLevelPublic == true)
                {
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, 
                        OracleTraceClassName.OracleConnection, OracleTraceFuncName.Rollback, TraceObj);
                }
            }
        }

        #endregion
        #region Save

        /// <summary>
        /// Creates a named savepoint in the current local transaction through the transaction
        /// implementation. The guards and the handling of the call-history record match the
        /// savepoint overload of Rollback, and every exception is rethrown.
        /// </summary>
        public void Save(CallHistoryRecord callHistoryRecord, string savePointName)
        {
            if (ProviderConfig.m_bTraceLevelPublic == true)
            {
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, 
                                OracleTraceClassName.OracleConnection, OracleTraceFuncName.Save, TraceObj);   
            }

            try
            {
                if (m_disposed == true)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                
                if (State == ConnectionState.Closed)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                                                               (ResourceStringConstants.OBJECT_CLOSED));       
                }

                // Savepoints are refused while the connection is enlisted in a distributed
                // transaction, in line with Commit and Rollback.
                if (this.m_oracleConnectionImpl.m_mtsTxnCtx != null && 
                    this.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate == true)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, 
                            OracleTraceClassName.OracleConnection, 
                            OracleTraceFuncName.Save, TraceObj, new string[]{"Cannot call OracleConnection.Save method when the connection is enlisted (either implicitly or explicitly) in a distributed txn"});
                    }
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                        (ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
                }
                
                m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = callHistoryRecord;
                this.m_oracleConnectionImpl.m_oracleTransactionImpl.Save(this.m_proxy, savePointName);
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error, 
                                OracleTraceClassName.OracleConnection, OracleTraceFuncName.Save, TraceObj, e, null);
                throw;
            }
            finally
            {
                if(m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleTransactionImpl != null )
                    m_oracleConnectionImpl.m_oracleTransactionImpl.m_callHistoryRecord = null;
                
                if (ProviderConfig.m_bTraceLevelPublic == true)
                {
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, 
                                OracleTraceClassName.OracleConnection, OracleTraceFuncName.Save, TraceObj);
                }
            }
        }

        #endregion
        #region AccessIsolationLevel

        /// <summary>
        /// Changes the connection's isolation level. This works only on a connection that is open
        /// and not disposed, with no local transaction in progress. It has no trace records, and
        /// its exceptions propagate directly without HandleError.
        /// </summary>
        internal void SetIsolationLevel(IsolationLevel isolationLevel, CallHistoryRecord callHistoryRecord = null)
        {
            if (m_disposed == true)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // This reads the raw state field where the transaction methods use the State property,
            // and it reports CON_CLOSED rather than OBJECT_CLOSED.
            if (m_connectionState == ConnectionState.Closed)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                                                           (ResourceStringConstants.CON_CLOSED));
            }

            // The level cannot change while a local transaction is open. Callers must commit or
            // roll back first.
            if (IsInTransaction)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg
                                            (ResourceStringConstants.CON_CURRENTLY_IN_TRANSACTION));
            }
            switch (isolationLevel)
            {
                // Only ReadCommitted and Serializable are accepted. For example, RepeatableRead or
                // Snapshot reaches the default branch and throws ArgumentException naming
                // isolationLevel, and nothing is changed.
                case IsolationLevel.ReadCommitted:
                case IsolationLevel.Serializable:
                {
                    m_isolationLevel = isolationLevel;

                    // The flag records that an explicit level was chosen. It is kept apart from
                    // the level value itself.
                    m_isIsolationLevelSet = true;

                    // The stored level and the flag are already updated when the switch call is
                    // made on the implementation object.
                    this.m_oracleConnectionImpl.SwitchIsolationLevel(m_isolationLevel, 
                                                                     false, callHistoryRecord);
                    break;
                }
                default:
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg
                                       (ResourceStringConstants.CON_INVALID_ISO_LEVEL), "isolationLevel");
            }  
        }

        #endregion AccessIsolationLevel

        #region OracleInternal supporting functions and properties
        
        /// <summary>
        /// The DbConnection-style entry point. It maps Unspecified to ReadCommitted and delegates
        /// to BeginTransaction, tracing any failure before rethrowing it.
        /// </summary>
        internal DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (ProviderConfig.m_bTraceLevelPublic == true)
            {
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, 
                                     OracleTraceClassName.OracleConnection, 
                                     OracleTraceFuncName.BeginDbTransaction, TraceObj);
            }
            DbTransaction oracleTransaction = null;
            try
            {
                // Example: Unspecified becomes ReadCommitted, while Serializable or ReadCommitted
                // is passed through unchanged.
                if (IsolationLevel.Unspecified == isolationLevel)
                {
                    isolationLevel = IsolationLevel.ReadCommitted;
                }
                oracleTransaction = this.BeginTransaction(isolationLevel);
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error, 
                                    OracleTraceClassName.OracleConnection, 
                                    OracleTraceFuncName.BeginDbTransaction, TraceObj, e, null);
                throw;
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPublic == true)
                {
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, 
                                     OracleTraceClassName.OracleConnection, 
                                     OracleTraceFuncName.BeginDbTransaction, TraceObj);
                }
            }
            return oracleTransaction;
        }
        #region Dispose
        /// <summary>
        /// Marks the object disposed, blanks its descriptive strings, counts GC reclaims, closes
        /// the connection and suppresses finalization. Each step has its own try, so one failure
        /// does not skip the later steps. The outer catch swallows everything, so Dispose never
        /// throws to its caller.
        /// </summary>
        internal void Dispose(bool disposing)
        {
            try
            {
                if (ProviderConfig.m_bTraceLevelPublic == true)
                {
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Free, 
                    OracleTraceClassName.OracleConnection, OracleTraceFuncName.Dispose, TraceObj, new string[]{disposing ? string.Empty : " GC"});   
                }

                // The flag is set first. Later calls to Commit, Rollback or Save then fail with
                // ObjectDisposedException, even if Close below fails.
                m_disposed = true;
                m_dataSource = string.Empty;
                m_serverVersion = string.Empty;
                m_serviceName = string.Empty;
                m_pdbName = string.Empty;
                m_appEdition = string.Empty;
                m_userProvidedConEditionName = string.Empty;
                // This becomes true when the connection is already closed and has no
                // implementation object. In that case both the metrics updates and Close are
                // skipped.
                bool isProxyForMts = false;

                try
                {
                    if (m_connectionState == ConnectionState.Closed && this.m_oracleConnectionImpl == null)
                    {
                        isProxyForMts = true;
                    }
                    // Reclaimed connection which happens during GC
                    try
                    {
                        // disposing is false on the finalizer path, which counts as a reclaimed
                        // connection. The metrics counter is then always incremented, and the
                        // performance counter only when that counter is enabled.
                        if (!disposing && !isProxyForMts)
                        {
                            OraclePool.MetricsCounterIncrement(OraclePerfParams.CounterIndex
                                .NumberOfReclaimedConnections,
                                this.m_oracleConnectionImpl, this.m_oracleConnectionImpl.m_cp);
                        }
                        if (!disposing && !isProxyForMts && OraclePool.m_bPerfNumberOfReclaimedConnections == true)
                        {
                            OraclePool.PerformanceCounterIncrement(OraclePerfParams.CounterIndex
                                .NumberOfReclaimedConnections,
                                this.m_oracleConnectionImpl, this.m_oracleConnectionImpl.m_cp);
                        }
                    }
                    catch (Exception e)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic == true)
                        {
                            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error,
                        OracleTraceClassName.OracleConnection, OracleTraceFuncName.Dispose, TraceObj, new string[]{e.ToString()});   
                        }
                    }
                    // A failing Close is only traced. The SuppressFinalize step below still runs.
                    if (!isProxyForMts)
                    {
                        try
                        {
                            Close();
                        }
                        catch (Exception e)
                        {
                            if (ProviderConfig.m_bTraceLevelPublic == true)
                            {
                                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error,
                                OracleTraceClassName.OracleConnection, OracleTraceFuncName.Dispose, TraceObj, new string[]{e.ToString()});   
                            }
                        }
                    }
                    try
                    {
                        // This stops the finalizer from running for this object later, so disposal
                        // work is not repeated.
                        GC.SuppressFinalize(this);
                    }
                    catch (Exception e)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic == true)
                        {
                            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error,
                            OracleTraceClassName.OracleConnection, OracleTraceFuncName.Dispose, TraceObj, new string[]{e.ToString()});   
                        }
                    }
                }
                catch (Exception e)
                {
                    if (ProviderConfig.m_bTraceLevelPublic == true)
                    {
                        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error,
                        OracleTraceClassName.OracleConnection, OracleTraceFuncName.Dispose, TraceObj, new string[]{e.ToString()});   
                    }
                }
            }
            catch 
            {}
        }
        #endregion Dispose
        /// <summary>
        /// Returns a new OracleCommand with empty command text. It is bound to the public
        /// connection m_proxy, not to this internal object.
        /// </summary>
        internal DbCommand CreateDbCommand()
        {
            if (ProviderConfig.m_bTraceLevelPrivate == true)
            {
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, 
                                                     OracleTraceClassName.OracleConnection, 
                                                     OracleTraceFuncName.CreateDbCommand, TraceObj);   
            }

            DbCommand dbCommand = null;
            try
            {
                // The command is built around m_proxy, so it refers to the same connection object
                // that user code holds.
                dbCommand = new Client.OracleCommand("", m_proxy);
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error, 
                                                      OracleTraceClassName.OracleConnection, 
                                                      OracleTraceFuncName.CreateDbCommand, TraceObj, e, null);
                throw;
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate == true)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, 
                                                  OracleTraceClassName.OracleConnection, 
                                                  OracleTraceFuncName.CreateDbCommand, TraceObj);   
                }            
            }
            return dbCommand;
        }
        
        /// <summary>
        /// Raises the public connection's StateChange handler with m_proxy as the sender. An
        /// exception thrown by a user handler is traced and then rethrown to whoever triggered the
        /// state change.
        /// </summary>
        internal void OnStateChange(StateChangeEventArgs eventArgs)
        {
            if (ProviderConfig.m_bTraceLevelPrivate == true)
            {
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, 
                                      OracleTraceClassName.OracleConnection, 
                                      OracleTraceFuncName.OnStateChange, TraceObj);   
            }

            try
            {
                // With no subscribers, the handler is null and nothing is raised.
                if (m_proxy.m_stateChangeEventHandler != null)
                {
                    m_proxy.m_stateChangeEventHandler(m_proxy, eventArgs);
                }
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error, 
                                      OracleTraceClassName.OracleConnection, 
                                      OracleTraceFuncName.OnStateChange, TraceObj, e, null);
                throw;
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate == true)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, 
                                     OracleTraceClassName.OracleConnection, 
                                     OracleTraceFuncName.OnStateChange, TraceObj);   
                }
            }
        }

        /// <summary>
        /// Invokes the public connection's open handler. It passes only the event arguments, with
        /// no sender. A handler's exception is traced and rethrown.
        /// </summary>
        internal void OnConnectionOpen(Client.OracleConnectionOpenEventArgs eventArgs)
        {
            if (ProviderConfig.m_bTraceLevelPrivate == true)
            {
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, 
                               OracleTraceClassName.OracleConnection, 
                               OracleTraceFuncName.OnConnectionOpen, TraceObj);   
            }

            try
            {
                if (m_proxy.m_conOpenEventHandler != null)
                {
                    m_proxy.m_conOpenEventHandler(eventArgs);
                }
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error, 
                                     OracleTraceClassName.OracleConnection, 
                                     OracleTraceFuncName.OnConnectionOpen, TraceObj, e, null);
                throw;
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate == true)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, 
                                OracleTraceClassName.OracleConnection, 
                                OracleTraceFuncName.OnConnectionOpen, TraceObj);   
                }
            }
        }

        /// <summary>
        /// Static dispatcher for HA events. The state object must be an OracleHAEventArgs; anything
        /// else fails the cast, and the InvalidCastException is traced and rethrown. The handler is
        /// a static field on OracleConnection, so one handler list serves every connection in the
        /// process.
        /// </summary>
        internal static void OnHAEvent(Object state)
        {
            if (ProviderConfig.m_bTraceLevelPublic == true)
            {
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, 
                             OracleTraceClassName.OracleConnection, 
                             OracleTraceFuncName.OnHAEvent, null);   
            }

            try
            {
                // The cast runs inside the try, so a bad state object goes through HandleError
                // like any handler failure.
                OracleHAEventArgs eventArgs = (OracleHAEventArgs)state;
                if (Client.OracleConnection.m_haEventHandler != null)
                {
                    Client.OracleConnection.m_haEventHandler(eventArgs);
                }
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error, 
                                   OracleTraceClassName.OracleConnection, 
                                   OracleTraceFuncName.OnHAEvent, null, e, null);
                throw;
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate == true)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, 
                                    OracleTraceClassName.OracleConnection, 
                                    OracleTraceFuncName.OnHAEvent, null);   
                }
            }
        }
        
        /// <summary>
        /// Reads the major version from the implementation object on every access rather than
        /// caching it. It therefore needs that object to be present.
        /// </summary>
        internal int m_majorVersion
        {
            get
            {
                return this.m_oracleConnectionImpl.DatabaseMajorVersion;
            }
        }

        /// <summary>
        /// Reads the minor version from the implementation object on every access, as
        /// m_majorVersion does for the major version.
        /// </summary>
        internal int m_minorVersion
        {
            get
            {
                return this.m_oracleConnectionImpl.DatabaseMinorVersion;
            }
        }

        /// <summary>
        /// Copies one metadata collection from m_metaDataCollectionDS into dt. Only the rows that
        /// SupportedInCurrentVersion accepts for normalizedDBVersion are copied. dt must not
        /// already hold columns with the same names, and the source table must have MaximumVersion
        /// and MinimumVersion columns.
        /// </summary>
        private void PopulateSupportedDataRows(DataTable dt, string collectionName, 
                                                    string normalizedDBVersion)
        {
            int NumOfColumns = m_metaDataCollectionDS.
                Tables[collectionName].Columns.Count;
            // Only each column's name and type are copied, in source order. Index i therefore
            // means the same column in both tables in the row loop below.
            for(int i=0;i<NumOfColumns;i++)
            {
                DataColumn col=new DataColumn();
                col.ColumnName=m_metaDataCollectionDS.Tables[collectionName].
                    Columns[i].ColumnName;
                col.DataType=  m_metaDataCollectionDS.Tables[collectionName].
                    Columns[i].DataType;
                dt.Columns.Add(col);
            }

            foreach(DataRow r in m_metaDataCollectionDS.Tables[collectionName].
                Rows)
            {
                // Rows rejected for this version are left out entirely. If every row is rejected,
                // dt keeps its columns but has no rows.
                if(SupportedInCurrentVersion(r, normalizedDBVersion))
                {
                    DataRow newRow=dt.NewRow();
                    for(int i=0;i<NumOfColumns;i++)
                    {
                        // Values are copied by position. This works because dt's columns were
                        // added in the same order as the source table's columns.
                        newRow[i]=r[i];
                    }
                    dt.Rows.Add(newRow);
                }
            }

            // The version bounds are dropped only after every row is copied. Remove throws
            // ArgumentException if the source table lacked either column.
            dt.Columns.Remove("MaximumVersion");
            dt.Columns.Remove("MinimumVersion");
        }

        /// <summary>
        /// Loads the embedded metadata XML into m_metaDataCollectionDS. If the resource stream is
        /// not found, the dataset is left as it was.
        /// </summary>
        private void LoadMetaDataXmlDS()
        {
            Stream reader = null;

            if(reader == null)
            {
                reader = Assembly.GetExecutingAssembly().
                    GetManifestResourceStream(
                    "Oracle.ManagedDataAccess.src.Client.Resources.OracleMetadata.xml"
                    );
            }

            if (reader!= null)
            {
                XmlTextReader xmlReader = new XmlTextReader(reader);
                // A null resolver keeps XmlTextReader from fetching external resources, such as
                // DTDs or entities referenced by the document.
                xmlReader.XmlResolver = null;

                // ReadXml builds tables from the XML. PopulateSupportedDataRows later looks these
                // tables up by collection name.
                m_metaDataCollectionDS = new DataSet("DocumentElement");
                m_metaDataCollectionDS.ReadXml(xmlReader);

                xmlReader.Close();
            }
        }
        #endregion OracleInternal supporting functions and properties

        #endregion
    }
}
