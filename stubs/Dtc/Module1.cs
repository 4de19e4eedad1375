// Stand-in for the native half of the DTC helper (the TxCreator and TxWrapper classes and the
// functions the managed MDtcTxCreator/MDtcTxWrapper call); only the called members are here.
// They work against the MsDtc stand-in instead of the MSDTC service.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct TxCreator
{
  // The transaction this creator began through the dispenser.
  public int m_txId;
}

[StructLayout(LayoutKind.Sequential)]
public struct TxWrapper
{
  public int m_txId;
}

public static unsafe class Module1
{
  const int S_OK = 0;
  const int XACT_E_NOTRANSACTION = unchecked((int)0x8004D00E);

  // Creates a TxCreator, which begins a transaction; the wrapper of that transaction is kept in
  // the coordinator's table for whoever takes it over.
  public static int MDTC_CreateTxCreator(ref TxCreator * ppTxCreator)
  {
    DtcTransaction tx = MsDtc.Begin();
    TxWrapper * pTxWrapper = (TxWrapper *) Marshal.AllocCoTaskMem(sizeof(TxWrapper));
    pTxWrapper->m_txId = tx.Id;
    tx.Wrapper = pTxWrapper;
    ppTxCreator = (TxCreator *) Marshal.AllocCoTaskMem(sizeof(TxCreator));
    ppTxCreator->m_txId = tx.Id;
    return S_OK;
  }

  public static void TxCreator_DTOR(TxCreator * pTxCreator)
  {
    MsDtc.Find(pTxCreator->m_txId).CreatorReleased = true;
    Marshal.FreeCoTaskMem((IntPtr) pTxCreator);
  }

  public static int TxWrapper_Commit(TxWrapper * pTxWrapper)
  {
    return End(pTxWrapper, DtcTransactionState.Committed);
  }

  public static int TxWrapper_Abort(TxWrapper * pTxWrapper)
  {
    return End(pTxWrapper, DtcTransactionState.Aborted);
  }

  static int End(TxWrapper * pTxWrapper, DtcTransactionState outcome)
  {
    DtcTransaction tx = MsDtc.Find(pTxWrapper->m_txId);
    if (tx.State != DtcTransactionState.Active)
      return XACT_E_NOTRANSACTION;
    tx.State = outcome;
    return S_OK;
  }

  // Releases the transaction the wrapper holds; the memory itself goes with CoTaskMemFree.
  public static void TxWrapper_DTOR(TxWrapper * pTxWrapper)
  {
    MsDtc.Find(pTxWrapper->m_txId).WrapperReleased = true;
  }

  public static void CoTaskMemFree(void * pv)
  {
    Marshal.FreeCoTaskMem((IntPtr) pv);
  }
}
