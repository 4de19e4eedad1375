/*
 * Describes a PL/SQL INTERVALDS value in the debuggee and extends the inherited type name with its
 * days and seconds precision. GetTypeName takes the base name, then calls InitDaysPrecsionField
 * and InitSecondsPrecsionField in turn. Each of these reads one integer field of the value through
 * an ObjectReference GetValues command and caches it in a nullable field, so later calls skip the
 * round trip. The precisions are appended only after both reads succeed and the seconds precision
 * is positive.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlIntervalDSValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Both stay null until read from the debuggee; a failed read leaves them null, so the next
        /// call tries again.
        /// </summary>
        private int? m_nDaysPrecision;
        private int? m_nSecondsPrecsion;

        // Constructor.
        internal JDWPPlsqlIntervalDSValue(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.INTERVALDS)
        {
        }

        // Return the type name.
        internal override bool GetTypeName(out String strTypeName)
        {
            bool bSuccess = false;
            strTypeName = String.Empty;

            if (base.GetTypeName(out strTypeName))
            {
                if (InitDaysPrecsionField())
                {
                    if (InitSecondsPrecsionField())
                    {
                        // For example, a base name N with days precision 2 and seconds precision 6
                        // becomes N(2, 6); a seconds precision of 0 leaves N unchanged.
                        if ((m_nSecondsPrecsion > 0) && (m_nSecondsPrecsion.HasValue))
                        {
                            strTypeName = String.Format("{0}({1}, {2})", strTypeName, m_nDaysPrecision, m_nSecondsPrecsion);
                        }
                    }
                }
                // Success depends only on the base name, so a failed precision read still returns
                // true with the bare name.
                bSuccess = true;
            }
            return bSuccess;
        }

        /// <summary>
        /// Returns true when the days precision is cached, either from an earlier call or from this
        /// one. Returns false when the type is not a JDWPPlsqlIntervalDSType, has no days precision
        /// field, the command fails, a read fails or the reply tag is not INT.
        /// </summary>
        private bool InitDaysPrecsionField()
        {
            bool bInitialized = m_nDaysPrecision.HasValue;
            JDWPType type;
            // The short-circuit skips the type lookup and the command once a value is cached.
            if (!bInitialized && GetJDWPType(out type))
            {
                JDWPPlsqlIntervalDSType plsqlIntervalDSType = type as JDWPPlsqlIntervalDSType;
                if (plsqlIntervalDSType != null)
                {
                    JDWPField plsTypeDaysPrecision = plsqlIntervalDSType.DaysPrecisionField;
                    if (plsTypeDaysPrecision != null)
                    {
                        // Create a command.
                        JDWPCommand cmd = new JDWPCommand(
                                (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                                (byte)ObjRefCmdSet.GETVALUES);

                        JDWPMessageWriter writer = cmd.DataWriter;
                        // The request body is the value's object ID, a field count of 1, and the
                        // ID of the field to fetch.
                        writer.WriteData(m_id);     // Value ID.
                        writer.WriteData(1);        // Fields.
                        writer.WriteData(plsTypeDaysPrecision.ID);    // Value Type - Value Field.

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply))
                        {
                            JDWPMessageReader reader = reply.DataReader;
                            int valuesNum;
                            JDWPTag tag;
                            int intVal;
                            // The reply is read as value count, tag, then a 32-bit int; the value
                            // is kept only when the tag is INT.
                            if (reader.ReadData(out valuesNum) &&
                                reader.ReadData(out tag) &&
                                reader.ReadData(out intVal) &&
                                (tag == JDWPTag.INT))
                            {
                                m_nDaysPrecision = intVal;
                                bInitialized = true;
                            }
                        }
                    }
                }
            }

            return bInitialized;
        }

        /// <summary>
        /// Mirrors InitDaysPrecsionField but fetches SecondsPrecisionField into m_nSecondsPrecsion.
        /// </summary>
        private bool InitSecondsPrecsionField()
        {
            bool bInitialized = m_nSecondsPrecsion.HasValue;
            JDWPType type;
            if (!bInitialized && GetJDWPType(out type))
            {
                JDWPPlsqlIntervalDSType plsqlIntervalDSType = type as JDWPPlsqlIntervalDSType;
                if (plsqlIntervalDSType != null)
                {
                    JDWPField plsTypeSecondsPrecision = plsqlIntervalDSType.SecondsPrecisionField;
                    if (plsTypeSecondsPrecision != null)
                    {
                        // Create a command.
                        JDWPCommand cmd = new JDWPCommand(
                                (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                                (byte)ObjRefCmdSet.GETVALUES);

                        JDWPMessageWriter writer = cmd.DataWriter;
                        writer.WriteData(m_id);     // Value ID.
                        writer.WriteData(1);        // Fields.
                        writer.WriteData(plsTypeSecondsPrecision.ID);    // Value Type - Value Field.

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply))
                        {
                            JDWPMessageReader reader = reply.DataReader;
                            int valuesNum;
                            JDWPTag tag;
                            int intVal;
                            if (reader.ReadData(out valuesNum) &&
                                reader.ReadData(out tag) &&
                                reader.ReadData(out intVal) &&
                                (tag == JDWPTag.INT))
                            {
                                m_nSecondsPrecsion = intVal;
                                bInitialized = true;
                            }
                        }
                    }
                }
            }
            return bInitialized;
        }
    }
}
