/*
 * Lists public failover restore levels: NONE, which is 0 and the default, or LEVEL1.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleFailoverRestore
  {
    NONE = 0,
    LEVEL1 = 1,
                    }
}
