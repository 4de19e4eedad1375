/*
 * Turns debugger happenings into debug event objects and delivers them to the host's
 * IDebugEventCallback2. Each On method builds one event and passes it to Send, which reads the
 * event's attributes and forwards the event with the engine, program and thread. Events tied to a
 * thread pass it along; session-wide ones, such as output text and breakpoint binding, pass null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
  public class OracleDebugSDMCallback
  {
    private OracleDebugEngine m_debugEngine;
    private IDebugEventCallback2 m_debugEventCallback;

    internal OracleDebugSDMCallback(OracleDebugEngine engine, IDebugEventCallback2 eventCallback)
    {
      m_debugEngine = engine;
      m_debugEventCallback = eventCallback;
    }

    public void Send(IDebugEvent2 eventObject, Guid iidEvent, IDebugProgram2 program, IDebugThread2 thread)
    {
      uint eventAttributes;
      // The IID is copied into a local because the callback takes it by reference.
      Guid riidEvent = iidEvent;

      // An event whose attributes cannot be read is dropped without any report.
      if (eventObject.GetAttributes(out eventAttributes) == Constants.S_OK)
      {
        // Calls back directly from the engine thread to the host's event callback.
        m_debugEventCallback.Event(m_debugEngine, null, program, thread, eventObject, ref riidEvent, eventAttributes);
      }
    }

    internal void Send(IDebugEvent2 eventObject, Guid iidEvent, IDebugThread2 thread)
    {
      // The engine itself is passed as the program.
      Send(eventObject, iidEvent, m_debugEngine, thread);
    }

    internal void OnEngineCreate()
    {
      OracleDebugEngineCreateEvent engineCreateEvent = new OracleDebugEngineCreateEvent(m_debugEngine);

      // Goes out with both program and thread null, unlike the other events, which name the engine
      // as the program.
      Send(engineCreateEvent, OracleDebugEngineCreateEvent.IID, null, null);
    }

    internal void OnProgramCreate()
    {
      OracleDebugProgramCreateEvent programCreateEvent = new OracleDebugProgramCreateEvent();

      Send(programCreateEvent, OracleDebugProgramCreateEvent.IID, null);
    }

    internal void OnLoadComplete(OracleDebugThread thread)
    {
      OracleDebugLoadCompleteEvent loadCompleteEvent = new OracleDebugLoadCompleteEvent();

      Send(loadCompleteEvent, OracleDebugLoadCompleteEvent.IID, thread);
    }

    internal void OnEntryPoint(OracleDebugThread thread)
    {
      OracleDebugEntryPointEvent entryPointEvent = new OracleDebugEntryPointEvent();

      // Entry point, load complete, step, break and thread events each name the thread they
      // concern.
      Send(entryPointEvent, OracleDebugEntryPointEvent.IID, thread);
    }

    internal void OnStepComplete(OracleDebugThread thread)
    {
      OracleDebugStepCompleteEvent stepCompleteEvent = new OracleDebugStepCompleteEvent();

      Send(stepCompleteEvent, OracleDebugStepCompleteEvent.IID, thread);
    }

    internal void OnThreadCreate(OracleDebugThread thread)
    {
      OracleDebugThreadCreateEvent threadCreateEvent = new OracleDebugThreadCreateEvent();

      Send(threadCreateEvent, OracleDebugThreadCreateEvent.IID, thread);
    }

    internal void OnThreadDestroy(OracleDebugThread thread)
    {
      // The thread destroy event always carries exit code 0.
      OracleDebugThreadDestroyEvent threadDestroyEvent = new OracleDebugThreadDestroyEvent(0);

      Send(threadDestroyEvent, OracleDebugThreadDestroyEvent.IID, thread);
    }

    internal void OnProcessExit(uint exitCode)
    {
      // Builds the same program-destroy event as OnProgramDestroy, so a call sends that event with
      // the given code.
      OracleDebugProgramDestroyEvent programDestroyEvent = new OracleDebugProgramDestroyEvent(exitCode);

      Send(programDestroyEvent, OracleDebugProgramDestroyEvent.IID, null);
    }

    internal void OnProgramDestroy(uint exitCode)
    {
      OracleDebugProgramDestroyEvent programDestroyEvent = new OracleDebugProgramDestroyEvent(exitCode);

      Send(programDestroyEvent, OracleDebugProgramDestroyEvent.IID, null);
    }

    internal void OnBreakpointBound(OracleDebugBoundBreakpoint boundBreakpoint)
    {
      // The bound breakpoint is asked for its pending breakpoint, and the bound event carries
      // both.
      IDebugPendingBreakpoint2 pendingBreakpoint;

      ((IDebugBoundBreakpoint2)boundBreakpoint).GetPendingBreakpoint(out pendingBreakpoint);

      OracleDebugBreakpointBoundEvent breakpointBoundEvent =
        new OracleDebugBreakpointBoundEvent((OracleDebugPendingBreakpoint)pendingBreakpoint, boundBreakpoint);

      Send(breakpointBoundEvent, OracleDebugBreakpointBoundEvent.IID, null);
    }

    internal void OnBreakpointError(OracleDebugErrorBreakpoint errorBreakpoint)
    {
      OracleDebugBreakpointErrorEvent breakpointErrorEvent = new OracleDebugBreakpointErrorEvent(errorBreakpoint);

      Send(breakpointErrorEvent, OracleDebugBreakpointErrorEvent.IID, null);
    }

    internal void OnBreakpoint(List<OracleDebugBoundBreakpoint> boundBps, OracleDebugThread thread)
    {
      // The list is copied into an array for the enumerator, so later changes to the list do not
      // reach the event.
      OracleDebugBreakpointEvent breakpointEvent =
        new OracleDebugBreakpointEvent(new OracleDebugBoundBreakpointsEnum(boundBps.ToArray()));

      Send(breakpointEvent, OracleDebugBreakpointEvent.IID, thread);
    }

    internal void OnBreakComplete(OracleDebugThread thread)
    {
      OracleDebugBreakCompleteEvent breakCompleteEvent = new OracleDebugBreakCompleteEvent();

      Send(breakCompleteEvent, OracleDebugBreakCompleteEvent.IID, thread);
    }

    internal void OnOutputDebugString(string outputString)
    {
      // A CRLF is appended so each message lands on its own line in the output.
      OracleDebugOutputStringEvent outputStringEvent = new OracleDebugOutputStringEvent(outputString + "\r\n");

      Send(outputStringEvent, OracleDebugOutputStringEvent.IID, null);
    }

    internal void OnException(OracleDebugEngine debugEngine, string strProgramName,
      string strExcepLocation, string strExceptionName, int nExcepLineNum, OracleDebugThread thread)
    {
      // The program name, location, exception name and line number go to the event unchanged,
      // along with the thread they happened on.
      OracleDebugExceptionEvent exception = new OracleDebugExceptionEvent(
        debugEngine, strProgramName, strExcepLocation, strExceptionName, nExcepLineNum);

      Send(exception, OracleDebugExceptionEvent.IID, thread);
    }
  }
}
