namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// Raw bytes; an id is a short binary value used as a document key.
    /// </summary>
    internal class OracleJsonBinary : OracleJsonValue
    {
        private readonly byte[] m_value;
        private readonly bool m_bIsId;

        internal OracleJsonBinary(byte[] value, bool isId)
        {
            m_value = value;
            m_bIsId = isId;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.BINARY;
        }

        internal byte[] GetBytes()
        {
            return m_value;
        }

        internal bool IsId()
        {
            return m_bIsId;
        }
    }
}
