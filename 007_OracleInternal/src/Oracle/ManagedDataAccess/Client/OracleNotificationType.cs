/*
 * Lists notification types with the values 1, 16 and 32; no member is zero.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleNotificationType
  {
    Change = 1,
    Subscribe = 16, // 0x00000010
    Query = 32, // 0x00000020
                    }
}
