/*
 * Lists the Oracle data types a parameter or column can have, as explicit numbers from 101 upward
 * in one unbroken run. Because each member's number is fixed here, anything that stores these
 * values as integers depends on members keeping their numbers.
 */
namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The Oracle data type of a parameter or column.
  /// </summary>
  public enum OracleDbType
  {
    BFile = 101,
    Blob = 102,
    Byte = 103,
    Char = 104,
    Clob = 105,
    Date = 106,
    Decimal = 107,
    Double = 108,
    Long = 109,
    LongRaw = 110,
    Int16 = 111,
    Int32 = 112,
    Int64 = 113,
    IntervalDS = 114,
    IntervalYM = 115,
    NClob = 116,
    NChar = 117,
    NVarchar2 = 118,
    Raw = 119,
    RefCursor = 120,
    Single = 121,
    TimeStamp = 122,
    TimeStampLTZ = 123,
    TimeStampTZ = 124,
    Varchar2 = 125,
    XmlType = 126,
    Array = 127,
    Object = 128,
    Ref = 129,
    BinaryDouble = 130,
    BinaryFloat = 131,
    Boolean = 132,
    Json = 133,
    ArrayAsJson = 134,
    ObjectAsJson = 135,
    Vector = 136,
    Vector_Int8 = 137,
    Vector_Float32 = 138,
    Vector_Float64 = 139,
    Vector_Binary = 140,
  }
}
