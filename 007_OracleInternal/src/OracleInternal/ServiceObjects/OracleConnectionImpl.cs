/*
 * Opens a physical database session for a pooled connection object. Settings are gathered from
 * either the pool manager (pooled) or the calling connection (non-pooled) and pushed onto a new
 * OracleCommunication before the network connect. Credentials are then resolved from the
 * connection string, embedded proxy syntax, a wallet or an access token. Protocol, data-type
 * negotiation and authentication run next, reusing a cached connection cookie when one exists.
 * After that the session is set up for use: statement cache sizing, reinitialising reused protocol
 * objects, and one-time event subscriptions shared through static tables. Tracing spans and
 * round-trip counters are kept around the whole sequence, and any failure marks the object as
 * failed before rethrowing.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Collections;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Network;
using OracleInternal.Common;
using OracleInternal.TTC;
using System.Runtime.CompilerServices;
using OracleInternal.ConnectionPool;
using OracleInternal.SqlAndPlsqlParser;
using OracleInternal.NotificationServices;
using Oracle.ManagedDataAccess.OpenTelemetry;

#pragma warning disable 618


namespace OracleInternal.ServiceObjects
{
  internal partial class OracleConnectionImpl : PoolResource<OraclePoolManager, OraclePool, OracleConnectionImpl>
  {
    /// <summary>
    /// Connects this pooled resource once. It throws InvalidOperationException if the object is
    /// already connected. Passing connRefForCriteria null means no calling connection supplies
    /// settings, so pool-manager values apply. instanceName is cleared when sharding keys are
    /// present. bOpenEndUserSession may be turned off when an embedded proxy user is detected.
    /// </summary>
    public override void Connect(ConnectionString cs, bool bOpenEndUserSession, OracleConnection connRefForCriteria, string instanceName = null, bool bAsync = false)
    {
      // Raw Stopwatch timestamp. It is taken only when the calling connection carries an open
      // span, and the finally block turns it into added round-trip time.
      long startTS = 0;
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry | OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.Connect, TraceObj,
          OracleInternal.Common.Trace.GetCPInfo(this, null, instanceName,"open",false,false,null,false));
      }

      object activity = null;
      // The calling connection decides whether tracing is on. Without one, the global
      // OpenTelemetry setting applies.
      bool otelEnabled = connRefForCriteria?.IsMeltalinOpenTelemetryEnabled() ?? OracleConfiguration.OpenTelemetryTracing;

      if (otelEnabled)
      {
        // A connect span is created only when round-trip tracing is on and open/close tracing is
        // not None. The same two checks guard SpanStop in the catch and finally blocks, so a span
        // is never stopped without having been started.
        if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing && OracleCommand.OracleActivitySource.EnableOpenCloseTracing != EnableOpenCloseTracing.None)
        {
          object openActivity = null;
          // m_delegate is accessed with a null check here, unlike most later uses that assume it
          // is set whenever connRefForCriteria is non-null.
          if (connRefForCriteria != null && connRefForCriteria.m_delegate != null)
          {
            openActivity = connRefForCriteria.m_delegate.m_activityForOpen;
          }

          // With an open span from the caller, the connect span is started under it. Otherwise the
          // current activity is reset first, so the connect span starts without whatever ambient
          // activity the thread carried.
          if (openActivity != null)
          {
            activity = OracleCommand.OracleActivitySource.SpanStart(s_Connect, this, null, cs, openActivity);
          }
          else
          {
            OracleCommand.OracleActivitySource.SetNullToCurrentActivity();
            activity = OracleCommand.OracleActivitySource.SpanStart(s_Connect, this, null, cs);
          }
        }

        // Round-trip timing only applies when the caller's open span exists. The same condition in
        // the finally block decides whether m_roundTripTime and m_roundTripCount are updated.
        if (connRefForCriteria != null)
        {
          if (connRefForCriteria.m_delegate?.m_activityForOpen != null)
          {
            startTS = Stopwatch.GetTimestamp();
          }
        }
      }

#region meltalin_vars
      // Working credential values. userid/passw/proxyUsername/proxyPassw are what authentication
      // uses first. The embedd* set keeps the other interpretation of an embedded proxy user id,
      // so a retry after error 1017 can fall back to it.
      OracleAccessToken newAccessToken = null;
      OracleOpaqueString embeddPw = null;
      OracleOpaqueString embeddProxPw = null;
      string embeddUNm = null;
      string embeddProxUNm = null;
      OracleOpaqueString passw = null;
      OracleOpaqueString proxyPassw = null;
      string userid = null;
      string proxyUsername = null;
      bool bDoNAHandShake = false;
      bool doExternalAuth = false;
      // Reset because privilege and preliminary-auth flags are ORed into m_logonMode further down;
      // a stale value from an earlier attempt would leak in otherwise.
      m_logonMode = 0;
#endregion

      try
      {
#region connRefForCriteria_delegate
        if (connRefForCriteria != null)
        {
          // The edition from the criteria is applied only when no PDB name was requested alongside
          // it.
          if ((!string.IsNullOrEmpty(connRefForCriteria.m_delegate.m_criteriaEdition)) &&
                string.IsNullOrEmpty(connRefForCriteria.m_delegate.m_criteriaPdbName))
          {
            this.m_editionName = connRefForCriteria.m_delegate.m_criteriaEdition;
          }
          // Calling connections with their own TNS admin location load that configuration. Without
          // a calling connection, the pool manager's m_tnsAdmin is used instead.
          if (!string.IsNullOrEmpty(connRefForCriteria.m_delegate.TnsAdminInternal))
          {
            HandleObBasedConfig(connRefForCriteria);
          }
          // A session transaction priority set on the calling connection is copied.
          // m_sendTxnPriorityInfoAlterSession marks that it must be sent to the server, and it is
          // passed to m_ttcAuth.ReInit below.
          if (connRefForCriteria.m_delegate.m_bSessionTxnPrioritySet)
          {
            m_sessionTxnPriority = connRefForCriteria.m_delegate.m_sessionTxnPriority;
            m_bSessionTxnPrioritySet = true;
            m_sendTxnPriorityInfoAlterSession = true;
          }
        }
        else
        {
          if (!string.IsNullOrEmpty(m_pm.m_tnsAdmin))
          {
            HandleObBasedConfig(m_pm.m_tnsAdmin);
          }
        }
#endregion

        // The per-connection configuration table is used when ObCfgHT is set; otherwise the global
        // configuration parameters are used.
        SqlNetOraConfig ocfg = new SqlNetOraConfig(ObCfgHT != null ? ObCfgHT : ConfigBaseClass.m_configParameters);

        bool isWalletOverriden;
        // Because && binds tighter than ||, ocfg.WalletOverride alone is enough to make
        // isWalletOverriden true. The other case requires SqlnetWalletOverride plus either a
        // wallet location or a SEPS credential in the certificates-and-credentials set.
        if (!cs.m_pooling && (connRefForCriteria!=null))
        {
          isWalletOverriden = connRefForCriteria.SqlnetWalletOverride && (connRefForCriteria.m_delegate.WalletLocationInternal != null || 
            (connRefForCriteria.m_delegate.m_certsAndCreds != null && connRefForCriteria.m_delegate.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS))) || ocfg.WalletOverride;

        }
        else if (cs.m_pooling && (m_pm != null))
        {
          // Pooled connections take the same decision from the pool manager's copies of these
          // settings. If the connection is neither non-pooled with a caller nor pooled with a pool
          // manager, only the configuration flag counts.
          isWalletOverriden = m_pm.m_SqlnetWalletOverride && (m_pm.m_walletLocation != null || (cs.m_certsAndCreds != null && cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS))) || ocfg.WalletOverride;

        }
        else
        {
          isWalletOverriden = ocfg.WalletOverride;
        }

        if (m_bConnected)
        {
          throw new InvalidOperationException(
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_OPEN));
        }

        // m_cs is assigned only after the already-connected check. A second Connect call therefore
        // leaves the current connection string in place.
        m_strAllowedLogonVersion = GetAllowedLogonVersionValue(connRefForCriteria, ocfg);
        m_cs = cs;

#region Get_Username_and_Password_from_cs
        // An OracleCredential flagged UseForCredentials takes priority over user id and proxy user
        // id in the connection string. A value of "/" is never copied into userid or
        // proxyUsername, so those stay null in that case.
        if (m_cs.m_orclCredential != null && m_cs.m_orclCredential.UseForCredentials)
        {
          if (m_cs.m_orclCredential.m_userId != "/")
          {
            userid  = m_cs.m_orclCredential.m_userId;
            string embeddedUserId;
            string embeddedProxyUserId;
            string input = userid;
            // The user id may hold an embedded proxy user. The split applies only when it parses
            // and the connection string has not explicitly ruled out a proxy connection, i.e.
            // m_bIsProxyConnection is unset or true.
            if (ConnectionString.TryGetEmbeddedProxyUserId(input, out embeddedProxyUserId, out embeddedUserId) &&
              (!m_cs.m_bIsProxyConnection.HasValue || m_cs.m_bIsProxyConnection.Value))
              if (embeddedUserId != null && embeddedProxyUserId != null)
              {
                m_cs.m_embeddedUserId = embeddedUserId;
                m_cs.m_embeddedProxyUserId = embeddedProxyUserId;
                m_cs.m_bEmbeddedUserIdSet = m_cs.m_bEmbeddedProxyUserIdSet = true;
                // The unsplit user id is kept in embeddUNm for the 1017 retry. Authentication
                // first uses the split pair with no separate end-user session, and a proxy part of
                // "/" leaves proxyUsername null.
                embeddUNm = input;
                userid  = embeddedUserId;
                bOpenEndUserSession = false;
                if (embeddedProxyUserId != "/")
                  proxyUsername = embeddedProxyUserId;
              }
          }
          // Once an embedded proxy user was found, the credential's own proxy user id goes only to
          // the retry set. Otherwise it becomes the proxy user directly.
          if (m_cs.m_orclCredential.m_proxyUserId != "/" && m_cs.m_bEmbeddedProxyUserIdSet)
          {
            embeddProxUNm = m_cs.m_orclCredential.m_proxyUserId;
          }
          else if (m_cs.m_orclCredential.m_proxyUserId != "/")
          {
            proxyUsername = m_cs.m_orclCredential.m_proxyUserId;
          }
        }
        else
        {
          // Without a usable credential, the connection string itself may already carry a split
          // embedded proxy user. Then the split pair is used and the original user and proxy ids
          // are kept for the retry.
          if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet)
          {
            userid  = m_cs.m_embeddedUserId;
            bOpenEndUserSession = false;
            if (m_cs.m_embeddedProxyUserId != "/")
              proxyUsername = m_cs.m_embeddedProxyUserId;
            if (m_cs.m_userId != "/")
              embeddUNm = m_cs.m_userId;
            if (m_cs.m_proxyUserId != "/")
              embeddProxUNm = m_cs.m_proxyUserId;
          }
          else
          {
            if (m_cs.m_userId != "/")
              userid  = m_cs.m_userId;
            if (m_cs.m_proxyUserId != "/")
              proxyUsername = m_cs.m_proxyUserId;
          }
        }
#endregion

        // Defaults to doing the network authentication handshake until the pool manager has
        // recorded a decision.
        bDoNAHandShake = m_pm.m_bDoNAHandShake.HasValue ? m_pm.m_bDoNAHandShake.Value : true;

        // Each connection gets its own buffer pool wrapper around the pool manager's shared
        // m_oraBufPool. It is initialised against this communication object only later, at
        // OraBufPool.Init, after the network connect.
        m_oracleCommunication = new OracleCommunication(new ConOraBufPool(m_pm.m_oraBufPool,
          OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.Connect, TraceObj));

        m_oracleCommunication.OracleConImpl = this;
        m_oracleCommunication.UniqueConnectionId = UniqueConnectionId;

        // Network, TLS, encryption, retry and wallet settings come from the calling connection for
        // non-pooled opens and from the pool manager for pooled ones. If neither source exists,
        // only the connection id prefix is cleared. TLSVersion wins over SSLVersion when both are
        // set.
        if (!cs.m_pooling && (connRefForCriteria!=null))
        {
          m_oracleCommunication.OraConConIdPrefix = connRefForCriteria.m_connectionIdPrefix;
          m_oracleCommunication.AutoProxy = connRefForCriteria.AutoProxy;
          m_oracleCommunication.HTTPSProxy = connRefForCriteria.HttpsProxy;
          m_oracleCommunication.HTTPSProxyPort = connRefForCriteria.HttpsProxyPort;
          m_oracleCommunication.SSLVersion = (connRefForCriteria.TLSVersion != null) ? connRefForCriteria.TLSVersion : connRefForCriteria.SSLVersion;
          if(!String.IsNullOrEmpty(connRefForCriteria.TLSExcludeVersion))
          {
            m_oracleCommunication.TLSExcludeVersion = connRefForCriteria.TLSExcludeVersion;
          }
          m_oracleCommunication.SSLServerCertDN = connRefForCriteria.SSLServerCertDN;
          m_oracleCommunication.SSLServerDNMatch = connRefForCriteria.SSLServerDNMatch;
          if(connRefForCriteria.UseSNI != null)
                  m_oracleCommunication.UseSNI = connRefForCriteria.UseSNI;
          // The calling connection exposes the encryption and checksum levels as non-string
          // values, so they are converted with ToString, keeping null as null. The pool manager
          // branch already holds strings.
          m_oracleCommunication.SqlNetEncryptionClient = connRefForCriteria.SqlNetEncryptionClient == null ? null : connRefForCriteria.SqlNetEncryptionClient.ToString();
          m_oracleCommunication.SqlNetEncryptionTypesClient = connRefForCriteria.SqlNetEncryptionTypesClient;
          m_oracleCommunication.SqlNetCryptoChecksumClient = connRefForCriteria.SqlNetCryptoChecksumClient == null ? null : connRefForCriteria.SqlNetCryptoChecksumClient.ToString();
          m_oracleCommunication.SqlNetCryptoChecksumTypesClient = connRefForCriteria.SqlNetCryptoChecksumTypesClient;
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
          m_oracleCommunication.m_CertsCreds = connRefForCriteria.m_delegate.m_certsAndCreds;
        }
        else if (cs.m_pooling && m_pm != null)
        {
          m_oracleCommunication.OraConConIdPrefix = m_pm.m_connectionIdPrefix;
          m_oracleCommunication.AutoProxy = m_pm.m_AutoProxy;
          m_oracleCommunication.HTTPSProxy = m_pm.m_HttpsProxy;
          m_oracleCommunication.HTTPSProxyPort = m_pm.m_HttpsProxyPort;
          m_oracleCommunication.SSLVersion = (m_pm.m_TLSVersion != null) ? m_pm.m_TLSVersion : m_pm.m_SSLVersion;
          if(!String.IsNullOrEmpty(m_pm.m_TLSExcludeVersion))
          {
            m_oracleCommunication.TLSExcludeVersion = m_pm.m_TLSExcludeVersion;
          }
          m_oracleCommunication.SSLServerCertDN = m_pm.m_SSLServerCertDN;
          m_oracleCommunication.SSLServerDNMatch = m_pm.m_SSLServerDNMatch;
          if(m_pm.m_UseSNI != null)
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
          // Pooled connections normally use the pool's certificates and credentials. The calling
          // connection's set replaces them only if it was modified and differs from the pool's.
          if (connRefForCriteria != null && connRefForCriteria.m_delegate.m_certsAndCreds != null &&
            (connRefForCriteria.m_delegate.m_certsAndCreds.m_bCredentialModified || connRefForCriteria.m_delegate.m_certsAndCreds.m_bCertificateModified) &&
            !CertsAndCreds.Equals(connRefForCriteria.m_delegate.m_certsAndCreds, m_pm.m_cs.m_certsAndCreds))
          {
            m_oracleCommunication.m_CertsCreds = connRefForCriteria.m_delegate.m_certsAndCreds;
          }
          else
          {
            m_oracleCommunication.m_CertsCreds = m_pm.m_cs.m_certsAndCreds;
          }
        }
        else
        {
          m_oracleCommunication.OraConConIdPrefix = null;
        }

        // If certificate collections are already cached on the certificate objects, they are
        // handed to the communication layer. The flags then stop the post-connect step from
        // caching new collections over them.
        bool partOfCollectionExistsForTCPS = false;
        if (m_oracleCommunication.TCPSCerts != null &&
          m_oracleCommunication.TCPSCerts.x509Collection != null)
          {
            m_oracleCommunication.CachedCollection_TCPS = m_oracleCommunication.TCPSCerts.x509Collection;
            partOfCollectionExistsForTCPS = true;
          }

        bool partOfCollectionExistsForWSS = false;
        if (m_oracleCommunication.WSSCerts != null &&
          m_oracleCommunication.WSSCerts.x509Collection != null)
          {
            m_oracleCommunication.CachedCollection_WSS = m_oracleCommunication.WSSCerts.x509Collection;
            partOfCollectionExistsForWSS = true;
          }

        m_oracleCommunication.TraceObj = TraceObj;

        // Client-initiated connections are marked as EMON connections. Later they skip the inband
        // notifier, the full-descriptor connect and all post-connect session setup.
        if (m_bClientInitiatedConnection)
        {
          m_oracleCommunication.ServerIs = "EMON";
        }

        // Wallet password modified
        if(connRefForCriteria != null && m_pm != null && connRefForCriteria.m_delegate.m_bWallet_PasswModified)
        {
          m_pm.m_walletPassword = connRefForCriteria.m_delegate.WalletPasswordInternal;
          m_pm.m_bSEPSCredentialsFetched = false;
          m_pm.m_bResolveTnsAlias = true;
        }
        // Opaque wallet password
        else if(cs != null && m_pm != null && (cs.m_opaqueWalletPassw != null) && (m_pm.m_walletPassword != null) && (!OracleOpaqueString.Equals(cs.m_opaqueWalletPassw, m_pm.m_walletPassword)))
        {
          m_pm.m_walletPassword = cs.m_opaqueWalletPassw;
          m_pm.m_bSEPSCredentialsFetched = false;
          m_pm.m_bResolveTnsAlias = true;
        }

        // If TNS_ADMIN was set, pass its configuration on
        if (ObTnsHT != null)
        {
          m_oracleCommunication.ObTnsHT = ObTnsHT;
          m_oracleCommunication.ObTnsPt = m_TNS_ADMIN;
        }

        m_oracleCommunication.ObCfgHT = ObCfgHT;
        m_oracleCommunication.ObLdpHT = ObLdpHT;
        
        // Pass wallet location explicitly as it is required for retry case
        if (!cs.m_pooling && (connRefForCriteria!= null))
        {
          m_oracleCommunication.ObCfgWL = connRefForCriteria.m_delegate.WalletLocationInternal;
          m_oracleCommunication.WalletPassword = connRefForCriteria.m_delegate.WalletPasswordInternal;
        }
        else if (cs.m_pooling && m_pm != null)
        {
          m_oracleCommunication.ObCfgWL = m_pm.m_walletLocation;
          m_oracleCommunication.WalletPassword = m_pm.m_walletPassword;
        }

        // A nonzero SDU overrides the default: from the pool manager when pooled, from the calling
        // connection otherwise. Zero leaves DynamicSDU untouched.
        if (cs.m_pooling && m_pm != null  && m_pm.m_SDU != 0)
        {
          m_oracleCommunication.DynamicSDU = m_pm.m_SDU;
        }
        else if (!cs.m_pooling && connRefForCriteria != null && connRefForCriteria.m_SDU != 0)
        {
          m_oracleCommunication.DynamicSDU = connRefForCriteria.m_SDU;
        }

        // Keep-alive is enabled from the calling connection (non-pooled) or the pool manager
        // (pooled). Client-initiated connections get fixed values when neither applies.
        if (!cs.m_pooling && (connRefForCriteria!=null) && connRefForCriteria.KeepAlive)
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
          // Need a default
          m_oracleCommunication.KeepAlive = true;
          m_oracleCommunication.KeepAliveTime = 60;
          m_oracleCommunication.KeepAliveInterval = 6;
        }

        // Names directory path, certificate selection UI, certificate thumbprint and
        // authentication services each follow the same rule. Non-pooled opens read the calling
        // connection, pooled opens read the pool manager, and a null or false source leaves the
        // communication default.
        if (!cs.m_pooling)
        {
          if (connRefForCriteria != null && connRefForCriteria.NamesDirectoryPath != null)
          {
            m_oracleCommunication.NamesDirectoryPath = connRefForCriteria.NamesDirectoryPath;
          }
        }
        else if (m_pm != null && m_pm.m_NamesDirectoryPath != null)
        {
          m_oracleCommunication.NamesDirectoryPath = m_pm.m_NamesDirectoryPath;
        }

        if (!cs.m_pooling)
        {
          if (connRefForCriteria!= null && connRefForCriteria.AllowCertificateSelectionUI)
          {
            m_oracleCommunication.AllowCertificateSelectionUI = true;
          }
        }
        else if (m_pm != null && m_pm.m_AllowCertSelectionUI)
        {
          m_oracleCommunication.AllowCertificateSelectionUI = true;
        }

        if (!cs.m_pooling)
        {
          if (connRefForCriteria != null && connRefForCriteria.SSLCertificateThumbprint != null)
          {
            m_oracleCommunication.SSLCertificateThumbprint = connRefForCriteria.SSLCertificateThumbprint;
          }
        }
        else if (m_pm != null && m_pm.m_SSLCertificateThumbprint != null)
        {
          m_oracleCommunication.SSLCertificateThumbprint = m_pm.m_SSLCertificateThumbprint;
        }

        if (!cs.m_pooling)
        {
          if (connRefForCriteria != null && connRefForCriteria.SqlNetAuthenticationServices != null)
          {
            m_oracleCommunication.SqlNetAuthenticationServices = connRefForCriteria.SqlNetAuthenticationServices;
          }
        }
        else if (m_pm != null && m_pm.m_SqlNetAuthenticationServices != null)
        {
          m_oracleCommunication.SqlNetAuthenticationServices = m_pm.m_SqlNetAuthenticationServices;
        }

        // When no handshake was requested, the pool's recorded native-encryption state decides. If
        // that state is not yet known, the handshake is done anyway.
        if (!bDoNAHandShake)
        {
          if (m_pm.m_bNAEInUse.HasValue)
          {
            bDoNAHandShake = m_pm.m_bNAEInUse.Value;
          }
          else
          {
            bDoNAHandShake = true;
          }
        }

        // Alias resolution runs when the pool manager asks for it, or for non-pooled opens with
        // their own configuration tables. The finally clears the request flag even when resolution
        // throws, so it is not repeated automatically on the next connect.
        if (m_pm.m_bResolveTnsAlias ||
          (!cs.m_pooling && (ObCfgHT != null || ObLdpHT != null || ObTnsHT != null)))
        {
          try
          {
            m_pm.ResolveTnsAlias(m_pm.m_cs, m_oracleCommunication);
          }
          finally
          {
            m_pm.m_bResolveTnsAlias = false;
          }
        }

#region CheckWhitelistingViolations
        /**
         * Allowed connection properties validation 
         */
        if (IsParameterWhitelistingRequired() &&
            (!string.IsNullOrEmpty(m_pm.m_fullDescriptor)
              || !string.IsNullOrEmpty(m_pm.m_cs.m_dataSource)))
        {
            // Allowed-property checks run once per pool. The flag is rechecked under
            // m_syncObjForWhitelisting so concurrent pooled opens cannot both validate. Non-pooled
            // opens always validate.
            if (!(m_pm.m_allowedPropertiesValidationDone && cs.m_pooling))
            {
              // A pending allowed-properties JSON file is parsed before validation. Any parse
              // error propagates and aborts the connect.
              if (OracleConfiguration.AllowedPropJsonFileReadPending)
              {
                try
                {
                  OracleConfiguration.ParseAllowedPropertiesJsonFile(null);
                }
                catch (System.Exception)
                {
                  throw;
                }
              }

              if (cs.m_pooling)
              {
                // LOCK
                object lockObj = m_pm.m_syncObjForWhitelisting;
                bool lockTaken = false;
                try
                {
                  Monitor.Enter(lockObj, ref lockTaken);

                  if (m_pm.m_allowedPropertiesValidationDone == false)
                  {
                    CheckWhitelistingViolations();
                    m_pm.m_allowedPropertiesValidationDone = true;
                  }
                }
                finally
                {
                  if (lockTaken)
                    Monitor.Exit(lockObj);
                }
                // UNLOCK

              }
              else
              {
                CheckWhitelistingViolations();
              }
            }
        }
        else
        {
          // When validation is not required, pooled opens still mark it done under the same lock.
          // A later open on this pool then skips it even if validation becomes required.
          if (cs.m_pooling)
          {
            if(!m_pm.m_allowedPropertiesValidationDone)
            {
              // LOCK
              object lockObj = m_pm.m_syncObjForWhitelisting;
              bool lockTaken = false;
              try
              {
                Monitor.Enter(lockObj, ref lockTaken);

                if (m_pm.m_allowedPropertiesValidationDone == false)
                {
                  m_pm.m_allowedPropertiesValidationDone = true;
                }
              }
              finally
              {
                if (lockTaken)
                  Monitor.Exit(lockObj);
              }
              // UNLOCK
            }
          }
        }
#endregion

        // Only ordinary connections register the inband notification callback; client-initiated
        // ones do not receive it.
        if (!m_bClientInitiatedConnection)
        {
          m_oracleCommunication.InbandNotifier =
            new OracleCommunication.InbandNotification(InbandNotificationProcessing);
        }

        // Make sure no connect time LB ONS is going to occur by making 
        // instanceName null if we have sharding keys
        if (connRefForCriteria!= null)
        {
          m_oracleCommunication.ShardingKeyB64 = connRefForCriteria.ShardingKeyB64;
          m_oracleCommunication.SuperShardingKeyB64 = connRefForCriteria.SuperShardingKeyB64;
          if (m_oracleCommunication.ShardingKeyB64 != null || m_oracleCommunication.SuperShardingKeyB64 != null)
            instanceName = null;
        }

        // A resolved full descriptor is preferred, passed with the pool's connect options.
        // Client-initiated connections, or pools without a descriptor, connect using the data
        // source text from the connection string.
        if (!m_bClientInitiatedConnection && m_pm.m_fullDescriptor != null && m_pm.m_fullDescriptor != string.Empty)
        {
          // connect with full descriptor

          m_oracleCommunication.Connect(m_pm.m_fullDescriptor, bDoNAHandShake, instanceName, m_pm.m_connOpt ,bAsync);
        }
        else
        {
          // connect with data source

          m_oracleCommunication.Connect(cs.m_dataSource, bDoNAHandShake, instanceName, null, bAsync);
        }

        // The first connection of a pool records whether native encryption ended up in use. Later
        // connections read m_bNAEInUse to decide whether a handshake is needed.
        if (m_pm.m_bNAEInUse == null)
        {
          m_pm.m_bNAEInUse = m_oracleCommunication.IsNAEInUse();
        }

        // The SEPS wallet location and password come from the connect descriptor when it names
        // one. Otherwise both are null until a configured wallet is substituted below.
        ConnectionOption con_option = m_oracleCommunication.ConnectionOption;
        string walletLocation;
        OracleOpaqueString walletPassw;
        if (!String.IsNullOrEmpty(con_option.SEPS_WALLET_LOCATION))
        {
          walletLocation = con_option.SEPS_WALLET_LOCATION;
          walletPassw = con_option.SEPS_WALLET_PASSWORD;
        }
        else
        {
          walletLocation = null;
          walletPassw = null;
        }
        if (m_pm.m_cs.m_pooling)
        {
          // Pooled opens switch to the pool's wallet when the descriptor named none and wallet
          // override is on, or whenever the pool holds a SEPS credential.
          if (((walletLocation == null) && m_pm.m_SqlnetWalletOverride) || (m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)))
          {
            walletLocation = m_pm.m_walletLocation;
            walletPassw = m_pm.m_walletPassword;
          }

          bool isWalletFromConString = false;
          // SEPS credentials are fetched once per pool, or again when the calling connection's
          // credentials changed. The call can fill passw and proxyPassw directly, and it reports
          // whether the wallet came from the connection string.
          if (!m_pm.m_bSEPSCredentialsFetched || ((connRefForCriteria != null && connRefForCriteria.m_delegate.m_certsAndCreds != null && connRefForCriteria.m_delegate.m_certsAndCreds.m_bCredentialModified)))
          {
            m_pm.InitializeSEPSCredentials(ocfg, walletLocation, walletPassw, connRefForCriteria != null ? connRefForCriteria.m_delegate.m_certsAndCreds : m_pm.m_cs.m_certsAndCreds,
            isWalletOverriden || !string.IsNullOrEmpty(con_option.SEPS_WALLET_LOCATION) || (m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)), connRefForCriteria,
            ref passw, ref proxyPassw, out isWalletFromConString);
          }

          // For pooled opens the pool manager's stored handshake, external-auth and logon-mode
          // values replace what was computed locally. m_bDoNAHandShake is assumed to have a value
          // by now.
          bDoNAHandShake = m_pm.m_bDoNAHandShake.Value;
          doExternalAuth = m_pm.m_bDoExternalAuth;
          m_logonMode = m_pm.m_logonMode;

          // With SEPS in use, a connection string carrying a complete embedded proxy user (ids
          // plus proxy password) authenticates with that triple. SEPS lookup then fills only the
          // retry set.
          if (m_pm.m_bUsingSEPSCredentials)
          {
            if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet && m_cs.m_bEmbeddedOpaqueProxyPasswSet)
            {
              userid  = m_cs.m_embeddedUserId;
              proxyUsername = m_cs.m_embeddedProxyUserId;
              proxyPassw = m_cs.m_embeddedOpaqueProxyPassw;
              bOpenEndUserSession = false;
              GetUserIdPasswForSEPS(ref embeddUNm, ref embeddProxUNm, ref embeddPw, ref embeddProxPw, isWalletFromConString);
            }
            else
            {
              GetUserIdPasswForSEPS(ref userid, ref proxyUsername, ref passw, ref proxyPassw, isWalletFromConString);
            }
          }
          else if (cs.m_orclCredential != null && cs.m_orclCredential.UseForCredentials)
          {
            if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet)
            {
              proxyPassw = cs.m_orclCredential.m_opaquePassw;
              embeddPw = cs.m_orclCredential.m_opaquePassw;
              embeddProxPw = cs.m_orclCredential.m_opaqueProxyPassw;
            }
            else
            {
              passw = cs.m_orclCredential.m_opaquePassw;
              proxyPassw = cs.m_orclCredential.m_opaqueProxyPassw;
            }
          }
          else
          {
            if (m_cs.m_bEmbeddedOpaqueProxyPasswSet)
            {
              proxyPassw = m_cs.m_embeddedOpaqueProxyPassw;
              embeddPw = cs.m_opaquePassw;
              embeddProxPw = cs.m_opaqueProxyPassw;
            }
            else
            {
              passw = cs.m_opaquePassw;
              proxyPassw = cs.m_opaqueProxyPassw;
            }
          }
        }
        else
        {
          // Non-pooled opens build m_logonMode from the requested administrative privilege, one
          // flag bit per privilege. Only SYSDBA and SYSOPER also force the handshake, and
          // tmp_known_pwd later tests exactly those two bits.
          if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSDBA)
          {
            m_logonMode |= TTIEOCFPR;
            bDoNAHandShake = true;
          }
          else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSOPER)
          {
            m_logonMode |= TTIEOCFSW;
            bDoNAHandShake = true;
          }
          else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSASM)
          {
            m_logonMode |= 4194304L;
          }
          else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSBACKUP)
          {
            m_logonMode |= 16777216L;
          }
          else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSDG)
          {
            m_logonMode |= 33554432L;
          }
          else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSKM)
          {
            m_logonMode |= 67108864L;
          }
          else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSRAC)
          {
            m_logonMode |= 134217728L;
          }
          // A preliminary authentication session adds its own bit on top of any privilege bit.
          if (m_cs.m_bPrelimAuthSession)
          {
            m_logonMode |= TTIEOCFMF;
          }
          // WALLET DIR
          bool credentialsSet = false;
          if (!doExternalAuth){
            // A "/" user or proxy user means the user name is not given directly. Without any
            // wallet or SEPS credential this becomes external authentication with the handshake
            // on. Otherwise the credentials are looked up in the wallet for the data source.
            if ((m_cs.m_orclCredential != null && m_cs.m_orclCredential.m_userId == "/") || (m_cs.m_orclCredential != null && m_cs.m_orclCredential.m_proxyUserId == "/") ||
              (m_cs.m_userId == "/" || m_cs.m_proxyUserId == "/" || m_cs.m_embeddedProxyUserId == "/"))
              {
                if (!isWalletOverriden && (string.IsNullOrEmpty(m_oracleCommunication.ConnectionOption.SEPS_WALLET_LOCATION)) &&
                  !(m_pm.m_cs.m_certsAndCreds != null && m_pm.m_cs.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.SEPS)))
                {
                    doExternalAuth = bDoNAHandShake = true;
                    if (cs.m_orclCredential != null)
                    {
                      passw = cs.m_orclCredential.m_opaquePassw;
                      proxyPassw = cs.m_orclCredential.m_opaqueProxyPassw;
                    }
                    else
                    {
                      passw = cs.m_opaquePassw;
                      proxyPassw = cs.m_opaqueProxyPassw;
                    }
                }
                else
                {
                  doExternalAuth = false;
                  string sepsCred = null;
                  OracleOpaqueString sepsOpaqueCred = null;
                  string sepsWalletLoc = null;
                  string sepsWalletPw = null;
                  // When the descriptor named no wallet, the calling connection's wallet is used,
                  // provided its wallet override is enabled.
                  if((walletLocation == null) && (connRefForCriteria != null) && (connRefForCriteria.SqlnetWalletOverride))
                  {
                    walletLocation = connRefForCriteria.m_delegate.WalletLocationInternal;
                    walletPassw = connRefForCriteria.m_delegate.WalletPasswordInternal;
                  }
                  OraclePoolManager.FetchSEPSCredentails(ocfg, m_cs.m_dataSource, out sepsCred, out sepsOpaqueCred,
                              out sepsWalletLoc, out sepsWalletPw, walletLocation, walletPassw, connRefForCriteria != null ? connRefForCriteria.m_delegate.m_certsAndCreds : m_pm.m_cs.m_certsAndCreds);
                  string sepsProxyUid, sepsUid;
                  // A wallet credential in embedded proxy form sets all three embedded flags and
                  // turns off the separate end-user session. Proxy user or proxy password
                  // attributes in the connection string alongside it make the string invalid and
                  // throw ArgumentException.
                  if (!string.IsNullOrEmpty(sepsCred) && ConnectionString.TryGetEmbeddedProxyUserId(sepsCred, out sepsProxyUid, out sepsUid))
                  {
                    proxyUsername = sepsProxyUid;
                    userid  = sepsUid;
                    proxyPassw = sepsOpaqueCred;
                    m_cs.m_bEmbeddedUserIdSet = m_cs.m_bEmbeddedProxyUserIdSet = m_cs.m_bEmbeddedOpaqueProxyPasswSet = true;
                    bOpenEndUserSession = false;
                    GetSEPSCredentialForPoolFalse(sepsCred, sepsOpaqueCred, ref embeddUNm, ref embeddProxUNm, ref embeddPw, ref embeddProxPw);

                    if (m_cs.m_bProxyPasswSet || m_cs.m_bProxyUserIdSet)
                    {
                      if (ProviderConfig.m_bTraceLevelPrivate)
                      {
                        OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj,
                        OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.Connect,
                        new String[] {
                          "Configuration of Proxy Passw or Proxy User Id attribute is not allowed in the case of embedded proxy user id configuration."});
                      }
                      throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED));
                    }
                  }
                  else
                  {
                    GetSEPSCredentialForPoolFalse(sepsCred, sepsOpaqueCred, ref userid, ref proxyUsername, ref passw, ref proxyPassw);
                  }
                }
                credentialsSet = true;
            }
          }
          // No "/" handling took place, so passwords come straight from the credential object or
          // connection string. The same embedded-proxy mapping is used as in the pooled branch.
          if (!credentialsSet)
          {
            if (m_cs.m_orclCredential != null)
            {
              if (m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet)
              {
                proxyPassw = cs.m_orclCredential.m_opaquePassw;
                embeddPw = cs.m_orclCredential.m_opaquePassw;
                embeddProxPw = cs.m_orclCredential.m_opaqueProxyPassw;
              }
              else
              {
                passw = cs.m_orclCredential.m_opaquePassw;
                proxyPassw = cs.m_orclCredential.m_opaqueProxyPassw;
              }
            }
            else
            {
              if (m_cs.m_bEmbeddedOpaqueProxyPasswSet)
              {
                proxyPassw = m_cs.m_embeddedOpaqueProxyPassw;
                embeddPw = cs.m_opaquePassw;
                embeddProxPw = cs.m_opaqueProxyPassw;
              }
              else
              {
                passw = cs.m_opaquePassw;
                proxyPassw = cs.m_opaqueProxyPassw;
              }
            }
          }
          // The handshake decision is stored on the pool manager, so the next open starts from it
          // at the top of this method.
          m_pm.m_bDoNAHandShake = bDoNAHandShake;
        }
        // Token based authentication is used when no user id and password are given, or when it is configured.
        if (((cs != null) && (("/" == cs.m_userId) || ("/" == cs.m_proxyUserId))) ||
          ((connRefForCriteria != null) && ((connRefForCriteria.GetPasswAuthenticationInternal(m_oracleCommunication.ConnectionOption) != 
            OracleTokenAuth.Disabled) || (connRefForCriteria.GetTokenAuthenticationInternal(m_oracleCommunication.ConnectionOption) != OracleTokenAuth.Disabled))) ||
          ((connRefForCriteria == null) && (m_pm.m_accessToken != null)))
        {
          // A token already on the calling connection is used first, then one from its URL. Only
          // when neither exists is a token obtained here.
          if ((connRefForCriteria != null) && (connRefForCriteria.m_delegate.m_newAccessToken != null))
            newAccessToken = connRefForCriteria.m_delegate.m_newAccessToken;
          else if ((connRefForCriteria != null) && (connRefForCriteria.m_delegate.m_accessTokenFromUrl != null))
            newAccessToken = connRefForCriteria.m_delegate.m_accessTokenFromUrl;
          else
          {
            string sepsCred = null;
            OracleOpaqueString sepsOpaqueCred = null;
            // Interactive and device-code flows send the current user id as the lookup value and
            // clear userid. They also write "/" into the credential or connection string user id;
            // m_cs and cs are the same object after the earlier assignment.
            if ((connRefForCriteria != null) && (connRefForCriteria.GetTokenAuthenticationInternal(m_oracleCommunication.ConnectionOption) == OracleTokenAuth.OciInteractive ||
                connRefForCriteria.GetTokenAuthenticationInternal(m_oracleCommunication.ConnectionOption) == OracleTokenAuth.AzureInteractive ||
                connRefForCriteria.GetTokenAuthenticationInternal(m_oracleCommunication.ConnectionOption) == OracleTokenAuth.AzureDeviceCode))
            {
              sepsCred = userid;
              userid = null;
              if (cs.m_orclCredential != null && cs.m_orclCredential.UseForCredentials)
              {
                if (m_cs.m_orclCredential.m_userId != "/")
                {
                  m_cs.m_orclCredential.m_userId = "/";
                }
              }
              else
              {
                if (m_cs.m_userId != "/")
                {
                  cs.m_userId = "/";
                }
              }
            }
            else if (!String.IsNullOrWhiteSpace(proxyUsername))
            {
              sepsCred = proxyUsername;
              sepsOpaqueCred = proxyPassw;
            }
            else
            {
              sepsCred = userid;
              sepsOpaqueCred = passw;
            }
            newAccessToken = GetAccessTokenForAuthentication(connRefForCriteria, cs, sepsCred, sepsOpaqueCred, ocfg, isWalletOverriden);
          }
          // Any token connection must use the TCPS protocol (compared case-insensitively) and have
          // server DN matching on. Either missing raises an OracleException before authentication
          // is attempted.
          if (newAccessToken != null)
          {
            if (m_oracleCommunication.ConnectionOption != null && ((String.Compare(m_oracleCommunication.ConnectionOption.Protocol, "TCPS", true) != 0)))
            {
              throw new OracleException(ResourceStringConstants.CON_IAM_TLS_NOT_ENABLED, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.CON_IAM_TLS_NOT_ENABLED));
            }

            if (m_oracleCommunication.ConnectionOption != null && !m_oracleCommunication.ConnectionOption.DNMatchingIsOn)
            {
              throw new OracleException(ResourceStringConstants.CON_IAM_SERVER_DN_MATCH_NOT_ENABLED, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.CON_IAM_SERVER_DN_MATCH_NOT_ENABLED));
            }
          }
        }

        // The pool records once whether read-only chunks are allowed, taken from the first
        // connection's communication layer.
        if (m_pm.m_bReadOnlyChunkOK == null)
        {
          m_pm.m_bReadOnlyChunkOK = m_oracleCommunication.READONLY_CHUNK_OK;
        }

        // These checks apply unless a wallet override is in place without external auth. Missing
        // user ids in both the connection string and the credential object raise error 1017. A
        // user or proxy user without its matching password raises error 1005, unless a "/" proxy
        // user is involved.
        if (doExternalAuth || !isWalletOverriden)
        {
          if ((!cs.m_bUserIdSet && !cs.m_bProxyUserIdSet) ||
            (cs.m_bProxyPasswSet && !cs.m_bProxyUserIdSet) ||
            (cs.m_bPasswSet && !cs.m_bUserIdSet && cs.m_bProxyUserIdSet && cs.m_bProxyPasswSet) ||
            (cs.m_proxyUserId == "/" && !cs.m_bUserIdSet && cs.m_bPasswSet))
          {
            if (cs.m_orclCredential != null)
            {
              if ((!cs.m_orclCredential.m_bUserIdSet && !cs.m_orclCredential.m_bProxyUserIdSet) ||
                (cs.m_orclCredential.m_bProxyPasswSet && !cs.m_orclCredential.m_bProxyUserIdSet) ||
                (cs.m_orclCredential.m_bPasswSet && !cs.m_orclCredential.m_bUserIdSet && cs.m_orclCredential.m_bProxyUserIdSet && cs.m_orclCredential.m_bProxyPasswSet) ||
                (cs.m_orclCredential.m_proxyUserId == "/" && !cs.m_orclCredential.m_bUserIdSet && cs.m_orclCredential.m_bPasswSet))
              {
                throw new OracleException(1017, String.Empty, String.Empty,
                  OracleStringResourceManager.GetErrorMesgWithErrCode(1017));
              }
            }
          }

          if (cs.m_orclCredential != null && cs.m_orclCredential.UseForCredentials)
          {
            if ((cs.m_orclCredential.m_userId != "/" || cs.m_orclCredential.m_bProxyUserIdSet || cs.m_orclCredential.m_bProxyPasswSet) &&
              ((!cs.m_orclCredential.m_bProxyUserIdSet && !cs.m_orclCredential.m_bPasswSet) ||
              (cs.m_orclCredential.m_bProxyUserIdSet && !cs.m_orclCredential.m_bProxyPasswSet)) &&
              (cs.m_orclCredential.m_proxyUserId != "/" && cs.m_embeddedProxyUserId != "/"))
            {
              throw new OracleException(1005, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(1005));
            }
          }
          else if ((cs.m_userId != "/" || cs.m_bProxyUserIdSet || cs.m_bProxyPasswSet) &&
            ((!cs.m_bProxyUserIdSet && !cs.m_bPasswSet) ||
            (cs.m_bProxyUserIdSet && !cs.m_bProxyPasswSet)) &&
            (cs.m_proxyUserId != "/" && cs.m_embeddedProxyUserId != "/"))
          {
            throw new OracleException(1005, String.Empty, String.Empty,
              OracleStringResourceManager.GetErrorMesgWithErrCode(1005));
          }
        }
        else if (m_cs.m_orclCredential != null && m_cs.m_orclCredential.UseForCredentials)
        {
          if ("/" == m_cs.m_orclCredential.m_userId)
          {
            if (cs.m_orclCredential.m_bProxyPasswSet && cs.m_orclCredential.m_bProxyUserIdSet)
            {
              throw new OracleException(28179, String.Empty, String.Empty,
                "ORA-28179: client user name not provided by proxy");
            }
            else if (cs.m_orclCredential.m_bProxyUserIdSet)
            {
              throw new OracleException(1005, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(1005));
            }
            else if (cs.m_orclCredential.m_bProxyPasswSet)
            {
              throw new OracleException(1017, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(1017));
            }
          }
        }
        else
        {
          if ("/" == m_cs.m_userId)
          {
            if (cs.m_bProxyPasswSet && cs.m_bProxyUserIdSet)
            {
              throw new OracleException(28179, String.Empty, String.Empty,
                "ORA-28179: client user name not provided by proxy");
            }
            else if (cs.m_bProxyUserIdSet)
            {
              throw new OracleException(1005, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(1005));
            }
            else if (cs.m_bProxyPasswSet)
            {
              throw new OracleException(1017, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(1017));
            }
          }
        }

        // The buffer pool is bound to the communication object only after the network connect. The
        // marshalling engine and session-get object built next depend on that communication
        // object.
        m_oracleCommunication.OraBufPool.Init(m_oracleCommunication,
          OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.Connect);

        m_marshallingEngine = new MarshallingEngine(m_oracleCommunication, this);

        m_ttcSessionGet = new TTCSessionGet(m_marshallingEngine);

        // The server type reported by the connect decides DRCP. The pool's connection string is
        // marked to match, and the calling connection's connection class and purity are adopted;
        // purity "1" is set only when the criteria flag equals 1.
        if (string.Compare(m_oracleCommunication.Server, SERVER_POOLED, StringComparison.InvariantCultureIgnoreCase)==0)
        {
          m_pm.m_cs.m_drcpEnabled = DrcpType.True;
          m_marshallingEngine.m_bDRCPConnection = true;

          if (connRefForCriteria != null)
          {
            m_drcpConnectionClass = connRefForCriteria.m_criteriaConnCls;
            if (connRefForCriteria.m_bCriteriaDrcpPurityNew == 1)
            {
              m_drcpSessionPurity = "1";
            }
          }
        }
        else
        {
          // A connection class requested against a non-DRCP server raises
          // InvalidOperationException.
          m_pm.m_cs.m_drcpEnabled = DrcpType.False;
          if (connRefForCriteria != null && !string.IsNullOrEmpty(connRefForCriteria.m_criteriaConnCls))
          {
            throw new InvalidOperationException(
              OracleStringResourceManager.GetErrorMesg(50094,
              "DRCPConnectionClass", "DRCP"));
          }
        }

        //Session time-zone
        //Session time-zone is set from the client machine's system time-zone.
        TimeZoneInfo CurrentTimeZone;
        CurrentTimeZone = TimeZoneInfo.Local;
        // The offset is taken for the current local time, so it includes any daylight saving shift
        // in effect at connect time.
        TimeSpan UtcOffset = CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
        double total_milliseconds = UtcOffset.TotalMilliseconds;
        // Example: UTC+05:30 gives 19,800,000 ms, so hours = 5 and minutes = 330 % 60 = 30. For
        // UTC-03:30 both parts come out negative: hours = -3 and minutes = -30.
        int hours = (int)(total_milliseconds / (1000 * 60 * 60));
        //For minutes, consider mod by 60 to ignore hours and take only minutes
        int minutes = (int)((total_milliseconds / (1000 * 60)) % 60);
        m_sessionTimeZone = new OracleIntervalDS(0, hours, minutes, 0, 0);
        //Code to get the time-zone initial zone-id
        string szTimeZoneIANAName = CurrentTimeZone.Id;
        // On Windows the zone id is looked up through the Windows-to-IANA mapping; elsewhere the
        // local zone id is used directly.
        int initialZoneId = -1;
        if (OracleConfiguration.m_bIsWindows)
        {
          initialZoneId = TimeStamp.GetZoneId(ZoneIdMap.GetLocalTimeZoneInformation(szTimeZoneIANAName));
        }
        else
        {
          initialZoneId = TimeStamp.GetZoneId(szTimeZoneIANAName);
        }
        m_sessionTimeZone.initialZoneId = initialZoneId;
        // A reused authentication object is rebound to the new marshalling engine with the pool's
        // locale, hour-offset setting and transaction priority settings.
        if (m_ttcAuth != null)
          m_ttcAuth.ReInit(m_marshallingEngine, m_pm.m_appThreadLCID, m_pm.b_setUseHourOffset,
                           m_sendTxnPriorityInfoAlterSession, m_sessionTxnPriority);

      bool isFastAuthRequired = false;
      bool doAuthentication = false;
      bool bIsFirstConnection = false;
      bool bCanStoreCookieAfterAuth = false;
      string cookieKey = null;
      ConnectionCookie cookieObj = null;
      // A connection cookie caches the server's negotiation results under a key. When one exists,
      // protocol and data-type negotiation can be folded into authentication.
      GetConnectionCookie(connRefForCriteria, out cookieKey, out cookieObj);
      string sb_debug_log = string.Empty;

      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        sb_debug_log += "ShardingConnectIssue: ";
      }

      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        if (m_pm != null)
        {
          sb_debug_log += "m_pm:" + m_pm.GetHashCode().ToString();
        }
        else
        {
          sb_debug_log += "null";
        }
      }

      if (cookieObj != null)
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          sb_debug_log += "; connCookie:" + cookieObj.GetHashCode().ToString();
          sb_debug_log += "; connCookieKey:" + cookieObj.m_cookieKey;
        };

        // With a cached cookie, fast authentication is prepared from it. Without one but with fast
        // authentication enabled, the first connection does the full exchange and stores a cookie
        // afterwards.
        isFastAuthRequired = PrepareCookieBasedOptimization(cookieObj, ref bCanStoreCookieAfterAuth, ref cookieKey);
      }
      else if (m_oracleCommunication.FastAuthEnabled)
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          sb_debug_log += "; FirstConOpt:true";
        };

        bIsFirstConnection = true;
        bCanStoreCookieAfterAuth = true;

        PrepareFirstConnetionOptimization(connRefForCriteria);
      }

      if (isFastAuthRequired||bIsFirstConnection)
      {
        try
        {
          // The final argument asks DoAuthentication for the combined fast path. An access token
          // suppresses both the new password and external authentication.
          doAuthentication = DoAuthentication(connRefForCriteria, userid, passw, proxyUsername, proxyPassw, 
                                              newAccessToken != null || connRefForCriteria == null ? null : connRefForCriteria.m_opaqueNewPassw,
                                              newAccessToken != null ? false : doExternalAuth, newAccessToken, bOpenEndUserSession, bAsync, (isFastAuthRequired||bIsFirstConnection));
        }
        catch( OracleException ex)
        {
          // Error 1017 with an embedded proxy user that was not explicitly marked as a proxy
          // connection retries once using the unsplit user id and the retry passwords, with an
          // end-user session. On success the embedded state is cleared, and pooled strings are
          // marked as not proxy so later opens skip the split.
          if( ex.Number == 1017 && m_cs.m_bEmbeddedProxyUserIdSet && m_cs.m_bEmbeddedUserIdSet && !m_cs.m_bIsProxyConnection.HasValue)
          {
            userid = embeddUNm;
            proxyUsername = embeddProxUNm;
            passw = embeddPw;
            proxyPassw = embeddProxPw;
            bOpenEndUserSession = true;
            doAuthentication = DoAuthentication(connRefForCriteria, userid, passw, proxyUsername, proxyPassw, 
                                              newAccessToken != null || connRefForCriteria == null ? null : connRefForCriteria.m_opaqueNewPassw,
                                              newAccessToken != null ? false : doExternalAuth, newAccessToken, bOpenEndUserSession, bAsync, (isFastAuthRequired||bIsFirstConnection));
            m_cs.m_bEmbeddedUserIdSet = m_cs.m_bEmbeddedProxyUserIdSet = m_cs.m_bEmbeddedOpaqueProxyPasswSet = false;
            m_cs.m_embeddedOpaqueProxyPassw = null;
            m_cs.m_embeddedProxyUserId =  m_cs.m_embeddedUserId = null;
            if (m_cs.m_pooling)
            {
              m_cs.m_bIsProxyConnection = false;
            }
          }
          else
          {
            throw;
          }
        }

        // A server that rejects the fast exchange clears the fast flags and removes the cookie
        // from the shared cache. The pool's cookie key is used when it has one, since that cookie
        // may differ from the one looked up here.
        if (m_marshallingEngine.m_bFastNegotiationRejectedByServer == true)
        {
          isFastAuthRequired = bIsFirstConnection = false;
          string errKey = cookieKey;

          if (m_pm != null)
          {
            if (m_pm.m_connCookieObject != null)
            {
              // This cookie (connCookie) could have got invalidated by the previous auth context.
              errKey = m_pm.m_connCookieObject.m_cookieKey;
              m_pm.m_connCookieObject = null;
            }
          }

          s_connectionCookie.Remove(errKey);

          if (ProviderConfig.m_bTraceLevelPrivate)
          {
            sb_debug_log += "; FastConRejected:true" +
              "; removeKey:" + errKey;
          }
        }
      }
      else
      {
        // The ordinary path negotiates the protocol first. If a cookie key exists, the results may
        // be stored as a new cookie after authentication.
        DoProtocolNegotiation(bAsync);
        if (!String.IsNullOrEmpty(cookieKey))
        {
          bCanStoreCookieAfterAuth = true;
        }
      }

      // The flag is true after a rejected fast exchange and presumably unset on the ordinary path;
      // both mean data types still need negotiating. Only false, meaning the fast exchange
      // succeeded, skips it. A successful first connection then runs the post-negotiation step
      // with the stored server values.
      if (m_marshallingEngine.m_bFastNegotiationRejectedByServer != false)
      {
        DoDataTypeNegotiation(bAsync);
      }
      else
      {
        if (bIsFirstConnection)
        {
          PostDataTypeNegotiationProcessing(m_marshallingEngine,
                                            m_serverCompiletimeCapabilities,
                                            m_serverRuntimeCapabilities,
                                            m_serverCharacterSet,
                                            m_serverNCharSet,
                                            m_serverFlags);
        }
      }

      bool isNativeAuthenticationDone = false;

      // Same condition: resetting the flag to null and authenticating without the fast path covers
      // both the ordinary path and a rejected fast exchange.
      if (m_marshallingEngine.m_bFastNegotiationRejectedByServer != false)
      {
        m_marshallingEngine.m_bFastNegotiationRejectedByServer = null;
        doAuthentication = DoAuthentication(connRefForCriteria, userid, passw, proxyUsername, proxyPassw, 
                                              newAccessToken != null || connRefForCriteria == null ? null : connRefForCriteria.m_opaqueNewPassw,
                                              newAccessToken != null ? false : doExternalAuth, newAccessToken, bOpenEndUserSession, bAsync);
      }

      // Token logins never count as native authentication, so the key fold-in below can still run
      // for them.
      if (newAccessToken == null)
      {
        isNativeAuthenticationDone = doAuthentication;
      }
      bool tmp_known_pwd = (TTIEOCFPR & m_logonMode) != 0
                          || (TTIEOCFSW & m_logonMode) != 0;

      // With native encryption in use, the session key is folded into the encryption layer when
      // native authentication did not run or external auth was used, unless proxy authentication
      // has already done so.
      if ((m_oracleCommunication.IsNAEInUse()
        && ((isNativeAuthenticationDone == false) || doExternalAuth))
        &&
        m_bProxyAuthDidKeyFoldin == false)
      {
        m_oracleCommunication.SetFoldInKey(m_ttcAuth.m_xoredKaAndKb,
          doExternalAuth, tmp_known_pwd, isNativeAuthenticationDone,
          OracleInternal.Common.SessionType.Two_Session_Proxy == m_sessionType);
      }

      m_bConnected = true;

      // Cache the certificate collections used by this connection
      if (connRefForCriteria != null && connRefForCriteria.m_delegate.m_certsAndCreds != null)
      {
        connRefForCriteria.m_delegate.m_certsAndCreds.ResetModified();
        if(m_oracleCommunication.ConnectionOption != null)
        {
          if(!partOfCollectionExistsForTCPS)
            if(m_oracleCommunication.ConnectionOption.CollectiontoCache_TCPS != null)
              connRefForCriteria.m_delegate.m_certsAndCreds.GetCertificate(OracleCertificateFunctionality.TCPS).x509Collection = m_oracleCommunication.ConnectionOption.CollectiontoCache_TCPS;
          if(!partOfCollectionExistsForWSS)
            if(m_oracleCommunication.ConnectionOption.CollectiontoCache_WSS != null)
              connRefForCriteria.m_delegate.m_certsAndCreds.GetCertificate(OracleCertificateFunctionality.WSS).x509Collection = m_oracleCommunication.ConnectionOption.CollectiontoCache_WSS;
        }
      }
      
      // A fresh cookie is built from the protocol negotiation results and published in the shared
      // cache under the key, replacing any previous entry. The pool manager also keeps it so a
      // later rejection can remove it.
      if (bCanStoreCookieAfterAuth && !string.IsNullOrEmpty(cookieKey))
      {
        cookieObj = new ConnectionCookie();
        cookieObj.m_serverProtocol = m_protoNeg.m_protocolServerVersion;
        cookieObj.m_protocolServerString = m_protoNeg.m_protocolServerString;
        cookieObj.m_serverCharSet = m_protoNeg.m_serverCharSet;
        cookieObj.m_serverNCharSet = m_protoNeg.m_serverNCharSet;
        cookieObj.m_serverFlags = m_marshallingEngine.m_typeRepresentation.m_serverConvFlags;
        cookieObj.m_serverCompiletimeCapabilities = m_protoNeg.m_serverCompiletimeCapabilities;
        cookieObj.m_serverRuntimeCapabilities = m_protoNeg.m_serverRuntimeCapabilities;
        cookieObj.m_cookieKey = cookieKey;
        s_connectionCookie[cookieKey] = cookieObj;
        if(m_pm!=null)
        {
          m_pm.m_connCookieObject = cookieObj;
        }

        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          sb_debug_log += "; AddCookieKey: [" + cookieKey + "] to PM:" + m_pm.GetHashCode().ToString();
        }
      }

      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj,
                          OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.Connect, TraceObj, sb_debug_log);
      }

      // Tokens not created for internal use start their refresh timer once, after a successful
      // login.
      if (newAccessToken != null)
      {
        if ((!newAccessToken.m_bCreatedForInternalUse) && (!newAccessToken.m_bTimerStarted))
          newAccessToken.StartTokenRefreshTimer();
      }

      // A DRCP connection with a requested tag attaches a server process immediately. A reason
      // value with bit 1 clear counts as a matching server process.
      if (m_pm.m_cs.m_drcpEnabled == DrcpType.True && connRefForCriteria != null && !String.IsNullOrEmpty(connRefForCriteria.m_criteriaTag))
      {
        long reason = 0;
        AttachServerProcess(0, false, ref reason);
        if ((reason & 1L) != 1L)
        {
          bGotMatchingServerProcess = true;
        }
      }

      // Everything below configures an ordinary session after login. Client-initiated connections
      // skip it.
      if (!m_bClientInitiatedConnection)
      {
        // Creation time of this connection.
        m_creationTime = System.DateTime.Now;
        // Update internal database server version info
        m_marshallingEngine.DBVersion = m_ttcAuth.m_serverVersion;

        SetAutoCommit(true);
        // Session properties indicate a separate end-user session, whose id and serial number are
        // stored. Otherwise the proxy/session ids are recorded.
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

        // A DRCP connection is already attached to a pooled server process after login, so both
        // attachment flags are set.
        if (m_marshallingEngine.m_bDRCPConnection)
        {
          m_marshallingEngine.m_bDRCPSessionAttached = true;
          bDRCPServerProcessAttached = true;
        }

        if (ProviderConfig.m_bTraceLevelPrivate && m_pxyUserSessionId == -1)
        {
          OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.CP,
            OracleTraceClassName.OracleConnectionImpl,
            OracleTraceFuncName.Connect, TraceObj,
            "(CON) (ENDSID=" + m_endUserSessionId + ":" + m_endUserSerialNum + ")(TYPE=" + m_sessionType
            + ")(CHRSET=" + m_serverCharacterSet + ":" + m_serverNCharSet + ")");
        }

        EvaluateDbMajorMinorPatchsetVersion();

        // Domain and service names are learned from the first connection of a pool and registered
        // for its data source. A service name literally equal to "null" is ignored.
        if (string.IsNullOrEmpty(m_pm.m_databaseDomainName))
        {
          m_pm.m_databaseDomainName = DatabaseDomainName;
          m_pm.SetDomainForDS(m_cs.ServerID, m_pm.m_databaseDomainName);
        }

        if (string.IsNullOrEmpty(m_pm.m_conStrServiceName))
        {
          string lclServiceName = ServiceName;
          if (!string.IsNullOrEmpty(lclServiceName) && lclServiceName != "null")
          {
            m_pm.m_conStrServiceName = lclServiceName;
            m_pm.SetServiceForDS(cs.ServerID, lclServiceName);
          }
        }

       

        UpdateAttributes();
       // logic for self tuning begins here

        int bufferToAc_MAX_OPEN_CURSORS = 20;
          // With self tuning, a user-defined maximum cache size wins. Otherwise the cursor limit
          // is read once per pool, minus 20 as headroom. Example: a limit of 300 recommends 280; a
          // limit of 15 gives -5 and leaves the recommendation unchanged.
          if (m_pm.m_bSelfTuning)
          {
            //get user defined MaxStatementCacheSize  from user
            if (connRefForCriteria != null ? connRefForCriteria.m_MaxStatementCacheSize_IsUserDefined : m_bMaxStatementCacheSize_IsUserDefined || OracleInternal.Common.ProviderConfig.MaxStatementCacheSize.IsUserDefined )
            {
              m_pm.m_recommendedSCS = connRefForCriteria != null ? connRefForCriteria.MaxStatementCacheSize : m_maxStatementCacheSize;
            }
            else if (!m_pm.m_maxOpenCursorsFetched)
            {
              int maxOpenCursors = MaxOpenCursors;
              if (maxOpenCursors > 0)
              {
                maxOpenCursors = maxOpenCursors - bufferToAc_MAX_OPEN_CURSORS;

                if (maxOpenCursors > 0)
                {
                  m_pm.m_recommendedSCS = maxOpenCursors;
                }
              }
              m_pm.m_maxOpenCursorsFetched = true;
            }
          }
        else
        {
          // Without self tuning the same headroom caps an existing recommendation: a
          // recommendation of 500 with a limit of 300 drops to 280. Non-pooled opens reset
          // m_maxOpenCursorsFetched, so the limit is read again each time.
          int maxOpenCursors = MaxOpenCursors;
          if (maxOpenCursors > 0)
          {
            maxOpenCursors = maxOpenCursors - bufferToAc_MAX_OPEN_CURSORS;

            if (maxOpenCursors > 0)
            {
              if ((m_pm.m_recommendedSCS) > maxOpenCursors)
              {
                m_pm.m_recommendedSCS = maxOpenCursors;
              }
            }
          }

          if (m_pm.m_cs.m_pooling)
          {
            m_pm.m_maxOpenCursorsFetched = true;
          }
          else
          {
            m_pm.m_maxOpenCursorsFetched = false;
          }
        }

          // A statement cache is created only for a positive size and only if this object has none
          // yet; a reconnected object keeps its existing cache.
          int recommendedSCS = m_pm.m_recommendedSCS;
        // Instantiate the statement cache for this connection
        if (recommendedSCS > 0 && m_statementCache == null)
        {
          m_statementCache = new StatementCache(recommendedSCS);
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
            OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SelfTuning,
            OracleTraceClassName.OracleConnectionImpl,
            OracleTraceFuncName.connect,
            string.Format("new StatementCache(stmtCacheSize)  executed for session id {0} .. stmtcachesize is {1}", SessionId, recommendedSCS));
          }
        }

        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SelfTuning,
          OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.connect,
          string.Format("Tracing statement caching related values for the session - Sessionid = {0}. " +
          "Pooling = {1}, SelfTuning = {2}, StatementCacheSize = {3}, MaxStatementCacheSize = {4}, MAX_OPEN_CURSOR = {5}"
            , SessionId, m_pm.m_cs.m_pooling, m_pm.m_bSelfTuning, recommendedSCS, ProviderConfig.MaxStatementCacheSize.Value, MaxOpenCursors));
        }

        // Every hard connect increments the per-second counter in the metrics collection and in
        // the performance counters, each when enabled.
        if (OracleMetricsCollection.IsCounterEnabled(OraclePerfParams.CounterIndex.HardConnectsPerSecond))
        {
          OraclePool.MetricsCounterIncrement(OraclePerfParams.CounterIndex.HardConnectsPerSecond, this, m_cp);
        }

        if (OraclePool.m_bPerfHardConnectsPerSecond)
        {
          OraclePool.PerformanceCounterIncrement(OraclePerfParams.CounterIndex.HardConnectsPerSecond, this, m_cp);
        }

      // Protocol objects kept from an earlier session on this object still point at the old
      // marshalling engine, so each existing one is rebound before use.
      if (m_executeSql != null)
            m_executeSql.ReInit(m_marshallingEngine);
          if (m_ttcSimplOp != null)
            m_ttcSimplOp.ReInit(m_marshallingEngine);
          if (m_ttcOPing != null)
            m_ttcOPing.ReInit(m_marshallingEngine);
          if (m_ttcClose != null)
            m_ttcClose.ReInit(m_marshallingEngine);
          if (m_ttcCancel != null)
            m_ttcCancel.ReInit(m_marshallingEngine);
          if (m_ttcSwitchSession != null)
            m_ttcSwitchSession.ReInit(m_marshallingEngine);
          if (m_ttcEndToEndMetrics != null)
            m_ttcEndToEndMetrics.ReInit(m_marshallingEngine);
          if (m_ttcNotification != null)
            m_ttcNotification.ReInit(m_marshallingEngine);
          if (m_ttcFetch != null)
            m_ttcFetch.ReInit(m_marshallingEngine);
          if (m_ttcTransactionSE != null)
            m_ttcTransactionSE.ReInit(m_marshallingEngine);
          if (m_ttcTransactionEN != null)
            m_ttcTransactionEN.ReInit(m_marshallingEngine);
          if (m_ttcSessionGet != null)
            m_ttcSessionGet.ReInit(m_marshallingEngine);
          if (m_ttcSessionRelease != null)
            m_ttcSessionRelease.ReInit(m_marshallingEngine);
          if (m_ttcSessState != null)
            m_ttcSessState.ReInit(m_marshallingEngine);

          if(m_dbSvcProps == null)
            InitializeDBSvcProperties();

          // When login state reset is enabled, the state right after login is captured so it can
          // be restored later.
          if(m_bResetLoginStateEnabled)
            CaptureSessionLoginState();          

          bool createRegistrationForHA = false;
          bool createRegistrationForRLB = false;
          bool createRegistrationForChunkMove = false;

          string domainName = ServiceName;

          // Event subscriptions are shared per domain, database and service. The key is these
          // three joined by "|", and the static tables below use it to subscribe only once per
          // process.
          string subscriptionID = DatabaseDomainName + "|" + m_databaseName + "|" + ServiceName;

          // The HA events setting in the connection string is used only when present there;
          // otherwise the global configuration applies. Load balancing below follows the same
          // rule.
          bool connSpecificHAFlag = m_cs.m_haEvents;
          if (!(m_cs.m_haEventsPresentInConnString))
          {
            connSpecificHAFlag = ConfigBaseClass.m_haEvents;
          }

          string onsConfigFromDB = OnsConfigFromDB;

          ONS onsInstForPM = null;

          if (connSpecificHAFlag)
          {
            // Enter entry for key serviceName/publish-onsconfig into RegistrationHashTable
            // so that the subscriptions are long lived and shared across connections
            // used for Fast Application Notification
            if (!s_HARegistrationsHT.ContainsKey(subscriptionID))
            {
              object lockObj = m_lockForONSSubscriptions;
              bool lockTaken = false;
              try
              {
                Monitor.Enter(lockObj, ref lockTaken);
                if (!s_HARegistrationsHT.ContainsKey(subscriptionID))
                {
                  createRegistrationForHA = true;
                  s_HARegistrationsHT.Add(subscriptionID, null);

                  if (ProviderConfig.m_bTraceLevelPrivate)
                  {
                    OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.ONS,
                    OracleTraceClassName.OracleConnectionImpl,
                    OracleTraceFuncName.connect, "[Connect] NULL Entry added in s_HARegistrationsHT Hashtable for Key: " +
                      subscriptionID);
                  }
                }
              }
              finally
              {
                if (lockTaken)
                    Monitor.Exit(lockObj);
              }
            }
          }

          // Check if ONS Instance already exists. This information would be available if at this same connection retry was performed
          if (connSpecificHAFlag)
          {
            // Connections that did not create the registration pick up an ONS instance already
            // stored for the key and share it with this pool manager. While the entry is still
            // null they take nothing.
            if (!createRegistrationForHA)
            {
              object lockObj = m_lockForONSSubscriptions;
              bool lockTaken = false;
              try
              {
                Monitor.Enter(lockObj, ref lockTaken);
                onsInstForPM = s_HARegistrationsHT[subscriptionID] as ONS;

                if (onsInstForPM != null)
                {
                  m_pm.m_onsServingThisPM = onsInstForPM;
                  m_pm.m_onsState = onsInstForPM.m_onsState;
                }
              }
              finally
              {
                if (lockTaken)
                  Monitor.Exit(lockObj);
              }
            }
          }

          bool connSpecificLoadBal = m_cs.m_loadBalancing;
          if (!(m_cs.m_loadBalancingPresentInConnString))
          {
            connSpecificLoadBal = ConfigBaseClass.m_loadBalancing;
          }

          //Run-time Connection Load Balancing
          if (connSpecificLoadBal && (!s_RLBRegistrationsHT.ContainsKey(subscriptionID)))
          {
            object lockObj = m_lockForONSSubscriptions;
            bool lockTaken = false;
            try
            {
              Monitor.Enter(lockObj, ref lockTaken);
              if (!s_RLBRegistrationsHT.ContainsKey(subscriptionID))
              {
                createRegistrationForRLB = true;
                s_RLBRegistrationsHT.Add(subscriptionID, null);

                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                  OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.ONS,
                            OracleTraceClassName.OracleConnectionImpl,
                            OracleTraceFuncName.connect, "[Connect] NULL Entry added in s_RLBRegistrationsHT Hashtable for Key: " +
                              subscriptionID);
                }
              }
            }
            finally
            {
              if (lockTaken)
                  Monitor.Exit(lockObj);
            }
          }

          string shardingDBName = string.Empty;
          //set up chunk move events subscription if we have sharding keys
          if ((connRefForCriteria != null) && cs.m_pooling)
          {
            if (!string.IsNullOrEmpty(connRefForCriteria.ShardingKeyB64) || !string.IsNullOrEmpty(connRefForCriteria.SuperShardingKeyB64))
            {
              // The service name is split on dots and its second-to-last part is taken. For
              // "a.b.c" that is "b". Names with fewer than three parts leave it empty, so no
              // chunk-move subscription is made.
              if (!string.IsNullOrEmpty(domainName))
              {
                // serviceName format is <shardingDBName>.<domain-other-stuff> where we require <shardingDBName>
                string[] strs = domainName.Split(new char[] { '.' });
                if (strs.Length >= 3)
                {
                  shardingDBName = strs[strs.Length - 2];
                }

                // Chunk-move registrations are keyed by that database name rather than the
                // subscription id, with the same double-checked placeholder.
                if (!string.IsNullOrEmpty(shardingDBName) && (!s_ChunkMoveRegistrationsHT.ContainsKey(shardingDBName)))
                {
                  object lockObj = m_lockForONSSubscriptions;
                  bool lockTaken = false;
                  try
                  {
                    Monitor.Enter(lockObj, ref lockTaken);
                    if (!s_ChunkMoveRegistrationsHT.ContainsKey(shardingDBName))
                    {
                      createRegistrationForChunkMove = true;
                      s_ChunkMoveRegistrationsHT.Add(shardingDBName, null);

                      if (ProviderConfig.m_bTraceLevelPrivate)
                      {
                        OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.ONS,
                                  OracleTraceClassName.OracleConnectionImpl,
                                  OracleTraceFuncName.connect, "[Connect] NULL Entry added in s_ChunkMoveRegistrationsHT Hashtable for Key: " +
                                    shardingDBName);
                      }
                    }
                  }
                  finally
                  {
                    if (lockTaken)
                        Monitor.Exit(lockObj);
                  }
                }
              }
            }
          }

          // One metadata object carries everything the subscription needs and is handed to a
          // thread-pool work item. The connect does not wait for subscription to finish.
          if (createRegistrationForHA || createRegistrationForRLB || createRegistrationForChunkMove)
          {
            OracleConnectionImpl.ONSSubscriptionMetadata onsSubscriptionMetadata = new OracleConnectionImpl.ONSSubscriptionMetadata();
            onsSubscriptionMetadata.m_domainName = DatabaseDomainName;
            onsSubscriptionMetadata.m_serviceName = ServiceName;
            onsSubscriptionMetadata.m_databaseName = m_databaseName;
            onsSubscriptionMetadata.m_conTimeout = m_conTimeout;
            onsSubscriptionMetadata.m_onsHASubscrPatter = m_onsHASubscrPatter;
            onsSubscriptionMetadata.m_onsRLBSubscrPatter = m_onsRLBSubscPatter;
            onsSubscriptionMetadata.m_onsConfigFromDb = onsConfigFromDB;
            onsSubscriptionMetadata.m_bRegisterForHA = createRegistrationForHA;
            onsSubscriptionMetadata.m_bRegisterForRLB = createRegistrationForRLB;
            onsSubscriptionMetadata.m_bREgisterForChunkMove = createRegistrationForChunkMove;
            onsSubscriptionMetadata.m_traceObj = TraceObj;
            onsSubscriptionMetadata.m_pm = m_pm;
            onsSubscriptionMetadata.m_id = subscriptionID;
            onsSubscriptionMetadata.m_shardDB = shardingDBName;

            // Subscribe on a Worker Thread
            ThreadPool.QueueUserWorkItem(new WaitCallback(SubscribeONSEvents), onsSubscriptionMetadata);
          }

          // The calling connection is told a new physical connection was created. A connection
          // class or edition registers this object with the pool's criteria mapper.
          if(connRefForCriteria != null)
          {
            connRefForCriteria.m_bNewConCreated = true;
            m_connectionClass = connRefForCriteria.m_criteriaConnCls;
            if (!string.IsNullOrEmpty(m_connectionClass) || !string.IsNullOrEmpty(EditionName))
            {
              m_pm.m_criteriaMapper.GetId(this);
            }
          }
        }
      }
      catch (Exception e)
      {
        // Failure marks the object as failed and records whether the message contains ORA-01882,
        // so callers can check that specific case.
        m_bConFailed = true;
        m_bIsErr01882 = e.Message.Contains("ORA-01882", StringComparison.InvariantCulture);

        // For token logins, an error whose first entry is 28041 is replaced by error 1017. The
        // replacement is thrown as a new exception after error handling, so the span stop below is
        // not reached in that case.
        if (newAccessToken != null &&
          e is OracleException)
          {
          OracleException ex = e as OracleException;
          if (ex.Errors.Count > 0 && 28041 == ex.Errors[0].Number)
            {
              e = new OracleException(1017, String.Empty, String.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(1017));
            }
          OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.SvcObj,
          OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.Connect, TraceObj, e);

          throw e;
          }
        // The connect span is ended with the exception attached before the error is handled and
        // rethrown unchanged.
        if (otelEnabled && activity != null)
        {
          if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing && OracleCommand.OracleActivitySource.EnableOpenCloseTracing != EnableOpenCloseTracing.None)  
          {
            OracleCommand.OracleActivitySource.SpanStop(ref activity,"", null, null, null, null, e);
          }
        }
        OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.SvcObj,
          OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.Connect, TraceObj, e);
        throw;
      }
      finally
      {
        // On every exit path, a caller with an open span gets this connect's duration and one more
        // round trip added. A span still held in activity is stopped.
        if (otelEnabled)
        {
          if (connRefForCriteria != null)
          {
            if (connRefForCriteria.m_delegate?.m_activityForOpen != null)
            {
              m_roundTripTime = m_roundTripTime + OracleCommand.OracleActivitySource.CalculateDuration(startTS);
              m_roundTripCount++;
            }
          }

          if (activity != null && OracleCommand.OracleActivitySource.EnableDBRoundTripTracing && OracleCommand.OracleActivitySource.EnableOpenCloseTracing != EnableOpenCloseTracing.None)
          {
            OracleCommand.OracleActivitySource.SpanStop(ref activity,"",null,null,null,this);
          }
        }

        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          OracleInternal.Common.Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit | OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.Connect, TraceObj,
            OracleInternal.Common.Trace.GetCPInfo(this, null, instanceName, "open", false, false, null, false));
        }
      }

    }
  }
}
