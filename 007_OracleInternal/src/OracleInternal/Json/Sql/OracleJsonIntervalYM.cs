/*
 * Wraps the raw database bytes of a year-to-month interval as a JSON value. The bytes stay
 * unconverted until GetPeriod decodes them through OsonPrimitiveConversions.
 */
using System;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// An INTERVAL YEAR TO MONTH in its 5-byte database form.
    /// </summary>
    internal class OracleJsonIntervalYM : OracleJsonValue
    {
        private readonly byte[] m_raw;

        internal OracleJsonIntervalYM(byte[] raw)
        {
            // The caller's array is stored by reference, so Raw returns that same instance.
            m_raw = raw;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.INTERVALYM;
        }

        internal byte[] Raw()
        {
            return m_raw;
        }

        internal Period GetPeriod()
        {
            return OsonPrimitiveConversions.FromIntervalYM(m_raw);
        }
    }
}
