/*
 * Builds a JDWP single-step event request that suspends all threads when it fires. Its methods
 * pass straight to the base filters: they include or exclude classes by name pattern, or restrict
 * the request to one reference type or one thread.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPStepRequest : JDWPEventRequest
    {
        internal JDWPStepRequest(JDWPVirtualMachine virtualMachine) :
            base(virtualMachine, JDWPEventKind.SINGLE_STEP, JDWPSuspendPolicy.ALL)
        { }

        internal void AddClassFilter(string strPattern)
        {
            AddClassFilterInternal(strPattern);
        }
        internal void AddClassOnlyFilter(byte[] refTpeID)
        {
            AddClassOnlyFilterInternal(refTpeID);
        }
        internal void AddThreadOnlyFilter(byte[] threadID)
        {
            AddThreadOnlyFilterInternal(threadID);
        }
        internal void AddClassExclusionFilter(string strPattern)
        {
            AddClassExclusionFilterInternal(strPattern);
        }
    }
}
