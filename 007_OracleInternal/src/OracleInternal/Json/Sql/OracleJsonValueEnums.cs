/*
 * Enumerations describing JSON value kinds, stored number widths and numeric conversion targets.
 */
namespace OracleInternal.Json.Sql
{
  internal enum NumberType
  {
    NONE = 0,
    SB4 = 1,
    SB8 = 2,
    DEC128 = 3
  }

  /// <summary>
  /// TRUE and FALSE are distinct kinds, so there is no single boolean member.
  /// </summary>
  internal enum OracleJsonType
  {
    ARRAY = 0,
    OBJECT = 1,
    NULL = 2,
    TRUE = 3,
    FALSE = 4,
    STRING = 5,
    DECIMAL = 6,
    FLOAT = 7,
    DOUBLE = 8,
    TIMESTAMP = 9,
    TIMESTAMPTZ = 10,
    DATE = 11,
    INTERVALYM = 12,
    INTERVALDS = 13,
    BINARY = 14,
    //EXTENDED
    VECTOR = 15,
  }

  /// <summary>
  /// NONE is 3 here, unlike NumberType where NONE is 0.
  /// </summary>
  internal enum TargetType
  {
    INT,
    LONG,
    DECIMAL,
    NONE
  }
}
