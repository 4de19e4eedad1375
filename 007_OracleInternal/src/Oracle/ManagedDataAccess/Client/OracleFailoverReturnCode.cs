/*
 * Lists failover handler results; Success is 0 and therefore the default, while Retry carries the
 * fixed value 25410.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleFailoverReturnCode
  {
    Retry = 25410, // 0x00006342
    Success = 0,
                    }
}
