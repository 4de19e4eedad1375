/*
 * Ordered states for looking up a type by owner and synonym.
 */
namespace OracleInternal.UDT.Types
{

  internal enum UDTSQLState
  {
    CURRENT_USER = 0,
    CURRENT_USER_CURRENT_SYNONYM = 1,
    CURRENT_USER_PUBLIC_SYNONYM = 2,
    OTHER_USER_CURRENT_SYNONYM = 3,
    OTHER_USER = 4,
    OTHER_USER_ALL_SYNONYM = 5,
    OTHER_USER_PUBLIC_SYNONYM = 6,
    /// <summary>
    /// BREAK is 7, the last value.
    /// </summary>
    BREAK = 7
  }// Enum UDTSQLState
}
