/*
 * Wraps the raw bytes of a TIMESTAMP WITH TIME ZONE as a JSON value. Raw hands back the same
 * array, and GetDateTimeOffset decodes it anew on every call.
 */
using System;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A TIMESTAMP WITH TIME ZONE in its 13-byte database form.
    /// </summary>
    internal class OracleJsonTimestampTZ : OracleJsonValue
    {
        private readonly byte[] m_raw;

        internal OracleJsonTimestampTZ(byte[] raw)
        {
            m_raw = raw;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.TIMESTAMPTZ;
        }

        internal byte[] Raw()
        {
            return m_raw;
        }

        internal DateTimeOffset GetDateTimeOffset()
        {
            return OsonPrimitiveConversions.FromTimestampTZ(m_raw);
        }
    }
}
