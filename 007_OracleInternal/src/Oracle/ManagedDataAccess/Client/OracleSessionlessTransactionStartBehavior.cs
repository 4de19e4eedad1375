/*
 * Lists when a sessionless transaction starts; StartBeforeExecution is 0 and therefore the
 * default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleSessionlessTransactionStartBehavior
  {
    StartBeforeExecution = 0,
    StartImmediate = 1,
                    }
}
