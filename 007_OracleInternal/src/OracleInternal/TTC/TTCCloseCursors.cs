using System.Collections.Generic;

using OracleInternal.ServiceObjects;

namespace OracleInternal.TTC
{
  /// <summary>
  /// The piggyback message that closes cursors the client no longer uses. It travels with the next
  /// call; on the stand-in the server session closes them at once.
  /// </summary>
  internal class TTCCloseCursors
  {
    OracleConnectionImpl m_connectionImpl;

    internal TTCCloseCursors(OracleConnectionImpl connectionImpl)
    {
      m_connectionImpl = connectionImpl;
    }

    internal void Write(List<int> cursorIds)
    {
      if (cursorIds.Count > 0 && m_connectionImpl.m_oracleCommunication.Session != null)
        m_connectionImpl.m_oracleCommunication.Session.CloseCursors(new List<int>(cursorIds));
    }
  }
}
