namespace Oracle.VsDevTools
{
    /// <summary>
    /// Thread-end event request that suspends all threads when the event fires.
    /// </summary>
    internal class JDWPThreadDeathRequest : JDWPEventRequest
    {
        internal JDWPThreadDeathRequest(JDWPVirtualMachine virtualMachine)
          : base(virtualMachine, JDWPEventKind.THREAD_END, JDWPSuspendPolicy.ALL)
        {
        }  // internal JDWPThreadDeathRequest().

        /// <summary>
        /// Restricts the request to events from the one thread with this ID.
        /// </summary>
        internal void AddThreadOnlyFilter(byte[] threadID)
        {
            AddThreadOnlyFilterInternal(threadID);
        }  // internal void AddThreadOnlyFilter().
    }  // internal class JDWPThreadDeathRequest : JDWPEventRequest.
}  // namespace Oracle.VsDevTools.
