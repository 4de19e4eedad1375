/*
 * Reads an exception event from a JDWP event packet and gives back the thrown object and the catch
 * location. RetrieveInfo must succeed before GetException, because the tag and object ID that
 * GetException uses are filled only there.
 */
namespace Oracle.VsDevTools
{
  internal class JDWPExceptionEvent : JDWPLocatableEvent
  {
    private JDWPLocation m_catchLocation;
    private JDWPTag m_thrownExceptionObjTag;
    private byte[] m_thrownExceptionObjID;

    internal JDWPLocation CatchLocation
    {
      get
      {
        return m_catchLocation;
      }
    }

    internal JDWPExceptionEvent(JDWPVirtualMachine virtualMachine)
      : base(virtualMachine, JDWPEventKind.EXCEPTION)
    {
    }

    internal bool GetException(out JDWPRefValue thrownObj)
    {
      bool bRet = false;

      thrownObj = null;

      JDWPValue jdwpValue;

      // The stored tag and ID are turned into a new value object on each call; if they cannot form
      // a reference value, the call fails and thrownObj stays null.
      if (JDWPValue.CreateObjectValue(m_virtualMachine, m_thrownExceptionObjTag, m_thrownExceptionObjID, 
        JDWPTypeEnum.REFERENCE, out jdwpValue))
      {
        thrownObj = (JDWPRefValue)jdwpValue;

        bRet = true;
      }

      return bRet;
    }

    internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
    {
      bool bRet = false;

      if (base.RetrieveInfo(ref msgReader))
      {
        if (msgReader.ReadData(out m_thrownExceptionObjTag) &&
          msgReader.ReadData(out m_thrownExceptionObjID, m_virtualMachine.VMProperties.ObjectIDSize) &&
          msgReader.ReadData(out m_catchLocation, m_virtualMachine))
        {
          bRet = true;
        }
      }

      return bRet;
    }
  }
}
