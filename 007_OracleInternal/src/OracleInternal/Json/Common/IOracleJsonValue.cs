/*
 * Read-only view of a JSON value that reports its kind and converts to text.
 */
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Common
{
  internal interface IOracleJsonValue
  {
    OracleJsonType GetOracleJsonType();

    string ToJsonString();

    /// <summary>
    /// Object and array conversions return interfaces, while the scalar conversions below return
    /// concrete classes.
    /// </summary>
    IOracleJsonObject AsJsonObject();

    IOracleJsonArray AsJsonArray();

    OracleJsonString AsJsonString();

    OracleJsonDecimal AsJsonDecimal();

    OracleJsonDouble AsJsonDouble();

    OracleJsonFloat AsJsonFloat();

    OracleJsonNumber AsJsonNumber();

    OracleJsonIntervalDS AsJsonIntervalDS();

    OracleJsonIntervalYM AsJsonIntervalYM();

    OracleJsonTimestamp AsJsonTimestamp();

    OracleJsonDate AsJsonDate();

    OracleJsonBinary AsJsonBinary();
  }
}
