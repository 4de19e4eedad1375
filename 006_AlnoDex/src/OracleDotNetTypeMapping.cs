using System;

namespace AlnoDex
{
  /// <summary>
  /// The mapping of Oracle Types to .NET System types
  /// </summary>
  internal enum OracleDotNetTypeMapping
  {
    /// <summary>
    /// Corresponds to the System.Boolean Type
    /// </summary>
    SYSTEM_BOOLEAN = 100,
    /// <summary>
    /// Corresponds to the System.Char Type
    /// </summary>
    SYSTEM_CHAR = 101,  
    /// <summary>
    /// Corresponds to the System.Char[] Type
    /// </summary>
    SYSTEM_CHARARRAY = 102, 
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.Byte Type
    /// </summary>
    SYSTEM_BYTE = 103,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.SByte Type
    /// </summary>
    SYSTEM_SBYTE = 104,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.Byte[] Type
    /// </summary>
    SYSTEM_BYTEARRAY = 105,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.Int16 Type
    /// </summary>
    SYSTEM_SHORT = 106,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.UInt16 Type
    /// </summary>
    SYSTEM_USHORT = 107,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.Int32 Type
    /// </summary>
    SYSTEM_INT = 108,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.UInt32 Type
    /// </summary>
    SYSTEM_UINT = 109,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.Int64 Type
    /// </summary>
    SYSTEM_LONG = 110,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the System.UInt64 Type
    /// </summary>
    SYSTEM_ULONG = 111,
    /// <summary>
    /// Corresponds to the Oracle Float Type and the System.Single Type
    /// </summary>
    SYSTEM_FLOAT = 112,
    /// <summary>
    /// Corresponds to the Oracle DOUBLE Type and the System.Double Type
    /// </summary>
    SYSTEM_DOUBLE = 113,
    /// <summary>
    /// Corresponds to the Oracle NUMBER Type and the System.Decimal Type
    /// </summary>
    SYSTEM_DECIMAL = 114,
    /// <summary>
    /// Corresponds to the Oracle Strings, Clobs and the System.String Type
    /// </summary>
    SYSTEM_STRING = 115,
    /// <summary>
    /// Corresponds to the Oracle Dates, Timestamps and the System.DateTime Type
    /// </summary>
    SYSTEM_DATETIME = 116,
    /// <summary>
    /// Corresponds to the Oracle IntervalDS, Intervalym and the System.Timespan Type
    /// </summary>
    SYSTEM_TIMESPAN = 118,
    /// <summary>
    /// Corresponds to the Nullable System.Char Type
    /// </summary>
    SYSTEM_NULLABLE_CHAR = 119,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.Byte Type
    /// </summary>
    SYSTEM_NULLABLE_BYTE = 120,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.SByte Type
    /// </summary>
    SYSTEM_NULLABLE_SBYTE = 121,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.Int16 Type
    /// </summary>
    SYSTEM_NULLABLE_SHORT = 122,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.UInt16 Type
    /// </summary>
    SYSTEM_NULLABLE_USHORT = 123,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.Int32 Type
    /// </summary>
    SYSTEM_NULLABLE_INT = 124,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.UInt32 Type
    /// </summary>
    SYSTEM_NULLABLE_UINT = 125,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.Int64 Type
    /// </summary>
    SYSTEM_NULLABLE_LONG = 126,
    /// <summary>
    /// Corresponds to the Oracle INT Type and the Nullable System.UInt64 Type
    /// </summary>
    SYSTEM_NULLABLE_ULONG = 127,
    /// <summary>
    /// Corresponds to the Oracle Float Type and the Nullable System.Single Type
    /// </summary>
    SYSTEM_NULLABLE_FLOAT = 128,
    /// <summary>
    /// Corresponds to the Oracle DOUBLE Type and the Nullable System.Double Type
    /// </summary>
    SYSTEM_NULLABLE_DOUBLE = 129,
    /// <summary>
    /// Corresponds to the Oracle NUMBER Type and the Nullable System.Decimal Type
    /// </summary>
    SYSTEM_NULLABLE_DECIMAL = 130,
    /// <summary>
    /// Corresponds to the Oracle Dates, Timestamps and the Nullable System.DateTime Type
    /// </summary>
    SYSTEM_NULLABLE_DATETIME = 131,
    /// <summary>
    /// Corresponds to the Oracle IntervalDS, Intervalym and the Nullable System.Timespan Type
    /// </summary>
    SYSTEM_NULLABLE_TIMESPAN = 132,
  };


  /// <summary>
  /// Specifies how the parameter is passed.
  /// </summary>
  internal enum OracleMethodParamDirection
  {
    /// <summary>
    /// Input Parameter
    /// </summary>
    IN		=	0x1,
    /// <summary>
    /// I/O  Parameter
    /// </summary>
    INOUT	=	0x2,
    /// <summary>
    /// Output  Parameter
    /// </summary>
    OUT		=	0x3,
    /// <summary>
    /// Return Parameter
    /// </summary>
    RETURNVALUE	=	0x4,
  };

  /// <summary>
  /// Specifies the Oracle input output data types known to the RDBMS.
  /// </summary>
  internal enum OracleMethodParamType
  {
    NOTYPE		=	0x0,
    /// <summary>
    /// boolean type.
    /// </summary>
    BOOLEAN			=	0x1,
    /// <summary>
    /// Integer type.
    /// </summary>
    INT			=	0x2,
    /// <summary>
    /// Float type.
    /// </summary>
    FLOAT		=	0x3,
    /// <summary>
    /// Double type.
    /// </summary>
    DOUBLE		=	0x4,
    /// <summary>
    /// Number type.
    /// </summary>
    NUMBER		=	0x5,
    /// <summary>
    /// Date Type.
    /// </summary>
    DATE		=	0x6,
    /// <summary>
    /// Timestamp Type.
    /// </summary>
    TIMESTAMP		=	0x7,
    /// <summary>
    /// Timestamp with timezone type.
    /// </summary>
    TIMESTAMPTZ		=	0x8,
    /// <summary>
    /// Timestamp with local timezone type.
    /// </summary>
    TIMESTAMPLTZ	=	0x9,
    /// <summary>
    /// IntervalDS Type. 
    /// </summary>
    INTERVALDS		=	0xA,
    /// <summary>
    /// IntervalYM Type.
    /// </summary>
    INTERVALYM		=	0xB,
    /// <summary>
    /// char Type.
    /// </summary>
    CHAR		=	0xC,
    /// <summary>
    /// varchar Type.
    /// </summary>
    VARCHAR		=	0xD,
    /// <summary>
    /// long Type.
    /// </summary>
    LONG		=	0xE,
    /// <summary>
    /// NCHAR Type.
    /// </summary>
    NCHAR		=	0xF,
    /// <summary>
    /// NVARCHAR Type.
    /// </summary>
    NVARCHAR		=	0x10,
    /// <summary>
    /// raw Type.
    /// </summary>
    RAW			=	0x11,
    /// <summary>
    /// long raw type.
    /// </summary>
    LONGRAW		=	0x12,
    /// <summary>
    /// clob type.
    /// </summary>
    CLOB		=	0x13,
    /// <summary>
    /// nclob type.
    /// </summary>
    NCLOB		=	0x14,
    /// <summary>
    /// BFILE type.
    /// </summary>
    BFILE		=	0x15,
    /// <summary>
    /// blob type.
    /// </summary>
    BLOB		=	0x16,
    /// <summary>
    /// rowid type.
    /// </summary>
    ROWID		=	0x17,
    /// <summary>
    /// XML type
    /// </summary>
    XMLTYPE		=	0x18,
    /// <summary>
    /// Reference cursor type.
    /// </summary>
    REFCURSOR		=	0x19
  };


  /// <summary>
  /// The match type as to how a managed method is compared to Oracle descriptions.
  /// </summary>
  [Serializable]
  internal enum OracleMethodParamMatch
  {
    /// <summary>
    /// Definitely no match. Can't compare.
    /// </summary>
    NO_MATCH = 1,
    /// <summary>
    /// Exact Types match, including number of parameters.
    /// </summary>
    EXACT_MATCH = 2,
    /// <summary>
    /// Exact Types match, if null is assigned the type is mapped by the driver.
    /// </summary>
    EXACT_MATCH_SUPPORTED_TYPEMAPPING = 3,
    /// <summary>
    /// Match but more parameters are specified, possibly assigning them null.
    /// </summary>
    MATCH_WITH_MORE_SPECIFIED_PARAMETERS = 4
  };

  /// <summary>
  /// The important enumeration types that the MELTALIN.Net driver exposes.
  /// </summary>
  internal enum OracleMELTALINNetTypeMapping : int
  {
    /// <summary>
    /// MELTALIN.Net VARCHAR
    /// </summary>
    ORACLE_STRING = 200,
    /// <summary>
    /// MELTALIN.Net BFILE
    /// </summary>
    ORACLE_BFILE = 201,
    /// <summary>
    /// MELTALIN.Net RAW
    /// </summary>
    ORACLE_BINARY = 202,
    /// <summary>
    /// MELTALIN.Net BLOB
    /// </summary>
    ORACLE_BLOB = 203,
    /// <summary>
    /// MELTALIN.Net CLOB
    /// </summary>
    ORACLE_CLOB = 204,
    /// <summary>
    /// MELTALIN.Net DECIMAL
    /// </summary>
    ORACLE_DECIMAL = 205,
    /// <summary>
    /// MELTALIN.Net DATE
    /// </summary>
    ORACLE_DATE = 206,
    /// <summary>
    /// MELTALIN.Net TIMESTAMP
    /// </summary>
    ORACLE_TIMESTAMP = 207,
    /// <summary>
    /// MELTALIN.Net TIMESTAMPTZ
    /// </summary>
    ORACLE_TIMESTAMPTZ = 208,
    /// <summary>
    /// MELTALIN.Net TIMESTAMPLTZ
    /// </summary>
    ORACLE_TIMESTAMPLTZ = 209,
    /// <summary>
    /// MELTALIN.Net XMLTYPE
    /// </summary>
    ORACLE_XMLTYPE = 210,
    /// <summary>
    /// MELTALIN.Net INTERVALDS 
    /// </summary>
    ORACLE_INTERVALDS = 211,
    /// <summary>
    /// MELTALIN.Net INTERVALYM
    /// </summary>
    ORACLE_INTERVALYM = 212,
    /// <summary>
    /// MELTALIN.Net REFCURSOR
    /// </summary>
    ORACLE_REFCURSOR = 213,
    /// <summary>
    /// MELTALIN.Net DATAREADER
    /// </summary>
    ORACLE_DATAREADER = 214,
  };
}
