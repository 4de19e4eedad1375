/*
 * Wraps a value that points to an object on the debug server and turns it into display text, a
 * type name, or field values fetched over JDWP. GetValue and GetTypeName both resolve the type
 * through GetReferenceType, which turns away PL/SQL types. GetValue reads a collection's length
 * through GetValueOfField, which wraps GetValues for a single field. SetValue always fails, so
 * these values are read-only here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents a value of type JDWPRefTypeVal. The values of this type
    /// are actually references to some objects on a server.
    /// </summary>
    internal class JDWPRefValue
        :JDWPValue
    {
        internal JDWPRefValue(JDWPVirtualMachine virtualMachine, JDWPTag tag, JDWPTypeEnum typeEnum, byte[] id)
            : base(virtualMachine, tag, id, typeEnum, false)
        { }

        /// <summary>
        /// Returns the reference type of this value.
        /// </summary>
        /// <param name="refType"> An output parameter to return the data type.</param>
        /// <returns>True if the reference type is returned, false otherwise.</returns>
        internal bool GetReferenceType(out JDWPRefType refType)
        {
            bool boRet = false;
            refType = null;

            JDWPType type;
            // Only non-PL/SQL types are cast to JDWPRefType; a PL/SQL type or a failed type lookup
            // gives false with refType left null.
            if (this.GetJDWPType(out type) && !type.IsPlsqlType)
            {
                refType = (JDWPRefType)type;
                boRet = true;
            }

            return boRet;
        }

        /// <summary>
        /// Returns a string representation of value that can be used to 
        /// display it to user.
        /// </summary>
        /// <param name="strValue">An output parameter where value to be returned</param>
        /// <returns>True if value is returned, false otherwise.</returns>
        internal override bool GetValue(out string strValue)
        {
            bool boRet = false;
            strValue = string.Empty;

            JDWPRefType refType;
            if (this.GetReferenceType(out refType))
            {
                // Opaque types are not rendered: the text is a localized unsupported-type message,
                // and this still counts as success.
                if (refType.TypeEnum == JDWPTypeEnum.OPAQUETYPE)
                {
                    strValue = OracleSVCRes.GetString(OracleRESStr.PlsqlDbgUnsupportedType);
                    boRet = true;
                }
                else
                {
                    string strTypeName;
                    UDT_TYPE udtType;

                    // Only user-defined types whose UDT kind can be found get text; any other
                    // reference type returns an empty string and false.
                    if (refType.TypeEnum == JDWPTypeEnum.USERDEFINEDTYPE &&
                        JDWPUtils.FindUDTType(refType, out udtType))
                    {
                        switch (udtType)
                        {
                            case UDT_TYPE.UDTTYP_OBJECT:
                            case UDT_TYPE.UDTTYP_RECORD:
                                if (GetTypeName(out strTypeName))
                                {
                                    // Objects and records show their type name in braces, since
                                    // the doubled braces in the format are literal: type name EMP
                                    // gives "{EMP}".
                                    strValue = string.Format("{{{0}}}", strTypeName);
                                    boRet = true;
                                }
                                break;
                            // Collections show their element count, which is read from this
                            // instance's _values array field.
                            case UDT_TYPE.UDTTYP_VARRAY:
                            case UDT_TYPE.UDTTYP_NESTEDTABLE:
                            case UDT_TYPE.UDTTYP_INDEXTABLE:
                                JDWPField fieldValues;
                                JDWPType fieldType;
                                JDWPValue fieldValue;
                                JDWPRefArrayValue arrayValue;
                                int nLength;

                                // The _values field must exist, resolve to a type and carry the
                                // ARRAY tag before its value is fetched; if any step fails the
                                // result stays false.
                                if (refType.GetFieldFromName("_values", out fieldValues) &&
                                    fieldValues.GetJDWPType(out fieldType) &&
                                    fieldType.TypeTag == JDWPTypeTag.ARRAY &&
                                    this.GetValueOfField(fieldValues, out fieldValue))
                                {
                                    arrayValue = fieldValue as JDWPRefArrayValue;

                                    // If the localized label were "Length" and the array held 3
                                    // elements, the text would be "{Length = 3}"; a value that
                                    // isn't an array value, or whose length can't be read, shows
                                    // "NULL" and still counts as success.
                                    if (arrayValue != null && arrayValue.GetLegth(out nLength))
                                    {
                                        strValue = string.Format("{{{0} = {1}}}",
                                            OracleSVCRes.GetString(OracleRESStr.MsgLength), nLength);
                                    }
                                    else
                                    {
                                        strValue = "NULL";
                                    }

                                    boRet = true;
                                    break;
                                }

                                break;
                        }
                    }
                }
            }
                
           return boRet;
        }

        /// <summary>
        /// Reference values can't be changed here; the argument is discarded and the result is
        /// always false.
        /// </summary>
        internal override bool SetValue(string strValue)
        {
            strValue = string.Empty ;
            return false;
        }

        internal override bool GetTypeName(out string strTypeName)
        {
            bool boRet = false;
            strTypeName = string.Empty;

            JDWPRefType refType;

            // The name comes from the reference type's signature, so this fails when the value's
            // type is PL/SQL or can't be found.
            if (this.GetReferenceType(out refType) && refType.GetTypeName(out strTypeName))
            {
                boRet = true;
            }

            return boRet;
        }

        /// <summary>
        /// Fetches several field values of this object in one round trip; lstFields must not be
        /// null, and its order sets the order of lstValues.
        /// </summary>
        internal bool GetValues(List<JDWPField> lstFields, out List<JDWPValue> lstValues)
        {
            bool boRet = false;
            lstValues = null;

            // The request body is this object's ID, then the field count, then each field ID, in
            // that order.
            JDWPCommand JDWPCommand = new JDWPCommand(9, 2);
            JDWPMessageWriter msgWriter = JDWPCommand.DataWriter;
            msgWriter.WriteData(this.m_id);
            msgWriter.WriteData(lstFields.Count);
            foreach (JDWPField fld in lstFields)
            {
                msgWriter.WriteData(fld.ID);
            }

            JDWPReply JDWPReply;
            if (m_virtualMachine.ExecuteCommand(JDWPCommand, out JDWPReply))
            {
                JDWPMessageReader msgReader = JDWPReply.DataReader;

                int nValues;
                // The count in the reply must equal the number requested; if it doesn't, the
                // result is false with lstValues left null.
                if (msgReader.ReadData(out nValues) && nValues == lstFields.Count)
                {
                    lstValues = new List<JDWPValue>();

                    bool bFailure = false;
                    JDWPType type;
                    JDWPValue value;
                    JDWPField field;
                    JDWPTag valueTag;
                    byte[] valueID;

                    for (int i = 0; i < nValues; i++)
                    {
                        field = lstFields[i];
                        // Reply entry i is paired with lstFields[i]: a tag, then an ID of the VM's
                        // object-ID size, turned into a value using that field's declared type.
                        if (!field.GetJDWPType(out type) ||
                            !msgReader.ReadData(out valueTag) ||
                            !msgReader.ReadData(out valueID, m_virtualMachine.VMProperties.ObjectIDSize) ||
                            !JDWPValue.CreateObjectValue(m_virtualMachine, valueTag, valueID, type.TypeEnum, out value))
                        {
                            // On failure the list is cleared so no partial result escapes, but
                            // lstValues is returned empty rather than null.
                            bFailure = true;
                            lstValues.Clear();
                            break;
                        }

                        lstValues.Add(value);
                    }

                    boRet = !bFailure;
                }
            }

            return boRet;
        }

        internal bool GetValueOfField(JDWPField field, out JDWPValue value)
        {
            bool boRet = false;
            value = null;

            List<JDWPField> lstFields = new List<JDWPField>();
            lstFields.Add(field);
            List<JDWPValue> lstValues;
            // The Count check covers an empty list, so value stays null and false is returned.
            if (GetValues(lstFields, out lstValues) && lstValues.Count > 0)
            {
                value = lstValues[0];
                boRet = true;
            }

            return boRet;
        }
    }
}
