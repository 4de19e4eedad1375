/*
 * Maps between Oracle provider types, System.Data DbType values and CLR types. ToClrType gives the
 * CLR type used to hold a value of an OracleDbType, falling back to object. IsSupported marks four
 * DbType values as unsupported. GetClrType gives the CLR storage type of a DbType and throws for
 * values it has no case for. The three methods keep no state and can be called in any order.
 */
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System;
using System.Data;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="DbType"/> behaviour.
    /// </summary>
    public static class DbTypeExtensions
    {
        /// <summary>
        /// Resolves the CLR type object that is used for an Oracle Database type
        /// </summary>
        /// <param name="providerType">The <see cref="OracleDbType"/> enum value</param>
        /// <returns>The target CLR type that can be used to handle the value</returns>
        public static Type ToClrType(this OracleDbType providerType)
        {
            // RuntimeValueExtensions.GetValue handles Date, IntervalDS, IntervalYM, TimeStampTZ
            // and TimeStampLTZ itself. For every other provider type it converts the input with
            // the CLR type returned here.
            switch (providerType)
            {
                case OracleDbType.BFile:
                case OracleDbType.Blob:
                case OracleDbType.LongRaw:
                case OracleDbType.Raw:
                    return typeof(byte[]);
                case OracleDbType.Boolean:
                    return typeof(bool);
                case OracleDbType.Byte:
                    return typeof(byte);
                case OracleDbType.Char:
                case OracleDbType.Clob:
                case OracleDbType.Long:
                case OracleDbType.NClob:
                case OracleDbType.NChar:
                case OracleDbType.NVarchar2:
                case OracleDbType.Varchar2:
                case OracleDbType.XmlType:
                    return typeof(string);
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                    return typeof(DateTime);
                // TimeStampTZ is the only Oracle type mapped to DateTimeOffset; the other two
                // timestamp types map to plain DateTime.
                case OracleDbType.TimeStampTZ:
                    return typeof(DateTimeOffset);
                case OracleDbType.IntervalDS:
                    return typeof(TimeSpan);
                // IntervalYM maps to long, the same CLR type as Int64, while IntervalDS maps to
                // TimeSpan.
                case OracleDbType.IntervalYM:
                    return typeof(long);
                case OracleDbType.Double:
                case OracleDbType.BinaryDouble:
                    return typeof(double);
                case OracleDbType.Decimal:
                    return typeof(decimal);
                case OracleDbType.Int16:
                    return typeof(short);
                case OracleDbType.Int32:
                    return typeof(int);
                case OracleDbType.Int64:
                    return typeof(long);
                case OracleDbType.Single:
                case OracleDbType.BinaryFloat:
                    return typeof(float);
                // Any provider type not listed, for example RefCursor, yields object instead of
                // throwing.
                default:
                    return typeof(object);
            }
        }

        /// <summary>
        /// Only Binary, Object, VarNumeric and Xml return false; none of these four is among the
        /// values OracleDbTypeExtensions.ToDbType returns.
        /// </summary>
        public static bool IsSupported(this DbType type)
        {
            switch (type)
            {
                case DbType.Binary:
                case DbType.Object:
                case DbType.VarNumeric:
                case DbType.Xml:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns the CLR storage type of a <see cref="DbType"/> type.
        /// </summary>
        /// <param name="dbType"> The value to extend. </param>
        public static Type GetClrType(this DbType dbType)
        {
            // Every DbType that OracleDbTypeExtensions.ToDbType can return has a case here, so
            // chaining the two does not reach the throw. The Guid, SByte and unsigned cases cover
            // DbType values that mapping never produces.
            switch (dbType)
            {
                case DbType.AnsiString:
                case DbType.String:
                case DbType.AnsiStringFixedLength:
                case DbType.StringFixedLength:
                    return typeof(string);
                case DbType.Binary:
                    return typeof(byte[]);
                case DbType.Byte:
                    return typeof(byte);
                case DbType.Boolean:
                    return typeof(bool);
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                    return typeof(DateTime);
                case DbType.Time:
                    return typeof(TimeSpan);
                case DbType.Decimal:
                    return typeof(decimal);
                case DbType.Double:
                    return typeof(double);
                case DbType.Guid:
                    return typeof(Guid);
                case DbType.Int16:
                    return typeof(short);
                case DbType.Int32:
                    return typeof(int);
                case DbType.Int64:
                    return typeof(long);
                case DbType.Object:
                    return typeof(object);
                case DbType.SByte:
                    return typeof(sbyte);
                case DbType.Single:
                    return typeof(float);
                case DbType.UInt16:
                    return typeof(ushort);
                case DbType.UInt32:
                    return typeof(uint);
                case DbType.UInt64:
                    return typeof(ulong);
                case DbType.DateTimeOffset:
                    return typeof(DateTimeOffset);
                default:
                    // Values without a case, such as Currency, VarNumeric and Xml, throw
                    // ArgumentOutOfRangeException naming dbType rather than falling back to object
                    // as ToClrType does.
                    throw new ArgumentOutOfRangeException("dbType");
            }
        }
    }
}
