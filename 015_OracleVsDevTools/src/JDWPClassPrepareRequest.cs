/*
 * Builds a class prepare event request whose events suspend all threads, with optional filters
 * narrowing which classes trigger it.
 */
namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class represents a JDWP class prepare request.
    /// </summary>
    internal class JDWPClassPrepareRequest : JDWPEventRequest
    {
        internal JDWPClassPrepareRequest(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.CLASS_PREPARE, JDWPSuspendPolicy.ALL)
        {
        }

        /// <summary>
        /// Each filter method forwards its argument unchanged to the matching internal helper of
        /// the base request.
        /// </summary>
        internal void AddClassFilter(string strPattern)
        {
            AddClassFilterInternal(strPattern);
        }

        internal void AddClassOnlyFilter(byte[] refTpeID)
        {
            AddClassOnlyFilterInternal(refTpeID);
        }

        internal void AddClassExclusionFilter(string strPattern)
        {
            AddClassExclusionFilterInternal(strPattern);
        }
    }

} // end of namespace Oracle.VsDevTools
