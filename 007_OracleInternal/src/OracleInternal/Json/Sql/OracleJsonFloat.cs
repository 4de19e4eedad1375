/*
 * A JSON single-precision float. FloatValue returns it as stored, and the other conversions cast
 * it.
 */
namespace OracleInternal.Json.Sql
{
    internal class OracleJsonFloat : OracleJsonNumber
    {
        private readonly float m_value;

        internal OracleJsonFloat(float value)
        {
            m_value = value;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.FLOAT;
        }

        internal float FloatValue()
        {
            return m_value;
        }

        internal override int IntValue()
        {
            // Truncates toward zero, so 7.8f gives 7.
            return (int)m_value;
        }

        internal override long LongValue()
        {
            return (long)m_value;
        }

        internal override decimal DecimalValue()
        {
            // Throws OverflowException for NaN, the infinities or values outside decimal's range.
            return (decimal)m_value;
        }

        internal override double DoubleValue()
        {
            // Widening is exact but shows the float's binary error, so 0.1f comes back as about
            // 0.100000001490116.
            return m_value;
        }
    }
}
