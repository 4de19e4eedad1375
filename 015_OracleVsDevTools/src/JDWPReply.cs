/*
 * Holds one reply's ID, error code and payload, wrapping the payload in a reader once at
 * construction so every DataReader call returns the same reader.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPReply
    {
        private int m_id;
        private short m_errorCode;
        private JDWPMessageReader m_dataReader;

        internal JDWPMessageReader DataReader
        {
            get { return m_dataReader; }
        }

        internal short ErrorCode
        {
            get { return m_errorCode; }
        }

        internal JDWPReply(int id, short errorCode, byte[] data)
        {
            m_id = id;
            m_errorCode = errorCode;
            m_dataReader = new JDWPMessageReader(data);
        }
    }
}
