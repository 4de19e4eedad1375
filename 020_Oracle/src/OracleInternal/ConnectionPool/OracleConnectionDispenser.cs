/*
 * Pools physical Oracle sessions by connection-pool key. OracleConnectionDispenser finds or
 * creates the OraclePoolManager for a key. That manager's Get reuses an idle session with the same
 * password and a fitting transaction, or opens a new one through OracleConnectionImpl.Create.
 * Released sessions go through PutFromApp to Put, which pools them, defers their destruction until
 * their System.Transactions transaction ends, or destroys them. Each OraclePool's idle list is
 * both the store and the lock for every access to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Transactions;
using Oracle.DataAccess.Client;
using OracleInternal.MTS;

namespace OracleInternal.ConnectionPool {
    /// <summary>
    /// Put destroys a session whose requestor is not None, instead of pooling it or waiting for its
    /// transaction.
    /// </summary>
    internal enum DeletionRequestor {
        None = 0,
        HA,
        Lifetime
    }

    internal static class OraclePerfParams {
        internal enum CounterIndex {
            /// <summary>
            /// Each member indexes OraclePool.s_counters, which has one slot, so a new member needs
            /// a larger array.
            /// </summary>
            NumberOfReclaimedConnections = 0
        }
    }

    /// <summary>Identifies a pool: the pool's connection string with the credential and token.</summary>
    internal sealed class ConnectionPoolId {
        internal string m_pmId;
        internal OracleCredential m_credential;
        internal OracleAccessToken m_accessToken;

        internal ConnectionPoolId(string pmId, OracleCredential credential, OracleAccessToken accessToken) {
            m_pmId = pmId;
            m_credential = credential;
            m_accessToken = accessToken;
        }

        public override bool Equals(object obj) {
            ConnectionPoolId o = obj as ConnectionPoolId;
            // Credential and token match by reference, so two equal-looking credential objects
            // give different pool ids.
            return o != null && o.m_pmId == m_pmId &&
                   ReferenceEquals(o.m_credential, m_credential) && ReferenceEquals(o.m_accessToken, m_accessToken);
        }

        public override int GetHashCode() {
            // Hashes only the pool string, which Equals also requires to be equal, so equal ids
            // hash alike; a null string hashes like an empty one.
            return (m_pmId ?? String.Empty).GetHashCode();
        }
    }

    /// <summary>A physical session on the server, pooled or not.</summary>
    unsafe internal class OracleConnectionImpl : OpoConCtx {
        internal OraclePoolManager m_pm;
        internal OraclePool m_cp;
        internal string poolName;
        internal OracleOpaqueString m_passw;
        /// <summary>
        /// These stay -1 until Create reads the session id and serial number from the native value
        /// context.
        /// </summary>
        internal long m_endUserSessionId = -1;
        internal int m_endUserSerialNum = -1;
        internal long m_pxyUserSessionId = -1;
        internal int m_pxyUserSerialNum = -1;
        internal int m_dbMajorVersion;
        internal int m_dbMinorVersion;
        internal int m_dbPatchsetVersion;
        internal bool m_isDb10gR2OrHigher;
        internal bool bErrorOnOpen;
        internal bool bSessionSwitched;
        internal bool m_bCheckIfAlterSessionReqd;
        internal bool m_bDynamicallyEnlisted;
        internal bool m_bTAFFailoverInProgress;
        /// <summary>Released unpooled while still in a System.Transactions transaction: destroyed at its end.</summary>
        internal bool m_bDestroyAfterTxn;
        internal DeletionRequestor m_deletionRequestor = DeletionRequestor.None;
        internal FetchArrayPooler m_fetchArrayPooler;
        internal DescriptorArrayPooler m_descArrayPooler;
        internal object m_promotableTxnManager;
        internal Hashtable m_statementData;

        internal string ServiceName {
            get { return opoConRefCtx.serviceName; }
        }

        internal string GetServerVersion() {
            return opoConRefCtx.serverVersion;
        }

        /// <summary>Session settings made on connect (none beyond the server's defaults here).</summary>
        internal void AlterSessionOnConnect(OracleConnection con) {
        }

        internal bool IsConnectionAlive(ref bool isServerDown) {
            int status;
            OpsCon.GetServerStatus(opsConCtx, opsErrCtx, out status);
            // A status of 1 means alive and 0 means server down; any other value reports neither.
            isServerDown = status == 0;
            return status == 1;
        }

        internal void ResetEndToEndMetrics() {
            // The chained assignment sets all four end-to-end fields to the empty string.
            opoConRefCtx.clientID = opoConRefCtx.moduleName = opoConRefCtx.actionName = opoConRefCtx.clientInfo = String.Empty;
        }

        /// <summary>Opens the session for cs with the given password; raises the server's error.</summary>
        internal static OracleConnectionImpl Create(ConnectionString cs, OracleOpaqueString passw, OracleConnection con) {
            OracleConnectionImpl impl = new OracleConnectionImpl();
            OpsCon.AllocValCtx(ref impl.pOpoConValCtx);
            impl.pOpoConValCtx->StmtCacheSize = cs.m_stmtCacheSize;
            impl.pOpoConValCtx->ConnectionTimeout = cs.m_connectionTimeout;
            impl.pOpoConValCtx->DBAPrivilege = (int)cs.m_dbaPrivilege;
            impl.opoConRefCtx.userID = cs.m_userId;
            // The password sits in the reference context only for Open and is cleared right after
            // it, whether Open succeeds or not.
            impl.opoConRefCtx.password = passw != null ? passw.GetString() : null;
            impl.opoConRefCtx.proxyUserId = cs.m_proxyUserId;
            impl.opoConRefCtx.dataSource = cs.m_dataSource;
            int ret = OpsCon.Open(ref impl.opsConCtx, ref impl.opsErrCtx, impl.pOpoConValCtx, impl.opoConRefCtx);
            impl.opoConRefCtx.password = null;
            if (ret != ErrRes.SUCCESS) {
                try {
                    // HandleError turns ret into the server's error; the finally frees the native
                    // contexts before that error leaves Create.
                    OracleException.HandleError(ret, con, impl.opsErrCtx, null, null);
                }
                finally {
                    OpsCon.Dispose(ref impl.opsConCtx, ref impl.opsErrCtx, ref impl.pOpoConValCtx, impl.opoConRefCtx);
                }
            }
            // Kept for Get, which matches idle sessions to a request by this password.
            impl.m_passw = passw;
            impl.m_endUserSessionId = impl.pOpoConValCtx->sessid;
            impl.m_endUserSerialNum = impl.pOpoConValCtx->serial;
            impl.m_dbMajorVersion = impl.pOpoConValCtx->MajorVersion;
            impl.m_dbMinorVersion = impl.pOpoConValCtx->MinorVersion;
            impl.m_dbPatchsetVersion = impl.pOpoConValCtx->PatchSetVersion;
            // For example, 10.2 and 11.1 give true, and 10.1 gives false.
            impl.m_isDb10gR2OrHigher = impl.m_dbMajorVersion > 10 || (impl.m_dbMajorVersion == 10 && impl.m_dbMinorVersion >= 2);
            PooledConCtx.CopyOpoConCtx(impl);
            return impl;
        }

        internal void Destroy() {
            // Both this object's and the pooled context's disposed flags are set before the native
            // handles are freed.
            m_bOpsConCtxDisposed = true;
            if (pooledConCtx != null)
                pooledConCtx.m_bOpsConCtxDisposed = true;
            OpsCon.Dispose(ref opsConCtx, ref opsErrCtx, ref pOpoConValCtx, opoConRefCtx);
        }
    }

    /// <summary>The idle sessions of one pool.</summary>
    internal class OraclePool {
        internal static bool m_bPerfNumberOfReclaimedConnections = false;
        internal static int[] s_counters = new int[1];

        /// <summary>
        /// Get, Put and Clear all lock on this list itself, so the field must not be replaced.
        /// </summary>
        internal List<OracleConnectionImpl> m_idle = new List<OracleConnectionImpl>();

        internal static void PerformanceCounterIncrement(OraclePerfParams.CounterIndex index, OracleConnectionImpl impl, OraclePool cp) {
            // Interlocked keeps concurrent increments from being lost; only the index picks the
            // counter.
            System.Threading.Interlocked.Increment(ref s_counters[(int)index]);
        }
    }

    /// <summary>Manages the pool of one connection string.</summary>
    internal class OraclePoolManager {
        internal ConnectionString m_cs;
        internal string m_serverVersion;
        internal OraclePool m_pool = new OraclePool();

        internal OraclePoolManager(ConnectionString cs) {
            m_cs = cs;
        }

        /// <summary>
        /// An idle session opened with the same password, else a new one. A session still in a
        /// System.Transactions transaction goes only to a connection that enlists in the same one.
        /// </summary>
        internal OracleConnectionImpl Get(ConnectionString cs, OracleOpaqueString passw, OracleConnection con) {
            if (cs.m_pooling) {
                // txnID is the ambient transaction's local id only when the string asks to enlist;
                // otherwise it is null, so a session still in a transaction cannot match.
                string txnID = cs.m_enlist == Enlist.True && Transaction.Current != null ? Transaction.Current.TransactionInformation.LocalIdentifier : null;
                lock (m_pool.m_idle) {
                    // Scanning from the end hands out the most recently returned session first.
                    for (int i = m_pool.m_idle.Count - 1; i >= 0; i--) {
                        OracleConnectionImpl idle = m_pool.m_idle[i];
                        if (OracleOpaqueString.Equals(idle.m_passw, passw) &&
                            (idle.m_mtsTxnCtx.m_txnType == MTSTxnType.None || idle.m_mtsTxnCtx.m_txnLocalID == txnID)) {
                            m_pool.m_idle.RemoveAt(i);
                            return idle;
                        }
                    }
                }
            }
            // Opening runs outside the lock, so a slow connect does not block other callers. New
            // sessions are tied to this manager and pool so that Put returns them here.
            OracleConnectionImpl impl = OracleConnectionImpl.Create(cs, passw, con);
            impl.m_pm = this;
            impl.m_cp = m_pool;
            return impl;
        }

        internal void Put(OracleConnectionImpl impl, bool pooling) {
            // A session goes idle only when pooling is on, no deletion was requested and its
            // native handle is still set. Sessions in a transaction go here too, and Get keeps
            // them for that transaction.
            if (pooling && impl.m_deletionRequestor == DeletionRequestor.None && impl.opsConCtx != IntPtr.Zero) {
                lock (m_pool.m_idle) {
                    m_pool.m_idle.Add(impl);
                }
            }
            else if (impl.m_mtsTxnCtx.m_txnType != MTSTxnType.None && impl.m_deletionRequestor == DeletionRequestor.None) {
                // The session was released unpooled while still enlisted. The enlistment's End in
                // MTSRMManager destroys it once the transaction finishes, so its local transaction
                // can still commit or roll back first.
                impl.m_bDestroyAfterTxn = true;
            }
            else {
                impl.Destroy();
            }
        }

        internal void Clear() {
            OracleConnectionImpl[] idle;
            lock (m_pool.m_idle) {
                // The list is copied and emptied under the lock and the sessions destroyed after
                // it, so closing them does not hold up Get or Put.
                idle = m_pool.m_idle.ToArray();
                m_pool.m_idle.Clear();
            }
            foreach (OracleConnectionImpl impl in idle)
                impl.Destroy();
        }

        /// <summary>Pool criteria of a connection enlisted after open; none are kept here.</summary>
        internal void ProcessCriteriaCtx_EnlistedConnection(OracleConnection con) {
        }
    }

    /// <summary>Hands out sessions from the pools and takes them back.</summary>
    internal static class OracleConnectionDispenser<PM, CP, CON>
        where PM : OraclePoolManager where CP : OraclePool where CON : OracleConnectionImpl {
        internal static bool m_bOCIAutoTuning = false;
        /// <summary>
        /// Static fields of a generic class exist once per set of type arguments. Each closed
        /// dispenser type therefore has its own table of managers by pool key, and its own list for
        /// ClearAllPools.
        /// </summary>
        internal static Hashtable m_htPM = Hashtable.Synchronized(new Hashtable());
        internal static ArrayList m_listPM = ArrayList.Synchronized(new ArrayList());

        internal static OracleConnectionImpl Get(ConnectionString cs, OraclePoolManager pm, ConnectionString pmCS,
                                                 OracleOpaqueString opaquePassw, OracleOpaqueString opaqueProxyPassw,
                                                 OracleConnection con, bool bAsync) {
            if (pm == null) {
                // Looking up and adding under one lock keeps two callers with the same key from
                // creating two managers.
                lock (m_htPM.SyncRoot) {
                    pm = (OraclePoolManager)m_htPM[cs.m_conPoolKey];
                    if (pm == null) {
                        pm = new OraclePoolManager(cs);
                        m_htPM[cs.m_conPoolKey] = pm;
                        m_listPM.Add(pm);
                    }
                }
            }
            // A password held in the connection string wins over the one passed in.
            return pm.Get(cs, cs.m_opaquePassw ?? opaquePassw, con);
        }

        internal static void PutFromApp(OracleConnectionImpl impl, OracleConnection con) {
            // Pooling comes from the connection's current string; with no string, the session is
            // not pooled.
            bool pooling = con.m_cs != null && con.m_cs.m_pooling;
            // A session without a manager cannot be pooled and is destroyed.
            if (impl.m_pm != null)
                impl.m_pm.Put(impl, pooling);
            else
                impl.Destroy();
        }

        internal static void ClearPool(ConnectionString cs) {
            // Uses the manager the string holds, not the table; a string without one clears
            // nothing.
            if (cs != null && cs.m_pm != null)
                cs.m_pm.Clear();
        }

        internal static void ClearAllPools() {
            // The snapshot lets managers be added meanwhile without breaking the loop.
            foreach (OraclePoolManager pm in m_listPM.ToArray())
                pm.Clear();
        }
    }
}
