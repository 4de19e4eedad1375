namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The container a certificate or credential came from; its name follows "Oracle" in messages
  /// (OracleSSO, OracleP12, OraclePEM).
  /// </summary>
  internal enum OracleCertsAndCredsFormatInternal
  {
    SSO,
    P12,
    PEM
  }
}
