using System;
using System.Collections;
using OracleInternal.MTS;

namespace Oracle.DataAccess.Client {
    /// <summary>
    /// The native contexts of one connection: the session and error handles of the native layer
    /// and the value/reference blocks shared with it.
    /// </summary>
    unsafe internal class OpoConCtx {
        internal IntPtr opsConCtx;
        internal IntPtr opsErrCtx;
        internal IntPtr hiddenOpsConCtx;
        internal OpoConValCtx* pOpoConValCtx;
        internal OpoConRefCtx opoConRefCtx = new OpoConRefCtx();
        internal PooledConCtx pooledConCtx;
        internal MTSTxnCtx m_mtsTxnCtx = new MTSTxnCtx();
        internal object m_shardKey;
        internal object m_shardGroupKey;
        internal bool m_bSelfTuning;
        internal string exceptMsg;
        internal int appContinuity;
        internal int metaPool;
        internal object m_lock = new object();
        internal object m_syncObject = new object();
        internal bool m_bOpsConCtxDisposed;
        internal bool m_bConnected = true;
        internal Hashtable m_udtDescPoolerByName;
        internal Hashtable m_udtDescPoolerByTDO;

        /// <summary>Transparent application failover is a feature of the Oracle client library.</summary>
        internal bool IsTAFEnabled() {
            return false;
        }
    }

    /// <summary>The part of a connection's contexts that stays with the pooled session.</summary>
    internal class PooledConCtx : OpoConCtx {
        internal bool m_bFailoverCBRegistered;
        internal WeakReference m_conWeakRef = new WeakReference(null);

        /// <summary>Gives ctx a pooled context sharing its native handles.</summary>
        unsafe internal static void CopyOpoConCtx(OpoConCtx ctx) {
            PooledConCtx p = new PooledConCtx();
            p.opsConCtx = ctx.opsConCtx;
            p.opsErrCtx = ctx.opsErrCtx;
            p.pOpoConValCtx = ctx.pOpoConValCtx;
            p.opoConRefCtx = ctx.opoConRefCtx;
            p.m_syncObject = ctx.m_syncObject;
            ctx.pooledConCtx = p;
        }
    }

    /// <summary>Fetch and descriptor array poolers of the Oracle client library; none here.</summary>
    internal sealed class FetchArrayPooler : IDisposable {
        internal object m_pFetchArrayGet;
        public void Dispose() { }
    }

    internal sealed class DescriptorArrayPooler : IDisposable {
        internal object m_pDescArrayGet;
        internal object m_pDescArrayPut;
        public void Dispose() { }
    }

    /// <summary>A ref cursor returned implicitly by a stored procedure.</summary>
    internal sealed class ImplicitRefCursorCtx {
        internal IntPtr opsSqlCtx;

        internal void ClearImplicitRefCursorCtx() {
            OpsSql.Close(ref opsSqlCtx);
        }
    }
}
