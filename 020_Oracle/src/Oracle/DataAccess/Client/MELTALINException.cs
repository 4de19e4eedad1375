/*
 * Writes an exception's full ToString text to the trace at the given level; the two overloads do
 * the same, one taking enums and one ints.
 */
using System;

namespace Oracle.DataAccess.Client
{
    using System;
    using OracleInternal.Common;
    using System.Transactions;

    internal class MELTALINException
    {
        internal static void HandleError(OracleTraceLevel level, OracleTraceTag tag, Exception ex)
        {
            OraTrace.Trace((uint)level, ex.ToString());
        }

        internal static void HandleError(int level, int tag, Exception ex)
        {
            OraTrace.Trace((uint)level, ex.ToString());
        }
    }
}
