/*
 * Models PL/SQL values, and one type, that a debugger reaches over a JDWP connection: year-month
 * intervals, FLOAT, BINARY_FLOAT and BINARY_DOUBLE. The interval and FLOAT value classes add a
 * precision, held by the debuggee, to the base type name. To get it they find the value's JDWP
 * type and take its precision field, then send one ObjectReference GetValues command for that
 * field and cache the INT result in a nullable field. Once a value is cached, later calls skip the
 * round trip; a failed read leaves the field null, so the next call asks again. The BINARY_DOUBLE
 * type is built only through Create, which constructs it and returns the result of Initialize.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlIntervalYMValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Null until a read succeeds; any stored value, 0 included, stops further queries to the
        /// agent.
        /// </summary>
        private int? m_nYearsPrecision = null;

        internal JDWPPlsqlIntervalYMValue(JDWPVirtualMachine virtualMachine, byte[] id) : base(virtualMachine, id, JDWPTypeEnum.INTERVALYM)
        {
        }

        /// <summary>
        /// Appends the precision only when it was read and is above zero, so a base name N with
        /// precision 2 becomes N(2). A null precision (the lifted comparison is false) or a zero
        /// precision leaves the base name unchanged. The method returns false only when the base
        /// lookup fails.
        /// </summary>
        internal override bool GetTypeName(out string strTypeName)
        {
            bool bRet = false;
            strTypeName = string.Empty;

            if (base.GetTypeName(out strTypeName))
            {
                if (InitYearsPrecsionField())
                {
                    if (m_nYearsPrecision > 0)
                    {
                        strTypeName = string.Format("{0}({1})", strTypeName, m_nYearsPrecision);
                    }
                }

                // A failed precision read does not fail the call; only the base name lookup
                // decides the result.
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Returns true at once when a value is cached. Otherwise it returns true only if the
        /// value's type is the interval type, that type has a precision field, the command succeeds
        /// and the reply carries an INT-tagged value.
        /// </summary>
        internal bool InitYearsPrecsionField()
        {
            bool bRet = m_nYearsPrecision.HasValue;

            JDWPType type;
            if (!bRet && GetJDWPType(out type))
            {
                JDWPPlsqlIntervalYMType ymType = type as JDWPPlsqlIntervalYMType;
                if (ymType != null)
                {
                    JDWPField field = ymType.YearsPrecisionField;
                    if (field != null)
                    {
                        // Get the value from the jdwp agent
                        JDWPCommand command = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE, (int)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter dataWriter = command.DataWriter;

                        // objectID
                        dataWriter.WriteData(m_id);

                        // number of fields
                        dataWriter.WriteData(1);

                        // fieldID
                        dataWriter.WriteData(field.ID);

                        JDWPReply reply;
                        // A failed command leaves bRet false and the cache null, so a later call
                        // tries again.
                        bool bSts = m_virtualMachine.ExecuteCommand(command, out reply);
                        if (bSts)
                        {
                            // Get the int value
                            JDWPMessageReader messageReader = reply.DataReader;

                            int retTag;
                            JDWPTag tag = default(JDWPTag);
                            int tmpValue = 0;
                            // In a GetValues reply the leading int is the number of values that
                            // follow; here it goes into retTag and is not used further. Each later
                            // read runs only if the earlier ones succeeded.
                            bSts = messageReader.ReadData(out retTag);
                            bSts = bSts && messageReader.ReadData(out tag);
                            bSts = bSts && messageReader.ReadData(out tmpValue);
                            // A tag other than INT counts as failure even when every read
                            // succeeded, and nothing is cached.
                            bRet = (bSts && (tag == JDWPTag.INT));
                            if ( bRet )
                            {
                                m_nYearsPrecision = tmpValue;
                            }
                        }
                    }
                }
            }

            return bRet;
        }
    }

    internal class JDWPPlsqlFloatValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Same caching rule as the interval precision: null means not yet read successfully.
        /// </summary>
        private int? m_nBinaryPrecision = null;

        internal JDWPPlsqlFloatValue(JDWPVirtualMachine virtualMachine, byte[] id) : base(virtualMachine, id, JDWPTypeEnum.FLOAT)
        {
        }

        /// <summary>
        /// Follows the interval class: a base name N with binary precision 63 becomes N(63), while
        /// a null or zero precision keeps N unchanged.
        /// </summary>
        internal override bool GetTypeName(out string strTypeName)
        {
            bool bRet = false;
            strTypeName = string.Empty;

            if (base.GetTypeName(out strTypeName))
            {
                if (InitBinaryPrecisionField())
                {
                    if (m_nBinaryPrecision > 0)
                    {
                        strTypeName = string.Format("{0}({1})", strTypeName, m_nBinaryPrecision);
                    }
                }

                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Mirrors InitYearsPrecsionField but looks for the FLOAT type's binary precision field. A
        /// value whose type is some other type returns false and leaves the cache null.
        /// </summary>
        private bool InitBinaryPrecisionField()
        {
            bool bRet = m_nBinaryPrecision.HasValue;

            JDWPType type;
            if (!bRet && GetJDWPType(out type))
            {
                JDWPPlsqlFloatType numType = type as JDWPPlsqlFloatType;
                if (numType != null)
                {
                    JDWPField field = numType.BinaryPrecisionField;
                    if (field != null)
                    {
                        // Get the value from the jdwp agent
                        JDWPCommand command = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE, (int)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter dataWriter = command.DataWriter;

                        // objectID
                        dataWriter.WriteData(m_id);

                        // number of fields
                        dataWriter.WriteData(1);

                        // fieldID
                        dataWriter.WriteData(field.ID);

                        JDWPReply reply;
                        bool bSts = m_virtualMachine.ExecuteCommand(command, out reply);
                        if (bSts)
                        {
                            // Get the int value
                            JDWPMessageReader messageReader = reply.DataReader;

                            int retTag;
                            JDWPTag tag = default(JDWPTag);
                            int tmpValue = 0;
                            bSts = messageReader.ReadData(out retTag);
                            bSts = bSts && messageReader.ReadData(out tag);
                            bSts = bSts && messageReader.ReadData(out tmpValue);
                            bRet = (bSts && (tag == JDWPTag.INT));
                            if (bRet)
                            {
                                m_nBinaryPrecision = tmpValue;
                            }
                        }
                    }
                }
            }

            return bRet;
        }
    }

    internal class JDWPPlsqlBinaryFloatValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Adds nothing to the base class, so its type name comes straight from the base lookup.
        /// </summary>
        internal JDWPPlsqlBinaryFloatValue(JDWPVirtualMachine virtualMachine, byte[] id) : base(virtualMachine, id, JDWPTypeEnum.BINARY_FLOAT)
        {
        }
    }


    internal class JDWPPlsqlBinaryDoubleType : JDWPPlsqlType
    {
        /// <summary>
        /// Private, so instances come only from Create; the type signature string is fixed for
        /// BINARY_DOUBLE.
        /// </summary>
        private JDWPPlsqlBinaryDoubleType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/BINARY_DOUBLE;", status, JDWPTypeEnum.BINARY_DOUBLE)
        {
        }
        /// <summary>
        /// The out parameter is assigned before Initialize runs, so it is set even when false is
        /// returned; check the result before using it.
        /// </summary>
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlBinaryDoubleType type)
        {
            type = new JDWPPlsqlBinaryDoubleType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }
    }
}
