using System.Collections.Generic;
using OracleInternal.ServiceObjects;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// Numbers the pool criteria (connection class, PDB and service, edition) of a pool manager, so a
  /// connection's criteria can be compared by id.
  /// </summary>
  internal class CriteriaMapper
  {
    readonly Dictionary<string, uint> m_ids = new Dictionary<string, uint>();

    internal uint GetId(string criteria)
    {
      if (criteria == null)
        return 0;
      lock (m_ids)
      {
        uint id;
        if (!m_ids.TryGetValue(criteria, out id))
        {
          id = (uint)m_ids.Count + 1;
          m_ids[criteria] = id;
        }
        return id;
      }
    }

    /// <summary>Gives the connection the ids of its connection class, PDB/service and edition.</summary>
    internal void GetId(OracleConnectionImpl connImpl)
    {
      connImpl.m_criteriaIds[0] = GetId(connImpl.m_connectionClass);
      connImpl.m_criteriaIds[1] = GetId(connImpl.m_pdbName == null && connImpl.ServiceName == null ? null
        : connImpl.m_pdbName + "/" + connImpl.ServiceName);
      connImpl.m_criteriaIds[2] = GetId(connImpl.EditionName);
    }
  }
}
