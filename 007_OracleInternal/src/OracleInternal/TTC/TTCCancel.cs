using System.Collections.Generic;

namespace OracleInternal.TTC
{
  /// <summary>The piggyback that cancels the fetches of cursors: their ids travel with the next call.</summary>
  internal class TTCCancel : TTCFunction
  {
    internal TTCCancel(MarshallingEngine mEngine)
      : base(mEngine, 120, 0)
    {
      m_ttcCode = TTIPFN;
    }

    internal void Write(List<int> cursorIds)
    {
      WriteFunctionHeader();
      m_marshallingEngine.MarshalPointer();
      m_marshallingEngine.MarshalUB4(cursorIds.Count);
      foreach (int id in cursorIds)
        m_marshallingEngine.MarshalUB4(id);
    }
  }
}
