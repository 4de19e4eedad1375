/*
 * Pairs a pending breakpoint with the resolution that explains why it could not be bound, and
 * gives both back to the debugger through the error-breakpoint interface.
 */
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
  internal class OracleDebugErrorBreakpoint : IDebugErrorBreakpoint2
  {
    private OracleDebugEngine m_engine;
    private OracleDebugPendingBreakpoint m_pendingBreakpoint;
    private OracleDebugErrorBreakpointResolution m_errorBpResolution;

    public OracleDebugErrorBreakpoint(OracleDebugEngine engine, OracleDebugPendingBreakpoint pendingBreakpoint,
      OracleDebugErrorBreakpointResolution errorBpResolution)
    {
      m_engine = engine;
      m_pendingBreakpoint = pendingBreakpoint;
      m_errorBpResolution = errorBpResolution;
    }

    /// <summary>
    /// Both getters return the objects given to the constructor and always report success.
    /// </summary>
    int IDebugErrorBreakpoint2.GetBreakpointResolution(out IDebugErrorBreakpointResolution2 ppErrorResolution)
    {
      ppErrorResolution = m_errorBpResolution;

      return Constants.S_OK;
    }

    int IDebugErrorBreakpoint2.GetPendingBreakpoint(out IDebugPendingBreakpoint2 ppPendingBreakpoint)
    {
      ppPendingBreakpoint = m_pendingBreakpoint;

      return Constants.S_OK;
    }
  }
}
