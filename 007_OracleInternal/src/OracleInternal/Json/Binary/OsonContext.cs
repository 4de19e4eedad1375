using OracleInternal.Json.Common;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// One OSON image being read: its buffer, its parsed header and the factories that build
    /// values and exceptions. The values read from it share the buffer, so a context is used from
    /// one thread at a time.
    /// </summary>
    internal class OsonContext
    {
        internal OsonBuffer m_osonBuffer;

        internal OsonHeader m_osonHeader;

        private readonly IExceptionFactory m_exceptionFactory;

        internal OsonContext(OsonBuffer buffer, IExceptionFactory exceptionFactory)
        {
            m_osonBuffer = buffer;
            m_exceptionFactory = exceptionFactory;
            m_osonHeader = new OsonHeader(buffer, exceptionFactory);
        }

        internal OsonHeader GetHeader()
        {
            return m_osonHeader;
        }

        internal OracleOsonValueFactory GetFactory()
        {
            return OracleOsonValueFactory.INSTANCE;
        }

        internal IExceptionFactory GetExceptionFactory()
        {
            return m_exceptionFactory;
        }
    }
}
