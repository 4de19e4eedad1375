/*
 * Holds the per-session state of a pooled connection and the steps that bring it up. Protocol
 * negotiation fills the server character sets and capability arrays, data type negotiation passes
 * them to the marshalling engine, and authentication logs on with a token, a proxy user or the
 * plain user. Requests meant to travel with the next server call, such as request boundaries,
 * transaction priority and sharding keys, are only recorded here as flags and values. A
 * single-permit semaphore serialises calls on the session. Static tables share negotiation cookies
 * and HA event subscriptions across all connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.MTS;
using OracleInternal.Network;
using OracleInternal.NotificationServices;
using OracleInternal.TTC;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The session side of a connection: what it negotiated and learnt at logon, its TTC function
  /// objects, the requests that travel with its next call, its locks, its transaction state and
  /// its logoff.
  /// </summary>
  internal partial class OracleConnectionImpl
  {
    #region Constants
    // Logon modes (the TTIEOCF flags of the authentication).
    internal const long TTIEOCFPR = 0x20;       // SYSDBA
    internal const long TTIEOCFSW = 0x40;       // SYSOPER
    internal const long TTIEOCFMF = 0x80000;    // preliminary authentication

    internal const string SERVER_POOLED = "POOLED";

    // Span names of the connection's activities.
    internal const string s_Connect = "Connect";
    #endregion

    #region Session state
    internal OracleCommunication m_oracleCommunication;
    internal MarshallingEngine m_marshallingEngine;
    internal TTCProtocolNegotiation m_protoNeg;
    internal TTCAuthenticate m_ttcAuth;
    internal bool m_bClientInitiatedConnection;
    internal bool m_bConFailed;
    internal bool m_bIsErr01882;
    internal long m_logonMode;
    internal string m_strAllowedLogonVersion;
    internal string m_drcpConnectionClass;
    internal string m_drcpSessionPurity;
    internal string m_connectionClass;
    internal string m_editionName;
    internal string m_pdbName;
    internal uint[] m_criteriaIds = new uint[3];
    internal OracleIntervalDS m_sessionTimeZone;
    internal SessionType m_sessionType = SessionType.Non_Proxy;
    internal Hashtable m_sessionProperties;
    internal bool m_bProxyAuthDidKeyFoldin;
    internal bool bGotMatchingServerProcess;
    internal bool bDRCPServerProcessAttached;
    /// <summary>
    /// -1 marks a session id or serial number that is not known yet.
    /// </summary>
    internal int m_endUserSessionId = -1;
    internal int m_endUserSerialNum = -1;
    internal int m_pxyUserSessionId = -1;
    internal int m_pxyUserSerialNum = -1;
    internal int m_conTimeout;
    internal string m_TNS_ADMIN;
    /// <summary>
    /// HandleObBasedConfig fills these three tables with case-insensitive keys. Each one stays as
    /// it was when its file path is not found.
    /// </summary>
    internal Hashtable ObTnsHT;
    internal Hashtable ObCfgHT;
    internal Hashtable ObLdpHT;

    // What the server reported.
    internal short m_serverCharacterSet;
    internal short m_serverNCharSet;
    internal byte m_serverFlags;
    internal byte[] m_serverCompiletimeCapabilities;
    internal byte[] m_serverRuntimeCapabilities;
    internal string m_databaseName;
    internal string m_databaseDomainName;
    internal string m_instanceName;
    internal string m_hostName;
    internal string m_serviceName;
    /// <summary>
    /// Defaults to 128 until something else sets it.
    /// </summary>
    internal int m_maxIdentifierLength = 128;
    internal int m_majorVersion;
    internal int m_minorVersion;
    /// <summary>
    /// EvaluateDbMajorMinorPatchsetVersion derives these three flags from m_majorVersion and
    /// m_minorVersion.
    /// </summary>
    internal bool m_isDb10gR2OrHigher;
    internal bool m_isDb11gR1OrHigher;
    internal bool m_isDb12cR1OrHigher;
    internal Hashtable m_dbSvcProps;

    // Settings handed over by the connection object on each checkout.
    internal bool m_bBindByName;
    internal int m_commandTimeout;
    internal long m_fetchSize;
    internal long m_rowsToFetchPerRoundTrip;
    internal int m_maxStatementCacheSize;
    internal bool m_bMaxStatementCacheSize_IsUserDefined;
    internal bool m_bSuppressGetDecimalInvalidCastException;
    internal bool m_bUseClientInitiatedCQN;
    internal bool m_bCanUseSecureCQN;
    internal bool m_bCheckIfAlterSessionReqd;
    internal bool m_bPipelining;
    internal SemaphoreSlim m_writeQueue;
    internal AsyncSynchronizerEvent m_readQueue;
    internal string m_serviceRelocationTimeout;
    internal WeakReference m_connWeakReference;
    internal StatementCache m_statementCache;
    internal Timer m_flushPiggybackTimer;
    internal long m_roundTripTime;
    internal long m_roundTripCount;

    // Transactions.
    internal bool m_autoCommit = true;
    internal IsolationLevel m_currentIsolationLvl = IsolationLevel.ReadCommitted;
    internal OracleTransactionImpl m_oracleTransactionImpl;
    /// <summary>
    /// MTSRMManager assigns the same context object to this field and to m_txnCtx, and clears both
    /// together.
    /// </summary>
    internal MTSTxnCtx m_mtsTxnCtx;
    internal MTSTxnCtx m_txnCtx;
    internal System.Transactions.Transaction m_lastEnlistedTransaction;
    internal OracleSessionlessTransactionImpl m_sessionlessTransactionImpl;
    internal bool m_bSessionTxnPrioritySet;
    internal OracleTransactionPriority m_sessionTxnPriority;
    internal OracleTransactionPriority m_txnPriorityPiggyback;
    internal bool m_sendTxnPriorityInfoAlterSession;
    internal bool m_sendTxnPriorityInfoPiggyback;
    internal bool m_bResetTxnPriority;
    internal bool DoneCommitOrRollback;

    // Requests that travel with the next call.
    internal object m_lockForLists = new object();
    internal List<int> m_cursorsToBeCancelled = new List<int>();
    internal List<byte[]> m_tempLOBsToBeFreed = new List<byte[]>();
    internal bool m_sendShardingInfoPiggyback;
    internal string m_shardingKey;
    internal string m_superShardingKey;
    internal string m_chunkName;
    internal string[] m_endToEndMetrics = new string[8];
    internal bool[] m_endToEndMetricsModified = new bool[8];
    /// <summary>
    /// Keyed by namespace name. PrepareHAReadinessAdvisoryPiggyback creates the ORA$HA entry here
    /// on first use.
    /// </summary>
    internal Dictionary<string, NameSpace> m_namespaces = new Dictionary<string, NameSpace>();
    internal DatabaseSessionState m_sessionStateOut;
    /// <summary>
    /// AddRequestBoundaryPiggyback sets this after sending. BeginRequest and EndRequest clear it so
    /// that the next boundary is sent.
    /// </summary>
    internal bool m_bSetRequestBoundaryPiggybackSent;
    internal bool m_bRequestBoundaryToBeSet;
    internal bool m_bRequestBoundaryToBeReset;
    internal int m_executingRPCCode;

    // Application continuity and transparent failover.
    internal OracleFailoverMgrImpl m_failoverMgrImpl;
    internal AppContCtlCtx[] m_appContCtlCtxArr;
    internal int m_appContCtlCtxOffset;
    /// <summary>
    /// BeginNonRequestCalls adds and EndNonRequestCalls removes one NONREQUEST entry each, so
    /// nested pairs balance.
    /// </summary>
    internal List<ReplayMode> m_replayModes = new List<ReplayMode>();
    internal bool m_bResetLoginStateEnabled;
    /// <summary>
    /// Sent unchanged by SendSessionStateFlags; -1 unless assigned elsewhere.
    /// </summary>
    internal long m_osessstateFlags = -1;

    // HA events.
    internal static Hashtable s_HARegistrationsHT = Hashtable.Synchronized(new Hashtable());
    internal static Hashtable s_RLBRegistrationsHT = Hashtable.Synchronized(new Hashtable());
    internal static Hashtable s_ChunkMoveRegistrationsHT = Hashtable.Synchronized(new Hashtable());
    internal static object m_lockForONSSubscriptions = new object();
    internal bool m_bInitialHAAdvisorySent;
    internal NsEvents m_onsState = NsEvents.NONE;
    internal string m_onsHASubscrPatter;
    internal string m_onsRLBSubscPatter;

    // Results of the negotiation, kept by cookie key for the next connection to the same server.
    internal static Dictionary<string, ConnectionCookie> s_connectionCookie = new Dictionary<string, ConnectionCookie>();

    // Objects that belong to this session and close with it (readers, LOBs, ...).
    internal List<WeakReference> listofWeakReferenceObj = new List<WeakReference>();
    internal object lockOnWeakReferenceObjList = new object();

    /// <summary>
    /// Allows one holder at a time and is not reentrant. A second acquire on the same thread blocks
    /// until a release.
    /// </summary>
    readonly SemaphoreSlim m_connectionLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// A new 32-hex-digit id without hyphens ("N" format) for each instance.
    /// </summary>
    readonly string m_uniqueConnectionId = Guid.NewGuid().ToString("N");
    #endregion

    #region TTC function objects
    internal TTCFunction m_executeSql;
    internal TTCFunction m_ttcFetch;
    internal TTCFunction m_ttcSimplOp;
    internal TTCOPing m_ttcOPing;
    internal TTCFunction m_ttcClose;
    internal TTCCancel m_ttcCancel;
    internal TTCFunction m_ttcSwitchSession;
    internal TTCEndToEndMetrics m_ttcEndToEndMetrics;
    internal TTCFunction m_ttcNotification;
    internal TTCTransactionSE m_ttcTransactionSE;
    internal TTCFunction m_ttcTransactionEN;
    internal TTCSessionGet m_ttcSessionGet;
    internal TTCFunction m_ttcSessionRelease;
    internal TTCSessionState m_ttcSessState;
    TTCChunkInfo m_ttcChunkInfo;
    TTCPipeline m_ttcPipeline;
    TTCOkeyVal m_ttcOkeyVal;
    TTCSessionTemplate m_ttcSessionTemplate;
    TTCTransactionPriority m_ttcTransactionPriority;
    TTCAppContinuityReplay m_ttcAppContinuityReplay;

    internal TTCOPing TTCOPingObject
    {
      // Created on first use and reused afterwards. The object is bound to m_marshallingEngine as
      // it stands at that moment, and every getter below follows the same pattern.
      get { return m_ttcOPing ?? (m_ttcOPing = new TTCOPing(m_marshallingEngine)); }
    }

    internal TTCCancel TTCCancelObject
    {
      get { return m_ttcCancel ?? (m_ttcCancel = new TTCCancel(m_marshallingEngine)); }
    }

    internal TTCEndToEndMetrics TTCEndToEndMetricsObject
    {
      get { return m_ttcEndToEndMetrics ?? (m_ttcEndToEndMetrics = new TTCEndToEndMetrics(m_marshallingEngine)); }
    }

    internal TTCChunkInfo TTCChunkInfoObject
    {
      get { return m_ttcChunkInfo ?? (m_ttcChunkInfo = new TTCChunkInfo(m_marshallingEngine)); }
    }

    internal TTCPipeline TTCPipelineObject
    {
      get { return m_ttcPipeline ?? (m_ttcPipeline = new TTCPipeline(m_marshallingEngine)); }
    }

    internal TTCOkeyVal TTCOkeyValObject
    {
      get { return m_ttcOkeyVal ?? (m_ttcOkeyVal = new TTCOkeyVal(m_marshallingEngine)); }
    }

    internal TTCSessionTemplate SessionTemplateObject
    {
      get { return m_ttcSessionTemplate ?? (m_ttcSessionTemplate = new TTCSessionTemplate(m_marshallingEngine)); }
    }

    internal TTCTransactionPriority TTCTransactionPriorityObject
    {
      get { return m_ttcTransactionPriority ?? (m_ttcTransactionPriority = new TTCTransactionPriority(m_marshallingEngine)); }
    }

    internal TTCAppContinuityReplay AppContinuityReplayObject
    {
      get { return m_ttcAppContinuityReplay ?? (m_ttcAppContinuityReplay = new TTCAppContinuityReplay(m_marshallingEngine)); }
    }
    #endregion

    #region Properties
    internal string UniqueConnectionId { get { return m_uniqueConnectionId; } }

    /// <summary>
    /// -1 when there is no communication object.
    /// </summary>
    internal int SessionId { get { return m_oracleCommunication == null ? -1 : m_oracleCommunication.SessionId; } }
    /// <summary>
    /// Gives 1 for any non-negative session id (for example, session 57 gives 1) and -1 otherwise.
    /// </summary>
    internal int SerialNumber { get { return SessionId < 0 ? -1 : 1; } }
    /// <summary>
    /// The proxy values mirror the session values.
    /// </summary>
    internal int ProxySessionId { get { return SessionId; } }
    internal int ProxySerialNumber { get { return SerialNumber; } }

    internal string ServiceName
    {
      // Prefers the service name that UpdateAttributes stored. Otherwise it falls back to the
      // connection option's service name, and gives null when the communication object or its
      // option is missing.
      get { return m_serviceName ?? (m_oracleCommunication == null || m_oracleCommunication.ConnectionOption == null ? null : m_oracleCommunication.ConnectionOption.ServiceName); }
    }

    internal string DatabaseDomainName { get { return m_databaseDomainName; } }
    internal string InstanceName { get { return m_instanceName; } }
    internal string EditionName { get { return m_editionName; } }
    internal int DatabaseMajorVersion { get { return m_majorVersion; } }
    internal int DatabaseMinorVersion { get { return m_minorVersion; } }

    /// <summary>The session was authenticated by the operating system (a "/" user).</summary>
    internal bool NTS { get { return m_cs != null && (m_cs.m_userId == "/" || m_cs.m_proxyUserId == "/"); } }

    /// <summary>The server's limit of open cursors per session (0: unknown).</summary>
    internal int MaxOpenCursors { get { return 0; } }

    /// <summary>The ONS configuration the server publishes (none on the stand-in).</summary>
    internal string OnsConfigFromDB { get { return null; } }

    internal bool CurrentlyInTransaction
    {
      // Reflects the transport's own flag, not m_autoCommit or an MTS context. It is false when
      // there is no communication object.
      get { return m_oracleCommunication != null && m_oracleCommunication.InTransaction; }
    }

    /// <summary>
    /// Null when no failover manager exists.
    /// </summary>
    internal int? FailoverTypeValue { get { return m_failoverMgrImpl == null ? (int?)null : m_failoverMgrImpl.m_failoverType; } }

    /// <summary>
    /// Both features need major version 23 or later: 19 gives false. Before
    /// EvaluateDbMajorMinorPatchsetVersion runs, m_majorVersion is 0 and both are false.
    /// </summary>
    internal bool SupportTransactionPriority { get { return m_majorVersion >= 23; } }
    internal bool SupportSessionlessTransaction { get { return m_majorVersion >= 23; } }
    #endregion

    #region Negotiation and authentication
    /// <summary>Agrees with the server on the TTC protocol version and learns its character sets and capabilities.</summary>
    internal void DoProtocolNegotiation(bool bAsync)
    {
      // A fresh negotiation object is built on each call and kept in m_protoNeg.
      m_protoNeg = new TTCProtocolNegotiation(m_marshallingEngine);
      m_protoNeg.Negotiate();
      // These five values are exactly what DoDataTypeNegotiation passes on and what
      // PrepareCookieBasedOptimization copies from a cookie instead.
      m_serverCharacterSet = m_protoNeg.m_serverCharSet;
      m_serverNCharSet = m_protoNeg.m_serverNCharSet;
      m_serverFlags = m_protoNeg.m_serverFlags;
      m_serverCompiletimeCapabilities = m_protoNeg.m_serverCompiletimeCapabilities;
      m_serverRuntimeCapabilities = m_protoNeg.m_serverRuntimeCapabilities;
    }

    /// <summary>Agrees on how data types are represented, from what the protocol negotiation returned.</summary>
    internal void DoDataTypeNegotiation(bool bAsync)
    {
      // Depends on the fields set by DoProtocolNegotiation or by a cookie. Without them the
      // capabilities are null and the negotiated version becomes 0.
      PostDataTypeNegotiationProcessing(m_marshallingEngine, m_serverCompiletimeCapabilities, m_serverRuntimeCapabilities,
        m_serverCharacterSet, m_serverNCharSet, m_serverFlags);
    }

    internal void PostDataTypeNegotiationProcessing(MarshallingEngine mEngine, byte[] compiletimeCapabilities,
      byte[] runtimeCapabilities, short serverCharSet, short serverNCharSet, byte serverFlags)
    {
      mEngine.m_typeRepresentation.m_serverConvFlags = serverFlags;
      // Builds the database character set converter from the encoding that matches the server's
      // character set id.
      mEngine.m_dbCharSetConv = new Conv(TTCProtocolNegotiation.GetEncoding(serverCharSet));
      // Byte 7 of the compile-time capabilities is taken as the negotiated TTC version. A null
      // array, or one of 7 bytes or fewer, gives 0.
      mEngine.NegotiatedTTCVersion = compiletimeCapabilities != null && compiletimeCapabilities.Length > 7
        ? compiletimeCapabilities[7] : (byte)0;
    }

    /// <summary>
    /// Logs the user on (with the proxy user first when one is given). Returns whether the session
    /// was authenticated by the driver itself (password), rather than externally or by token.
    /// </summary>
    internal bool DoAuthentication(OracleConnection connRefForCriteria, string userid, OracleOpaqueString passw,
      string proxyUsername, OracleOpaqueString proxyPassw, OracleOpaqueString newPassw, bool doExternalAuth,
      OracleAccessToken newAccessToken, bool bOpenEndUserSession, bool bAsync, bool bFastAuth = false)
    {
      // The authenticator is created once and reused on later logons.
      if (m_ttcAuth == null)
        m_ttcAuth = new TTCAuthenticate(m_marshallingEngine);
      // The logon mode is copied before each authentication, so a change to m_logonMode takes
      // effect on the next logon.
      m_ttcAuth.m_logonMode = m_logonMode;
      // A token takes precedence over both the proxy user and the password.
      if (newAccessToken != null)
      {
        // The database access token stands in for the password.
        m_ttcAuth.Authenticate(userid, newAccessToken.m_opaqueDBToken, m_cs.m_connectionTimeout);
      }
      else if (!string.IsNullOrEmpty(proxyUsername))
      {
        // An end-user session that is to be opened as well makes this a two-session proxy.
        // Otherwise it is a single-session proxy.
        m_sessionType = bOpenEndUserSession ? SessionType.Two_Session_Proxy : SessionType.Single_Session_Proxy;
        // Only the proxy credentials are authenticated in this branch; userid and passw go unused
        // here.
        m_ttcAuth.Authenticate(proxyUsername, proxyPassw, m_cs.m_connectionTimeout);
      }
      else
      {
        m_ttcAuth.Authenticate(userid, passw, m_cs.m_connectionTimeout);
      }
      // Whenever bFastAuth is set, this flag is set after the Authenticate call returns.
      if (bFastAuth)
        m_marshallingEngine.m_bFastNegotiationRejectedByServer = true;
      // The result does not depend on the branch taken above. No external authentication and no
      // token gives true, and either one gives false.
      return !doExternalAuth && newAccessToken == null;
    }

    internal string GetAllowedLogonVersionValue(OracleConnection connRefForCriteria, SqlNetOraConfig ocfg)
    {
      return ocfg.AllowedLogonVersionClient;
    }

    /// <summary>
    /// The verifier the server stores must be allowed by SQLNET.ALLOWED_LOGON_VERSION_CLIENT. The
    /// server stand-in reports no verifier type, so every setting is accepted.
    /// </summary>
    internal void ValidateVerifierTypeBasedOnALV(OracleAllowedLogonVersionClient alvc)
    {
    }

    /// <summary>The token the connection authenticates with: its own, the one from its URL, or the pool's.</summary>
    internal OracleAccessToken GetAccessTokenForAuthentication(OracleConnection connRefForCriteria, ConnectionString cs,
      string sepsCred, OracleOpaqueString sepsOpaqueCred, SqlNetOraConfig ocfg, bool isWalletOverriden)
    {
      // The order is the connection's token provider, then the connection's own token, then the
      // pool manager's token. m_delegate must not be null when a connection is passed.
      if (connRefForCriteria != null && connRefForCriteria.m_tokenProvider != null)
        return connRefForCriteria.m_tokenProvider.GetAccessToken(connRefForCriteria.m_tokenConfiguration);
      if (connRefForCriteria != null && connRefForCriteria.m_delegate.m_accessToken != null)
        return connRefForCriteria.m_delegate.m_accessToken;
      return m_pm.m_accessToken;
    }

    internal void GetUserIdPasswForSEPS(ref string userid, ref string proxyUsername, ref OracleOpaqueString passw,
      ref OracleOpaqueString proxyPassw, bool isWalletFromConString)
    {
      // A SEPS user in the pool's connection string replaces userid and passw. The proxy
      // credentials are left untouched.
      if (m_pm.m_cs.m_sepsUserId != null)
      {
        userid = m_pm.m_cs.m_sepsUserId;
        passw = m_pm.m_cs.m_sepsPassw;
      }
    }

    internal void GetSEPSCredentialForPoolFalse(string sepsCred, OracleOpaqueString sepsOpaqueCred, ref string userid,
      ref string proxyUsername, ref OracleOpaqueString passw, ref OracleOpaqueString proxyPassw)
    {
      // A null or empty credential leaves the user and password as they came in.
      if (!string.IsNullOrEmpty(sepsCred))
      {
        userid = sepsCred;
        passw = sepsOpaqueCred;
      }
    }

    /// <summary>The cookie of the negotiation results for this server, when an earlier connection stored one.</summary>
    internal void GetConnectionCookie(OracleConnection connRefForCriteria, out string cookieKey, out ConnectionCookie cookieObj)
    {
      cookieKey = null;
      cookieObj = null;
      // Both outputs stay null when fast authentication is off or there is no connection option.
      if (!m_oracleCommunication.FastAuthEnabled || m_oracleCommunication.ConnectionOption == null)
        return;
      // The key is the connect data, so connections with identical connect data share one cookie.
      cookieKey = m_oracleCommunication.ConnectionOption.ConnectData;
      lock (s_connectionCookie)
        s_connectionCookie.TryGetValue(cookieKey, out cookieObj);
    }

    internal bool PrepareCookieBasedOptimization(ConnectionCookie cookieObj, ref bool bCanStoreCookieAfterAuth, ref string cookieKey)
    {
      // Copies the same five server values that DoProtocolNegotiation would fill. It always
      // returns true and leaves both ref parameters unchanged.
      m_serverCharacterSet = cookieObj.m_serverCharSet;
      m_serverNCharSet = cookieObj.m_serverNCharSet;
      m_serverFlags = cookieObj.m_serverFlags;
      m_serverCompiletimeCapabilities = cookieObj.m_serverCompiletimeCapabilities;
      m_serverRuntimeCapabilities = cookieObj.m_serverRuntimeCapabilities;
      return true;
    }

    /// <summary>The first connection offers the combined negotiation (only when the transport has fast authentication; the stand-in's has not).</summary>
    internal void PrepareFirstConnetionOptimization(OracleConnection connRefForCriteria)
    {
    }

    /// <summary>Reads the server's version into the major/minor numbers and the version flags.</summary>
    internal void EvaluateDbMajorMinorPatchsetVersion()
    {
      string[] parts = (GetServerVersion() ?? "0.0").Split('.');
      int.TryParse(parts[0], out m_majorVersion);
      if (parts.Length > 1)
        int.TryParse(parts[1], out m_minorVersion);
      // Version 10.2 qualifies and 10.1 does not; any major version above 10 qualifies.
      m_isDb10gR2OrHigher = m_majorVersion > 10 || (m_majorVersion == 10 && m_minorVersion >= 2);
      m_isDb11gR1OrHigher = m_majorVersion >= 11;
      m_isDb12cR1OrHigher = m_majorVersion >= 12;
    }

    internal string GetServerVersion()
    {
      return m_oracleCommunication == null ? null : m_oracleCommunication.GetServerVersion();
    }

    /// <summary>Reads the database and service names of the session.</summary>
    internal void UpdateAttributes()
    {
      ConnectionOption co = m_oracleCommunication.ConnectionOption;
      if (co != null)
      {
        // The service name is reused as both the database name and the instance name.
        m_serviceName = co.ServiceName;
        m_hostName = co.Host;
        m_databaseName = co.ServiceName;
        m_instanceName = co.ServiceName;
      }
    }

    internal void InitializeDBSvcProperties()
    {
      // Replaces any earlier table with an empty one on every call.
      m_dbSvcProps = new Hashtable();
    }

    /// <summary>The session state to reset to at the end of a request (only with a failover manager, which the stand-in's services do not configure).</summary>
    internal void CaptureSessionLoginState()
    {
    }

    /// <summary>Reads TNS_ADMIN's configuration files (tnsnames.ora, sqlnet.ora, ldap.ora) for this connection.</summary>
    internal void HandleObBasedConfig(OracleConnection connRefForCriteria)
    {
      // Uses the TNS_ADMIN location held by the connection's delegate.
      HandleObBasedConfig(connRefForCriteria.m_delegate.TnsAdminInternal);
    }

    internal void HandleObBasedConfig(string tnsAdmin)
    {
      m_TNS_ADMIN = tnsAdmin;
      // Each file is looked up on its own. A missing file neither creates nor clears its table, so
      // a table from an earlier call stays in place.
      string tns = ProviderConfig.GetFilePath(OraFiles.TnsNames, tnsAdmin, "tnsnames.ora");
      if (!string.IsNullOrEmpty(tns))
      {
        ObTnsHT = new Hashtable(StringComparer.OrdinalIgnoreCase);
        ProviderConfig.NewOraFileParams(OraFiles.TnsNames, tns, ObTnsHT);
      }
      string sqlnet = ProviderConfig.GetFilePath(OraFiles.SqlNet, tnsAdmin, "sqlnet.ora");
      if (!string.IsNullOrEmpty(sqlnet))
      {
        ObCfgHT = new Hashtable(StringComparer.OrdinalIgnoreCase);
        ProviderConfig.NewOraFileParams(OraFiles.SqlNet, sqlnet, ObCfgHT);
      }
      string ldap = ProviderConfig.GetFilePath(OraFiles.Ldap, tnsAdmin, "ldap.ora");
      if (!string.IsNullOrEmpty(ldap))
      {
        ObLdpHT = new Hashtable(StringComparer.OrdinalIgnoreCase);
        ProviderConfig.NewOraFileParams(OraFiles.Ldap, ldap, ObLdpHT);
      }
    }

    /// <summary>Only the connection properties OracleConfiguration allows may be set (when a list of allowed properties exists).</summary>
    internal bool IsParameterWhitelistingRequired()
    {
      // Without a list of allowed properties, no check is made.
      return OracleConfiguration.AllowedProperties != null;
    }

    internal void CheckWhitelistingViolations()
    {
      // Needs AllowedProperties to be non-null, so call it only when
      // IsParameterWhitelistingRequired is true. It throws on the first set attribute that the
      // list does not contain.
      foreach (string key in m_cs.GetSetAttributes())
        if (!OracleConfiguration.AllowedProperties.Contains(key))
          throw new OracleException(ResourceStringConstants.CON_STR_ATTRIBS_NOT_ALLOWED, string.Empty, string.Empty,
            OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.CON_STR_ATTRIBS_NOT_ALLOWED, key));
    }

    /// <summary>In-band notifications of the server (HA events on the session); the server stand-in sends none.</summary>
    internal void InbandNotificationProcessing(int type, string message)
    {
    }
    #endregion

    #region Pool resource
    public override void AttachServerProcess(long sessionFlags, bool bUseDRCPMultiTag, ref long s2cSessionFlags)
    {
      // The attach state is mirrored into the marshalling engine when one exists;
      // DetachServerProcess does the same.
      bDRCPServerProcessAttached = true;
      if (m_marshallingEngine != null)
        m_marshallingEngine.m_bDRCPSessionAttached = true;
    }

    public override void DetachServerProcess(string drcpTagName, bool bUseDRCPMultiTag)
    {
      bDRCPServerProcessAttached = false;
      if (m_marshallingEngine != null)
        m_marshallingEngine.m_bDRCPSessionAttached = false;
    }

    /// <summary>Logs off: the session on the server ends and the network session closes.</summary>
    public override void DisConnect(OracleConnection connRefForCriteria)
    {
      // The connection is marked disconnected before the transport closes, so IsConnectionAlive
      // reports false even if Disconnect throws.
      m_bConnected = false;
      if (m_oracleCommunication != null)
        m_oracleCommunication.Disconnect();
    }

    internal bool IsConnectionAlive()
    {
      // Checks the transport without any network round trip, and only while the session is still
      // marked connected.
      return m_bConnected && m_oracleCommunication != null && m_oracleCommunication.TransportAliveNoIO;
    }
    #endregion

    #region Locks and calls
    internal async Task AcquireConnectionLocksAsync(bool bAsync)
    {
      // The async path waits without blocking a thread. Continuation context follows
      // OracleConfiguration.bConfigureAwait.
      if (bAsync)
        await m_connectionLock.WaitAsync().ConfigureAwait(OracleConfiguration.bConfigureAwait);
      else
        m_connectionLock.Wait();
    }

    internal void AcquireConnectionLocks(bool bAsync)
    {
      // Always blocks the calling thread, whatever bAsync says.
      m_connectionLock.Wait();
    }

    internal void ReleaseConnectionLocks(bool more, bool bAsync = false)
    {
      // Releases exactly one permit, whatever the arguments. Each acquire must be matched by one
      // release; a release without an acquire throws SemaphoreFullException, since the maximum
      // count is 1.
      m_connectionLock.Release();
    }

    internal void BeginNonRequestCalls()
    {
      m_replayModes.Add(ReplayMode.NONREQUEST);
    }

    internal void EndNonRequestCalls()
    {
      // Removes only the first NONREQUEST entry, so two Begins and one End still leave one entry.
      m_replayModes.Remove(ReplayMode.NONREQUEST);
    }

    internal void ClearAllReplayContext(bool bClearSessionState)
    {
      // Drops the replay contexts. Session state goes too only when bClearSessionState is true.
      m_appContCtlCtxArr = null;
      m_appContCtlCtxOffset = 0;
      if (bClearSessionState)
        m_sessionStateOut = null;
    }

    internal void DisableReplay()
    {
      // The disabled flag lives on the failover manager, so IsStateUnrestorable can report it.
      // Without a manager, only the replay context is cleared.
      if (m_failoverMgrImpl != null)
        m_failoverMgrImpl.m_bReplayDisabled = true;
      ClearAllReplayContext(false);
    }

    internal bool IsStateUnrestorable()
    {
      return m_failoverMgrImpl != null && m_failoverMgrImpl.m_bReplayDisabled;
    }

    /// <summary>The end-user security context travels with the next call; none is set on the stand-in (as in PiggybackEndUserSecurityContext).</summary>
    internal Task PiggybackEndUserSecurityContextAsync()
    {
      return Task.CompletedTask;
    }

    internal void SendSessionStateFlags()
    {
      if (m_ttcSessState == null)
        m_ttcSessState = new TTCSessionState(m_marshallingEngine);
      // Sends m_osessstateFlags as it stands, which is -1 unless it was set.
      m_ttcSessState.AddAsPiggyback(m_osessstateFlags);
    }

    internal void AddRequestBoundaryPiggyback()
    {
      // A pending begin takes precedence over a pending end when both are set.
      long flags = m_bRequestBoundaryToBeSet ? TTCSessionState.KPDSS_SESSSTATE_REQUEST_BEGIN : TTCSessionState.KPDSS_SESSSTATE_REQUEST_END;
      if (m_ttcSessState == null)
        m_ttcSessState = new TTCSessionState(m_marshallingEngine);
      m_ttcSessState.AddAsPiggyback(flags);
      // Both pending flags are cleared, so one piggyback is sent per boundary.
      m_bRequestBoundaryToBeSet = m_bRequestBoundaryToBeReset = false;
      m_bSetRequestBoundaryPiggybackSent = true;
    }

    internal void PrepareHAReadinessAdvisoryPiggyback(bool bInitial)
    {
      NameSpace ns;
      // Creates the ORA$HA namespace on first use and reuses it afterwards.
      if (!m_namespaces.TryGetValue("ORA$HA", out ns))
        m_namespaces["ORA$HA"] = ns = new NameSpace("ORA$HA");
      // The advisory value is overwritten on each call with the name of the pool manager's current
      // ONS state.
      ns.m_keyValues["HA_ADVISORY"] = m_pm.m_onsState.ToString();
    }

    internal void ReSetTransactionPriorityOnCommitOrRollback()
    {
      // Puts the session's priority back into the next piggyback after a commit or rollback, and
      // clears the reset markers.
      m_txnPriorityPiggyback = m_sessionTxnPriority;
      m_sendTxnPriorityInfoPiggyback = true;
      m_bResetTxnPriority = false;
      DoneCommitOrRollback = false;
    }

    /// <summary>The server's TRACE namespace may switch database OpenTelemetry tracing; the stand-in sends no namespaces.</summary>
    internal void SyncDbOtelTracingFromConfig(OracleConnectionImpl connImpl)
    {
    }

    internal string TraceCursorIDForClosing
    {
      // Cursors 3 and 7 give "(close cursors=3,7)", and an empty list gives "(close cursors=)".
      get { return "(close cursors=" + string.Join(",", m_cursorsToBeClosed) + ")"; }
    }

    internal string TraceCursorIDForCancelling
    {
      // Same format as the closing text, built from the cursors waiting to be cancelled.
      get { return "(cancel cursors=" + string.Join(",", m_cursorsToBeCancelled) + ")"; }
    }

    /// <summary>The warning the last call returned (the stand-in's calls return none).</summary>
    internal bool GetLastWarning(out string msg, out int ecode)
    {
      msg = null;
      ecode = 0;
      return false;
    }
    #endregion

    #region Transactions and session settings
    /// <summary>With autocommit on, each statement outside a local transaction commits by itself.</summary>
    internal void SetAutoCommit(bool autoCommit)
    {
      // Only the flag changes here; no server call is made.
      m_autoCommit = autoCommit;
    }

    internal void SwitchIsolationLevel(IsolationLevel isolationLevel, bool bAsync, CallHistoryRecord callHistoryRecord)
    {
      // Only records the level; nothing is sent to the server here.
      m_currentIsolationLvl = isolationLevel;
    }

    internal void SetTransactionPriority(OracleTransactionPriority priority)
    {
      // Becomes the session's priority and is also queued to travel with the next call.
      m_sessionTxnPriority = priority;
      m_txnPriorityPiggyback = priority;
      m_sendTxnPriorityInfoPiggyback = true;
    }

    internal OracleTransactionPriority GetSessionTransactionPriority()
    {
      return m_sessionTxnPriority;
    }

    internal void SetShardingInfoForPiggyback(string shardingKeyB64, string superShardingKeyB64, string chunk)
    {
      // The keys and chunk name are stored as given and flagged for the next call.
      m_shardingKey = shardingKeyB64;
      m_superShardingKey = superShardingKeyB64;
      m_chunkName = chunk;
      m_sendShardingInfoPiggyback = true;
    }

    /// <summary>Session settings of the connection (edition, roles) sent after a checkout; none differ on the stand-in.</summary>
    internal void AlterSessionOnConnect(OracleConnection conn)
    {
      // Clears the flag so the check is not repeated for this checkout.
      m_bCheckIfAlterSessionReqd = false;
    }

    internal string GetDefaultEditionName()
    {
      return m_editionName;
    }

    internal OracleConnectionImpl BeginRequest(bool bImplicit = false, bool bSendNow = false, bool bInvokedByApp = false)
    {
      // Marks a begin boundary as pending and allows AddRequestBoundaryPiggyback to send again.
      // Returns this connection.
      m_bRequestBoundaryToBeSet = true;
      m_bSetRequestBoundaryPiggybackSent = false;
      return this;
    }

    internal void EndRequest(bool bImplicit, bool bInvokedByApp)
    {
      // Marks an end boundary as pending. A begin that is still pending takes precedence when the
      // piggyback is built.
      m_bRequestBoundaryToBeReset = true;
      m_bSetRequestBoundaryPiggybackSent = false;
    }

    /// <summary>Transparent application failover and application continuity start only for a service that
    /// has a failover type (FailoverTypeValue); the stand-in's services have none.</summary>
    internal void InitializeTAF(OracleConnection conn)
    {
    }

    internal void InitializeAC(OracleConnection conn, ConnectionReplacement connReplacement, MTSTxnType txnType, bool bNewConnection)
    {
    }
    #endregion

    #region HA events
    /// <summary>What the worker needs to subscribe the pool to the server's HA, RLB and chunk move events.</summary>
    internal class ONSSubscriptionMetadata
    {
      internal string m_domainName;
      internal string m_serviceName;
      internal string m_databaseName;
      internal int m_conTimeout;
      internal string m_onsHASubscrPatter;
      internal string m_onsRLBSubscrPatter;
      internal string m_onsConfigFromDb;
      internal bool m_bRegisterForHA;
      internal bool m_bRegisterForRLB;
      internal bool m_bREgisterForChunkMove;
      internal object m_traceObj;
      internal OraclePoolManager m_pm;
      /// <summary>
      /// m_id keys the HA and RLB registration tables, and m_shardDB keys the chunk move table.
      /// </summary>
      internal string m_id;
      internal string m_shardDB;
    }

    /// <summary>Creates the subscriptions the metadata asks for and puts them in the registration tables.</summary>
    internal static void SubscribeONSEvents(object state)
    {
      // The object parameter takes an ONSSubscriptionMetadata. Any other object throws
      // InvalidCastException.
      ONSSubscriptionMetadata md = (ONSSubscriptionMetadata)state;
      ONS ons = new ONS();
      ons.m_id = md.m_id;
      // The same ONS object goes into every requested table under one lock. A later subscription
      // with the same key replaces the earlier one.
      lock (m_lockForONSSubscriptions)
      {
        if (md.m_bRegisterForHA)
          s_HARegistrationsHT[md.m_id] = ons;
        if (md.m_bRegisterForRLB)
          s_RLBRegistrationsHT[md.m_id] = ons;
        if (md.m_bREgisterForChunkMove)
          s_ChunkMoveRegistrationsHT[md.m_shardDB] = ons;
      }
      // The pool manager is pointed at the new ONS object and takes its state. This step runs
      // outside the lock.
      md.m_pm.m_onsServingThisPM = ons;
      md.m_pm.m_onsState = ons.m_onsState;
    }
    #endregion
  }
}
