/*
 * Flags for what a change notification reports, one bit each from 0x1 to 0x8000, so several can be
 * combined with bitwise OR and tested with AND; for example, Insert | Update is 0x30.
 */
namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>What happened to the registered data (bit flags).</summary>
  public enum OracleNotificationInfo
  {
    Startup = 0x00000001,
    Shutdown = 0x00000002,
    ShutdownAny = 0x00000004,
    Dropped = 0x00000008,
    Insert = 0x00000010,
    Update = 0x00000020,
    Delete = 0x00000040,
    Alter = 0x00000080,
    Drop = 0x00000100,
    Truncate = 0x00000200,
    AllRows = 0x00000400,
    Error = 0x00000800,
    Deregistered = 0x00001000,
    Timeout = 0x00002000,
    Subscribe = 0x00004000,
    Unsubscribe = 0x00008000
  }
}
