namespace OracleInternal.ConnectionPool
{
  /// <summary>Which pool metrics counters are collected (OraclePool counts them).</summary>
  internal static class OracleMetricsCollection
  {
    internal static bool[] s_enabled = new bool[System.Enum.GetValues(typeof(OraclePerfParams.CounterIndex)).Length];

    internal static bool IsCounterEnabled(OraclePerfParams.CounterIndex counter)
    {
      return s_enabled[(int)counter];
    }
  }
}
