/*
 * Sequential status codes for a call, not bit flags.
 */
namespace OracleInternal.ServiceObjects
{
  internal enum CallStatus
  {
    STARTED  = 0x00,
    COMPLETE = 0x01,
    INCOMPLETE=0x02,
  }
}
