/*
 * Decides which Oracle column types the pack handles and maps each one to a System.Data DbType.
 * IsSupported and ToDbType cover the same 21 types, so a caller that checks IsSupported first can
 * call ToDbType without hitting its ArgumentException.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="OracleDbType"/> behaviour.
    /// </summary>
    public static class OracleDbTypeExtensions
    {
        /// <summary>
        /// Checks whether we support the type.
        /// </summary>
        public static bool IsSupported(this OracleDbType value)
        {
            // The character types, numeric types, Date, the three timestamp types and both
            // interval types return true. Boolean and the LOB and raw types return false, even
            // though DbTypeExtensions.ToClrType maps them.
            switch (value)
            {
                case OracleDbType.Byte:
                case OracleDbType.Char:
                case OracleDbType.Date:
                case OracleDbType.Decimal:
                case OracleDbType.Double:
                case OracleDbType.Int16:
                case OracleDbType.Int32:
                case OracleDbType.Int64:
                case OracleDbType.IntervalDS:
                case OracleDbType.IntervalYM:
                case OracleDbType.NChar:
                case OracleDbType.NVarchar2:
                case OracleDbType.Long:
                case OracleDbType.Single:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                case OracleDbType.TimeStampTZ:
                case OracleDbType.Varchar2:
                case OracleDbType.XmlType:
                case OracleDbType.BinaryDouble:
                case OracleDbType.BinaryFloat:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Translate from Oracle data types to .NET DB types (System.Data)
        /// </summary>
        public static DbType ToDbType(this OracleDbType value)
        {
            // Char and NChar map to StringFixedLength, while NVarchar2, Varchar2, Long and XmlType
            // map to String. BinaryDouble and BinaryFloat fold into Double and Single.
            switch (value)
            {
                case OracleDbType.Byte: return DbType.Byte;
                case OracleDbType.Char: return DbType.StringFixedLength;
                case OracleDbType.Date: return DbType.Date;
                case OracleDbType.Decimal: return DbType.Decimal;
                case OracleDbType.Double: return DbType.Double;
                case OracleDbType.BinaryDouble: return DbType.Double;
                case OracleDbType.Int16: return DbType.Int16;
                case OracleDbType.Int32: return DbType.Int32;
                case OracleDbType.Int64: return DbType.Int64;
                // IntervalDS maps to Time and IntervalYM to Int64, matching the TimeSpan and long
                // that DbTypeExtensions.ToClrType gives for them.
                case OracleDbType.IntervalDS: return DbType.Time;
                case OracleDbType.IntervalYM: return DbType.Int64;
                case OracleDbType.NChar: return DbType.StringFixedLength;
                case OracleDbType.NVarchar2: return DbType.String;
                case OracleDbType.Single: return DbType.Single;
                // TimeStamp, TimeStampLTZ and TimeStampTZ all map to DateTime, so the DbType does
                // not show which time zone kind a column has; Date maps to Date.
                case OracleDbType.TimeStamp: return DbType.DateTime;
                case OracleDbType.TimeStampLTZ: return DbType.DateTime;
                case OracleDbType.TimeStampTZ: return DbType.DateTime;
                case OracleDbType.Varchar2: return DbType.String;
                case OracleDbType.Long: return DbType.String;
                case OracleDbType.XmlType: return DbType.String;
                case OracleDbType.BinaryFloat: return DbType.Single;
                default:
                    // Types outside the supported 21, such as Boolean, Blob or Clob, throw here.
                    throw new ArgumentException("Oracle data type is not supported");
            }
        }
    }
}
