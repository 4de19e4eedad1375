using OracleInternal.Common;

namespace OracleInternal.Network
{
  /// <summary>The buffers the connections of one pool manager share for their network traffic.</summary>
  internal class OraBufPool
  {
    internal int m_sdu = 8192;
  }

  /// <summary>A connection's view of its pool manager's buffer pool.</summary>
  internal class ConOraBufPool
  {
    internal OraBufPool m_oraBufPool;
    internal OracleCommunication m_oracleCommunication;
    internal object m_traceObj;

    internal ConOraBufPool(OraBufPool oraBufPool, OracleTraceClassName className, OracleTraceFuncName funcName, object traceObj)
    {
      m_oraBufPool = oraBufPool ?? new OraBufPool();
      m_traceObj = traceObj;
    }

    /// <summary>Binds the pool to the connection's network session once it is connected.</summary>
    internal void Init(OracleCommunication oracleCommunication, OracleTraceClassName className, OracleTraceFuncName funcName)
    {
      m_oracleCommunication = oracleCommunication;
    }
  }
}
