/*
 * Reads the seconds precision of a PL/SQL timestamp-with-time-zone value from the debugged virtual
 * machine over JDWP and adds it to the type name shown for that value. GetTypeName first takes the
 * base class name and then calls InitSecondsPrecsionField. That method caches the precision in
 * m_nSecondsPrecision after one successful ObjectReference GetValues round trip, so later calls
 * reuse the cached number and send no new command.
 */
using System;
using System.Data.Common;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlTimeStampTZValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Stays null until a fetch succeeds, so a failed fetch is tried again on the next call.
        /// </summary>
        private int? m_nSecondsPrecision;

        internal JDWPPlsqlTimeStampTZValue(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.TIMESTAMPTZ)
        {

        }


        /// <summary>
        /// Returns true whenever the base name is found, even when the precision cannot be read;
        /// the name then has no suffix. Example: a base name N with a precision of 6 becomes N(6).
        /// </summary>
        internal override bool GetTypeName(
            out string strTypeName)
        {
            bool rc = false;
            strTypeName = String.Empty;

            if (base.GetTypeName(out strTypeName) == true)
            {
                if (InitSecondsPrecsionField() == true)
                {
                    // A null or zero precision leaves the name exactly as the base class returned
                    // it.
                    if (m_nSecondsPrecision > 0 && m_nSecondsPrecision != null)
                        strTypeName = String.Format("{0}({1})", strTypeName, m_nSecondsPrecision);
                }



                rc = true;
            }
            return rc;
        }

        internal bool InitSecondsPrecsionField()
        {
            //
            // check whether the value has already been retrieved
            //
            bool rc = (m_nSecondsPrecision != null);
            if (rc == false)
            {
                //
                // retrieve the data type
                //
                JDWPType jdwpType;
                if (GetJDWPType(out jdwpType) == true)
                {
                    //
                    // check whether the data type is derived from the correct type
                    //
                    JDWPPlsqlTimeStampTZType jdwpPlsqlTimeStampTZType = jdwpType as JDWPPlsqlTimeStampTZType;

                    if (jdwpPlsqlTimeStampTZType != null)
                    {
                        //
                        // access the type's secondsPrecision field
                        //
                        JDWPField jdwpField = jdwpPlsqlTimeStampTZType.SecondsPrecisionField;
                        if (jdwpField != null)
                        {
                            //
                            // retrieve the value of the secondsPrecision field
                            //
                            JDWPCommand jdwpCommand = new JDWPCommand(
                                JDWPCommand.CommandSet.OBJECTREFERENCE,
                                ObjRefCmdSet.GETVALUES);
                            JDWPMessageWriter writer = jdwpCommand.DataWriter;
                            writer.WriteData(m_id);
                            writer.WriteData(1);
                            writer.WriteData(jdwpField.ID);

                            JDWPReply jdwpReply;
                            if (m_virtualMachine.ExecuteCommand(
                                    jdwpCommand,
                                    out jdwpReply))
                            {
                                JDWPMessageReader reader = jdwpReply.DataReader;

                                int nValues;
                                JDWPTag tagValue;
                                int nSecondsPrecision;
                                // The reply body holds the number of values, then a tag and the
                                // int value. A value not tagged INT is ignored, the cache stays
                                // empty and the method returns false.
                                if (reader.ReadData(out nValues) == true &&
                                    reader.ReadData(out tagValue) == true &&
                                    reader.ReadData(out nSecondsPrecision) == true &&
                                    tagValue == JDWPTag.INT)
                                {
                                    m_nSecondsPrecision = nSecondsPrecision;
                                    rc = true;
                                }
                            }

                        }
                    }
                }
            }
            return rc;
        }
    }
}
