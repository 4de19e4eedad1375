using System.Collections.Generic;

namespace OracleInternal.TTC
{
  /// <summary>The LOB function: here its piggyback that frees the temporary LOBs the client no longer uses.</summary>
  internal class TTCLob : TTCFunction
  {
    internal TTCLob(MarshallingEngine mEngine)
      : base(mEngine, 96, 0)
    {
      m_ttcCode = TTIPFN;
    }

    /// <summary>Queues the free of the temporary LOBs (their locators) for the next call.</summary>
    internal static void FreeTempLobsPiggyBack(MarshallingEngine mEngine, List<byte[]> lobLocators)
    {
      TTCLob lob = new TTCLob(mEngine);
      lob.WriteFunctionHeader();
      mEngine.MarshalUB4(lobLocators.Count);
      foreach (byte[] locator in lobLocators)
        mEngine.MarshalDALC(locator);
    }
  }
}
