/*
 * Parses a class-prepare event from a debugger message. After the base event data, it reads the
 * thread ID, type tag, reference type ID, signature and class status, in that order, and resolves
 * them through the owning virtual machine.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPClassPrepareEvent : JDWPEvent
    {
        private JDWPThread m_thread;
        private JDWPRefType m_refType;

        internal JDWPThread Thread
        {
            get { return m_thread; }
        }

        internal JDWPRefType RefType
        {
            get { return m_refType; }
        }

        #region constructors

        internal JDWPClassPrepareEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.CLASS_PREPARE)
        {
        }

        #endregion

        #region internal methods

        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            bool bRetVal = false;

            byte[] threadID;
            JDWPTypeTag typeTag;
            byte[] refTypeID;
            string strSignature;
            JDWPClassStatus status;

            // The reads short-circuit, so one failed read skips the rest and returns false. ID
            // sizes come from the VM's properties, which must already be known.
            if (base.RetrieveInfo(ref msgReader)
                && msgReader.ReadData(out threadID, m_virtualMachine.VMProperties.ObjectIDSize)
                && msgReader.ReadData(out typeTag)
                && msgReader.ReadData(out refTypeID, m_virtualMachine.VMProperties.RefTypIDSize)
                && msgReader.ReadData(out strSignature)
                && msgReader.ReadData(out status)
                )
            {
                m_thread = new JDWPThread(m_virtualMachine, threadID);
                // Only this lookup decides the result; the thread object is built even if the
                // lookup fails.
                bRetVal = m_virtualMachine.GetRefTypeFromID(typeTag, refTypeID, strSignature, status, out m_refType);

            }

            return bRetVal;
        }

        #endregion

    }
}
