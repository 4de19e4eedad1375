/*
 * Maps the inherited transaction operations onto sessionless transaction calls. Start, Resume and
 * Detach each forward to a virtual SessionlessTxn counterpart with null connection names, and that
 * counterpart calls the inherited DoTransaction with a fixed pair of operation codes. Promote is
 * not supported and throws.
 */
namespace OracleInternal.TTC
{
  using System;
  using OracleInternal.MTS;

  internal class TTCSessionlessTransactionSE : TTCTransactionSE
  {
    /// <summary>
    /// This mask covers both the SET and UNSET bits, since 0x40 | 0x80 = 0xC0. The REASON mask 0x3F
    /// covers the remaining low six bits, where the SERVER, CLIENT and TXEND_XA values 1 to 3 fit.
    /// </summary>
    internal const byte KPUTX_GTRID_SYNC_MODE = 0xC0;
    internal const byte KPUTX_GTRID_SYNC_SET = 0x40;
    internal const byte KPUTX_GTRID_SYNC_UNSET = 0x80;
    internal const byte KPUTX_GTRID_SYNC_REASON = 0x3F;
    internal const byte KPUTX_GTRID_SYNC_SERVER = 0x01;
    internal const byte KPUTX_GTRID_SYNC_CLIENT = 0x02;
    internal const byte KPUTX_GTRID_SYNC_TXEND_XA = 0x03;
    internal const byte KPUTX_GTRID_SYNC_VER = 0x01;
    internal const int OCI_TRANS_SESSIONLESS = 0x10;
    /// <summary>
    /// Keeps the low 16 bits of a flags value; for example, 0x10010 masked gives 0x0010, which
    /// equals the sessionless flag.
    /// </summary>
    internal const int OCI_TRANS_DETACHMASK = 0xFFFF;
    internal TTCSessionlessTransactionSE(MarshallingEngine mEngine) : base(mEngine)
    {
    }

    internal override byte[] Start(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue)
    {
      return StartSessionlessTxn(xid, txnCtx, timeout, ref applicationValue, null, null);
    }

    internal virtual byte[] StartSessionlessTxn(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue, string connectionInternalName, string connectionExternalName)
    {
      // Start and Resume pass the same first code, 1, and differ only in the second code, 17
      // versus 20.
      return DoTransaction(1, xid, txnCtx, 17u, timeout, ref applicationValue, connectionInternalName, connectionExternalName);
    }

    internal override byte[] Resume(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue)
    {
      return ResumeSessionlessTxn(xid, txnCtx, timeout, ref applicationValue, null, null);
    }

    internal virtual byte[] ResumeSessionlessTxn(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue, string connectionInternalName, string connectionExternalName)
    {
      return DoTransaction(1, xid, txnCtx, 20u, timeout, ref applicationValue, connectionInternalName, connectionExternalName);
    }

    internal override byte[] Promote(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue)
    {
      throw new System.NotSupportedException();
    }

    internal override byte[] Detach(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue)
    {
      // The caller's timeout is dropped here; detach always passes zero.
      return DetachSessionlessTxn(xid, txnCtx, 0, ref applicationValue, null, null);
    }

    internal virtual byte[] DetachSessionlessTxn(OpoDTCTxnXIDRefCtx xid, byte[] txnCtx, uint timeout, ref long applicationValue, string connectionInternalName, string connectionExternalName)
    {
      return DoTransaction(2, xid, txnCtx, 16u, timeout, ref applicationValue, connectionInternalName, connectionExternalName);
    }
  }
}
