/*
 * A locatable event whose kind is fixed to SINGLE_STEP.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPStepEvent : JDWPLocatableEvent
    {
        internal JDWPStepEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.SINGLE_STEP)
        {
        }
    }
}
