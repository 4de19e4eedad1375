/*
 * Keeps a decimal number as its text and parses it again on every access. Each conversion costs a
 * parse, and the precision kept depends on the target type.
 */
using System.Globalization;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A number kept as its decimal text.
    /// </summary>
    internal class OracleJsonStringNumber : OracleJsonNumber
    {
        private readonly string m_value;

        internal OracleJsonStringNumber(string value)
        {
            m_value = value;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.DECIMAL;
        }

        internal override int IntValue()
        {
            // Goes through decimal, so a fraction is truncated toward zero: "12.9" gives 12. A
            // value outside int's range throws OverflowException.
            return decimal.ToInt32(DecimalValue());
        }

        internal override long LongValue()
        {
            return decimal.ToInt64(DecimalValue());
        }

        internal override decimal DecimalValue()
        {
            // NumberStyles.Float with the invariant culture accepts a sign, a '.' point and an
            // exponent such as "1.5E3", whatever the current culture is.
            return decimal.Parse(m_value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        internal override double DoubleValue()
        {
            return double.Parse(m_value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return m_value;
        }
    }
}
