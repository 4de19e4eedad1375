namespace OracleInternal.ConnectionPool
{
  /// <summary>The pool's performance and metrics counters.</summary>
  internal static class OraclePerfParams
  {
    internal enum CounterIndex
    {
      HardConnectsPerSecond = 0,
      NumberOfReclaimedConnections
    }
  }
}
