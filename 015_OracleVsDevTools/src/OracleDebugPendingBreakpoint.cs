/*
 * Acts as the Visual Studio pending breakpoint for one file/line request. It keeps the request,
 * its source moniker and the PL/SQL class signature it targets. Bind calls BindBreakpoint for each
 * debug VM. That looks up the loaded class, turns the 0-based editor line into a JDWP location and
 * creates a bound breakpoint. When no location can be found, it records an error breakpoint, and
 * when the class is not loaded it may schedule class prepare and unload requests instead. Bound
 * and error lists are guarded by one lock, and the enable state and pass count are kept so that
 * later bindings inherit them. After Delete, most interface calls return E_BP_DELETED.
 */
using Microsoft.VisualStudio.Debugger.Interop;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
    internal class OracleDebugPendingBreakpoint : IDebugPendingBreakpoint2
    {
        private const int S_FALSE = 1;
        /// <summary>
        /// HRESULT returned by calls made on this breakpoint after it has been deleted.
        /// </summary>
        private const int E_BP_DELETED = unchecked((int)0x80040060);

        private IDebugBreakpointRequest2 m_bpRequest;
        private BP_REQUEST_INFO m_bpRequestInfo;
        private OracleDebugEngine m_debugEngine;
        private string m_strMonikerName;
        private string m_strSignature;
        private List<OracleDebugBoundBreakpoint> m_boundBreakpoints;
        private List<OracleDebugErrorBreakpoint> m_errorBreakpoints;
        private enum_BP_STATE m_bpState;
        /// <summary>
        /// Guards both m_boundBreakpoints and m_errorBreakpoints. A C# lock is re-entrant, so a
        /// callback on the same thread that takes it again does not block.
        /// </summary>
        private object m_bpListLLock;
        /// <summary>
        /// Stays null until SetPassCount is called. It is kept so that breakpoints bound later in
        /// BindBreakpoint get the same pass count.
        /// </summary>
        private BP_PASSCOUNT? m_bpPasscount;        

        internal string Signature
        {
            get { return m_strSignature; }
        }

        internal List<OracleDebugBoundBreakpoint> BoundBreakpoints
        {
            get { return m_boundBreakpoints; }
        }

        public OracleDebugPendingBreakpoint(IDebugBreakpointRequest2 bpRequest,
                                            BP_REQUEST_INFO requestInfo,
                                            OracleDebugEngine engine,
                                            string monikerName,
                                            string signature)
        {
            m_bpRequest = bpRequest;
            m_bpRequestInfo = requestInfo;
            m_debugEngine = engine;
            m_strMonikerName = monikerName;
            m_strSignature = signature;
            m_boundBreakpoints = new List<OracleDebugBoundBreakpoint>();
            m_errorBreakpoints = new List<OracleDebugErrorBreakpoint>();
            m_bpState = enum_BP_STATE.BPS_NONE;
            m_bpListLLock = new object();
        }

        /// <summary>
        /// Walks the list from the end, so that if a Delete removes its own entry through
        /// OnBoundBreakpointDeleted, the indexes still to visit stay valid.
        /// </summary>
        internal void ClearBoundBreakpoints()
        {
            lock (m_bpListLLock)
            {
                for (int i = m_boundBreakpoints.Count - 1; i >= 0; i--)
                {
                    ((IDebugBoundBreakpoint2)m_boundBreakpoints[i]).Delete();
                }
            }
        }

        internal void AddToBoundBPs(OracleDebugBoundBreakpoint boundBP)
        {
            lock (m_bpListLLock)
            {
                // The Contains check stops a repeated add from sending OnBreakpointBound to the
                // session debug manager a second time.
                if (!m_boundBreakpoints.Contains(boundBP))
                {
                    m_boundBreakpoints.Add(boundBP);
                    m_debugEngine.SDMCallback.OnBreakpointBound(boundBP);
                }
            }
        }

        private void AddToErrorBPs(OracleDebugErrorBreakpoint errorBP)
        {
            lock (m_bpListLLock)
            {
                // As with bound breakpoints, each distinct error breakpoint is reported once
                // through OnBreakpointError.
                if (!m_errorBreakpoints.Contains(errorBP))
                {
                    m_errorBreakpoints.Add(errorBP);
                    m_debugEngine.SDMCallback.OnBreakpointError(errorBP);
                }
            }
        }

        public void OnBoundBreakpointDeleted(OracleDebugBoundBreakpoint boundBP)
        {
            lock (m_bpListLLock)
            {
                m_boundBreakpoints.Remove(boundBP);
            }
        }

        /// <summary>
        /// Tries to bind this request in one VM and returns true only when a bound breakpoint was
        /// created and added. A request that is not a file/line location returns false without
        /// recording anything.
        /// </summary>
        internal bool BindBreakpoint(OracleDebugVirtualMachine virtualMachine)
        {
            bool bStatus = false;
            OracleDebugBoundBreakpoint boundBP = null;
            // This stays a warning when the class is not found, and becomes an error only when the
            // class is loaded but the line has no location.
            enum_BP_ERROR_TYPE errorType = enum_BP_ERROR_TYPE.BPET_GENERAL_WARNING;

            // Currently we only support binding on the file line bp request.
            if (m_bpRequestInfo.bpLocation.bpLocationType == (uint)enum_BP_LOCATION_TYPE.BPLT_CODE_FILE_LINE)
            {
                TEXT_POSITION[] startPos = new TEXT_POSITION[1];
                TEXT_POSITION[] endPos = new TEXT_POSITION[1];

                // For file/line requests, unionmember2 carries an IUnknown pointer to the document
                // position, which is wrapped here to read the line range.
                IDebugDocumentPosition2 docPos = (IDebugDocumentPosition2)Marshal.GetObjectForIUnknown(
                    m_bpRequestInfo.bpLocation.unionmember2);

                if (docPos != null && docPos.GetRange(startPos, endPos) == Constants.S_OK)
                {
                    JDWPVirtualMachine jdwpVM = virtualMachine.JDWPVirtualMachine;

                    TEXT_POSITION startPosition = startPos[0]; // 0 based position
                    TEXT_POSITION endPosition = endPos[0]; // 0 based position

                    if (jdwpVM != null)
                    {
                        List<JDWPRefType> refTypes;
                        if (jdwpVM.GetClassesFromSignature(m_strSignature, out refTypes) &&
                            refTypes.Count > 0)
                        {
                            // Only the first class that matches the signature is used for the line
                            // lookup.
                            JDWPRefType curRefType = refTypes[0];

                            JDWPLocation loc;

                            // JDWP line number starts with "1", but VS Line number starts
                            // with "0", so we need to add "1" to VS Line number.
                            if (curRefType.GetLocationOfLine((int)(startPosition.dwLine + 1), out loc))
                            {
                                // Creates the JDWP breakpoint event request at the resolved code
                                // location.
                                JDWPBreakpointRequest jdwpBPRequest =
                                    jdwpVM.EventRequestManager.CreateBreakpointRequest(loc);

                                OracleDebugBoundBreakpointResolution bpResolution = new OracleDebugBoundBreakpointResolution(
                                        enum_BP_TYPE.BPT_CODE,
                                        m_debugEngine,
                                        virtualMachine.Thread,
                                        new OracleDebugDocumentContext(
                                            m_strMonikerName, startPosition, endPosition));

                                boundBP = new OracleDebugBoundBreakpoint(
                                    m_debugEngine, this, jdwpBPRequest, bpResolution);

                                PENDING_BP_STATE_INFO[] pendingBPStates = new PENDING_BP_STATE_INFO[1];

                                // GetState on this object always returns S_OK. While m_bpState is
                                // still BPS_NONE, the new bound breakpoint is created disabled; it
                                // is enabled only after an Enable(1) call has set BPS_ENABLED.
                                if (((IDebugPendingBreakpoint2)this).GetState(pendingBPStates) == Constants.S_OK)
                                {
                                    ((IDebugBoundBreakpoint2)boundBP).Enable(pendingBPStates[0].state == enum_PENDING_BP_STATE.PBPS_ENABLED ? 1 : 0);

                                    // Copies a pass count set earlier, before this VM was bound.
                                    if (m_bpPasscount != null)
                                    {
                                        ((IDebugBoundBreakpoint2)boundBP).SetPassCount((BP_PASSCOUNT)m_bpPasscount);
                                    }

                                    AddToBoundBPs(boundBP);
                                    bStatus = true;
                                }
                            }
                            else
                            {
                                // The class is loaded but has no code location for this line.
                                errorType = enum_BP_ERROR_TYPE.BPET_GENERAL_ERROR;
                            }
                        }
                        else if (!OracleDebugUtils.IsBug5231890(jdwpVM.DBVersion))
                        {
                            // The signature is converted to the format the class filter expects.
                            // The same string is also the key for the duplicate-request check, so
                            // each class gets one pair of prepare and unload requests.
                            string strSignatureFormat = OracleDebugUtils.ConvertToInputSignatureFormat(m_strSignature);

                            // Schedule a class prepare request for the BP.
                            if (!jdwpVM.EventRequestManager.HasClassPrepareRequestForBP(strSignatureFormat))
                            {
                                // Create JDWPClassPrepareRequest.
                                JDWPClassPrepareRequest classprepareRequest =
                                    jdwpVM.EventRequestManager.CreateClassPrepareRequest();
                                classprepareRequest.AddClassFilter(strSignatureFormat);
                                // Under the JDWP suspend policy ALL, the target suspends when a
                                // matching class is prepared.
                                classprepareRequest.SetSuspendPolicy(JDWPSuspendPolicy.ALL);
                                classprepareRequest.Enable();

                                // Create JDWPClassUnloadRequest to notify Engine to unload the package,
                                // so the BP can be rebind the next time "Run" operation is performed.
                                JDWPClassUnloadRequest classUnloadRequest =
                                    jdwpVM.EventRequestManager.CreateClassUnloadRequest();
                                classUnloadRequest.AddClassFilter(strSignatureFormat);
                                // A suspend policy of NONE means class unload events are reported
                                // without stopping the target.
                                classUnloadRequest.SetSuspendPolicy(JDWPSuspendPolicy.NONE);
                                classUnloadRequest.Enable();
                            }
                        }

                        // Runs on every path that produced no bound breakpoint: an unknown line, a
                        // class not yet loaded, or a scheduled class prepare. The resulting error
                        // breakpoint uses the same document range as the request.
                        if (boundBP == null)
                        {
                            // Adding an error BP.
                            string strErrorDescription = string.Empty;
                            OracleDebugErrorBreakpointResolution errorResolution =
                                new OracleDebugErrorBreakpointResolution(
                                    enum_BP_TYPE.BPT_CODE,
                                    errorType,
                                    strErrorDescription,
                                    m_debugEngine,
                                    virtualMachine.Thread,
                                    new OracleDebugDocumentContext(
                                        m_strMonikerName, startPosition, endPosition));

                            OracleDebugErrorBreakpoint errorBP =
                                new OracleDebugErrorBreakpoint(
                                    m_debugEngine, this, errorResolution);

                            AddToErrorBPs(errorBP);
                        }
                    }
                }
            }

            return bStatus;
        }

        /// <summary>
        /// Binds in every VM the controller holds and always returns S_OK, whether or not any
        /// single binding succeeded.
        /// </summary>
        int IDebugPendingBreakpoint2.Bind()
        {
            foreach (OracleDebugVirtualMachine virtualMachine in m_debugEngine.DebugController.VMList)
            {
                BindBreakpoint(virtualMachine);
            }

            return Constants.S_OK;
        }

        int IDebugPendingBreakpoint2.CanBind(out IEnumDebugErrorBreakpoints2 ppErrorEnum)
        {
            ppErrorEnum = null;

            // S_FALSE (1) tells the caller that this kind of location cannot be bound. No error
            // enumerator is given either way.
            int nReturnResult = S_FALSE;

            if (m_bpRequestInfo.bpLocation.bpLocationType == (uint)enum_BP_LOCATION_TYPE.BPLT_CODE_FILE_LINE)
            {
                nReturnResult = Constants.S_OK;
            }

            return nReturnResult;
        }

        /// <summary>
        /// Runs only once. A second call finds BPS_DELETED and just returns S_OK.
        /// </summary>
        int IDebugPendingBreakpoint2.Delete()
        {
            if (m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                // Iterates a copy of the list because each Delete is expected to call
                // OnBoundBreakpointDeleted, which removes from this same list.
                foreach (OracleDebugBoundBreakpoint boundBP in m_boundBreakpoints.ToArray())
                {
                    ((IDebugBoundBreakpoint2)boundBP).Delete();
                }

                // Unregisters from the engine's breakpoint manager before the state changes, after
                // all bound breakpoints have been deleted.
                m_debugEngine.BreakpointManager.RemovePendingBreakpoint(this);
                m_bpState = enum_BP_STATE.BPS_DELETED;
            }

            return Constants.S_OK;
        }

        /// <summary>
        /// Applies the flag to each bound breakpoint, stopping at the first failure and returning
        /// E_FAIL. The stored state is updated either way, so later bindings follow the new flag.
        /// </summary>
        int IDebugPendingBreakpoint2.Enable(int fEnable)
        {
            int nResult = Constants.S_OK;

            if (m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                lock (m_bpListLLock)
                {
                    foreach (OracleDebugBoundBreakpoint boundBP in m_boundBreakpoints)
                    {
                        if (((IDebugBoundBreakpoint2)boundBP).Enable(fEnable) != Constants.S_OK)
                        {
                            nResult = Constants.E_FAIL;
                            break;
                        }
                    }
                }

                // Any nonzero fEnable counts as enabled.
                if (fEnable != 0)
                {
                    m_bpState = enum_BP_STATE.BPS_ENABLED;
                }
                else
                {
                    m_bpState = enum_BP_STATE.BPS_DISABLED;
                }
            }
            else
            {
                nResult = E_BP_DELETED; // Cannot enable deleted BP.
            }

            return nResult;
        }

        int IDebugPendingBreakpoint2.EnumBoundBreakpoints(out IEnumDebugBoundBreakpoints2 ppEnum)
        {
            int nReturnResult = Constants.E_FAIL;
            ppEnum = null;
            if (m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                IDebugBoundBreakpoint2[] boundBPs;
                lock (m_bpListLLock)
                {
                    // The enumerator gets a snapshot array, so later changes to the list do not
                    // affect it.
                    boundBPs = m_boundBreakpoints.ToArray();
                    ppEnum = new OracleDebugBoundBreakpointsEnum(boundBPs);
                }
                nReturnResult = Constants.S_OK;
            }
            else
            {
                nReturnResult = E_BP_DELETED; // Cannot call this method on a deleted breakpoint
            }

            return nReturnResult;
        }

        int IDebugPendingBreakpoint2.EnumErrorBreakpoints(enum_BP_ERROR_TYPE bpErrorType, out IEnumDebugErrorBreakpoints2 ppEnum)
        {
            int nReturnResult = Constants.E_FAIL;
            ppEnum = null;
            if (m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                IDebugErrorBreakpoint2[] errorBPs;
                lock (m_bpListLLock)
                {
                    // Returns every error breakpoint recorded; bpErrorType does not filter the
                    // list.
                    errorBPs = m_errorBreakpoints.ToArray();
                    ppEnum = new OracleDebugErrorBreakpointsEnum(errorBPs);
                }

                nReturnResult = Constants.S_OK;
            }
            else
            {
                nReturnResult = E_BP_DELETED; // Cannot call this method on a deleted breakpoint
            }

            return nReturnResult;
        }

        /// <summary>
        /// Returns the original request object as passed to the constructor.
        /// </summary>
        int IDebugPendingBreakpoint2.GetBreakpointRequest(out IDebugBreakpointRequest2 ppBPRequest)
        {
            ppBPRequest = m_bpRequest;
            return Constants.S_OK;
        }

        int IDebugPendingBreakpoint2.GetState(PENDING_BP_STATE_INFO[] pState)
        {
            // The cast maps by numeric value, from enum_BP_STATE to enum_PENDING_BP_STATE. Only
            // pState[0] is written, so the caller must supply an array of at least one element.
            pState[0].state = (enum_PENDING_BP_STATE)m_bpState;
            return Constants.S_OK;
        }
        
        int IDebugPendingBreakpoint2.SetCondition(BP_CONDITION bpCondition)
        {
            // Conditions are not supported; only the enable state and pass count are stored.
            return Constants.E_NOTIMPL;
        }

        int IDebugPendingBreakpoint2.SetPassCount(BP_PASSCOUNT bpPassCount)
        {
            int nResult = Constants.S_OK;
            if (m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                lock (m_bpListLLock)
                {
                    foreach (OracleDebugBoundBreakpoint boundBP in m_boundBreakpoints)
                    {
                        if (((IDebugBoundBreakpoint2)boundBP).SetPassCount(bpPassCount) != Constants.S_OK)
                        {
                            nResult = Constants.E_FAIL;
                            break;
                        }
                    }
                }

                // The pass count is stored even when a bound breakpoint rejected it, so that
                // bindings made later still get it.
                m_bpPasscount = bpPassCount;
            }
            else
            {
                nResult = E_BP_DELETED;
            }

            return nResult;
        }

        int IDebugPendingBreakpoint2.Virtualize(int fVirtualize)
        {
            // Virtualization is not supported for this breakpoint.
            return Constants.E_NOTIMPL;
        }
    }
}
