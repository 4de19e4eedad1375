/*
 * Holds the state behind one database connection: configuration values, the parsed connection
 * string, credentials and wallet settings, transaction and sessionless-transaction links, DRCP
 * matching criteria and sharding keys. Many fields are initialized from process-wide values in
 * ConfigBaseClass when an instance is created, and paired _setByApp flags record which of them a
 * caller supplied. The constructors mark the connection Closed, copy the configured edition,
 * connection class and transaction priority, and call TimeStamp.InitializelatestTZversion. If any
 * step throws, the exception is passed to OracleException.HandleError and then rethrown. The
 * TnsAdmin, WalletLocation and WalletPassword setters and SetSSO refuse changes while the
 * connection is Open. Otherwise they store the value and, if a parsed ConnectionString already
 * exists in m_cs, rebuild it through ConnectionString.GetCS and copy the password fields across
 * from the old parsed object.
 */
using System;
using System.Data;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Versioning;
using System.Data.Common;

using OracleInternal;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Sharding;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace OracleInternal.ServiceObjects
{
    /// <include file='../../doc/OracleConnection.uex' path='docs/class/*'/>
    [DefaultEvent("InfoMessage")]
    internal partial class OracleConnectionInternal
    {
        #region constants
        /// <summary>
        /// Upper-case names of the schema metadata collections and related table kinds that this
        /// class recognizes.
        /// </summary>
        private const string METADATA_COLLECTION = "METADATACOLLECTIONS";
        private const string DATA_TYPES = "DATATYPES";
        private const string RESTRICTIONS = "RESTRICTIONS";
        private const string RESERVED_WORDS = "RESERVEDWORDS";
        private const string DATA_SOURCE_INFORMATION = "DATASOURCEINFORMATION";
        private const string ORCL_COMMAND = "ORACLECOMMAND";
        private const string DATA_TABLE = "DATATABLE";
        #endregion constants

        internal const string MELTALIN_NAME = "MELTALIN.NET";

        /// <summary>
        /// Has no backing field and always returns true, so any check on it always lets batch
        /// creation go ahead.
        /// </summary>
        internal bool m_bCanCreateBatch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The public OracleConnection paired with this object; it is passed to
        /// ConnectionString.GetCS each time m_cs is rebuilt.
        /// </summary>
        internal OracleConnection m_proxy;

        internal object m_activityForOpen;

        internal object m_activityForClose;

        // store configuration values
        internal int m_config_values;

        /// <summary>
        /// Keep-alive defaults of 60 and 6; m_bKeepAlive starts false.
        /// </summary>
        internal int m_keepAliveTime = 60;

        internal int m_keepAliveInterval = 6;

        // parse TNS_ADMIN from ConnStr and config file, store in variable
        internal string m_TNS_ADMIN;

        // parse WalletLocation from ConnStr and config file, store in variable
        internal string m_Wallet_Location;

        // parse WalletPassword from ConnStr and config file, store in variable
        internal OracleOpaqueString m_Wallet_Passw;

        // for wallet password cache purpose
        internal bool m_bWallet_PasswModified = false;
    
        /// <include file='../../doc/OracleConnection.uex' path='docs/CS/*'/>
        internal OracleInternal.ConnectionPool.ConnectionString m_cs;
        /// <summary>
        /// Each initializer in this group copies the current process-wide value from
        /// ConfigBaseClass when the instance is created. Later changes to those static values do
        /// not reach an instance that already exists.
        /// </summary>
        internal string m_originalConnectionString;
        internal OracleConnectionImpl m_oracleConnectionImpl;
        internal ConnectionState m_connectionState;
        internal OracleTransaction m_oraTransaction;
        internal OracleDatabaseCharset m_dbCharset = OracleInternal.Common.ConfigBaseClass.m_dbCharset;
        internal OracleDatabaseNCharset m_dbNCharset = OracleInternal.Common.ConfigBaseClass.m_dbNCharset;
        internal bool m_bDbOpenTelemetryTracing = OracleInternal.Common.ConfigBaseClass.m_dbOpenTelemetryTracing;
        internal bool m_bOpenTelemetryTracing = OracleInternal.Common.ConfigBaseClass.m_openTelemetryTracing;
        internal string m_chunkMigrationConTimeout = OracleInternal.Common.ConfigBaseClass.m_chunkMigrationTimeout;
        internal bool m_bFromConfigCMCT = OracleInternal.Common.ConfigBaseClass.s_bFromConfigCMCT;  // 31985127
        internal int m_cmctOffset = OracleInternal.Common.ConfigBaseClass.cmctOffset;
        internal bool m_bTimeoutInCMCT = OracleInternal.Common.ConfigBaseClass.s_bTimeoutInCMCT;
        internal string m_serverVersion;
        internal bool m_bDoNotEnlist = false;
        internal ConnectionReplacement m_connReplacement;
        internal bool m_bFailoverConnection;
        internal int m_origFailoverId;
        internal int m_origFailoverType;
        internal int m_origFailoverRestore;
        internal int m_origResetStateValue;
        /// <summary>
        /// Private snapshot and time zone file version fields; none of them is written in this
        /// file.
        /// </summary>
        private int m_statementCacheSizeSnapshot;
        private int m_databaseTimeZoneFileVersion;

        private int m_clientTimeZoneFileVersion;

        internal OracleLogicalTransaction m_logicalTransaction = null;
        // Indicates if any of the e2e metrics are changed by the client, which is checked
        // when sending client_info migrate pl/sql block in PLSQLExecute for running client 
        // triggers before any community runtime.
        internal bool m_bE2EMetricsChangedByClient = false;

        /// <summary>
        /// m_id is set in both constructors from GetHashCode, so it is a per-object number in text
        /// form.
        /// </summary>
        private int m_implId = 0;
        private int m_sessionId = 0;
        private string m_id;
        internal ConnectionPool.ConnectionString pmCS = null;
        internal bool m_bBindByName = OracleInternal.Common.ConfigBaseClass.m_BindByName;
        internal int m_commandTimeout = OracleInternal.Common.ConfigBaseClass.m_commandTimeout;
        internal long m_fetchSize = OracleInternal.Common.ConfigBaseClass.m_FetchSize;
        internal long m_rowsToFetchPerRoundTrip = OracleInternal.Common.ConfigBaseClass.m_rowsToFetchPerRoundTrip;
        /// <summary>
        /// Copied from ProviderConfig.MaxStatementCacheSize.Value;
        /// MaxStatementCacheSize_IsUserDefined checks the same config entry's IsUserDefined flag
        /// together with the per-instance flag.
        /// </summary>
        internal int m_maxStatementCacheSize = OracleInternal.Common.ProviderConfig.MaxStatementCacheSize.Value;
        internal bool m_bPipelining = OracleInternal.Common.ConfigBaseClass.m_Pipelining;
        internal string m_serviceRelocationTimeout = OracleInternal.Common.ConfigBaseClass.m_serviceRelocationTimeout;
        internal bool m_bUseClientInitiatedCQN = OracleInternal.Common.ConfigBaseClass.m_bUseClientInitiatedCQN;
        internal bool m_bKeepAlive = false;
        internal string m_NamesDirectoryPath;
        internal bool m_SqlnetWalletOverride;
        internal bool m_AllowCertSelectionUI = false;
        internal string m_SSLCertificateThumbprint;
        internal string m_SqlNetAuthenticationServices;
        internal int m_SDU;
        /// <summary>
        /// Nullable, so null stands for neither true nor false having been assigned.
        /// </summary>
        internal bool? m_UseSNI;    //Added for SNI support
        internal OracleAllowedLogonVersionClient m_SqlnetAllowedLogonVersionClient;

        // Set by app indicators for connection string parameter
        internal bool m_bALVCSetByApp;
        /// <summary>
        /// The _setByApp flags in this group come in pairs with the fields above that were
        /// initialized from ConfigBaseClass.
        /// </summary>
        internal bool m_bDbOpenTelemetryTracing_setByApp;
        internal bool m_bOpenTelemetryTracing_setByApp;
        internal bool m_bChunkMigrationConnectionTimeout_setByApp;
        internal bool m_bBindByName_setByApp;
        internal bool m_bCommandTimeout_setByApp;
        internal bool m_bFetchSize_setByApp;
        internal bool m_bRowsToFetchPerRoundTrip_setByApp;
        internal bool m_bMaxStatementCacheSize_setByApp;
        internal bool m_bPipelining_setByApp;
    internal bool m_bServiceRelocationConnectionTimeout_setByApp;
    internal bool m_bUseClientInitiatedCQN_setByApp;
    internal bool m_bMaxStatementCacheSize_IsUserDefined = false;

    // Bug #31985127
    internal bool m_bFromConfigSRCT;
    internal int m_srctOffset;
    internal bool m_bDrainTimeoutInSRCT;

    internal string m_poolName;

        internal string m_shardingChunk;
        internal int m_shardingChunkId;
        internal string[] m_shardingInstances;
        internal InstanceInfo[] m_shardingInstanceInfos;
        /// <summary>
        /// The data source, PDB and service names start as String.Empty rather than null, so they
        /// can be read without a null check.
        /// </summary>
        private string m_dataSource = String.Empty;
        internal string m_pdbName = String.Empty;
        internal string m_serviceName = String.Empty;

        // EDITION attribute
        private string m_appEdition = String.Empty;
        
        /// <summary>
        /// Default connection timeout of 15 before any connection string value is applied.
        /// </summary>
        private int m_connectionTimeout = 15;

            // Used for the connection string parameters with SetStandaloneMode()
            internal bool m_bIsTnsAdminSet;
            /// <summary>
            /// These flags only ever become true in this file. The public getters use them, for
            /// example m_bIsTnsAdminSet, and return null until the matching flag is set.
            /// </summary>
            internal bool m_bIsWalletLocationSet;
            internal bool m_bIsWalletPasswSet;
            internal bool m_bIsNamesDirectoryPathSet;
            internal bool m_bStartupShutdown;
            internal bool m_bIsSSLCertificateThumbprintSet;
            internal bool m_bIsSqlNetAuthenticationServicesSet;

        // This is to indicate if we can ignore OracleLogicalTransaction.WriteAndCommit messages.
        // This shows up when we interleave the processing of MELTALIN_COMMIT and LTXID using splitbegin/splitend.
        internal bool bIgnoreLogicalTransaction;
        // Used to indicate if the connection is used to create a transaction
        internal bool bConnectionforTxnStatus;
        // Used in GetSchemaPrivate to cache DS
        internal DataSet m_metaDataCollectionDS;
        
        // Indicates if password was validated with net protocol as part of LOGON request
        internal bool m_passwValidated;
        // Indicates whether running cs has been modified by the user
        internal bool m_csModified;
        // marks whether it's disposed
        internal bool m_disposed;
        // stores password
        internal OracleOpaqueString m_opaquePassw;
        // stores proxy password
        internal OracleOpaqueString m_opaqueProxyPassw;
        // stores new password
        internal OracleOpaqueString m_opaqueNewPassw;
        // stores new proxy password
        internal OracleOpaqueString m_opaqueNewProxyPassw;
        // stores OracleCredential
        internal OracleCredential m_orclCredential;

        //Added for the token auth - 22.1
        internal OracleAccessToken m_accessToken;
        internal OracleTokenAuth m_tokenAuth;
        internal string m_tokenLocation;
        internal bool m_bSessionTxnPrioritySet = false;
        /// <summary>
        /// Defaults to High; both constructors replace it with
        /// ConfigBaseClass.m_transactionPriority and set m_bSessionTxnPrioritySet when
        /// ConfigBaseClass.m_bApptxnPriority is true.
        /// </summary>
        internal OracleTransactionPriority m_sessionTxnPriority = OracleTransactionPriority.High;
        internal OracleAccessToken m_newAccessToken = null;
        internal OracleOpaqueString m_newClientSecret = null;
        internal bool m_bTokenAuth_setByApp = false;
        internal bool m_bTokenLocation_setByApp = false;

        //added for password management
        internal OraclePasswordAuth m_passwAuth;

        //Added for the OCI IAM based Auth - 23.1
        internal string m_ociIamUrl;
        internal string m_ociTenancy;
        internal string m_ociCompartment;
        internal string m_ociDatabase;

        internal bool m_bPasswAuth_setByApp = false;

        //Added for the OCI IAM based Auth - 23.1
        internal bool m_bOciIamUrl_setByApp = false;
        internal bool m_bOciTenancy_setByApp = false;
        internal bool m_bOciCompartment_setByApp = false;
        internal bool m_bOciDatabase_setByApp = false;
        
        internal UrlProviderType m_connStrProviderType;
        internal UrlConnInfo m_urlConnInfo;
        internal byte[] m_cloudSSLWalletBytes = null;
        internal string m_cloudPEMWallet = null;
        internal OracleAccessToken m_accessTokenFromUrl = null;
        internal bool m_bRemoteConfigurationFiltering_setByApp = false;
        /// <summary>
        /// Remote configuration filtering starts enabled.
        /// </summary>
        internal bool m_bRemoteConfigurationFiltering = true;
        internal AbstractTokenAuthentication m_tokenConfiguration;
        internal bool m_bTokenConfiguration_setByApp = false;


        // Indicates the server version currently connected to (10.2 or higher?)
        internal bool m_isDb10gR2OrHigher;
        internal bool m_isDb11gR1OrHigher;
        internal bool m_isDb12cR1OrHigher;

        internal bool m_bPdbNameSetByApp;

        internal bool m_bServiceNameSetByApp;

        internal bool m_bUserProvidedConEditionName_setByApp = false;

        internal OracleRoleCollection m_rolesToBeSet;
        
        #region Internal properties

        // Connectionstring attribute
        internal string m_userProvidedConEditionName = String.Empty;

        // Connectionstring attribute to enable DRCP
        internal string m_drcpConnectionClass;
        internal bool m_bDrcpConnectionClass_setByApp = false;
        internal string m_drcpTagName;
        /// <summary>
        /// DRCP purity defaults to Pooled, and m_isPuritySet stays false until a purity is
        /// assigned.
        /// </summary>
        internal OracleConnection.OracleDRCPPurity m_drcpPurity = OracleConnection.OracleDRCPPurity.Pooled;
        internal bool m_isPuritySet = false;
        internal string m_drcpPLSQLCallback;
        internal bool m_UseHourOffsetForUnsupportedTimezone;

        /// <summary>
        /// Starts as ReadCommitted isolation with auto-commit on.
        /// </summary>
        internal IsolationLevel m_isolationLevel = IsolationLevel.ReadCommitted;
        internal bool m_isIsolationLevelSet = false;
        internal bool m_autoCommit = true;
        internal bool m_IsInTransaction;
        internal OracleSessionlessTransactionOptions m_sessionlessTxnOptions = null;

        // Server side DRCP Criteria
        internal int m_criteriaDrcpEnabled = -1;
        internal string m_criteriaConnCls;
        internal string m_criteriaPdbName;
        internal string m_criteriaServiceName;
        internal string m_criteriaEdition;
        internal string m_criteriaTag;
        internal bool m_bCriteriaMatchAnyTag;
        /// <summary>
        /// Three criteria slots, which the constructors set to zero with the labels cpic, pics and
        /// apic.
        /// </summary>
        internal uint[] m_criteriaIds = new uint[3];
        internal byte m_bCriteriaDrcpPurityNew;

        // Return best matching PR
        internal bool m_bBestMatchPRHasAllMustCrit = false;
        internal bool m_bBestMatchingPRHasReqTag = false;
        internal bool m_bfoundPRMatchingAllCrit = false;

        internal bool m_bNewConCreated = false;

        internal bool m_bCriteriaPrelimAuthSession = false;
        internal bool m_serviceSwitchRequested;

        internal bool m_fromMTS;

        /// <summary>
        /// Both constructors reset the sharding keys and their B64 strings to null.
        /// </summary>
        internal OracleShardingKey m_shardKey = null;
        internal OracleShardingKey m_shardGroupKey = null;
        #endregion Internal properties

        internal string m_ShardingKeyB64 = null;
        internal string m_SuperShardingKeyB64 = null;

        internal ITokenAuthenticationProvider TokenProvider { get; set; }

        internal IEndUserSecurityContextProvider EndUserSecurityContextProvider { get; set; }

        #region Constructors / Destructors
        /// <summary>
        /// Tracing runs first so the allocation is recorded even if initialization later fails.
        /// </summary>
        public OracleConnectionInternal()
        {
            if (ProviderConfig.m_bTraceLevelPublic)
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Alloc,
                   OracleTraceClassName.OracleConnection, OracleTraceFuncName.ctor, TraceObj);

            // Initialize current connection state to closed 
            m_connectionState = ConnectionState.Closed;
            // Edition and connection class come from ConfigBaseClass. The configured transaction
            // priority is copied only when ConfigBaseClass.m_bApptxnPriority is set; otherwise the
            // High default stays.
            m_appEdition = ConfigBaseClass.m_appEdition;
            m_drcpConnectionClass = ConfigBaseClass.m_connectionClass;
            if (ConfigBaseClass.m_bApptxnPriority)
            {
                m_bSessionTxnPrioritySet = true;
                m_sessionTxnPriority = ConfigBaseClass.m_transactionPriority;
            }
                m_criteriaIds[0] = 0; // cpic
                m_criteriaIds[1] = 0; // pics
                m_criteriaIds[2] = 0; // apic
            // Text form of this object's hash code, used as the instance id.
            m_id = GetHashCode().ToString();

            m_shardKey = null;
            m_shardGroupKey = null;
            m_ShardingKeyB64 = null;
            m_SuperShardingKeyB64 = null;

            // Only TimeStamp.InitializelatestTZversion runs inside the try. A failure is handed to
            // OracleException.HandleError and rethrown with throw;, so the caller sees the
            // original exception and stack trace.
            try
            {
                // Call static method to set latestTZversion 
                TimeStamp.InitializelatestTZversion();
            }
            catch (Exception ex)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
                    OracleTraceClassName.OracleConnection, OracleTraceFuncName.ctor, TraceObj,
                    ex, null);
                throw;
            }
        }

        /// <summary>
        /// Like the parameterless constructor, this one copies the configured transaction
        /// priority.
        /// </summary>
        public OracleConnectionInternal(String connectionString)
        {
            if (ProviderConfig.m_bTraceLevelPublic)
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Alloc,
                   OracleTraceClassName.OracleConnection, OracleTraceFuncName.ctor, TraceObj);

            m_appEdition = ConfigBaseClass.m_appEdition;
            m_drcpConnectionClass = ConfigBaseClass.m_connectionClass;
            if (ConfigBaseClass.m_bApptxnPriority)
            {
                m_bSessionTxnPrioritySet = true;
                m_sessionTxnPriority = ConfigBaseClass.m_transactionPriority;
            }
                m_criteriaIds[0] = 0; // cpic
                m_criteriaIds[1] = 0; // pics
                m_criteriaIds[2] = 0; // apic
            m_id = GetHashCode().ToString();

            m_shardKey = null;
            m_shardGroupKey = null;
            m_ShardingKeyB64 = null;
            m_SuperShardingKeyB64 = null;

            // The state is set to Closed before ConnectionString is assigned, so the setter runs
            // against a closed instance. A parse failure goes through the same
            // HandleError-and-rethrow path as a time zone failure.
            try
            {
                // Initialize current connection state to closed 
                m_connectionState = ConnectionState.Closed;

                // Parse and store connection string
                ConnectionString = connectionString;

                // Call static method to set latestTZversion 
                TimeStamp.InitializelatestTZversion();
            }
            catch (Exception ex)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
                    OracleTraceClassName.OracleConnection, OracleTraceFuncName.ctor, TraceObj,
                    ex, null);
                throw;
            }
        }

        /// <summary>
        /// Chains to the string constructor, so the connection string is parsed before Credential
        /// is assigned. The allocation is traced twice, once by each constructor.
        /// </summary>
        public OracleConnectionInternal(String connectionString, 
            OracleCredential orclCredential) : this(connectionString)
        {
            if (ProviderConfig.m_bTraceLevelPublic)
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Alloc,
                   OracleTraceClassName.OracleConnection, OracleTraceFuncName.ctor, TraceObj);

            try
            {
                // Assigned after parsing; an exception from the Credential setter is handled and
                // rethrown in the same way as in the other constructors.
                Credential = orclCredential;
            }
            catch (Exception ex)
            {
                OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
                    OracleTraceClassName.OracleConnection, OracleTraceFuncName.ctor, TraceObj,
                    ex, null);
                throw;
            }
        }

        /// <include file='../../doc/OracleConnection.uex' path='docs/dtor/*'/>
        ~OracleConnectionInternal()
        {
            // Exceptions are caught here because an exception escaping a finalizer would end the
            // process. Only the message is traced, and only when public tracing is on.
            try
            {
                // Finalizer calls Dispose(false)
                Dispose(false);
            }
            catch (Exception ex)
            {
                if (ProviderConfig.m_bTraceLevelPublic)
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error,
                         OracleTraceClassName.OracleConnection, OracleTraceFuncName.dtor, TraceObj,
                         ex.Message);
            }
        }
        #endregion Constructors / Destructors

        /// <summary>
        /// True only when a sessionless transaction object exists and reports that it is
        /// associated. With no m_oracleConnectionImpl attached, SessionlessTxnImpl is null and the
        /// answer is false.
        /// </summary>
        internal bool IsAssociatedWithSessionlessTransaction
        {
            get
            {
                if (SessionlessTxnImpl != null && SessionlessTxnImpl.IsAssociatedWithConnection)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Same pattern as IsAssociatedWithSessionlessTransaction, but tests IsInActiveTransaction.
        /// </summary>
        internal bool IsInActiveSessionlessTransaction
        {
            get
            {
                if (SessionlessTxnImpl != null && SessionlessTxnImpl.IsInActiveTransaction)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Forwards to the dispenser closed over OraclePoolManager, OraclePool and
        /// OracleConnectionImpl. Static members belong to each constructed generic type, so these
        /// type arguments choose which dispenser's state is dumped.
        /// </summary>
        internal static String Dump()
        {
            return ConnectionPool.OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.Dump();
        }

        /// <summary>
        /// Same dispenser as Dump(), passing the transaction id through.
        /// </summary>
        internal static String Dump(String txnid)
        {
            return ConnectionPool.OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.Dump(txnid);
        }

        /// <summary>
        /// Joins the end-user session id and serial number with a colon, so 123 and 45 give
        /// "123:45". Needs m_oracleConnectionImpl to be attached.
        /// </summary>
        internal string SessionId
        {
            get
            {
                return m_oracleConnectionImpl.m_endUserSessionId.ToString() + ":" +
                    m_oracleConnectionImpl.m_endUserSerialNum.ToString();
            }
        }

        /// <summary>
        /// Joins five parenthesized parts: session, instance name, branch number, resource manager
        /// and branch. The rmid and branchid values are GetHashCode results, so they identify
        /// objects only within this process. Needs m_oracleConnectionImpl together with its
        /// m_mtsTxnCtx branch and m_txnCtx resource manager.
        /// </summary>
        internal string InstanceBranch
        {
            get
            {
                return String.Format("((sessid={0}:{1})", m_oracleConnectionImpl.m_endUserSessionId, m_oracleConnectionImpl.m_endUserSerialNum) +
                    String.Format("(inst={0})", m_oracleConnectionImpl.m_instanceName) +
                    String.Format("(br={0})", m_oracleConnectionImpl.m_mtsTxnCtx.m_mtsTxnBranch.BranchNumber) +
                    String.Format("(rmid={0})", m_oracleConnectionImpl.m_txnCtx.m_mtsTxnRM.GetHashCode()) +
                    String.Format("(branchid={0})", m_oracleConnectionImpl.m_mtsTxnCtx.m_mtsTxnBranch.GetHashCode());
            }
        }

        /// <summary>
        /// A value stored through TnsAdmin wins. Only when that field is null does the parsed
        /// connection string's m_tnsAdmin apply, and with no m_cs the result is null.
        /// </summary>
        internal string TnsAdminInternal
        {
            get
            {
                if (((m_TNS_ADMIN == null) && (m_cs != null)))
                {
                    return m_cs.m_tnsAdmin;
                }
                return m_TNS_ADMIN;
            }
        }

       /// <include file='../../doc/OracleConnection.uex' path='docs/TnsAdmin/*'/>
        public string TnsAdmin
        {
            // Returns null until m_bIsTnsAdminSet is true, even if the parsed connection string
            // carries a value; TnsAdminInternal returns that value either way.
            get
            {
                if (!m_bIsTnsAdminSet)
                {
                    return null;
                }
                return TnsAdminInternal;
            }
            set
            {
                // Changes are refused while Open, with error 50090 naming the property.
                if (m_connectionState == ConnectionState.Open)
                {
                    throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, new string[] { "TnsAdmin" }));
                }

                // Assigning null clears the stored value but leaves m_bIsTnsAdminSet as it was,
                // because the flag is only ever raised.
                m_TNS_ADMIN = value;

                if (m_TNS_ADMIN != null)
                {
                    m_bIsTnsAdminSet = true;
                }

                if (m_cs != null)
                {
                    // Keeps the old parsed object, because m_cs is replaced by the next call and
                    // the password fields are copied from this reference.
                    ConnectionPool.ConnectionString cs = m_cs;

                    // After the password has been validated, the rebuild uses the old object's
                    // m_compString; otherwise it uses the ConnectionString property.
                    string connString = m_passwValidated ? cs.m_compString : ConnectionString;

                    m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connString, m_orclCredential, m_accessToken, true, false);
                    // A newly parsed object would not hold passwords already stored on the old
                    // one, so both opaque passwords and their set flags are carried over.
                    m_cs.m_opaquePassw = cs.m_opaquePassw;
                    m_cs.m_opaqueProxyPassw = cs.m_opaqueProxyPassw;
                    m_cs.m_bPasswSet = cs.m_bPasswSet;
                    m_cs.m_bProxyPasswSet = cs.m_bProxyPasswSet;
                    // Marks the running connection string as changed by the user.
                    m_csModified = true;
                }
            }
        }  

        /// <summary>
        /// Same precedence as TnsAdminInternal: the stored field first, then m_cs.m_walletLocation,
        /// otherwise null.
        /// </summary>
        internal string WalletLocationInternal
        {
            get
            {
                if (((m_Wallet_Location == null) && (m_cs != null)))
                {
                    return m_cs.m_walletLocation;
                }
                return m_Wallet_Location;
            }
        }   

        /// <include file='../../doc/OracleConnection.uex' path='docs/WalletLocation/*'/>
        [Description(""), Category("Data")]
        public string WalletLocation
        {
            get
            {
                if (!m_bIsWalletLocationSet)
                {
                    return null;
                }
                return WalletLocationInternal;
            }
            set
            {
                // Refused while Open with error 50090, before any other step.
                if (m_connectionState == ConnectionState.Open)
                {
                    throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, new string[] { "WalletLocation" }));
                }

                // Runs before the field is assigned, so if SetCloudWallet throws,
                // m_Wallet_Location keeps its previous value.
                OracleInternal.ConnectionPool.ConnectionString.SetCloudWallet(value, "WalletLocation", this);

                m_Wallet_Location = value;

                if (m_Wallet_Location != null)
                {
                    m_bIsWalletLocationSet = true;
                }

                // Rebuilds m_cs in the same way as the TnsAdmin setter, carrying the passwords
                // over and marking the string as modified.
                if (m_cs != null)
                {
                    ConnectionPool.ConnectionString cs = m_cs;
                    String connString = m_passwValidated ? cs.m_compString : ConnectionString;

                    m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connString, m_orclCredential, m_accessToken, true, false);
                    m_cs.m_opaquePassw = cs.m_opaquePassw;
                    m_cs.m_opaqueProxyPassw = cs.m_opaqueProxyPassw;
                    m_cs.m_bPasswSet = cs.m_bPasswSet;
                    m_cs.m_bProxyPasswSet = cs.m_bProxyPasswSet;
                    m_csModified = true;
                }
            }
        }

        /// <summary>
        /// The stored field wins over m_cs.m_opaqueWalletPassw; the result is null if neither is
        /// present.
        /// </summary>
        internal OracleOpaqueString WalletPasswordInternal
        {
            get
            {
                if (((m_Wallet_Passw == null) && (m_cs != null)))
                {
                    return m_cs.m_opaqueWalletPassw;
                }
                return m_Wallet_Passw;
            }
        }    

        /// <include file='../../doc/OracleConnection.uex' path='docs/WalletPassword/*'/>
        [Description(""), Category("Data")]
        public OracleOpaqueString WalletPassword
        {
            get
            {
                if (!m_bIsWalletPasswSet)
                {
                    return null;
                }
                return WalletPasswordInternal;
            }
            set
            {
                // Refused while Open with error 50090.
                if (m_connectionState == ConnectionState.Open)
                {
                    throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, new string[] { "WalletPassword" }));
                }

                // The modified flag is raised only when an effective wallet password already
                // exists and the new value differs according to OracleOpaqueString.Equals. Setting
                // a password for the first time leaves it false, and nothing here resets it.
                if (WalletPasswordInternal != null && !OracleOpaqueString.Equals(WalletPasswordInternal, value))
                {
                    m_bWallet_PasswModified = true;
                }

                m_Wallet_Passw = value;

                // Assigning null stores null but does not clear m_bIsWalletPasswSet.
                if (value != null)
                {
                    m_bIsWalletPasswSet = true;
                }

                if (m_cs != null)
                {
                    // Rebuilds m_cs from the ConnectionString property whatever m_passwValidated
                    // says, then copies the login and proxy passwords from the old object.
                    ConnectionPool.ConnectionString cs = m_cs;
                    m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, ConnectionString, m_orclCredential, m_accessToken, true, false);
                    m_cs.m_opaquePassw = cs.m_opaquePassw;
                    m_cs.m_opaqueProxyPassw = cs.m_opaqueProxyPassw;
                    m_cs.m_bPasswSet = cs.m_bPasswSet;
                    m_cs.m_bProxyPasswSet = cs.m_bProxyPasswSet;
                }
            }
        }

        /// <summary>
        /// Replaces or removes the SSO credential set. It is refused while Open, in the same way as
        /// the wallet setters.
        /// </summary>
        internal void SetSSO(OracleSSO oracleSSO)
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.
                   GetErrorMesg(50090,
                   new String[] { "SetSSO" }));
            }

            // A null argument removes the SSO entries from the combined set and forgets the SSO
            // reference.
            if (oracleSSO == null)
            {  //remove
                RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal.SSO);
                m_certsAndCredsSSO = null;
            }
            else
            {
                // Only a read-only credential set is accepted; anything else raises
                // ArgumentException.
                if (!oracleSSO.m_certsAndCreds.m_bIsReadOnly)
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(
                        ResourceStringConstants.PASSW_READONLY,
                        new String[] { "OracleSSO" }));

                // The combined set is created on first use, so the collision check has something
                // to compare against.
                if (m_certsAndCreds == null)
                    m_certsAndCreds = new CertsAndCreds();

                // Runs before anything is stored, so if it throws, the earlier SSO state is kept.
                CheckCertsAndCredsCollisions(oracleSSO.m_certsAndCreds);

                m_certsAndCredsSSO = oracleSSO.m_certsAndCreds;
                ReplaceCertsAndCreds(oracleSSO.m_certsAndCreds);
            }

            // If the underlying connection string is built, we have to update it as well
            if (m_cs != null)
            {
                ConnectionPool.ConnectionString cs = m_cs;
                string connString = m_passwValidated ? cs.m_compString : ConnectionString;

                m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connString, m_orclCredential, m_accessToken, true, false);
                m_cs.m_opaquePassw = cs.m_opaquePassw;
                m_cs.m_opaqueProxyPassw = cs.m_opaqueProxyPassw;
                m_cs.m_bPasswSet = cs.m_bPasswSet;
                m_cs.m_bProxyPasswSet = cs.m_bProxyPasswSet;
                m_csModified = true;
            }
        }

        /// <summary>
        /// True if either this instance or the provider-wide config marks the statement cache size
        /// as user defined.
        /// </summary>
        internal bool MaxStatementCacheSize_IsUserDefined{
            get
            {
                return this.m_bMaxStatementCacheSize_IsUserDefined || OracleInternal.Common.ProviderConfig.MaxStatementCacheSize.IsUserDefined;
            }
        }

        /// <summary>
        /// Forwards to the attached OracleConnectionImpl. With none attached, the getter returns
        /// null and the setter drops the value without storing it.
        /// </summary>
        internal OracleSessionlessTransactionImpl SessionlessTxnImpl
        {
            get
            {
                if (m_oracleConnectionImpl != null)
                    return m_oracleConnectionImpl.m_sessionlessTransactionImpl;

                return null;
            }
            set
            {
                if (m_oracleConnectionImpl != null)
                    m_oracleConnectionImpl.m_sessionlessTransactionImpl = value;
            }
        }

		/// <summary>
		/// Built once and cached in m_sProviderName. For a FrameworkName of
		/// ".NETCoreApp,Version=v8.0", the steps give "Version=v8.0", then "v8.0", then the text
		/// from the first digit, "8.0", so the name ends with " : 8.0". Needs the assembly to carry
		/// a TargetFrameworkAttribute.
		/// </summary>
		[Category("Data"),
		 Description("")]
		internal static string ProviderName
		{
            get
            {
                if (m_sProviderName == null)
                {
                    var attr = (TargetFrameworkAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TargetFrameworkAttribute), false).SingleOrDefault();
                    var frameworkArr = attr.FrameworkName.Split(',')[1].Split('=')[1];
                    int startIndex = frameworkArr.IndexOfAny("0123456789".ToCharArray());
                    var versionArr = frameworkArr.Substring(startIndex).Split('.');
                    // When the version has no dot, the minor part falls back to "0".
                    string targetFramework = versionArr.Length > 0 ? versionArr[0] : "0";
                    string builtForFrameworkVersion = versionArr.Length > 1 ? versionArr[1] : "0";
                    m_sProviderName = ClientVersion.Name + " : " + NuGetVersionNumber + ".0.0 : " + targetFramework + "." +
                                    builtForFrameworkVersion;
                }
                return m_sProviderName;
            }
		}

        /// <summary>
        /// Connection id prefix, with its flag and the flag for a dead connection being replaced.
        /// </summary>
        internal string m_connectionIdPrefix;
        internal bool m_bConnectionIdPrefix_setByApp = false;
        internal bool m_bConDeadAndReplacementConCreated = false;

        #region private variables
        //AUTOPROXY
        private bool? m_AutoProxy;
        internal bool m_AutoProxy_setByApp;

        //SslVersion
        private string m_SSLVersion;
        internal bool m_SSLVersion_setByApp;

        //TLSVersion
        private string m_TLSVersion;
        internal bool m_TLSVersion_setByApp;

        //TLS_ExcludeVersion
        private string m_TLSExcludeVersion;
        internal bool m_TLSExcludeVersion_setByApp;

        //HttpsProxy
        private string m_HttpsProxy;
        internal bool m_HttpsProxy_setByApp;


        //HttpsProxyPort
        private int m_HttpsProxyPort = 80;
        internal bool m_HttpsProxyPort_setByApp;


        //SSLServerCertDN
        private string m_SslServerCertDN;
        internal bool m_SslServerCertDN_setByApp = false;

        //SSLServerDNMatch
        private bool? m_SslServerDNMatch;
        internal bool m_SslServerDNMatch_setByApp = false;

        //SqlNet Parameters

        //SQLNET.ALLOWED_LOGON_VERSION_CLIENT
        internal bool m_SqlnetAllowedLogonVersionClient_setByApp = false;

        //SQLNET.ENCRYPTION_CLIENT
        private string m_SqlNetEncryptionClient;
        internal bool m_SqlnetEncryptionClient_setByApp = false;

        //SQLNET.ENCRYPTION_TYPES_CLIENT
        private string m_SqlNetEncryptionTypesClient;
        internal bool m_SqlnetEncryptionTypesClient_setByApp = false;

        //SQLNET.CRYPTO_CHECKSUM_CLIENT
        private string m_SqlNetCryptoChecksumClient;
        internal bool m_SqlnetCryptoChecksumClient_setByApp = false;

        //SQLNET.CRYPTO_CHECKSUM_TYPES_CLIENT
        private string m_SqlnetCryptoChecksumTypesCLient;
        internal bool m_SqlnetCryptoChecksumTypesClient_setByApp = false;

        /// <summary>
        /// Flags for TLS encryption and for native encryption and checksumming supplied by the
        /// caller.
        /// </summary>
        internal bool m_IsTlsEncrypted_seByApp = false;
        internal bool m_IsNneEncrpyted_seByApp = false;
        internal bool m_IsNneChecksummed_seByApp = false;

        //SuppressGetDecimalInvaldCastException
        internal bool m_bSuppressGetDecimalInvalidCastException = OracleInternal.Common.ConfigBaseClass.m_bSuppressGetDecimalInvalidCastException;
        internal bool m_SuppressGetDecimalInvaldCastException_setByApp = false;

        //ProviderTypeHandling
        internal bool m_bProviderTypeNLSSensitiveToString = OracleInternal.Common.ConfigBaseClass.m_providerTypeNLSSensitiveToString;
        internal bool m_ProviderTypeNLSSensitiveToString_setByApp = false;

        //Sni
        internal bool m_UseSni_setByApp = false;

        //TCP FastOpen
        internal bool m_UseTcpFastOpen;
        internal bool m_UseTcpFastOpen_setByApp = false;
        internal bool m_PoolName_setByApp = false ;

        //Enable/Disable DRCP
        internal static bool m_enableDRCP;
        internal bool m_bDRCPUseMultitag;

        internal bool m_ExecuteSetRoleSQLOnOpen_setByApp;

        #endregion private variables

        /// <summary>
        /// Null until a retry count or delay is supplied, so unset can be told apart from zero.
        /// </summary>
        internal int? m_RetryCount = null;
        internal int? m_RetryDelay = null;

        #region Parameters related to MELTALIN.NET Core

        /// <summary>
        /// m_certsAndCreds is the combined set that SetSSO creates on demand and fills through
        /// ReplaceCertsAndCreds. m_certsAndCredsSSO keeps the SSO set itself and is cleared when
        /// SetSSO receives null.
        /// </summary>
        internal CertsAndCreds m_certsAndCreds = null;
        internal CertsAndCreds m_certsAndCredsSSO = null;

        internal CertsAndCreds m_certsAndCredsP12 = null;
        internal CertsAndCreds m_certsAndCredsPEM = null;

        //bug#33543158
        internal bool m_bSingleSessionProxyConReplacement;
        /// <summary>
        /// Flags marking an open or close that is running asynchronously.
        /// </summary>
        internal bool m_bAsyncOpenInProgress;
        internal bool m_bAsyncCloseInProgress;

        /// <summary>
        /// True if either flag is set. For example, if no PR matched every criterion but the best
        /// match has all required criteria, the result is true; with both flags false it is false.
        /// </summary>
        internal bool CanReturnBestMatchingPR()
        {
            if (m_bfoundPRMatchingAllCrit == true ||
                m_bBestMatchPRHasAllMustCrit == true)
                return true;
            else
                return false;
        }

        #endregion
    }
}
