/*
 * Part of the internal connection class. It resolves OCI settings through a fixed order of
 * precedence, exposes what is known about URL-provider connection strings, guards AutoCommit and
 * the transaction state, and manages request boundaries and asynchronous opening. The transaction
 * checks all read the shared fields m_oracleConnectionImpl, m_oraTransaction and the sessionless
 * flag, so their answers follow whichever physical connection is attached at the time.
 * CheckImplicitRequestBoundary relies on HasNoOpenHandles to decide whether the current request
 * can be ended and a new one begun. OpenAsync wraps OpenAsyncHelper in tracing spans and maps
 * cancellation errors. The helper rejects overlapping opens, runs OpenInternalAsync, and on one
 * credential error for pooled URL-type strings retries once with freshly fetched passwords.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.OpenTelemetry;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;
using OracleInternal.TTC;

namespace Oracle.ManagedDataAccess.Client
{
    internal partial class OracleConnectionInternal
    {
        /// <summary>
        /// Precedence is: a value the application set on this object, then the connection option's
        /// own value, then its SNO config, then the global OracleConfiguration value. For example,
        /// with no app value, an empty option value and an SNO config value "x", the result is "x".
        /// </summary>
        internal string GetOciCompartmentInternal(ConnectionOption connOption)
        {
            // When the app-set flag is on, m_ociCompartment is returned as it is, even if it is
            // null or empty, so the later fallbacks are never consulted.
            if (m_bOciCompartment_setByApp)
                return m_ociCompartment;

            // Null and empty both count as unset here. SNOConfig is dereferenced whenever the
            // option's own value is unset, so it must be non-null in that case.
            string compartment = !string.IsNullOrEmpty(connOption.OCICompartment)
                ? connOption.OCICompartment
                : connOption.SNOConfig.OciCompartment;

            if (!string.IsNullOrEmpty(compartment))
                return compartment;

            // Last fallback. The global value may itself be null or empty, and callers get it
            // unchanged.
            return OracleConfiguration.OciCompartment;
        }

        /// <summary>
        /// Uses the same four-level precedence as the compartment lookup: the app-set database, the
        /// option, the SNO config, then the global configuration.
        /// </summary>
        internal string GetOciDatabaseInternal(ConnectionOption connOption)
        {
            // As with the compartment, a value the app set wins even if it is empty.
            if (m_bOciDatabase_setByApp)
                return m_ociDatabase;

            string database = !string.IsNullOrEmpty(connOption.OCIDatabase)
                ? connOption.OCIDatabase
                : connOption.SNOConfig.OciDatabase;

            if (!string.IsNullOrEmpty(database))
                return database;

            return OracleConfiguration.OciDatabase;
        }

        /// <summary>
        /// There is no app-set override for the config file, so the chain starts at the connection
        /// option and ends at the global value.
        /// </summary>
        internal string GetOciConfigurationFileInternal(ConnectionOption connOption)
        {
            string configFile = !string.IsNullOrEmpty(connOption.OciConfigFile)
                ? connOption.OciConfigFile
                : connOption.SNOConfig.OciConfigurationFile;

            if (!string.IsNullOrEmpty(configFile))
                return configFile;

            return OracleConfiguration.OciConfigurationFile;
        }

        /// <summary>
        /// Uses the same three-level chain as the config file: the connection option, then the SNO
        /// config, then the global OracleConfiguration profile.
        /// </summary>
        internal string GetOciProfileInternal(ConnectionOption connOption)
        {
            string profile = !string.IsNullOrEmpty(connOption.OciProfile)
                ? connOption.OciProfile
                : connOption.SNOConfig.OciProfile;

            if (!string.IsNullOrEmpty(profile))
                return profile;

            return OracleConfiguration.OciProfile;
        }

        internal UrlProviderType ConnStrType
        {
            get { return m_connStrProviderType; }
        }

        internal UrlConnInfo UrlConnInfo
        {
            get { return m_urlConnInfo; }
        }

        internal bool IsUrlConnStrType
        {
            // Classification is delegated to ConnectionString's static helper, so this property
            // and OpenAsyncHelper's retry test agree on what counts as a URL type.
            get { return OracleInternal.ConnectionPool.ConnectionString.IsUrlConnStrType(m_connStrProviderType); }
        }

        internal bool IsStandardConnStrType
        {
            get { return OracleInternal.ConnectionPool.ConnectionString.IsStandardConnStrType(m_connStrProviderType); }
        }

        /// <summary>
        /// Copies connection properties from the URL connection info onto the proxy, passing
        /// bOverride through. It does nothing when either the info or the proxy is missing.
        /// </summary>
        internal void PopulateConnPropertiesFromConfig(bool bOverride)
        {
            if (UrlConnInfo != null && m_proxy != null)
                UrlConnInfo.PopulateConnProperties(m_proxy, bOverride);
        }

        /// <summary>
        /// After a physical connection is attached, the getter reports that connection's flag.
        /// Otherwise it reports the cached m_autoCommit.
        /// </summary>
        public bool AutoCommit
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException(GetType().Name);

                if (m_oracleConnectionImpl != null)
                    return m_oracleConnectionImpl.m_autoCommit;

                return m_autoCommit;
            }
            set
            {
                if (m_disposed)
                    throw new ObjectDisposedException(GetType().Name);

                // The setter refuses any change while a transaction exists. Checks run in order
                // (explicit BeginTransaction, distributed enlistment, sessionless), and the first
                // match decides which exception is thrown.
                if (m_oraTransaction != null)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.AutoCommit, TraceObj,
                            "Cannot set AutoCommit property when the connection is in an explicit txn through BeginTransaction");
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_EXPLICIT_TRANSACTION));
                }

                // A transaction context with a nonzero m_txnType is treated as an active
                // distributed enlistment. A null context or a type of 0 is not.
                if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_mtsTxnCtx != null && m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != 0)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.AutoCommit, TraceObj,
                            "Cannot set AutoCommit property when the connection is enlisted (either implicitly or explicitly) in a distributed txn");
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
                }

                if (IsAssociatedWithSessionlessTransaction)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.AutoCommit, TraceObj,
                            "Cannot set AutoCommit property when the connection is in an explicit txn through BeginSessionlessTrasnaction() or ResumeTransaction");
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_SESSIONLESS_TRANSACTION));
                }

                // The server is only touched when an impl is attached and the value really
                // changes. Setting the same value again only refreshes the cache.
                if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_autoCommit != value)
                {
                    // When switching from false to true, pending work is committed first, so it is
                    // not left uncommitted once autocommit takes over. Switching from true to
                    // false only flips the flag.
                    if (!m_oracleConnectionImpl.m_autoCommit && value)
                        Commit(null);

                    m_oracleConnectionImpl.SetAutoCommit(value);
                }
                // The cache is always updated, so the getter still reports the chosen value when
                // no impl is attached.
                m_autoCommit = value;
            }
        }

        /// <summary>
        /// Reports true if any one of four sources shows a transaction: a local server transaction,
        /// an explicit OracleTransaction, a distributed enlistment or a sessionless transaction.
        /// </summary>
        public bool IsInTransaction
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException(GetType().Name);

                bool inTransaction = false;
                // Without an attached impl the result is always false, even if m_oraTransaction is
                // set.
                if (m_oracleConnectionImpl != null)
                {
                    bool inLocalTxn = m_oracleConnectionImpl.CurrentlyInTransaction;
                    bool inDistributedTxn = m_oracleConnectionImpl.m_mtsTxnCtx != null && m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != 0;
                    bool inSessionlessTxn = IsAssociatedWithSessionlessTransaction;

                    if (inLocalTxn || m_oraTransaction != null || inDistributedTxn || inSessionlessTxn)
                        inTransaction = true;
                }
                return inTransaction;
            }
        }

        /// <summary>
        /// Acts as a gate before a sessionless transaction starts: it throws on the first failed
        /// condition and otherwise returns false. Support is read from the connImpl argument, while
        /// the later checks read the m_oracleConnectionImpl field.
        /// </summary>
        internal bool VerifyCanStartSessionlessTxnCriteria(OracleConnectionImpl connImpl)
        {
            if (!connImpl.SupportSessionlessTransaction)
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.VerifyConnNonTxnState, TraceObj,
                        "Database does not support sessionless transaction");
                // Error 26207 is raised when the connection reports no support for sessionless
                // transactions. This check comes before any transaction-state checks.
                throw new OracleException(26207, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(26207), -1);
            }

            // An explicit transaction, found through GetTransaction, blocks the start.
            if (GetTransaction() != null)
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.VerifyConnNonTxnState, TraceObj,
                        "Connection is in an explicit transaction through BeginTransaction()");
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_EXPLICIT_TRANSACTION));
            }

            if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_mtsTxnCtx != null && m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != 0)
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.VerifyConnNonTxnState, TraceObj,
                        "Connection is enlisted to System.Transaction");
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
            }

            if (IsAssociatedWithSessionlessTransaction)
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.VerifyConnNonTxnState, TraceObj,
                        "Connection is in an explicit transaction through BeginSessionlessTransaction() or ResumeTransaction");
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_SESSIONLESS_TRANSACTION));
            }

            // A plain local transaction is checked last, so the more specific explicit,
            // distributed and sessionless messages take precedence when several apply.
            if (m_oracleConnectionImpl.CurrentlyInTransaction)
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.VerifyConnNonTxnState, TraceObj,
                        "Connection is currently in a transaction");
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_TXNED));
            }

            return false;
        }

        [Category("Data")]
        [Description("")]
        [DefaultValue(false)]
        public bool SuppressGetDecimalInvalidCastException
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException(GetType().Name);

                return m_bSuppressGetDecimalInvalidCastException;
            }
            set
            {
                if (m_disposed)
                    throw new ObjectDisposedException(GetType().Name);

                // The setting can only change while the connection is not open. Connecting or
                // closed states are accepted.
                if (m_connectionState == ConnectionState.Open)
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SuppressGetDecimalInvalidCastException"));

                m_bSuppressGetDecimalInvalidCastException = value;
                // Records that the application chose this value explicitly, apart from its effect
                // on the flag's value.
                m_SuppressGetDecimalInvaldCastException_setByApp = true;
            }
        }

        /// <summary>
        /// Begins an explicit request boundary: false marks it as not implicit. A closed connection
        /// throws, and a missing impl makes the call a no-op.
        /// </summary>
        public void BeginRequest()
        {
            if (State == ConnectionState.Closed)
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));

            if (m_oracleConnectionImpl != null)
                m_oracleConnectionImpl.BeginRequest(false);
        }

        public void EndRequest()
        {
            if (State == ConnectionState.Closed)
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));

            // The public form always passes false. The internal overload below lets
            // implicit-boundary callers pass true, and it skips the closed-state check.
            EndRequest(false);
        }

        internal void EndRequest(bool bImplicit)
        {
            if (m_oracleConnectionImpl != null)
                m_oracleConnectionImpl.EndRequest(bImplicit);
        }

        /// <summary>
        /// Forwards to the impl after the same closed-state check. It does nothing when no impl is
        /// attached.
        /// </summary>
        public void DisableReplay()
        {
            if (State == ConnectionState.Closed)
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));

            if (m_oracleConnectionImpl != null)
                m_oracleConnectionImpl.DisableReplay();
        }

        /// <summary>
        /// Returns true only when it has actually ended the current request and begun a new one. It
        /// does this only when automatic application continuity is on and the replay lifecycle is
        /// not CONN_DEAD.
        /// </summary>
        internal bool CheckImplicitRequestBoundary()
        {
            if (ProviderConfig.m_bTraceLevelPrivate)
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry | OracleTraceTag.Private, OracleTraceClassName.OracleConnection, OracleTraceFuncName.CheckImplicitRequestBoundary, TraceObj);

            bool implicitBoundary = false;
            try
            {
                if (m_oracleConnectionImpl != null
                    && m_oracleConnectionImpl.m_failoverMgrImpl != null
                    && m_oracleConnectionImpl.m_failoverMgrImpl.m_isAutoAC
                    && OracleFailoverMgrImpl.ReplayLifecycle.CONN_DEAD != m_oracleConnectionImpl.m_failoverMgrImpl.m_lifecycle)
                {
                    // Status word of the last round trip, taken from the marshalling engine. It is
                    // read bitwise below.
                    long endOfCallStatus = m_oracleConnectionImpl.m_marshallingEngine.m_endOfCallStatus;
                    if (ProviderConfig.m_bTraceLevelPrivate)
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open, TraceObj,
                            "CheckImplicitRequestBoundary EOCS: " + endOfCallStatus.ToString());

                    // Bit value 2 marks an active local transaction, per the trace text, and
                    // blocks the boundary. For example, a status of 3 gives 3 & 2 = 2, so the
                    // method returns false; a status of 1 gives 0, so checking continues.
                    if ((endOfCallStatus & 2L) == 2L)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic)
                            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open, TraceObj,
                                "CheckImplicitRequestBoundary(): No implicit RB since local active txn detected");
                        return implicitBoundary;
                    }

                    // A session whose state cannot be restored gets no implicit boundary.
                    if (m_oracleConnectionImpl.m_failoverMgrImpl.m_isAutoAC && m_oracleConnectionImpl.IsStateUnrestorable())
                    {
                        if (ProviderConfig.m_bTraceLevelPublic)
                            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open, TraceObj,
                                "CheckImplicitRequestBoundary(): No implicit RB since session state non-restorable");
                        return implicitBoundary;
                    }

                    // The final conditions are that no statement-level handles are open and the
                    // lifecycle is not EXTERNALLY_DISABLED. Either one failing only produces a
                    // trace.
                    if (m_oracleConnectionImpl.m_failoverMgrImpl.m_isAutoAC
                        && HasNoOpenHandles()
                        && OracleFailoverMgrImpl.ReplayLifecycle.EXTERNALLY_DISABLED != m_oracleConnectionImpl.m_failoverMgrImpl.m_lifecycle)
                    {
                        if (ProviderConfig.m_bTraceLevelPrivate)
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open, TraceObj,
                                "CheckImplicitRequestBoundary(): detected implicit RB, do EndRequest followed by BeginRequest");
                        // The flag is set before the calls. EndRequest closes the current request
                        // before BeginRequest opens the next, both marked implicit. If either call
                        // throws, the finally block still traces and the exception propagates.
                        implicitBoundary = true;
                        m_oracleConnectionImpl.EndRequest(true);
                        m_oracleConnectionImpl.BeginRequest(true);
                    }
                    else if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open, TraceObj,
                            "CheckImplicitRequestBoundary(): NO Implicit RB possible");
                    }
                }
                else if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open, TraceObj,
                        "Implicit RB not checked/possible");
                }
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit | OracleTraceTag.Private, OracleTraceClassName.OracleConnection, OracleTraceFuncName.CheckImplicitRequestBoundary, TraceObj);
            }
            return implicitBoundary;
        }

        internal bool HasNoOpenHandles()
        {
            if (ProviderConfig.m_bTraceLevelPrivate)
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry | OracleTraceTag.Private, OracleTraceClassName.OracleConnection, OracleTraceFuncName.HasNoOpenHandles, TraceObj);

            // Starts as true, so a missing impl or an empty weak-reference list means no open
            // handles.
            bool noOpenHandles = true;
            object target = null;
            try
            {
                if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.listofWeakReferenceObj.Count > 0)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.HasNoOpenHandles, TraceObj,
                            "listofWeakReferenceObj.Count: " + m_oracleConnectionImpl.listofWeakReferenceObj.Count.ToString());

                    // The scan stops at the first object that counts as open.
                    for (int i = 0; i < m_oracleConnectionImpl.listofWeakReferenceObj.Count; i++)
                    {
                        // A collected object leaves Target null. Null matches none of the type
                        // tests below and so falls into the final branch, where it counts as open.
                        target = m_oracleConnectionImpl.listofWeakReferenceObj[i].Target;
                        if (ProviderConfig.m_bTraceLevelPrivate)
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.AC, OracleTraceClassName.OracleConnection, OracleTraceFuncName.HasNoOpenHandles, TraceObj,
                                string.Format("listofWeakReferenceObj[{0}]: {1}", i, m_oracleConnectionImpl.listofWeakReferenceObj[i].GetType()));

                        // A reader counts as open only if it is not closed and its cursor id is
                        // positive. A closed reader, or one with a cursor id of 0 or less, is
                        // skipped.
                        if (target is OracleDataReaderImpl readerImpl)
                        {
                            if (readerImpl.m_closed || readerImpl.m_cursorId <= 0)
                                continue;

                            noOpenHandles = false;
                            break;
                        }

                        if (target is OracleRefCursor refCursor)
                        {
                            // A ref cursor whose reader has been handed over is skipped. Any other
                            // ref cursor counts as open.
                            if (refCursor.m_bReaderGivenToRefCursor)
                                continue;

                            noOpenHandles = false;
                            break;
                        }

                        // Transaction impls are ignored, and any other live object ends the scan
                        // as open. For example, [closed reader, transaction impl] gives true,
                        // while [reader with cursor id 5, not closed] gives false.
                        if (!(target is OracleTransactionImpl))
                        {
                            noOpenHandles = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit | OracleTraceTag.Private, OracleTraceClassName.OracleConnection, OracleTraceFuncName.HasNoOpenHandles, TraceObj,
                        "Returning: " + noOpenHandles.ToString());
            }
            return noOpenHandles;
        }

        /// <summary>
        /// Stores the state into the impl's m_sessionStateOut. It has no effect when no impl is
        /// attached.
        /// </summary>
        internal void SetDatabaseSessionState(DatabaseSessionState dbSessionState)
        {
            if (m_oracleConnectionImpl != null)
                m_oracleConnectionImpl.m_sessionStateOut = dbSessionState;
        }

        public void FlushCache()
        {
        }

        public async Task OpenAsync(CancellationToken cancellationToken)
        {
            // A span is only created when OpenTelemetry tracing is on and open/close tracing is
            // set to AllOpenClose. It is also kept in m_activityForOpen while the open runs.
            Tracing.Start();
            if (ProviderConfig.m_bTraceLevelPublic)
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsync, TraceObj);

            System.Diagnostics.Activity activity = null;
            if (OracleConfiguration.OpenTelemetryTracing
                && OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
            {
                activity = OracleCommand.OracleActivitySource.SpanStart(s_OpenAsync, null, null, m_cs, null);
                m_activityForOpen = activity;
            }

            try
            {
                await OpenAsyncHelper(cancellationToken).ConfigureAwait(OracleConfiguration.bConfigureAwait);
            }
            catch (Exception ex)
            {
                // On failure, the span is stopped with the exception before the error is reshaped.
                if (activity != null && OracleConfiguration.OpenTelemetryTracing
                    && OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
                {
                    OracleCommand.OracleActivitySource.SpanStop(ref activity, "", null, null, null, ex);
                }

                // Error 1013, which is also what OpenAsyncHelper raises for an already-cancelled
                // token, becomes an OperationCanceledException, with the original kept as its
                // inner exception. Any other exception is rethrown with its stack intact.
                if (ex is OracleException oraEx && oraEx.Number == 1013)
                    throw new OperationCanceledException(ex.Message, ex);

                throw;
            }
            finally
            {
                if (activity != null && OracleConfiguration.OpenTelemetryTracing
                    && OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
                {
                    // On the non-failure path the span is stopped with the connection impl and no
                    // exception, and the stored reference is cleared.
                    OracleCommand.OracleActivitySource.SpanStop(ref activity, "", null, null, m_oracleConnectionImpl, null);
                    m_activityForOpen = null;
                }

                if (ProviderConfig.m_bTraceLevelPublic)
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsync, TraceObj);
            }
        }

        internal async Task OpenAsyncHelper(CancellationToken cancellationToken)
        {
            if (ProviderConfig.m_bTraceLevelPublic)
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsyncHelper, TraceObj);

            try
            {
                // Rejects a second OpenAsync on the same object while one is still running.
                if (m_bAsyncOpenInProgress)
                    throw new InvalidOperationException("Previous OpenAsync call is in progress");

                if (ConnectionState.Open == m_connectionState)
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_OPEN));

                // An already-cancelled token fails fast before any state changes, as error 1013,
                // which OpenAsync maps to cancellation.
                if (cancellationToken.CanBeCanceled && cancellationToken.IsCancellationRequested)
                {
                    if (ProviderConfig.m_bTraceLevelPublic)
                        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsyncHelper, TraceObj,
                            "cancellationToken passed by application to OpenAsync API is in Cancelled state for OracleConnectionHashCode: " + GetHashCode().ToString());
                    throw new OracleException(1013, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(1013), -1);
                }

                Task conOpenTask = null;
                try
                {
                    // The in-progress flag and the Connecting state are set before the open
                    // starts, so overlap checks and State see the open as under way.
                    m_bAsyncOpenInProgress = true;
                    m_connectionState = ConnectionState.Connecting;
                    // The ValueTask is turned into a Task so the finally block can still inspect
                    // IsFaulted and IsCanceled after the await.
                    conOpenTask = OpenInternalAsync(true).AsTask();
                    await conOpenTask.ConfigureAwait(OracleConfiguration.bConfigureAwait);
                }
                catch (OracleException ex)
                {
                    // Only error 1017 on a pooled URL-type connection string gets the
                    // refresh-and-retry path. All other errors propagate unchanged.
                    if (!(ex.Number == 1017 && IsUrlConnStrType && m_cs.m_pooling))
                        throw;

                    if (!OracleInternal.ConnectionPool.ConnectionString.IsUrlConnStrType(m_connStrProviderType))
                        throw;

                    UrlProviderRequestType requestType = UrlProviderRequestType.ConnectInfo;
                    // Asks the URL provider again for connect info, using the original connection
                    // string and TNS admin location.
                    AbstractUrlProvider provider = MELTALINUrlProviderFactory.CreateProvider(m_connStrProviderType, m_originalConnectionString, requestType, m_bRemoteConfigurationFiltering, TnsAdmin);
                    OracleInternal.Common.UrlConnInfo newConnInfo = (OracleInternal.Common.UrlConnInfo)provider.GetProviderInfo(requestType);

                    m_urlConnInfo.IsSameResultingConnStr(newConnInfo);
                    m_urlConnInfo.HasSamePassws(newConnInfo);
                    // The retry happens only when the new info yields the same connection string
                    // with different passwords. If the string changed, or the passwords are the
                    // same, the original exception is rethrown.
                    if (!m_urlConnInfo.IsSameResultingConnStr(newConnInfo) || m_urlConnInfo.HasSamePassws(newConnInfo))
                        throw;

                    // The provider cache gets the new passwords before the retry. The proxy's
                    // current passwords are saved so a failed retry can be undone.
                    OracleInternal.ConnectionPool.ConnectionString.UpdatePasswsInUrlProviderCache(newConnInfo);
                    OracleOpaqueString originalPassw = m_proxy.m_cs.m_opaquePassw;
                    OracleOpaqueString originalProxyPassw = m_proxy.m_cs.m_opaqueProxyPassw;
                    try
                    {
                        m_proxy.m_cs.m_opaquePassw = newConnInfo.m_userOpaquePassw;
                        m_proxy.m_cs.m_opaqueProxyPassw = newConnInfo.m_proxyOpaquePassw;
                        conOpenTask = OpenInternalAsync(true).AsTask();
                        await conOpenTask.ConfigureAwait(OracleConfiguration.bConfigureAwait);
                    }
                    catch (Exception)
                    {
                        // If the retry fails, the cache and the proxy passwords are restored to
                        // their prior values, and the retry's exception, not the first one,
                        // propagates.
                        OracleInternal.ConnectionPool.ConnectionString.UpdatePasswsInUrlProviderCache(m_urlConnInfo);
                        m_proxy.m_cs.m_opaquePassw = originalPassw;
                        m_proxy.m_cs.m_opaqueProxyPassw = originalProxyPassw;
                        throw;
                    }
                    // The new info is adopted only after the retry succeeds.
                    m_urlConnInfo = newConnInfo;
                }
                finally
                {
                    // The flag is cleared on every path, including a successful retry or a
                    // rethrow.
                    m_bAsyncOpenInProgress = false;
                    // A faulted or cancelled task resets the state to Closed, while success leaves
                    // whatever OpenInternalAsync set. After a successful retry, conOpenTask is the
                    // retry task, so the failed first attempt does not reset the state.
                    if (conOpenTask.IsFaulted)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic)
                            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsyncHelper, TraceObj,
                                "Task Faulted for OracleConnectionHashCode: " + GetHashCode().ToString());

                        m_connectionState = ConnectionState.Closed;
                        if (conOpenTask.Exception != null)
                        {
                            // The inner exception is only traced here. The failure itself is
                            // already propagating from the await.
                            Exception innerException = conOpenTask.Exception.InnerException;
                            if (ProviderConfig.m_bTraceLevelPublic)
                                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsyncHelper, TraceObj,
                                    "Set Exception on Task: " + innerException?.ToString());
                        }
                    }
                    else if (conOpenTask.IsCanceled)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic)
                            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsyncHelper, TraceObj,
                                "Task Cancelled for OracleConnectionHashCode: " + GetHashCode().ToString());

                        m_connectionState = ConnectionState.Closed;
                    }
                }
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPublic)
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenAsyncHelper, TraceObj);
            }
        }
    }
}
