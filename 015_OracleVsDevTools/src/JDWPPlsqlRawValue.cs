/*
 * Represents a PL/SQL RAW value and appends its declared maximum length to the type name.
 * GetTypeName calls InitMaxLengthField, which gets this value's type and takes that type's
 * max-length field. It then asks the virtual machine for the field's value on this object with one
 * ObjectReference GetValues command, and caches the value in m_nMaxLength.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlRawValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Null until a fetch succeeds; once set, later calls skip the round trip.
        /// </summary>
        private int? m_nMaxLength = null;
        internal JDWPPlsqlRawValue(JDWPVirtualMachine virtualMachine, byte[] id) :
            base(virtualMachine, id, JDWPTypeEnum.RAW) { }
        internal override bool GetTypeName(out string strTypeName)
        {
            bool bRet = false;
            strTypeName = string.Empty;

            if (base.GetTypeName(out strTypeName))
            {
                if (InitMaxLengthField() == true)
                {
                    // A length of zero or less, or a failed fetch, keeps the base name; a base
                    // name X with length 16 becomes X(16).
                    if (m_nMaxLength.GetValueOrDefault() > 0)
                    {
                        strTypeName = string.Format("{0}({1})", strTypeName, m_nMaxLength);
                    }
                }
                // Success depends only on the base name; the length suffix is optional.
                bRet = true;
            }

            return bRet;
        }
        internal bool InitMaxLengthField()
        {
            // An already cached length counts as success without sending a new command.
            bool bRet = m_nMaxLength != null;
            JDWPType type;
            if (!bRet && GetJDWPType(out type))
            {
                JDWPPlsqlRawType rawType = type as JDWPPlsqlRawType;
                if (rawType != null)
                {
                    JDWPField fld = rawType.MaxLengthField;
                    if (fld != null)
                    {
                        JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE,
                            ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter msgWriter = cmd.DataWriter;
                        msgWriter.WriteData(m_id);	// ObjectID
                        msgWriter.WriteData(1);				// number of fields to retrieve
                        msgWriter.WriteData(fld.ID);	// field to retrieve

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply))
                        {
                            JDWPMessageReader dataReader = reply.DataReader;
                            int nValues;
                            JDWPTag tag;
                            int nMaxLength;

                            // read the number of values retrieved
                            if (dataReader.ReadData(out nValues) &&
                                    dataReader.ReadData(out tag) &&
                                    dataReader.ReadData(out nMaxLength))
                            {
                                // Only an INT-tagged value is stored; any other tag leaves the
                                // cache empty and the result false.
                                if (tag == JDWPTag.INT)
                                {
                                    m_nMaxLength = nMaxLength;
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
