/*
 * Holds a null indicator where Null is -1 and NotNull is 0, so a default value reads as NotNull.
 */
namespace OracleInternal.Common
{
  internal enum NullIndicator
  {
    Null = -1,
    NotNull = 0,
  }
}
