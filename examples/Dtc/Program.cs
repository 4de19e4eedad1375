// Does the driver's part: creates a DTC transaction through MDtcTxCreator, then commits one and
// aborts another through MDtcTxWrapper (MSDTC is the stubs/Dtc stand-in).
using System;
using System.Linq;
using OracleInternal.MTS.CPP;

unsafe class Program
{
  static void Main()
  {
    foreach (bool commit in new[] { true, false })
    {
      using (var creator = new MDtcTxCreator())
        Console.WriteLine("Initialize: hr=" + creator.Initialize());
      DtcTransaction tx = MsDtc.Transactions.Last();
      using (var wrapper = new MDtcTxWrapper())
      {
        wrapper.Initialize(tx.Wrapper);
        int hr = commit ? wrapper.Commit() : wrapper.Abort();
        Console.WriteLine("Transaction " + tx.Id + ": " + (commit ? "Commit" : "Abort") + " hr=" + hr + ", state " + tx.State);
      }
    }
  }
}
