/*
 * Lists lowercase word names numbered 0 to 4; the @ on and is only an escape, so the member's name
 * is and.
 */
namespace Oracle.ManagedDataAccess.OpenTelemetry
{
  internal enum WordsFollowedByDigits
  {
    between = 0,
    @and = 1,
    first = 2,
    offset = 3,
    next = 4,
                    }
}
