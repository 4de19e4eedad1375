/*
 * Lists character set forms 1 to 5, stored as byte; no member is 0, so the default value is
 * unnamed.
 */
namespace OracleInternal.Common
{
  internal enum OraSqlCS : byte
  {
    SQLCS_IMPLICIT = 1,
    SQLCS_NCHAR = 2,
    SQLCS_EXPLICIT = 3,
    SQLCS_FLEXIBLE = 4,
    SQLCS_LIT_NULL = 5,
  }
}
