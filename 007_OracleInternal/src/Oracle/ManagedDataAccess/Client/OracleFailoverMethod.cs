/*
 * Lists internal failover methods; Basic is 0 and therefore the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  internal enum OracleFailoverMethod
  {
    Basic = 0,
    PreConnect = 1,
                    }
}
