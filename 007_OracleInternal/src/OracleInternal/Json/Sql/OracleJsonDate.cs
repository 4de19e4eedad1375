/*
 * Keeps a DATE as its raw 7-byte image and turns it into a DateTime only when asked, through the
 * OSON timestamp conversion.
 */
using System;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A DATE in its 7-byte database form.
    /// </summary>
    internal class OracleJsonDate : OracleJsonValue
    {
        private readonly byte[] m_raw;

        internal OracleJsonDate(byte[] raw)
        {
            m_raw = raw;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.DATE;
        }

        /// <summary>
        /// Hands out the stored array itself, not a copy.
        /// </summary>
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
