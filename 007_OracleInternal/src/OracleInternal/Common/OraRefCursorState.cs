/*
 * Holds a ref cursor state; Open is 0 and therefore the default.
 */
namespace OracleInternal.Common
{
  internal enum OraRefCursorState
  {
    Open = 0,
    Closed = 1,
                    }
}
