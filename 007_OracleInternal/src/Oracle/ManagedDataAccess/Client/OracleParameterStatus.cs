/*
 * Lists per-parameter outcome codes 0 to 3; Success is 0 and therefore the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleParameterStatus
  {
    Success = 0,
    NullFetched = 1,
    NullInsert = 2,
    Truncation = 3
  }
}
