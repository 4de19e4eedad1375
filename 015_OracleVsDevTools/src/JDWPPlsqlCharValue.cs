/*
 * Caches the declared length of a PL/SQL character value and adds it to the value's type name.
 * GetTypeName first takes the base name, then calls InitLengthField. InitLengthField asks the
 * virtual machine, once, for the integer held in the type's length field. Only a successful read
 * is stored, so a failed read is tried again on the next call.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlCharValue : JDWPPlsqlValue
    {
        private int? m_nLength = null;

        internal JDWPPlsqlCharValue(JDWPVirtualMachine virtualMachine, byte[] id) : base(virtualMachine, id, JDWPTypeEnum.CHAR)
        {
        }

        /// <summary>
        /// ok depends only on the base lookup. A missing or zero length leaves the bare base name,
        /// and the method still returns true.
        /// </summary>
        internal override bool GetTypeName(out string strTypeName)
        {
            bool ok = false;
            strTypeName = string.Empty;
            if (base.GetTypeName(out strTypeName))
            {
                if (InitLengthField())
                {
                    // A null m_nLength compares as false here. For example, base name "T" with
                    // length 10 gives "T(10)".
                    if (m_nLength > 0)
                        strTypeName = String.Format("{0}({1})", strTypeName, m_nLength);
                }
                ok = true;
            }
            return ok;
        }

        private bool InitLengthField()
        {
            // A cached length returns true at once with no round trip.
            bool fRet = m_nLength != null;

            JDWPType type;
            if (!fRet && GetJDWPType(out type))
            {
                JDWPPlsqlCharType charType = type as JDWPPlsqlCharType;
                // Other type classes, or a char type with no length field, return false and leave
                // m_nLength null.
                if (charType != null && charType.LengthField != null)
                {
                    // The payload is this object's id, a count of 1 and the field id, so the reply
                    // carries a single value.
                    JDWPCommand cmd = new JDWPCommand(9, 2);
                    JDWPMessageWriter cmdData = cmd.DataWriter;
                    cmdData.WriteData(m_id);
                    cmdData.WriteData(1);
                    cmdData.WriteData((type as JDWPPlsqlCharType).LengthField.ID);

                    JDWPReply objReply;
                    if (m_virtualMachine.ExecuteCommand(cmd, out objReply))
                    {
                        JDWPMessageReader replyData = objReply.DataReader;
                        int valuesReturned;
                        JDWPTag tag;
                        int value;
                        // The reply is read as count, tag, value. Only an INT tag stores the
                        // length; any other tag or short read leaves it unset.
                        if (replyData.ReadData(out valuesReturned) && replyData.ReadData(out tag) && replyData.ReadData(out value) && tag == JDWPTag.INT)
                        {
                            m_nLength = value;
                            fRet = true;
                        }
                    }
                }
            }
            return fRet;
        }
    }
}
