/*
 * Represents a thread start event from the target VM and records the started thread after the
 * common event data has been read.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a Thread Start event sent by the target VM
	/// </summary>
	internal class JDWPThreadStartEvent : JDWPEvent
	{
		private JDWPThread m_thread;

		internal JDWPThread Thread
		{
			get
			{
				return m_thread;
			}
		}

		internal JDWPThreadStartEvent(JDWPVirtualMachine virtualMachine) : base(virtualMachine, JDWPEventKind.THREAD_START)
		{
		}

		internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
		{
			bool bReturn = false;

			if(base.RetrieveInfo(ref msgReader))
			{
				byte[] threadID;

				// The thread ID is read right after the base fields, with a width taken from the
				// VM's ObjectIDSize.
				if(msgReader.ReadData(out threadID, m_virtualMachine.VMProperties.ObjectIDSize))
				{
					m_thread = new JDWPThread(m_virtualMachine, threadID);
					
					bReturn = true;
				}
			}

			return bReturn;
		}
	}
}
