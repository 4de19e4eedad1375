/*
 * Represents a PL/SQL TIMESTAMPLTZ value and appends its seconds precision to the reported type
 * name. GetTypeName calls InitSecondsPrecsionField, which resolves this value's type and reads the
 * type's seconds-precision field ID. It then fetches that field's value on this object through a
 * single ObjectReference GetValues command, and a successful read is cached in m_nSecondsPrecision
 * for later calls.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlTimeStampLTZValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Null means the precision is not fetched yet or the last fetch failed, so a failed fetch
        /// is retried on the next call.
        /// </summary>
        private int? m_nSecondsPrecision = null;
        internal JDWPPlsqlTimeStampLTZValue(JDWPVirtualMachine virtualMachine, byte[] id) :
            base(virtualMachine, id, JDWPTypeEnum.TIMESTAMPLTZ) { }
        internal override bool GetTypeName(out string strTypeName)
        {
            bool bRet = false;
            strTypeName = string.Empty;

            if (base.GetTypeName(out strTypeName))
            {
                if (InitSecondsPrecsionField() == true)
                {
                    if (m_nSecondsPrecision.GetValueOrDefault() > 0)
                    {
                        // With precision 6 and a base name X, the result is X(6); zero, a negative
                        // value or a failed fetch leaves the base name alone.
                        strTypeName = string.Format("{0}({1})", strTypeName, m_nSecondsPrecision);
                    }
                }
                // The base name alone decides success; a missing precision only drops the suffix.
                bRet = true;
            }

            return bRet;
        }
        internal bool InitSecondsPrecsionField()
        {
            bool bRet = m_nSecondsPrecision != null;
            JDWPType type;
            if (!bRet && GetJDWPType(out type))
            {
                JDWPPlsqlTimeStampLTZType tsltzType = type as JDWPPlsqlTimeStampLTZType;
                if (tsltzType != null)
                {
                    JDWPField fld = tsltzType.SecondsPrecisionField;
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
                            int nSecondsPrecsion;

                            // read the number of values retrieved
                            if (dataReader.ReadData(out nValues) &&
                                    dataReader.ReadData(out tag) &&
                                    dataReader.ReadData(out nSecondsPrecsion))
                            {
                                // The reply holds a value count, then a tag and the int; only an
                                // INT tag is accepted and cached.
                                if (tag == JDWPTag.INT)
                                {
                                    m_nSecondsPrecision = nSecondsPrecsion;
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
