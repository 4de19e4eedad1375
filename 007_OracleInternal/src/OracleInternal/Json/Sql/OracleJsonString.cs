/*
 * Holds a JSON string value as an immutable .NET string, built either from a whole string or from
 * the leading part of a character buffer.
 */
namespace OracleInternal.Json.Sql
{
    internal class OracleJsonString : OracleJsonValue
    {
        private readonly string m_value;

        internal OracleJsonString(string value)
        {
            m_value = value;
        }

        /// <summary>
        /// Takes the first length characters of chars.
        /// </summary>
        internal OracleJsonString(char[] chars, int length)
        {
            // Copies chars[0..length) into a new string, so the buffer may be reused afterwards. A
            // length beyond chars.Length makes the string constructor throw.
            m_value = new string(chars, 0, length);
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.STRING;
        }

        internal string GetString()
        {
            return m_value;
        }

        public override string ToString()
        {
            return m_value;
        }
    }
}
