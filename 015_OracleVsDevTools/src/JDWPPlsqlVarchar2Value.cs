/*
 * Describes a PL/SQL VARCHAR2 value and adds its maximum length to the type name. GetTypeName
 * calls InitMaxLengthField, which reads the MaxLengthField exposed by JDWPPlsqlVarchar2Type
 * through one ObjectReference GetValues command and caches it in m_nMaxLength.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlVarchar2Value : JDWPPlsqlValue
    {
        /// <summary>
        /// Null until fetched; a failed fetch leaves it null, so the next GetTypeName tries again.
        /// </summary>
        private int? m_nMaxLength;

        // Constructor.
        internal JDWPPlsqlVarchar2Value(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.VARCHAR2)
        {
        }

        // Get the Name of the type.
        internal override bool GetTypeName(out String strTypeName)
        {
            bool bSuccess = false;
            strTypeName = String.Empty;

            if (base.GetTypeName(out strTypeName))
            {
                if (InitMaxLengthField())
                {
                    // For example, a base name N with a maximum length of 20 becomes N(20); a
                    // length of 0 or an unread length leaves N as is, and the call still succeeds.
                    if ((m_nMaxLength > 0) && (m_nMaxLength.HasValue))
                    {
                        strTypeName = String.Format("{0}({1})", strTypeName, m_nMaxLength);
                    }
                }
                bSuccess = true;
            }
            return bSuccess;
        }

        /// <summary>
        /// Returns true when the length is cached. Returns false when the type is not a
        /// JDWPPlsqlVarchar2Type, lacks the field, the command fails or the reply tag is not INT.
        /// </summary>
        internal bool InitMaxLengthField()
        {
            bool bInitialized = m_nMaxLength.HasValue;
            JDWPType type;
            if (!bInitialized && GetJDWPType(out type))
            {
                JDWPPlsqlVarchar2Type varchar2Type = type as JDWPPlsqlVarchar2Type;
                if (varchar2Type != null)
                {
                    JDWPField plsTypeMaxLengthField = varchar2Type.MaxLengthField;
                    if (plsTypeMaxLengthField != null)
                    {
                        // Create a command.
                        JDWPCommand cmd = new JDWPCommand(
                                (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                                (byte)ObjRefCmdSet.GETVALUES);

                        JDWPMessageWriter writer = cmd.DataWriter;
                        // Request: value ID, field count 1, field ID. Reply: count, tag, 32-bit
                        // int.
                        writer.WriteData(m_id);     // Value ID.
                        writer.WriteData(1);        // Fields.
                        writer.WriteData(plsTypeMaxLengthField.ID);    // Max Length Field ID.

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
                                m_nMaxLength = intVal;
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
