/*
 * Wraps the raw bytes of a database TIMESTAMP as a JSON value. The array is kept by reference and
 * is decoded to a DateTime by OsonPrimitiveConversions each time GetDateTime is called.
 */
using System;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A TIMESTAMP in its 7- or 11-byte database form.
    /// </summary>
    internal class OracleJsonTimestamp : OracleJsonValue
    {
        private readonly byte[] m_raw;

        internal OracleJsonTimestamp(byte[] raw)
        {
            m_raw = raw;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.TIMESTAMP;
        }

        internal byte[] Raw()
        {
            return m_raw;
        }

        internal DateTime GetDateTime()
        {
            return OsonPrimitiveConversions.FromTimestamp(m_raw);
        }
    }
}
