/*
 * Base for PL/SQL values held in the debuggee as objects, where the data is a string stored in the
 * value field of the object's PL/SQL type. GetValue and SetValue both resolve that type through
 * GetPlsqlType. They then exchange the field with ObjectReference GetValues or SetValues commands
 * that carry the value's ID, a field count of 1 and the field ID. Character types are shown and
 * entered in double quotes. Nullability is fetched lazily from the type's CanBeNull field the
 * first time SetValue needs it.
 */
using System;

namespace Oracle.VsDevTools
{
    // This abstract class represents any PL/SQL Type.
    internal abstract class JDWPPlsqlValue : JDWPValue
    {
        // If NULL is an acceptable value.
        private bool? m_bCanbeNull;

        internal bool CanBeNull
        {
            get
            {
                // The first read triggers InitCanBeNull, which sets a default of false before
                // querying, so Value never throws here.
                if (!m_bCanbeNull.HasValue)
                {
                    InitCanBeNull();
                }
                return m_bCanbeNull.Value;
            }
        }

        // Constructor.
        internal JDWPPlsqlValue(JDWPVirtualMachine virtualMachine, byte[] id, JDWPTypeEnum typeEnum)
            : base(virtualMachine, JDWPTag.OBJECT, id, typeEnum, true)
        {
        }

        // Get the String representation of the value.
        internal override bool GetValue(out String strValue)
        {
            bool bSuccess = false;
            strValue = String.Empty;
            
            // PL/SQL value.
            JDWPPlsqlType plsType;
            // Fails with an empty string when the value's type is not a PL/SQL type.
            if (GetPlsqlType(out plsType))
            {
                // Create a command.
                JDWPCommand cmd = new JDWPCommand(
                        (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                        (byte)ObjRefCmdSet.GETVALUES);

                JDWPMessageWriter writer = cmd.DataWriter;
                writer.WriteData(m_id);     // Value ID.
                writer.WriteData(1);        // Fields.
                writer.WriteData(plsType.ValueField.ID);    // Value Field ID.

                JDWPReply reply;
                if (m_virtualMachine.ExecuteCommand(cmd, out reply))
                {
                    JDWPMessageReader reader = reply.DataReader;
                    int valuesNum;
                    JDWPTag tag;
                    byte[] refID;
                    // The reply must carry a STRING tag; any other tag or a failed read returns
                    // false with an empty string.
                    if (reader.ReadData(out valuesNum) && 
                        reader.ReadData(out tag) &&
                        reader.ReadData(out refID, m_virtualMachine.VMProperties.ObjectIDSize) &&
                        (tag == JDWPTag.STRING))
                    {
                        // If valid refID.
                        if (JDWPUtils.IsValidID(refID))
                        {
                            // Create a Ref String value.
                            JDWPRefStringValue refStr = new JDWPRefStringValue(m_virtualMachine, refID);

                            // Get the String representation.
                            if (refStr.GetValue(out strValue))
                            {
                                // Character types get surrounding double quotes, so abc is shown
                                // as "abc"; other types, such as NUMBER, keep the text as read.
                                switch (plsType.TypeEnum)
                                {
                                    case JDWPTypeEnum.CHAR:
                                    case JDWPTypeEnum.NCHAR:
                                    case JDWPTypeEnum.VARCHAR2:
                                    case JDWPTypeEnum.NVARCHAR2:
                                    case JDWPTypeEnum.LONG:
                                    {
                                        strValue = String.Format("\"{0}\"", strValue);
                                        break;
                                    }
                                }
                                
                                bSuccess = true;
                            }
                        }

                        // Invalid refID, the value is NULL.
                        if (!bSuccess)
                        {
                            // An invalid reference ID, or a string that cannot be read, is
                            // reported as the text NULL with success.
                            strValue = "NULL";
                            bSuccess = true;
                        }
                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Succeeds only when the resolved JDWPType reports IsPlsqlType; the cast relies on that
        /// flag.
        /// </summary>
        internal bool GetPlsqlType(out JDWPPlsqlType plsType)
        {
            bool bSuccess = false;
            plsType = null;

            // Get the JDWPType.
            JDWPType type;
            if (GetJDWPType(out type) && type.IsPlsqlType)
            {
                plsType = (JDWPPlsqlType)type;
                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// A null strValue asks to set the PL/SQL NULL, which is attempted only when CanBeNull is
        /// true; any other text is converted by CreateStringRefValue. When no string reference
        /// results, no command is sent and false is returned.
        /// </summary>
        internal override bool SetValue(String strValue)
        {
            bool bSuccess = false;

            // Create a Ref String value to set.
            JDWPRefStringValue refStrValueToSet = null;

            JDWPPlsqlType plsType;
            if (GetPlsqlType(out plsType))
            {
                // = NULL
                if (strValue == null)
                {
                    // CanBeNull queries the debuggee only on first use.
                    if (CanBeNull)
                    {
                        // Create an ID with 0's.
                        byte[] id = new byte[m_virtualMachine.VMProperties.ObjectIDSize];
                        refStrValueToSet = new JDWPRefStringValue(m_virtualMachine, id);
                    }
                }
                else // = stuff
                {
                    // The return value is ignored; a failed conversion leaves refStrValueToSet
                    // null, which skips the command below.
                    CreateStringRefValue(plsType, strValue, out refStrValueToSet);
                }
            }

            // Proceed with setting the value, execute set value command.
            if (refStrValueToSet != null)
            {
                // Create a command.
                JDWPCommand cmd = new JDWPCommand(
                        (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                        (byte)ObjRefCmdSet.SETVALUES);
                JDWPMessageWriter writer = cmd.DataWriter;

                // The new string is written by its object ID into the value field, the same field
                // GetValue reads.
                writer.WriteData(m_id);             // Value ID.
                writer.WriteData(1);                // Fields.
                writer.WriteData(plsType.ValueField.ID);    // Value Field ID.
                writer.WriteData(refStrValueToSet.ID);     // Value.

                // Success reflects only whether the command executed.
                if (m_virtualMachine.ExecuteCommand(cmd))
                {
                    bSuccess = true;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns whether the flag was already set before this call, not whether the query
        /// succeeded. The default of false stays when the type lookup, command or reply fails, or
        /// when the tag is not BOOLEAN.
        /// </summary>
        internal bool InitCanBeNull()
        {
            // If already initialized.
            bool bInitialized = m_bCanbeNull.HasValue;

            // If not initialized.
            if (!bInitialized)
            {
                // Default.
                m_bCanbeNull = false;

                // Get the PL/SQL type.
                JDWPPlsqlType plsType;
                if (GetPlsqlType(out plsType))
                {
                    // Create a command.
                    JDWPCommand cmd = new JDWPCommand(
                            (byte)JDWPCommand.CommandSet.OBJECTREFERENCE,
                            (byte)ObjRefCmdSet.GETVALUES);

                    JDWPMessageWriter writer = cmd.DataWriter;
                    writer.WriteData(m_id);     // Value ID.
                    writer.WriteData(1);        // Fields.
                    writer.WriteData(plsType.CanBeNullField.ID);    // Can Be Null Field ID.

                    JDWPReply reply;
                    if (m_virtualMachine.ExecuteCommand(cmd, out reply))
                    {
                        JDWPMessageReader reader = reply.DataReader;
                        int valuesNum;
                        JDWPTag tag;
                        byte boolVal;
                        if (reader.ReadData(out valuesNum) &&
                            reader.ReadData(out tag) &&
                            reader.ReadData(out boolVal) && 
                            (tag == JDWPTag.BOOLEAN))
                        {
                            // Any nonzero byte counts as true.
                            m_bCanbeNull = !(boolVal == 0);
                        }
                    }
                }
            }

            return bInitialized;
        }

        // Create a RefString value from the given string value.
        private bool CreateStringRefValue(JDWPPlsqlType plsType, String strValue, out JDWPRefStringValue strRef)
        {
            bool bSuccess = false;
            strRef = null;
            // Character types require input in double quotes, mirroring GetValue's output: "ab"
            // becomes ab, while unquoted text or a bare pair of quotes (length 2) is rejected and
            // false is returned.
            switch (plsType.TypeEnum)
            {
                case JDWPTypeEnum.CHAR:
                case JDWPTypeEnum.NCHAR:
                case JDWPTypeEnum.VARCHAR2:
                case JDWPTypeEnum.NVARCHAR2:
                case JDWPTypeEnum.LONG:
                {
                    // Strip the double quotes.
                    if (strValue.StartsWith("\"") && strValue.EndsWith("\"") && strValue.Length >= 3)
                    {
                        String strValueWithoutQuotes = strValue.Substring(1, strValue.Length - 2);
                        bSuccess = m_virtualMachine.CreateStringValue(strValueWithoutQuotes, out strRef);
                    }
                    break;
                }
                default:
                {
                    // Other types pass the text to CreateStringValue unchanged.
                    bSuccess = m_virtualMachine.CreateStringValue(strValue, out strRef);
                    break;
                }
            }
            return bSuccess;
        }

        // Get the type name.
        internal override bool GetTypeName(out String strTypeName)
        {
            bool bSuccess = false;
            strTypeName = String.Empty;

            JDWPPlsqlType plsType;
            // The name comes from the PL/SQL type object; derived values such as
            // JDWPPlsqlVarchar2Value append their size details to it.
            if (GetPlsqlType(out plsType) && plsType.GetTypeName(out strTypeName))
            {
                bSuccess = true;
            }

            return bSuccess;
        }
    }
}
