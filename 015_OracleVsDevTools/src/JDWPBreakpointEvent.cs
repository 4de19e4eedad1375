namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class represents a JDWP location of execution event.
    /// </summary>
    internal class JDWPBreakpointEvent : JDWPLocatableEvent
    {
        /// <summary>
        /// Set when a step event arrives together with this breakpoint, so the two can be handled
        /// as one stop.
        /// </summary>
        bool m_bWithStepEvent;

        internal bool IsWithStepEvent
        {
            get
            {
                return m_bWithStepEvent;
            }
            set
            {
                m_bWithStepEvent = value;
            }
        }

        internal JDWPBreakpointEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.BREAKPOINT)
        {
            // A breakpoint starts as a plain breakpoint and is marked as combined with a step only
            // when the caller sets it.
            m_bWithStepEvent = false;
        }
    }

} // end of namespace Oracle.VsDevTools
