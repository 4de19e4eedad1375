/*
 * Thread-end event from the debuggee. RetrieveInfo lets the base read its part first, then reads
 * one object id whose length is the VM's reported ObjectIDSize and wraps it as the ending
 * JDWPThread.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPThreadDeathEvent : JDWPEvent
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
        internal JDWPThreadDeathEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.THREAD_END)
        {
        }
        #endregion

        #region Methods
        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            bool bRetVal = false;
            Byte[] _thread;

            // Both reads must succeed, in this order. Otherwise m_thread stays null, Thread
            // returns null, and the method returns false.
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
