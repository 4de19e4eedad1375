/*
 * Defines a flag set that selects which metrics levels are on; levels combine with bitwise OR.
 */
using System;

namespace Oracle.ManagedDataAccess.Client
{
  [Flags]
  public enum OracleMetricsLevel
  {
    None = 0,
    AppDomain = 1,
    ConnectionPool = 2,
    DbInstance = 4,
    /// <summary>
    /// All is 7, the OR of AppDomain, ConnectionPool and DbInstance (1 | 2 | 4), so it equals every
    /// single level turned on together.
    /// </summary>
    All = 7,
                    }
}
