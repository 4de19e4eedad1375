/*
 * Groups value type codes in bands: 101–117 for plain .NET types, 121–137 for their nullable forms
 * (the plain code plus 20), 201–214 for Oracle types, and 301–302 for Udt entries.
 */
using System;

namespace Oracle.ManagedDataAccess.Client
{
    //Summary:
    //      Defines the type of a given value.
    internal enum CustomTypeCode : int
    {
        /// <summary>
        /// Zero is Unknown, so a default-initialized CustomTypeCode reads as Unknown.
        /// </summary>
        Unknown = 0,
        Byte = 101,
        Bytes = 102,
        Chars = 103,
        DateTime = 104,
        Decimal = 105,
        Double = 106,
        Int16 = 107,
        Int32 = 108,
        Int64 = 109,
        Single = 110,
        String = 111,
        TimeSpan = 112,


        /// <summary>
        /// Codes 113–117 continue the plain run after TimeSpan's 112.
        /// </summary>
        Char = 113,
        SByte = 114,
        UInt16 = 115,
        UInt32 = 116,
        UInt64 = 117,

        ByteNullable = 121,
        BytesNullable = 122,
        CharsNullable = 123,
        DateTimeNullable = 124,
        DecimalNullable = 125,
        DoubleNullable = 126,
        Int16Nullable = 127,
        Int32Nullable = 128,
        Int64Nullable = 129,
        SingleNullable = 130,
        /// <summary>
        /// There is no 131, because String, at 111, has no nullable counterpart in the plus-20
        /// band.
        /// </summary>
        TimeSpanNullable = 132,

        CharNullable = 133,
        SByteNullable = 134,
        UInt16Nullable = 135,
        UInt32Nullable = 136,
        UInt64Nullable = 137,

        /// <summary>
        /// The Oracle provider types start a separate band at 201.
        /// </summary>
        OracleBFile = 201,
        OracleBinary = 202,
        OracleBlob = 203,
        OracleClob = 204,
        OracleDate = 205,
        OracleDecimal = 206,
        OracleIntervalDS = 207,
        OracleIntervalYM = 208,
        OracleRef = 209,
        OracleString = 210,
        OracleTimeStamp = 211,
        OracleTimeStampLTZ = 212,
        OracleTimeStampTZ = 213,
        OracleXmlType = 214,
        Udt = 301,
        UdtJsonVal = 302
    }
}
