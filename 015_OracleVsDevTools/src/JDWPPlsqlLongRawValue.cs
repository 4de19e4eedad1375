/*
 * A PL/SQL LONG RAW value whose type name carries its maximum length. GetTypeName takes the base
 * name and, when InitMaxLengthField succeeds with a positive length, appends that length in
 * parentheses. InitMaxLengthField fetches the length once from the VM with an ObjectReference
 * GetValues command and caches it.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlLongRawValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Stays null until a fetch succeeds; after that, InitMaxLengthField returns true without
        /// another round trip.
        /// </summary>
        private int? m_nMaxLength;

        internal JDWPPlsqlLongRawValue(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.LONGRAW)
        {
        }

        internal override bool GetTypeName(out string strTypeName)
        {
            bool bRet = false;

            strTypeName = string.Empty;
            if (base.GetTypeName(out strTypeName))
            {
                if (this.InitMaxLengthField())
                {
                    // For a base name N and a cached length of 100 the result is "N(100)". A
                    // length of zero or less leaves the name unchanged, and a failed lookup still
                    // returns true with the plain name.
                    if (m_nMaxLength > 0)
                    {
                        strTypeName = string.Format("{0}({1})", strTypeName, m_nMaxLength);
                    }
                }
                bRet = true;
            }
            return bRet;
        }

        internal bool InitMaxLengthField()
        {
            bool bRet = m_nMaxLength.HasValue;

            if (!bRet)
            {
                JDWPType type;
                if (this.GetJDWPType(out type))
                {
                    JDWPPlsqlLongRawType longRawtype = type as JDWPPlsqlLongRawType;
                    if (longRawtype != null)
                    {
                        JDWPField field;
                        if ((field = longRawtype.MaxLengthField) != null)
                        {
                            JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
                            JDWPMessageWriter writer = cmd.DataWriter;
                            writer.WriteData(m_id);
                            // Asks for exactly one value, the one for the field ID written next.
                            writer.WriteData(1);
                            writer.WriteData(field.ID);
                            JDWPReply reply;
                            if (m_virtualMachine.ExecuteCommand(cmd, out reply))
                            {
                                JDWPMessageReader reader = reply.DataReader;
                                int nBound;
                                JDWPTag tag;
                                int nMaxLengthValue;
                                // The reply is read as an int, a tag and an int value, and the
                                // value is kept only when the tag is INT.
                                if (reader.ReadData(out nBound) && reader.ReadData(out tag) && reader.ReadData(out nMaxLengthValue) && tag == JDWPTag.INT)
                                {
                                    m_nMaxLength = nMaxLengthValue;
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
