/*
 * Holds the UDT null state; Null is 0, so a default-initialized status reads as Null.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleUdtStatus
  {
    Null = 0,
    NotNull = 1,
  }
}
