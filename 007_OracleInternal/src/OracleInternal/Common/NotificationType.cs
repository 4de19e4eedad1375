/*
 * Lists notification categories with the implicit values 0 to 4, with DBChange as the default.
 */
namespace OracleInternal.Common
{
  internal enum NotificationType
  {
    DBChange,
    AQ,
    HA,
    RLB,
    ChunkMove,
                    }
}
