/*
 * Describes a debuggee program to the Visual Studio debugger as an IDebugProgramNode2, holding the
 * process GUID and program info given at construction. It reports the engine name and GUID and
 * identifies the host process by that GUID. Host name, program name and the _V7 attach, detach and
 * machine-name members return E_NOTIMPL.
 */
using System;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    internal class OracleDebugProgramNode : IDebugProgramNode2
    {
        private Guid                    m_processId;
        private OracleDebugProgramInfo  m_programInfo;

        internal OracleDebugProgramInfo ProgramInfo
        {
            get { return m_programInfo; }
        }

        public OracleDebugProgramNode(Guid processId, OracleDebugProgramInfo programInfo) 
        {
            m_processId       = processId;
            m_programInfo       = programInfo;
        }

        #region IDebugProgramNode2 Members

        int IDebugProgramNode2.GetEngineInfo(out string pbstrEngine, out Guid pguidEngine)
        {
            pbstrEngine = "Oracle PL/SQL Debugging Engine";
            pguidEngine = OracleDebugUtils.s_engineGuid;

            return VSConstants.S_OK;
        }

        int IDebugProgramNode2.GetHostName(enum_GETHOSTNAME_TYPE dwHostNameType, out string pbstrHostName)
        {
            // The out parameter is still assigned because C# requires it before returning
            // E_NOTIMPL.
            pbstrHostName = String.Empty;

            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgramNode2.GetHostPid(AD_PROCESS_ID[] pHostProcessId)
        {
            // The process is identified by GUID, so the id type is set to match before m_processId
            // is stored; the caller's array needs at least one element.
            pHostProcessId[0].ProcessIdType = (uint)enum_AD_PROCESS_ID.AD_PROCESS_ID_GUID;
            pHostProcessId[0].guidProcessId = m_processId;

            return VSConstants.S_OK;
        }

        int IDebugProgramNode2.GetProgramName(out string pbstrProgramName)
        {
            pbstrProgramName = String.Empty;

            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgramNode2.Attach_V7(IDebugProgram2 pMDMProgram, IDebugEventCallback2 pCallback, uint dwReason)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgramNode2.DetachDebugger_V7()
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgramNode2.GetHostMachineName_V7(out string pbstrHostMachineName)
        {
            pbstrHostMachineName = null;

            return VSConstants.E_NOTIMPL;
        }

        #endregion
    }
}
