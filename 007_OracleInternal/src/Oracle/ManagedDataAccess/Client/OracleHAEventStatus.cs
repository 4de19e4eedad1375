/*
 * Holds the HA status; Down is 0 and therefore the default value.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleHAEventStatus
  {
    Down = 0,
    Up = 1,
                    }
}
