/*
 * VM start event from the debuggee. RetrieveInfo lets the base read its part first, then reads one
 * object id whose length is the VM's ObjectIDSize and wraps it as the starting JDWPThread.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPVMStartEvent : JDWPEvent
    {
        #region Fields
        private JDWPThread m_thread;
        #endregion

        #region Properties
        internal JDWPThread Thread
        {
            get { return m_thread; }
        }
        #endregion

        #region Constructors
        internal JDWPVMStartEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.VM_INIT)
        {
        }
        #endregion

        #region Methods
        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            bool bRetVal = false;
            Byte[] _thread;

            // Both reads must succeed in order. If either fails, m_thread stays null and false is
            // returned to the caller.
            if (base.RetrieveInfo(ref msgReader) == true &&
                msgReader.ReadData(out _thread, m_virtualMachine.VMProperties.ObjectIDSize) == true)
            {
                m_thread = new JDWPThread(m_virtualMachine, _thread);
                bRetVal = true;
            }

            return bRetVal;
        }
        #endregion
    }
}
