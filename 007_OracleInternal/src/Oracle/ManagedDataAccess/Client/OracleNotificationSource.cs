/*
 * Lists notification sources with the values 1, 16, 32 and 64; no member is zero.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleNotificationSource
  {
    Data = 1,
    Database = 16, // 0x00000010
    Object = 32, // 0x00000020
    Subscription = 64, // 0x00000040
                    }
}
