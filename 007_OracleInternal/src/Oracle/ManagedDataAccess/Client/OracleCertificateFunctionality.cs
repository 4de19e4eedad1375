using System;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// What a certificate held by OracleSSO, OracleP12 or OraclePEM is used for. Single flags name
  /// one use; combined values (All) set the same certificate for several uses.
  /// </summary>
  [Flags]
  public enum OracleCertificateFunctionality
  {
    None = 0,
    TCPS = 1,
    LDAPS = 2,
    WSS = 4,
    All = TCPS | LDAPS | WSS
  }
}
