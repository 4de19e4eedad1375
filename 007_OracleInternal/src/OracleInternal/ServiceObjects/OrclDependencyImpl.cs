using System.Collections.Generic;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The change-notification registration of a command (OracleDependency): whether it is registered
  /// and enabled, its registration id at the server, and the query ids of query-based notification.
  /// </summary>
  internal class OrclDependencyImpl
  {
    internal bool m_bIsRegistered;
    internal bool m_bIsEnabled;
    internal bool m_bQueryBasedNTFN;
    internal long m_RegIdFromServer;
    internal List<long> m_queryIDList = new List<long>();
    internal readonly object m_syncList = new object();
  }
}
