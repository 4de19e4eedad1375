/*
 * Filter condition whose value is a string array. The three-argument constructor rejects a
 * property or a value of any other type. It converts to and from an XML form that stores the
 * property by name and the strings in AV elements. On restore, the name is looked up in the
 * descriptors of the given category properties.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Filter condition that will represent array of strings
    /// </summary>
    internal class OracleCategoryFilterStringArrayCondition : OracleCategoryFilterCondition
    {
        #region Constructors
        public OracleCategoryFilterStringArrayCondition()
            : base()
        {
        }

        /// <summary>
        /// A null value is accepted; the check only applies to non-null values.
        /// </summary>
        public OracleCategoryFilterStringArrayCondition(PropertyDescriptor property, Int32 condition, Object value)
            : base (property, condition, value)
        {
            // Throws ArgumentException when the stored descriptor's type is not string[] or when a
            // non-null value is not a string[].
            if ((m_vProperty != null && m_vProperty.PropertyType != typeof(String[])) ||
                (value != null && !(value is String[])))
            {
                throw (new ArgumentException("The value must be of string[] type"));
            }

            m_vProperty = property;
            m_vCondition = condition;
            m_vValue = value;
        }
        #endregion // Constructors


        #region Converters

        /// <summary>
        /// Converts the current OracleCategoryFilterStringArrayCondition object to a serializeable OracleCategoryFilterStringArrayCondition.SerializeableRepresentation object
        /// </summary>
        /// <returns></returns>
        public OracleCategoryFilterStringArrayCondition.SerializeableRepresentation ToSerializeableRepresentation()
        {
            OracleCategoryFilterStringArrayCondition.SerializeableRepresentation serializeableRepresentation = new OracleCategoryFilterStringArrayCondition.SerializeableRepresentation();

            serializeableRepresentation.m_vConditionType            = m_vCondition;
            // Only the descriptor's name is kept; FromSerializeableRepresentation finds the
            // descriptor again by this name.
            serializeableRepresentation.m_vPropertyName             = m_vProperty.Name;

            String[] arrayValue    = m_vValue as String[];
            // A null value or a value that is not a string[] leaves the AV field null, so no AV
            // elements are written.
            if (arrayValue != null)
            {
                serializeableRepresentation.m_vArrayConditionValue  = arrayValue;
            }

            return serializeableRepresentation;
        }


        /// <summary>
        /// Applies the passed in serializeableRepresentation to the currenty OracleCategoryFilterStringArrayCondition object instance.
        /// </summary>
        /// <param name="sr"></param>
        public void FromSerializeableRepresentation(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
        {
            m_vCondition            = sr.m_vConditionType;
            // The PropertyDescriptorCollection indexer returns null for a name the category does
            // not define.
            m_vProperty             = fp.CategoryFilterPropertyDescriptors[sr.m_vPropertyName];

            // With no AV elements, whatever value the instance already had is kept.
            if (sr.m_vArrayConditionValue != null)
            {
                m_vValue            = sr.m_vArrayConditionValue;
            }
        }
        #endregion

        /// <summary>
        /// Serializeable representation of the current OracleCategoryFilterStringArrayCondition object
        /// </summary>
        [XmlType(TypeName = "OracleCategoryFilterStringArrayCondition")]
        public new class SerializeableRepresentation : OracleCategoryFilterCondition.SerializeableRepresentation
        {
            /// <summary>
            /// One AV element is written per string in the array.
            /// </summary>
            [XmlElement(ElementName = "AV")]
            public String[] m_vArrayConditionValue;
        }
    }
}
