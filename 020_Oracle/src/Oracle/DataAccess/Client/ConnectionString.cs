/*
 * Turns a connection string into typed settings and keeps parsed objects in a process-wide table
 * keyed by the exact text. GetCS first looks in that table. Otherwise Parse walks every keyword
 * once, filling the fields and building a copy of the string without passwords. An
 * OracleCredential then replaces the user and password, and ConstructConString derives the pool
 * key stored in m_pmId. GetCS only reads the table; ConnectionStringPool.Put adds an entry and
 * marks it pooled. Enlist and DBAPrivilege hold the parsed values of the "Enlist" and "DBA
 * Privilege" keywords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using OracleInternal.ConnectionPool;

namespace Oracle.DataAccess.Client {
    internal enum Enlist {
        False = 0,
        True,
        Dynamic
    }

    /// <summary>
    /// Parse matches values by name ignoring case, so "sysdba" gives SYSDBA. NONE (0) stays when
    /// the keyword is absent.
    /// </summary>
    public enum DBAPrivilege {
        NONE = 0,
        SYSDBA,
        SYSOPER,
        SYSASM,
        SYSBACKUP,
        SYSDG,
        SYSKM
    }

    /// <summary>
    /// A parsed connection string. Parsed strings are kept in m_conStringPool by their text, so
    /// opening again with the same string parses nothing.
    /// </summary>
    internal sealed class ConnectionString {
        /// <summary>
        /// Shared by every connection in the process; each lookup locks the dictionary inside it.
        /// </summary>
        internal static ConnectionStringPool m_conStringPool = new ConnectionStringPool();

        internal string m_constring = String.Empty;
        /// <summary>
        /// The string rebuilt from its keywords, with Password, Pwd and Proxy Password left out and
        /// any password embedded in User Id stripped.
        /// </summary>
        internal string m_passwlessConString;
        /// <summary>
        /// GetCS sets this to ConstructConString(null), a password-free key of the settings that
        /// select a pool.
        /// </summary>
        internal string m_pmId;
        internal OraclePoolManager m_pm;
        internal ConnectionPoolId m_conPoolKey;
        internal bool m_bInitilialized;
        internal bool m_bPooled;
        /// <summary>
        /// True only on copies made by Clone; objects built by GetCS leave it false.
        /// </summary>
        internal bool m_bModifiedAfterParsing;

        internal string m_userId;
        /// <summary>
        /// The Set flags record that a keyword was present even with an empty value, which lets
        /// GetCS reject a User Id given together with an OracleCredential.
        /// </summary>
        internal bool m_bUserIdSet;
        internal OracleOpaqueString m_opaquePassw;
        internal string m_proxyUserId;
        internal bool m_bProxyUserIdSet;
        internal OracleOpaqueString m_opaqueProxyPassw;
        internal bool m_bProxyPasswSet;
        internal string m_dataSource = String.Empty;
        internal DBAPrivilege m_dbaPrivilege = DBAPrivilege.NONE;
        internal OracleCredential m_orclCredential;
        internal string m_osUser;

        /// <summary>
        /// These defaults apply when a keyword is absent. For example, a string with only User Id
        /// and Data Source keeps pooling on, 1 to 100 pooled connections, a connection timeout of
        /// 15 and enlistment True.
        /// </summary>
        internal bool m_pooling = true;
        internal int m_minPoolSize = 1;
        internal int m_maxPoolSize = 100;
        internal int m_connectionLifetime = 0;
        internal int m_connectionTimeout = 15;
        internal Enlist m_enlist = Enlist.True;
        internal bool m_persistSecurityInfo = false;
        internal int m_stmtCacheSize = 0;
        internal bool m_selfTuning = true;
        internal bool m_metadataPooling = true;
        internal bool m_contextConnection = false;
        internal bool m_applicationContinuity = false;
        internal bool m_validateConnection = false;
        internal bool m_bDBStartup;
        internal bool m_bPrelimAuthSession;

        /// <summary>
        /// Parsed form of conString, from the pool of parsed strings when it is there (and
        /// neither a credential nor a token is given).
        /// </summary>
        internal static ConnectionString GetCS(OracleConnection con, string conString, OracleCredential cred,
                                               OracleAccessToken token, bool bUsePool, bool bForceNew) {
            // A cached object is reused only when pooling is asked for, no new object is forced,
            // and neither a credential nor a token is given. The credential's user, password and
            // privilege are written into the object, and a cached object is shared by every caller
            // with the same text.
            ConnectionString cs = null;
            if (bUsePool && !bForceNew && cred == null && token == null)
                cs = m_conStringPool.Get(conString);
            // A hit returns the shared instance itself, not a copy.
            if (cs != null)
                return cs;

            cs = new ConnectionString();
            cs.Parse(conString);
            cs.m_orclCredential = cred;
            if (cred != null) {
                // A credential cannot be combined with User Id or Password in the string.
                // m_bUserIdSet catches a User Id even when its value is empty.
                if (cs.m_bUserIdSet || cs.m_opaquePassw != null)
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { "User Id/Password with OracleCredential" }));
                cs.m_userId = cred.UserId;
                cs.m_bUserIdSet = true;
                cs.m_opaquePassw = cred.m_opaquePassw;
                // The credential's privilege overrides any DBA Privilege keyword.
                cs.m_dbaPrivilege = cred.m_dbaPrivilege;
            }
            // This runs after the credential is applied, so the pool key carries the credential's
            // user id.
            cs.m_pmId = cs.ConstructConString(null);
            cs.m_bInitilialized = true;
            return cs;
        }

        void Parse(string conString) {
            m_constring = conString;
            // The builder splits the text into keywords and values and handles quoting. Being a
            // dictionary, it yields each keyword once.
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = conString;
            StringBuilder passwless = new StringBuilder();
            foreach (string key in b.Keys) {
                string value = Convert.ToString(b[key]);
                // Keywords are trimmed and upper-cased, so " user id " and "USER ID" reach the
                // same case.
                string k = key.Trim().ToUpperInvariant();
                switch (k) {
                    case "USER ID":
                    case "UID":
                        m_userId = value;
                        m_bUserIdSet = true;
                        // "user/password@datasource" form
                        int at = m_userId.IndexOf('@');
                        // Worked example: "usr/pw@db" gives at=6, so m_dataSource becomes "db" and
                        // m_userId becomes "usr/pw". Then slash=3 gives password "pw" and user
                        // "usr". Because both tests need a position above 0, a leading '@' or '/'
                        // stays in the user id, so "/" is kept as is.
                        if (at > 0) {
                            m_dataSource = m_userId.Substring(at + 1);
                            m_userId = m_userId.Substring(0, at);
                        }
                        int slash = m_userId.IndexOf('/');
                        if (slash > 0) {
                            m_opaquePassw = OracleOpaqueString.NewOracleOpaqueString(m_userId.Substring(slash + 1));
                            m_userId = m_userId.Substring(0, slash);
                            // Only the bare user goes into the passwordless copy, so the embedded
                            // password and data source do not reach it.
                            value = m_userId;
                        }
                        break;
                    case "PASSWORD":
                    case "PWD":
                        m_opaquePassw = OracleOpaqueString.NewOracleOpaqueString(value);
                        // continue skips the append at the end of the loop, keeping the password
                        // out of m_passwlessConString.
                        continue;
                    case "PROXY USER ID":
                        m_proxyUserId = value;
                        m_bProxyUserIdSet = true;
                        break;
                    case "PROXY PASSWORD":
                        m_opaqueProxyPassw = OracleOpaqueString.NewOracleOpaqueString(value);
                        m_bProxyPasswSet = true;
                        // Handled like Password: flagged as set and kept out of the passwordless
                        // copy.
                        continue;
                    case "DATA SOURCE":
                        m_dataSource = value;
                        break;
                    case "DBA PRIVILEGE":
                        // Enum.Parse ignores case here; a name that is not a member throws
                        // ArgumentException.
                        m_dbaPrivilege = (DBAPrivilege)Enum.Parse(typeof(DBAPrivilege), value, true);
                        break;
                    case "POOLING":
                        m_pooling = ParseBool(value);
                        break;
                    case "MIN POOL SIZE":
                        // int.Parse throws on text that is not a whole number in Int32 range. The
                        // numeric settings are not checked against each other here.
                        m_minPoolSize = int.Parse(value);
                        break;
                    case "MAX POOL SIZE":
                        m_maxPoolSize = int.Parse(value);
                        break;
                    case "INCR POOL SIZE":
                    case "DECR POOL SIZE":
                    case "HA EVENTS":
                    case "LOAD BALANCING":
                    case "STATEMENT CACHE PURGE":
                    case "PROMOTABLE TRANSACTION":
                        // These keywords are accepted and copied into the passwordless string, but
                        // they set no field.
                        break;
                    case "CONNECTION LIFETIME":
                        m_connectionLifetime = int.Parse(value);
                        break;
                    case "CONNECTION TIMEOUT":
                    case "CONNECT TIMEOUT":
                        m_connectionTimeout = int.Parse(value);
                        break;
                    case "ENLIST":
                        // "dynamic" in any case gives Enlist.Dynamic; any other value must be one
                        // of the ParseBool words.
                        m_enlist = String.Equals(value, "dynamic", StringComparison.OrdinalIgnoreCase) ? Enlist.Dynamic :
                                   (ParseBool(value) ? Enlist.True : Enlist.False);
                        break;
                    case "PERSIST SECURITY INFO":
                        m_persistSecurityInfo = ParseBool(value);
                        break;
                    case "STATEMENT CACHE SIZE":
                        m_stmtCacheSize = int.Parse(value);
                        break;
                    case "SELF TUNING":
                        m_selfTuning = ParseBool(value);
                        break;
                    case "METADATA POOLING":
                        m_metadataPooling = ParseBool(value);
                        break;
                    case "CONTEXT CONNECTION":
                        m_contextConnection = ParseBool(value);
                        break;
                    case "APPLICATION CONTINUITY":
                        m_applicationContinuity = ParseBool(value);
                        break;
                    case "VALIDATE CONNECTION":
                        m_validateConnection = ParseBool(value);
                        break;
                    default:
                        // Any other keyword rejects the whole string, naming the key as the
                        // builder returned it.
                        throw new ArgumentException(OpoErrResManager.GetErrorMesg(ErrRes.CON_STR_INVALID_KEYWORD, new string[] { key }));
                }
                // Entries are joined with ';' and get no trailing separator.
                if (passwless.Length > 0)
                    passwless.Append(';');
                passwless.Append(key).Append('=').Append(value);
            }
            // A User Id of exactly "/" stores the name of the user running the process in
            // m_osUser.
            if (m_userId == "/")
                m_osUser = Environment.UserName;
            m_passwlessConString = passwless.ToString();
        }

        static bool ParseBool(string value) {
            // Accepts true, yes, false and no in any case and with surrounding spaces. Anything
            // else, "1" included, throws ArgumentException.
            switch (value.Trim().ToLowerInvariant()) {
                case "true": case "yes": return true;
                case "false": case "no": return false;
                default: throw new ArgumentException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { value }));
            }
        }

        /// <summary>
        /// The string that identifies the pool: every attribute but the passwords, in a fixed
        /// order, so equal settings share one pool.
        /// </summary>
        internal string ConstructConString(string passw) {
            // With user "usr", data source "db" and the defaults this gives "user id=usr;data
            // source=db;proxy user id=;dba privilege=NONE;pooling=True;max pool
            // size=100;connection lifetime=0;statement cache size=0". Booleans append as True or
            // False and the privilege as its name. Min Pool Size, the timeouts and Enlist are not
            // part of it.
            StringBuilder sb = new StringBuilder();
            sb.Append("user id=").Append(m_userId)
              .Append(";data source=").Append(m_dataSource)
              .Append(";proxy user id=").Append(m_proxyUserId)
              .Append(";dba privilege=").Append(m_dbaPrivilege)
              .Append(";pooling=").Append(m_pooling)
              .Append(";max pool size=").Append(m_maxPoolSize)
              .Append(";connection lifetime=").Append(m_connectionLifetime)
              .Append(";statement cache size=").Append(m_stmtCacheSize);
            // A non-null passw is appended last. GetCS passes null, so m_pmId carries no password.
            if (passw != null)
                sb.Append(";password=").Append(passw);
            return sb.ToString();
        }

        internal ConnectionString Clone() {
            // MemberwiseClone copies fields shallowly. The copy shares m_pm, the opaque passwords
            // and the credential with the source, but its own fields can be reassigned without
            // touching the cached instance.
            ConnectionString cs = (ConnectionString)MemberwiseClone();
            cs.m_bModifiedAfterParsing = true;
            return cs;
        }
    }

    /// <summary>Parsed connection strings by their text.</summary>
    internal sealed class ConnectionStringPool {
        Dictionary<string, ConnectionString> m_pool = new Dictionary<string, ConnectionString>();

        internal ConnectionString Get(string conString) {
            // The key is the exact text, so strings that differ only in case or spacing are
            // separate entries.
            lock (m_pool) {
                ConnectionString cs;
                return m_pool.TryGetValue(conString, out cs) ? cs : null;
            }
        }

        internal void Put(ConnectionString cs) {
            lock (m_pool) {
                // Marks the object pooled and replaces any entry that has the same text.
                cs.m_bPooled = true;
                m_pool[cs.m_constring] = cs;
            }
        }
    }
}
