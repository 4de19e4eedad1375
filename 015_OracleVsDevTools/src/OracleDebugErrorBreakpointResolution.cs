/*
 * Describes a breakpoint that could not be bound, in the form the Visual Studio debugger requests
 * through IDebugErrorBreakpointResolution2. The constructor captures the breakpoint type, error
 * type, message, engine and thread, and wraps the given document context in a new code context.
 * The interface methods then copy these values into caller-supplied arrays, filling only the
 * fields the caller asked for.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    internal class OracleDebugErrorBreakpointResolution : IDebugErrorBreakpointResolution2
    {
        private enum_BP_TYPE                                                m_bpType;
        private enum_BP_ERROR_TYPE                                          m_errType;
        private string                                                        m_errMsg;
        private OracleDebugEngine                                            m_engine;
        private OracleDebugThread                                            m_thread;
        private OracleDebugCodeContext                                        m_codeContext;

        public OracleDebugErrorBreakpointResolution(enum_BP_TYPE          bpType,
                                                    enum_BP_ERROR_TYPE    errType,
                                                    string                errMsg,
                                                    OracleDebugEngine      engine,
                                                    OracleDebugThread      thread,
                                                    OracleDebugDocumentContext docContext)

        {
            m_bpType      = bpType;
            m_errType     = errType;
            m_errMsg       = errMsg;
            m_engine      = engine;
            m_thread      = thread;
            // The code context is built here so GetResolutionInfo can hand it out as an
            // IDebugCodeContext2.
            m_codeContext = new OracleDebugCodeContext(docContext);
        }

        #region IDebugErrorBreakpointResolution2 Members

        int IDebugErrorBreakpointResolution2.GetBreakpointType(enum_BP_TYPE[] pBPType)
        {
            // Writes into the first element of the caller's array, which must hold at least one
            // element.
            pBPType[0] = m_bpType;

            return VSConstants.S_OK;
        }

        int IDebugErrorBreakpointResolution2.GetResolutionInfo(enum_BPERESI_FIELDS dwFields, BP_ERROR_RESOLUTION_INFO[] pErrorResolutionInfo)
        {            
            // Each block checks one requested bit of dwFields and sets the same bit in the output
            // only after filling that member, so the caller can tell what was provided.
            if ((dwFields & enum_BPERESI_FIELDS.BPERESI_BPRESLOCATION) != 0)
            {
                BP_RESOLUTION_LOCATION bpResLoc = new BP_RESOLUTION_LOCATION();

                bpResLoc.bpType     = (UInt32)m_bpType;
                // GetComInterfaceForObject returns an interface pointer with a reference added,
                // stored in the location union.
                bpResLoc.unionmember1 = Marshal.GetComInterfaceForObject(m_codeContext, typeof(IDebugCodeContext2));

                pErrorResolutionInfo[0].bpResLocation = bpResLoc;
                pErrorResolutionInfo[0].dwFields |= enum_BPERESI_FIELDS.BPERESI_BPRESLOCATION;
            }

            if ((dwFields & enum_BPERESI_FIELDS.BPERESI_PROGRAM) != 0)
            {
                // The engine object is handed out as the program.
                pErrorResolutionInfo[0].pProgram = m_engine;
                pErrorResolutionInfo[0].dwFields |= enum_BPERESI_FIELDS.BPERESI_PROGRAM;
            }

            if ((dwFields & enum_BPERESI_FIELDS.BPERESI_THREAD) != 0)
            {
                pErrorResolutionInfo[0].pThread = m_thread;
                pErrorResolutionInfo[0].dwFields |= enum_BPERESI_FIELDS.BPERESI_THREAD;
            }

            // The message is reported only when it has non-whitespace text; otherwise the MESSAGE
            // bit stays clear even when requested.
            if ((dwFields & enum_BPERESI_FIELDS.BPERESI_MESSAGE) != 0 &&
                !String.IsNullOrWhiteSpace(m_errMsg))
            {
                pErrorResolutionInfo[0].bstrMessage = m_errMsg;
                pErrorResolutionInfo[0].dwFields |= enum_BPERESI_FIELDS.BPERESI_MESSAGE;
            }

            if ((dwFields & enum_BPERESI_FIELDS.BPERESI_TYPE) != 0)
            {
                pErrorResolutionInfo[0].dwType = m_errType;
                pErrorResolutionInfo[0].dwFields |= enum_BPERESI_FIELDS.BPERESI_TYPE;
            }

            return VSConstants.S_OK;
        }

        #endregion
    }
}
