/*
 * Lists connection replacement choices 0 to 2, with None as the default.
 */
namespace OracleInternal.Common
{
  internal enum ConnectionReplacement
  {
    None = 0,
    CreateNew = 1,
    AttemptIdle = 2,
                    }
}
