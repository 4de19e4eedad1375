/*
 * A JSON double whose narrowing conversions are plain C# casts of the stored value.
 */
namespace OracleInternal.Json.Sql
{
    internal class OracleJsonDouble : OracleJsonNumber
    {
        private readonly double m_value;

        internal OracleJsonDouble(double value)
        {
            m_value = value;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.DOUBLE;
        }

        internal override int IntValue()
        {
            // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return (int)m_value;
        }

        internal override long LongValue()
        {
            return (long)m_value;
        }

        internal override decimal DecimalValue()
        {
            // This cast throws OverflowException for NaN, the infinities, or magnitudes beyond
            // decimal's range.
            return (decimal)m_value;
        }

        internal override double DoubleValue()
        {
            return m_value;
        }
    }
}
