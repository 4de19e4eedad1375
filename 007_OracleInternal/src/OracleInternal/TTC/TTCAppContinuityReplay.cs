/*
 * Sends the application continuity replay context to the server as a function message. After the
 * function header it writes a pointer marker, a count of one, the context flags, the context byte
 * length and the raw context bytes. When private tracing is on, entry and exit are traced, and any
 * exception is handed to the error handler and then rethrown. No response is read in this method.
 */
#pragma warning disable 1591

using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.TTC
{
  /// <summary>
  /// A function that sends the application continuity
  /// replay context to the server
  /// </summary>
  internal class TTCAppContinuityReplay : TTCFunction
  {
    // Constructor
    internal TTCAppContinuityReplay(MarshallingEngine mEngine)
      : base(mEngine, 177, 0)
    {
      // This runs after the base constructor, so it replaces whatever value the base gave
      // m_ttcCode.
      m_ttcCode = 17;
    }

    internal void Write(AppContCtlCtx replayCtx)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
        Trace.Write(OracleTraceLevel.Private,
          OracleTraceTag.TTC | OracleTraceTag.Entry,
          OracleTraceClassName.TTCClose,
          OracleTraceFuncName.Write,
          m_marshallingEngine?.m_oracleCommunication?.TraceObj);
      try
      {
        // Write the function header
        WriteFunctionHeader();
        m_marshallingEngine.MarshalPointer();
        // The count of one declares a single context entry, which the flags, length and bytes that
        // follow describe.
        m_marshallingEngine.MarshalUB4(1);
        m_marshallingEngine.MarshalUB4(replayCtx.m_flags_kpdxcAppContCtl);
        // The length sent here must match the number of bytes MarshalCLR writes next, since both
        // use the same array's Length.
        m_marshallingEngine.MarshalUB4(replayCtx.m_replayctx_kpdxcAppContCtl.Length);
        m_marshallingEngine.MarshalCLR(replayCtx.m_replayctx_kpdxcAppContCtl, 0, replayCtx.m_replayctx_kpdxcAppContCtl.Length);
      }
      catch (Exception exception)
      {
        OracleException.HandleError(OracleTraceLevel.Private,
          OracleTraceTag.Error | OracleTraceTag.TTC | OracleTraceTag.Entry,
          OracleTraceClassName.TTCClose,
          OracleTraceFuncName.Write,
          m_marshallingEngine?.m_oracleCommunication?.TraceObj, exception);
        // A bare throw keeps the original exception and its stack trace for the caller after it
        // has been logged.
        throw;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
          Trace.Write(OracleTraceLevel.Private,
            OracleTraceTag.TTC | OracleTraceTag.Exit,
            OracleTraceClassName.TTCClose,
            OracleTraceFuncName.Write,
            m_marshallingEngine?.m_oracleCommunication?.TraceObj);
      }
    }//end Write
  }
}
