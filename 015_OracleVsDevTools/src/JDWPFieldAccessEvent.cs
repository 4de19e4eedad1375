/*
 * Represents a JDWP field-access event, fixing its kind to FIELD_ACCESS and reading its reply data
 * only through the base field-event parsing.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPFieldAccessEvent : JDWPFieldEvent
    {
        #region Constructors
        internal JDWPFieldAccessEvent(JDWPVirtualMachine virtualMachine) :
            base(virtualMachine, JDWPEventKind.FIELD_ACCESS)
        { }
        #endregion Constructors

        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            return base.RetrieveInfo(ref msgReader);
        }
    }
}
