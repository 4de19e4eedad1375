/*
 * Opens, closes, disposes and enlists OracleConnection objects, and gets and sets their connection
 * string, through static methods that read and write the connection's internal fields directly.
 * set_ConnectionString parses the string into m_cs and drops cached credentials. Open then
 * validates state, fills in pool-matching criteria, gets an OracleConnectionImpl from
 * OracleConnectionDispenser (or, for a context connection, through OpenExtprocConnection), checks
 * the native open result and copies server and session details back onto the connection. Close
 * releases readers, cursors and any pending local transaction, decides whether the physical
 * connection may be reused, and in its finally block resets the criteria that Open filled in.
 * Dispose calls Close, and the two enlist methods attach an open connection to a
 * System.Transactions transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.EnterpriseServices;
using System.Threading;
using System.Runtime.InteropServices;
using System.Transactions;
using System.Collections;
using OracleInternal;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.MTS;
using System.Security.Permissions;
using System.Security;
using Oracle.DataAccess.Client;

#pragma warning disable 618, 162, 109, 1717

namespace Oracle.DataAccess.Client {
    unsafe internal static class OracleConnectionCCP {

        //===========================================================
        // get_StatementCacheSize
        //
        // description : gets the current runtime statement cache size
        //               note that the return value is not same as m_cs.statementCacheSize
        //===========================================================
        internal static int get_StatementCacheSize(OracleConnection con) {
            // Defaults to 0, but every branch below overwrites it, either from the native context
            // or from the cached m_stmtCacheSize.
            int iCacheSize = 0;

            // The size is read live from the native context only when the dispenser's
            // m_bOCIAutoTuning flag is on and the connection is neither closed nor disposed. In
            // every other case the cached m_stmtCacheSize is returned. That cached value comes
            // from the connection string in set_ConnectionString, or from the value context at the
            // end of Open.
            if (OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.m_bOCIAutoTuning == true && con.m_state != ConnectionState.Closed && con.m_disposed == false) {
                try  {
                    // A live native read also refreshes m_stmtCacheSize, so a later read on the
                    // closed connection returns the last tuned size. Without native handles, the
                    // cached value is used unchanged.
                    if (con.m_opoConCtx != null && con.m_opoConCtx.opsConCtx != IntPtr.Zero) {
                        OpsCon.GetStatementCacheSize(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx, out iCacheSize);
                        con.m_stmtCacheSize = iCacheSize;
                    }
                    else {
                        iCacheSize = con.m_stmtCacheSize;
                    }
                }
                catch(Exception e) {
                    // A failed native read is not passed to the caller: the cached size is
                    // returned, and the exception is only traced when tracing is on.
                    iCacheSize = con.m_stmtCacheSize;
                    if ( ConfigBaseClass.m_TraceLevel != 0 ) OraTrace.TraceExceptionInfo(e);
                }
                return iCacheSize;
            }
            else {
                return con.m_stmtCacheSize;
            }
        }

        //===========================================================
        // get_ConnectionString
        //
        // description : Used for getting the connection string
        //               If password is validated and security info is not persisted,
        //               return the password-less connection string
        //===========================================================
        internal static string get_ConnectionString(OracleConnection con) {
            // The full string, or string.Empty when none was ever set, is returned in two cases:
            // before a successful Open has set m_passwValidated, or whenever Persist Security Info
            // is on. After validation without persistence, only the password-less form is exposed.
            // Open also nulls m_conString in that case, so this branch has nothing else to return.
            if( !con.m_passwValidated || 
                (con.m_cs != null && con.m_cs.m_persistSecurityInfo) ) {
                // the default value for ConnectionString is string.Empty
                if( con.m_conString == null )
                    return string.Empty;
                else
                    return con.m_conString;
            }
            else {
                // when password has been validated, return the password-less connection string
                // if passwless connection string is not available return string.Empty for backward compatibility
                if (con.m_cs == null || con.m_cs.m_passwlessConString == null) {
                    // With no parsed string, or no password-less form on it, the getter returns
                    // string.Empty rather than null.
                    return string.Empty;
                }
                return con.m_cs.m_passwlessConString;
            }
        }//get_connection_string

        //===========================================================
        // Set_ConnectionString
        //
        // description : Sets the connection string.
        //===========================================================                
        internal static void set_ConnectionString(OracleConnection con, string value, OracleAccessToken m_accessToken = null) {
            // The string cannot change while the connection is Open. Callers must Close first, or
            // InvalidOperationException is thrown.
            if( con.m_state == ConnectionState.Open ) {
                throw new InvalidOperationException(
                    OpoErrResManager.GetErrorMesg(ErrRes.CON_STR_NOT_UPDATABLE));
            }

            // String inequality compares values, so assigning an equal string is a no-op. It keeps
            // the parsed object, cached passwords and the m_passwValidated flag untouched.
            if( value != con.m_conString ) {
                // The previous string and parsed object are saved so that a failure in parsing or
                // in building the permission restores both together before the exception is
                // rethrown.
                string saveConString = con.m_conString;
                ConnectionString saveCS = con.m_cs;

                // null is stored as string.Empty, matching what the getter returns for an unset
                // string.
                if( value != null )
                    con.m_conString = value;
                else
                    con.m_conString = string.Empty;

                try {
                    // Parsing runs through ConnectionString.GetCS with the connection's credential
                    // and the optional access token. A null or empty value clears m_cs instead,
                    // and Open then rejects the connection because m_cs is null.
                    if( ! string.IsNullOrEmpty(value) )
                        con.m_cs = ConnectionString.GetCS(con,
                                                          con.m_conString,
                                                          con.m_orclCredential,
                                                          m_accessToken,
                                                          true,
                                                          false);
                    else
                        con.m_cs = null;

                    // When permission demands are configured, the OraclePermission is cleared and
                    // rebuilt to allow exactly this connection string. Open later calls Demand on
                    // it before connecting.
                    if( ConfigBaseClass.m_DemandOraclePermission ) {
                        if( con.m_orclPermission == null )
                            con.m_orclPermission = new OraclePermission(PermissionState.None);

                        con.m_orclPermission.Clear();
                        con.m_orclPermission.Add(value, "", KeyRestrictionBehavior.AllowOnly);
                    }
                }
                catch {
                    // Both fields are put back before rethrowing, so m_conString and m_cs never
                    // describe different strings after a failed assignment.
                    con.m_conString = saveConString;
                    con.m_cs = saveCS;
                    throw;
                }

                // For a context connection, lifetime and timeout become 0 and the parsed object is
                // marked modified after parsing. Open puts a parsed object into the shared
                // parsed-string pool only when that flag is false, so this object stays out of it.
                if (con.m_cs != null && con.m_cs.m_contextConnection) {
                    //Context connection is already open.
                    con.m_contextConnection = true;
                    con.m_cs.m_connectionLifetime = 0;
                    con.m_cs.m_connectionTimeout  = 0;
                    con.m_cs.m_bModifiedAfterParsing = true;
                }
                else
                    con.m_contextConnection = false;

                // The signature and opaque passwords belong to the previous string, so they are
                // dropped. Open recomputes the signature and copies new opaque passwords from the
                // pool manager after the dispenser hands back a connection.
                con.m_conSignature = 0;
                con.m_opaquePassw = null;
                con.m_opaqueProxyPassw = null;

                // Settings read often are copied from the parsed string onto the connection.
                // m_internalConStr is built by ConstructConString(null) and serves until Open
                // replaces it with the pool-manager id.
                if( con.m_cs != null ) {
                    con.m_dataSource    = con.m_cs.m_dataSource;
                    con.m_stmtCacheSize = con.m_cs.m_stmtCacheSize;
                    con.m_conTimeout    = con.m_cs.m_connectionTimeout;
                    con.m_dataSource    = con.m_cs.m_dataSource;
                    con.m_persist       = con.m_cs.m_persistSecurityInfo;

                    con.m_internalConStr = con.m_cs.ConstructConString(null);

                }

                // Clearing m_passwValidated makes the getter return the full string again until
                // the next successful Open. Clearing pmCS stops the next Open from passing the old
                // pool manager's parsed string to the dispenser.
                con.m_passwValidated = false;
                con.pmCS = null;

            }
        }//set_connection_string

        //===========================================================
        // get_ServerVersion
        //
        // description : Gets the server version
        //===========================================================                        
        internal static string get_ServerVersion (OracleConnection con) {
            // m_serverVersion is only filled in during Open, so reading it on a connection that is
            // not Open throws instead of returning a stale or null value.
            if(con.m_state == ConnectionState.Open)
                return con.m_serverVersion;
            else
                throw new InvalidOperationException();
        }//get_ServerVersion

        //===========================================================
        // Open()
        //
        // description : Creates a physical database connection.
        //===========================================================                
        internal static void Open(OracleConnection con) {
            // The entry trace here and the exit trace in the finally block bracket the whole
            // method, so a failed open is traced as well.
            if( ConfigBaseClass.m_TraceLevel != 0 )
                OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, new string[] {
                        " (ENTRY) OracleConnection::Open() " +
                        MELTALINTrace.GetCPInfo(con.m_oracleConnectionImpl, null, null, null, false, false) +
                        "\n" });

            bool bIsAborted = false;
            try {
                int iRetVal = -1;

                // Checks run in this order: disposed, already open, unusable connection string,
                // enlistment without the promotion API, permission demand, PDB/service pairing,
                // and self-tuning against auto-tuning. Each failure throws before the dispenser is
                // called.
                if( con.m_disposed ) {
                    throw new ObjectDisposedException(
                        con.GetType().Name);
                }

                if (con.m_state == ConnectionState.Open) {
                    throw new InvalidOperationException(
                        OpoErrResManager.GetErrorMesg(ErrRes.CON_ALREADY_OPEN));
                }

                // m_cs is null when the string was empty, and m_bInitilialized is false when
                // parsing did not finish. In either case there is nothing to connect with.
                if( con.m_cs == null || ! con.m_cs.m_bInitilialized )
                    throw new InvalidOperationException( OpoErrResManager.GetErrorMesg(
                        ErrRes.MELTALIN_INVALID_VALUE,
                        new string[] {"OracleConnection.ConnectionString"}) );

                // Enlist=true inside an ambient Transaction.Current is refused while
                // PSPEManager.s_bUseDotNetAPIForPromotion is false. EnlistTransaction and
                // EnlistDistributedTransaction apply the same flag.
                if( con.m_cs.m_enlist == Enlist.True &&
                    Transaction.Current != null &&
                    // Do not allow connection if the value of the UseDotNetAPIForPromotion parameter is
                    // set to false within a transaction scope
                    ! PSPEManager.s_bUseDotNetAPIForPromotion)
                    throw new InvalidOperationException( OpoErrResManager.GetErrorMesg(-1054) );

                // This demands the permission built by set_ConnectionString. When no permission
                // object exists, the demand is skipped even though demands are configured.
                if( ConfigBaseClass.m_DemandOraclePermission ) {
                    if( con.m_orclPermission != null )
                        con.m_orclPermission.Demand();
                }



                // Check user provided attributes
                if (string.IsNullOrEmpty(con.m_userProvidedPdbName) &&
                    ! string.IsNullOrEmpty(con.m_userProvidedServiceName))
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(-7501, new string[] { "PDBName", "ServiceName" }));

                //If the user has requested OCI Statement Caching via SelfTuning
                // = True, but OCI AutoTuning is not yet turned on (via
                // OracleConnection.StatementCache), then raise an error
                if(OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.m_bOCIAutoTuning == true && con.m_cs.m_selfTuning == true)
                    throw new OracleException(ErrRes.MELTALIN_OCI_AUTO_TUNING_INCOMPATIBLE);

                // From here, Open takes one of two paths: a conventional connection through the
                // pool dispenser, or a context connection through OpenExtprocConnection. Both
                // paths end by dispatching the open event.
                OracleConnectionOpenEventArgs oOracleConnectionOpenEventArgs = null;
                if (con.m_contextConnection == false) {
                    // Open conventional connection
                    if (con.m_bStartupShutdown)
                    {
                        // Startup/shutdown mode requires a DBA privilege. It is read from the
                        // credential object when one is set and otherwise from the connection
                        // string. With DBAPrivilege.NONE, the error is raised through HandleError
                        // and the open stops.
                        if (((con.m_cs.m_orclCredential != null) && (con.m_cs.m_orclCredential.m_dbaPrivilege == DBAPrivilege.NONE)) || ((con.m_cs.m_orclCredential == null) && (con.m_cs.m_dbaPrivilege == DBAPrivilege.NONE)))
                            OracleException.HandleError(1031, null, IntPtr.Zero, null, null);
                    }
                    if (con.m_bStartupShutdown)
                    {
                        // The parsed string is cloned before it is changed, so the instance that
                        // the shared parsed-string pool may hold is not altered. The clone has no
                        // timeout, pooling, statement cache, enlistment or self-tuning. It is
                        // marked modified, so the pool Put near the end of this method skips it.
                        con.m_cs = con.m_cs.Clone();
                        con.m_cs.m_bDBStartup        = true;
                        con.m_cs.m_connectionTimeout = 0; // zero means no timeout
                        con.m_cs.m_pooling           = false;
                        con.m_cs.m_stmtCacheSize     = 0;
                        con.m_cs.m_enlist            = Enlist.False;
                        con.m_cs.m_selfTuning        = false;
                        con.m_cs.m_bModifiedAfterParsing = true;

                        if (con.m_cs.m_bProxyUserIdSet)
                            con.m_cs.m_bModifiedAfterParsing = true;

                        if (con.m_cs.m_bProxyPasswSet)
                            con.m_cs.m_bModifiedAfterParsing = true;
                    }
                    else
                    {
                        // m_cs may still be the clone left by an earlier startup-mode Open, which
                        // has m_bDBStartup set, so the flag is cleared explicitly for a normal
                        // open.
                        con.m_cs.m_bDBStartup = false;
                    }

                    // A connection string that sets an OS user is rejected with
                    // NotSupportedException while OracleConnection.IsAvailable is true.
                    if( con.m_cs.m_osUser != null &&
                            OracleConnection.IsAvailable ) {
                        throw new NotSupportedException( OpoErrResManager.GetErrorMesg(
                            ErrRes.CLR_NOTSUPPORTED_DOTNET_SP) );
                    }

                    // With new password?
                    if( con.m_openWithNewPassw &&
                        con.m_opaqueNewPassw != null ) {
                        // The native value context is allocated only when needed. The new password
                        // is copied into unmanaged Unicode memory, and the finally block
                        // zero-frees it whether the open succeeds or fails.
                        if (con.m_opoConCtx.pOpoConValCtx == (OpoConValCtx *)0)
                        {
                            OpsCon.AllocValCtx(ref con.m_opoConCtx.pOpoConValCtx);
                        }

                        con.m_opoConCtx.pOpoConValCtx -> newPassw = 
                            con.m_opaqueNewPassw.MarshalUnicode();
                    }

                    //Copy values to m_criteria
                    con.m_criteriaConnCls = con.m_drcpConnectionClass;
                    
                    // Purity New sets m_bCriteriaDrcpPurityNew to 1. Otherwise the field keeps its
                    // value, which ResetAllCriteria sets back to 0 on every Close.
                    if (con.m_drcpPurity == OracleConnection.OracleDRCPPurity.New) 
                        con.m_bCriteriaDrcpPurityNew = 1;

                    //pdb doest match/missmatch/any(empty string), service any(empty string)/notany
                    //Note: make all the fields in small letter for case-insensitiveness
                    if (String.IsNullOrEmpty(con.m_userProvidedPdbName) == false ||
                        string.IsNullOrEmpty(con.m_userProvidedServiceName) == false ||
                        string.IsNullOrEmpty(con.m_userProvidedConEditionName) == false
                        || !string.IsNullOrEmpty(ConfigBaseClass.m_appEdition)
                        || con.m_opoConCtx.m_shardKey != null || con.m_opoConCtx.m_shardGroupKey != null) {
                        // The PDB and service criteria are trimmed and lower-cased so that pool
                        // matching ignores case; for example " SalesPDB " becomes "salespdb". A
                        // PDB name also sets m_serviceSwitchRequested, and without one the PDB
                        // criterion is null.
                        if (String.IsNullOrEmpty(con.m_userProvidedPdbName) == false) {
                            con.m_criteriaPdbName = con.m_userProvidedPdbName.Trim().ToLowerInvariant();
                            con.m_serviceSwitchRequested = true;
                        }
                        else
                            con.m_criteriaPdbName = null;

                        // The service criterion is normalised the same way as the PDB name. It is
                        // null when no service name was supplied.
                        con.m_criteriaServiceName = string.IsNullOrEmpty(con.m_userProvidedServiceName) == false ? con.m_userProvidedServiceName.Trim().ToLowerInvariant() : null;

                        // An edition named on the connection wins, and the configured application
                        // edition is used only when the connection gives none. Editions are
                        // trimmed but not lower-cased, so they match case-sensitively.
                        if (!string.IsNullOrEmpty(con.m_userProvidedConEditionName) || !string.IsNullOrEmpty(ConfigBaseClass.m_appEdition))
                        {
                            if (!string.IsNullOrEmpty(ConfigBaseClass.m_appEdition) && string.IsNullOrEmpty(con.m_userProvidedConEditionName))
                                con.m_criteriaEdition = ConfigBaseClass.m_appEdition.Trim();
                            else
                                con.m_criteriaEdition = con.m_userProvidedConEditionName.Trim();
                        }

                         // With a shard or shard-group key, the keys are initialised and copied
                         // into the criteria fields. The value context then records each key's
                         // presence as 1 or 0, and m_shardValCtx points at that same native
                         // context.
                         if (con.m_opoConCtx.m_shardKey != null || con.m_opoConCtx.m_shardGroupKey != null) {
                             con.InitializeShardingKeys(con);

                             con.m_shardKey = con.m_opoConCtx.m_shardKey;
                             con.m_shardGroupKey = con.m_opoConCtx.m_shardGroupKey;
                             if (con.m_opoConCtx.pOpoConValCtx == (OpoConValCtx*)0)
                             {
                                 OpsCon.AllocValCtx(ref con.m_opoConCtx.pOpoConValCtx);
                             }
                             if (con.m_opoConCtx.m_shardKey != null)
                                 con.m_opoConCtx.pOpoConValCtx->bShardKeySet = 1;
                             else
                                 con.m_opoConCtx.pOpoConValCtx->bShardKeySet = 0;

                             if (con.m_opoConCtx.m_shardGroupKey != null)
                                 con.m_opoConCtx.pOpoConValCtx->bShardGroupKeySet = 1;
                             else
                                 con.m_opoConCtx.pOpoConValCtx->bShardGroupKeySet = 0;

                             con.m_shardValCtx = con.m_opoConCtx.pOpoConValCtx;
                         }
                    }

                    //Copy i/p provided while starting/stopping DB in values to m_criteriaXYZ.
                    if (con.m_bStartupShutdown)
                    {
                        // The prelim-auth criterion is only ever turned on here; ResetAllCriteria
                        // turns it off again on Close.
                        con.m_bCriteriaPrelimAuthSession = true;
                    }


                    // The pool key is built once per parsed string from its pool-manager id and
                    // the connection's credential. An access token becomes part of the key only
                    // when no user id was set or the user id is "/". ValidateAdminValues rebuilds
                    // a key with this same rule.
                    if (con.m_cs.m_conPoolKey == null) {
                        OracleCredential osCr = null;
                        OracleAccessToken oAccessToken = null;

                        osCr = con.m_orclCredential;

                        if ((con.m_cs.m_bUserIdSet == false) || (con.m_cs.m_userId == "/")) {
                            oAccessToken = con.m_accessToken;
                        }

                        con.m_cs.m_conPoolKey = new ConnectionPoolId(con.m_cs.m_pmId, osCr, oAccessToken);
                    }
                    
                    // Allocate/retrieve non-pooled or pooled connection
                    con.m_oracleConnectionImpl = OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.Get(
                                                    con.m_cs,
                                                    con.m_cs.m_pm,
                                                    con.pmCS,
                                                    con.m_opaquePassw,
                                                    con.m_opaqueProxyPassw,
                                                    con,
                                                    false);

                    // The password-less string serves as the impl's pool name. The prelim-auth
                    // flag is then cleared on both the connection and the parsed string, once the
                    // dispenser has returned.
                    con.m_oracleConnectionImpl.poolName = con.m_cs.m_passwlessConString;
                    con.m_bPrelimAuthSession = con.m_cs.m_bPrelimAuthSession = false;

                    //If we found PR from any other connection pool then free the opsConValCtx allocated and copied
                    if (con.m_opoConCtx.pOpoConValCtx != (OpoConValCtx*)0 
                        && con.m_oracleConnectionImpl.pOpoConValCtx != (OpoConValCtx*)0
                        && con.m_opoConCtx.pOpoConValCtx != con.m_oracleConnectionImpl.pOpoConValCtx
                        && con.m_opoConCtx.GetType() != typeof(OracleConnectionImpl))
                    {
                        // When the dispenser's impl brings its own value context, the one
                        // allocated earlier on the temporary m_opoConCtx (for a new password or
                        // shard keys) is freed. This happens only when m_opoConCtx is not itself
                        // an OracleConnectionImpl and the two pointers differ, so a shared context
                        // is not freed.
                        OpsCon.FreeValCtx(ref con.m_opoConCtx.pOpoConValCtx);
                    }

                    // From here on, m_opoConCtx and m_oracleConnectionImpl are the same object, so
                    // either one reaches the native handles and value context.
                    con.m_opoConCtx = con.m_oracleConnectionImpl;

                    // The native open result is read from the value context filled in during Get.
                    // A result of 1 is passed to HandleError with the error context and then
                    // treated as success, so the open continues whenever HandleError returns.
                    iRetVal = con.m_oracleConnectionImpl.pOpoConValCtx -> OpsConOpenExResult;

                    if (iRetVal == 1 ) {
                        OracleException.HandleError(
                            1, con,
                            con.m_opoConCtx.opsErrCtx, con, null);
                        iRetVal = ErrRes.SUCCESS;
                    }

                    // Any other failure, or a session that did not begin, first sets bErrorOnOpen
                    // on the impl. Recoverable errors are then reported with the connection and
                    // the recoverable flag; non-recoverable ones are reported without them.
                    if( iRetVal != ErrRes.SUCCESS ||
                        con.m_oracleConnectionImpl.pOpoConValCtx -> SessionBegin != 1 ) {
                        con.m_oracleConnectionImpl.bErrorOnOpen = true;

                        // When the result code itself is success but SessionBegin is not 1, the
                        // SessionBegin value becomes the reported error number.
                        if( con.m_oracleConnectionImpl.pOpoConValCtx -> bIsRecoverable == 1 ) {
                            if( iRetVal != (int)ErrRes.SUCCESS ) {
                                OracleException.HandleError(
                                    iRetVal, (OracleConnection)con, null, 1);
                            }
                            else if (con.m_oracleConnectionImpl.pOpoConValCtx -> SessionBegin != 1) {
                                OracleException.HandleError(
                                    con.m_opoConCtx.pOpoConValCtx -> SessionBegin,
                                    (OracleConnection)con, null, 1);
                            }
                        }
                        else {
                            // Not recoverable
                            if (iRetVal == (int)ErrRes.SUCCESS) {
                                // Not recoverable, error code success & unexpected
                                OracleException.HandleError(
                                    con.m_oracleConnectionImpl.pOpoConValCtx -> SessionBegin,
                                    null, IntPtr.Zero, null, null);
                            }
                            else {
                                // Not recoverable, error happened
                                if (iRetVal != (int)ErrRes.SUCCESS &&
                                    con.m_oracleConnectionImpl.pOpoConValCtx -> bIsTimesTen != 0 &&
                                    !con.m_oracleConnectionImpl.opoConRefCtx.ttOpsConOpenErrMssg.Equals (String.Empty)) {
                                    // For a non-recoverable failure with bIsTimesTen set and a
                                    // non-empty ttOpsConOpenErrMssg, that message is thrown
                                    // directly as an OracleException attributed to "OpsConOpen".
                                    throw new OracleException(iRetVal, null, "OpsConOpen",
                                                              con.m_oracleConnectionImpl.opoConRefCtx.ttOpsConOpenErrMssg, 0);
                                }
                                else if (iRetVal == ErrRes.INT_ERR)
                                {
                                    // INT_ERR carries the context's exceptMsg as extra detail;
                                    // other codes are reported by number alone.
                                    OracleException.HandleError(iRetVal, null, IntPtr.Zero, (Object)con.m_opoConCtx.exceptMsg, null);
                                }
                                else {
                                    OracleException.HandleError(
                                        iRetVal, null, IntPtr.Zero, null, null);
                                }
                            }
                        }
                    }

                    // Update connection state
                    ConnectionState oldState = con.m_state;
                    // The state becomes Open before the post-open steps below. The StateChange
                    // event and the translation-profile check both read m_state as Open.
                    con.m_state = ConnectionState.Open;

                    if(con.m_opoConCtx.m_shardKey != null || con.m_opoConCtx.m_shardGroupKey != null)
                    {
                        // The native shard flag is enabled whenever either shard key was used for
                        // this open.
                        OpsCon.EnableShardFlag(con.m_opoConCtx.opsConCtx);
                    }

                    // The AC/TAF, MTS and RequestBegin steps run only when both the connection
                    // handle and the error handle exist.
                    if (con.m_opoConCtx.opsConCtx != IntPtr.Zero && con.m_opoConCtx.opsErrCtx != IntPtr.Zero) {
                        // Call AC/TAF specific methods if applicable
                        int retVal = 0;
                        OpsCon.IsACEnabled(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx, out retVal);
                        // When AC or TAF is on, the failover callback is registered once per
                        // pooled context, guarded by m_bFailoverCBRegistered. The pooled context's
                        // weak reference is then pointed at this connection, and the session info
                        // is saved in m_oraGlobClone.
                        if (1 == retVal || con.m_opoConCtx.IsTAFEnabled() ==  true) {
                            //Do AC/TAF specfic stuff
                            if (ConfigBaseClass.m_TraceLevel != 0) {
                                OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, " OracleConnection::Open() " + 
                                               "=> AC is Enabled\n");
                            }

                            if (con.m_opoConCtx.pooledConCtx.m_bFailoverCBRegistered == false) {
                                if (ConfigBaseClass.m_TraceLevel != 0) {
                                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, " OracleConnection::Open() " + 
                                                   "=> Registring for OCI FAILOVER Callback\n");
                                }

                                con.RegisterOCIFailoverCB();
                            }

                            //Update the weak GC reference in pooledConCtx. Without doing
                            //this AC will not work because we will always be referring to the 
                            //first connection object that we created and don't know about other 
                            //connection objects that will be created as a result of calling DBOpen().
                            con.m_opoConCtx.pooledConCtx.m_conWeakRef.Target = (object)con;
                            //Update the ora global clone
                            con.m_oraGlobClone = con.GetSessionInfo();
                        }

                        if (con.m_opoConCtx != null && 
                            con.m_opoConCtx.m_mtsTxnCtx != null &&
                            con.m_opoConCtx.m_mtsTxnCtx.m_txnType == MTSTxnType.Distributed) {
                            bIsAborted = true;
                        }


                        // appContinuity is copied from the parsed string on every open, so an impl
                        // reused from the pool takes the current connection's setting rather than
                        // the previous owner's.
                        if (con.m_cs.m_applicationContinuity == true) {
                            con.m_opoConCtx.appContinuity = 1;
                        }
                        else {
                            con.m_opoConCtx.appContinuity = 0;
                        }

                        //Do AC managemnet on open connection
                        if (con.m_opoConCtx.appContinuity == 1) {
                            //Currently for MTS we dont need to garantee mini-txn execution,
                            //hence we will Call RequestBegin() only for
                            //non-MTS cases currently
                            if (con.m_opoConCtx != null && 
                                con.m_opoConCtx.m_mtsTxnCtx != null &&
                                con.m_opoConCtx.m_mtsTxnCtx.m_txnType == MTSTxnType.None) {
                                // RequestBegin is called only when an MTS context exists with type
                                // None; with no MTS context at all, it is skipped. Its return code
                                // is checked in finally, so a non-success code raises through
                                // HandleError even when no exception was thrown.
                                try {
                                    if (ConfigBaseClass.m_TraceLevel != 0) {
                                        OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, " OracleConnection::Open() " + 
                                                       "=> Calling RequestBegin\n");
                                    }
                                    iRetVal = OpsCon.RequestBegin(
                                        con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx);
                                }
                                catch(Exception e) {
                                    if ( ConfigBaseClass.m_TraceLevel != 0 )
                                        OraTrace.TraceExceptionInfo(e);

                                    throw;
                                }
                                finally {
                                    if( iRetVal != (int)ErrRes.SUCCESS ) {
                                        OracleException.HandleError(iRetVal, con,
                                                                    con.m_opoConCtx.opsErrCtx, con, null);
                                    }
                                }
                            }//RequestBegin - AC specific
                        }
                    }

                    // Charset info is fetched once per value context. The flag is set after the
                    // call, so a failed fetch is tried again on the next open that uses the same
                    // context.
                    if( con.m_opoConCtx.pOpoConValCtx -> bCharSertInfoFetched == 0) {
                        if (ConfigBaseClass.m_TraceLevel != 0) {
                            OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, " OracleConnection::Open() " +
                                           "=> Getting Charset Info from DB for m_opoConCtx.opsConCtx = " + con.m_opoConCtx.opsConCtx.ToString());
                        }
                        OpsCon.GetCharsetInfo(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx);
                        con.m_opoConCtx.pOpoConValCtx -> bCharSertInfoFetched = 1; 
                    }

                    // Only a parsed string that was not changed after parsing, is not already
                    // pooled and came from a non-empty string is put into the shared parsed-string
                    // pool. Startup-mode clones and context strings fail the first test.
                    if( ! con.m_cs.m_bModifiedAfterParsing && 
                        ! con.m_cs.m_bPooled &&
                        con.m_conString != null && con.m_conString.Length > 0 ) {
                        ConnectionString.m_conStringPool.Put(con.m_cs);
                    }

                    // When the parsed string has no pool manager, it takes the impl's. The
                    // manager's parsed string and opaque passwords are then cached on the
                    // connection and passed back to the dispenser on the next Open.
                    if( con.m_cs.m_pm == null ) {
                        con.m_cs.m_pm = con.m_oracleConnectionImpl.m_pm;
                    }

                    con.pmCS = con.m_cs.m_pm.m_cs;
                    con.m_opaquePassw = con.m_cs.m_pm.m_cs.m_opaquePassw;
                    con.m_opaqueProxyPassw = con.m_cs.m_pm.m_cs.m_opaqueProxyPassw;

                    // The pool manager's cached server version is reused when present; otherwise,
                    // the impl is asked for it.
                    if (con.m_oracleConnectionImpl.m_pm.m_serverVersion != null)
                        con.m_serverVersion = con.m_oracleConnectionImpl.m_pm.m_serverVersion;
                    else
                        con.m_serverVersion = con.m_oracleConnectionImpl.GetServerVersion();

                    // Major, minor and patch-set versions are copied from the value context to
                    // both the connection and the impl in one chained assignment each.
                    con.m_oracleConnectionImpl.m_dbMajorVersion = con.m_majorVersion =  con.m_opoConCtx.pOpoConValCtx -> MajorVersion;
                    con.m_oracleConnectionImpl.m_dbMinorVersion = con.m_minorVersion =
                        con.m_opoConCtx.pOpoConValCtx -> MinorVersion;
                    con.m_oracleConnectionImpl.m_dbPatchsetVersion = con.m_PatchSetVersion = con.m_opoConCtx.pOpoConValCtx -> PatchSetVersion;

                    // Without Persist Security Info, the original string, which may hold the
                    // password, is discarded. After m_passwValidated is set below,
                    // get_ConnectionString returns the password-less form.
                    if (! con.m_cs.m_persistSecurityInfo)
                        con.m_conString = null;

                    con.m_isDb10gR2OrHigher = con.m_oracleConnectionImpl.m_isDb10gR2OrHigher;

                    // Enlistment in the ambient transaction happens only when Enlist=true,
                    // Transaction.Current exists, and the impl is not already in an MTS
                    // transaction (its context is null or has type None).
                    if( con.m_cs.m_enlist == Enlist.True && Transaction.Current != null ) {
                        if (con.m_oracleConnectionImpl.m_mtsTxnCtx == null ||
                            (con.m_oracleConnectionImpl.m_mtsTxnCtx != null &&
                             con.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType == MTSTxnType.None))
                            MTSRMManager.CCPEnlistTransaction(
                                con.m_oracleConnectionImpl, Transaction.Current, con);
                    }

                    // The ambient transaction is recorded even when the impl was already enlisted.
                    // Close and Dispose clear this record.
                    if( (con.m_cs.m_enlist == Enlist.True) &&
                        (Transaction.Current != null) ) {
                        // Remember Transaction so that
                        // the user can get the not-Enlisted-Transaction error message
                        con.m_lastEnlistedTransaction = Transaction.Current;
                    }



                    #region For Data Native Enhancements
                    // Session alteration runs for conventional connections once the impl is in
                    // place; the finally block sets m_bCheckIfAlterSessionReqd afterwards.
                    if (con.m_oracleConnectionImpl != null)
                    { 
                            con.m_oracleConnectionImpl.AlterSessionOnConnect(con);
                    }
                    #endregion

                    // For asynch I/O path
                    if ( con.m_oracleConnectionImpl != null ) {
                        // The impl's hash and end-user session id are cached for the asynchronous
                        // I/O path and appear in Close's trace lines. Close resets m_sessionId to
                        // 0.
                        con.m_implId = con.m_oracleConnectionImpl.GetHashCode();
                        con.m_sessionId = con.m_oracleConnectionImpl.m_endUserSessionId;
                    }

                    // Once connected, m_internalConStr switches from the constructed string to the
                    // pool-manager id; ValidateAdminValues requires it to be non-null.
                    con.m_internalConStr = con.m_cs.m_pmId;
                    // ConSignature is a counter on the value context. It wraps to 0 after
                    // Int32.MaxValue instead of overflowing, so a value of 2147483647 is followed
                    // by 0, not a negative number.
                    if (con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature == Int32.MaxValue)
                       con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature = 0;
                    else
                       con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature =
                             con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature + 1;

                    // The counter is added to the native handle value divided by 10000000000.0,
                    // and the hash of that double becomes m_conSignature. For example, counter 5
                    // with a handle value of 20000000000 gives 7.0, whose hash is stored.
                    double epsilon = con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature
                        + ((long) con.m_oracleConnectionImpl.opsConCtx / 10000000000.0);
                    con.m_conSignature = epsilon.GetHashCode();

                    // Self-tuning is kept only for non-startup connections that use pooling, and
                    // only while OracleConnection.IsAvailable is false. Startup-mode connections
                    // never self-tune.
                    if( ! con.m_bStartupShutdown ) {
                        con.m_oracleConnectionImpl.m_bSelfTuning = con.m_cs.m_selfTuning;
                        if(con.m_oracleConnectionImpl.m_bSelfTuning && 
                           (! con.m_cs.m_pooling || OracleConnection.IsAvailable) )
                           con.m_oracleConnectionImpl.m_bSelfTuning = false;
                    }
                    else
                        con.m_oracleConnectionImpl.m_bSelfTuning = false;

                    if (con.m_oracleConnectionImpl.m_bSelfTuning)
                        //Take this value only when it is not provided at connection string,
                        //since statement cache size could have been overwritten
                        //by connection made by other provider
                    {
                        // With self-tuning on, the statement-data table is created on first use.
                        // The cache size is then read again from the value context whether or not
                        // self-tuning is on.
                        con.m_stmtCacheSize = con.m_oracleConnectionImpl.pOpoConValCtx -> StmtCacheSize;
                        if(con.m_oracleConnectionImpl.m_statementData == null)
                            con.m_oracleConnectionImpl.m_statementData = new Hashtable();
                    }

                    // Do this always, harmless if set beforehands
                    con.m_stmtCacheSize  = con.m_oracleConnectionImpl.pOpoConValCtx -> StmtCacheSize;

                    // Fetch array poolers
                    if( ConfigBaseClass.m_fetchArrayPooling ) {
                        // Fetch and descriptor array poolers are created once per impl, when a
                        // native handle exists, and their function pointers are handed to the
                        // native layer. Exceptions from those calls are traced and rethrown.
                        if( con.m_oracleConnectionImpl.m_fetchArrayPooler == null &&
                            con.m_oracleConnectionImpl.opsConCtx != IntPtr.Zero ) {
                            con.m_oracleConnectionImpl.m_fetchArrayPooler = new FetchArrayPooler();
                            try {
                                OpsCon.SetFetchArrayGetFuncPtr(
                                    con.m_oracleConnectionImpl.opsConCtx,
                                    con.m_oracleConnectionImpl.m_fetchArrayPooler.m_pFetchArrayGet);
                            }
                            catch(Exception e) {
                                if ( ConfigBaseClass.m_TraceLevel != 0 )
                                    OraTrace.TraceExceptionInfo(e);

                                throw;
                            }
                        }

                        // Descriptor array poolers
                        if( con.m_oracleConnectionImpl.m_descArrayPooler == null &&
                            con.m_oracleConnectionImpl.opsConCtx != IntPtr.Zero ) {
                            con.m_oracleConnectionImpl.m_descArrayPooler = new DescriptorArrayPooler();
                            try {
                                OpsCon.SetDescArrayGetFuncPtr(
                                    con.m_oracleConnectionImpl.opsConCtx,
                                    con.m_oracleConnectionImpl.m_descArrayPooler.m_pDescArrayGet);

                                OpsCon.SetDescArrayPutFuncPtr(
                                    con.m_oracleConnectionImpl.opsConCtx,
                                    con.m_oracleConnectionImpl.m_descArrayPooler.m_pDescArrayPut);
                            }
                            catch(Exception e) {
                                if ( ConfigBaseClass.m_TraceLevel != 0 )
                                    OraTrace.TraceExceptionInfo(e);

                                throw;
                            }
                        }
                    }

                    // Update password valid flag
                    con.m_passwValidated = true;

                    // Cache some info from connSvcCtx for performance
                    con.m_serviceName  = con.m_oracleConnectionImpl.ServiceName;
                    // Database, domain, host and instance names are copied from the ref context so
                    // that later reads do not go through the impl.
                    con.m_databaseName = con.m_oracleConnectionImpl.opoConRefCtx.dbName;
                    con.m_databaseDomainName = con.m_oracleConnectionImpl.opoConRefCtx.dbDomainName;
                    con.m_hostName     = con.m_oracleConnectionImpl.opoConRefCtx.hostName;
                    con.m_instanceName = con.m_oracleConnectionImpl.opoConRefCtx.instanceName;
                    // metaPool is stored as 1 or 0 from the connection string's metadata-pooling
                    // flag.
                    con.m_opoConCtx.metaPool = (con.m_cs.m_metadataPooling == true ? 1 : 0);
                    String stfProfileName = null;
                    // Raise StateChange event
                    if( con.m_stateChangeEventHandler != null ) {
                        // StateChange is raised only after the names above are filled in, so a
                        // handler sees them on the connection.
                        con.RaiseStateChange(oldState, con.m_state);
                    }
                    if( (ConnectionState.Open == con.m_state) &&
                        (con.m_opoConCtx != null) &&
                        (con.m_opoConCtx.opsConCtx != IntPtr.Zero) &&
                        (con.m_opoConCtx.opsErrCtx != IntPtr.Zero) ) {
                        // A non-empty profile name from GetSqlTranslationProfile sets
                        // m_bSTFEnabled. An empty or null name leaves the flag as it was.
                        OpsCon.GetSqlTranslationProfile(con.m_opoConCtx.opsConCtx, 
                                              con.m_opoConCtx.opsErrCtx, 
                                              out stfProfileName);
                        if( ! String.IsNullOrEmpty(stfProfileName) ) {
                            con.m_bSTFEnabled = true;
                        }
                    }

                }
                else {
                    // Open external only context connection
                    if( ! OracleConnection.IsCtxConnAvailable ) {
                        // A context connection is opened only when
                        // OracleConnection.IsCtxConnAvailable is true; otherwise,
                        // InvalidOperationException is thrown.
                        throw new InvalidOperationException( OpoErrResManager.GetErrorMesg(
                            ErrRes.CLR_NOTSUPPORTED_NONORACLR_THREAD) );
                    }

                    ConnectionState oldState = con.m_state;
                    // OpenExtprocConnection creates a fresh impl and sets the state to Open. The
                    // impl is then aliased into m_opoConCtx, as on the pooled path.
                    con.OpenExtprocConnection();

                    con.m_opoConCtx = con.m_oracleConnectionImpl;
                    con.m_internalConStr = con.m_cs.m_pmId;

                    // Fetch array poolers
                    if (ConfigBaseClass.m_fetchArrayPooling) {
                        // The poolers are set up the same way as on the conventional path: once
                        // per impl, and only with a native handle.
                        if (con.m_oracleConnectionImpl.m_fetchArrayPooler == null &&
                            con.m_oracleConnectionImpl.opsConCtx != IntPtr.Zero) {
                            con.m_oracleConnectionImpl.m_fetchArrayPooler = new FetchArrayPooler();
                            try {
                                OpsCon.SetFetchArrayGetFuncPtr(
                                    con.m_oracleConnectionImpl.opsConCtx,
                                    con.m_oracleConnectionImpl.m_fetchArrayPooler.m_pFetchArrayGet);
                            }
                            catch (Exception e) {
                                if (ConfigBaseClass.m_TraceLevel != 0)
                                    OraTrace.TraceExceptionInfo(e);

                                throw;
                            }
                        }

                        // Descriptor array poolers
                        if (con.m_oracleConnectionImpl.m_descArrayPooler == null &&
                            con.m_oracleConnectionImpl.opsConCtx != IntPtr.Zero) {
                            con.m_oracleConnectionImpl.m_descArrayPooler = new DescriptorArrayPooler();
                            try {
                                OpsCon.SetDescArrayGetFuncPtr(
                                    con.m_oracleConnectionImpl.opsConCtx,
                                    con.m_oracleConnectionImpl.m_descArrayPooler.m_pDescArrayGet);

                                OpsCon.SetDescArrayPutFuncPtr(
                                    con.m_oracleConnectionImpl.opsConCtx,
                                    con.m_oracleConnectionImpl.m_descArrayPooler.m_pDescArrayPut);
                            }
                            catch (Exception e) {
                                if (ConfigBaseClass.m_TraceLevel != 0)
                                    OraTrace.TraceExceptionInfo(e);

                                throw;
                            }
                        }
                    }

                    // A context impl starts without a pooled context, so one is created from it.
                    // The trace call here has no trace-level check in front of it.
                    if (con.m_oracleConnectionImpl.pooledConCtx == null) {
                        OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, new String[] { " (POOL) OracleConnection::Open() : opoConCtx:" + con.m_oracleConnectionImpl.GetHashCode().ToString() +"; allocated new pooledConCtx\n" });
                        PooledConCtx.CopyOpoConCtx(con.m_oracleConnectionImpl);
                    }

                    // Raise StateChange event
                    if( con.m_stateChangeEventHandler != null ) {
                        con.RaiseStateChange(oldState, con.m_state);
                    }
                }

                // When the impl's connection handle is zero, the value kept in hiddenOpsConCtx is
                // copied back into opsConCtx before the open event is raised.
                if (con.m_oracleConnectionImpl != null &&
                    con.m_oracleConnectionImpl.opsConCtx == IntPtr.Zero)
                    con.m_oracleConnectionImpl.opsConCtx = con.m_oracleConnectionImpl.hiddenOpsConCtx;

                // Dispatch event when a connection is open
                oOracleConnectionOpenEventArgs = new OracleConnectionOpenEventArgs(con);
                // The open event is raised on both paths, after all state has been set, and only
                // when nothing above threw.
                con.OnConnectionOpen(oOracleConnectionOpenEventArgs);

                return;
            }
            catch(OracleException oe) {
                // Check for any translation
                if (con.m_opoConCtx != null && con.m_cs != null)
                {
                    // The first error's number may be replaced by a translated code looked up by
                    // data source and user id. -1 means there is no translation. The same
                    // exception object is then rethrown.
                    int newErrCode = ConfigBaseClass.GetSTFTranslatedErrorCode(con.m_cs.m_dataSource, con.m_cs.m_userId, oe.Errors[0].m_number);
                    if (-1 != newErrCode)
                       oe.Errors[0].m_number = newErrCode;
                }
                throw;
            }
            finally {
                // Unmanaged new-password memory is zeroed and freed on every exit, and the pointer
                // is cleared so that a second pass does not free it again.
                if( (OpoConValCtx*)0 != con.m_opoConCtx.pOpoConValCtx &&
                    IntPtr.Zero != con.m_opoConCtx.pOpoConValCtx -> newPassw ) {
                    Marshal.ZeroFreeGlobalAllocUnicode(
                        con.m_opoConCtx.pOpoConValCtx -> newPassw);
                    con.m_opoConCtx.pOpoConValCtx -> newPassw = IntPtr.Zero;
                }
                try {
                    // The tag criterion applies to a single Open, so it is cleared whatever the
                    // outcome.
                    con.m_criteriaTag = null;
                }
                catch{}
                if (con.m_oracleConnectionImpl != null) {
                    // Whenever an impl exists, m_bCheckIfAlterSessionReqd is set on the way out,
                    // whether the open succeeded or failed.
                    con.m_oracleConnectionImpl.m_bCheckIfAlterSessionReqd = true;
                }
                if (ConfigBaseClass.m_TraceLevel != 0)
                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                                   " (EXIT)  OracleConnection::Open() " +
                                   MELTALINTrace.GetCPInfo(con.m_oracleConnectionImpl, null, null, null, true, true) +
                                   "\n");
            }
        }//Open


        //===========================================================
        // OpenWithNewPassword()
        //
        // description : Changes database password as part of the
        //               physical database connection.
        //===========================================================
        internal static void OpenWithNewPassword(OracleConnection con) {
            // Context connections cannot change a password, so the call is refused with
            // NotSupportedException.
            if( con.m_contextConnection ) {
                throw new NotSupportedException( OpoErrResManager.GetErrorMesg(
                    ErrRes.CLR_NOTSUPPORTED_CTX_CONN) );
            }

            try {
                if( ConfigBaseClass.m_TraceLevel != 0 )
                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                                   " (ENTRY) OracleConnection::OpenWithNewPassword()\n");

                // The open uses a clone with m_bPooled false. On failure, the original parsed
                // string is restored; on success, the clone stays in m_cs. The new password
                // reaches the native layer through Open's m_openWithNewPassw and m_opaqueNewPassw
                // branch.
                ConnectionString saveCS = con.m_cs;
                con.m_cs = saveCS.Clone();
                con.m_cs.m_bPooled = false;
                try {                
                    con.Open();
                }catch {
                    con.m_cs = saveCS;
                    throw;
                }

                saveCS = null;
            }
            finally {
                if( ConfigBaseClass.m_TraceLevel != 0 )
                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                                   " (EXIT)  OracleConnection::OpenWithNewPassword()\n");
            }
        }//OpenWithNewPassword

        
        /// <summary>
        /// Returns every per-Open pool-matching field to its empty state. Names, tag, shard keys
        /// and the shard value-context pointer become null; flags become false; purity and the
        /// three criteria ids become 0; DRCP-enabled becomes -1. A null connection is ignored.
        /// Close calls this in its finally block, so the next Open starts from clean criteria.
        /// </summary>
        private static void ResetAllCriteria(OracleConnection con)
        {
            if (con != null)
            {
                con.m_criteriaConnCls = null;
                con.m_criteriaPdbName = null;
                con.m_criteriaServiceName = null;
                con.m_criteriaEdition = null;
                con.m_criteriaTag = null;
                con.m_bCriteriaMatchAnyTag = false;
                con.m_bCriteriaDrcpPurityNew = 0;
                con.m_criteriaDrcpEnabled = -1;
                con.m_shardKey = null;
                con.m_shardGroupKey = null;
                con.m_shardValCtx = null;
                con.m_criteriaIds[0] = 0;
                con.m_criteriaIds[1] = 0;
                con.m_criteriaIds[2] = 0;
                con.m_bBestMatchPRHasAllMustCrit = false;
                con.m_bBestMatchingPRHasReqTag = false;
                con.m_bfoundPRMatchingAllCrit = false;
                con.m_bNewConCreated = false;
                con.m_bCriteriaPrelimAuthSession = false;
                con.m_serviceSwitchRequested = false;
                con.m_fromMTS = false;
            }

        }

        //===========================================================
        // Close
        //
        // description : Closes the physical database connection.
        //===========================================================
        internal static void Close(OracleConnection con) {
            // The entry trace records id, state, session, impl and pooling before anything
            // changes, so it can be compared with the exit trace in finally.
            if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Close, "(conid=" + con.m_id + ") (state=" + con.m_state.ToString() + ") (sessid=" + con.m_sessionId.ToString() + ") (implid=" + con.m_implId.ToString() + ") (pooling=" + (con.m_cs != null && con.m_cs.m_pooling ? "T" : "F") + ") " + MELTALINTrace.GetCPInfo(con.m_oracleConnectionImpl, null, null, null, false, false));

            try {
                // The session id is cleared before the open check, so even a connection that was
                // already closed reports 0 afterwards.
                con.m_sessionId = 0;

                // Everything below runs only for an open connection. Closing a closed connection
                // just runs the finally block.
                if( ConnectionState.Open == con.m_state ) {
                    // retVal stays 1 while the physical connection can be reused. Any step that
                    // sets it to 0 leads to DeletionRequestor.HA being set on the impl, so it is
                    // not returned to the pool for reuse.
                    int retVal = 1;

                    if (con.m_oracleConnectionImpl != null)
                    {
                        // Any TAF failover-in-progress flag is cleared on the impl before cleanup
                        // starts.
                        con.m_oracleConnectionImpl.m_bTAFFailoverInProgress = false;
                    }

                    OracleDataReader[] dataReaderArr = null;

                    // Do DataReader cleanup
                    lock (con.m_DataReaderList.SyncRoot) {
                        // Readers are copied out and the list is cleared under SyncRoot. Each
                        // reader's Close then runs after the lock is released, so those calls do
                        // not hold the list lock.
                        if( con.m_DataReaderList.Count > 0 ) {
                            dataReaderArr = new OracleDataReader[con.m_DataReaderList.Count];
                            for (int i = 0; i < con.m_DataReaderList.Count; i++) {
                                dataReaderArr[i] = (OracleDataReader)con.m_DataReaderList[i];
                            }

                            con.m_DataReaderList.Clear();
                        }
                    }

                    if (dataReaderArr != null) {
                        for (int i = 0; i < dataReaderArr.Length; i++) {
                            if (dataReaderArr[i] != null) {
                                dataReaderArr[i].Close();
                                dataReaderArr[i] = null;
                            }
                        }
                        dataReaderArr = null;
                    }

                    // Release all ImplicitRefCursor
                    if (con.m_implicitRefCursorCtxList.Count > 0) {
                        // Count is checked once without the lock and again under it. Each implicit
                        // ref cursor context is cleared, and the list is emptied.
                        lock (con.m_implicitRefCursorCtxList.SyncRoot) {
                            if (con.m_implicitRefCursorCtxList.Count > 0) {
                                for (int i = 0; i < con.m_implicitRefCursorCtxList.Count; i++) {
                                    ImplicitRefCursorCtx oCon = (ImplicitRefCursorCtx)con.m_implicitRefCursorCtxList[i];
                                    oCon.ClearImplicitRefCursorCtx();
                                }
                                con.m_implicitRefCursorCtxList.Clear();
                            }
                        }
                    }

                    // The state change to Closed is made under m_syncTxnComplete, so code that
                    // locks that object sees either Open or Closed, never a partial change.
                    if (con.m_state == ConnectionState.Open) {
                        ConnectionState oldState = con.m_state;
                        lock (con.m_syncTxnComplete)
                        {
                            con.m_state = ConnectionState.Closed;
                        }

                        // For a proxy-user session, the UDT descriptor caches by name and by TDO
                        // are cleared.
                        if( con.m_opoConCtx.opoConRefCtx.proxyUserId != null &&
                            con.m_opoConCtx.opoConRefCtx.proxyUserId.Length > 0 ) {
                            if( con.m_opoConCtx.m_udtDescPoolerByName != null ) {
                                con.m_opoConCtx.m_udtDescPoolerByName.Clear();
                            }

                            if( con.m_opoConCtx.m_udtDescPoolerByTDO != null ) {
                                con.m_opoConCtx.m_udtDescPoolerByTDO.Clear();
                            }
                        }

                        // Raise StateChange event
                        if( con.m_stateChangeEventHandler != null ) {
                            con.RaiseStateChange(oldState, con.m_state);
                        }

                        //Reset each attribute, which are session specific
                        if (con.m_opoConCtx != null ) {
                            // Client id, module, action and client info on the shared ref context
                            // are blanked, so the next user of the pooled impl does not inherit
                            // them.
                            con.m_opoConCtx.opoConRefCtx.clientID = "";
                            con.m_opoConCtx.opoConRefCtx.moduleName = "";
                            con.m_opoConCtx.opoConRefCtx.actionName = "";
                            con.m_opoConCtx.opoConRefCtx.clientInfo = "";
                        }

                        //Make sure we reset the name of the metadata collection table to empty string
                        //That will ensure that if the application uses another connection to the
                        //same data source then it will not continue to read the metadata collection
                        //from the connection that the application closes

                        if (con.m_metaDataCollectionDS != null) {
                            // The metadata collection dataset is cleared, disposed and dropped, so
                            // another connection to the same source does not read this one's
                            // metadata.
                            con.m_metaDataCollectionDS.Clear();
                            con.m_metaDataCollectionDS.Dispose();
                            con.m_metaDataCollectionDS = null;
                        }
                    }

                    // Comp Txn
                    bool bTxnRolledBack = false;
                    // The pending-transaction check takes pooledConCtx.m_syncObject and then
                    // m_lock, and checks disposal again inside the first lock. The native handle
                    // is queried only while connected.
                    if (!con.m_contextConnection && con.m_opoConCtx != null &&
                           !con.m_opoConCtx.pooledConCtx.m_bOpsConCtxDisposed) {
                        lock (con.m_opoConCtx.pooledConCtx.m_syncObject) {
                            if (con.m_opoConCtx != null &&
                               !con.m_opoConCtx.pooledConCtx.m_bOpsConCtxDisposed)
                            {
                                lock (con.m_opoConCtx.m_lock)
                                {
                                    bool bIsInTxn = false;
                                    // Txn cannot be started without data communication: no need to create OracleTransaction
                                    // with a non-open connection
                                    if (con.m_opoConCtx.m_bConnected && con.m_opoConCtx.opsConCtx != IntPtr.Zero) {
                                        try {
                                            if (OpsConEx.IsInLocalTxn(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx) == 1)
                                                bIsInTxn = true;

                                        }
                                        catch (Exception e) {
                                            if (ConfigBaseClass.m_TraceLevel != 0)
                                                OraTrace.TraceExceptionInfo(e);

                                            throw;
                                        }
                                    }

                                    bool bMTSTxnExists = (con.m_oracleConnectionImpl.m_mtsTxnCtx != null &&
                                                        con.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != MTSTxnType.None);
                                    // A local transaction found on the server with no
                                    // OracleTransaction object and no MTS transaction is wrapped
                                    // in a new ReadCommitted OracleTransaction, so that the block
                                    // below can roll it back.
                                    if (bIsInTxn && con.m_oraTransaction == null && !bMTSTxnExists) {
                                        con.m_oraTransaction = new OracleTransaction(con,
                                                                                     System.Data.IsolationLevel.ReadCommitted, OTransMode.Stateful_NonLightWeight);
                                    }

                                    // A completed transaction is simply dropped. Otherwise, a
                                    // rollback is attempted. A failed rollback sets retVal to 0
                                    // and marks the impl with DeletionRequestor.HA. The field is
                                    // nulled in both cases.
                                    if (con.m_oraTransaction != null) {
                                        //Transaction already complete, we dont need to rollback
                                        if (con.m_oraTransaction.Completed) {
                                            con.m_oraTransaction = null;
                                        }
                                        else {
                                            try {
                                                bTxnRolledBack = true;
                                                con.m_oraTransaction.Rollback();
                                            }
                                            catch {
                                                retVal = 0;
                                                lock (con.m_oracleConnectionImpl)
                                                {
                                                    con.m_oracleConnectionImpl.m_deletionRequestor = DeletionRequestor.HA;
                                                }
                                            }
                                            finally {
                                                con.m_oraTransaction = null;
                                            }
                                        }

                                    }// bCompleteTxn
                                }
                            }
                        }
                    }


                    // Dispatch event when a connection is closed
                    if( con.listofWeakReferenceObj.Count > 0 ) {
                        // The close event is fired only when weak-reference listeners are
                        // registered.
                        con.FireConnectionCloseEvent();
                    }

                    // Check whether the connection is alive and,
                    // if so, get the server status

                    bool isServerDown = false;
                    // A dead connection is not reusable. For a live one with m_checkConStatus on,
                    // the server status is queried unless the server was reported down or a
                    // rollback was just attempted. An exception during the query is only traced.
                    if (!con.m_oracleConnectionImpl.IsConnectionAlive(ref isServerDown))
                    {
                        retVal = 0;
                    }
                    else if (ConfigBaseClass.m_checkConStatus && !isServerDown && !bTxnRolledBack) {
                        try {
                            if (con.m_opoConCtx != null && !con.m_opoConCtx.m_bOpsConCtxDisposed) {
                                lock (con.m_opoConCtx.m_syncObject) {
                                    if (con.m_opoConCtx != null && !con.m_opoConCtx.m_bOpsConCtxDisposed) {
                                        OpsCon.GetServerStatus(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx, out retVal);
                                    }
                                }
                            }
                        }
                        catch (Exception e) {
                            if (ConfigBaseClass.m_TraceLevel != 0)
                                OraTrace.TraceExceptionInfo(e);

                        }
                        // If the server is not available, mark that we should not return
                        // this connection to the pool
                        if (retVal == 0) {
                            lock (con.m_oracleConnectionImpl)
                            {
                                con.m_oracleConnectionImpl.m_deletionRequestor = DeletionRequestor.HA;
                            }
                        }

                    }

                    // Every path that set retVal to 0 ends here with the HA deletion mark, set
                    // while holding the impl's lock.
                    if (retVal == 0) {
                        lock (con.m_oracleConnectionImpl)
                        {
                            con.m_oracleConnectionImpl.m_deletionRequestor = DeletionRequestor.HA;
                        }
                    }

                    // Change state of the connection
                    con.m_state = ConnectionState.Closed;

                    if( con.m_oracleConnectionImpl != null ) {
                        con.m_lastEnlistedTransaction = null;

                        // Reset all SQLTrace related members
                        if (con.m_cs.m_pooling && retVal == 1) {
                            // End-to-end metrics are reset only for pooled connections that stayed
                            // reusable.
                            con.m_oracleConnectionImpl.ResetEndToEndMetrics();
                        }

                        if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                        {
                            // A proxy session id of -1 means there is no proxy session, so only
                            // the end-user session and serial number are traced.
                            if (con.m_oracleConnectionImpl.m_pxyUserSessionId == -1)
                            {
                                MELTALINTrace.Write(OracleTraceLevel.Private, OracleTraceTag.CP, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Close, "(PUT) (ENDSID=" + con.m_oracleConnectionImpl.m_endUserSessionId.ToString() + ":" + con.m_oracleConnectionImpl.m_endUserSerialNum.ToString() + ")");
                            }
                            else
                            {
                                MELTALINTrace.Write(OracleTraceLevel.Private, OracleTraceTag.CP, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Close, "(PUT) (ENDSID=" + con.m_oracleConnectionImpl.m_endUserSessionId.ToString() + ":" + con.m_oracleConnectionImpl.m_endUserSerialNum.ToString() + ")(PXYSID=" + con.m_oracleConnectionImpl.m_pxyUserSessionId.ToString() + ":" + con.m_oracleConnectionImpl.m_pxyUserSerialNum.ToString() + ")");
                            }
                        }

                        // A context connection owns its impl: the poolers are disposed, and the
                        // native handles are closed and disposed here. A conventional connection
                        // hands its impl back through PutFromApp instead.
                        if (con.m_contextConnection) {
                            if (con.m_oracleConnectionImpl.m_fetchArrayPooler != null) {
                                con.m_oracleConnectionImpl.m_fetchArrayPooler.Dispose();
                                con.m_oracleConnectionImpl.m_fetchArrayPooler = null;
                            }

                            if (con.m_oracleConnectionImpl.m_descArrayPooler != null) {
                                con.m_oracleConnectionImpl.m_descArrayPooler.Dispose();
                                con.m_oracleConnectionImpl.m_descArrayPooler = null;
                            }

                            OpsCon.Close(
                                ref con.m_oracleConnectionImpl.opsConCtx,
                                ref con.m_oracleConnectionImpl.opsErrCtx,
                                con.m_oracleConnectionImpl.pOpoConValCtx,
                                con.m_oracleConnectionImpl.opoConRefCtx);

                            OpsCon.Dispose(
                                ref con.m_oracleConnectionImpl.opsConCtx,
                                ref con.m_oracleConnectionImpl.opsErrCtx,
                                ref con.m_oracleConnectionImpl.pOpoConValCtx,
                                con.m_oracleConnectionImpl.opoConRefCtx);

                        }
                        else {
                            OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.PutFromApp(con.m_oracleConnectionImpl, con);
                        }

                        // The connection drops its impl reference here. m_opoConCtx still points
                        // at the impl, and the finally block uses it to clear the weak reference.
                        con.m_oracleConnectionImpl.bSessionSwitched = false;
                        con.m_oracleConnectionImpl = null;
                    }

                    if (con.m_metaDataCollectionDS != null) {
                        con.m_metaDataCollectionDS.Clear();
                        con.m_metaDataCollectionDS.Dispose();
                        con.m_metaDataCollectionDS = null;
                    }
                }
                return;
            }
            catch(OracleException oe) {
                // OracleExceptions raised during Close are traced and swallowed. Any other
                // exception is traced and rethrown, after the finally block runs.
                if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Close, oe.ToString());
                return;
            }
            catch(Exception e) {
                if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Close, e.ToString());
                throw;
            } finally {

                try
                {
                    // Criteria are reset even when Close fails. Any exception from the reset is
                    // ignored, so the steps after it still run.
                    ResetAllCriteria(con);
                }
                catch{}
                // Update the weak GC reference in pooledConCtx. Without doing
                // this AC will not work because we will always be referring to the 
                // first connection object that we created and don't know about other 
                // connection objects that will be created as a result connection pooling.
                if (con.m_opoConCtx != null && con.m_opoConCtx.pooledConCtx != null) {
                    // Clearing the weak reference detaches this connection from the pooled
                    // context. Open's AC/TAF path points it at whichever connection opens with
                    // that context next.
                    con.m_opoConCtx.pooledConCtx.m_conWeakRef.Target = null;
                }
                if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Close, "(conid=" + con.m_id + ") (state=" + con.m_state.ToString() + ") (sessid=" + con.m_sessionId.ToString() + ") (implid=" + con.m_implId.ToString() + ") (pooling=" + (con.m_cs != null && con.m_cs.m_pooling ? "T" : "F") + ") " + MELTALINTrace.GetCPInfo(con.m_oracleConnectionImpl, null, null, null, false, false) );

                // This block acts only when the impl reference survived, that is, when Close did
                // not reach the point where it is cleared.
                if (con.m_oracleConnectionImpl != null) {
                    con.m_oracleConnectionImpl.m_fetchArrayPooler = null;
                    con.m_oracleConnectionImpl.m_promotableTxnManager = null;
                }

                // Reset our last understanding of the transaction object, which was enlisted
                con.m_lastEnlistedTransaction = null;
            }
        }//Close

        //===========================================================
        // Dispose
        //
        // description : Releases resources used by OracleConnection.
        //===========================================================        
        internal static void Dispose(OracleConnection con, bool disposing) {
            // The cached PDB, service and edition names are blanked before any close attempt.
            con.m_pdbName = string.Empty;
            con.m_serviceName = string.Empty;
            con.m_appEdition = string.Empty;

            if (ConfigBaseClass.m_TraceLevel != 0)
                OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                               " (ENTRY) OracleConnection::Dispose()\n");
            try {
                // A connection counts as already closed only when its state is Closed and it holds
                // no impl. A Closed connection that still holds an impl is passed through Close.
                bool bAlreadyClosed = (con.m_state == ConnectionState.Closed) && 
                                      (con.m_oracleConnectionImpl == null);

                // When disposing is false on a connection that is not yet closed, the
                // reclaimed-connections performance counter is incremented. Counter failures are
                // traced only.
                try {
                    // log the connection used count
                    if (!disposing && !bAlreadyClosed && 
                        OraclePool.m_bPerfNumberOfReclaimedConnections)
                        OraclePool.PerformanceCounterIncrement(
                            OraclePerfParams.CounterIndex.NumberOfReclaimedConnections,
                            con.m_oracleConnectionImpl,
                            con.m_oracleConnectionImpl.m_cp);
                }
                catch (Exception e) {
                    if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                        MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Dispose, e.ToString());
                }

                if( ! bAlreadyClosed ) {
                    try {
                        // Close errors are traced and swallowed, so disposal goes on to suppress
                        // finalisation and set m_disposed.
                        con.Close(); // DISPOSAL: close() will just return the connection to the pool
                                     // while fetching any client resources used in the session
                    }
                    catch (Exception e) {
                        if (MELTALINConfig.m_bTraceLevelPublic || MELTALINTrace.m_TraceLevel)
                           MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleConnectionCCP, OracleTraceFuncName.Dispose, e.ToString());
                    }
                }

                try {
                    GC.SuppressFinalize(con);
                }catch {}

                // Open checks m_disposed first and throws ObjectDisposedException afterwards.
                con.m_disposed = true;
            }
            finally {
                if (ConfigBaseClass.m_TraceLevel != 0)
                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                                   " (EXIT)  OracleConnection::Dispose()\n");
            }
        }//Dispose

        //===========================================================
        // EnlistDistributedTransaction
        //
        // description : Enlists the connection in the specified distributed  
        //               transaction.
        //===========================================================
        internal static void EnlistDistributedTransaction(OracleConnection con, ITransaction itrans) {
            if( ConfigBaseClass.m_TraceLevel != 0 )
                OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                               " (ENTRY) OracleConnection::EnlistDistributedTransaction()\n");
            try {
                // The call is refused when OracleConnection.IsAvailable is true, when itrans is
                // null, when the connection is closed, and when the promotion API is off, in that
                // order.
                if( OracleConnection.IsAvailable ) {
                    throw new NotSupportedException();
                }

                if( itrans == null ) {
                    throw new ArgumentException("itrans");
                }

                if( con.State == ConnectionState.Closed ) {
                    OracleException.HandleError(ErrRes.CON_CLOSED,
                        con, con.m_opoConCtx.opsErrCtx, con, null);
                }

                if( ! PSPEManager.s_bUseDotNetAPIForPromotion ) {
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(-1054));
                }

                System.Transactions.Transaction trans = null;
                try {
                    // itrans is converted to a System.Transactions.Transaction. Conversion errors
                    // are rethrown as ArgumentException, with the original exception kept as the
                    // inner one.
                    trans = TransactionInterop.GetTransactionFromDtcTransaction(
                            itrans as System.Transactions.IDtcTransaction);
                }
                catch(Exception e) {
                    throw new ArgumentException(e.Message, e);
                }

                // Enlistment itself goes through the connection's EnlistTransaction; the
                // transaction is recorded only after that returns.
                con.EnlistTransaction(trans);
                con.m_lastEnlistedTransaction = trans;
            }
            finally {
                if( ConfigBaseClass.m_TraceLevel != 0 )
                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                                   " (EXIT) OracleConnection::EnlistDistributedTransaction()\n");
            }
        }//EnlistDistributedTransaction

        //=============================================================
        // EnlistTransaction
        //
        // description: Enlists the connection in the specified local
        //              transaction.
        //=============================================================
        internal static void EnlistTransaction(OracleConnection con, Transaction transaction) {
            if( ConfigBaseClass.m_TraceLevel != 0 )
                OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                               " (ENTRY) OracleConnection::EnlistTransaction()\n");
            try {
                if( OracleConnection.IsAvailable ) {
                    throw new NotSupportedException();
                }

                // A closed connection is reported through HandleError before any transaction
                // check.
                if( con.State == ConnectionState.Closed ) {
                    OracleException.HandleError(ErrRes.CON_CLOSED,
                        con, con.m_opoConCtx.opsErrCtx, con, null);
                }

                // Do not allow enlistment if the value of the UseDotNetAPIForPromotion parameter is
                // set to false
                if ((transaction != null) && (!PSPEManager.s_bUseDotNetAPIForPromotion)) {
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(-1054));
                }

                // An unfinished local OracleTransaction blocks enlistment with the
                // already-in-transaction error.
                if( con.m_oraTransaction != null &&
                    ! con.m_oraTransaction.Completed ) {
                    throw new InvalidOperationException(
                        MELTALINResourceManager.GetErrorMesg(MELTALINResourceStringConstants.CON_ALREADY_TXNED));
                }

                // When the impl is already in an MTS transaction, enlisting the same one again
                // (local identifiers compared ignoring case) only records it and returns. A
                // different transaction is refused.
                if( con.m_oracleConnectionImpl.m_mtsTxnCtx != null &&
                    con.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnType != MTSTxnType.None ) {
                    if( string.Compare(
                            con.m_oracleConnectionImpl.m_mtsTxnCtx.m_txnLocalID,
                            transaction.TransactionInformation.LocalIdentifier, true) == 0) {
                        con.m_lastEnlistedTransaction = transaction;
                        if(MELTALINConfig.m_bTraceLevelPrivate || MELTALINTrace.m_TraceLevel)
                           MELTALINTrace.Write(OracleTraceLevel.Private, OracleTraceTag.MTS, OracleTraceClassName.OracleConnectionCCP,
                                OracleTraceFuncName.EnlistTransaction,
                                "Connection with Conn ID = " +
                                con.m_oracleConnectionImpl.m_endUserSessionId.ToString() + " is already enlisted");
                        return; // do not throw InvalidOpEx
                    }
                    else {
                        throw new InvalidOperationException(MELTALINResourceManager.GetErrorMesg(MELTALINResourceStringConstants.CON_ALREADY_TXNED));
                    }
                }

                // A null transaction with no MTS transaction is a no-op: it neither enlists nor
                // clears m_lastEnlistedTransaction.
                if (transaction == null) {
                    return;
                }

                // The pool manager first updates this connection's criteria context. After
                // enlistment, the transaction is recorded and the impl is flagged as dynamically
                // enlisted.
                con.m_oracleConnectionImpl.m_pm.ProcessCriteriaCtx_EnlistedConnection(con);

                MTSRMManager.CCPEnlistTransaction(
                    con.m_oracleConnectionImpl, transaction, con);

                con.m_lastEnlistedTransaction = transaction;
                con.m_oracleConnectionImpl.m_bDynamicallyEnlisted = true;
            }
            finally {
                if( ConfigBaseClass.m_TraceLevel != 0 )
                    OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG,
                                   " (EXIT) OracleConnection::EnlistTransaction()\n");
            }
        }//EnlistTransaction


        /// <summary>
        /// Throws InvalidOperationException unless m_internalConStr is set, the dispenser has at
        /// least one pool manager, and one is registered under this connection's pool id. The id is
        /// built with the same access-token rule that Open uses for m_conPoolKey, so the lookup key
        /// matches the one Open built.
        /// </summary>
        internal static void ValidateAdminValues(OracleConnection con) {
            if( con.m_internalConStr == null )
                throw new InvalidOperationException();

            if( OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.m_listPM.Count == 0 )
                throw new InvalidOperationException();

            OracleAccessToken oAccessToken = null;

            if (con != null && con.m_cs != null) {
                if ((con.m_cs.m_bUserIdSet == false) || (con.m_cs.m_userId == "/")) {
                    oAccessToken = con.m_accessToken;
                }
            }

            ConnectionPoolId cpId = new ConnectionPoolId(con.m_cs.m_pmId, con.m_orclCredential, oAccessToken);

            if (con != null && con.m_cs != null && 
                OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.m_htPM[cpId] == null)
                throw new InvalidOperationException();
        }//ValidateAdminValues

        //===========================================================
        // OpenExtprocConnection
        //
        // description : Opens a context connection using the
        //               external procedure context.
        //===========================================================
        internal static void OpenExtprocConnection(OracleConnection con) {
            IntPtr pOciSvcCtx;
            int           retVal, isRecoverable;

            // The service context comes from OracleConnection.GetOciExtProcContext, and the
            // ext-proc environment comes from the current thread's data slot. The slot is expected
            // to hold an OracleConnection.ThreadData.
            pOciSvcCtx = OracleConnection.GetOciExtProcContext();
            con.m_extProcEnv = (Thread.GetData(OracleConnection.m_oraThreadDataSlot) as OracleConnection.ThreadData).m_extProcEnv;

            // A non-internal open is refused while another external context connection is open.
            if( ! con.m_internalUse &&
                OracleConnection.ExternalContextConnection != null && 
                OracleConnection.ExternalContextConnection.m_state != ConnectionState.Closed ) {
                throw new InvalidOperationException( OpoErrResManager.GetErrorMesg(
                    ErrRes.CLR_CTX_CONN_OPENED_ALREADY) );
            }

            retVal = ErrRes.SUCCESS;
            isRecoverable = 0;
            // A fresh impl is created on every call and assigned to both fields. Context
            // connections never enlist or self-tune, and they take their cache size from the
            // connection string.
            try {
                // Create con_usage
                con.m_opoConCtx = con.m_oracleConnectionImpl = new OracleConnectionImpl();

                if( con.m_opoConCtx.opoConRefCtx == null )
                    con.m_opoConCtx.opoConRefCtx = new OpoConRefCtx();

                // Doesn't support TX on Ctx connection
                con.m_opoConCtx.opoConRefCtx.pITransaction = null;

                if( con.m_opoConCtx.pOpoConValCtx == (OpoConValCtx *) 0 ) {            
                    OpsCon.AllocValCtx(ref con.m_opoConCtx.pOpoConValCtx);
                }
                con.m_opoConCtx.pOpoConValCtx -> Enlist = 0; // No txn on Ctx conn
                con.m_opoConCtx.m_bSelfTuning = false;
                con.m_opoConCtx.pOpoConValCtx -> StmtCacheSize = con.m_cs.m_stmtCacheSize;

                if( con.m_opoConCtx.pOpoConValCtx == (OpoConValCtx *) 0 ) {            
                    OpsCon.AllocValCtx(ref con.m_opoConCtx.pOpoConValCtx);
                }
                con.m_opoConCtx.pOpoConValCtx -> Enlist = 0; 
                con.m_opoConCtx.m_bSelfTuning = false;
                
                con.m_opoConCtx.pOpoConValCtx -> StmtCacheSize = con.m_cs.m_stmtCacheSize;

                // Open extproc connection
                retVal = OpsCon.OpenUsingExtProcContext(
                    pOciSvcCtx, 
                    ref con.m_opoConCtx.opsConCtx, 
                    ref con.m_opoConCtx.opsErrCtx,
                    con.m_opoConCtx.pOpoConValCtx,
                    ref con.m_opoConCtx.opoConRefCtx);

                // Versions are copied from the value context even before the result code is
                // checked.
                con.m_majorVersion = con.m_oracleConnectionImpl.m_dbMajorVersion = 
                    con.m_opoConCtx.pOpoConValCtx -> MajorVersion;
                con.m_minorVersion = con.m_oracleConnectionImpl.m_dbMinorVersion =
                    con.m_opoConCtx.pOpoConValCtx -> MinorVersion;
                con.m_PatchSetVersion = con.m_oracleConnectionImpl.m_dbPatchsetVersion =
                    con.m_opoConCtx.pOpoConValCtx -> PatchSetVersion;

                // The recoverable flag is read only when the impl and its value context exist;
                // otherwise it stays 0.
                if (con.m_oracleConnectionImpl != null && con.m_oracleConnectionImpl.pOpoConValCtx != (OpoConValCtx*)0) {
                    isRecoverable = con.m_oracleConnectionImpl.pOpoConValCtx->bIsRecoverable;
                }
            }
            catch(Exception e) {
                if ( ConfigBaseClass.m_TraceLevel != 0 )
                    OraTrace.TraceExceptionInfo(e);

                throw;
            }
            // A recoverable failure is reported with its own code. Any other failure is reported
            // as INT_ERR.
            if( retVal != ErrRes.SUCCESS ) {
                if (isRecoverable == 1) {
                    OracleException.HandleError(retVal, con, null, isRecoverable);
                }
                else {
                    OracleException.HandleError(ErrRes.INT_ERR, con, IntPtr.Zero, con, null);
                }
            }

            // Internal and external context connections share one signature. Each copies the
            // other's signature when that one is open; otherwise, it computes a new one the way
            // Open does. The previous connection in its own slot is then closed and replaced by
            // this one.
            if (con.m_internalUse) {
                // connection signature is the same as the one of the external ctx
                if( OracleConnection.ExternalContextConnection != null &&
                    OracleConnection.ExternalContextConnection.m_state == ConnectionState.Open ) {
                    con.m_conSignature = OracleConnection.ExternalContextConnection.m_conSignature;
                } 
                else {
                    // As in Open, the counter wraps to 0 after Int32.MaxValue.
                    if (con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature == Int32.MaxValue)
                       con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature = 0;
                    else
                       con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature =
                             con.m_opoConCtx.pOpoConValCtx -> ConSignature + 1;

                    // The signature is the hash of the counter plus the handle value divided by
                    // 10000000000.0, the same formula Open uses.
                    double epsilon = con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature
                        + ((long) con.m_opoConCtx.opsConCtx / 10000000000.0);
                    con.m_conSignature = epsilon.GetHashCode();
                }

                // close previous context connection if it exists
                if( OracleConnection.InternalContextConnection != null &&
                    OracleConnection.InternalContextConnection.m_state == ConnectionState.Open ) {
                    // Any previous internal context connection that is still open is closed before
                    // this one takes the slot.
                    OracleConnection.InternalContextConnection.Close();
                }
                OracleConnection.InternalContextConnection = con;
            }
            else {
                // connection signature is the same as the one of the internal ctx
                if( OracleConnection.InternalContextConnection != null &&
                    OracleConnection.InternalContextConnection.m_state == ConnectionState.Open ) {
                    con.m_conSignature = OracleConnection.InternalContextConnection.m_conSignature;
                } 
                else {
                    // The external branch follows the same counter and hash steps as the internal
                    // branch above.
                    if (con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature == Int32.MaxValue)
                       con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature = 0;
                    else
                       con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature =
                             con.m_opoConCtx.pOpoConValCtx -> ConSignature + 1;

                    double epsilon = con.m_oracleConnectionImpl.pOpoConValCtx->ConSignature
                        + ((long) con.m_opoConCtx.opsConCtx / 10000000000.0);
                    con.m_conSignature = epsilon.GetHashCode();
                }

                // close previous context connection if it exists
                if( OracleConnection.ExternalContextConnection != null &&
                    OracleConnection.ExternalContextConnection.m_state == ConnectionState.Open ) {
                    // Any previous external context connection that is still open is closed before
                    // this one takes the slot.
                    OracleConnection.ExternalContextConnection.Close();
                }
                OracleConnection.ExternalContextConnection = con;
            }

            // Update objects state
            con.m_state = ConnectionState.Open;
            // The server version comes from the ref context filled in by OpenUsingExtProcContext,
            // and the password counts as validated for the getter.
            con.m_serverVersion = con.m_oracleConnectionImpl.opoConRefCtx.serverVersion;

            con.m_passwValidated = true;

            // IsDBVer10gR2OrHigher is taken from the connection here, while Open copies the flag
            // from the impl instead.
            con.m_isDb10gR2OrHigher = con.IsDBVer10gR2OrHigher;
        }//OpenExtprocConnection
    }//class OracleConnectionCCP
}//namespace Oracle.DataAccess.Client
