/*
 * Adds a length suffix to the type name of a LONG value. GetTypeName takes the base name, then
 * InitMaxLengthField reads the object's max-length field once from the target VM with an
 * ObjectReference GetValues request and caches it in m_nMaxLength; a failed read leaves the cache
 * null so the next call retries.
 */
using System;

namespace Oracle.VsDevTools
{
  internal class JDWPPlsqlLongValue : JDWPPlsqlValue
  {
    private int? m_nMaxLength;

    internal JDWPPlsqlLongValue(JDWPVirtualMachine virtualMachine, byte[] id)
      : base(virtualMachine, id, JDWPTypeEnum.LONG)
    {
    }

    internal override bool GetTypeName(out string strTypeName)
    {
      bool ok = false;

      strTypeName = String.Empty;
      // Returns true whenever the base name is found, even if the length cannot be read; the plain
      // name is kept then.
      if (base.GetTypeName(out strTypeName))
      {
        if (InitMaxLengthField())
        {
          // Only a positive length is appended: base name T with length 100 becomes T(100).
          if (m_nMaxLength > 0 && m_nMaxLength != null)
          {
            strTypeName = String.Format("{0}({1})"
                         , strTypeName
                         , m_nMaxLength);
          }
        }

        ok = true;
      }

      return ok;
    }

    internal Boolean InitMaxLengthField()
    {
      Boolean gotMaxLength = m_nMaxLength != null;
      if (!gotMaxLength)
      {
        JDWPType jdwpType;
        if (GetJDWPType(out jdwpType))
        {
          JDWPPlsqlLongType jdwpPlsqlLongType;
          jdwpPlsqlLongType = jdwpType as JDWPPlsqlLongType;
          if (jdwpPlsqlLongType != null)
          {
            JDWPField maxLengthField;
            maxLengthField = jdwpPlsqlLongType.MaxLengthField;
            if (maxLengthField != null)
            {
              JDWPCommand cmd;

              cmd = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE,
                                     ObjRefCmdSet.GETVALUES);
              JDWPMessageWriter cmdData = cmd.DataWriter;
              cmdData.WriteData(m_id);
              cmdData.WriteData(1);
              cmdData.WriteData(maxLengthField.ID);

              JDWPReply reply;
              if (m_virtualMachine.ExecuteCommand(cmd, out reply))
              {
                JDWPMessageReader replyData = reply.DataReader;
                int nValues;
                JDWPTag tag;
                int maxLength;

                // The reply is a value count, a tag and an int; any tag other than INT leaves the
                // length unset.
                if (replyData.ReadData(out nValues) &&
                    replyData.ReadData(out tag) &&
                    replyData.ReadData(out maxLength) &&

                    tag == JDWPTag.INT)
                {
                  m_nMaxLength = maxLength;
                  gotMaxLength = true;
                }
              }
            }
          }
        }
      }

      return gotMaxLength;
    }
  }
}
