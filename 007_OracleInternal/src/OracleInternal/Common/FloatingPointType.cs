/*
 * Lists floating-point kinds with implicit values: Float is 0 and Double is 1.
 */
namespace OracleInternal.Common
{
  internal enum FloatingPointType
  {
    Float,
    Double
  }
}
