using System;
using System.Security;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;

using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Transactions;

//Common
using OracleInternal.Common;
using OracleInternal.SqlAndPlsqlParser;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;
using OracleInternal.Sharding;

// Common to both Assemblies
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.ServiceObjects
{
  internal partial class OracleConnectionInternal
  {
    /// <summary>
    /// Opens the connection by taking a session from the pool. The order matters: settings files
    /// are loaded once, the state and credentials are checked, pool criteria are built, a session
    /// is checked out and given the client settings, failover recovery is set up, the connection
    /// enlists, and then the events fire. Any failure is traced and rethrown, and temporary open
    /// state is cleared on every exit.
    /// </summary>
    internal async ValueTask OpenInternalAsync(bool bAsync = false)
    {
      if (ProviderConfig.m_bTraceLevelPublic == true)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnection,
          OracleTraceFuncName.OpenInternal, TraceObj, "(conid=" + m_id.ToString() +
          ") (state=" + m_connectionState.ToString() +
          ") (sessid=" + m_sessionId.ToString() +
          ") (implid=" + m_implId.ToString() +
          ") (pooling=" + (m_cs != null && m_cs.m_pooling == true ? "T" : "F") +
          ") " + Trace.GetCPInfo(m_oracleConnectionImpl, null, null, null));

      //Config values should be read only once. Including mscorcfg
      if (m_bAtLeastOneConOpen == false)
      {
        lock (OracleConfiguration.s_syncObj)
        {
          // Checked again under the lock so two connections opening at the same time do not both
          // load the files. The flag is set once the files are read, so an open that comes while
          // they load waits for them, and a failed load is tried again by the next open.
          if (m_bAtLeastOneConOpen == false)
          {
            bool bTnsFileSet = false;

            string strTnsAdminPath = ConfigBaseClass.m_TnsAdminLocation;

            // A missing entry means the property was never set through OracleConfiguration;
            // otherwise the entry holds a boxed bool.
            if (OracleConfiguration.propertySetByOcfg["TNS_ADMIN"] != null &&
                (bool)OracleConfiguration.propertySetByOcfg["TNS_ADMIN"] == true)
            {
              if (string.IsNullOrEmpty(strTnsAdminPath) == false)
              {
                bool bSqlnetConfigModified = false;
                bool bLdapConfigModified = false;

                //If the files are later found in APP/ORACLE_HOME or system level,
                //SetNewTNSHT, SetNewLDAP, etc will be adjusted accordingly
                string filePath = ProviderConfig.GetFilePath(OraFiles.TnsNames, strTnsAdminPath, "tnsnames.ora");
                if (string.IsNullOrEmpty(filePath) == false)
                {
                  // Case-insensitive, so a name in tnsnames.ora matches however the application
                  // capitalizes it.
                  Hashtable newTNSHT = new Hashtable(StringComparer.OrdinalIgnoreCase);
                  ProviderConfig.NewOraFileParams(OraFiles.TnsNames, filePath, newTNSHT);
                  //Set tnsnames in AddressResolution
                  AddressResolution.SetNewTNSHT(newTNSHT);
                }

                string sqlnetFilePath = ProviderConfig.GetFilePath(OraFiles.SqlNet, strTnsAdminPath, "sqlnet.ora");
                if (string.IsNullOrEmpty(sqlnetFilePath) == false)
                {
                  Hashtable dotNetConfigParams = ConfigBaseClass.m_configParameters;
                  // The loop iterates a clone because it removes keys from m_configParameters, and
                  // a Hashtable enumerator throws if its table changes during enumeration.
                  Hashtable prevConfigParams = (Hashtable)ConfigBaseClass.m_configParameters.Clone();
                  Hashtable paramsSetBySqlnetFiles = ConfigBaseClass.m_configParamFrSqlnetora;
                  bSqlnetConfigModified = true;

                  //Remove any sqlnet config params that were set previously through sqlnet.ora
                  foreach (DictionaryEntry prevParam in prevConfigParams)
                  {
                    // Only keys flagged true in m_configParamFrSqlnetora are dropped, so values
                    // from other sources survive and a new sqlnet.ora replaces only what an
                    // earlier sqlnet.ora set.
                    if (paramsSetBySqlnetFiles[prevParam.Key] != null
                      && (bool)paramsSetBySqlnetFiles[prevParam.Key] == true)
                    {
                      dotNetConfigParams.Remove(prevParam.Key);
                    }
                  }
                  //Load new sqlnet params
                  ProviderConfig.NewOraFileParams(OraFiles.SqlNet, sqlnetFilePath, dotNetConfigParams);
                }

                string ldapFilePath = ProviderConfig.GetFilePath(OraFiles.Ldap, strTnsAdminPath, "ldap.ora");
                // The assignment inside the condition records whether ldap.ora was found under
                // TNS_ADMIN; when it was, the LdapAdmin block further down is skipped.
                if (bTnsFileSet = string.IsNullOrEmpty(ldapFilePath) == false)
                {
                  Hashtable paramsSetByLdapCfgFile = ConfigBaseClass.m_LDAPCfParamFrAppConfig;
                  Hashtable dotNetOrConfigParams = ConfigBaseClass.m_oracleConfigParameters;
                  Hashtable dotNetldapParams = ConfigBaseClass.m_LDAPconfigParameters;

                  Hashtable prevLdapCfg = (Hashtable)ConfigBaseClass.m_LDAPconfigParameters.Clone();
                  bLdapConfigModified = true;

                  //Remove any LDAPCP config params that were set previously through the ldap config file
                  foreach (DictionaryEntry prevParam in prevLdapCfg)
                  {
                    // A key is dropped only when it is not flagged as coming from app config and
                    // is not present in m_oracleConfigParameters; values from either of those
                    // sources stay in place before the new ldap.ora is loaded.
                    if (paramsSetByLdapCfgFile[prevParam.Key] == null
                      || (bool)paramsSetByLdapCfgFile[prevParam.Key] != true)
                    {
                      if (dotNetOrConfigParams.ContainsKey(prevParam.Key) == false)
                      {
                        dotNetldapParams.Remove(prevParam.Key);
                      }
                    }
                  }

                  //Load new ldap params
                  ProviderConfig.NewOraFileParams(OraFiles.Ldap, ldapFilePath, dotNetldapParams);
                }

                if (bSqlnetConfigModified || bLdapConfigModified)
                {
                  AddressResolution.SetNewLDAP(ConfigBaseClass.m_configParameters, ConfigBaseClass.m_LDAPconfigParameters);
                }
              }
            }


            // only if tns_admin config option is false or the folder don't contain an ldap.ora file then use LdapAdmin ocfg property
            string strLdapAdminPath = ConfigBaseClass.m_LdapAdminLocation;
            // Used only when TNS_ADMIN did not yield an ldap.ora, either because TNS_ADMIN was not
            // set through OracleConfiguration or because its folder has no such file.
            if ((OracleConfiguration.propertySetByOcfg["LdapAdmin"] != null) &&
                ((bool)OracleConfiguration.propertySetByOcfg["LdapAdmin"] == true) && (bTnsFileSet == false))
            {
              if (string.IsNullOrEmpty(strLdapAdminPath) == false)
              {
                string filePath = ProviderConfig.GetFilePath(OraFiles.Ldap, strLdapAdminPath, "ldap.ora");
                if (string.IsNullOrEmpty(filePath) == false)
                {
                  Hashtable paramsSetByLdapCfgFile = ConfigBaseClass.m_LDAPCfParamFrAppConfig;
                  Hashtable dotNetOrConfigParams = ConfigBaseClass.m_oracleConfigParameters;
                  Hashtable dotNetldapParams = ConfigBaseClass.m_LDAPconfigParameters;

                  Hashtable prevLdapCfg = (Hashtable)ConfigBaseClass.m_LDAPconfigParameters.Clone();

                  //Remove any LDAPCP config params that were set previously through the ldap config file
                  foreach (DictionaryEntry prevParam in prevLdapCfg)
                  {
                    if (paramsSetByLdapCfgFile[prevParam.Key] == null
                      || (bool)paramsSetByLdapCfgFile[prevParam.Key] != true)
                    {
                      if (dotNetOrConfigParams.ContainsKey(prevParam.Key) == false)
                      {
                        dotNetldapParams.Remove(prevParam.Key);
                      }
                    }
                  }

                  //Load new ldap params
                  ProviderConfig.NewOraFileParams(OraFiles.Ldap, filePath, dotNetldapParams);
                  // Null is passed for the sqlnet parameters because only ldap.ora is reloaded on
                  // this path.
                  AddressResolution.SetNewLDAP(null, dotNetldapParams);
                }
              }
            }
            m_bAtLeastOneConOpen = true;
          }
        }
      }

      try
      {
        if (m_disposed == true)
          throw new ObjectDisposedException(GetType().Name);

        if (ConnectionState.Open == m_connectionState)
        {
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(
            ResourceStringConstants.CON_ALREADY_OPEN));
        }

        if ((m_cs == null) || (m_cs.m_bInitilialized == false))
        {
          throw new
            InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE,
            "OracleConnection.ConnectionString"));
        }

        // The cached provider entry is removed before throwing, so a later open resolves the
        // connection string again.
        if (m_connStrProviderType != UrlProviderType.Standard &&
          OracleConfiguration.IsConfigProviderEnabled(m_connStrProviderType) == false)
        {
          OracleInternal.ConnectionPool.ConnectionString.RemoveMELTALINUrlProviderFromCache(m_cs);
          throw new
            InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PROVIDER_NOT_ENABLED,
            OracleConfigurationProvider.GetProviderName(m_connStrProviderType)));
        }

        //set startup = false
        m_cs.m_bDBStartup = false;

        if (m_bStartupShutdown)
        {
          // Throws when neither the connection string nor a credential supplies a DBA privilege; a
          // credential that carries a privilege is enough even if the connection string has none.
          if ((m_cs.m_dbaPrivilege == NorvaTorPrivilege.None &&
            (m_orclCredential != null && m_orclCredential.m_dbaPrivilege == NorvaTorPrivilege.None)) ||
            (m_cs.m_dbaPrivilege == NorvaTorPrivilege.None && (m_orclCredential == null)))
          {
            throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(
              ResourceStringConstants.MISSING_DBA_PRIV));
          }
        }

        if (m_bStartupShutdown)
          m_bCriteriaPrelimAuthSession = true;

        // Kept because m_cs can be replaced above; the previous instance supplies passwords and is
        // updated with the OS user result after the session is obtained.
        ConnectionString m_previousCS = m_cs;

        //Use a new connection string only when user id/proxy user id is set to "/" and password is not passed with
        //the connection string. In such a case a new pool would be created if Ops$ user is different
        if (m_passwValidated == false || m_csModified == true)
        {
          var tokenAuth = GetTokenAuthenticationInternal();
          // A user id or proxy user id of "/" with no access token and no token authentication
          // means OS authentication, so the ConnectionString is rebuilt here and a different OS
          // user can end up in a different pool.
          if ((m_cs.m_bUserIdSet == true && m_cs.m_userId == "/" && m_accessToken == null && tokenAuth == OracleTokenAuth.None) ||
           (m_cs.m_bProxyUserIdSet == true && m_cs.m_proxyUserId == "/" && m_accessToken == null && tokenAuth == OracleTokenAuth.None))
          {
            if (m_cs.m_osUserRequired == true)
            {
              // Once the password has been validated, the rebuild starts from the previous
              // ConnectionString's compString instead of the connection's current string.
              var tCS = m_passwValidated == true ? m_previousCS.m_compString : this.ConnectionString;

              m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, tCS, m_orclCredential, m_accessToken);

              if (m_cs == null || m_cs.m_bInitilialized == false)
              {
                throw new
                 InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE,
                 "OracleConnection.ConnectionString"));
              }

              // The rebuilt ConnectionString keeps the password values and their "set" flags from
              // the previous one.
              m_cs.m_opaquePassw = m_previousCS.m_opaquePassw;
              m_cs.m_opaqueProxyPassw = m_previousCS.m_opaqueProxyPassw;
              m_cs.m_bPasswSet = m_previousCS.m_bPasswSet;
              m_cs.m_bProxyPasswSet = m_previousCS.m_bProxyPasswSet;
            }
          }
        }

        // Captured before the credential block below rewrites m_cs, so GetAsync receives the
        // passwords in effect before any change made through the credential, while m_cs ends up
        // holding the new ones.
        OracleOpaqueString opaquePassw = m_cs.m_opaquePassw;
        OracleOpaqueString opaqueProxyPassw = m_cs.m_opaqueProxyPassw;

        //If user has changed the password through the Credential object
        if (m_orclCredential != null && m_orclCredential.m_bPasswModified == true && m_passwValidated == true)
        {
          // A new password already held by this connection takes precedence and is written back
          // into the credential; otherwise the credential's password becomes the new one.
          if (m_opaqueNewPassw == null)
            m_opaqueNewPassw = m_orclCredential.m_opaquePassw;
          else
            m_orclCredential.m_opaquePassw = m_opaqueNewPassw;

          m_opaqueNewProxyPassw = m_orclCredential.m_opaqueProxyPassw;

          m_cs.m_opaquePassw = m_orclCredential.m_opaquePassw;
          m_cs.m_opaqueProxyPassw = m_orclCredential.m_opaqueProxyPassw;

          //Because the password is now in the connstr, we don't need it any longer
          m_orclCredential.m_bPasswModified = false;
        }
        // Only Serializable and ReadCommitted can be enlisted. This is checked before a session is
        // taken from the pool, so a rejected open holds no session.
        if ((m_cs.m_enlist == OracleInternal.Common.Enlist.True) && (Transaction.Current != null))
          if ((Transaction.Current.IsolationLevel != System.Transactions.IsolationLevel.Serializable) &&
          (Transaction.Current.IsolationLevel != System.Transactions.IsolationLevel.ReadCommitted))
            throw new
              ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_INVALID_ISO_LEVEL), "isolationLevel");

        // A DRCP connection class set on this connection overrides the configured default.
        m_criteriaConnCls = (m_drcpConnectionClass != null
         ? m_drcpConnectionClass
         : ConfigBaseClass.m_connectionClass);

        // Criteria for pooling
        if (m_drcpPurity == OracleConnection.OracleDRCPPurity.New)
          m_bCriteriaDrcpPurityNew = 1;

        //Fill criteria settings only if any one parameter has been set
        if (!(string.IsNullOrEmpty(m_pdbName) && string.IsNullOrEmpty(m_serviceName) &&
          string.IsNullOrEmpty(m_userProvidedConEditionName) && string.IsNullOrEmpty(m_appEdition)))
        {
          if (!string.IsNullOrEmpty(m_pdbName))
          {
            // PDB and service names are trimmed and lowercased so matching ignores case and
            // padding; the edition below is only trimmed.
            m_criteriaPdbName = m_pdbName.Trim().ToLowerInvariant();
            m_serviceSwitchRequested = true;
          }
          else
          {
            m_criteriaPdbName = null;
          }
          m_criteriaServiceName = !string.IsNullOrEmpty(m_serviceName) ?
          m_serviceName.Trim().ToLowerInvariant() : null;

          // To add the backward compatibility for APP Edition
          if (!string.IsNullOrEmpty(m_userProvidedConEditionName) || !string.IsNullOrEmpty(m_appEdition))
          {
            // The application edition is used only when no connection edition was given.
            if (!string.IsNullOrEmpty(m_appEdition) && string.IsNullOrEmpty(m_userProvidedConEditionName))
              m_criteriaEdition = m_appEdition.Trim();
            else
              m_criteriaEdition = m_userProvidedConEditionName.Trim();
          }
        }
        //create pool identifier
        if (m_cs.m_conPoolKey == null)
        {
          OracleAccessToken token = null;
          // The token becomes part of the pool key only when there is no user id or the user id is
          // "/", so password logons are not split into separate pools by token.
          if (m_cs.m_bUserIdSet == false || m_cs.m_userId == "/")
            token = m_accessToken != null ? m_accessToken : m_accessTokenFromUrl;
          m_cs.m_conPoolKey = new ConnectionPool.ConnectionPoolId(
              m_cs.m_pmId, m_orclCredential, token, this.m_tokenConfiguration);
        }

        // The credential's DBA privilege overrides the connection string's. This happens after the
        // pool key has been built.
        if (m_orclCredential != null)
          m_cs.m_dbaPrivilege = m_orclCredential.m_dbaPrivilege;

        m_proxy.m_delegate.m_cloudSSLWalletBytes = m_cloudSSLWalletBytes;
        m_proxy.m_delegate.m_cloudPEMWallet = m_cloudPEMWallet;

        // attempt to acquire an available connection impl instance
        OracleConnectionImpl connImpl =
         await OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.GetAsync(
          m_cs, m_cs.m_pm, pmCS, opaquePassw, opaqueProxyPassw, m_proxy, bAsync)
          .ConfigureAwait(OracleConfiguration.bConfigureAwait);

        m_oracleConnectionImpl = connImpl;

        // If the verifier check fails, the session is closed first; any error from Close is
        // swallowed so that the check's own exception reaches the caller.
        if (m_bALVCSetByApp == true)
        {
          try
          {
            m_oracleConnectionImpl.ValidateVerifierTypeBasedOnALV(m_SqlnetAllowedLogonVersionClient);
          }
          catch (Exception e)
          {
            try
            {
              this.Close();
            }
            catch
            { }
            throw e;
          }
        }

        //Create weak reference of proxy and pass it to impl class
        m_oracleConnectionImpl.m_connWeakReference = new WeakReference(m_proxy);

        //We can only check for warnings after an impl has been checked out from pool
        CheckForWarnings(this);

        if (m_oracleConnectionImpl != null)
        {
          m_oracleConnectionImpl.m_bBindByName = m_bBindByName;
          m_oracleConnectionImpl.m_commandTimeout = m_commandTimeout;
          m_oracleConnectionImpl.m_fetchSize = m_fetchSize;

          if (m_bRowsToFetchPerRoundTrip_setByApp == true)
            m_oracleConnectionImpl.m_rowsToFetchPerRoundTrip = m_rowsToFetchPerRoundTrip;

          m_oracleConnectionImpl.m_maxStatementCacheSize = m_maxStatementCacheSize;
          m_oracleConnectionImpl.m_bMaxStatementCacheSize_IsUserDefined = m_bMaxStatementCacheSize_IsUserDefined;
          m_oracleConnectionImpl.m_bSuppressGetDecimalInvalidCastException = m_bSuppressGetDecimalInvalidCastException;
          if (m_bDbOpenTelemetryTracing_setByApp == true)
          {
            string e2eVal = m_bDbOpenTelemetryTracing.ToString();
            // Compared without regard to case because bool.ToString yields "True" or "False".
            // Entries are written and flagged as modified only when the value actually changes.
            if (!string.Equals(e2eVal, m_oracleConnectionImpl.m_endToEndMetrics[7], StringComparison.OrdinalIgnoreCase))
            {
              m_bE2EMetricsChangedByClient = true;
              m_oracleConnectionImpl.m_endToEndMetrics[7] = e2eVal;
              m_oracleConnectionImpl.m_endToEndMetricsModified[4] = true;
              m_oracleConnectionImpl.m_endToEndMetricsModified[7] = String.Equals(e2eVal, Boolean.TrueString,
                StringComparison.OrdinalIgnoreCase);
            }
          }

          // Pipelining needs a negotiated TTC version of 18 or higher. Below that it is forced off
          // whatever the application asked for.
          if (m_oracleConnectionImpl.m_marshallingEngine.NegotiatedTTCVersion < 18)
          {
            m_oracleConnectionImpl.m_bPipelining = false;
          }
          else
          {
            m_oracleConnectionImpl.m_bPipelining = m_bPipelining;
          }
          //Create queues if used
          if (m_oracleConnectionImpl.m_bPipelining)
          {
            // The queues live on the pooled session and are created only on the first pipelined
            // checkout; SemaphoreSlim(1) admits a single writer at a time.
            if (m_oracleConnectionImpl.m_writeQueue == null)
              m_oracleConnectionImpl.m_writeQueue = new SemaphoreSlim(1);
            if (m_oracleConnectionImpl.m_readQueue == null)
              m_oracleConnectionImpl.m_readQueue = new AsyncSynchronizerEvent(true);
          }
          // A timeout set on this connection overrides the configured default.
          m_oracleConnectionImpl.m_serviceRelocationTimeout = m_serviceRelocationTimeout != null ? m_serviceRelocationTimeout :
          ConfigBaseClass.m_serviceRelocationTimeout;
          m_oracleConnectionImpl.m_bUseClientInitiatedCQN = m_bUseClientInitiatedCQN;
        }

        // take the snapshot of the server-side statement cache size when connection object is created
        if (m_oracleConnectionImpl != null)
          m_statementCacheSizeSnapshot = m_oracleConnectionImpl.m_statementCache != null
            ? m_oracleConnectionImpl.m_statementCache.m_maxCacheSize : 0;
        //Assign this new password to the cs if it has been modified
        if (m_opaqueNewPassw != null)
          m_cs.m_opaquePassw = m_opaqueNewPassw;

        m_bWallet_PasswModified = false;

        //Remember whether an OS user is required, now that the session is established
        if ((m_cs.m_bUserIdSet == true && m_cs.m_userId == "/" && m_accessToken == null) ||
          (m_cs.m_bProxyUserIdSet == true && m_cs.m_proxyUserId == "/" && m_accessToken == null))
        {
          // The first successful open records on both ConnectionString instances whether the
          // session used NTS. When it did not, the previous instance adopts the pool manager id,
          // so later opens from it reach the same pool.
          if (m_previousCS.m_osUserRequired_set == false || m_cs.m_osUserRequired_set == false)
          {
            if (m_oracleConnectionImpl != null)
            {
              bool bNTS = m_oracleConnectionImpl.NTS;
              m_previousCS.m_osUserRequired = bNTS;
              m_cs.m_osUserRequired = bNTS;
              if (bNTS == false)
                m_previousCS.m_pmId = m_cs.m_pmId;
              m_previousCS.m_osUserRequired_set = true;
              m_cs.m_osUserRequired_set = true;
            }
          }
        }

        if (false == m_cs.m_bDeadObject && false == m_cs.m_bPooled
          && m_originalConnectionString != null &&
          m_originalConnectionString.Length > 0 && false == m_cs.m_bPooled)
          OracleInternal.ConnectionPool.ConnectionString.m_conStringPool.Put(m_cs);

        // after this point nobody from the outside SHOULD have a reference to it, or user will hang( proxy)
        // this keeps a strong ref to m_cs until we are done with connection
        if (m_cs.m_pm == null)
          m_cs.m_pm = m_oracleConnectionImpl.m_pm;

        // pmCS comes from the pool manager's ConnectionString, and the opaque passwords below are
        // read from it.
        pmCS = m_cs.m_pm.m_cs;

        //Populate our own OracleString type password to avoid unnecessary marshalling
        m_opaquePassw = pmCS.m_opaquePassw;
        m_opaqueProxyPassw = pmCS.m_opaqueProxyPassw;

        //Sets it from new OracleImpl if it has not been set by this connection object yet
        if (m_oracleConnectionImpl.m_pm.m_serverVersion != null)
          m_serverVersion = m_oracleConnectionImpl.m_pm.m_serverVersion;
        else
          m_serverVersion = m_oracleConnectionImpl.GetServerVersion();

        // The earlier state is captured before the switch to Open so the state change event can
        // report both values.
        ConnectionState beforeState = m_connectionState;
        // only after this is the connection open
        m_connectionState = ConnectionState.Open;

        //Set flag which is read by event handler for subscribing to calls in DataProvider
        //Need not be done for SoftConnects
        Oracle.ManagedDataAccess.Client.OracleConnection.m_bAtLeastOneConOpen = true;

        //validate passw
        m_passwValidated = true;

        // Once a connection has opened with it, the token configuration can no longer be changed.
        if (m_tokenConfiguration != null)
          m_tokenConfiguration.IsReadOnly = true;

        // to avoid gc (once is Open, no need to keep more than 1 ref to ConnectionString
        if (m_cs.m_persistSecurityInfo == false)
          m_originalConnectionString = null;

        // normalization for 9i code
        m_isDb10gR2OrHigher = m_oracleConnectionImpl.m_isDb10gR2OrHigher;
        m_isDb11gR1OrHigher = m_oracleConnectionImpl.m_isDb11gR1OrHigher;
        m_isDb12cR1OrHigher = m_oracleConnectionImpl.m_isDb12cR1OrHigher;

        //raise open event by proxy
        OracleConnectionOpenEventArgs openEventArgs;

        // HardConnect is reported for a newly created session and SoftConnect for one reused from
        // the pool.
        if (m_oracleConnectionImpl.IsNewConnection)
          openEventArgs = new
            OracleConnectionOpenEventArgs(m_proxy, Oracle.ManagedDataAccess.Client.OracleConnectionOpenReason.HardConnect);
        else
          openEventArgs = new
            OracleConnectionOpenEventArgs(m_proxy, Oracle.ManagedDataAccess.Client.OracleConnectionOpenReason.SoftConnect);

        //raise open event
        if (EndUserSecurityContextProvider == null)
          EndUserSecurityContextProvider = EndUserSecurityContextProviderDependenciesFactory.
            EndUserSecurityContextProviderFactory?.CreateProvider(m_proxy);
        OnConnectionOpen(openEventArgs);

        //stop the flushTimer
        if (m_oracleConnectionImpl.m_flushPiggybackTimer != null)
          m_oracleConnectionImpl.m_flushPiggybackTimer.Change(-1, -1);

        //now that connected, should the logon session be set for recovery
        try
        {
          // Application Continuity is set up only when it is enabled and the failover type is
          // Transaction or TransactionTAC; every other case gets TAF.
          if (m_cs.m_applicationContinuity &&
            (null != m_oracleConnectionImpl.FailoverTypeValue &&
              ((int)OracleFailOverType.Transaction == (int)m_oracleConnectionImpl.FailoverTypeValue ||
              ((int)OracleFailOverType.TransactionTAC == (int)m_oracleConnectionImpl.FailoverTypeValue))))
          {
            m_oracleConnectionImpl.InitializeAC(m_proxy, m_connReplacement,
              (m_oracleConnectionImpl.m_mtsTxnCtx != null ? m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType
              : OracleInternal.MTS.MTSTxnType.None), !m_oracleConnectionImpl.m_bPickedFromResourcePool);
          }
          else
          {
            if (ProviderConfig.m_bTraceLevelPrivate == true)
              Trace.Write(OracleTraceLevel.Private, OracleTraceTag.None, OracleTraceClassName.OracleConnection,
                OracleTraceFuncName.Open, this.TraceObj, "Application Continuity (AC/TAC) NOT Enabled on the connection");
            m_oracleConnectionImpl.InitializeTAF(m_proxy);
            // we only send begin request in following cases
            // 1)   if Database support RBLF
            // 2)   if this is not new connection from pool
            // 3)   if connection recovery is not in progress
            if (m_oracleConnectionImpl.m_pm.m_bSvrSupportRequestBoundary &&
              !m_oracleConnectionImpl.m_bPickedFromResourcePool &&
              (m_connReplacement == 0))
            {
              m_oracleConnectionImpl.BeginRequest();
            }
          }
        }
        finally
        {
          // The flag is cleared even if initialization throws, so it describes only the checkout
          // that just happened.
          m_oracleConnectionImpl.m_bPickedFromResourcePool = false;
        }


        // When AC is enabled and a session transaction priority was set, replay is disabled for
        // this connection.
        if (m_bSessionTxnPrioritySet && OracleConnection.ACEnabled(m_proxy))
        {
          OracleFailoverMgrImpl.DisableReplayByApplicationCall(this.m_proxy, "set_TransactionPriority");
        }
        if (m_oracleConnectionImpl != null)
        {
          // The isolation level is read from the session, and a new transaction object is created
          // on every open even when the session is reused.
          m_isolationLevel = m_oracleConnectionImpl.m_currentIsolationLvl;
          //create a new instance of connection impl per connection object
          //keep a reference in impl class
          //we use reference, a new connection impl may be created using same connection
          //string.
          m_oracleConnectionImpl.m_oracleTransactionImpl = new
           OracleTransactionImpl(m_oracleConnectionImpl, m_isolationLevel);

          //if a transaction is enlisted and enlist='true' in connection string, we should
          //not bother about the autocommit property the user has set through the connection
          //object. In all other cases we should honor the autoCommit value.
          if (!(Transaction.Current != null && m_cs.m_enlist == OracleInternal.Common.Enlist.True))
            m_oracleConnectionImpl.SetAutoCommit(m_autoCommit);
        }

        // Enlistment happens only when the session has no MTS context or its transaction type is
        // None.
        if ((m_cs.m_enlist == OracleInternal.Common.Enlist.True)
          && Transaction.Current != null)
        {
          // If OracleConnectionImpl is OracleLocalTransaction, do RegisterVolatile
          // only if the connection is not defected. If the connection is defected,
          // we need to do OracleLocalTransaction.Prepare/Commit as we cannot
          // do the rollback of OracleLocalTransaction during connection dispose.
          if (m_oracleConnectionImpl.m_mtsTxnCtx == null ||
            (m_oracleConnectionImpl.m_mtsTxnCtx != null && m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType ==
            OracleInternal.MTS.MTSTxnType.None))
          {
            if (m_bDoNotEnlist == false)
              OracleInternal.MTS.MTSRMManager.CCPEnlistTransaction(m_oracleConnectionImpl,
                Transaction.Current, m_proxy);
          }
        }
        // The last enlisted transaction is recorded whenever enlist is true and an ambient
        // transaction exists, even when enlistment above was skipped.
        if ((m_cs.m_enlist == OracleInternal.Common.Enlist.True) && (Transaction.Current != null))
        {
          //set the last enlisted transaction
          m_oracleConnectionImpl.m_lastEnlistedTransaction = Transaction.Current;
        }
        if (m_oracleConnectionImpl != null)
          //set connection attribute on server to properly identify client on v$session
          m_oracleConnectionImpl.AlterSessionOnConnect(m_proxy);

        // Sharding settings are applied here only to sessions reused from the pool.
        if (m_oracleConnectionImpl != null && !(m_oracleConnectionImpl.IsNewConnection))
        {
          //existing connection from pool
          //if sharding parameters are set then check
          //if chunk changed for the instance then
          //we need to fetch the new chunk from server
          if (m_shardingInstanceInfos != null)
          {
            foreach (InstanceInfo ii in m_shardingInstanceInfos)
            {
              // The first instance whose name matches wins; when none matches, the chunk keeps its
              // earlier value.
              if (ii.InstanceName.Equals(m_oracleConnectionImpl.InstanceName))
              {
                //fetch sharding topology info from the client
                m_shardingChunk = ii.ChunkName;
                m_shardingChunkId = ii.ChunkId;
                break;
              }
            }
          }
          if (m_ShardingKeyB64 != null || m_SuperShardingKeyB64 != null)
          {
            if (m_shardingChunk != null)
            {
              //fetch sharding info from the
              //sharding instances if not null
              m_oracleConnectionImpl.SetShardingInfoForPiggyback(m_ShardingKeyB64, m_SuperShardingKeyB64, m_shardingChunk);
            }
          }
        }


        if (m_proxy.m_stateChangeEventHandler != null)
        {
          RaiseStateChange(beforeState, m_connectionState);
        }


        if (ProviderConfig.m_bTraceLevelPrivate == true)
        {
          // A proxy session id of -1 means there is no proxy session, so only the end-user session
          // is traced.
          if (m_oracleConnectionImpl.m_pxyUserSessionId == -1)
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.CP, OracleTraceClassName.OracleConnection,
              OracleTraceFuncName.Open, this.TraceObj, "(GET) " +
              "(ENDSID=" + m_oracleConnectionImpl.m_endUserSessionId +
              ":" + m_oracleConnectionImpl.m_endUserSerialNum + ")");
          else
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.CP, OracleTraceClassName.OracleConnection,
              OracleTraceFuncName.Open, this.TraceObj, "(GET) " +
              "(ENDSID=" + m_oracleConnectionImpl.m_endUserSessionId +
              ":" + m_oracleConnectionImpl.m_endUserSerialNum + ")" +
              "(PXYSID=" + m_oracleConnectionImpl.m_pxyUserSessionId +
              ":" + m_oracleConnectionImpl.m_pxyUserSerialNum + ")");
        }

        if (m_oracleConnectionImpl != null)
        {
          m_implId = m_oracleConnectionImpl.GetHashCode();
          m_sessionId = m_oracleConnectionImpl.m_endUserSessionId;

          // Secure CQN requires both a database major version of at least
          // MIN_DBVER_FOR_CIC_BASED_CQN and client-initiated CQN.
          m_oracleConnectionImpl.m_bCanUseSecureCQN = m_majorVersion >= MIN_DBVER_FOR_CIC_BASED_CQN &&
            UseClientInitiatedCQN;
        }
      }
      catch (Exception e)
      {
        // The error is traced, and the rethrow keeps the original stack.
        OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
          OracleTraceClassName.OracleConnection, OracleTraceFuncName.OpenInternal, TraceObj, e);
        throw;
      }
      finally
      {
        // These are throw-away credentials, only for opening the connection
        m_opaqueNewPassw = null;
        //Remove the references to the string list objects
        string[] siiCopy = m_shardingInstances;

        // Sharding lists are cleared on every exit, so each open has to supply them again. The
        // copy above keeps the instance names available for the exit trace.
        m_shardingInstances = null;
        m_shardingInstanceInfos = null;

        // this variable should be null so two conn object could not get same conn from pool
        try
        {
          m_criteriaTag = null;
        }
        catch { }

        if (m_oracleConnectionImpl != null)
        {
          // Set on both the success and failure paths.
          m_oracleConnectionImpl.m_bCheckIfAlterSessionReqd = true;
        }

        if (ProviderConfig.m_bTraceLevelPublic == true)
          Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleConnection,
            OracleTraceFuncName.OpenInternal, TraceObj, "(conid=" + m_id.ToString() +
            ") (state=" + m_connectionState.ToString() +
            ") (sessid=" + m_sessionId.ToString() +
            ") (implid=" + m_implId.ToString() +
            ") (pooling=" + (m_cs != null && m_cs.m_pooling == true ? "T" : "F") +
            ") (autoCommit=" + (m_autoCommit ? "T" : "F") +
            ") " + Trace.GetCPInfo(m_oracleConnectionImpl, null, null, null, true, true, siiCopy));
      }
    }  // Open

  }// ConnectionInternal
}//ServiceObjects
