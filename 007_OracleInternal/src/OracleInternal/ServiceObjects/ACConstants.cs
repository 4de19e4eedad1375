namespace OracleInternal.ServiceObjects
{
  /// <summary>Application continuity settings.</summary>
  internal static class ACConstants
  {
    /// <summary>What a replay restores on the new session.</summary>
    internal enum StateRestorationType
    {
      None = 0,
      Auto = 1,
      Level1 = 2
    }
  }
}
