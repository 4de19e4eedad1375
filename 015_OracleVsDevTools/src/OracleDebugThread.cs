/*
 * Adapts a thread in a JDWP-debugged virtual machine to the Visual Studio IDebugThread2 interface.
 * Each instance wraps one JDWPThread that is created without an ID, which UpdateThreadID fills in
 * once the target is known. Stack frames, suspend count, state and location are read live from
 * that JDWP thread. GetStatus maps the JDWP thread status onto Visual Studio thread states and is
 * shared by EnumFrameInfo and GetThreadProperties. The thread name and thread id come from the
 * virtual machine's ID rather than from the JDWP thread.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Debugger.Interop;

    /// <summary>
    /// Oracle debuging thread.
    /// </summary>
    internal class OracleDebugThread : IDebugThread2
    {
        /// <summary>
        /// The owning engine, which GetProgram also returns and which is passed to each stack frame
        /// built here.
        /// </summary>
        OracleDebugEngine m_debugEngine;
        JDWPThread m_jdwpThread;
        JDWPVirtualMachine m_virtualMachine;


        #region Constructors

        internal JDWPVirtualMachine VirtualMachine
        {
            get
            {
                return m_virtualMachine;
            }
        }

        public OracleDebugThread(OracleDebugEngine engine, JDWPVirtualMachine virtualMachine)
        {
            m_debugEngine = engine;
            // The JDWP thread starts with a null ID until UpdateThreadID sets it.
            m_jdwpThread = new JDWPThread(virtualMachine, null);
            m_virtualMachine = virtualMachine;
        }

        #endregion


        #region IDebugThread2 Members

        internal JDWPThread JDWPThread 
        { 
            get 
            { 
                return m_jdwpThread; 
            } 
        }

        // Used after the target has been select for debugging to update with
        // association values.
        internal void UpdateThreadID(byte[] threadID)
        {
            m_jdwpThread.ID = threadID; 
        }

        int IDebugThread2.CanSetNextStatement(IDebugStackFrame2 pStackFrame, IDebugCodeContext2 pCodeContext)
        {
            // S_FALSE tells the debugger that the next statement cannot be moved on this thread.
            return VSConstants.S_FALSE;
        }

        int IDebugThread2.EnumFrameInfo(enum_FRAMEINFO_FLAGS dwFieldSpec, uint nRadix, out IEnumDebugFrameInfo2 ppEnum)
        {
            // The result stays S_FALSE with a null enumerator when the state cannot be read, when
            // the thread is FRESH (idle or monitor threads, see GetStatus), or when the frames
            // cannot be fetched.
            int result = VSConstants.S_FALSE;
            ppEnum = null;
            enum_THREADSTATE status;
            if (GetStatus(out status))
            {
                if (status != enum_THREADSTATE.THREADSTATE_FRESH)
                {
                    ppEnum = null;
                    List<JDWPStackFrame> frames;
                    // One OracleDebugStackFrame is created per JDWP frame, in the order GetFrames
                    // returns them. Only its FRAMEINFO, filled for the fields asked for in
                    // dwFieldSpec, is kept in the enumerator.
                    if (m_jdwpThread.GetFrames(out frames))
                    {
                        int iSize = frames.Count;
                        if (iSize > 0)
                        {
                            FRAMEINFO[] frameInfos = new FRAMEINFO[iSize];
                            for (int i = 0; i < iSize; i++)
                            {
                                FRAMEINFO frameInfo;
                                OracleDebugStackFrame debugStackFrame = new OracleDebugStackFrame(m_debugEngine, frames[i], this);
                                debugStackFrame.SetFrameInfo(dwFieldSpec, out frameInfo);
                                frameInfos[i] = frameInfo;
                            }
                            ppEnum = new OracleDebugFrameInfoEnum(frameInfos);
                        }
                        else
                        {
                            // create empty enum
                            FRAMEINFO[] frameInfos = new FRAMEINFO[0];
                            // An empty frame list still yields S_OK with an empty enumerator,
                            // unlike a failed fetch.
                            ppEnum = new OracleDebugFrameInfoEnum(frameInfos);
                        }
                        result = VSConstants.S_OK;
                    }
                }
            }
            return result;
        }

        int IDebugThread2.GetLogicalThread(IDebugStackFrame2 pStackFrame, out IDebugLogicalThread2 ppLogicalThread)
        {
            ppLogicalThread = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugThread2.GetName(out string pbstrName)
        {
            // The name is built from the virtual machine's ID, so ID 3 gives "Thread3", and every
            // thread object on the same machine gets the same name.
            pbstrName = "Thread" + m_virtualMachine.ID;
            return VSConstants.S_OK;
        }

        int IDebugThread2.GetProgram(out IDebugProgram2 ppProgram)
        {
            ppProgram = this.m_debugEngine;
            return VSConstants.S_OK;
        }

        int IDebugThread2.GetThreadId(out uint pdwThreadId)
        {
            // The virtual machine's ID, cast to uint, is reported as the thread id; the JDWP
            // thread ID is not used here.
            pdwThreadId = (uint)m_virtualMachine.ID;
            return VSConstants.S_OK;
        }

        int IDebugThread2.GetThreadProperties(enum_THREADPROPERTY_FIELDS dwFields, THREADPROPERTIES[] ptp)
        {
            // Only ptp[0] is written. For each field asked for in dwFields, the value is looked
            // up, and its bit is set in ptp[0].dwFields only when the lookup succeeds. Callers
            // must therefore check dwFields, because the method returns S_OK even when lookups
            // fail.
            if (((int)dwFields & (int)enum_THREADPROPERTY_FIELDS.TPF_ID) != 0)
            {
                uint threadId;
                if (((IDebugThread2)this).GetThreadId(out threadId) == VSConstants.S_OK)
                {
                    ptp[0].dwThreadId = threadId;
                    ptp[0].dwFields |= enum_THREADPROPERTY_FIELDS.TPF_ID;
                }

            }

            if (((int)dwFields & (int)enum_THREADPROPERTY_FIELDS.TPF_SUSPENDCOUNT) != 0)
            {
                int iSuspendCount;
                if (m_jdwpThread.GetSuspendCount(out iSuspendCount))
                {
                    ptp[0].dwSuspendCount = (uint)iSuspendCount;
                    ptp[0].dwFields |= enum_THREADPROPERTY_FIELDS.TPF_SUSPENDCOUNT;
                }

            }

            if (((int)dwFields & (int)enum_THREADPROPERTY_FIELDS.TPF_STATE) != 0)
            {
                enum_THREADSTATE status;
                if (GetStatus(out status))
                {
                    ptp[0].dwThreadState = (uint)status;
                    ptp[0].dwFields |= enum_THREADPROPERTY_FIELDS.TPF_STATE;
                }
            }

            if (((int)dwFields & (int)enum_THREADPROPERTY_FIELDS.TPF_PRIORITY) != 0)
            {
                // Priority is not read from the target; it is always reported as "Normal".
                ptp[0].bstrPriority = "Normal";
                ptp[0].dwFields |= enum_THREADPROPERTY_FIELDS.TPF_PRIORITY;
            }

            if (((int)dwFields & (int)enum_THREADPROPERTY_FIELDS.TPF_NAME) != 0)
            {
                string name;
                if (((IDebugThread2)this).GetName(out name) == VSConstants.S_OK)
                {
                    ptp[0].bstrName = name;
                    ptp[0].dwFields |= enum_THREADPROPERTY_FIELDS.TPF_NAME;
                }
            }

            if (((int)dwFields & (int)enum_THREADPROPERTY_FIELDS.TPF_LOCATION) != 0)
            {
                string location;
                if (GetLocation(out location))
                {
                    ptp[0].bstrLocation = location;
                    ptp[0].dwFields |= enum_THREADPROPERTY_FIELDS.TPF_LOCATION;
                }
            }

            return VSConstants.S_OK;
        }

        int IDebugThread2.Resume(out uint pdwSuspendCount)
        {
            int hResult = VSConstants.E_FAIL;
            pdwSuspendCount = 0;

            int iSuspendCount;
            // The suspend count is read only after Resume succeeds, so it is the count after
            // resuming. A failure in either call gives E_FAIL and a count of 0.
            if (m_jdwpThread.Resume() && m_jdwpThread.GetSuspendCount(out iSuspendCount))
            {
                pdwSuspendCount = (uint)iSuspendCount;
                hResult = VSConstants.S_OK;
            }

            return hResult;
        }

        int IDebugThread2.SetNextStatement(IDebugStackFrame2 pStackFrame, IDebugCodeContext2 pCodeContext)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugThread2.SetThreadName(string pszName)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugThread2.Suspend(out uint pdwSuspendCount)
        {
            int hResult = VSConstants.E_FAIL;
            pdwSuspendCount = 0;

            int iSuspendCount;
            // This follows the same pattern as Resume: the count after suspending, or E_FAIL with
            // 0.
            if (m_jdwpThread.Suspend() && m_jdwpThread.GetSuspendCount(out iSuspendCount))
            {
                pdwSuspendCount = (uint)iSuspendCount;
                hResult = VSConstants.S_OK;
            }

            return hResult;
        }

        #endregion

        /// <summary>
        /// Returns false with status DEAD when the top frame or its signature cannot be read, or
        /// when the JDWP status query fails. A top frame whose signature starts with the idle
        /// prefix is reported as FRESH, which EnumFrameInfo treats as having no frames to show.
        /// </summary>
        internal bool GetStatus(out enum_THREADSTATE status)
        {
            bool result = false;
            status = enum_THREADSTATE.THREADSTATE_DEAD;
            JDWPStackFrame topFrame;
            string frameSignature;
            if (m_jdwpThread.GetTopFrame(out topFrame) && topFrame.GetFrameSignature(out frameSignature))  
            {
                if (frameSignature.StartsWith("L$Oracle/Builtin/IDLE"))
                {
                    // Ensure idle threads are in a state where stepping them is disabled
                    status = enum_THREADSTATE.THREADSTATE_FRESH;
                    result = true;
                }
                else
                {
                    JDWPThreadStatus threadStatus;
                    if (m_jdwpThread.GetStatus(out threadStatus))
                    {
                        // MONITOR also becomes FRESH, so a thread blocked on a monitor shows no
                        // frames. ZOMBIE and any unlisted status fall to DEAD.
                        switch (threadStatus)
                        {
                            case JDWPThreadStatus.MONITOR:
                                status = enum_THREADSTATE.THREADSTATE_FRESH;
                                break;
                            case JDWPThreadStatus.RUNNING:
                                status = enum_THREADSTATE.THREADSTATE_RUNNING;
                                break;
                            case JDWPThreadStatus.SLEEPING:
                                status = enum_THREADSTATE.THREADSTATE_STOPPED;
                                break;
                            case JDWPThreadStatus.WAIT:
                                status = enum_THREADSTATE.THREADSTATE_FROZEN;
                                break;
                            case JDWPThreadStatus.ZOMBIE:
                            default:
                                status = enum_THREADSTATE.THREADSTATE_DEAD;
                                break;
                        }

                        result = true;
                    }
                }
            }
            return result;
        }

        internal bool GetLocation(out string strLocation)
        {
            // When no top frame is read, the result is false with an empty string. When
            // GetFrameString fails, strLocation holds whatever that call left in it.
            bool result = false;
            strLocation = string.Empty;
            JDWPStackFrame topFrame;
            if (m_jdwpThread.GetTopFrame(out topFrame) && topFrame.GetFrameString(out strLocation))
            {
                result = true;
            }
            return result;
        }
    }
} // end of namespace Oracle.VsDevTools
