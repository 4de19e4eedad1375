/*
 * Opens one physical database connection for this connection object, fed by either a standalone
 * OracleConnection (non-pooled) or the pool manager m_pm (pooled). Settings from that source are
 * copied into a new OracleCommunication, the TNS alias and allowed-property checks run, and the
 * transport is opened. Credentials are then resolved from wallets, external authentication, proxy
 * or embedded proxy user ids and access tokens, and checked against each other. Protocol and
 * data-type negotiation follow, through a cached connection cookie, the first-connection shortcut
 * or the full exchange, and then authentication. On success, session values, statement-cache
 * sizing and shared notification registrations kept in static tables are set up; on failure
 * m_bConFailed is set and the exception propagates.
 */
namespace OracleInternal.ServiceObjects
{
    using System;
    using Oracle.ManagedDataAccess.Client;
    using Oracle.ManagedDataAccess.Types;
    using OracleInternal.Common;
    using OracleInternal.ConnectionPool;
    using OracleInternal.Network;
    using OracleInternal.NotificationServices;
    using Oracle.ManagedDataAccess.OpenTelemetry;

    using OracleConfiguration = Oracle.ManagedDataAccess.Client.OracleConfiguration;
    using System.Threading;
    using Stopwatch = System.Diagnostics.Stopwatch;
    using OracleOpaqueString = Oracle.ManagedDataAccess.Client.OracleOpaqueString;

    internal partial class OracleConnectionImpl : PoolResource<OraclePoolManager, OraclePool, OracleConnectionImpl>
    {
        /// <summary>
        /// Connects this object and throws if it is already connected. connRefForCriteria is the
        /// user's OracleConnection and may be null, in which case only pool-manager and
        /// connection-string values are used. bOpenEndUserSession can be switched off here when an
        /// embedded proxy user id is found and switched back on for the fallback retry.
        /// instanceName is discarded when a sharding key is present, and bAsync is passed through
        /// to the transport, negotiation and authentication calls.
        /// </summary>
        public override void Connect (
            ConnectionString cs,
            bool bOpenEndUserSession,
            OracleConnection connRefForCriteria,
            string instanceName = null,
            bool bAsync = false)
        {
            // stopwatch to calculate roundtrip time taken for current function
            long currentFunctionStopWatch = 0;

            // Entry trace, written only when private-level tracing is on; the matching exit trace
            // is in the finally block, so both are written whether Connect succeeds or throws.
            if (ProviderConfig.m_bTraceLevelPrivate)
            {
                Trace.Write(
                    OracleTraceLevel.Private,
                    OracleTraceTag.Entry | OracleTraceTag.ConnObj,
                    OracleTraceClassName.OracleConnectionImpl,
                    OracleTraceFuncName.Connect,
                    TraceObj,
                    Trace.GetCPInfo (this, null, instanceName, "open", false, false));
            }

            //activityOLTP and activity variables are declared for OpenTelemetry tracing, DB round trip (for open call) is captured using activity class instance
            Object activityOLTP = null ;
            // Parent span taken from the user's connection, if it carries one. activityOLTP is the
            // span started for this call; it stays null when tracing is off, and the catch and
            // finally blocks test it before stopping anything.
            Object activity;
            
            // Determine if OpenTelemetry is enabled for tracing
            bool enableOpenTelemetryLogForOpen = connRefForCriteria != null
                                                 ? connRefForCriteria.IsMeltalinOpenTelemetryEnabled()
                                                 : OracleConfiguration.OpenTelemetryTracing;

            // Whether this call is traced follows the connection's own OpenTelemetry setting when
            // a connection is given, and the global OracleConfiguration.OpenTelemetryTracing flag
            // otherwise.
            if (enableOpenTelemetryLogForOpen)
            {
                // A span is started only when database round-trip tracing is on and the open/close
                // trace level is anything but None. The same pair of checks guards SpanStop in the
                // catch and finally blocks, so a span started here is also stopped there.
                if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing && OracleCommand.OracleActivitySource.EnableOpenCloseTracing != ActivityTraceLevel.None)
                {
                    activity = null;
                    if(connRefForCriteria != null && connRefForCriteria.m_delegate != null)
                    {
                        activity = connRefForCriteria.m_delegate.m_activityForOpen;
                    }

                    // With a parent activity from the connection, the span is started under that
                    // parent. Without one, SetNullToCurrentActivity is called first and the span
                    // is started with a null parent argument.
                    if (activity != null)
                    {
                        activityOLTP = OracleCommand.OracleActivitySource.SpanStart(s_Connect, this, null, cs, activity);
                    }
                    else
                    {
                        OracleCommand.OracleActivitySource.SetNullToCurrentActivity();
                        activityOLTP = OracleCommand.OracleActivitySource.SpanStart(s_Connect, this, null, cs, null);
                    }
                }
                
                // Check if activityForOpen is not null, then only enable stopwatch for calculating roundtime
                if (connRefForCriteria != null)
                {
                    // The timestamp is taken only when the connection carries an activity for
                    // open. The finally block adds elapsed time under the same condition, so when
                    // currentFunctionStopWatch stays 0 it is never used.
                    if(connRefForCriteria.m_delegate?.m_activityForOpen != null)
                    {
                        // Start the stopwatch at the beginning of function attachment to store Roundtrip time taken by function Connect
                        currentFunctionStopWatch = Stopwatch.GetTimestamp();
                    }
                }
            }
            
            // endUserName, proxyUserId and their opaque partners are the values finally passed to
            // DoAuthentication. The temp__ names and opaqueProxyUserName/opaqueProxyUserPassw hold
            // a second set of credentials that is used only when an embedded proxy logon fails
            // with error 1017 and is retried.
            OracleAccessToken accessToken = null;
            OracleOpaqueString opaqueProxyUserName = null;
            OracleOpaqueString opaqueProxyUserPassw = null;
            string temp__userName = null;
            string temp__proxyUserId = null;
            OracleOpaqueString opaqueEndUserName = null;
            OracleOpaqueString opaqueEndUserPassw = null;
            string endUserName = null;
            string proxyUserId = null;
            bool isRedirectionInitiated = false;
            bool doExternalAuth = false;

            // reset the m_logonMode to 0
            m_logonMode = 0L; 

            // Every failure inside this try, including the already-open check, reaches the catch
            // below, which sets m_bConFailed before rethrowing.
            try {

                if (connRefForCriteria != null) {

                    // The requested edition is applied only when no PDB name was requested
                    // alongside it. When both are given, m_editionName is left as it was.
                    if (!String.IsNullOrEmpty (connRefForCriteria.m_delegate.m_criteriaEdition) && String.IsNullOrEmpty (connRefForCriteria.m_delegate.m_criteriaPdbName))
                        m_editionName = connRefForCriteria.m_delegate.m_criteriaEdition;
                    // A TNS_ADMIN location set on the connection takes priority. The pool
                    // manager's m_tnsAdmin is used only when no connection is given. Either call
                    // fills the ObCfgHT, ObTnsHT and ObLdpHT tables that are read further down.
                    if (!String.IsNullOrEmpty (connRefForCriteria.m_delegate.TnsAdminInternal)) {
                        HandleObBasedConfig (connRefForCriteria);
                    }
                    // Transaction priority is copied with m_sendTxnPriorityInfoAlterSession set to
                    // true. Those values are handed to m_ttcAuth.ReInit later in this method.
                    if (connRefForCriteria.m_delegate.m_bSessionTxnPrioritySet) {
                        m_sessionTxnPriority = connRefForCriteria.m_delegate.m_sessionTxnPriority;
                        m_bSessionTxnPrioritySet = true;
                        m_sendTxnPriorityInfoAlterSession = true;
                    }
                }
                else if (!String.IsNullOrEmpty (m_pm.m_tnsAdmin)) {
                    HandleObBasedConfig (m_pm.m_tnsAdmin);
                }
                // The sqlnet settings come from the configuration table loaded by
                // HandleObBasedConfig when there is one, and from the process-wide configuration
                // parameters otherwise.
                SqlNetOraConfig sqlNetOraConfig = new SqlNetOraConfig ((ObCfgHT != null) ? ObCfgHT : OracleInternal.Common.ConfigBaseClass.m_configParameters);
                bool seps_wallet_location_in_sqlnetora;
                // The flag becomes true when a wallet override is on and the same source (the
                // connection when not pooling, the pool manager when pooling) has a wallet
                // location or a SEPS credential. It is also true when the sqlnet configuration
                // itself asks for a wallet override. It later decides between external
                // authentication and a wallet credential lookup, and which user-id checks apply.
                if (!cs.m_pooling && connRefForCriteria != null)
                {
                    seps_wallet_location_in_sqlnetora = (connRefForCriteria.SqlnetWalletOverride && ((connRefForCriteria.m_delegate.WalletLocationInternal != null) ||
                        (connRefForCriteria.m_delegate.m_certsAndCreds != null && connRefForCriteria.m_delegate.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)))) || sqlNetOraConfig.WalletOverride;
                }
                else if (cs.m_pooling && m_pm != null)
                {
                    seps_wallet_location_in_sqlnetora = (m_pm.m_SqlnetWalletOverride && ((m_pm.m_walletLocation != null)
                        || (cs.m_certsAndCreds != null && cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)))) || sqlNetOraConfig.WalletOverride;
                }
                else
				{
                    seps_wallet_location_in_sqlnetora = sqlNetOraConfig.WalletOverride;
				}

                // The check comes after the configuration loading above, so that loading runs even
                // for a connection that turns out to be already open.
                if (m_bConnected) {
                    throw new InvalidOperationException (
                      OracleStringResourceManager.GetErrorMesg (
                        ResourceStringConstants.CON_ALREADY_OPEN));
                }

                m_strAllowedLogonVersion = GetAllowedLogonVersionValue(connRefForCriteria, sqlNetOraConfig);

                // m_cs and cs refer to the same object from here on. Every later change through
                // m_cs, such as the embedded proxy fields or a user id rewritten to "/", is seen
                // through cs and by any other holder of this connection string.
                m_cs = cs;

                // An OracleCredential marked for use overrides the user ids in the connection
                // string. A user id of "/" is left out of endUserName here, and the "/" cases are
                // settled later in the privilege and wallet section.
                if (m_cs.m_orclCredential != null && m_cs.m_orclCredential.UseForCredentials)
                {
                    if (m_cs.m_orclCredential.m_userId != "/")
                    {
                        endUserName = m_cs.m_orclCredential.m_userId;
                        string userNameOfProxy, userNameInSession;
                        // An embedded proxy user id is split only when the connection has not been
                        // marked as non-proxy and both parts were found. The in-session user
                        // becomes endUserName and the proxy part becomes proxyUserId, unless that
                        // part is "/". The unsplit id is kept in temp__userName for the 1017
                        // retry, and no separate end-user session is opened.
                        if (ConnectionString.TryGetEmbeddedProxyUserId(endUserName, out userNameOfProxy, out userNameInSession))
                        {
                            if ((!m_cs.m_bIsProxyConnection.HasValue || m_cs.m_bIsProxyConnection.Equals(true)) && userNameOfProxy != null && userNameInSession != null)
                            {
                                m_cs.m_embeddedUserId = userNameInSession;
                                m_cs.m_embeddedProxyUserId = userNameOfProxy;
                                m_cs.m_bEmbeddedUserIdSet = m_cs.m_bEmbeddedProxyUserIdSet = true;
                                temp__userName = endUserName;
                                endUserName = userNameInSession;
                                bOpenEndUserSession = false;
                                if (userNameOfProxy != "/")
                                    proxyUserId = userNameOfProxy;
                            }
                        }
                    }

                    // With an embedded proxy in effect, the credential's own proxy user id is set
                    // aside in temp__proxyUserId for the retry. Otherwise it becomes the proxy
                    // user id that is actually sent.
                    if (m_cs.m_orclCredential.m_proxyUserId != "/" && m_cs.m_bEmbeddedProxyUserIdSet)
                        temp__proxyUserId = m_cs.m_orclCredential.m_proxyUserId;
                    else if (m_cs.m_orclCredential.m_proxyUserId != "/")
                        proxyUserId = m_cs.m_orclCredential.m_proxyUserId;
                }
                else // No Credentials
                {
                    // Without a credential, embedded ids already parsed into the connection string
                    // are used in the same way: the in-session user logs on through the embedded
                    // proxy user, and the plain user and proxy ids are kept for the retry. Any id
                    // equal to "/" is skipped.
                    if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet)
                    {
                        endUserName = m_cs.m_embeddedUserId;
                        bOpenEndUserSession = false;
                        if (m_cs.m_embeddedProxyUserId != "/")
                            proxyUserId = m_cs.m_embeddedProxyUserId;
                        if (m_cs.m_userId != "/")
                            temp__userName = m_cs.m_userId;
                        if (m_cs.m_proxyUserId != "/")
                            temp__proxyUserId = m_cs.m_proxyUserId;
                    }
                    else
                    {
                        if (m_cs.m_userId != "/")
                            endUserName = m_cs.m_userId;
                        if (m_cs.m_proxyUserId != "/")
                            proxyUserId = m_cs.m_proxyUserId;
                    }
                }

                // A handshake flag cached on the pool manager decides the starting value, and an
                // unset flag means true. If this gives false, the check after the network settings
                // can turn it back on from the pool manager's NAE-in-use flag.
                if (m_pm.m_bDoNAHandShake.HasValue)
                    isRedirectionInitiated = m_pm.m_bDoNAHandShake.Value;
                else
                    isRedirectionInitiated = true;

                // Each Connect builds a fresh OracleCommunication whose buffer pool wraps the pool
                // manager's shared m_oraBufPool. That buffer pool is initialised only after the
                // transport is opened, near the marshalling-engine setup.
                m_oracleCommunication = new OracleInternal.Network.OracleCommunication (
                    new ConOraBufPool (m_pm.m_oraBufPool, OracleTraceClassName.OracleConnectionImpl,
                                       OracleTraceFuncName.Connect, TraceObj));



                m_oracleCommunication.OracleConImpl = this;
                m_oracleCommunication.UniqueConnectionId = this.UniqueConnectionId;
                
                // Network and security settings come from exactly one source: the OracleConnection
                // when not pooling, the pool manager when pooling. If neither applies, only the
                // connection-id prefix is cleared and everything else keeps the
                // OracleCommunication defaults.
                if (!cs.m_pooling && connRefForCriteria != null)
                {
                    m_oracleCommunication.OraConConIdPrefix = connRefForCriteria.m_connectionIdPrefix;
                    m_oracleCommunication.AutoProxy = connRefForCriteria.AutoProxy;
                    m_oracleCommunication.HTTPSProxy = connRefForCriteria.HttpsProxy;
                    m_oracleCommunication.HTTPSProxyPort = connRefForCriteria.HttpsProxyPort;

                    // If TLS is set, then it takes precedence
                    m_oracleCommunication.SSLVersion = connRefForCriteria.TLSVersion != null ? connRefForCriteria.TLSVersion : connRefForCriteria.SSLVersion;

                    if (!String.IsNullOrEmpty(connRefForCriteria.TLSExcludeVersion))
                    {
                        m_oracleCommunication.TLSExcludeVersion = connRefForCriteria.TLSExcludeVersion;
                    }

                    m_oracleCommunication.SSLServerCertDN = connRefForCriteria.SSLServerCertDN;
                    m_oracleCommunication.SSLServerDNMatch = connRefForCriteria.SSLServerDNMatch;

                    // UseSNI, the retry settings and the cloud wallets are assigned only when the
                    // source has a value, so an unset source value leaves the OracleCommunication
                    // default in place.
                    if (connRefForCriteria.UseSNI != null)
                        m_oracleCommunication.UseSNI = connRefForCriteria.UseSNI;

                    // The two encryption and checksum level settings are converted to strings when
                    // present and stay null otherwise. The two type lists are copied as they are.
                    m_oracleCommunication.SqlNetEncryptionClient = (connRefForCriteria.SqlNetEncryptionClient == null ? null : connRefForCriteria.SqlNetEncryptionClient.ToString());
                    m_oracleCommunication.SqlNetEncryptionTypesClient = connRefForCriteria.SqlNetEncryptionTypesClient;
                    m_oracleCommunication.SqlNetCryptoChecksumClient = (connRefForCriteria.SqlNetCryptoChecksumClient == null ? null : connRefForCriteria.SqlNetCryptoChecksumClient.ToString());
                    m_oracleCommunication.SqlNetCryptoChecksumTypesClient = connRefForCriteria.SqlNetCryptoChecksumTypesClient;

                    // RetryDelay is copied only together with a non-null RetryCount, so a delay
                    // given without a count is ignored.
                    if (connRefForCriteria.RetryCount != null)
                    {
                        m_oracleCommunication.RetryCount = connRefForCriteria.RetryCount;
                        m_oracleCommunication.RetryDelay = connRefForCriteria.RetryDelay;
                    }
                    if (connRefForCriteria.m_delegate.m_cloudSSLWalletBytes != null)
                    {
                        m_oracleCommunication.SSLWallet = connRefForCriteria.m_delegate.m_cloudSSLWalletBytes;
                    }

                    if (connRefForCriteria.m_delegate.m_cloudPEMWallet != null)
                    {
                        m_oracleCommunication.PEMWallet = connRefForCriteria.m_delegate.m_cloudPEMWallet;
                    }

                    // On the non-pooled path, the connection's certificates and credentials are
                    // always the ones used, modified or not.
                    m_oracleCommunication.m_CertsCreds = connRefForCriteria.m_delegate.m_certsAndCreds;
                }
                else if (cs.m_pooling && m_pm != null)
                {
                    m_oracleCommunication.OraConConIdPrefix = m_pm.m_connectionIdPrefix;
                    m_oracleCommunication.AutoProxy = m_pm.m_AutoProxy;
                    m_oracleCommunication.HTTPSProxy = m_pm.m_HttpsProxy;
                    m_oracleCommunication.HTTPSProxyPort = m_pm.m_HttpsProxyPort;

                    // If TLS is set, then it takes precedence
                    m_oracleCommunication.SSLVersion = m_pm.m_TLSVersion != null ? m_pm.m_TLSVersion : m_pm.m_SSLVersion;

                    if (!String.IsNullOrEmpty(m_pm.m_TLSExcludeVersion))
                    {
                        m_oracleCommunication.TLSExcludeVersion = m_pm.m_TLSExcludeVersion;
                    }

                    m_oracleCommunication.SSLServerCertDN = m_pm.m_SSLServerCertDN;
                    m_oracleCommunication.SSLServerDNMatch = m_pm.m_SSLServerDNMatch;
                    if (m_pm.m_UseSNI != null)
                        m_oracleCommunication.UseSNI = m_pm.m_UseSNI;

                    m_oracleCommunication.SqlNetEncryptionClient = m_pm.m_SqlNetEncryptionClient;
                    m_oracleCommunication.SqlNetEncryptionTypesClient = m_pm.m_SqlNetEncryptionTypesClient;
                    m_oracleCommunication.SqlNetCryptoChecksumClient = m_pm.m_SqlNetCryptoChecksumClient;
                    m_oracleCommunication.SqlNetCryptoChecksumTypesClient = m_pm.m_SqlNetCryptoChecksumTypesClient;
                    if (m_pm.m_RetryCount != null)
                    {
                        m_oracleCommunication.RetryCount = m_pm.m_RetryCount;
                        m_oracleCommunication.RetryDelay = m_pm.m_RetryDelay;
                    }
                    if (m_pm.m_cloudSSLWalletBytes != null)
                    {
                        m_oracleCommunication.SSLWallet = m_pm.m_cloudSSLWalletBytes;
                    }
                    if (m_pm.m_cloudPEMWallet != null)
                    {
                        m_oracleCommunication.PEMWallet = m_pm.m_cloudPEMWallet;
                    }

                    // On the pooled path, the connection's certificates and credentials win only
                    // when they were modified since the last connect and differ from the pool's
                    // connection string. In every other case the pool's copy is used, so the
                    // shared pool configuration is not replaced by an unchanged per-connection
                    // copy.
                    if ((connRefForCriteria != null && connRefForCriteria.m_delegate.m_certsAndCreds != null) && (connRefForCriteria.m_delegate.m_certsAndCreds.m_bCredentialModified || connRefForCriteria.m_delegate.m_certsAndCreds.m_bCertificateModified))
                    {
                        if (!CertsAndCreds.Equals(connRefForCriteria.m_delegate.m_certsAndCreds, m_pm.m_cs.m_certsAndCreds))
                            m_oracleCommunication.m_CertsCreds = connRefForCriteria.m_delegate.m_certsAndCreds;
                        else
                            m_oracleCommunication.m_CertsCreds = m_pm.m_cs.m_certsAndCreds;
                    }
                    else
                        m_oracleCommunication.m_CertsCreds = m_pm.m_cs.m_certsAndCreds;
                }
                else
                    m_oracleCommunication.OraConConIdPrefix = null;


                // A certificate collection already loaded for TCPS or WSS is handed to the
                // transport for reuse. The cachecollection flags remember this, so that after
                // connecting, the connection's certificates are overwritten only when nothing was
                // preloaded.
                bool cachecollectionTCPS = false;
                if (m_oracleCommunication.TCPSCerts != null && m_oracleCommunication.TCPSCerts.x509Collection != null)
                {
                    m_oracleCommunication.CachedCollection_TCPS = m_oracleCommunication.TCPSCerts.x509Collection;
                    cachecollectionTCPS = true;
                }

                bool cachecollectionWSS = false;
                if (m_oracleCommunication.WSSCerts != null && m_oracleCommunication.WSSCerts.x509Collection != null)
                {
                    m_oracleCommunication.CachedCollection_WSS = m_oracleCommunication.WSSCerts.x509Collection;
                    cachecollectionWSS = true;
                }

                m_oracleCommunication.TraceObj = TraceObj;
                // A client-initiated connection is marked with server type "EMON" and later gets
                // default keep-alive values. It skips inband notification and all post-login
                // session setup.
                if (m_bClientInitiatedConnection)
                    m_oracleCommunication.ServerIs = "EMON";

                // If OracleConnection object available and its wallet password modified, then use it
                if (connRefForCriteria != null && m_pm != null && connRefForCriteria.m_delegate.m_bWallet_PasswModified)
                {
                    // Wallet Password
                    m_pm.m_walletPassword = connRefForCriteria.m_delegate.WalletPasswordInternal;
                    // By assuming that the SEPS credentials might've been fetched earlier, resetting them so that they are fetched again with the new wallet password
                    m_pm.m_bSEPSCredentialsFetched = false;
                    // Both password-change branches clear m_bSEPSCredentialsFetched and set
                    // m_bResolveTnsAlias. The next SEPS lookup and the alias resolution below then
                    // run again with the new wallet password.
                    m_pm.m_bResolveTnsAlias = true;
                }
                else if (cs != null && m_pm != null && cs.m_opaqueWalletPassw != null && m_pm.m_walletPassword != null && !OracleOpaqueString.Equals(cs.m_opaqueWalletPassw, m_pm.m_walletPassword))
                {
                    // This branch runs only when the pool manager already holds a wallet password
                    // and the connection string carries a different one. A pool manager with no
                    // password set is not updated here.
                    m_pm.m_walletPassword = cs.m_opaqueWalletPassw;
                    m_pm.m_bSEPSCredentialsFetched = false;
                    m_pm.m_bResolveTnsAlias = true;
                }

                // Set the new SQLNet Configuration HashTable values
                if (ObTnsHT != null)
                {
                    // The TNS table and its TNS_ADMIN path are passed on only when a TNS table was
                    // loaded. The configuration and LDAP tables are assigned even when null, which
                    // replaces any earlier value.
                    m_oracleCommunication.ObTnsHT = ObTnsHT;
                    m_oracleCommunication.ObTnsPt = m_TNS_ADMIN;
                }
                m_oracleCommunication.ObCfgHT = ObCfgHT;
                m_oracleCommunication.ObLdpHT = ObLdpHT;


                // Set m_ObCfgWL and WalletPassword with latest values fetched through OracleConnection or OraclePoolManager.
                if (!cs.m_pooling && connRefForCriteria != null)
                {
                    // The wallet location and password come from the same source rule as the
                    // network settings, so that the transport and the SEPS lookup use the latest
                    // values.
                    m_oracleCommunication.ObCfgWL = connRefForCriteria.m_delegate.WalletLocationInternal;
                    m_oracleCommunication.WalletPassword = connRefForCriteria.m_delegate.WalletPasswordInternal;
                }
                else if (cs.m_pooling && m_pm != null)
                {
                    m_oracleCommunication.ObCfgWL = m_pm.m_walletLocation;
                    m_oracleCommunication.WalletPassword = m_pm.m_walletPassword;
                }

                // Set m_SDU to non-zero if assigned thru pool manager or connection
                if (cs.m_pooling && m_pm != null && m_pm.m_SDU != 0)
                {
                    // A session data unit size of 0 means unset, so DynamicSDU is assigned only
                    // from a non-zero pool manager or connection value.
                    m_oracleCommunication.DynamicSDU = m_pm.m_SDU;
                }
                else if (!cs.m_pooling && connRefForCriteria != null && connRefForCriteria.m_SDU != 0)
                {
                    m_oracleCommunication.DynamicSDU = connRefForCriteria.m_SDU;
                }

                // Keep-alive comes from the connection (non-pooled) or the pool manager (pooled)
                // when enabled there. A client-initiated connection without either gets fixed
                // values of 60 for the time and 6 for the interval.
                if (!cs.m_pooling && connRefForCriteria != null && connRefForCriteria.KeepAlive)
                {
                    m_oracleCommunication.KeepAlive = true;
                    m_oracleCommunication.KeepAliveTime = connRefForCriteria.KeepAliveTime;
                    m_oracleCommunication.KeepAliveInterval = connRefForCriteria.KeepAliveInterval;
                }
                else if (cs.m_pooling && m_pm != null && m_pm.m_bKeepAlive)
                {
                    m_oracleCommunication.KeepAlive = true;
                    m_oracleCommunication.KeepAliveTime = m_pm.m_keepAliveTime;
                    m_oracleCommunication.KeepAliveInterval = m_pm.m_keepAliveInterval;
                }
                else if (m_bClientInitiatedConnection)
                {
                    m_oracleCommunication.KeepAlive = true;
                    m_oracleCommunication.KeepAliveTime = 60;
                    m_oracleCommunication.KeepAliveInterval = 6;
                }

                // The names directory path, certificate selection UI, certificate thumbprint and
                // authentication services each follow the pooled/non-pooled source rule and are
                // copied only when set. AllowCertificateSelectionUI is only ever switched on here,
                // never off.
                if (!cs.m_pooling)
                {
                    if (connRefForCriteria != null && connRefForCriteria.NamesDirectoryPath != null)
                    {
                        m_oracleCommunication.NamesDirectoryPath = connRefForCriteria.NamesDirectoryPath;
                    }
                }
                else
                {
                    if (m_pm != null && m_pm.m_NamesDirectoryPath != null)
                    {
                        m_oracleCommunication.NamesDirectoryPath = m_pm.m_NamesDirectoryPath;
                    }
                }


                if (!cs.m_pooling)
                {
                    if (connRefForCriteria != null && connRefForCriteria.AllowCertificateSelectionUI)
                    {
                        m_oracleCommunication.AllowCertificateSelectionUI = true;
                    }
                }
                else
                {
                    if (m_pm != null && m_pm.m_AllowCertSelectionUI)
                    {
                        m_oracleCommunication.AllowCertificateSelectionUI = true;
                    }
                }


                if (!cs.m_pooling)
                {
                    if (connRefForCriteria != null && connRefForCriteria.SSLCertificateThumbprint != null)
                    {
                        m_oracleCommunication.SSLCertificateThumbprint = connRefForCriteria.SSLCertificateThumbprint;
                    }
                }
                else
                {
                    if (m_pm != null && m_pm.m_SSLCertificateThumbprint != null)
                    {
                        m_oracleCommunication.SSLCertificateThumbprint = m_pm.m_SSLCertificateThumbprint;
                    }
                }

                if (!cs.m_pooling)
                {
                    if (connRefForCriteria != null && connRefForCriteria.SqlNetAuthenticationServices != null)
                    {
                        m_oracleCommunication.SqlNetAuthenticationServices = connRefForCriteria.SqlNetAuthenticationServices;
                    }
                }
                else
                {
                    if (m_pm != null && m_pm.m_SqlNetAuthenticationServices != null)
                    {
                        m_oracleCommunication.SqlNetAuthenticationServices = m_pm.m_SqlNetAuthenticationServices;
                    }
                }

                // When the cached handshake flag gave false, the pool manager's NAE-in-use flag
                // decides, and an unset flag means true. So the handshake is skipped only when
                // both cached flags are false.
                if (!isRedirectionInitiated)
                {
                    if (m_pm.m_bNAEInUse.HasValue)
                        isRedirectionInitiated = m_pm.m_bNAEInUse.Value;
                    else
                        isRedirectionInitiated = true;
                }

                // Resolve the TNS Alias, if not resolved
                // Resolve always for no pooling
                if (m_pm.m_bResolveTnsAlias || (!cs.m_pooling && (ObCfgHT != null || ObLdpHT != null || ObTnsHT != null)))
                {
                    // Alias resolution always works on the pool manager's connection string
                    // m_pm.m_cs, not on cs. The finally block clears m_bResolveTnsAlias even when
                    // resolution throws, so a failed resolution is not repeated on the next pooled
                    // connect unless something sets the flag again, such as a wallet password
                    // change.
                    try {
                            m_pm.ResolveTnsAlias (m_pm.m_cs,
                                                           m_oracleCommunication);
                    }
                    finally {
                        m_pm.m_bResolveTnsAlias = false;
                    }
                }

                // Check whether the connection properties are on the allowed property list.
                if (IsParameterWhitelistingRequired() &&
                    (!string.IsNullOrEmpty(m_pm.m_fullDescriptor) || !string.IsNullOrEmpty(m_pm.m_cs.m_dataSource)))
                {
                            // Pooled connections validate the allowed-property list once per pool
                            // manager, tracked by m_allowedPropertiesValidationDone. Non-pooled
                            // connections validate on every Connect. A pending allowed-properties
                            // JSON file is parsed before the first validation.
                            if (!m_pm.m_allowedPropertiesValidationDone || !cs.m_pooling)
                            {
                                // Configuration at codebase level takes precedence over allowed properties .json file configured in App.config.
                                if (OracleConfiguration.AllowedPropJsonFileReadPending)
                                {
                                    try
                                    {
                                        OracleConfiguration.ParseAllowedPropertiesJsonFile();
                                    }
                                    catch(Exception)
                                    {
                                        throw;
                                    }
                                }


                                // Check for white-listing violations if the user as specified allowed properties
                                if(cs.m_pooling)
                                {
                                    // The flag is checked again inside the lock because several
                                    // threads can pass the unlocked check at once. Only the first
                                    // of them runs CheckWhitelistingViolations and sets the flag;
                                    // the rest skip it.
                                    lock(m_pm.m_syncObjForWhitelisting)
                                    {
                                        //double check as more than one thread can be there on this particular connect
                                        if(!m_pm.m_allowedPropertiesValidationDone)
                                        {
                                            CheckWhitelistingViolations();
                                            m_pm.m_allowedPropertiesValidationDone = true;
                                        }
                                    }
                                    
                                }
                                else
                                    CheckWhitelistingViolations();
                            }
                        
                }
                else
				{
                    // When no validation is required, the pooled path still marks it done, so
                    // later connections of this pool skip the check even if the requirement
                    // changes afterwards.
                    if (cs.m_pooling && !m_pm.m_allowedPropertiesValidationDone)
                    {
                        lock (m_pm.m_syncObjForWhitelisting)
                        {
                            //double check as more than one thread can be there on this particular connect
                            if (!m_pm.m_allowedPropertiesValidationDone)
                            {
                                m_pm.m_allowedPropertiesValidationDone = true;
                            }
                        }
                    }
                }
                

                // Note that Notification will be sent by the listener connection only
                if (!m_bClientInitiatedConnection)
                    m_oracleCommunication.InbandNotifier = new OracleCommunication.InbandNotification (
                        InbandNotificationProcessing);

                // if a sharding key is used, then the connect description does not use
                // instance
                if (connRefForCriteria != null)
                {
                    // A sharding or super-sharding key is copied from the connection, and when
                    // either is set the requested instance name is dropped before the transport
                    // connects.
                    m_oracleCommunication.ShardingKeyB64 = connRefForCriteria.ShardingKeyB64;
                    m_oracleCommunication.SuperShardingKeyB64 = connRefForCriteria.SuperShardingKeyB64;
                    if (m_oracleCommunication.ShardingKeyB64 != null ||
                        m_oracleCommunication.SuperShardingKeyB64 != null)
                        instanceName = null;
                }
                // A non-empty full descriptor from the pool manager is used together with its
                // m_connOpt. Otherwise, and always for client-initiated connections, the
                // connection string's data source is passed with no options.
                if (!m_bClientInitiatedConnection && m_pm.m_fullDescriptor != null && m_pm.m_fullDescriptor != string.Empty)
                    m_oracleCommunication.Connect (m_pm.m_fullDescriptor, isRedirectionInitiated, instanceName,
                                         m_pm.m_connOpt, bAsync);
                else
                    m_oracleCommunication.Connect (cs.m_dataSource, isRedirectionInitiated, instanceName, null, bAsync);

                // The first successful transport connect caches whether network encryption is
                // active, and later Connect calls reuse that value in the handshake decision
                // above.
                if (!m_pm.m_bNAEInUse.HasValue)
                    m_pm.m_bNAEInUse = new bool?(m_oracleCommunication.IsNAEInUse());

                ConnectionOption conopt = m_oracleCommunication.ConnectionOption;

                string seps_wallet_location;
                OracleOpaqueString opaqueWalletPassword;
                // Wallet location and password given in the resolved connect descriptor are the
                // first choice for the SEPS lookup. An empty location leaves both null.
                if (!String.IsNullOrEmpty (conopt.SEPS_WALLET_LOCATION))
                {
                    seps_wallet_location = conopt.SEPS_WALLET_LOCATION;
                    opaqueWalletPassword = conopt.SEPS_WALLET_PASSWORD;
                }
                else
                {
                    seps_wallet_location = null;
                    opaqueWalletPassword = null;
                }
             
                // Pooled credentials come from the pool manager. Its wallet location and password
                // replace the descriptor's values when the descriptor gave none and a wallet
                // override is set, or when the pool's certificates and credentials hold a SEPS
                // credential.
                if (m_pm.m_cs.m_pooling)
                {
                    // if pooling is set to true, get the resolved Wallet Location, Password and Certs and Credentials from PM
                    if ((seps_wallet_location == null && m_pm.m_SqlnetWalletOverride) || (m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)))
                    {
                        seps_wallet_location = m_pm.m_walletLocation;
                        opaqueWalletPassword = m_pm.m_walletPassword;
                    }

                    bool refetch_config = false;
                    //should fetch the SEPS Credentials only if they are not already fetched
                    if (!m_pm.m_bSEPSCredentialsFetched)
                    {
                        // Wallet credentials are fetched into the pool manager only once, until a
                        // wallet password change clears m_bSEPSCredentialsFetched. The boolean
                        // argument is true when any wallet source exists: the sqlnet override
                        // flag, a descriptor wallet location, or a SEPS credential on the pool's
                        // connection string. refetch_config comes back from this call and is
                        // passed to GetUserIdPasswForSEPS.
                        m_pm.InitializeSEPSCredentials (sqlNetOraConfig, seps_wallet_location, opaqueWalletPassword, (connRefForCriteria == null ? m_pm.m_cs.m_certsAndCreds : connRefForCriteria.m_delegate.m_certsAndCreds),
                            (seps_wallet_location_in_sqlnetora || !String.IsNullOrEmpty(conopt.SEPS_WALLET_LOCATION) || (m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS))),
                                                        connRefForCriteria, 
                                                        ref opaqueEndUserName,
                                                        ref opaqueEndUserPassw,
                                                        out refetch_config);
                    } else if(connRefForCriteria != null && connRefForCriteria.m_delegate.m_certsAndCreds != null && connRefForCriteria.m_delegate.m_certsAndCreds.m_bCredentialModified)
                    //OracleCredential has been modified after the last connection - we need to check if we need to refetch credentials from wallet
                    {
                        // An already fetched pool still fetches again when the connection's
                        // credential was modified since its last successful connect. ResetModified
                        // after connecting clears that mark.
                        m_pm.InitializeSEPSCredentials(sqlNetOraConfig, seps_wallet_location, opaqueWalletPassword, (connRefForCriteria == null ? m_pm.m_cs.m_certsAndCreds : connRefForCriteria.m_delegate.m_certsAndCreds),
                            (seps_wallet_location_in_sqlnetora || !String.IsNullOrEmpty(conopt.SEPS_WALLET_LOCATION) || (m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS))),
                            connRefForCriteria,
                            ref opaqueEndUserName,
                            ref opaqueEndUserPassw,
                            out refetch_config);
                    }

                    // After the lookup, the handshake, external-authentication and logon-mode
                    // values are taken from the pool manager. .Value requires m_bDoNAHandShake to
                    // hold a value at this point; otherwise it throws InvalidOperationException.
                    isRedirectionInitiated = m_pm.m_bDoNAHandShake.Value;
                    doExternalAuth = m_pm.m_bDoExternalAuth;
                    m_logonMode = m_pm.m_logonMode;

                    // With wallet credentials and an embedded proxy user id plus embedded
                    // password, the embedded ids and password are logged on directly, and
                    // GetUserIdPasswForSEPS fills only the retry set. In every other wallet case,
                    // GetUserIdPasswForSEPS fills the set that is actually used.
                    if (m_pm.m_bUsingSEPSCredentials)
                    {
                        if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet && m_cs.m_bEmbeddedOpaqueProxyPasswSet)
                        {
                            endUserName = m_cs.m_embeddedUserId;
                            proxyUserId = m_cs.m_embeddedProxyUserId;
                            opaqueEndUserPassw = m_cs.m_embeddedOpaqueProxyPassw;
                            bOpenEndUserSession = false;
                            GetUserIdPasswForSEPS(ref temp__userName, ref temp__proxyUserId, ref opaqueProxyUserName, ref opaqueProxyUserPassw, refetch_config);
                        }
                        else
                        {
                            GetUserIdPasswForSEPS(ref endUserName,
                                          ref proxyUserId,
                                          ref opaqueEndUserName,
                                          ref opaqueEndUserPassw,
                                          refetch_config);
                        }
                    }
                    else if (cs.m_orclCredential != null && cs.m_orclCredential.UseForCredentials)
                    {
                        if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet)
                        {
                            opaqueEndUserPassw = cs.m_orclCredential.m_opaquePassw;
                            opaqueProxyUserName = cs.m_orclCredential.m_opaquePassw;
                            opaqueProxyUserPassw = cs.m_orclCredential.m_opaqueProxyPassw;
                        }
                        else
                        {
                            opaqueEndUserName = cs.m_orclCredential.m_opaquePassw;
                            opaqueEndUserPassw = cs.m_orclCredential.m_opaqueProxyPassw;
                        }
                    }
                    else if (m_cs.m_bEmbeddedOpaqueProxyPasswSet)
                    {
                        opaqueEndUserPassw = m_cs.m_embeddedOpaqueProxyPassw;
                        opaqueProxyUserName = cs.m_opaquePassw;
                        opaqueProxyUserPassw = cs.m_opaqueProxyPassw;
                    }
                    else
                    {
                        opaqueEndUserName = cs.m_opaquePassw;
                        opaqueEndUserPassw = cs.m_opaqueProxyPassw;
                    }
                }
                else
                {
                    // Get logon_mode value based on privilege level of credentials.
                    if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSDBA)
                    {
                        m_logonMode |= TTIEOCFPR;
                        isRedirectionInitiated = true;
                    }
                    else if(m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSOPER)
                    {
                        m_logonMode |= TTIEOCFSW;
                        isRedirectionInitiated = true;                   
                    }
                    else if(m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSASM)
                    {
                        m_logonMode |= 4194304L;
                    }
                    else if(m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSBACKUP)
                    {
                        m_logonMode |= 16777216L;
                    }
                    else if(m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSDG)
                    {
                        m_logonMode |= 33554432L;
                    }
                    else if(m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSKM)
                    {
                        m_logonMode |= 67108864L;
                    }
                    else if(m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSRAC)
                    {
                        m_logonMode |= 134217728L;
                    }
                    if(m_cs.m_bPrelimAuthSession)
                    {
                        m_logonMode |= TTIEOCFMF;
                    }
                    // A user id, proxy user id or embedded proxy user id equal to "/" marks the
                    // credentials as settled here and skips the plain password selection below.
                    // This happens only when external authentication was not already chosen.
                    bool bCredentialsResolved = false;
                    if(!doExternalAuth)
                    {
                        if(
                            (m_cs.m_orclCredential != null && m_cs.m_orclCredential.m_userId == "/")
                            || (m_cs.m_orclCredential != null && m_cs.m_orclCredential.m_proxyUserId == "/")
                            || ("/" == m_cs.m_userId || "/" == m_cs.m_proxyUserId || "/" == m_cs.m_embeddedProxyUserId)
                            )
                        {
                            bCredentialsResolved = true;
                            // With no wallet source at all (no sqlnet override, no descriptor
                            // wallet location, no SEPS credential on the pool's connection
                            // string), "/" means external authentication with the handshake forced
                            // on. The opaque values are then taken from the OracleCredential if
                            // present, otherwise from the connection string.
                            if (!seps_wallet_location_in_sqlnetora && String.IsNullOrEmpty(m_oracleCommunication.ConnectionOption.SEPS_WALLET_LOCATION)
                                && !(m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)))
                            {
                                // No wallet credentials are configured: use external authentication
                                doExternalAuth = isRedirectionInitiated = true;
                                if (cs.m_orclCredential != null)
                                {
                                    opaqueEndUserName = cs.m_orclCredential.m_opaquePassw;
                                    opaqueEndUserPassw = cs.m_orclCredential.m_opaqueProxyPassw;
                                }
                                else
                                {
                                    opaqueEndUserName = cs.m_opaquePassw;
                                    opaqueEndUserPassw = cs.m_opaqueProxyPassw;
                                }
                            }
                            else
                            {
                                // With a wallet source, external authentication is turned off and
                                // the user name and password are read from the wallet for this
                                // data source. The connection's wallet location and password are
                                // used when the descriptor gave none and the connection overrides
                                // the sqlnet wallet.
                                doExternalAuth = false;
                                string wallet_username = null;
                                OracleOpaqueString walletPasswd = null;
                                string walletProxyAuthName = null;
                                string walletProxyAuthPassw = null;
                                if (seps_wallet_location == null && connRefForCriteria != null && connRefForCriteria.SqlnetWalletOverride)
                                {
                                    seps_wallet_location = connRefForCriteria.m_delegate.WalletLocationInternal;
                                    opaqueWalletPassword = connRefForCriteria.m_delegate.WalletPasswordInternal;
                                }
                                OraclePoolManager.FetchSEPSCredentails(sqlNetOraConfig, m_cs.m_dataSource,
                                                           out wallet_username,
                                                           out walletPasswd,
                                                           out walletProxyAuthName,
                                                           out walletProxyAuthPassw,
                                                           seps_wallet_location,
                                                           opaqueWalletPassword, connRefForCriteria.m_delegate.m_certsAndCreds);

                                string userNameOfProxy;
                                string userNameInSession;
                                // A wallet user name written in embedded proxy form is split like
                                // a connection-string one, and all three embedded flags are set on
                                // the connection string. GetSEPSCredentialForPoolFalse then fills
                                // only the retry set. Combining that form with an explicit proxy
                                // user id or proxy password in the connection string throws
                                // ArgumentException.
                                if (!String.IsNullOrEmpty(wallet_username) && ConnectionString.TryGetEmbeddedProxyUserId(wallet_username, out userNameOfProxy, out userNameInSession))
                                {
                                    proxyUserId = userNameOfProxy;
                                    endUserName = userNameInSession;
                                    opaqueEndUserPassw = walletPasswd;
                                    m_cs.m_bEmbeddedUserIdSet = m_cs.m_bEmbeddedProxyUserIdSet = m_cs.m_bEmbeddedOpaqueProxyPasswSet = true;
                                    bOpenEndUserSession = false;
                                    GetSEPSCredentialForPoolFalse(wallet_username,
                                                                  walletPasswd,
                                                                  ref temp__userName,
                                                                  ref temp__proxyUserId,
                                                                  ref opaqueProxyUserName,
                                                                  ref opaqueProxyUserPassw);
                                    // configuration of Proxy User Id and Proxy Passw not allowed as embedded proxy user id is configured
                                    if (m_cs.m_bProxyPasswSet || m_cs.m_bProxyUserIdSet)
                                    {
                                        if (ProviderConfig.m_bTraceLevelPrivate)
                                        {
                                            Trace.Write(OracleTraceLevel.Private,
                                                        OracleTraceTag.SvcObj,
                                                        OracleTraceClassName.OracleConnectionImpl,
                                                        OracleTraceFuncName.Connect,
                                                        "Configuration of Proxy Passw or Proxy User Id attribute is not allowed in the case of embedded proxy user id configuration.");
                                        }
                                        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED));
                                    }
                                }
                                else
                                {
                                    // A plain wallet user name fills the set actually sent: end
                                    // user, proxy user and their opaque values.
                                    GetSEPSCredentialForPoolFalse(wallet_username,
                                                                      walletPasswd,
                                                                      ref endUserName,
                                                                      ref proxyUserId,
                                                                      ref opaqueEndUserName,
                                                                      ref opaqueEndUserPassw);
                                }
                            }
                        }
                    }
                    // Password-based credentials use the same priority as the pooled path:
                    // OracleCredential, then embedded proxy password, then the connection string.
                    if (!bCredentialsResolved)
                    {
                        if (m_cs.m_orclCredential != null)
                        {
                            if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet)
                            {
                                opaqueEndUserPassw = cs.m_orclCredential.m_opaquePassw;
                                opaqueProxyUserName = cs.m_orclCredential.m_opaquePassw;
                                opaqueProxyUserPassw = cs.m_orclCredential.m_opaqueProxyPassw;
                            }
                            else
                            {
                                opaqueEndUserName = cs.m_orclCredential.m_opaquePassw;
                                opaqueEndUserPassw = cs.m_orclCredential.m_opaqueProxyPassw;
                            }
                        }
                        else if (m_cs.m_bEmbeddedOpaqueProxyPasswSet)
                        {
                            opaqueEndUserPassw = m_cs.m_embeddedOpaqueProxyPassw;
                            opaqueProxyUserName = cs.m_opaquePassw;
                            opaqueProxyUserPassw = cs.m_opaqueProxyPassw;
                        }
                        else
                        {
                            opaqueEndUserName = cs.m_opaquePassw;
                            opaqueEndUserPassw = cs.m_opaqueProxyPassw;
                        }
                    }
                    // The non-pooled decision is written back to the pool manager so that later
                    // Connect calls start from it in the handshake check near the top.
                    m_pm.m_bDoNAHandShake = new bool?(isRedirectionInitiated);
                }
                // Because && binds tighter than ||, this block runs in three cases. The first is a
                // non-null cs whose user or proxy user id is "/". The second is a connection with
                // password-based or token authentication enabled for the resolved connect options.
                // The third is no connection at all while the pool manager holds an access token.
                if (cs != null &&
                    ("/" == cs.m_userId || "/" == cs.m_proxyUserId) ||
                    (connRefForCriteria != null &&
                     (connRefForCriteria.GetPasswAuthenticationInternal(m_oracleCommunication.ConnectionOption) != OracleTokenAuth.Disabled ||
                      connRefForCriteria.GetTokenAuthenticationInternal(m_oracleCommunication.ConnectionOption) != OracleTokenAuth.Disabled) ||
                    (connRefForCriteria == null && m_pm.m_accessToken != null)
                    )
                    )
                {
                    // A token newly assigned to the connection is used first, then a token taken
                    // from the connection URL. Only when neither exists is a token obtained
                    // through GetAccessTokenForAuthentication.
                    if (connRefForCriteria != null && connRefForCriteria.m_delegate.m_newAccessToken != null)
                    {
                        accessToken = connRefForCriteria.m_delegate.m_newAccessToken;
                    }
                    else if (connRefForCriteria != null && connRefForCriteria.m_delegate.m_accessTokenFromUrl != null)
                    {
                        accessToken = connRefForCriteria.m_delegate.m_accessTokenFromUrl;
                    }
                    else 
                    { 
                        string username = null;
                        OracleOpaqueString password = null;

                        OracleTokenAuth tokenAuth = OracleTokenAuth.Disabled;
                        if (connRefForCriteria != null)
                        {
                            tokenAuth = connRefForCriteria.GetTokenAuthenticationInternal(m_oracleCommunication.ConnectionOption);
                        }

                        // For the interactive and device-code modes, the user name is passed to
                        // the token request instead of the logon, endUserName is cleared, and the
                        // user id is rewritten to "/". Since cs and m_cs are one object, the
                        // rewrite stays on the connection string after this call.
                        switch (tokenAuth)
                        {
                            case OracleTokenAuth.OciInteractive:
                            case OracleTokenAuth.AzureInteractive:
                            case OracleTokenAuth.AzureDeviceCode:
                                // Move the user name into username and leave "/" as the user id
                                username = endUserName;
                                endUserName = null;
                                if (cs.m_orclCredential != null && cs.m_orclCredential.UseForCredentials)
                                {
                                    if (m_cs.m_orclCredential.m_userId != "/")
                                    {
                                        m_cs.m_orclCredential.m_userId = "/";
                                    }
                                }
                                else if (m_cs.m_userId != "/")
                                {
                                    cs.m_userId = "/";
                                }

                                break;
                            // In the other modes, a non-blank proxy user id is passed as the token
                            // user name; otherwise the end user name is used.
                            default:
                                {
                                    // Use proxy credentials
                                    if (!string.IsNullOrWhiteSpace(proxyUserId))
                                    {
                                        username = proxyUserId;
                                        password = opaqueEndUserPassw;
                                    }
                                    else
                                    {
                                        username = endUserName;
                                        password = opaqueEndUserName;
                                    }

                                    break;
                                }
                        }


                        accessToken = GetAccessTokenForAuthentication(connRefForCriteria, cs, username, password, sqlNetOraConfig, seps_wallet_location_in_sqlnetora);
                    }

                    // Any access token requires the resolved protocol to be TCPS (compared
                    // case-insensitively) and server DN matching to be on, or an OracleException
                    // is thrown before negotiation starts. Both checks are skipped when the
                    // transport has no ConnectionOption.
                    if (accessToken != null)
                    {
                        if (m_oracleCommunication.ConnectionOption != null && 
                            String.Compare(m_oracleCommunication.ConnectionOption.Protocol, "TCPS", true) != 0)
                        {
                            throw new OracleException(
                                                      ResourceStringConstants.CON_IAM_TLS_NOT_ENABLED,
                                                      string.Empty,
                                                      string.Empty,
                                                      OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.CON_IAM_TLS_NOT_ENABLED),
                                                      -1);
                        }
                        if (m_oracleCommunication.ConnectionOption != null &&
                            !m_oracleCommunication.ConnectionOption.DNMatchingIsOn)
                        {
                            throw new OracleException(
                                                      ResourceStringConstants.CON_IAM_SERVER_DN_MATCH_NOT_ENABLED,
                                                      string.Empty,
                                                      string.Empty,
                                                      OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.CON_IAM_SERVER_DN_MATCH_NOT_ENABLED),
                                                      -1);
                        }
                    }
                }

                // Like the NAE flag, the read-only chunk capability is recorded from the first
                // connection and kept for the pool manager's lifetime.
                if (!m_pm.m_bReadOnlyChunkOK.HasValue)
                {// m_pm is always initialized
                    m_pm.m_bReadOnlyChunkOK = new bool? (m_oracleCommunication.READONLY_CHUNK_OK);
                }

                // User-id checks run when external authentication is in use or no sqlnet wallet
                // override exists. Error 1017 is raised only when both the connection string and a
                // non-null OracleCredential show a missing or unbalanced user id. For example,
                // neither user id nor proxy user id set in either place throws. When the
                // credential is null, nothing is thrown here.
                if(doExternalAuth || !seps_wallet_location_in_sqlnetora)
                {
                    if ((!cs.m_bUserIdSet && !cs.m_bProxyUserIdSet)
                       || ((cs.m_bProxyPasswSet == true) && (cs.m_bProxyUserIdSet == false))
                       || ((cs.m_bPasswSet == true)
                            && (cs.m_bUserIdSet == false)
                            && (cs.m_bProxyUserIdSet == true)
                            && (cs.m_bProxyPasswSet == true))
                        || (cs.m_proxyUserId == "/"
                            && cs.m_bUserIdSet == false
                            && cs.m_bPasswSet == true)
                        )
                    {
                        if (cs.m_orclCredential != null)
                        {
                                if ((cs.m_orclCredential.m_bUserIdSet == false && cs.m_orclCredential.m_bProxyUserIdSet == false)
                               || ((cs.m_orclCredential.m_bProxyPasswSet == true) && (cs.m_orclCredential.m_bProxyUserIdSet == false))
                               || ((cs.m_orclCredential.m_bPasswSet == true)
                                    && (cs.m_orclCredential.m_bUserIdSet == false)
                                    && (cs.m_orclCredential.m_bProxyUserIdSet == true)
                                    && (cs.m_orclCredential.m_bProxyPasswSet == true))
                                || (cs.m_orclCredential.m_proxyUserId == "/"
                                    && cs.m_orclCredential.m_bUserIdSet == false
                                    && cs.m_orclCredential.m_bPasswSet == true)
                                )
                                    throw new OracleException(
                                                              1017,
                                                              String.Empty,
                                                              String.Empty,
                                                              OracleStringResourceManager.GetErrorMesgWithErrCode (1017),
                                                              -1);
                        }
                    }

                    // Error 1005 is raised when a user id (other than "/") or proxy values are
                    // present but the needed password is not, and neither proxy id is "/".
                    // Example: user id "u1" with no password and no proxy user meets all three
                    // conditions and throws. The fields of the credential are checked when it is
                    // in use, the connection string's otherwise.
                    if (cs.m_orclCredential != null && cs.m_orclCredential.UseForCredentials)
                    {
                        if (((cs.m_orclCredential.m_userId != "/")
                           || (cs.m_orclCredential.m_bProxyUserIdSet == true)
                           || (cs.m_orclCredential.m_bProxyPasswSet == true))
                           && ((cs.m_orclCredential.m_bProxyUserIdSet == false && cs.m_orclCredential.m_bPasswSet == false)
                               || (cs.m_orclCredential.m_bProxyUserIdSet == true && cs.m_orclCredential.m_bProxyPasswSet == false))
                           && (cs.m_orclCredential.m_proxyUserId != "/" && cs.m_embeddedProxyUserId != "/"))
                        {
                            throw new OracleException(
                                                      1005,
                                                      String.Empty,
                                                      String.Empty,
                                                      OracleStringResourceManager.GetErrorMesgWithErrCode (1005),
                                                      -1);
                        }
                    }
                    else
                    {
                        if (((cs.m_userId != "/")
                           || (cs.m_bProxyUserIdSet == true)
                           || (cs.m_bProxyPasswSet == true))
                           && ((cs.m_bProxyUserIdSet == false && cs.m_bPasswSet == false)
                               || (cs.m_bProxyUserIdSet == true && cs.m_bProxyPasswSet == false))
                           && (cs.m_proxyUserId != "/" && cs.m_embeddedProxyUserId != "/"))
                        {
                            throw new OracleException(
                                                      1005,
                                                      String.Empty,
                                                      String.Empty,
                                                      OracleStringResourceManager.GetErrorMesgWithErrCode (1005),
                                                      -1);
                        }
                    }
                }
                else
                {
                    // When a wallet override supplies credentials, a "/" user may not carry proxy
                    // values. Proxy user plus proxy password gives 28179, a proxy user alone gives
                    // 1005, and a proxy password alone gives 1017, checked in that order.
                    if (m_cs.m_orclCredential != null && m_cs.m_orclCredential.UseForCredentials)
                    {
                        if ("/" == m_cs.m_orclCredential.m_userId)
                        {
                            if (cs.m_orclCredential.m_bProxyPasswSet == true && cs.m_orclCredential.m_bProxyUserIdSet == true)
                                throw new OracleException(
                                                          28179,
                                                          String.Empty,
                                                          String.Empty,
                                                          "ORA-28179: client user name not provided by proxy",
                                                          -1);
                            if (cs.m_orclCredential.m_bProxyUserIdSet == true)
                                throw new OracleException(
                                                          1005,
                                                          String.Empty,
                                                          String.Empty,
                                                          OracleStringResourceManager.GetErrorMesgWithErrCode (1005),
                                                          -1);
                            if (cs.m_orclCredential.m_bProxyPasswSet == true)
                                throw new OracleException(
                                                          1017,
                                                          String.Empty,
                                                          String.Empty,
                                                          OracleStringResourceManager.GetErrorMesgWithErrCode (1017),
                                                          -1);
                        }
                    }
                    else if ("/" == m_cs.m_userId)
                    {
                        if (cs.m_bProxyPasswSet == true && cs.m_bProxyUserIdSet == true)
                            throw new OracleException(
                                                      28179,
                                                      String.Empty,
                                                      String.Empty,
                                                      "ORA-28179: client user name not provided by proxy",
                                                      -1);
                        if (cs.m_bProxyUserIdSet == true)
                            throw new OracleException(
                                                      1005,
                                                      String.Empty,
                                                      String.Empty,
                                                      OracleStringResourceManager.GetErrorMesgWithErrCode (1005),
                                                      -1);
                        if (cs.m_bProxyPasswSet == true)
                            throw new OracleException(
                                                      1017,
                                                      String.Empty,
                                                      String.Empty,
                                                      OracleStringResourceManager.GetErrorMesgWithErrCode (1017),
                                                      -1);
                    }
                }

                // The buffer pool is bound to the transport only now, after the transport is
                // connected and before the marshalling engine is built on it.
                m_oracleCommunication.OraBufPool.Init (m_oracleCommunication, OracleTraceClassName.OracleConnectionImpl,
                                                       OracleTraceFuncName.Connect);

                // A new marshalling engine is built for every Connect. Existing TTC helpers are
                // rebound to it after login, and the session-get helper is created directly on it.
                m_marshallingEngine = new TTC.MarshallingEngine (m_oracleCommunication, this);
                m_ttcSessionGet = new TTC.TTCSessionGet (m_marshallingEngine);

                // A server type equal to SERVER_POOLED (case-insensitive) marks the pool's
                // connection string and the marshalling engine as DRCP and copies the requested
                // connection class. Purity is set to "1" only when the connection asked for new
                // purity. On a non-DRCP server, a requested DRCP connection class throws
                // InvalidOperationException.
                if (String.Compare (m_oracleCommunication.Server, SERVER_POOLED,
                                    StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    m_pm.m_cs.m_drcpEnabled = DrcpType.True;
                    m_marshallingEngine.m_bDRCPConnection = true;
                    if (connRefForCriteria != null)
                    {
                        m_drcpConnectionClass = connRefForCriteria.m_criteriaConnCls;

                        if ( connRefForCriteria.m_bCriteriaDrcpPurityNew == 1)
                        {
                            m_drcpSessionPurity = "1";
                        }
                    }
                }
                else
                {
                    m_pm.m_cs.m_drcpEnabled = DrcpType.False;
                    if (connRefForCriteria != null &&
                        !String.IsNullOrEmpty (connRefForCriteria.m_criteriaConnCls))
                    {
                        throw new InvalidOperationException (OracleStringResourceManager.GetErrorMesg (
                                                                 50094,
                                                                 new string[]
                                                                 {
                                                                    "DRCPConnectionClass",
                                                                    "DRCP"
                                                                 }));
                    }
                }

                // setting the TimeZone for the session
                TimeZoneInfo local = TimeZoneInfo.Local;
                // The session time zone is the local UTC offset at this moment, split into whole
                // hours and the remaining minutes. Example: +5:30 is 19800000 ms, giving 5 hours
                // and 330 % 60 = 30 minutes; -3:30 gives -3 hours (the cast truncates toward zero)
                // and -30 minutes.
                TimeSpan offset = local.GetUtcOffset(System.DateTime.Now);

                // calculate the offset from milliseconds to h,m
                double offsetInMil = offset.TotalMilliseconds;
                int totalHours = (int) (offsetInMil / (3600 * 1000)); int totalMinute = (int) ((offsetInMil/(60 * 1000)) % 60);

                // set the working time zone and the local time zone
                m_sessionTimeZone = new OracleIntervalDS(0, totalHours, totalMinute, 0, 0);

                // On Windows, the local zone id is first mapped through ZoneIdMap before the zone
                // id is looked up; elsewhere the system id is looked up directly. The result is
                // stored as the initial zone id of the session time zone.
                string initialZoneId = local.Id;
                int offsetId = -1;
                if(OracleConfiguration.m_bIsWindows)
                {
                    offsetId = TimeStamp.GetZoneId(ZoneIdMap.GetLocalTimeZoneInformation(initialZoneId));
                }
                else
                {
                    offsetId = TimeStamp.GetZoneId(initialZoneId);
                }
                m_sessionTimeZone.initialZoneId = offsetId;

                // An authentication helper left from an earlier connect on this object is rebound
                // to the new engine, together with the pool's locale and hour-offset settings and
                // the transaction priority gathered at the start.
                if (m_ttcAuth != null)
                    m_ttcAuth.ReInit(m_marshallingEngine, m_pm.m_appThreadLCID,
                                                m_pm.b_setUseHourOffset,
                                                this.m_sendTxnPriorityInfoAlterSession, this.m_sessionTxnPriority);

                bool doFastNegotiation = false;
                bool doOracleProtocolNego = false;
                bool doAuthenticateUser = false;
                bool isFirstConOptUsed = false; //Will be used for cache and improved first connection
                string key = null; //will be used for cache and first connection

                ConnectionCookie cookie = null;
                // The cookie holds protocol values negotiated by an earlier connection for the
                // same key. key can come back even when no cookie exists yet, and a cookie is then
                // saved under it after this connect.
                GetConnectionCookie(connRefForCriteria, out key, out cookie);
                
                // The diagnostic text is built up only under private tracing and written once,
                // after any cookie has been saved.
                string debugLogText = string.Empty;
                if (ProviderConfig.m_bTraceLevelPrivate)
                    debugLogText += "ShardingConnectIssue: ";

                if (ProviderConfig.m_bTraceLevelPrivate)
                    if (m_pm != null)
                        debugLogText += "m_pm:" + m_pm.GetHashCode().ToString();
                    else
                        debugLogText += "null" ;

                // An existing cookie takes priority over the first-connection shortcut.
                // PrepareCookieBasedOptimization decides whether negotiation and authentication
                // are combined and may change key.
                if(cookie != null)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        debugLogText += "; connCookie:" + cookie.GetHashCode().ToString();
                        debugLogText += "; connCookieKey:" + cookie.m_cookieKey;
                    }

                    doOracleProtocolNego = PrepareCookieBasedOptimization(cookie,
                                                        ref isFirstConOptUsed,
                                                        ref key);
                }
                //Improved First Connection: if the connection cookie is NOT available
                // and Improved first connection is enabled then do the improved first connection
                else if(m_oracleCommunication.FastAuthEnabled)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                        debugLogText += "; FirstConOpt:true";

                    // Without a cookie but with fast authentication enabled, negotiation and
                    // authentication are combined on the first connection, and isFirstConOptUsed
                    // makes sure the result is saved as a cookie.
                    isFirstConOptUsed = true;
                    doFastNegotiation = true;
                    PrepareFirstConnetionOptimization(connRefForCriteria);
                }

                // if one of cookie based or first connection optimization is used,
                // then authenticate together with the negotiation
                if (doOracleProtocolNego || doFastNegotiation)
                {
                    // In combined mode, DoAuthentication negotiates and logs on in one step. A new
                    // password is sent only without a token and when a connection is given.
                    // External authentication is always passed as false when a token is used.
                    try
                    {
                        doAuthenticateUser = DoAuthentication(connRefForCriteria,
                                        endUserName, opaqueEndUserName, proxyUserId, opaqueEndUserPassw, (accessToken != null || connRefForCriteria == null) ? null : connRefForCriteria.m_opaqueNewPassw, accessToken != null ? false : doExternalAuth, accessToken, bOpenEndUserSession, bAsync,
                                        doOracleProtocolNego || doFastNegotiation);
                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException ex)
                    {
                        // A 1017 error during an embedded proxy logon, with proxy use not
                        // explicitly decided, is retried once with the retry set and a separate
                        // end-user session. After the retry, the embedded fields are cleared on
                        // the shared connection string. In pooled mode proxy use is then fixed to
                        // false, so later connects skip the embedded split near the top and this
                        // retry as well.
                        if (ex.Number == 1017 && m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet && !m_cs.m_bIsProxyConnection.HasValue)
                        {
                            endUserName = temp__userName;
                            proxyUserId = temp__proxyUserId;
                            opaqueEndUserName = opaqueProxyUserName;
                            opaqueEndUserPassw = opaqueProxyUserPassw;
                            bOpenEndUserSession = true;
                            doAuthenticateUser = DoAuthentication(connRefForCriteria,
                                            endUserName, opaqueEndUserName, proxyUserId, opaqueEndUserPassw, (accessToken != null || connRefForCriteria == null) ? null : connRefForCriteria.m_opaqueNewPassw, accessToken != null ? false : doExternalAuth, accessToken, bOpenEndUserSession, bAsync,
                                            doOracleProtocolNego || doFastNegotiation);
                            // reset the embedded proxy values so that
                            // the next connection in the pool works successfully
                            m_cs.m_bEmbeddedUserIdSet = m_cs.m_bEmbeddedProxyUserIdSet = m_cs.m_bEmbeddedOpaqueProxyPasswSet = false;
                            m_cs.m_embeddedOpaqueProxyPassw = null;
                            m_cs.m_embeddedProxyUserId = null;
                            m_cs.m_embeddedUserId = null;
                            if (m_cs.m_pooling)
                                m_cs.m_bIsProxyConnection = new bool?(false);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // Fast negotiation was rejected by the server: remove the stored cookie
                    if (m_marshallingEngine.m_bFastNegotiationRejectedByServer.GetValueOrDefault())
                    {
                        // When the server rejects the combined negotiation, the cached cookie is
                        // removed from the static table, using the pool manager's cookie key if it
                        // holds a cookie and the local key otherwise. The rejection flag stays
                        // true, so the full data-type negotiation and a separate authentication
                        // run next.
                        doFastNegotiation = doOracleProtocolNego = false;

                        string lastKey = key;
                        //Remove the cache/cookie if m_pm.m_connCookieObject is not null
                        if( m_pm != null && m_pm.m_connCookieObject != null)
						{
                            lastKey = m_pm.m_connCookieObject.m_cookieKey;
                            m_pm.m_connCookieObject = null;
                        }

                        s_connectionCookie.Remove(lastKey);

                        if (ProviderConfig.m_bTraceLevelPrivate)
                            debugLogText += "; FastConRejected:true; removeKey:" + lastKey;
                    }
                }
				else
				{
                    // Without either shortcut, the protocol is negotiated on its own. A non-empty
                    // key then sets isFirstConOptUsed so that this connection's results are saved
                    // as a cookie.
                    DoProtocolNegotiation(bAsync);

                    //if key string is available, save the cookie based on this connection
                    if (!String.IsNullOrEmpty(key))
                    {
                        isFirstConOptUsed = true;
                    }
                }


                // The nullable flag passes both when true (rejected) and when null (no combined
                // negotiation was attempted), so the data-type exchange runs in those cases. Only
                // an accepted fast negotiation (false) skips it, and then only the local
                // post-processing runs.
                if (m_marshallingEngine.m_bFastNegotiationRejectedByServer != false)
                {
                    DoDataTypeNegotiation(bAsync);
                }
                else if(doFastNegotiation)
                {
                    //post process data type 
                    PostDataTypeNegotiationProcessing(m_marshallingEngine,
                        m_serverCompiletimeCapabilities, m_serverRuntimeCapabilities, m_serverCharacterSet, m_serverNCharSet, m_serverFlags);

                }
                bool bConnectionEstablished = false;
                // The same test decides whether authentication still has to run on its own. The
                // flag is reset to null first, and false tells DoAuthentication that negotiation
                // is already done. This is how the plain, non-shortcut path logs on.
                if (m_marshallingEngine.m_bFastNegotiationRejectedByServer != false)
                {
                    m_marshallingEngine.m_bFastNegotiationRejectedByServer = null;
                    doAuthenticateUser = DoAuthentication(connRefForCriteria,
                                    endUserName, opaqueEndUserName, proxyUserId, opaqueEndUserPassw, (accessToken != null || connRefForCriteria == null)?null:connRefForCriteria.m_opaqueNewPassw, accessToken != null ? false : doExternalAuth, accessToken, bOpenEndUserSession, bAsync, false);
                }
                
                // The value returned by DoAuthentication counts as an established connection only
                // for non-token logons. With a token, bConnectionEstablished stays false, which
                // later requests the key fold-in when encryption is active.
                if (accessToken == null)
                {
                    bConnectionEstablished = doAuthenticateUser;
                }

                // Simple password change is true when m_logonMode carries either of the two flags
                // set for SYSDBA and SYSOPER, whether those came from this method or from the pool
                // manager.
                bool doSimplePasswChange = (TTIEOCFPR & m_logonMode) != 0 || (TTIEOCFSW & m_logonMode) != 0;

                // With network encryption active, the session key from authentication is folded
                // into the transport when the logon was not counted as established or used
                // external authentication, unless proxy authentication has already done the
                // fold-in.
                if (m_oracleCommunication.IsNAEInUse() && ((!bConnectionEstablished || doExternalAuth) && !m_bProxyAuthDidKeyFoldin))
                     {
                    // NA shadow handshake will do foldin, if it was not done with auth already
                    m_oracleCommunication.SetFoldInKey(m_ttcAuth.m_xoredKaAndKb,
                                                        doExternalAuth,
                                                        doSimplePasswChange,
                                                        bConnectionEstablished,
                                                        SessionType.Two_Session_Proxy == m_sessionType);
                }

                // Connected is set only after negotiation and authentication succeed. Everything
                // after this point runs on a live session.
                m_bConnected = true;

                // Cache the certificates fetched during connect for the OracleConnection object
                if (connRefForCriteria != null && connRefForCriteria.m_delegate.m_certsAndCreds != null)
                {
                    // After a successful connect the connection's certificates and credentials are
                    // marked unmodified, which stops the pooled path from re-fetching wallet
                    // credentials or preferring the connection's copy next time. Certificate
                    // collections loaded during this connect are stored back only when none were
                    // preloaded.
                    connRefForCriteria.m_delegate.m_certsAndCreds.ResetModified();
                    if (m_oracleCommunication.ConnectionOption != null)
                    {
                        if (!cachecollectionTCPS && m_oracleCommunication.ConnectionOption.CollectiontoCache_TCPS != null)
                            connRefForCriteria.m_delegate.m_certsAndCreds.GetCertificate(OracleCertificateFunctionality.TCPS).x509Collection = m_oracleCommunication.ConnectionOption.CollectiontoCache_TCPS;
                        if (!cachecollectionWSS && m_oracleCommunication.ConnectionOption.CollectiontoCache_WSS != null)
                            connRefForCriteria.m_delegate.m_certsAndCreds.GetCertificate(OracleCertificateFunctionality.WSS).x509Collection = m_oracleCommunication.ConnectionOption.CollectiontoCache_WSS;
                    }
                }

                // save connection Cookie only once
                if (isFirstConOptUsed && !String.IsNullOrEmpty(key))
                {
                    // The cookie stores the negotiated protocol version and string, the character
                    // sets, the conversion flags and both capability sets. It is written into the
                    // static s_connectionCookie table under key, replacing any earlier entry, and
                    // also kept on the pool manager so that a later rejection can remove it.
                    cookie = new ConnectionCookie();
                    cookie.m_serverProtocol = m_protoNeg.m_protocolServerVersion;
                    cookie.m_protocolServerString = m_protoNeg.m_protocolServerString;
                    cookie.m_serverCharSet = m_protoNeg.m_serverCharSet;
                    cookie.m_serverNCharSet = m_protoNeg.m_serverNCharSet;
                    cookie.m_serverFlags = m_marshallingEngine.m_typeRepresentation
                        .m_serverConvFlags;
                    cookie.m_serverCompiletimeCapabilities = m_protoNeg.m_serverCompiletimeCapabilities;
                    cookie.m_serverRuntimeCapabilities = m_protoNeg.m_serverRuntimeCapabilities;

                    cookie.m_cookieKey = key;

                    s_connectionCookie[key] = cookie;
                    
                    if (m_pm != null)
                    {
                        m_pm.m_connCookieObject = cookie;
                    }
                
                    if(ProviderConfig.m_bTraceLevelPrivate)
                        debugLogText += "; AddCookieKey: [" + key + "] to PM:" + m_pm.GetHashCode().ToString();
                }

                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private,
                                OracleTraceTag.SvcObj,
                                OracleTraceClassName.OracleConnectionImpl,
                                OracleTraceFuncName.Connect,
                                TraceObj,
                                debugLogText);

                // if Accesstoken is newly created, start the refresh timer only after the successful authentication
                if (accessToken != null && !accessToken.m_bCreatedForInternalUse && !accessToken.m_bTimerStarted)
                {
                    // The refresh timer starts only after authentication succeeds, only for tokens
                    // not created for internal use, and only if it is not already running.
                    accessToken.StartTokenRefreshTimer();
                }

                // If drcp, then check if the requested tag is available
                if (m_pm.m_cs.m_drcpEnabled == DrcpType.True &&
                    connRefForCriteria != null && !String.IsNullOrEmpty (connRefForCriteria.m_criteriaTag))
                {
                    // For DRCP with a requested tag, a server process is attached at once. When
                    // the low bit of the returned clientInfo is clear, the process is recorded as
                    // a matching one in bGotMatchingServerProcess.
                    long clientInfo = 0;
                    AttachServerProcess (0, false, ref clientInfo);
                    if ((clientInfo & 1L) != 1L)
                        bGotMatchingServerProcess = true;
                }

                // Session setup runs only for normal, non-client-initiated connections. It records
                // the creation time and server version and sets auto-commit on.
                if (!m_bClientInitiatedConnection)
                {
                    m_creationTime = DateTime.Now;
                    m_marshallingEngine.DBVersion = m_ttcAuth.m_serverVersion;
                    SetAutoCommit (true);
                    // When session properties exist, the end-user session id and serial number are
                    // recorded. Otherwise the proxy session's are recorded, which keeps the
                    // end-user values for the trace below.
                    if (m_sessionProperties != null)
                    {
                        m_endUserSessionId = SessionId;
                        m_endUserSerialNum = SerialNumber;
                    }
                    else
                    {
                        m_pxyUserSessionId = ProxySessionId;
                        m_pxyUserSerialNum = ProxySerialNumber;
                    }

                    // A DRCP connection counts as attached to its server process as soon as login
                    // completes.
                    if (m_marshallingEngine.m_bDRCPConnection == true)
                    {
                        m_marshallingEngine.m_bDRCPSessionAttached = true;
                        bDRCPServerProcessAttached = true;
                    }

                    if (ProviderConfig.m_bTraceLevelPrivate && m_pxyUserSessionId == -1)
                        Trace.Write (OracleTraceLevel.Private,
                                     OracleTraceTag.CP,
                                     OracleTraceClassName.OracleConnectionImpl,
                                     OracleTraceFuncName.Connect,
                                     TraceObj,
                                     "(CON) (ENDSID=" + m_endUserSessionId + ":" +
                                     m_endUserSerialNum + ")(TYPE=" + m_sessionType + ")" +
                                     "(CHRSET=" + m_serverCharacterSet + ":" + m_serverNCharSet + ")");

                    EvaluateDbMajorMinorPatchsetVersion ();

                    // if driver doesn't know about the DBDomainName from the connection
                    // string, we should query the db for the information and remember it
                    // in our cache table for use by other connections.
                    if (String.IsNullOrEmpty (m_pm.m_databaseDomainName))
                    {
                        // The domain name queried from the session is cached on the pool manager
                        // and registered for the server id, so later connections to this data
                        // source skip the query.
                        m_pm.m_databaseDomainName = this.DatabaseDomainName;
                        m_pm.SetDomainForDS (m_cs.ServerID, m_pm.m_databaseDomainName);
                    }

                    // The service name of the opened connection might be different from
                    // the name specified for the database when a connection is first
                    // made, because a database can have multiple names. In this case,
                    // the driver would not know about the name, or the domain name,
                    // unless we remember it for all connections to use.
                    if (String.IsNullOrEmpty (m_pm.m_conStrServiceName))
                    {
                        // A service name reported by the session is cached the same way, except
                        // when it is empty or the literal text "null".
                        string name = this.ServiceName;
                        if (!String.IsNullOrEmpty (name) && name != "null")
                        {
                            m_pm.m_conStrServiceName = name;
                            m_pm.SetServiceForDS (cs.ServerID, name);
                        }
                    }

                    UpdateAttributes ();

                    // Now find the statement cache size from server and create a statement cache if necessary.
                    int PROBABLE_MIN_CURSOR_NEEDED = 20;
                    // With self-tuning on and no user-defined cache size, the size is derived once
                    // per pool manager from the server's open-cursor limit minus 20 reserved
                    // cursors. Example: MaxOpenCursors 300 gives 280. A limit of 20 or less leaves
                    // m_recommendedSCS unchanged. A user-defined size is used as the
                    // recommendation instead.
                    if (this.m_pm.m_bSelfTuning)
                    {
                        // only if it is not user defined we should override.
                        if (connRefForCriteria != null ? !connRefForCriteria.m_MaxStatementCacheSize_IsUserDefined : !m_bMaxStatementCacheSize_IsUserDefined && !ProviderConfig.MaxStatementCacheSize.IsUserDefined)
                        {

                            if (!m_pm.m_maxOpenCursorsFetched)
                            {
                                int MaxOpenCursorInServerToBeAccounted = this.MaxOpenCursors;

                                if (MaxOpenCursorInServerToBeAccounted > 0)
                                {
                                    MaxOpenCursorInServerToBeAccounted -= PROBABLE_MIN_CURSOR_NEEDED;
                                    if (MaxOpenCursorInServerToBeAccounted > 0)
                                    {
                                        m_pm.m_recommendedSCS = MaxOpenCursorInServerToBeAccounted;
                                    }
                                }
                                m_pm.m_maxOpenCursorsFetched = true;
                            }
                        }
                        else
                        {
                            m_pm.m_recommendedSCS = connRefForCriteria != null ? connRefForCriteria.MaxStatementCacheSize : m_maxStatementCacheSize;
                        }
                    }
                    else
                    {
                        //selftuning is off
                        int MaxOpenCursorInServerToBeAccounted = this.MaxOpenCursors;

                        // With self-tuning off, the same derived figure is used only as a ceiling.
                        // Example: a recommendation of 400 with a limit of 300 is cut to 280,
                        // while a recommendation of 100 stays as it is.
                        if (MaxOpenCursorInServerToBeAccounted > 0)
                        {
                            MaxOpenCursorInServerToBeAccounted -= PROBABLE_MIN_CURSOR_NEEDED;
                            if (MaxOpenCursorInServerToBeAccounted > 0)
                            {

                                if (m_pm.m_recommendedSCS > MaxOpenCursorInServerToBeAccounted)
                                {
                                    m_pm.m_recommendedSCS = MaxOpenCursorInServerToBeAccounted;
                                }
                            }
                        }
                        // Pooled connections record the cursor limit as fetched. Non-pooled ones
                        // reset the flag to false, so the next non-pooled connect reads it again.
                        if (m_pm.m_cs.m_pooling)
                        {
                            m_pm.m_maxOpenCursorsFetched = true;
                        }
                        else
                        {
                            m_pm.m_maxOpenCursorsFetched = false;
                        }
                    }

                    // A statement cache is created only for a positive size and only when this
                    // object has none yet. An existing cache is kept at its current size.
                    int stmtCacheSize = m_pm.m_recommendedSCS;

                    if (stmtCacheSize > 0)
                    {
                        if (this.m_statementCache == null)
                        {
                            this.m_statementCache = new StatementCache (stmtCacheSize);

                            if (ProviderConfig.m_bTraceLevelPrivate)
                            {
                                Trace.Write (OracleTraceLevel.Private,
                                             OracleTraceTag.SelfTuning,
                                             OracleTraceClassName.OracleConnectionImpl,
                                             OracleTraceFuncName.connect,
                                             string.Format ("new StatementCache(stmtCacheSize)  executed for session id {0} .. stmtcachesize is {1}", SessionId,
                                                            stmtCacheSize));
                            }
                        }
                    }

                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        // Trace Connection, Pooling, SelfTuning and statement cache related info
                        Trace.Write(OracleTraceLevel.Private,
                            OracleTraceTag.SelfTuning,
                            OracleTraceClassName.OracleConnectionImpl,
                            OracleTraceFuncName.connect,
                            string.Format("Tracing statement caching related values for the session - Sessionid = {0}. Pooling = {1}, SelfTuning = {2}, StatementCacheSize = {3}, MaxStatementCacheSize = {4}, MAX_OPEN_CURSOR = {5}", 
                                SessionId, m_pm.m_cs.m_pooling, m_pm.m_bSelfTuning, stmtCacheSize, ProviderConfig.MaxStatementCacheSize.Value, MaxOpenCursors)
                            );
                    }

                    // The hard-connect counter is incremented in the metrics collection when that
                    // counter is enabled, and separately in the performance counters when those
                    // are on.
                    if (Oracle.ManagedDataAccess.Client.OracleMetricsCollection.IsCounterEnabled(OraclePerfParams.CounterIndex.HardConnectsPerSecond))
						OraclePool.MetricsCounterIncrement(OraclePerfParams.CounterIndex.HardConnectsPerSecond, this, m_cp);

                    if(OraclePool.m_bPerfHardConnectsPerSecond)
                        OraclePool.PerformanceCounterIncrement(OraclePerfParams.CounterIndex.HardConnectsPerSecond, this, m_cp);

                    //Now set the marshalling engine.
                    if (m_executeSql != null)
                        m_executeSql.ReInit (m_marshallingEngine);
                    // Each TTC helper that already exists on this object is rebound to the
                    // marshalling engine built by this connect. Helpers that do not exist yet are
                    // left null here.
                    if (m_ttcSimplOp != null)
                        m_ttcSimplOp.ReInit (m_marshallingEngine);
                    if (m_ttcOPing != null)
                        m_ttcOPing.ReInit (m_marshallingEngine);
                    if (m_ttcClose != null)
                        m_ttcClose.ReInit (m_marshallingEngine);
                    if (m_ttcCancel != null)
                        m_ttcCancel.ReInit (m_marshallingEngine);
                    if (m_ttcSwitchSession != null)
                        m_ttcSwitchSession.ReInit (m_marshallingEngine);
                    if (m_ttcEndToEndMetrics != null)
                        m_ttcEndToEndMetrics.ReInit (m_marshallingEngine);
                    if (m_ttcNotification != null)
                        m_ttcNotification.ReInit (m_marshallingEngine);
                    if (m_ttcFetch != null)
                        m_ttcFetch.ReInit (m_marshallingEngine);
                    if (m_ttcTransactionSE != null)
                        m_ttcTransactionSE.ReInit (m_marshallingEngine);
                    if (m_ttcTransactionEN != null)
                        m_ttcTransactionEN.ReInit (m_marshallingEngine);
                    if (m_ttcSessionGet != null)
                        m_ttcSessionGet.ReInit (m_marshallingEngine);
                    if (m_ttcSessionRelease != null)
                        m_ttcSessionRelease.ReInit (m_marshallingEngine);
                    if (m_ttcSessState != null)
                        m_ttcSessState.ReInit (m_marshallingEngine);

                        // Database service properties are initialised only once per object. The
                        // login state is captured only when login-state reset is enabled.
                        if (m_dbSvcProps == null)
                            InitializeDBSvcProperties();

                    if (this.m_bResetLoginStateEnabled)
                        CaptureSessionLoginState();

                    // Registrations are keyed by domain, database name and service name joined
                    // with "|". Example: domain "d", database "db1", service "s" give "d|db1|s".
                    bool bRegisterForHA = false;
                    bool bRegisterForRLB = false;
                    bool bRegisterForChunkMove = false;
                    string serviceName = ServiceName;
                    string id = DatabaseDomainName + "|" + m_databaseName
                                + "|" + ServiceName;
                    // HA events and load balancing follow the connection string when given there,
                    // and the global configuration otherwise.
                    bool myHA = m_cs.m_haEvents;
                    if (!m_cs.m_haEventsPresentInConnString)
                        myHA = OracleInternal.Common.ConfigBaseClass.m_haEvents;
                    string onsConfigFromDb = OnsConfigFromDB;
                    ONS ONSObj = null;

                    if (myHA)
                    {
                        // Adding a null entry inside the lock claims the key, so among concurrent
                        // connects exactly one sets bRegisterForHA and queues the subscription.
                        // Without the check repeated inside the lock, two threads could both try
                        // to add the key and Add would throw.
                        if (!s_HARegistrationsHT.ContainsKey (id))
                        {
                            lock (m_lockForONSSubscriptions)
                            {
                                //again checking for condition because more than one connection may walk the same path
                                if (!s_HARegistrationsHT.ContainsKey (id))
                                {
                                    bRegisterForHA = true;
                                    s_HARegistrationsHT.Add (id, null);

                                    if (ProviderConfig.m_bTraceLevelPrivate)
                                        Trace.Write (OracleTraceLevel.Private,
                                                     OracleTraceTag.ONS,
                                                     OracleTraceClassName.OracleConnectionImpl,
                                                     OracleTraceFuncName.connect, "[Connect] NULL Entry added in " +
                                                                                  "s_HARegistrationsHT Hashtable for Key: " +
                                                                                  id);
                                }
                            }
                        }
                        // get the ONS object already serving this key
                        if (!bRegisterForHA)
                        {
                            // When this connect did not claim the key, the notification object
                            // already stored for it, if any, is attached to the pool manager, and
                            // the pool manager's state is synced to it. The entry is still null
                            // while the claiming connect's subscription is pending, and nothing is
                            // attached then.
                            lock (m_lockForONSSubscriptions)
                            {
                                ONSObj = s_HARegistrationsHT[id] as ONS;
                                if (ONSObj != null)
                                {
                                    m_pm.m_onsServingThisPM = ONSObj;
                                    //sync up the PM's ons state to the static one.
                                    m_pm.m_onsState = ONSObj.m_onsState;
                                }
                            }
                        }
                    }

                    bool myRLB = m_cs.m_loadBalancing;
                    if (!m_cs.m_loadBalancingPresentInConnString)
                        myRLB = OracleInternal.Common.ConfigBaseClass.m_loadBalancing;

                    // Load-balancing registration claims its key in the separate
                    // s_RLBRegistrationsHT table, with the same pattern of check, lock and check
                    // again.
                    if (myRLB && !s_RLBRegistrationsHT.ContainsKey (id))
                    {
                        lock (m_lockForONSSubscriptions)
                        {
                            if (!s_RLBRegistrationsHT.ContainsKey (id))
                            {
                                bRegisterForRLB = true;
                                s_RLBRegistrationsHT.Add (id, null);
                                if (ProviderConfig.m_bTraceLevelPrivate)
                                    Trace.Write (OracleTraceLevel.Private,
                                                 OracleTraceTag.ONS,
                                                 OracleTraceClassName.OracleConnectionImpl,
                                                 OracleTraceFuncName.connect, "[Connect] NULL Entry added in " +
                                                                              "s_RLBRegistrationsHT Hashtable for Key: " +
                                                                              id);
                            }
                        }
                    }

                    // Chunk-move registration applies only to pooled connections that carry a
                    // sharding or super-sharding key. The shard database name is the
                    // second-to-last dot-separated part of a service name with at least three
                    // parts. Example: "svc.sdb.dom" gives "sdb"; a two-part name gives nothing and
                    // no registration.
                    string shardDB = String.Empty;

                    //subscribe for sharding chunk move notification for pooled connections using a sharding key
                    if (connRefForCriteria != null && cs.m_pooling)
                    {
                        if (!String.IsNullOrEmpty (connRefForCriteria.ShardingKeyB64) ||
                            !String.IsNullOrEmpty (connRefForCriteria.SuperShardingKeyB64))
                        {
                            // extract the Sharded DB from the service name, i.e. the second last sub domain
                            if (!String.IsNullOrEmpty (serviceName))
                            {
                                string[] subDomains = serviceName.Split (new[] { '.' });
                                if (subDomains.Length >= 3)
                                    shardDB = subDomains[subDomains.Length - 2];

                                if (!String.IsNullOrEmpty (shardDB))
                                {
                                    if (!s_ChunkMoveRegistrationsHT.ContainsKey (shardDB))
                                    {
                                        lock (m_lockForONSSubscriptions)
                                        {
                                            if (!s_ChunkMoveRegistrationsHT.ContainsKey (shardDB))
                                            {
                                                bRegisterForChunkMove = true;
                                                s_ChunkMoveRegistrationsHT.Add (shardDB, null);
                                                if (ProviderConfig.m_bTraceLevelPrivate)
                                                    Trace.Write (OracleTraceLevel.Private,
                                                                 OracleTraceTag.ONS,
                                                                 OracleTraceClassName.OracleConnectionImpl,
                                                                 OracleTraceFuncName.connect, "[Connect] NULL Entry added in " +
                                                                                              "s_ChunkMoveRegistrationsHT Hashtable for Key: " +
                                                                                              shardDB);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // All claimed registrations are handed to SubscribeONSEvents on a thread-pool
                    // thread in one metadata object, and Connect returns without waiting for it.
                    if (bRegisterForHA || bRegisterForRLB || bRegisterForChunkMove)
                    {
                        ONSSubscriptionMetadata _newData = new ONSSubscriptionMetadata();

                        _newData.m_domainName = DatabaseDomainName;
                        _newData.m_serviceName = ServiceName;
                        _newData.m_databaseName = this.m_databaseName;
                        _newData.m_conTimeout = this.m_conTimeout;
                        _newData.m_onsHASubscrPatter = this.m_onsHASubscrPatter;
                        _newData.m_onsRLBSubscrPatter = this.m_onsRLBSubscPatter;
                        _newData.m_onsConfigFromDb = onsConfigFromDb;
                        _newData.m_bRegisterForHA = bRegisterForHA;
                        _newData.m_bRegisterForRLB = bRegisterForRLB;
                        _newData.m_bREgisterForChunkMove = bRegisterForChunkMove;
                        _newData.m_traceObj = this.TraceObj;
                        _newData.m_pm = this.m_pm;
                        _newData.m_id = id;
                        _newData.m_shardDB = shardDB;
                        ThreadPool.QueueUserWorkItem (SubscribeONSEvents, _newData);
                    }

                    if (connRefForCriteria != null)
                    {
                        // The connection is marked as having created a new physical connection. A
                        // connection class or an edition name causes this object to be given an id
                        // by the pool manager's criteria mapper.
                        connRefForCriteria.m_bNewConCreated = true;
                        m_connectionClass = connRefForCriteria.m_criteriaConnCls;
                        if (!string.IsNullOrEmpty(m_connectionClass) || !String.IsNullOrEmpty(this.EditionName))
                        {
                            m_pm.m_criteriaMapper.GetId(this);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Any failure marks this object as failed, and m_bIsErr01882 records whether the
                // message contains "ORA-01882".
                m_bConFailed = true;
                
                if (ex.Message.Contains("ORA-01882", StringComparison.InvariantCulture))
                {
                   m_bIsErr01882 = true;
                }
                else
                {
                    m_bIsErr01882 = false;
                }

                // With an access token in use, an OracleException whose first error is 28041 is
                // replaced by a new 1017 exception. The handled exception is thrown from here
                // without the span stop in the next block; the finally block still stops the span.
                if(accessToken != null && ex is OracleException)
                {
                    var exception = ex as OracleException;
                    if(exception.Errors.Count > 0 && 28041 == exception.Errors[0].Number)
                    {
                        ex = new OracleException(
                                                           1017,
                                                           string.Empty,
                                                           string.Empty,
                                                           OracleStringResourceManager.GetErrorMesgWithErrCode(1017),
                                                           -1);
                    }
                    OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.ConnObj,
                                  OracleTraceClassName.OracleConnectionImpl,
                                  OracleTraceFuncName.Connect, TraceObj, ex, null);
                    throw ex;
                }

                // In the other failure cases, the span is stopped with the exception attached
                // before the error is handled and rethrown.
                if (activityOLTP != null && enableOpenTelemetryLogForOpen)
                {
                    if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing && OracleCommand.OracleActivitySource.EnableOpenCloseTracing != ActivityTraceLevel.None)
                    {
                        OracleCommand.OracleActivitySource.SpanStop(ref activityOLTP, spanName: string.Empty, exception: ex);
                    }
                }

                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.ConnObj,
                                      OracleTraceClassName.OracleConnectionImpl,
                                      OracleTraceFuncName.Connect, TraceObj, ex, null);
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            finally {
                // Round-trip time and count are added whenever a parent activity exists, on
                // success and on failure alike, matching the condition under which the timestamp
                // was taken.
                if(enableOpenTelemetryLogForOpen)
                {
                    if (connRefForCriteria != null)
                    {
                        if(connRefForCriteria.m_delegate?.m_activityForOpen != null)
                        {
                            // Calculate the round trip time and store it in the m_roundTripTime variable
                            m_roundTripTime += OracleCommand.OracleActivitySource.CalculateDuration(currentFunctionStopWatch);
                            m_roundTripCount++;
                        }
                    }
                   
                    // The span is stopped here with this connection attached whenever it is still
                    // held, including after a token failure, whose branch in the catch does not
                    // stop it.
                    if (activityOLTP != null && OracleCommand.OracleActivitySource.EnableDBRoundTripTracing && OracleCommand.OracleActivitySource.EnableOpenCloseTracing != ActivityTraceLevel.None)
                    {
                        OracleCommand.OracleActivitySource.SpanStop(ref activityOLTP, connection: this);
                    }
                }
                // Exit trace, paired with the entry trace at the top; it runs on both success and
                // failure.
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(
                        OracleTraceLevel.Private,
                        OracleTraceTag.Exit | OracleTraceTag.ConnObj,
                        OracleTraceClassName.OracleConnectionImpl,
                        OracleTraceFuncName.Connect,
                        TraceObj,
                        Trace.GetCPInfo(this, null, instanceName, "open", false, false));
                }
            } // of finally
        }
    }
}
