// Stand-in for MSDTC, the Windows transaction coordinator service that can't be had here: it keeps
// the transactions begun in this process in a table, with the outcome each one got.
using System.Collections.Generic;

public enum DtcTransactionState
{
  Active,
  Committed,
  Aborted
}

public unsafe class DtcTransaction
{
  public int Id;
  public DtcTransactionState State;
  // The native wrapper handed out for this transaction; its owner frees it with CoTaskMemFree.
  public TxWrapper * Wrapper;
  public bool CreatorReleased;
  public bool WrapperReleased;
}

public static class MsDtc
{
  public static readonly List<DtcTransaction> Transactions = new List<DtcTransaction>();

  internal static DtcTransaction Find(int id)
  {
    lock (Transactions)
      return Transactions[id - 1];
  }

  internal static DtcTransaction Begin()
  {
    lock (Transactions)
    {
      var tx = new DtcTransaction { Id = Transactions.Count + 1, State = DtcTransactionState.Active };
      Transactions.Add(tx);
      return tx;
    }
  }
}
