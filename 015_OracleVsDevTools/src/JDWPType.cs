using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Base for server-side types. Field information is read from the server on first use and then
    /// cached; subclasses set the PL/SQL flag and may add their own field lookups.
    /// </summary>
    internal abstract class JDWPType
    {
        protected JDWPVirtualMachine m_virtualMachine;
        protected JDWPTypeTag m_typeTag;
        protected byte[] m_id;
        protected string m_signature;
        protected JDWPClassStatus m_status;
        protected JDWPTypeEnum m_typeEnum;
        protected bool m_bPlsqlType;
        protected List<JDWPField> m_lstFields;
        protected bool m_bInitialized;

        internal bool IsPlsqlType { get { return m_bPlsqlType; } }
        internal JDWPTypeEnum TypeEnum { get { return m_typeEnum; } }
        internal JDWPTypeTag TypeTag { get { return m_typeTag; } }
        internal byte[] ID { get { return m_id; } }
        internal string Signature { get { return m_signature; } }

        protected JDWPType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, string signature, JDWPClassStatus status, JDWPTypeEnum typeEnum, bool bPlsqlType)
        {
            m_virtualMachine = virtualMachine;
            m_typeTag = typeTag;
            m_id = id;
            m_signature = signature;
            m_status = status;
            m_typeEnum = typeEnum;
            m_bPlsqlType = bPlsqlType;
            m_bInitialized = false;
        }

        /// <summary>
        /// Allows to skip to fill in sub class information during construction. 
        /// Sub class will call this method later with Initialize method.  
        /// </summary>
        protected virtual bool InitializeType()
        {
            // Overrides must call this first, because m_lstFields is only filled here and they
            // scan it afterwards.
            return InitFields();
        }

        internal bool Initialize()
        {
            if (!m_bInitialized)
            {
                // Only success is cached. After a failure the next call repeats the server round
                // trip.
                m_bInitialized = InitializeType();                
            }

            return m_bInitialized;
        }


        internal bool GetTypeName(out string typeName)
        {
            return JDWPUtils.GetTypeNameFromSignature(m_signature, out typeName);
        }

        // Initialize the field information for this type.
        private bool InitFields()
        {
            bool boRet = false;

            // The reply is read in this order: field count, then for each field its ID
            // (FieldIDSize bytes), name, signature and modifier bits.
            JDWPCommand JDWPCommand = new JDWPCommand(JDWPCommand.CommandSet.REFERENCETYPE, (byte)RefTypCmdSet.FIELDS);
            JDWPMessageWriter msgWriter = JDWPCommand.DataWriter;
            msgWriter.WriteData(m_id);
            JDWPReply JDWPReply;
            if (m_virtualMachine.ExecuteCommand(JDWPCommand, out JDWPReply))
            {
                JDWPMessageReader msgReader = JDWPReply.DataReader;
                int fieldCount;
                if (msgReader.ReadData(out fieldCount))
                {
                    byte[] fieldID;
                    string name, strSignature;
                    int nModifier;
                    bool boSuccess = true;
                    // A fresh list on every attempt keeps a retry from holding entries left over
                    // from a failed read.
                    m_lstFields = new List<JDWPField>();

                    for (int i = 0; i < fieldCount; i++)
                    {
                        if (!msgReader.ReadData(out fieldID, m_virtualMachine.VMProperties.FieldIDSize) ||
                            !msgReader.ReadData(out name) ||
                            !msgReader.ReadData(out strSignature) ||
                            !msgReader.ReadData(out nModifier))
                        {
                            // A partly read reply is discarded: the list is left empty and false
                            // is returned. A count of zero gives an empty list and true.
                            boSuccess = false;
                            m_lstFields.Clear();
                            break;
                        }

                        m_lstFields.Add(new JDWPField(m_virtualMachine, m_typeTag, m_id, fieldID, name, strSignature, nModifier));
                    }

                    boRet = boSuccess;
                }
            }

            return boRet;
        }

        /// <summary>
        /// Get all the fields for this type.
        /// </summary>
        /// <param name="lstFields"> An output parameter to return the data.</param>
        /// <returns>True if the data is returned, false otherwise</returns>
        internal bool GetFields(out List<JDWPField> lstFields)
        {
            bool boRet = false;
            lstFields = null;

            if (this.Initialize())
            {
                // The cached list itself is handed out, so changes the caller makes to it change
                // this type's fields.
                lstFields = this.m_lstFields;
                boRet = true;
            }
            return boRet;
        }

        /// <summary>
        /// Get the field for the given fieldID
        /// </summary>
        /// <param name="fieldID"> The field ID.</param>
        /// <param name="field">An output parameter to return the data.</param>
        /// <returns>True if the data is returned, false otherwise.</returns>
        internal bool GetFieldFromID(byte[] fieldID, out JDWPField field)
        {
            bool boRet = false;
            field = null;

            if (this.Initialize())
            {
                // The first field with a matching ID wins.
                foreach (JDWPField fld in m_lstFields)
                {
                    if (JDWPUtils.IsSameID(fld.ID, fieldID))
                    {
                        field = fld;
                        boRet = true;
                        break;
                    }
                }
            }

            return boRet;
        }

        /// <summary>
        /// Get the field for the given field name
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="field">An output parameter to return the data.</param>
        /// <returns>True if the data is returned, false otherwise.</returns>
        internal bool GetFieldFromName(string fieldName, out JDWPField field)
        {
            bool boRet = false;
            field = null;

            if (this.Initialize())
            {
                foreach (JDWPField fld in m_lstFields)
                {
                    // The name match ignores case, and the first match wins.
                    if (fld.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        field = fld;
                        boRet = true;
                        break;
                    }
                }
            }

            return boRet;
        }

        /// <summary>
        /// Gets the values of an instance of this type.
        /// </summary>
        /// <param name="lstFields">The list of fields for which values need to be retrieved.</param>
        /// <param name="lstValues">An output parameter to return the values</param>
        /// <returns>True if values are returned, false otherwise.</returns>
        internal bool GetValues(List<JDWPField> lstFields, out List<JDWPValue> lstValues)
        {
            bool boRet = false;
            lstValues = null;

            // Sent as the type ID, the field count, then each field ID. The reply must hold
            // exactly one value per requested field, matched by position.
            JDWPCommand JDWPCommand = new JDWPCommand(2, 6);            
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
                        field = lstFields[i] ;
                        // Each value is read as a tag followed by ObjectIDSize bytes, and typed
                        // from the field's declared type.
                        if (!field.GetJDWPType(out type) ||
                            !msgReader.ReadData(out valueTag) ||
                            !msgReader.ReadData(out valueID, m_virtualMachine.VMProperties.ObjectIDSize) ||
                            !JDWPValue.CreateObjectValue(m_virtualMachine, valueTag, valueID, type.TypeEnum, out value))
                        {
                            // Any failure empties the list and returns false; lstValues is then an
                            // empty list, not null.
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

        /// <summary>
        /// Returns the value of the field for an instance of this JDWPType.
        /// </summary>
        /// <param name="field">The field whose value is returned.</param>
        /// <param name="value">An output parameter to return the value.</param>
        internal bool GetValueOfField(JDWPField field, out JDWPValue value)
        {
            bool boRet = false;
            value = null;

            List<JDWPField> lstFields = new List<JDWPField>();
            lstFields.Add(field);
            List<JDWPValue> lstValues;
            // Single-field wrapper over GetValues.
            if (GetValues(lstFields, out lstValues) && lstValues.Count > 0)
            {
                value = lstValues[0];
                boRet = true;
            }

            return boRet;
        }
    }
}
