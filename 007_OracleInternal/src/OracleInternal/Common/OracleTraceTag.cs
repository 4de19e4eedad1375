/*
 * Tags a trace line by topic, with one bit for each value so that several can be combined in a
 * single long.
 */
namespace OracleInternal.Common
{
  /// <summary>
  /// What a trace line is about: one bit each, combined with |.
  /// </summary>
  [System.Flags]
  internal enum OracleTraceTag : long
  {
    None = 0x00000000,
    Entry = 0x00000001,
    Exit = 0x00000002,
    Error = 0x00000004,
    ExError = 0x00000008,
    Return = 0x00000010,
    SQL = 0x00000020,
    TTC = 0x00000040,
    UDT = 0x00000080,
    ConnObj = 0x00000100,
    SvcObj = 0x00000200,
    CP = 0x00000400,
    AC = 0x00000800,
    FailoverBasic = 0x00001000,
    ONS = 0x00002000,
    SelfTuning = 0x00004000,
    Alloc = 0x00008000,
    Free = 0x00010000,
    Config = 0x00020000,
    ConfigProviderCache = 0x00040000,
    NET = 0x00080000,
    /// <summary>
    /// Private sits well above the other bits, so it never overlaps a topic bit.
    /// </summary>
    Private = 0x10000000
  }
}
