/*
 * Lists failover event kinds, each a distinct single bit from 1 to 16; no member is zero, so a
 * default value names no event.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleFailoverEvent
  {
    End = 1,
    Abort = 2,
    Reauth = 4,
    Begin = 8,
    Error = 16, // 0x00000010
                    }
}
