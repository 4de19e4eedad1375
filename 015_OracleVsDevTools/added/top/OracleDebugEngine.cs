/*
 * Implements the Visual Studio debug engine for PL/SQL and also serves as its only program.
 * Launching takes two calls. LaunchSuspended makes the SDM callback, a fresh process GUID and a
 * program node, and gets the process from the port. ResumeProcess then adds that node to the port,
 * which leads the SDM to call Attach; Attach raises the engine and program creation events and
 * starts the debug controller. The controller's VMList of connected sessions is shared by source
 * lookup, Execute and shutdown, while breakpoint requests become signatures that go to the
 * breakpoint manager. Most optional interface members return E_NOTIMPL or succeed without doing
 * anything.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The PL/SQL debug engine the debugger creates for a launch with clsidCustom set to
    /// OracleDebugUtils.s_engineGuid. It is also the one program it debugs: launch hands the SDM a
    /// program node, attach starts the debug controller, which listens for the database to connect
    /// back and runs the JDWP session; breakpoints go to the breakpoint manager.
    /// </summary>
    internal class OracleDebugEngine : IDebugEngine2, IDebugEngineLaunch2, IDebugProgram2
    {
        /// <summary>
        /// Set by LaunchSuspended, or by Attach only while still null, so the callback made at
        /// launch is kept. Null before either call.
        /// </summary>
        private OracleDebugSDMCallback m_sdmCallback;
        private OracleDebugBreakpointManager m_breakpointManager;
        private OracleDebugController m_debugController;
        /// <summary>
        /// Created in LaunchSuspended and handed to the port by ResumeProcess, so a launch must
        /// come before the resume.
        /// </summary>
        private OracleDebugProgramNode m_programNode;
        /// <summary>
        /// The same GUID names the process to the port and goes into the program node.
        /// </summary>
        private Guid m_processGuid;
        /// <summary>
        /// Copied from the first program passed to Attach and returned by GetProgramId.
        /// </summary>
        private Guid m_programId;
        private IDebugProcess2 m_process;
        /// <summary>
        /// This class only stores the listening host and port behind the properties and never reads
        /// them itself.
        /// </summary>
        private string m_strListeningHost;
        private ushort m_nListeningPort;

        public OracleDebugEngine()
        {
            // The manager and controller are created up front with this engine. The callback
            // cannot be, because it needs the event callback that launch or attach supplies.
            m_breakpointManager = new OracleDebugBreakpointManager(this);
            m_debugController = new OracleDebugController(this);
        }

        internal OracleDebugSDMCallback SDMCallback { get { return m_sdmCallback; } }
        internal OracleDebugBreakpointManager BreakpointManager { get { return m_breakpointManager; } }
        internal OracleDebugController DebugController { get { return m_debugController; } }
        internal OracleDebugProgramNode ProgramNode { get { return m_programNode; } }

        internal string ListeningHost
        {
            get { return m_strListeningHost; }
            set { m_strListeningHost = value; }
        }

        internal ushort ListeningPort
        {
            get { return m_nListeningPort; }
            set { m_nListeningPort = value; }
        }

        /// <summary>
        /// Reads a program's source from the first connected database session, by the program's
        /// JDWP signature ("L$Oracle/Package/SCOTT/EMP_PKG;").
        /// </summary>
        internal int GetSource(Int32 programType, String schemaName, String programName, out String programSource)
        {
            programSource = null;
            string[] headers = { PLSQLHeaders.BLTHEADER, PLSQLHeaders.PROCHEADER, PLSQLHeaders.FUNCHEADER,
                                 PLSQLHeaders.PACKHEADER, PLSQLHeaders.PACKBODYHEADER, PLSQLHeaders.TRIGHEADER,
                                 PLSQLHeaders.BLKHEADER, PLSQLHeaders.TYPEHEADER, PLSQLHeaders.TYPEBODYHEADER };
            // programType indexes headers directly, so the array's order is what maps a type
            // number to its header. Values outside 0 to 8 are rejected before the cast.
            if (programType < 0 || programType >= headers.Length)
            {
                return VSConstants.E_INVALIDARG;
            }

            string signature = GetSignature((PLSQL_PROGRAM_TYPE)programType, schemaName, programName, headers);
            // Sessions are tried in VMList order and the first that returns the source wins. With
            // no sessions, or none that knows the signature, E_FAIL is returned.
            foreach (OracleDebugVirtualMachine virtualMachine in m_debugController.VMList)
            {
                if (virtualMachine.GetSource(signature, out programSource))
                {
                    return VSConstants.S_OK;
                }
            }
            return VSConstants.E_FAIL;
        }

        private static string GetSignature(PLSQL_PROGRAM_TYPE programType, string schemaName, string programName, string[] headers)
        {
            string header = headers[(int)programType];
            // Example: type 3 picks PACKHEADER. Schema HR with name EMP_PKG gives PACKHEADER +
            // "HR/EMP_PKG;", and a null or empty schema gives PACKHEADER + "EMP_PKG;".
            return String.IsNullOrEmpty(schemaName) ? header + programName + ";" : header + schemaName + "/" + programName + ";";
        }

        internal void StopDebugging()
        {
            // TerminateProcess and IDebugProgram2.Terminate both end up here, so every shutdown
            // goes through the controller.
            m_debugController.Terminate();
        }

        #region IDebugEngine2 Members

        int IDebugEngine2.Attach(IDebugProgram2[] rgpPrograms, IDebugProgramNode2[] rgpProgramNodes, uint celtPrograms, IDebugEventCallback2 pCallback, enum_ATTACH_REASON dwReason)
        {
            // Only the first program is used. A zero count or an empty or null array is rejected
            // before anything starts.
            if (celtPrograms == 0 || rgpPrograms == null || rgpPrograms.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }

            rgpPrograms[0].GetProgramId(out m_programId);
            if (m_sdmCallback == null)
            {
                m_sdmCallback = new OracleDebugSDMCallback(this, pCallback);
            }

            // The order is fixed: register with the debug host, send the engine and program
            // creation events, then start the controller. The SDM expects the creation events
            // before any other event from this program.
            OracleUILGlobal.VSGPkg.VSGDebugHost.SetDebugEngine(this);
            m_sdmCallback.OnEngineCreate();
            m_sdmCallback.OnProgramCreate();
            m_debugController.StartDebugging();
            return VSConstants.S_OK;
        }

        int IDebugEngine2.CauseBreak()
        {
            // Forwards to the program's CauseBreak and returns that result.
            return ((IDebugProgram2)this).CauseBreak();
        }

        int IDebugEngine2.ContinueFromSynchronousEvent(IDebugEvent2 pEvent)
        {
            // Nothing is done when continuing from a synchronous event; it is only acknowledged.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The breakpoint's document is a PL/SQL moniker; its program type, schema and name give the
        /// signature the database knows the program by.
        /// </summary>
        int IDebugEngine2.CreatePendingBreakpoint(IDebugBreakpointRequest2 pBPRequest, out IDebugPendingBreakpoint2 ppPendingBP)
        {
            ppPendingBP = null;

            BP_REQUEST_INFO[] requestInfo = new BP_REQUEST_INFO[1];
            // Only file-and-line breakpoints are accepted. Other location types, or a failed info
            // request, give E_FAIL and no pending breakpoint.
            if (pBPRequest.GetRequestInfo(enum_BPREQI_FIELDS.BPREQI_BPLOCATION, requestInfo) != VSConstants.S_OK ||
                requestInfo[0].bpLocation.bpLocationType != (uint)enum_BP_LOCATION_TYPE.BPLT_CODE_FILE_LINE)
            {
                return VSConstants.E_FAIL;
            }

            // For a file-line location, unionmember2 holds the IUnknown of the document position,
            // which is wrapped here as IDebugDocumentPosition2.
            IDebugDocumentPosition2 docPosition = (IDebugDocumentPosition2)Marshal.GetObjectForIUnknown(requestInfo[0].bpLocation.unionmember2);
            string monikerName;
            if (docPosition.GetFileName(out monikerName) != VSConstants.S_OK)
            {
                return VSConstants.E_FAIL;
            }

            String connID, schemaName, programName;
            int programType;
            // The document's file name is a moniker. The debug host splits it into a connection
            // ID, a program type, a schema and a name.
            OracleUILGlobal.VSGPkg.VSGDebugHost.ParseMonikerName(monikerName, out connID, out programType, out schemaName, out programName);

            string[] headers = { PLSQLHeaders.BLTHEADER, PLSQLHeaders.PROCHEADER, PLSQLHeaders.FUNCHEADER,
                                 PLSQLHeaders.PACKHEADER, PLSQLHeaders.PACKBODYHEADER, PLSQLHeaders.TRIGHEADER,
                                 PLSQLHeaders.BLKHEADER, PLSQLHeaders.TYPEHEADER, PLSQLHeaders.TYPEBODYHEADER };
            // Unlike GetSource, an out-of-range type does not fail here; the bare program name
            // becomes the signature.
            string signature = (programType >= 0 && programType < headers.Length) ?
                GetSignature((PLSQL_PROGRAM_TYPE)programType, schemaName, programName, headers) : programName;

            // S_OK is returned whatever the manager does, and ppPendingBP is whatever the manager
            // set.
            m_breakpointManager.CreatePendingBreakpoint(pBPRequest, requestInfo[0], monikerName, signature, out ppPendingBP);
            return VSConstants.S_OK;
        }

        int IDebugEngine2.DestroyProgram(IDebugProgram2 pProgram)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugEngine2.EnumPrograms(out IEnumDebugPrograms2 ppEnum)
        {
            ppEnum = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugEngine2.GetEngineId(out Guid pguidEngine)
        {
            pguidEngine = OracleDebugUtils.s_engineGuid;
            return VSConstants.S_OK;
        }

        int IDebugEngine2.RemoveAllSetExceptions(ref Guid guidType)
        {
            return VSConstants.S_OK;
        }

        int IDebugEngine2.RemoveSetException(EXCEPTION_INFO[] pException)
        {
            return VSConstants.S_OK;
        }

        int IDebugEngine2.SetException(EXCEPTION_INFO[] pException)
        {
            return VSConstants.S_OK;
        }

        int IDebugEngine2.SetLocale(ushort wLangID)
        {
            return VSConstants.S_OK;
        }

        int IDebugEngine2.SetMetric(string pszMetric, object varValue)
        {
            return VSConstants.S_OK;
        }

        int IDebugEngine2.SetRegistryRoot(string pszRegistryRoot)
        {
            return VSConstants.S_OK;
        }

        #endregion

        #region IDebugEngineLaunch2 Members

        /// <summary>
        /// No operating system process is started: the port names a process by a new GUID, and the
        /// program node carries what the debug host was asked to debug.
        /// </summary>
        int IDebugEngineLaunch2.LaunchSuspended(string pszServer, IDebugPort2 pPort, string pszExe, string pszArgs, string pszDir, string bstrEnv, string pszOptions, enum_LAUNCH_FLAGS dwLaunchFlags, uint hStdInput, uint hStdOutput, uint hStdError, IDebugEventCallback2 pCallback, out IDebugProcess2 ppProcess)
        {
            // Always a new callback, even if Attach made one earlier.
            m_sdmCallback = new OracleDebugSDMCallback(this, pCallback);
            m_processGuid = Guid.NewGuid();
            // The node carries the debug host's current program info, so the host must have it
            // ready before launching.
            m_programNode = new OracleDebugProgramNode(m_processGuid, OracleUILGlobal.VSGPkg.VSGDebugHost.DebugProgramInfo);

            AD_PROCESS_ID[] processId = new AD_PROCESS_ID[1];
            processId[0].ProcessIdType = (uint)enum_AD_PROCESS_ID.AD_PROCESS_ID_GUID;
            processId[0].guidProcessId = m_processGuid;

            // The port looks up the process by the GUID. The result is kept for GetProcess, and
            // the HRESULT is passed through unchanged.
            int hr = pPort.GetProcess(processId[0], out ppProcess);
            m_process = ppProcess;
            return hr;
        }

        int IDebugEngineLaunch2.ResumeProcess(IDebugProcess2 pProcess)
        {
            IDebugPort2 port;
            int hr = pProcess.GetPort(out port);
            if (hr != VSConstants.S_OK)
            {
                return hr;
            }

            IDebugPortNotify2 portNotify;
            // An explicit cast: a port that is not an IDebugDefaultPort2 throws
            // InvalidCastException here instead of returning an HRESULT.
            hr = ((IDebugDefaultPort2)port).GetPortNotify(out portNotify);
            if (hr != VSConstants.S_OK)
            {
                return hr;
            }

            // Adding the node is what makes the SDM attach to this engine; the node must come from
            // an earlier LaunchSuspended.
            return portNotify.AddProgramNode(m_programNode);
        }

        int IDebugEngineLaunch2.CanTerminateProcess(IDebugProcess2 pProcess)
        {
            // Termination is always allowed; it goes through StopDebugging.
            return VSConstants.S_OK;
        }

        int IDebugEngineLaunch2.TerminateProcess(IDebugProcess2 pProcess)
        {
            StopDebugging();
            return VSConstants.S_OK;
        }

        #endregion

        #region IDebugProgram2 Members

        int IDebugProgram2.Attach(IDebugEventCallback2 pCallback)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.CanDetach()
        {
            // S_FALSE tells the SDM that this program cannot detach.
            return VSConstants.S_FALSE;
        }

        int IDebugProgram2.CauseBreak()
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.Continue(IDebugThread2 pThread)
        {
            // Continue resumes the whole program, not only the given thread.
            return ((IDebugProgram2)this).Execute();
        }

        int IDebugProgram2.Detach()
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.EnumCodeContexts(IDebugDocumentPosition2 pDocPos, out IEnumDebugCodeContexts2 ppEnum)
        {
            ppEnum = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.EnumCodePaths(string pszHint, IDebugCodeContext2 pStart, IDebugStackFrame2 pFrame, int fSource, out IEnumCodePaths2 ppEnum, out IDebugCodeContext2 ppSafety)
        {
            ppEnum = null;
            ppSafety = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.EnumModules(out IEnumDebugModules2 ppEnum)
        {
            ppEnum = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.EnumThreads(out IEnumDebugThreads2 ppEnum)
        {
            ppEnum = null;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Resumes every session of the program.
        /// </summary>
        int IDebugProgram2.Execute()
        {
            // Resume goes to each session's machine in VMList order. S_OK is returned whatever
            // each Resume reports, including when there are no sessions.
            foreach (OracleDebugVirtualMachine virtualMachine in m_debugController.VMList)
            {
                virtualMachine.JDWPVirtualMachine.Resume();
            }
            return VSConstants.S_OK;
        }

        int IDebugProgram2.GetDebugProperty(out IDebugProperty2 ppProperty)
        {
            ppProperty = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.GetDisassemblyStream(enum_DISASSEMBLY_STREAM_SCOPE dwScope, IDebugCodeContext2 pCodeContext, out IDebugDisassemblyStream2 ppDisassemblyStream)
        {
            ppDisassemblyStream = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.GetENCUpdate(out object ppUpdate)
        {
            ppUpdate = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.GetEngineInfo(out string pbstrEngine, out Guid pguidEngine)
        {
            pbstrEngine = OracleDebugUtils.s_strOracleDebugEngineName;
            // Reports the same engine GUID as GetEngineId.
            pguidEngine = OracleDebugUtils.s_engineGuid;
            return VSConstants.S_OK;
        }

        int IDebugProgram2.GetMemoryBytes(out IDebugMemoryBytes2 ppMemoryBytes)
        {
            ppMemoryBytes = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.GetName(out string pbstrName)
        {
            pbstrName = OracleDebugUtils.DebugProgramName;
            return VSConstants.S_OK;
        }

        int IDebugProgram2.GetProcess(out IDebugProcess2 ppProcess)
        {
            // The process comes from LaunchSuspended; if there was no launch it is null, and S_OK
            // is still returned.
            ppProcess = m_process;
            return VSConstants.S_OK;
        }

        int IDebugProgram2.GetProgramId(out Guid pguidProgramId)
        {
            pguidProgramId = m_programId;
            return VSConstants.S_OK;
        }

        int IDebugProgram2.Step(IDebugThread2 pThread, enum_STEPKIND sk, enum_STEPUNIT Step)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProgram2.Terminate()
        {
            StopDebugging();
            return VSConstants.S_OK;
        }

        int IDebugProgram2.WriteDump(enum_DUMPTYPE DUMPTYPE, string pszDumpUrl)
        {
            return VSConstants.E_NOTIMPL;
        }

        #endregion
    }

    /// <summary>
    /// A code location of a PL/SQL program: it is its document context, and has no address.
    /// </summary>
    internal class OracleDebugCodeContext : IDebugCodeContext2
    {
        /// <summary>
        /// Every answer this context gives comes from the document context; no addresses are
        /// involved.
        /// </summary>
        private OracleDebugDocumentContext m_docContext;

        internal OracleDebugCodeContext(OracleDebugDocumentContext docContext)
        {
            m_docContext = docContext;
        }

        int IDebugCodeContext2.GetDocumentContext(out IDebugDocumentContext2 ppSrcCxt)
        {
            ppSrcCxt = m_docContext;
            return VSConstants.S_OK;
        }

        int IDebugCodeContext2.GetLanguageInfo(ref string pbstrLanguage, ref Guid pguidLanguage)
        {
            return ((IDebugDocumentContext2)m_docContext).GetLanguageInfo(ref pbstrLanguage, ref pguidLanguage);
        }

        int IDebugCodeContext2.GetName(out string pbstrName)
        {
            return ((IDebugDocumentContext2)m_docContext).GetName(enum_GETNAME_TYPE.GN_NAME, out pbstrName);
        }

        int IDebugCodeContext2.GetInfo(enum_CONTEXT_INFO_FIELDS dwFields, CONTEXT_INFO[] pinfo)
        {
            // Only CIF_FUNCTION can be filled. dwFields starts at 0 and gains that flag only when
            // it is requested and the name lookup succeeds. Other requested fields stay unset even
            // though S_OK is returned, and the SDM must pass at least one element.
            pinfo[0].dwFields = 0;
            if ((dwFields & enum_CONTEXT_INFO_FIELDS.CIF_FUNCTION) != 0 &&
                ((IDebugDocumentContext2)m_docContext).GetName(enum_GETNAME_TYPE.GN_NAME, out pinfo[0].bstrFunction) == VSConstants.S_OK)
            {
                pinfo[0].dwFields |= enum_CONTEXT_INFO_FIELDS.CIF_FUNCTION;
            }
            return VSConstants.S_OK;
        }

        int IDebugCodeContext2.Add(ulong dwCount, out IDebugMemoryContext2 ppMemCxt)
        {
            ppMemCxt = null;
            // Address arithmetic and comparison are not supported: Add, Subtract and Compare
            // return E_NOTIMPL with null or zero outputs.
            return VSConstants.E_NOTIMPL;
        }

        int IDebugCodeContext2.Subtract(ulong dwCount, out IDebugMemoryContext2 ppMemCxt)
        {
            ppMemCxt = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugCodeContext2.Compare(enum_CONTEXT_COMPARE Compare, IDebugMemoryContext2[] rgpMemoryContextSet, uint dwMemoryContextSetLen, out uint pdwMemoryContext)
        {
            pdwMemoryContext = 0;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugMemoryContext2.GetName(out string pbstrName)
        {
            // IDebugCodeContext2 extends IDebugMemoryContext2, so the memory-context members
            // forward to the code-context ones and both views answer alike.
            return ((IDebugCodeContext2)this).GetName(out pbstrName);
        }

        int IDebugMemoryContext2.GetInfo(enum_CONTEXT_INFO_FIELDS dwFields, CONTEXT_INFO[] pinfo)
        {
            return ((IDebugCodeContext2)this).GetInfo(dwFields, pinfo);
        }

        int IDebugMemoryContext2.Add(ulong dwCount, out IDebugMemoryContext2 ppMemCxt)
        {
            return ((IDebugCodeContext2)this).Add(dwCount, out ppMemCxt);
        }

        int IDebugMemoryContext2.Subtract(ulong dwCount, out IDebugMemoryContext2 ppMemCxt)
        {
            return ((IDebugCodeContext2)this).Subtract(dwCount, out ppMemCxt);
        }

        int IDebugMemoryContext2.Compare(enum_CONTEXT_COMPARE Compare, IDebugMemoryContext2[] rgpMemoryContextSet, uint dwMemoryContextSetLen, out uint pdwMemoryContext)
        {
            return ((IDebugCodeContext2)this).Compare(Compare, rgpMemoryContextSet, dwMemoryContextSetLen, out pdwMemoryContext);
        }
    }
}
