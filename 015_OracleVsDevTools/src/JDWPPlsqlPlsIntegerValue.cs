/*
 * Holds a PL/SQL PLS_INTEGER value in a JDWP debug session and fetches its type's minimum and
 * maximum bounds from the target on demand. Both initializers follow the same path. Each resolves
 * the value's type, takes the bound field that type exposes, sends one ObjectReference GetValues
 * command for that field and reads back a single tagged int. Results are cached in nullable
 * fields, so after a successful call a bound is never requested again.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlPlsIntegerValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Null until the matching Init method succeeds; HasValue serves as the already-fetched
        /// flag.
        /// </summary>
        private int? m_nMinValue;
        private int? m_nMaxValue;

        internal JDWPPlsqlPlsIntegerValue(
            JDWPVirtualMachine virtualMachine,
            byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.PLSINTEGER)
        {
        }

        /// <summary>
        /// Returns true at once when the minimum is already cached. Otherwise it returns true only
        /// if every step of the round trip succeeds. On any failure nothing is cached, so a later
        /// call tries again.
        /// </summary>
        internal bool InitMinValueField()
        {
            bool bSuccess = this.m_nMinValue.HasValue;
            JDWPType jdwpType = null;

            if (false == bSuccess)
            {
                if (this.GetJDWPType(out jdwpType))
                {
                    JDWPPlsqlPlsIntegerType plsqlType =
                        jdwpType as JDWPPlsqlPlsIntegerType;

                    // A type of any other class yields false without contacting the target.
                    if (null != plsqlType)
                    {
                        JDWPField minValueField = plsqlType.MinValueField;

                        if (null != minValueField)
                        {
                            JDWPCommand cmd = new JDWPCommand(
                                (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                                (byte)ObjRefCmdSet.GETVALUES);

                            JDWPMessageWriter writer = cmd.DataWriter;

                            // GetValues request layout: the object id, then the field count, then
                            // one id per field.
                            writer.WriteData(this.m_id); //objectID

                            // One field is requested, so a single value is read back from the
                            // reply.
                            int fieldCount = 1;

                            writer.WriteData(fieldCount);
                            writer.WriteData(minValueField.ID); //fieldID

                            JDWPReply reply = null;
                            // ExecuteCommand sends the request and returns the reply; a false
                            // result skips all reading and returns false.
                            bool bCmdOk =
                                this.m_virtualMachine.ExecuteCommand(cmd, out reply);

                            if (bCmdOk)
                            {
                                JDWPMessageReader reader = reply.DataReader;
                                int nCount = 0;

                                // Reply layout: a value count, then a tag and the value. The count
                                // is read only to move past it.
                                if (reader.ReadData(out nCount))
                                {
                                    JDWPTag tag;

                                    // Only an INT tag is accepted; any other tag leaves the
                                    // minimum uncached and returns false.
                                    if ((reader.ReadData(out tag)) &&
                                        (JDWPTag.INT == tag))
                                    {
                                        int nValue;

                                        if (reader.ReadData(out nValue))
                                        {
                                            this.m_nMinValue = new int?(nValue);
                                            bSuccess = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Mirrors InitMinValueField step for step, but uses the type's MaxValueField and caches
        /// the result into m_nMaxValue.
        /// </summary>
        internal bool InitMaxValueField()
        {
            bool bSuccess = this.m_nMaxValue.HasValue;
            JDWPType jdwpType = null;

            if (false == bSuccess)
            {
                if (this.GetJDWPType(out jdwpType))
                {
                    JDWPPlsqlPlsIntegerType plsqlType =
                        jdwpType as JDWPPlsqlPlsIntegerType;

                    if (null != plsqlType)
                    {
                        JDWPField maxValueField = plsqlType.MaxValueField;

                        if (null != maxValueField)
                        {
                            JDWPCommand cmd = new JDWPCommand(
                                (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                                (byte)ObjRefCmdSet.GETVALUES);

                            JDWPMessageWriter writer = cmd.DataWriter;

                            writer.WriteData(this.m_id); //objectID

                            int fieldCount = 1;

                            writer.WriteData(fieldCount);
                            writer.WriteData(maxValueField.ID); //fieldID

                            JDWPReply reply = null;
                            bool bCmdOk =
                                this.m_virtualMachine.ExecuteCommand(cmd, out reply);

                            if (bCmdOk)
                            {
                                JDWPMessageReader reader = reply.DataReader;
                                int nCount = 0;

                                if (reader.ReadData(out nCount))
                                {
                                    JDWPTag tag;

                                    if ((reader.ReadData(out tag)) &&
                                        (JDWPTag.INT == tag))
                                    {
                                        int nValue;

                                        if (reader.ReadData(out nValue))
                                        {
                                            this.m_nMaxValue = new int?(nValue);
                                            bSuccess = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return bSuccess;
        }
    }
}
