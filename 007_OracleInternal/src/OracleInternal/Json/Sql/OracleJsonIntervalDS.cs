/*
 * Keeps an INTERVAL DAY TO SECOND as its raw 11-byte image. Raw returns it unchanged, and
 * GetTimeSpan converts it through the OSON code on every call.
 */
using System;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// An INTERVAL DAY TO SECOND in its 11-byte database form.
    /// </summary>
    internal class OracleJsonIntervalDS : OracleJsonValue
    {
        private readonly byte[] m_raw;

        internal OracleJsonIntervalDS(byte[] raw)
        {
            m_raw = raw;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.INTERVALDS;
        }

        internal byte[] Raw()
        {
            // Hands out the stored array itself, not a copy.
            return m_raw;
        }

        internal TimeSpan GetTimeSpan()
        {
            return OsonPrimitiveConversions.FromIntervalDS(m_raw);
        }
    }
}
