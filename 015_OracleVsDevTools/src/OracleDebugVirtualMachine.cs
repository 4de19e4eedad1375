/*
 * Bridges a JDWP debugging session with a database to the Visual Studio debugger. Initialize
 * reports the connection, creates the JDWP virtual machine and its single debug thread, starts the
 * virtual machine on the connected socket, and on success launches a background task that drains
 * the virtual machine's event queue. That handler turns each JDWP event into session-debug-manager
 * callbacks such as breakpoint, step, exception and thread events. On the VM_INIT event it
 * registers the initial class-prepare, exception and method-entry requests through
 * EnableInitialEvents and then resumes. Initialize must run before Thread, Suspend, GetSource or
 * Terminate is used, because those members rely on the virtual machine and thread it creates.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    internal class OracleDebugVirtualMachine
    {
        /// <summary>
        /// Null until Initialize assigns it, and Terminate, Suspend and GetSource dereference it
        /// without a check.
        /// </summary>
        JDWPVirtualMachine m_jdwpVM;
        private OracleDebugThread m_thread;
        private OracleDebugEngine m_debugEngine;
        /// <summary>
        /// Ensures the termination callbacks and the disconnect message are sent only on the first
        /// Terminate call.
        /// </summary>
        private bool m_bTerminated = false;

        internal OracleDebugThread Thread { get { return m_thread; } }
        internal JDWPVirtualMachine JDWPVirtualMachine { get { return m_jdwpVM; } }

        public OracleDebugVirtualMachine(OracleDebugEngine debugEngine)
        {
            m_debugEngine = debugEngine;
            m_bTerminated = false;
        }

        /// <summary>
        /// Shuts down the JDWP virtual machine, reports the thread as destroyed and prints the
        /// disconnect message with the listening host and port; later calls do nothing.
        /// </summary>
        internal void Terminate()
        {
            if (!m_bTerminated)
            {
                m_jdwpVM.Terminate();
                m_debugEngine.SDMCallback.OnThreadDestroy(m_thread);
                m_debugEngine.SDMCallback.OnOutputDebugString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDebugDBDisconnected), m_debugEngine.ListeningHost, m_debugEngine.ListeningPort));
                m_bTerminated = true;
            }
        }

        internal bool Suspend()
        {
            return m_jdwpVM.Suspend();
        }

        internal bool GetSource(string strSignature, out string strSource)
        {
            return m_jdwpVM.GetSource(strSignature, out strSource);
        }

        /// <summary>
        /// Registers the event requests needed before the program runs; bRet is never changed, so
        /// the method returns true unless a call inside it throws.
        /// </summary>
        internal bool EnableInitialEvents(JDWPVirtualMachine virtualMachine)
        {
            bool bRet = true;
            {
                // Enable ClassPrepareRequest for all $Oracle types
                if (OracleDebugUtils.IsBug5231890(virtualMachine.DBVersion))
                {
                    // A single wildcard class-prepare request with suspend policy ALL covers every
                    // $Oracle.* type, so each class load halts the virtual machine until the
                    // CLASS_PREPARE handler binds breakpoints and resumes. The matching unload
                    // request uses NONE so unloads never stop execution.
                    JDWPClassPrepareRequest classPrepareRequest = virtualMachine.EventRequestManager.CreateClassPrepareRequest();
                    classPrepareRequest.SetSuspendPolicy(JDWPSuspendPolicy.ALL);
                    classPrepareRequest.AddClassFilter("$Oracle.*");
                    classPrepareRequest.Enable();

                    JDWPClassUnloadRequest classUnloadRequest = virtualMachine.EventRequestManager.CreateClassUnloadRequest();
                    classUnloadRequest.SetSuspendPolicy(JDWPSuspendPolicy.NONE);
                    classUnloadRequest.AddClassFilter("$Oracle.*");
                    classUnloadRequest.Enable();
                }
                else
                {
                    // Otherwise one class-prepare and one class-unload request is made per pending
                    // breakpoint signature; HasClassPrepareRequestForBP skips a signature that
                    // already has a request, so two breakpoints in the same unit share one pair.
                    foreach (OracleDebugPendingBreakpoint bp in m_debugEngine.BreakpointManager.PendingBreakpoints)
                    {
                        string signature = OracleDebugUtils.ConvertToInputSignatureFormat(bp.Signature);
                        if (!virtualMachine.EventRequestManager.HasClassPrepareRequestForBP(signature))
                        {
                            JDWPClassPrepareRequest classPrepareRequest = virtualMachine.EventRequestManager.CreateClassPrepareRequest();
                            classPrepareRequest.AddClassFilter(signature);
                            classPrepareRequest.SetSuspendPolicy(JDWPSuspendPolicy.ALL);
                            classPrepareRequest.Enable();

                            JDWPClassUnloadRequest classUnloadRequest = virtualMachine.EventRequestManager.CreateClassUnloadRequest();
                            classUnloadRequest.AddClassFilter(signature);
                            classUnloadRequest.SetSuspendPolicy(JDWPSuspendPolicy.NONE);
                            classUnloadRequest.Enable();
                        }
                    }
                }

                // Exception events suspend everything, so the EXCEPTION handler either resumes the
                // machine itself or leaves it stopped for the user.
                JDWPExceptionRequest exceptionRequest = virtualMachine.EventRequestManager.CreateExceptionRequest(null, false, true);
                exceptionRequest.SetSuspendPolicy(JDWPSuspendPolicy.ALL);
                exceptionRequest.Enable();
            }

            {
                //Enable MethodEntryRequest only for debugging direct mode.
                if (m_debugEngine.ProgramNode.ProgramInfo.DebugMode == OracleVSGDebugMode.Direct)
                {
                    // In direct mode, entry into the target procedure raises a METHOD_ENTRY event,
                    // which the handler reports as a completed step so the session stops at the
                    // start of the procedure.
                    JDWPMethodEntryRequest methodEntryRequest = virtualMachine.EventRequestManager.CreateMethodEntryRequest();
                    methodEntryRequest.AddClassFilter(m_debugEngine.ProgramNode.ProgramInfo.ProcedureName);
                    methodEntryRequest.Enable();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Runs on a background task and processes events one at a time until the queue is marked
        /// complete or cancellation is requested. Take throws OperationCanceledException on
        /// cancellation, and that is the only exception caught here. Each case either resumes the
        /// virtual machine or leaves it suspended for the user.
        /// </summary>
        static void JDWPEventHandlerThreadProc(OracleDebugEngine debugEngine, OracleDebugVirtualMachine virtualMachine, JDWPVirtualMachine jdwpVM)
        {
            try
            {
                BlockingCollection<JDWPEvent> sharedEvents = jdwpVM.JDWPEventsQueue;
                CancellationToken cancellationToken = jdwpVM.CancellationToken;

                JDWPEvent jdwpEvent;
                while (!sharedEvents.IsCompleted && !cancellationToken.IsCancellationRequested)
                {
                    jdwpEvent = sharedEvents.Take(cancellationToken);
                    switch (jdwpEvent.EventKind)
                    {
                        // The thread id must be updated before the load, entry and thread-create
                        // callbacks so the IDE sees the real thread. The initial requests are
                        // enabled before Resume so that no class loads before they are in place.
                        case JDWPEventKind.VM_INIT:
                            {
                                JDWPVMStartEvent eventVMStart = (JDWPVMStartEvent)jdwpEvent;
                                virtualMachine.Thread.UpdateThreadID(eventVMStart.Thread.ID);
                                debugEngine.SDMCallback.OnLoadComplete(virtualMachine.Thread);
                                debugEngine.SDMCallback.OnEntryPoint(virtualMachine.Thread);
                                debugEngine.SDMCallback.OnThreadCreate(virtualMachine.Thread);
                                virtualMachine.EnableInitialEvents(jdwpVM);
                                jdwpVM.Resume();
                            } break;
                        case JDWPEventKind.SINGLE_STEP:
                            {
                                // The step request is disabled after its first hit so it fires
                                // only once, and the virtual machine stays suspended after the
                                // step-complete callback.
                                JDWPStepEvent eventStep = (JDWPStepEvent)jdwpEvent;
                                JDWPEventRequest jdwpEventRequest;
                                if (eventStep.GetEventRequest(out jdwpEventRequest))
                                    jdwpEventRequest.Disable();

                                debugEngine.SDMCallback.OnStepComplete(virtualMachine.Thread);
                            }
                            break;

                        case JDWPEventKind.BREAKPOINT:
                            {
                                JDWPBreakpointEvent eventBP = (JDWPBreakpointEvent)jdwpEvent;
                                JDWPEventRequest jdwpEventRequest;
                                if (eventBP.GetEventRequest(out jdwpEventRequest))
                                {
                                    // Every bound breakpoint whose request id matches the event
                                    // gets its hit count raised by one, for example from 2 to 3,
                                    // even when its hit-count condition is not yet met; only those
                                    // whose HitCountReached is true are reported.
                                    List<OracleDebugBoundBreakpoint> breakpointList = new List<OracleDebugBoundBreakpoint>();
                                    foreach (OracleDebugPendingBreakpoint pendingBP in debugEngine.BreakpointManager.PendingBreakpoints)
                                    {
                                        foreach (OracleDebugBoundBreakpoint boundBP in pendingBP.BoundBreakpoints)
                                        {
                                            if (boundBP.JDWPRequest.RequetID == eventBP.RequestID)
                                            {
                                                uint hitCount;
                                                ((IDebugBoundBreakpoint2)boundBP).GetHitCount(out hitCount);
                                                ((IDebugBoundBreakpoint2)boundBP).SetHitCount(++hitCount);
                                                if (boundBP.HitCountReached)
                                                {
                                                    breakpointList.Add(boundBP);
                                                }
                                            }
                                        }
                                    }
                                    // When the event is flagged IsWithStepEvent, this case neither
                                    // stops nor resumes. Otherwise the virtual machine stays
                                    // stopped only if at least one breakpoint reached its hit
                                    // count, and is resumed if none did.
                                    if (!eventBP.IsWithStepEvent)
                                    {
                                        if (breakpointList.Count > 0)
                                            debugEngine.SDMCallback.OnBreakpoint(breakpointList, virtualMachine.Thread);
                                        else
                                            jdwpVM.Resume();
                                    }
                                }
                            } break;

                        case JDWPEventKind.CLASS_PREPARE:
                            {
                                JDWPClassPrepareEvent eventClassPrepare = (JDWPClassPrepareEvent)jdwpEvent;
                                // If no request is found for the event, the policy stays NONE, so
                                // no breakpoints are bound and Resume is not called.
                                JDWPSuspendPolicy suspendPolicy = JDWPSuspendPolicy.NONE;
                                JDWPEventRequest jdwpEventRequest;
                                if (eventClassPrepare.GetEventRequest(out jdwpEventRequest))
                                {
                                    suspendPolicy = jdwpEventRequest.SuspendPolicy;
                                    // In the wildcard mode the request must remain enabled to
                                    // catch later $Oracle classes; otherwise the per-signature
                                    // request has done its job and is disabled.
                                    if (!OracleDebugUtils.IsBug5231890(jdwpVM.DBVersion))
                                        jdwpEventRequest.Disable();
                                }
                                if (suspendPolicy != JDWPSuspendPolicy.NONE)
                                {
                                    foreach (OracleDebugPendingBreakpoint pendingBP in debugEngine.BreakpointManager.PendingBreakpoints)
                                    {
                                        // Binds only the pending breakpoints whose signature
                                        // exactly matches the prepared type, then resumes the
                                        // virtual machine that the request suspended.
                                        if (pendingBP.Signature == eventClassPrepare.RefType.Signature)
                                        {
                                            pendingBP.BindBreakpoint(virtualMachine);
                                        }
                                    }
                                    jdwpVM.Resume();
                                }
                            } break;

                        case JDWPEventKind.EXCEPTION:
                            {
                                JDWPExceptionEvent eventException = (JDWPExceptionEvent)jdwpEvent;
                                JDWPLocation location = eventException.Location;
                                int nLineNum = 0;
                                // With no location nothing is reported to the IDE, and the virtual
                                // machine is resumed only if the matching request had suspended
                                // it.
                                if (location == null)
                                {
                                    JDWPEventRequest jdwpEventRequest;
                                    if (eventException.GetEventRequest(out jdwpEventRequest) && jdwpEventRequest.SuspendPolicy != JDWPSuspendPolicy.NONE)
                                        jdwpVM.Resume();
                                }
                                else
                                {
                                    if (!location.GetLineNumber(out nLineNum))
                                    {
                                        IEnumDebugFrameInfo2 enumFrameInfo2;
                                        if (((IDebugThread2)virtualMachine.Thread).EnumFrameInfo(enum_FRAMEINFO_FLAGS.FIF_FRAME | enum_FRAMEINFO_FLAGS.FIF_DEBUGINFO, 10, out enumFrameInfo2) == VSConstants.S_OK)
                                        {
                                            FRAMEINFO[] frameInfo = new FRAMEINFO[1];
                                            uint fetch = 0;
                                            while (enumFrameInfo2.Next(1, frameInfo, ref fetch) == VSConstants.S_OK)
                                            {
                                                if ((frameInfo[0].m_dwValidFields & enum_FRAMEINFO_FLAGS.FIF_DEBUGINFO) != 0 && (frameInfo[0].m_dwValidFields & enum_FRAMEINFO_FLAGS.FIF_FRAME) != 0 && frameInfo[0].m_fHasDebugInfo != 0)
                                                {
                                                    location = ((OracleDebugStackFrame)frameInfo[0].m_pFrame).JDWPStackFrame.Location;
                                                    if (location.GetLineNumber(out nLineNum))
                                                        break;
                                                }
                                            }
                                        }
                                    }

                                    string strLocationString = string.Empty;
                                    location.GetLocationString(out strLocationString);

                                    PLSQL_PROGRAM_TYPE plsqlType = PLSQL_PROGRAM_TYPE.PLTYP_NO;
                                    JDWPRefType refType;
                                    string schema = string.Empty;
                                    string name = string.Empty;
                                    if (location.GetDeclaringType(out refType))
                                    {
                                        JDWPUtils.GetProgramInfo(refType.Signature, out plsqlType, out schema, out name);
                                    }

                                    JDWPRefValue exception;
                                    JDWPRefType excepionRefType;
                                    string strExceptionSignature = string.Empty;
                                    if (eventException.GetException(out exception))
                                    {
                                        if (exception.GetReferenceType(out excepionRefType))
                                            excepionRefType.GetTypeName(out strExceptionSignature);
                                    }

                                    // For blocks and for locations with no PL/SQL program type,
                                    // the location string is replaced by the program name taken
                                    // from the declaring type, which is empty if that type was not
                                    // found.
                                    if (plsqlType == PLSQL_PROGRAM_TYPE.PLTYP_BLK || plsqlType == PLSQL_PROGRAM_TYPE.PLTYP_NO)
                                        strLocationString = name;

                                    // The virtual machine is not resumed here, so execution stays
                                    // stopped at the exception for the user.
                                    debugEngine.SDMCallback.OnException(debugEngine, name, strLocationString, strExceptionSignature, nLineNum, virtualMachine.Thread);
                                }
                            } break;

                        case JDWPEventKind.METHOD_ENTRY:
                            {
                                JDWPMethodEntryEvent eventMethodEntry = (JDWPMethodEntryEvent)jdwpEvent;
                                JDWPEventRequest jdwpEventRequest;
                                // The method-entry request is disabled on its first event, so only
                                // the first entry into the procedure stops the session.
                                if (eventMethodEntry.GetEventRequest(out jdwpEventRequest))
                                    jdwpEventRequest.Disable();

                                if (debugEngine.ProgramNode.ProgramInfo.DebugMode == OracleVSGDebugMode.Direct)
                                    debugEngine.SDMCallback.OnStepComplete(virtualMachine.Thread);
                            } break;

                        case JDWPEventKind.VM_DEATH:
                        case JDWPEventKind.VM_DISCONNECTED:
                            {
                                // Both death and disconnect end the session through the debug
                                // controller, passing this wrapper rather than the raw JDWP
                                // machine.
                                debugEngine.DebugController.Terminate(virtualMachine);
                            } break;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Returns false, and starts no event handler, when the JDWP virtual machine fails to start
        /// on the socket. The connected message is still printed and the thread object is still
        /// created in that case.
        /// </summary>
        internal bool Initialize(System.Net.Sockets.Socket connectedSocket)
        {
            bool bRet = false;

            m_debugEngine.SDMCallback.OnOutputDebugString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDebugDBConnected), m_debugEngine.ListeningHost, m_debugEngine.ListeningPort));

            m_jdwpVM = new JDWPVirtualMachine();
            m_thread = new OracleDebugThread(m_debugEngine, m_jdwpVM);

            if (m_jdwpVM.Start(connectedSocket))
            {
                // The handler gets this wrapper and the new JDWP machine explicitly, and runs
                // independently; Initialize returns without waiting for any events.
                new Task(() => { JDWPEventHandlerThreadProc(m_debugEngine, this, m_jdwpVM); }).Start();
                bRet = true;
            }
            return bRet;
        }
    }
}
