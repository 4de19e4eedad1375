/*
 * Lists the sources an HA event can come from, numbered 0 to 4, with Instance as the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleHAEventSource
  {
    Instance = 0,
    Database = 1,
    Node = 2,
    Service = 3,
    ServiceMember = 4,
                    }
}
