/*
 * Thread-start event request that suspends every thread when it fires, and can be narrowed to one
 * thread with a thread-only filter.
 */
namespace Oracle.VsDevTools
{
  internal class JDWPThreadStartRequest : JDWPEventRequest
  {
    internal JDWPThreadStartRequest(JDWPVirtualMachine virtualMachine)
      : base(virtualMachine, JDWPEventKind.THREAD_START, JDWPSuspendPolicy.ALL) { }

    internal void AddThreadOnlyFilter(byte[] threadID)
    {
      AddThreadOnlyFilterInternal(threadID);
    }
  }
}
