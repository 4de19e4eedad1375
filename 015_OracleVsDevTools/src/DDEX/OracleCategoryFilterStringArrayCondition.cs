/*
 * A condition whose value is a string array, such as a list of schema names. It can be converted
 * to and from an XML-serializable form: the condition number and the property name are stored, and
 * the array goes into an "AV" element. On reading back, the property descriptor is looked up by
 * name in a supplied property set.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
    public class OracleCategoryFilterStringArrayCondition : OracleCategoryFilterCondition
    {
        //
        // empty constructor facilitated for XML serialization 
        //
        public OracleCategoryFilterStringArrayCondition()
        {
        }

        //
        // constructor which takes property, condition, value as parameters
        //
        public OracleCategoryFilterStringArrayCondition(PropertyDescriptor property, int condition, Object value)
            : base(property, condition, value)
        {
            // A null property or a null value passes this check; otherwise the property type must
            // be exactly String[] and the value must be a String[].
            if ((m_vProperty != null && (m_vProperty.PropertyType != typeof(String[]))) ||
               (value != null && !(value is String[])))
            {
                throw new ArgumentException("The value must be of string[] type");
            }

            m_vProperty = property;
            m_vCondition = condition;
            m_vValue = value;
        }

        // Facilities to deserialize/serialize object manually
        [XmlType(TypeName = "OracleCategoryFilterStringArrayCondition")]
        public class SerializeableRepresentation : OracleCategoryFilterCondition.SerializeableRepresentation
        {
            [XmlElement(ElementName = "AV")]
            public String[] m_vArrayConditionValue;
        }

        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation scr = new SerializeableRepresentation();
            scr.m_vConditionType = m_vCondition;
            // m_vProperty must be set here. A value that is not a String[] leaves the AV element
            // null.
            scr.m_vPropertyName = m_vProperty.Name;
            String[] stringArrayValue = m_vValue as String[];
            if (stringArrayValue != null)
                scr.m_vArrayConditionValue = stringArrayValue;
            return scr;
        }

        public void FromSerializeableRepresentation(SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
        {
            m_vCondition = sr.m_vConditionType;
            // The property is found by its saved name, and a missing AV element leaves m_vValue
            // unchanged.
            m_vProperty = fp.CategoryFilterProperties[sr.m_vPropertyName];
            if (sr.m_vArrayConditionValue != null)
                m_vValue = sr.m_vArrayConditionValue;
        }
    }
}
