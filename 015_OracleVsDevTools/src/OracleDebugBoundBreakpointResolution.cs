using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Reports to the debugger where a bound breakpoint landed: its code context, program and
    /// thread.
    /// </summary>
    internal class OracleDebugBoundBreakpointResolution : IDebugBreakpointResolution2
    {
        /// <summary>
        /// Breakpoint type.
        /// </summary>
        enum_BP_TYPE m_bpType;
        /// <summary>
        /// The debug engine.
        /// </summary>
        OracleDebugEngine m_engine;
        /// <summary>
        /// The thread on which this breakpoint is placed.
        /// </summary>
        OracleDebugThread m_thread;
        /// <summary>
        /// The code context, which is begin and end positions.
        /// </summary>
        OracleDebugCodeContext m_codeContext;

        public OracleDebugBoundBreakpointResolution(enum_BP_TYPE bpType,
                                                    OracleDebugEngine engine,
                                                    OracleDebugThread thread,
                                                    OracleDebugDocumentContext docContext)
        {
            m_bpType = bpType;
            m_engine = engine;
            m_thread = thread;
            // The code context is created once here and handed out on every resolution request.
            m_codeContext = new OracleDebugCodeContext(docContext);
        }

        #region IDebugBreakpointResolution2 Members
        /// <summary>
        /// Gets the breakpoint resolution type.
        /// </summary>
        /// <param name="pBPType">Returned BP type.</param>
        /// <returns>S_OK.</returns>
        int IDebugBreakpointResolution2.GetBreakpointType(enum_BP_TYPE[] pBPType)
        {
            // The caller supplies the array, and only its first slot is filled.
            pBPType[0] = m_bpType;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Retrieves the breakpoint resolution information.
        /// </summary>
        /// <param name="dwFields">The requested breakpoint information.</param>
        /// <param name="pBPResolutionInfo">The returned resolution info.</param>
        /// <returns>S_OK.</returns>
        int IDebugBreakpointResolution2.GetResolutionInfo(enum_BPRESI_FIELDS dwFields, BP_RESOLUTION_INFO[] pBPResolutionInfo)
        {
            // Code location.
            if ((dwFields & enum_BPRESI_FIELDS.BPRESI_BPRESLOCATION) != 0)
            {
                // Each block runs only for fields the caller asked for, and marks that field in
                // dwFields so the caller knows it is filled.
                BP_RESOLUTION_LOCATION boundBPResLocation = new BP_RESOLUTION_LOCATION();
                boundBPResLocation.bpType = (uint)m_bpType;
                // Return code context.
                boundBPResLocation.unionmember1 = Marshal.GetComInterfaceForObject(m_codeContext, typeof(IDebugCodeContext2));
                pBPResolutionInfo[0].bpResLocation = boundBPResLocation;
                pBPResolutionInfo[0].dwFields |= enum_BPRESI_FIELDS.BPRESI_BPRESLOCATION;
            }

            // Return program.
            if ((dwFields & enum_BPRESI_FIELDS.BPRESI_PROGRAM) != 0)
            {
                // The engine itself is returned as the program.
                pBPResolutionInfo[0].pProgram = m_engine;
                pBPResolutionInfo[0].dwFields |= enum_BPRESI_FIELDS.BPRESI_PROGRAM;
            }

            // Return thread.
            if ((dwFields & enum_BPRESI_FIELDS.BPRESI_THREAD) != 0)
            {
                pBPResolutionInfo[0].pThread = m_thread;
                pBPResolutionInfo[0].dwFields |= enum_BPRESI_FIELDS.BPRESI_THREAD;
            }

            return VSConstants.S_OK;
        }
        #endregion
    }
}
