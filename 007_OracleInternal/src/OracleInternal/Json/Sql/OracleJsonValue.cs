namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// Base of every JSON value the driver reads or writes. true, false and null are shared
    /// singletons; the other kinds are subclasses.
    /// </summary>
    internal abstract class OracleJsonValue
    {
        internal static readonly OracleJsonValue TRUE = new OracleJsonLiteral(OracleJsonType.TRUE);
        internal static readonly OracleJsonValue FALSE = new OracleJsonLiteral(OracleJsonType.FALSE);
        internal static readonly OracleJsonValue NULL = new OracleJsonLiteral(OracleJsonType.NULL);

        public abstract OracleJsonType GetOracleJsonType();

        private sealed class OracleJsonLiteral : OracleJsonValue
        {
            private readonly OracleJsonType m_type;

            internal OracleJsonLiteral(OracleJsonType type)
            {
                m_type = type;
            }

            public override OracleJsonType GetOracleJsonType()
            {
                return m_type;
            }

            public override string ToString()
            {
                return m_type == OracleJsonType.NULL ? "null" : (m_type == OracleJsonType.TRUE ? "true" : "false");
            }
        }
    }
}
