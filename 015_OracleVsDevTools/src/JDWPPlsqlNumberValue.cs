/*
 * Represents a PL/SQL NUMBER value read over a JDWP debugger connection and adds precision and
 * scale to its type name. GetTypeName takes the base name, and once InitPrecisionField and
 * InitScaleField both succeed it appends "(precision, scale)" when either one is positive. Each
 * Init method reads one int field of the remote object with an ObjectReference GetValues command
 * and caches the result in a nullable field, so a successful read is never repeated.
 */
namespace Oracle.VsDevTools
{
  internal class JDWPPlsqlNumberValue : JDWPPlsqlValue
  {
    private int? m_nPrecision = null;
    private int? m_nScale = null;

    internal JDWPPlsqlNumberValue(JDWPVirtualMachine virtualMachine, byte[] id)
      : base(virtualMachine, id, JDWPTypeEnum.NUMBER) { }

    /// <summary>
    /// Success depends only on the base name: if a field read fails, the plain name is still
    /// returned with true. Precision 10 and scale 2 give "name(10, 2)", 5 and 0 give "name(5, 0)",
    /// and 0 and 0 leave the name unchanged.
    /// </summary>
    internal override bool GetTypeName(out string strTypeName)
    {
      bool bSuccess = false;
      strTypeName = string.Empty;
      if (base.GetTypeName(out strTypeName))
      {
        if (InitPrecisionField() && InitScaleField())
        {
          if ((m_nPrecision > 0 && m_nPrecision != null) ||
            (m_nScale > 0 && m_nScale != null))
          {
            strTypeName = string.Format("{0}({1}, {2})", strTypeName, m_nPrecision, m_nScale);
          }
        }
        bSuccess = true;
      }

      return bSuccess;
    }

    internal bool InitPrecisionField()
    {
      // A cached value skips the command; a failed read leaves m_nPrecision null, so a later call
      // tries again.
      bool bSuccess = m_nPrecision.HasValue;
      JDWPType type;
      if (!bSuccess && GetJDWPType(out type))
      {
        JDWPPlsqlNumberType numberType = type as JDWPPlsqlNumberType;
        if (numberType != null)
        {
          JDWPField precisionField = numberType.PrecisionField;
          if (precisionField != null)
          {
            JDWPCommand command = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE, ObjRefCmdSet.GETVALUES);
            JDWPMessageWriter dataWriter = command.DataWriter;
            // The request body is the object ID, a field count of 1 and the one field ID.
            dataWriter.WriteData(m_id);
            dataWriter.WriteData(1);
            dataWriter.WriteData(precisionField.ID);

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(command, out reply))
            {
              JDWPMessageReader dataReader = reply.DataReader;
              int nValues;
              JDWPTag tag;
              int nValue;
              // The reply is read as a value count, a tag and an int, and the int is kept only
              // when the tag is INT.
              if (dataReader.ReadData(out nValues) &&
                  dataReader.ReadData(out tag) &&
                  dataReader.ReadData(out nValue) &&
                  tag == JDWPTag.INT)
              {
                m_nPrecision = nValue;
                bSuccess = true;
              }
            }
          }
        }
      }
      return bSuccess;
    }

    internal bool InitScaleField()
    {
      // Same steps as InitPrecisionField, but using the scale field and caching the value in
      // m_nScale.
      bool bSuccess = m_nScale.HasValue;
      JDWPType type;
      if (!bSuccess && GetJDWPType(out type))
      {
        JDWPPlsqlNumberType numberType = type as JDWPPlsqlNumberType;
        if (numberType != null)
        {
          JDWPField scaleField = numberType.ScaleField;
          if (scaleField != null)
          {
            JDWPCommand command = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE, ObjRefCmdSet.GETVALUES);
            JDWPMessageWriter dataWriter = command.DataWriter;
            dataWriter.WriteData(m_id);
            dataWriter.WriteData(1);
            dataWriter.WriteData(scaleField.ID);

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(command, out reply))
            {
              JDWPMessageReader dataReader = reply.DataReader;
              int nValues;
              JDWPTag tag;
              int nValue;
              if (dataReader.ReadData(out nValues) &&
                  dataReader.ReadData(out tag) &&
                  dataReader.ReadData(out nValue) &&
                  tag == JDWPTag.INT)
              {
                m_nScale = nValue;
                bSuccess = true;
              }
            }
          }
        }
      }
      return bSuccess;
    }

  }
}
