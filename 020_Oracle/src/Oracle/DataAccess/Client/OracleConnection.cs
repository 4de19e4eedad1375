/*
 * Holds everything one connection knows: its parsed string, credentials, server and session
 * details read at open, pool-matching criteria, and the readers, cursors and transactions tied to
 * it. It exposes all of this through the DbConnection members. Most getters read cached fields.
 * Session tag setters, transactions and globalization calls first go through CheckOpen, so they
 * need an open connection. Dependents register weak references and are disposed together when the
 * connection closes. Context connections depend on a per-thread slot that holds the host's call
 * context, plus two static connections that are closed after each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.EnterpriseServices;
using System.Threading;
using System.Transactions;
using Oracle.DataAccess.Types;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

namespace Oracle.DataAccess.Client {
    /// <summary>
    /// A connection to the database. The bodies of Open, Close, Dispose, the connection string,
    /// enlistment and the context connection are in OracleConnectionCCP; this class holds the
    /// state they work on and the public face.
    /// </summary>
    unsafe public sealed class OracleConnection : DbConnection, ICloneable {

        internal enum OracleDRCPPurity {
            Default = 0,
            Pooled,
            New
        }

        internal class ThreadData {
            internal IntPtr m_extProcEnv;
            internal IntPtr m_extProcCtx;
        }

        /// <summary>
        /// Interlocked gives connections built on different threads distinct ids, counting from 1.
        /// </summary>
        static int s_idCounter = 0;
        internal int m_id = Interlocked.Increment(ref s_idCounter);

        // state
        internal ConnectionState m_state = ConnectionState.Closed;
        /// <summary>
        /// Set once the connection has been disposed.
        /// </summary>
        internal bool m_disposed;
        /// <summary>
        /// Holds the session reference context that the ClientId, ModuleName, ActionName and
        /// ClientInfo properties read and write.
        /// </summary>
        internal OpoConCtx m_opoConCtx = new OpoConCtx();
        internal OracleConnectionImpl m_oracleConnectionImpl;
        internal ConnectionString m_cs;
        internal ConnectionString pmCS;
        internal string m_conString;
        internal string m_internalConStr;
        internal bool m_passwValidated;
        internal bool m_persist;
        internal int m_conSignature;
        internal bool m_contextConnection;
        internal bool m_internalUse;
        internal IntPtr m_extProcEnv;

        // credentials
        internal OracleCredential m_orclCredential;
        internal OracleAccessToken m_accessToken;
        internal OraclePermission m_orclPermission;
        /// <summary>
        /// Passwords are kept as opaque strings rather than plain text.
        /// </summary>
        internal OracleOpaqueString m_opaquePassw;
        internal OracleOpaqueString m_opaqueProxyPassw;
        internal OracleOpaqueString m_opaqueNewPassw;
        /// <summary>
        /// True only while OpenWithNewPassword is running.
        /// </summary>
        internal bool m_openWithNewPassw;

        // values cached from the connection string and the session
        internal string m_dataSource = String.Empty;
        internal int m_stmtCacheSize;
        /// <summary>
        /// The value ConnectionTimeout reports; 15 matches the builder's default for Connection
        /// Timeout.
        /// </summary>
        internal int m_conTimeout = 15;
        internal string m_serverVersion;
        internal int m_majorVersion;
        internal int m_minorVersion;
        internal int m_PatchSetVersion;
        internal bool m_isDb10gR2OrHigher;
        internal string m_serviceName = String.Empty;
        internal string m_databaseName = String.Empty;
        internal string m_databaseDomainName = String.Empty;
        internal string m_hostName = String.Empty;
        internal string m_instanceName = String.Empty;
        internal string m_pdbName = String.Empty;
        internal string m_appEdition = String.Empty;
        internal long m_sessionId;
        internal int m_implId;
        internal bool m_bSTFEnabled;
        /// <summary>
        /// Session globalization settings; null until the first GetSessionInfo or SetSessionInfo.
        /// </summary>
        internal OracleGlobalization m_oraGlobClone;

        // pool matching criteria
        internal string m_userProvidedPdbName;
        internal string m_userProvidedServiceName;
        internal string m_userProvidedConEditionName;
        internal string m_drcpConnectionClass;
        internal OracleDRCPPurity m_drcpPurity = OracleDRCPPurity.Default;
        internal string m_criteriaConnCls;
        internal string m_criteriaPdbName;
        internal string m_criteriaServiceName;
        internal string m_criteriaEdition;
        internal string m_criteriaTag;
        internal bool m_bCriteriaMatchAnyTag;
        internal int m_bCriteriaDrcpPurityNew;
        internal int m_criteriaDrcpEnabled = -1;
        internal int[] m_criteriaIds = new int[3];
        internal bool m_bBestMatchPRHasAllMustCrit;
        internal bool m_bBestMatchingPRHasReqTag;
        internal bool m_bfoundPRMatchingAllCrit;
        internal bool m_bNewConCreated;
        internal bool m_bCriteriaPrelimAuthSession;
        internal bool m_bPrelimAuthSession;
        internal bool m_serviceSwitchRequested;
        internal bool m_fromMTS;
        internal bool m_bStartupShutdown;
        internal object m_shardKey;
        internal object m_shardGroupKey;
        internal OpoConValCtx* m_shardValCtx;

        // objects living on the connection
        internal ArrayList m_DataReaderList = ArrayList.Synchronized(new ArrayList());
        internal ArrayList m_implicitRefCursorCtxList = ArrayList.Synchronized(new ArrayList());
        internal object m_syncTxnComplete = new object();
        internal DataSet m_metaDataCollectionDS;
        internal OracleTransaction m_oraTransaction;
        internal Transaction m_lastEnlistedTransaction;
        /// <summary>
        /// Weak references so that registering here does not keep a reader or LOB alive; guarded by
        /// locking the list itself.
        /// </summary>
        internal List<WeakReference> listofWeakReferenceObj = new List<WeakReference>();
        internal StateChangeEventHandler m_stateChangeEventHandler;

        // context connection (inside the database's .NET external procedure host only)
        internal static bool IsAvailable {
            // Same answer as IsCtxConnAvailable.
            get { return IsCtxConnAvailable; }
        }

        internal static bool IsCtxConnAvailable {
            get {
                // The slot is per thread; a thread that never got thread data reads null and has
                // no context connection.
                ThreadData td = Thread.GetData(m_oraThreadDataSlot) as ThreadData;
                return td != null && td.m_extProcCtx != IntPtr.Zero;
            }
        }
        internal static OracleConnection ExternalContextConnection;
        internal static OracleConnection InternalContextConnection;
        /// <summary>
        /// Allocated once for the process; each thread sees its own value in it.
        /// </summary>
        internal static LocalDataStoreSlot m_oraThreadDataSlot = Thread.AllocateDataSlot();

        // set by the Oracle Developer Tools for the connections they open
        internal static bool m_bOdtConnection;

        public OracleConnection() {
        }

        public OracleConnection(string connectionString) {
            ConnectionString = connectionString;
        }

        public OracleConnection(string connectionString, OracleCredential orclCredential) {
            // The credential is stored before the string is set, so it is in place when the setter
            // runs.
            m_orclCredential = orclCredential;
            ConnectionString = connectionString;
        }

        public event OracleInfoMessageEventHandler InfoMessage;

        public event OracleFailoverEventHandler Failover;

        /// <summary>Raised after each successful open, on any connection.</summary>
        public static event OracleConnectionOpenEventHandler ConnectionOpen {
            // The handlers live in a static field on the args type, so subscribing hears every
            // connection's opens.
            add { OracleConnectionOpenEventArgs.s_connectionOpen += value; }
            remove { OracleConnectionOpenEventArgs.s_connectionOpen -= value; }
        }

        public override event StateChangeEventHandler StateChange {
            add { m_stateChangeEventHandler += value; }
            remove { m_stateChangeEventHandler -= value; }
        }

        [DefaultValue("")]
        public override string ConnectionString {
            get { return OracleConnectionCCP.get_ConnectionString(this); }
            // The setter receives the access token already held, so AccessToken must be set before
            // ConnectionString for the token to be used.
            set { OracleConnectionCCP.set_ConnectionString(this, value, m_accessToken); }
        }

        public OracleCredential Credential {
            get { return m_orclCredential; }
            set { m_orclCredential = value; }
        }

        public OracleAccessToken AccessToken {
            get { return m_accessToken; }
            set { m_accessToken = value; }
        }

        public override int ConnectionTimeout {
            get { return m_conTimeout; }
        }

        public override string Database {
            // Empty unless open, even if a name is still cached from an earlier session.
            get { return m_state == ConnectionState.Open ? m_databaseName : String.Empty; }
        }

        public override string DataSource {
            get { return m_dataSource ?? String.Empty; }
        }

        protected override DbProviderFactory DbProviderFactory {
            get { return OracleClientFactory.Instance; }
        }

        public override string ServerVersion {
            get { return OracleConnectionCCP.get_ServerVersion(this); }
        }

        public override ConnectionState State {
            get { return m_state; }
        }

        public string DatabaseName {
            get { return m_databaseName; }
        }

        public string DatabaseDomainName {
            get { return m_databaseDomainName; }
        }

        public string HostName {
            get { return m_hostName; }
        }

        public string InstanceName {
            get { return m_instanceName; }
        }

        public string ServiceName {
            get { return m_serviceName; }
        }

        public int StatementCacheSize {
            get { return OracleConnectionCCP.get_StatementCacheSize(this); }
        }

        public string ClientId {
            // Reads give null when there is no session reference context. Writes call CheckOpen
            // first, so setting the value on a closed connection throws.
            get { return m_opoConCtx.opoConRefCtx != null ? m_opoConCtx.opoConRefCtx.clientID : null; }
            set { CheckOpen(); m_opoConCtx.opoConRefCtx.clientID = value; }
        }

        public string ModuleName {
            get { return m_opoConCtx.opoConRefCtx != null ? m_opoConCtx.opoConRefCtx.moduleName : null; }
            set { CheckOpen(); m_opoConCtx.opoConRefCtx.moduleName = value; }
        }

        public string ActionName {
            get { return m_opoConCtx.opoConRefCtx != null ? m_opoConCtx.opoConRefCtx.actionName : null; }
            set { CheckOpen(); m_opoConCtx.opoConRefCtx.actionName = value; }
        }

        public string ClientInfo {
            get { return m_opoConCtx.opoConRefCtx != null ? m_opoConCtx.opoConRefCtx.clientInfo : null; }
            set { CheckOpen(); m_opoConCtx.opoConRefCtx.clientInfo = value; }
        }

        public override void Open() {
            OracleConnectionCCP.Open(this);
        }

        /// <summary>
        /// The new password lives in fields only for this call. The finally block clears both even
        /// if the open fails, so a later Open never sends it again.
        /// </summary>
        public void OpenWithNewPassword(string newPassword) {
            m_opaqueNewPassw = OracleOpaqueString.NewOracleOpaqueString(newPassword);
            m_openWithNewPassw = true;
            try {
                OracleConnectionCCP.OpenWithNewPassword(this);
            }
            finally {
                m_openWithNewPassw = false;
                m_opaqueNewPassw = null;
            }
        }

        public override void Close() {
            OracleConnectionCCP.Close(this);
        }

        protected override void Dispose(bool disposing) {
            OracleConnectionCCP.Dispose(this, disposing);
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName) {
            throw new NotSupportedException();
        }

        public new OracleTransaction BeginTransaction() {
            // Defaults to ReadCommitted.
            return BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
        }

        public new OracleTransaction BeginTransaction(System.Data.IsolationLevel isolationLevel) {
            CheckOpen();
            // Only one transaction at a time; a completed one can be replaced by a new one.
            if (m_oraTransaction != null && !m_oraTransaction.Completed)
                throw new InvalidOperationException(
                    MELTALINResourceManager.GetErrorMesg(MELTALINResourceStringConstants.CON_ALREADY_TXNED));
            m_oraTransaction = new OracleTransaction(this, isolationLevel, OTransMode.Stateful_NonLightWeight);
            m_oraTransaction.Begin();
            return m_oraTransaction;
        }

        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel) {
            return BeginTransaction(isolationLevel);
        }

        public new OracleCommand CreateCommand() {
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = this;
            return cmd;
        }

        protected override DbCommand CreateDbCommand() {
            return CreateCommand();
        }

        public override void EnlistTransaction(Transaction transaction) {
            OracleConnectionCCP.EnlistTransaction(this, transaction);
        }

        public void EnlistDistributedTransaction(ITransaction transaction) {
            OracleConnectionCCP.EnlistDistributedTransaction(this, transaction);
        }

        /// <summary>
        /// The credential and token are copied before ConnectionString is set, because that setter
        /// uses the clone's access token. The clone starts closed and shares no session.
        /// </summary>
        public object Clone() {
            OracleConnection con = new OracleConnection();
            con.m_orclCredential = m_orclCredential;
            con.m_accessToken = m_accessToken;
            // the full string, password included, as the user gave it
            con.ConnectionString = m_conString != null ? m_conString : (m_cs != null ? m_cs.m_constring : null);
            return con;
        }

        /// <summary>
        /// The first call caches the client's globalization settings. Every call hands back a
        /// clone, so changes to the returned object leave the cached one alone.
        /// </summary>
        public OracleGlobalization GetSessionInfo() {
            CheckOpen();
            if (m_oraGlobClone == null)
                m_oraGlobClone = OracleGlobalization.GetClientInfo();
            return (OracleGlobalization)m_oraGlobClone.Clone();
        }

        public void SetSessionInfo(OracleGlobalization oraGlob) {
            CheckOpen();
            // Stores a copy, so later changes to oraGlob have no effect; a null argument throws
            // NullReferenceException.
            m_oraGlobClone = (OracleGlobalization)oraGlob.Clone();
        }

        /// <summary>Marks the connections opened from now on as those of the Oracle Developer Tools.</summary>
        internal static void SetOdtConnection(bool value) {
            m_bOdtConnection = value;
        }

        public static void ClearPool(OracleConnection connection) {
            // Clears the pool matching this connection's parsed string; a null connection throws.
            OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.ClearPool(connection.m_cs);
        }

        public static void ClearAllPools() {
            OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.ClearAllPools();
        }

        internal void CheckOpen() {
            if (m_state != ConnectionState.Open)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CON_CLOSED));
        }

        internal bool IsDBVer10gR2OrHigher {
            // Version 10.2 gives true, 10.1 false and 11.0 true.
            get { return m_majorVersion > 10 || (m_majorVersion == 10 && m_minorVersion >= 2); }
        }

        internal void RaiseStateChange(ConnectionState oldState, ConnectionState newState) {
            // Handlers run synchronously on the thread that changes the state.
            if (m_stateChangeEventHandler != null)
                m_stateChangeEventHandler(this, new StateChangeEventArgs(oldState, newState));
        }

        internal void OnInfoMessage(OracleInfoMessageEventArgs args) {
            if (InfoMessage != null)
                InfoMessage(this, args);
        }

        internal void OnConnectionOpen(OracleConnectionOpenEventArgs args) {
            // Raised through the static handlers, so every subscriber hears it whichever
            // connection opened.
            if (OracleConnectionOpenEventArgs.s_connectionOpen != null)
                OracleConnectionOpenEventArgs.s_connectionOpen(args);
        }

        /// <summary>Objects (readers, LOBs) that must hear of the close register here.</summary>
        internal void RegisterForConnectionClose(IDisposable obj) {
            lock (listofWeakReferenceObj)
                listofWeakReferenceObj.Add(new WeakReference(obj));
        }

        internal void DeregisterForConnectionClose(IDisposable obj) {
            // Also drops entries whose targets were collected, so the list does not grow with dead
            // references.
            lock (listofWeakReferenceObj)
                listofWeakReferenceObj.RemoveAll(w => w.Target == null || ReferenceEquals(w.Target, obj));
        }

        internal void FireConnectionCloseEvent() {
            WeakReference[] list;
            // The list is copied and emptied under the lock, and the objects are disposed outside
            // it. A Dispose that calls back into Deregister therefore finds an empty list, and
            // each object is disposed at most once per close. Collected targets are skipped.
            lock (listofWeakReferenceObj) {
                list = listofWeakReferenceObj.ToArray();
                listofWeakReferenceObj.Clear();
            }
            foreach (WeakReference w in list) {
                IDisposable d = w.Target as IDisposable;
                if (d != null)
                    d.Dispose();
            }
        }

        // Transparent application failover and sharding live in the Oracle client library; the
        // native layer reports them off, so these have nothing to register.
        internal void RegisterOCIFailoverCB() {
        }

        internal void InitializeShardingKeys(OracleConnection con) {
        }

        internal void OpenExtprocConnection() {
            OracleConnectionCCP.OpenExtprocConnection(this);
        }

        internal static IntPtr GetOciExtProcContext() {
            // Throws on threads the host never gave a context.
            if (!IsCtxConnAvailable)
                throw new NotSupportedException(OpoErrResManager.GetErrorMesg(ErrRes.CLR_NOTSUPPORTED_NONORACLR_THREAD));
            return ((ThreadData)Thread.GetData(m_oraThreadDataSlot)).m_extProcCtx;
        }

        /// <summary>Gives the calling thread of the external procedure host its thread data.</summary>
        internal static void CreateExtprocTDS() {
            // Creates thread data only when missing, so a context already set on the thread is
            // kept.
            if (Thread.GetData(m_oraThreadDataSlot) == null)
                Thread.SetData(m_oraThreadDataSlot, new ThreadData());
        }

        /// <summary>The host's context of the call being run: context connections open on it.</summary>
        internal static void SetExtProcContext(IntPtr ociExtProcContext) {
            // Ensures the thread data exists before writing the context into it.
            CreateExtprocTDS();
            ((ThreadData)Thread.GetData(m_oraThreadDataSlot)).m_extProcCtx = ociExtProcContext;
        }

        /// <summary>Closes the context connections of the call just run.</summary>
        internal static void CloseExtprocConnection() {
            // The two connections are static and so shared by all threads; each is closed only if
            // open, then both are set to null so the next call starts without them.
            if (ExternalContextConnection != null && ExternalContextConnection.m_state == ConnectionState.Open)
                ExternalContextConnection.Close();
            if (InternalContextConnection != null && InternalContextConnection.m_state == ConnectionState.Open)
                InternalContextConnection.Close();
            ExternalContextConnection = InternalContextConnection = null;
        }
    }
}
