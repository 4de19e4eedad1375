/*
 * Handles a class-unload event from the debuggee. Once the base event fields and the unloaded
 * class's signature are read, the virtual machine is told to remove the type with that signature.
 */
namespace Oracle.VsDevTools
{
    #region Imports
    #endregion Imports

    internal class JDWPClassUnloadEvent : JDWPEvent
    {
        #region Member Variables

        private string m_signature;

        #endregion Member Variables

        #region Constructors

        internal JDWPClassUnloadEvent(JDWPVirtualMachine virtualMachine) : base(virtualMachine, JDWPEventKind.CLASS_UNLOAD)
        {
        }

        #endregion Constructors

        #region Methods

        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            bool bIsSuccessful = false;

            // Short-circuits, so the signature is read only if the base part parsed, and the type
            // is removed only if both reads succeed.
            if (base.RetrieveInfo(ref msgReader) && msgReader.ReadData(out m_signature))
            {
                m_virtualMachine.RemoveType(m_signature);
                bIsSuccessful = true;
            }

            return bIsSuccessful;
        }

        #endregion Methods
    }
}
