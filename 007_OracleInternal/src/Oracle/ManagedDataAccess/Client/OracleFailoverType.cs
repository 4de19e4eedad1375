/*
 * Lists public failover types, None (0) or Session (2); these numbers match the same-named members
 * of OracleFailoverTypeInternal.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleFailoverType
  {
    None = 0,
    Session = 2,
                    }
}
