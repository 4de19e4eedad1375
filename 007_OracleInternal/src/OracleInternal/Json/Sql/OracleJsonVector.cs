namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A VECTOR value held as its vector image.
    /// </summary>
    internal class OracleJsonVector : OracleJsonValue
    {
        private readonly byte[] m_raw;

        internal OracleJsonVector(byte[] raw)
        {
            m_raw = raw;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.VECTOR;
        }

        internal byte[] Raw()
        {
            return m_raw;
        }
    }
}
