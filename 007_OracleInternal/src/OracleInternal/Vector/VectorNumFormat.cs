/*
 * Vector element formats; codes 0–6 and 100–102 form separate ranges.
 */
namespace OracleInternal.Vector
{
  internal enum VectorNumFormat
  {
    Flex = 0,
    Float16 = 1,
    Float32 = 2,
    Float64 = 3,
    Int8 = 4,
    Binary = 5,
    Error = 6,
    DotNetVector = 100,
    BinaryDouble = 101,
    BinaryFloat = 102,
  }
}
