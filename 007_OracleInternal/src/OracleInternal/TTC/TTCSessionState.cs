/*
 * Builds the session-state function and writes it as a piggyback through the shared marshalling
 * engine. The constructor passes fixed codes to the base and sets m_ttcCode. AddAsPiggyback then
 * writes the function header followed by the caller's flags as one long value. Entry, message and
 * exit traces appear only when private-level tracing is on.
 */
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

namespace OracleInternal.TTC
{
    class TTCSessionState : TTCFunction
    {
        /// <summary>
        /// Each value is a distinct single bit, so several can be OR-ed into one long.
        /// </summary>
        internal const long KPDSS_SESSSTATE_APPCONT_ENABLED = 0x01;
        internal const long KPDSS_SESSSTATE_STATIC = 0x02;
        internal const long KPDSS_SESSSTATE_REQUEST_BEGIN = 0x04;
        internal const long KPDSS_SESSSTATE_REQUEST_END = 0x08;
        internal const long KPDSS_SESSSTATE_NONREQUEST_CALL = 0X10;
        internal const long KPDSS_SESSSTATE_NO_OPEN_HANDLES = 0x20;
        internal const long KPDSS_SESSSTATE_EXPL_BOUND = 0x40;

        /// <summary>
        /// These are single bits too, but 0x08 equals KPDSS_SESSSTATE_REQUEST_END, so values from
        /// the two groups overlap.
        /// </summary>
        internal const long KWFCSFLAGS_TXNAL = 0x08;
        internal const long KWFCSFLAGS_STATIC = 0x10;
        internal const long KWFCSFLAGS_AUTO = 0x20;

        internal TTCSessionState(MarshallingEngine mEngine) :
          base(mEngine, 176, 0)
        {
            m_ttcCode = 17;
        }

        internal void AddAsPiggyback(long sessStateOpsFlags)
        {
            if (ProviderConfig.m_bTraceLevelPrivate)
            {
                Trace.Write(OracleTraceLevel.Private,
                  OracleTraceTag.Entry | OracleTraceTag.TTC,
                  OracleTraceClassName.TTCSessionState,
                  OracleTraceFuncName.AddAsPiggyback,
                  m_marshallingEngine?.m_oracleCommunication?.TraceObj);
            }

            try
            {
                // Sets the code again before writing, so the header uses 17 even if m_ttcCode
                // changed after construction.
                m_ttcCode = 17;

                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private,
                      OracleTraceTag.TTC,
                      OracleTraceClassName.TTCSessionState,
                      OracleTraceFuncName.AddAsPiggyback,
                      m_marshallingEngine?.m_oracleCommunication?.TraceObj,
                      (string.Format("Sending OSESSSTATE piggyback with flags value: {0}", sessStateOpsFlags)));
                }

                // The header is written before the flags value.
                WriteFunctionHeader();
                m_marshallingEngine.MarshalSB8(sessStateOpsFlags);
            }
            finally
            {
                // Runs in finally, so the exit trace is written even if marshalling throws.
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                    Trace.Write(OracleTraceLevel.Private,
                      OracleTraceTag.Exit | OracleTraceTag.TTC,
                      OracleTraceClassName.TTCSessionState,
                      OracleTraceFuncName.AddAsPiggyback,
                      m_marshallingEngine?.m_oracleCommunication?.TraceObj);
                }
            }
        }
    }
}
