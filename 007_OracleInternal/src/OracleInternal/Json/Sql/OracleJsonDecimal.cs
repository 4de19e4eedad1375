/*
 * Holds a JSON number as its database NUMBER bytes, with the .NET type it was written from. Each
 * conversion decodes those bytes again through OsonPrimitiveConversions, and the int and long
 * values are derived from the decimal one.
 */
using OracleInternal.Json.Binary;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A number held in the database NUMBER form. The target type records which .NET type the
    /// number was written from (int, long, decimal or none).
    /// </summary>
    internal class OracleJsonDecimal : OracleJsonNumber
    {
        private readonly byte[] m_raw;
        private readonly TargetType m_targetType;

        internal OracleJsonDecimal(byte[] raw, TargetType targetType)
        {
            m_raw = raw;
            m_targetType = targetType;
        }

        /// <summary>
        /// Encodes the decimal into NUMBER bytes and tags it as DECIMAL.
        /// </summary>
        internal OracleJsonDecimal(decimal value)
            : this(OsonPrimitiveConversions.ToNumber(value), TargetType.DECIMAL)
        {
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.DECIMAL;
        }

        internal byte[] Raw()
        {
            return m_raw;
        }

        internal TargetType GetTargetType()
        {
            return m_targetType;
        }

        internal override int IntValue()
        {
            // decimal.ToInt32 truncates toward zero (2.7 gives 2, -2.7 gives -2) and throws
            // OverflowException beyond the int range.
            return decimal.ToInt32(DecimalValue());
        }

        internal override long LongValue()
        {
            return decimal.ToInt64(DecimalValue());
        }

        internal override decimal DecimalValue()
        {
            // Decoded again on every call; the result is not cached.
            return OsonPrimitiveConversions.NumberToDecimal(m_raw);
        }

        internal override double DoubleValue()
        {
            return OsonPrimitiveConversions.NumberToDouble(m_raw);
        }
    }
}
