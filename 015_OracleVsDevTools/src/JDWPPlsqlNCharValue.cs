/*
 * Represents a PL/SQL NCHAR value whose type name gains its declared length, for example
 * NCHAR(10). The length is read from the VM through the type's length field and cached for later
 * calls.
 */
using System;

namespace Oracle.VsDevTools
{
  internal class JDWPPlsqlNCharValue : JDWPPlsqlValue
  {
    /// <summary>
    /// Null until InitLengthField reads the length; it stays null after a failed read, so the next
    /// call asks the VM again.
    /// </summary>
    private Nullable<int> m_nLength;

    internal JDWPPlsqlNCharValue(JDWPVirtualMachine virtualMachine, byte[] id)
      : base(virtualMachine, id, JDWPTypeEnum.NCHAR)
    {
    }

    internal override bool GetTypeName(out string strTypeName)
    {
      bool bRet = false;

      strTypeName = string.Empty;

      if (base.GetTypeName(out strTypeName))
      {
        if (InitLengthField())
        {
          // A zero or negative length leaves the plain type name. The base name is still reported
          // as success even when the length read failed.
          if (m_nLength > 0 && m_nLength.HasValue)
          {
            strTypeName = string.Format("{0}({1})", strTypeName, m_nLength);
          }
        }

        bRet = true;
      }

      return bRet;
    }

    internal bool InitLengthField()
    {
      bool bRet = m_nLength.HasValue;

      if (!m_nLength.HasValue)
      {
        JDWPType jdwpType;

        if (GetJDWPType(out jdwpType))
        {
          JDWPPlsqlNCharType ncharType = jdwpType as JDWPPlsqlNCharType;

          if (ncharType != null)
          {
            JDWPField jdwpField = ncharType.LengthField;

            if (jdwpField != null)
            {
              // Asks for one field value of this object: the object ID, a count of 1, then the
              // field ID.
              JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
              JDWPMessageWriter msgWriter = cmd.DataWriter;

              msgWriter.WriteData(m_id);
              msgWriter.WriteData(1);
              msgWriter.WriteData(jdwpField.ID);

              JDWPReply reply;

              if (m_virtualMachine.ExecuteCommand(cmd, out reply))
              {
                JDWPMessageReader msgReader = reply.DataReader;
                int nNumValues;
                JDWPTag tag;
                int nLength;

                // The reply must hold a value tagged INT; any other tag leaves the length unset.
                if (msgReader.ReadData(out nNumValues) && msgReader.ReadData(out tag) &&
                  msgReader.ReadData(out nLength) && tag == JDWPTag.INT)
                {
                  m_nLength = nLength;

                  bRet = true;
                }
              }
            }
          }
        }
      }

      return bRet;
    }
  }
}
