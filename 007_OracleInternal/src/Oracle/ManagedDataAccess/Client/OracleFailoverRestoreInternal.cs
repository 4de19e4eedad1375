/*
 * Lists internal restore levels; NONE and LEVEL1 share the numbers 0 and 1 with
 * OracleFailoverRestore, so a cast between the two types keeps those two meanings, while AUTO and
 * LEVEL2 exist only here.
 */
namespace Oracle.ManagedDataAccess.Client
{
  internal enum OracleFailoverRestoreInternal
  {
    NONE = 0,
    LEVEL1 = 1,
    AUTO = 2,
    LEVEL2 = 3,
                    }
}
