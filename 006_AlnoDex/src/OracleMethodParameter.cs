using System;

namespace AlnoDex
{
  /// <summary>
  /// One argument (or the return value) of an external procedure call, as the external-procedure
  /// agent hands it over: its database type, direction, null flag, an optional user type mapping and
  /// the value in the field that belongs to its type. Scalars travel by value, strings as strings,
  /// and the other database types as handles to value contexts of Oracle.DataAccess.Types.
  /// </summary>
  [Serializable]
  internal class OracleMethodParameter
  {
    internal int paramType;
    internal int paramDirection;
    internal int paramNull;
    internal int typeMapping = (int)OracleTypeMapping.DEFAULT_MAPPING;

    internal int intParam;
    internal float floatParam;
    internal double doubleParam;
    internal IntPtr numberParam;
    internal IntPtr dateParam;
    internal IntPtr timestampParam;
    internal IntPtr timestamptzParam;
    internal IntPtr timestampltzParam;
    internal IntPtr intervaldsParam;
    internal IntPtr intervalymParam;
    internal string charParam;
    internal string ncharParam;
    internal string varcharParam;
    internal string nvarcharParam;
    internal string longParam;
    internal string rowidParam;
    internal IntPtr rawParam;
    internal IntPtr longrawParam;
    internal int rawSize;
    internal IntPtr clobParam;
    internal IntPtr nclobParam;
    internal IntPtr blobParam;
    internal IntPtr bfileParam;
    internal IntPtr xmltypeParam;
    internal IntPtr refcursorParam;
  }

  /// <summary>
  /// Boolean flags as the external-procedure agent passes them (paramNull).
  /// </summary>
  internal enum OracleKeywords
  {
    FALSE = 0,
    TRUE = 1,
  };

  /// <summary>
  /// typeMapping of a parameter the caller gave no .NET type for; other values are
  /// OracleDotNetTypeMapping or OracleMELTALINNetTypeMapping codes.
  /// </summary>
  internal enum OracleTypeMapping
  {
    DEFAULT_MAPPING = 0,
  };
}
