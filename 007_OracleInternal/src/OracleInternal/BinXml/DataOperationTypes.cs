/*
 * Lists data operation kinds, stored as short with the implicit values 0, 1 and 2, so NoData is
 * the default.
 */
namespace OracleInternal.BinXml
{
  internal enum DataOperationTypes : short
  {
    NoData,
    DataOnly,
    LengthAndData
  }
}
