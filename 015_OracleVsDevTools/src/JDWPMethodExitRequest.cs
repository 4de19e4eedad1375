/*
 * A method-exit request that always suspends every thread, with four filter methods that only
 * forward to the base class's internal filter helpers.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPMethodExitRequest : JDWPEventRequest
    {
        internal JDWPMethodExitRequest(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.METHOD_EXIT, JDWPSuspendPolicy.ALL)
        {
        }

        /// <summary>
        /// The pattern is passed unchanged; matching is left to the base helper.
        /// </summary>
        internal void AddClassFilter(string strPattern)
        {
            this.AddClassFilterInternal(strPattern);
        }

        internal void AddClassOnlyFilter(byte[] refTpeID)
        {
            this.AddClassOnlyFilterInternal(refTpeID);
        }

        internal void AddThreadOnlyFilter(byte[] threadID)
        {
            this.AddThreadOnlyFilterInternal(threadID);
        }

        internal void AddClassExclusionFilter(string strPattern)
        {
            this.AddClassExclusionFilterInternal(strPattern);
        }
    }
}
