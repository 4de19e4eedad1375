/*
 * Lists transaction priorities ordered from Low (0) to High (2), so a larger value means a higher
 * priority.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleTransactionPriority
  {
    Low = 0,
    Medium = 1,
    High = 2,
                    }
}
