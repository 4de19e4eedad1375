/*
 * Distinguishes no collection from a PL/SQL associative array; None is 0, so it is also the
 * default value.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleCollectionType
  {
    None = 0,
    PLSQLAssociativeArray = 1,
                    }
}
