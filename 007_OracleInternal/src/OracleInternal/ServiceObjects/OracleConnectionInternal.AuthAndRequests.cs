/*
 * Resolves authentication and cloud-identity settings for a connection, and guards its transaction
 * mode and request boundaries. Each setting is taken from the first source that has a value. The
 * order is: a value the application set on this object, then, for token settings, a
 * connection-string value in m_cs, then the ConnectionOption field, then its SNOConfig, then the
 * global OracleConfiguration default. The transaction members check explicit, distributed and
 * sessionless transaction state before changing AutoCommit or starting a sessionless transaction.
 * BeginRequest, EndRequest and CheckImplicitRequestBoundary delegate to m_oracleConnectionImpl and
 * reassign it from BeginRequest's return value, so callers must re-read that field afterwards.
 */
using System;
using System.ComponentModel;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.MTS;
using OracleInternal.Network;

namespace OracleInternal.ServiceObjects
{
    internal partial class OracleConnectionInternal
    {
        /// <summary>
        /// Resolves the token mode by precedence, then filters it against the connection string's
        /// user layout. When connOption is null and neither the app nor the connection string set a
        /// mode, the result stays Disabled. The user-layout filter only runs when m_cs is non-null;
        /// with no connection string, the resolved mode is returned unchanged.
        /// </summary>
        internal OracleTokenAuth GetTokenAuthenticationInternal(ConnectionOption connOption = null)
        {
         OracleTokenAuth result = OracleTokenAuth.Disabled;
         if(m_bTokenAuth_setByApp)
         {
          result = m_tokenAuth;
         }
         else if(m_cs != null && m_cs.m_bTokenAuthSet)
         {
          result = m_cs.m_tokenAuthCS;
         }
         else if(connOption != null)
         {
          string value = null;
          // An empty TokenAuth is treated like null, so the SNOConfig value is used instead.
          if (!string.IsNullOrEmpty(connOption.TokenAuth))
          {
           value = connOption.TokenAuth;
          }
          else
          {
           value = connOption.SNOConfig.TokenAuthentication;
          }
          if (!string.IsNullOrEmpty(value))
          {
           // A value that does not parse raises error 25714 instead of falling back to the global
           // default.
           if (!HelperClass.GetTokenAuthEnumFromString(value, out result))
           {
            throw new OracleException(25714, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(25714));
           }
          }
          else
          {
           // The global default applies only when both the option field and SNOConfig are null or
           // empty.
           result = OracleConfiguration.TokenAuthentication;
          }
         }

         // Disable token auth if it's not associated with any token.
         if (m_cs != null)
         {
          // For non-interactive modes, including Disabled, only two layouts keep the mode. Either
          // User Id is "/" with no proxy user or proxy password set, or User Id is something else
          // and Proxy User Id is "/". For example, User Id=scott with no proxy fails the third
          // clause and returns Disabled. User Id=scott with Proxy User Id=/ passes all four
          // clauses.
          if ((result != OracleTokenAuth.OciInteractive && result != OracleTokenAuth.AzureInteractive && result != OracleTokenAuth.AzureDeviceCode) &&
               (!m_cs.m_bUserIdSet ||
                (m_cs.m_userId == "/" && (m_cs.m_bProxyUserIdSet || m_cs.m_bProxyPasswSet)) ||
                (m_cs.m_userId != "/" && (!m_cs.m_bProxyUserIdSet || m_cs.m_proxyUserId != "/")) ||
                (m_cs.m_bProxyUserIdSet && (m_cs.m_proxyUserId != "/" || m_cs.m_userId == "/"))))
          {
              return OracleTokenAuth.Disabled;
          }

          // Interactive and device-code modes are dropped when no User Id is given. They are also
          // dropped when a password is set without a proxy user, or when both proxy user and proxy
          // password are set. A User Id with no password and no proxy keeps the mode.
          if ((result == OracleTokenAuth.OciInteractive || result == OracleTokenAuth.AzureInteractive || result == OracleTokenAuth.AzureDeviceCode) &&
              (!m_cs.m_bUserIdSet ||
               (m_cs.m_bPasswSet && !m_cs.m_bProxyUserIdSet) ||
               (m_cs.m_bProxyUserIdSet && m_cs.m_bProxyPasswSet)))
          {
              return OracleTokenAuth.Disabled;
          }
         }

         return result;
        }

        /// <summary>
        /// Uses the same precedence as the token mode. Unlike GetTokenAuthenticationInternal,
        /// connOption is dereferenced without a null test once the app and connection-string values
        /// are absent, so callers must pass a real option in that case.
        /// </summary>
        internal string GetTokenLocationInternal(ConnectionOption connOption)
        {
         if (m_bTokenLocation_setByApp)
         {
          return m_tokenLocation;
         }
         else if (m_cs != null && m_cs.m_bTokenLocationSet)
         {
          return m_cs.m_tokenLocationCS;
         }

         string locationValue = null;
         // An empty option value falls through to SNOConfig, and an empty SNOConfig value falls
         // through to OracleConfiguration.TokenLocation.
         if (!string.IsNullOrEmpty(connOption.TokenLocation))
         {
          locationValue = connOption.TokenLocation;
         }
         else
         {
          locationValue = connOption.SNOConfig.TokenLocation;
         }
         if (!string.IsNullOrEmpty(locationValue))
         {
          return locationValue;
         }
         else
         {
          return OracleConfiguration.TokenLocation;
         }
        }

        /// <summary>
        /// Has no connection-string level. An app-set value wins, otherwise the option, SNOConfig
        /// and global default are tried in turn.
        /// </summary>
        internal OraclePasswordAuth GetPasswordAuthenticationInternal(ConnectionOption connOption)
        {
         if (m_bPasswAuth_setByApp)
         {
          return m_passwAuth;
         }
         else
         {
          string passwAuthValue = null;
          if (!string.IsNullOrEmpty(connOption.PasswAuth))
          {
           passwAuthValue = connOption.PasswAuth;
          }
          else
          {
           passwAuthValue = connOption.SNOConfig.PasswAuthentication;
          }
          if (!string.IsNullOrEmpty(passwAuthValue))
          {
           // Matching ignores case, so "azure_token" yields AzureToken. Any non-empty string other
           // than the three accepted names throws 25714.
           if (string.Equals(passwAuthValue, "OCI_TOKEN", StringComparison.OrdinalIgnoreCase))
           {
            return OraclePasswordAuth.OciToken;
           }
           else if (string.Equals(passwAuthValue, "AZURE_TOKEN", StringComparison.OrdinalIgnoreCase))
           {
            return OraclePasswordAuth.AzureToken;
           }
           else if (string.Equals(passwAuthValue, "PASSWORD_VERIFIER", StringComparison.OrdinalIgnoreCase))
           {
            return OraclePasswordAuth.PasswordVerifier;
           }
           else
           {
            throw new OracleException(25714, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(25714));
           }
          }
          else
          {
           // Reached only when both the option and SNOConfig values are null or empty.
           return OracleConfiguration.PasswordAuthentication;
          }
         }
        }

        /// <summary>
        /// Uses the same three-tier fallback after the app-set override as the other OCI getters. A
        /// string returned here is never empty unless the global default itself is empty.
        /// </summary>
        internal string GetOCIIamUrlInternal(ConnectionOption connOption)
        {
         if (m_bOciIamUrl_setByApp)
         {
          return m_ociIamUrl;
         }
         else
         {
          string iamUrlValue = null;
          // The connection option's field beats SNOConfig even when both are set.
          if (!string.IsNullOrEmpty(connOption.OCIIAMURL))
          {
           iamUrlValue = connOption.OCIIAMURL;
          }
          else
          {
           iamUrlValue = connOption.SNOConfig.OciIamUrl;
          }
          if (!string.IsNullOrEmpty(iamUrlValue))
          {
           return iamUrlValue;
          }
          else
          {
           return OracleConfiguration.OciIamUrl;
          }
         }
        }

        /// <summary>
        /// Tenancy follows the identical order: app-set value, option field, SNOConfig,
        /// OracleConfiguration.
        /// </summary>
        internal string GetOCITenancyInternal(ConnectionOption connOption)
        {
         if (m_bOciTenancy_setByApp)
         {
          return m_ociTenancy;
         }
         else
         {
          string tenancyValue = null;
          // A null or empty option field falls through to SNOConfig.
          if (!string.IsNullOrEmpty(connOption.OCITenancy))
          {
           tenancyValue = connOption.OCITenancy;
          }
          else
          {
           tenancyValue = connOption.SNOConfig.OciTenancy;
          }
          if (!string.IsNullOrEmpty(tenancyValue))
          {
           return tenancyValue;
          }
          else
          {
           return OracleConfiguration.OciTenancy;
          }
         }
        }

        /// <summary>
        /// Compartment follows the identical order: app-set value, option field, SNOConfig,
        /// OracleConfiguration.
        /// </summary>
        internal string GetOciCompartmentInternal(ConnectionOption connOption)
        {
         if (m_bOciCompartment_setByApp)
         {
          return m_ociCompartment;
         }
         else
         {
          string compartmentValue = null;
          // A null or empty option field falls through to SNOConfig.
          if (!string.IsNullOrEmpty(connOption.OCICompartment))
          {
           compartmentValue = connOption.OCICompartment;
          }
          else
          {
           compartmentValue = connOption.SNOConfig.OciCompartment;
          }
          if (!string.IsNullOrEmpty(compartmentValue))
          {
           return compartmentValue;
          }
          else
          {
           return OracleConfiguration.OciCompartment;
          }
         }
        }

        /// <summary>
        /// Database follows the identical order: app-set value, option field, SNOConfig,
        /// OracleConfiguration.
        /// </summary>
        internal string GetOciDatabaseInternal(ConnectionOption connOption)
        {
         if (m_bOciDatabase_setByApp)
         {
          return m_ociDatabase;
         }
         else
         {
          string dbValue = null;
          // A null or empty option field falls through to SNOConfig.
          if (!string.IsNullOrEmpty(connOption.OCIDatabase))
          {
           dbValue = connOption.OCIDatabase;
          }
          else
          {
           dbValue = connOption.SNOConfig.OciDatabase;
          }
          if (!string.IsNullOrEmpty(dbValue))
          {
           return dbValue;
          }
          else
          {
           return OracleConfiguration.OciDatabase;
          }
         }
        }

        /// <summary>
        /// No app-set override exists for the configuration file. Resolution starts at the
        /// connection option and ends at the global default.
        /// </summary>
        internal string GetOciConfigurationFileInternal(ConnectionOption connOption)
        {
         string dbValue = null;
         if (!string.IsNullOrEmpty(connOption.OciConfigFile))
         {
          dbValue = connOption.OciConfigFile;
         }
         else
         {
          dbValue = connOption.SNOConfig.OciConfigurationFile;
         }
         if (!string.IsNullOrEmpty(dbValue))
         {
          return dbValue;
         }
         else
         {
          return OracleConfiguration.OciConfigurationFile;
         }
        }

        /// <summary>
        /// The profile, like the configuration file, has no app-set override. Option, SNOConfig and
        /// global default are tried in that order.
        /// </summary>
        internal string GetOciProfileInternal(ConnectionOption connOption)
        {
         string profileValue = null;
         if (!string.IsNullOrEmpty(connOption.OciProfile))
         {
          profileValue = connOption.OciProfile;
         }
         else
         {
          profileValue = connOption.SNOConfig.OciProfile;
         }
         if (!string.IsNullOrEmpty(profileValue))
         {
          return profileValue;
         }
         else
         {
          return OracleConfiguration.OciProfile;
         }
        }


        internal UrlProviderType ConnStrType
        {
            get
            {
                return m_connStrProviderType;
            }
        }

        internal UrlConnInfo UrlConnInfo
        {
            get
            {
                return m_urlConnInfo;
            }
        }

        internal bool IsUrlConnStrType
        {
            get
            {
                // Classification is delegated to ConnectionString's static helper, based on the
                // stored provider type.
                return OracleInternal.ConnectionPool.ConnectionString.IsUrlConnStrType(m_connStrProviderType);
            }
        }

        internal bool IsStandardConnStrType
        {
            get
            {
                // Uses the same stored provider type as IsUrlConnStrType, passed to the matching
                // standard-type helper.
                return OracleInternal.ConnectionPool.ConnectionString.IsStandardConnStrType(m_connStrProviderType);
            }
        }

        /// <summary>
        /// Copies settings held in the URL connection info onto m_proxy, with bOverride passed
        /// through unchanged. It does nothing when either object is missing.
        /// </summary>
        internal void PopulateConnPropertiesFromConfig(bool bOverride)
        {
            if (UrlConnInfo != null && m_proxy != null)
            {
                UrlConnInfo.PopulateConnProperties(m_proxy, bOverride);
            }
        }

        /// <summary>
        /// This value is maintained internally and does not call IDbConnection.BeginTransaction.
        /// </summary>
        public bool AutoCommit
        {
            // While connected, the impl's flag is the live value. Before that, the locally cached
            // m_autoCommit is reported.
            get
            {
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (m_oracleConnectionImpl != null)
                {
                    return m_oracleConnectionImpl.m_autoCommit;
                }
                else
                {
                    return m_autoCommit;
                }
            }

            // Rejects the change in a fixed order: explicit BeginTransaction, then enlistment in a
            // System.Transactions transaction, then a sessionless transaction. Each case throws
            // InvalidOperationException, after tracing if private tracing is on.
            set
            {
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (m_oraTransaction != null)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Trace.Write(OracleTraceLevel.Private,
                                    OracleTraceTag.Error,
                                    OracleTraceClassName.OracleConnection,
                                    OracleTraceFuncName.AutoCommit,
                                    TraceObj,
                                    "Cannot set AutoCommit property when the connection is in an explicit txn through BeginTransaction");
                    }

                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_EXPLICIT_TRANSACTION));
                }

                // A non-None MTS transaction type means the connection is enlisted, implicitly or
                // explicitly.
                if (m_oracleConnectionImpl != null &&
                    m_oracleConnectionImpl.m_mtsTxnCtx != null &&
                    m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Trace.Write(OracleTraceLevel.Private,
                                    OracleTraceTag.Error,
                                    OracleTraceClassName.OracleConnection,
                                    OracleTraceFuncName.AutoCommit,
                                    TraceObj,
                                    "Cannot set AutoCommit property when the connection is enlisted (either implicitly or explicitly) in a distributed txn");
                    }

                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
                }

                if (IsAssociatedWithSessionlessTransaction)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Trace.Write(OracleTraceLevel.Private,
                                    OracleTraceTag.Error,
                                    OracleTraceClassName.OracleConnection,
                                    OracleTraceFuncName.AutoCommit,
                                    TraceObj,
                                    "Cannot set AutoCommit property when the connection is in an explicit txn through BeginSessionlessTrasnaction() or ResumeTransaction");
                    }

                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_SESSIONLESS_TRANSACTION));
                }

                // The server session is only touched when an impl exists and the value actually
                // changes. Setting the same value again does nothing beyond refreshing the cache.
                if (m_oracleConnectionImpl != null &&
                    m_oracleConnectionImpl.m_autoCommit != value)
                {
                    // Turning AutoCommit on from off first commits through Commit(null). Work done
                    // while it was off is committed before the impl switches mode.
                    if (m_oracleConnectionImpl.m_autoCommit == false &&
                        value == true)
                    {
                        this.Commit(null);
                    }

                    m_oracleConnectionImpl.SetAutoCommit(value);
                }

                // The cache is updated even with no impl, so the getter reports this value until a
                // connection impl exists.
                m_autoCommit = value;
            }
        }


        // Returns true when the connection is in any kind of transaction
        public bool IsInTransaction
        {
         // Returns true if any of four conditions hold: a native server transaction, an explicit
         // OracleTransaction, a System.Transactions enlistment, or a sessionless transaction. With
         // no impl it returns false, even if m_oraTransaction is set.
         get
         {
          if (this.m_disposed)
          {
           throw new ObjectDisposedException(GetType().Name);
          }

          bool result = false;

          if(m_oracleConnectionImpl != null)
          {
           bool bNativeTxn = m_oracleConnectionImpl.CurrentlyInTransaction;
           bool bDotNetTxn = (m_oracleConnectionImpl.m_mtsTxnCtx != null &&
                   m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None);
           bool bSessionlessTxn = IsAssociatedWithSessionlessTransaction;

           if(bNativeTxn || m_oraTransaction != null || bDotNetTxn || bSessionlessTxn)
           {
            result = true;
           }          
          }

          return result;
         }
        }


        /// <summary>
        /// Signals failure only by throwing, and returns false when every check passes. The checks
        /// run in order: database support via connImpl, explicit transaction, distributed
        /// enlistment, sessionless association, then an open native transaction. Each failure
        /// raises the error matching that state.
        /// </summary>
        internal bool VerifyCanStartSessionlessTxnCriteria(OracleConnectionImpl connImpl)
        {
         if (!connImpl.SupportSessionlessTransaction)
         {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
           Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
               OracleTraceFuncName.VerifyConnNonTxnState, TraceObj, "Database does not support sessionless transaction");
          }

          // Unsupported servers get OracleException 26207, unlike the other cases, which throw
          // InvalidOperationException.
          throw new OracleException(26207, string.Empty, string.Empty,
              OracleStringResourceManager.GetErrorMesgWithErrCode(26207));
         }

         if (GetTransaction() != null)
         {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
           Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
               OracleTraceFuncName.VerifyConnNonTxnState, TraceObj, "Connection is in an explicit transaction through BeginTransaction()");
          }
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_EXPLICIT_TRANSACTION));
         }

         if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_mtsTxnCtx != null && 
             m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != OracleInternal.MTS.MTSTxnType.None)
         {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
           Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
               OracleTraceFuncName.VerifyConnNonTxnState, TraceObj, "Connection is enlisted to System.Transaction");
          }

          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION));
         }

         if (IsAssociatedWithSessionlessTransaction)
         {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
           Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
               OracleTraceFuncName.VerifyConnNonTxnState, TraceObj,
               "Connection is in an explicit transaction through BeginSessionlessTransaction() or ResumeTransaction");
          }

          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_SESSIONLESS_TRANSACTION));
         }

         // This last check reads m_oracleConnectionImpl rather than the connImpl argument.
         if (m_oracleConnectionImpl.CurrentlyInTransaction == true)
         {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
           Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection,
               OracleTraceFuncName.VerifyConnNonTxnState, TraceObj, "Connection is currently in a transaction");
          }
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_TXNED));
         }

         return false;
        }


        /// <summary>
        /// Setting the value of this property to true causes GetDecimalInvalidCastException and GetInt32InvalidCastException
        /// to not be thrown on getting incompatible decimal or integer values respectively from the database. 
        /// The getters return an invalid value instead.
        /// </summary>
        [Category("Data")]
        [Description(@"")] 
        public bool SuppressGetDecimalInvalidCastException
        {
            // Reading is allowed in any state except after disposal.
            get
            {
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return m_bSuppressGetDecimalInvalidCastException;
            }
            set
            {
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                // The flag can only change while the connection is not Open. Changing it while
                // Open raises message 50090 naming the property.
                if (m_connectionState == System.Data.ConnectionState.Open)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SuppressGetDecimalInvalidCastException"));
                }
                this.m_bSuppressGetDecimalInvalidCastException = value;
                // Records that the application chose the value explicitly, separate from the value
                // itself.
                m_SuppressGetDecimalInvaldCastException_setByApp = true;
            }
        }

        /// <summary>
        /// Setting this property to true will cause all the Provider specific types to return a string value that is nls sensitive
        /// when ToString[I] or ToString[IFormatProvider] is called on the instance of their type.
        /// </summary>
        [Category("Data")]
        [Description(@"")]
        public bool ProviderTypeNLSSensitiveToString
        {
            // Reading is allowed in any state except after disposal.
            get
            {
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                return m_bProviderTypeNLSSensitiveToString;
            }
            set
            {
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                // The same not-Open rule and 50090 message apply as for
                // SuppressGetDecimalInvalidCastException.
                if (m_connectionState == System.Data.ConnectionState.Open)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "ProviderTypeNLSSensitiveToString"));
                }
                this.m_bProviderTypeNLSSensitiveToString = value;
                // Marks the value as set by the application.
                m_ProviderTypeNLSSensitiveToString_setByApp = true;

            }
        }

        /// <summary>
        /// Prepares the server and client to execute an application request.
        /// </summary>
        internal void BeginRequest(bool bInvokedByApp)
        {
            // The impl's BeginRequest may hand back a different impl, so the field is reassigned
            // from its return value. Here the first argument is false, while the implicit boundary
            // path passes true.
            if (m_oracleConnectionImpl != null)
            {
                m_oracleConnectionImpl = m_oracleConnectionImpl.BeginRequest(false, true, bInvokedByApp);
            }
        }

        /// <summary>
        /// Delegates the request end to the impl. For an explicit end (bImplicit false) on a
        /// DRCP-enabled pool, it then releases an attached pooled server process. An implicit end
        /// leaves the process attached.
        /// </summary>
        internal void EndRequest(bool bImplicit, bool bInvokedByApp)
        {
            if (m_oracleConnectionImpl != null)
            {
                m_oracleConnectionImpl.EndRequest( bImplicit, bInvokedByApp ) ;

                if( !bImplicit &&
                    DrcpType.True == m_oracleConnectionImpl.m_pm.m_cs.m_drcpEnabled &&
                    m_oracleConnectionImpl.bDRCPServerProcessAttached )
                {
                    m_oracleConnectionImpl.DetachServerProcess(null , false);
                }
            }
        }

        public void DisableReplay()
        { 
          // Throws on a closed connection. An open connection with no impl silently does nothing.
          if (State == ConnectionState.Closed)
            throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));

          if (m_oracleConnectionImpl != null)
          {
           m_oracleConnectionImpl.DisableReplay();
          }
        }

        /// <summary>
        /// Decides whether an auto Application Continuity boundary can be placed now. When it can,
        /// it ends the current request and begins a new one, then returns true. It returns false
        /// when AC is not auto or the replay lifecycle is CONN_DEAD. It also returns false when the
        /// last call left a transaction active, the session state cannot be restored, handles are
        /// still open, or replay was externally disabled.
        /// </summary>
        internal bool CheckImplicitRequestBoundary()
        {
            if (ProviderConfig.m_bTraceLevelPrivate)
            {
                Trace.Write(OracleTraceLevel.Private,
                OracleTraceTag.AC | OracleTraceTag.FailoverBasic,
                OracleTraceClassName.OracleConnection,
                OracleTraceFuncName.CheckImplicitRequestBoundary,
                this.TraceObj);
            }

            bool bImplicitRequest = false;

            try
            {
             if (m_oracleConnectionImpl != null &&
                 m_oracleConnectionImpl.m_failoverMgrImpl != null &&
                 m_oracleConnectionImpl.m_failoverMgrImpl.m_isAutoAC &&
                 m_oracleConnectionImpl.m_failoverMgrImpl.m_lifecycle != OracleFailoverMgrImpl.ReplayLifecycle.CONN_DEAD)
             {
              // The end-of-call status comes from the marshalling engine and reflects the most
              // recent server round trip.
              long eocStatus = m_oracleConnectionImpl.m_marshallingEngine.m_endOfCallStatus;

              if (ProviderConfig.m_bTraceLevelPrivate)
              {
               Trace.Write(OracleTraceLevel.Private,
                           OracleTraceTag.AC,
                           OracleTraceClassName.OracleConnection,
                           OracleTraceFuncName.Open,
                           TraceObj,
                           "CheckImplicitRequestBoundary EOCS: " + eocStatus);
              }

              // Tests bit 0x2 of the status. For example, 0x3 & 0x2 = 0x2, so a local transaction
              // is active and no boundary is placed. With 0x1, 0x1 & 0x2 = 0, so checking
              // continues.
              if ((eocStatus & 0x00000002 /* EOCS_FLAG_ACTIVE_STATE */) == 0x00000002 /* EOCS_FLAG_ACTIVE_STATE */)
              {
               if (ProviderConfig.m_bTraceLevelPublic)
               {
                Trace.Write(OracleTraceLevel.Public,
                            OracleTraceTag.AC,
                            OracleTraceClassName.OracleConnection,
                            OracleTraceFuncName.Open,
                            TraceObj,
                            "CheckImplicitRequestBoundary(): No implicit RB since local active txn detected");
               }

               return bImplicitRequest;
              }

              // An unrestorable session state blocks the boundary even without an active
              // transaction.
              if ((m_oracleConnectionImpl.m_failoverMgrImpl.m_isAutoAC == true) &&
                   m_oracleConnectionImpl.IsStateUnrestorable())
             {
              if (ProviderConfig.m_bTraceLevelPublic)
              { 
               Trace.Write(OracleTraceLevel.Public,
                           OracleTraceTag.AC,
                           OracleTraceClassName.OracleConnection,
                           OracleTraceFuncName.Open,
                           TraceObj,
                           "CheckImplicitRequestBoundary(): No implicit RB since session state non-restorable");
              }

              return bImplicitRequest;
             }

             // Any open reader, ref cursor or other tracked object blocks the boundary, as does an
             // externally disabled lifecycle.
             if ((m_oracleConnectionImpl.m_failoverMgrImpl.m_isAutoAC == true) &&
                 this.HasNoOpenHandles() &&
                  OracleFailoverMgrImpl.ReplayLifecycle.EXTERNALLY_DISABLED != m_oracleConnectionImpl.m_failoverMgrImpl.m_lifecycle)
             {
              if (ProviderConfig.m_bTraceLevelPrivate)
              {
               Trace.Write(OracleTraceLevel.Private,
                           OracleTraceTag.AC,
                           OracleTraceClassName.OracleConnection,
                           OracleTraceFuncName.Open,
                           TraceObj,
                           "CheckImplicitRequestBoundary(): detected implicit RB, do EndRequest followed by BeginRequest");
              }

              bImplicitRequest = true;
                   
              // The end-user security context is captured before ending the request, so it can be
              // reapplied on whichever impl BeginRequest returns.
              OracleEndUserSecurityContext securityCtx = this.m_proxy.m_securityCtx;
                   
              // End the current request
              m_oracleConnectionImpl.EndRequest(true , false);

              // Begin a new request; the connection impl may have been replaced,
              // so requery it
              m_oracleConnectionImpl = m_oracleConnectionImpl.BeginRequest(true, true , false);

              // set the security context in the connection
              if ( securityCtx != null )
                m_proxy.SetEndUserSecurityContext(securityCtx);
             }
             else
             {
              if (ProviderConfig.m_bTraceLevelPrivate)
              {
               Trace.Write(OracleTraceLevel.Private,
                           OracleTraceTag.AC,
                           OracleTraceClassName.OracleConnection,
                           OracleTraceFuncName.Open,
                           TraceObj,
                           "CheckImplicitRequestBoundary(): NO Implicit RB possible");
              }
             }
            } // if(m_oracleConnectionImpl != null)
            else
            {
             if (ProviderConfig.m_bTraceLevelPrivate)
             {
              Trace.Write(OracleTraceLevel.Private,
                          OracleTraceTag.AC,
                          OracleTraceClassName.OracleConnection,
                          OracleTraceFuncName.Open,
                          TraceObj,
                          "Implicit RB not checked/possible");
             }
            }
        }
        finally
        {
         // Runs on every exit, including the early returns, so the return trace is always paired
         // with the entry trace.
         if (ProviderConfig.m_bTraceLevelPrivate)
         {
          Trace.Write(OracleTraceLevel.Private,
                      OracleTraceTag.AC | OracleTraceTag.Return,
                      OracleTraceClassName.OracleConnection,
                      OracleTraceFuncName.CheckImplicitRequestBoundary,
                      this.TraceObj);
         }
        }

        return bImplicitRequest;
        }

        /// <summary>
        /// Scans the impl's weak references and reports false at the first object that still counts
        /// as open. It returns true when there is no impl or the list is empty. Closed readers,
        /// readers with a cursor id of 0 or below, ref cursors whose reader was handed off, and
        /// transactions are skipped.
        /// </summary>
        internal bool HasNoOpenHandles()
        {
         if (ProviderConfig.m_bTraceLevelPrivate)
         {
          Trace.Write(OracleTraceLevel.Private,
                          OracleTraceTag.AC | OracleTraceTag.FailoverBasic,
                          OracleTraceClassName.OracleConnection,
                          OracleTraceFuncName.HasNoOpenHandles,
                          this.TraceObj);
         }

         Boolean bRet = true;
         Object obj = null;

         try
         {
          if (m_oracleConnectionImpl != null && m_oracleConnectionImpl.listofWeakReferenceObj.Count > 0)
          {
           if (ProviderConfig.m_bTraceLevelPrivate)
           {
            Trace.Write(OracleTraceLevel.Private,
                        OracleTraceTag.AC,
                        OracleTraceClassName.OracleConnection,
                        OracleTraceFuncName.HasNoOpenHandles,
                        TraceObj,
                        "listofWeakReferenceObj.Count: " + m_oracleConnectionImpl.listofWeakReferenceObj.Count);
           }

           for (int i = 0; i < m_oracleConnectionImpl.listofWeakReferenceObj.Count; i++)
           {
            // A collected target yields null, which matches none of the type tests below and falls
            // to the final else, so it counts as open.
            obj = m_oracleConnectionImpl.listofWeakReferenceObj[i].Target;

            if (ProviderConfig.m_bTraceLevelPrivate)
            {
             Trace.Write(OracleTraceLevel.Private,
                         OracleTraceTag.AC,
                         OracleTraceClassName.OracleConnection,
                         OracleTraceFuncName.HasNoOpenHandles,
                         TraceObj,
                         string.Format("listofWeakReferenceObj[{0}]: {1}", i, m_oracleConnectionImpl.listofWeakReferenceObj[i].GetType()));
            }

            // A reader is skipped if either condition holds. For example, a reader with m_closed
            // false and m_cursorId 0 is skipped, while m_cursorId 5 with m_closed false stops the
            // scan and returns false.
            if (obj is OracleDataReaderImpl)
            {
             // A DR is defined in the cache but is closed or invalid
             if (((OracleDataReaderImpl)obj).m_closed == true ||
                 ((OracleDataReaderImpl)obj).m_cursorId <= 0)
             {
              continue;
             }
  
             bRet = false;
             break;
            }
            else if (obj is Oracle.ManagedDataAccess.Types.OracleRefCursor)
            {
             // Once its reader has been given out, the ref cursor itself is not treated as an open
             // handle.
             if (((Oracle.ManagedDataAccess.Types.OracleRefCursor)obj).m_bReaderGivenToRefCursor == true)
             {
              continue;
             }

             bRet = false;
             break;
            }
            else if (obj is OracleTransactionImpl)
            {
             // Transactions do not count as open handles
            }
            else
            {
             // Any other tracked type, such as a command or LOB, blocks the boundary.
             bRet = false;
             break;
            }
           }
          }
         }
         finally
         {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
           Trace.Write(OracleTraceLevel.Private,
                       OracleTraceTag.AC | OracleTraceTag.Return,
                       OracleTraceClassName.OracleConnection,
                       OracleTraceFuncName.HasNoOpenHandles,
                       TraceObj,
                       "Returning: " + bRet);
          }
         }

         return bRet;
        }

        /// <summary>
        /// Stores the session state on the impl. It does nothing when there is no impl.
        /// </summary>
        internal void SetDatabaseSessionState(TTC.DatabaseSessionState dbSessionState)
        {
            if ( m_oracleConnectionImpl != null )
                m_oracleConnectionImpl.m_sessionStateOut = dbSessionState;
        }
        
        public void FlushCache()
        {
        }
    }
}
