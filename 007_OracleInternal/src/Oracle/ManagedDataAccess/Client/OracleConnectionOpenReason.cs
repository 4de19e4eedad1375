namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>How an open got its session: a new one (hard connect) or one from the pool (soft connect).</summary>
  public enum OracleConnectionOpenReason
  {
    HardConnect = 0,
    SoftConnect = 1
  }
}
