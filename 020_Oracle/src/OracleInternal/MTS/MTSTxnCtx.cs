using System;
using System.Transactions;
using Oracle.DataAccess.Client;
using OracleInternal.ConnectionPool;

namespace OracleInternal.MTS {
    internal enum MTSTxnType {
        None = 0,
        Local,
        Distributed
    }

    /// <summary>The System.Transactions transaction a pooled connection is in.</summary>
    internal class MTSTxnCtx {
        internal MTSTxnType m_txnType = MTSTxnType.None;
        internal string m_txnLocalID;
    }

    internal static class PSPEManager {
        /// <summary>Promotion goes through System.Transactions ("UseDotNetAPIForPromotion").</summary>
        internal static bool s_bUseDotNetAPIForPromotion = true;
    }

    /// <summary>
    /// Enlistment of a connection in a System.Transactions transaction. Its resource manager
    /// (DTCImpl, ManagedDTCImpl) drives MSDTC, which is not here; so enlistment is refused.
    /// </summary>
    internal static class MTSRMManager {
        internal static void CCPEnlistTransaction(OracleConnectionImpl conImpl, Transaction txn, OracleConnection con) {
            throw new NotSupportedException(OpoErrResManager.GetErrorMesg(ErrRes.CON_MTS_ENLIST_FAIL));
        }
    }
}
