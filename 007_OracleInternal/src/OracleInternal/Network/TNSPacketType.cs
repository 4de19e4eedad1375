/*
 * Numeric packet type codes for network packets.
 */
namespace OracleInternal.Network
{
  /// <summary>
  /// Codes 8, 10 and 15–18 have no member; HIGHEST is 19.
  /// </summary>
  internal enum TNSPacketType
  {
    CONNECT   = 1,
    ACCEPT    = 2,
    ACK       = 3,
    REFUSE    = 4,
    REDIRECT  = 5,
    DATA      = 6,
    NULL      = 7,
    ABORT     = 9,
    RESEND    = 11,
    MARKER    = 12,
    ATTN      = 13,
    CTRL      = 14,
    HIGHEST   = 19,
  };
}
