/*
 * Lists UDT fetch sources 0 to 2, with Cache as the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleUdtFetchOption
  {
    Cache = 0,
    TransactionCache = 1,
    Server = 2,
                    }
}
