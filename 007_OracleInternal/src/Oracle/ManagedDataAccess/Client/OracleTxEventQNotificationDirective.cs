/*
 * Lists the directives Commit (1) and Rollback (2); with no zero member, the default value is
 * unnamed.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleTxEventQNotificationDirective
  {
    Commit = 1,
    Rollback = 2,
                    }
}
