/*
 * Filter condition restricted to string-array values, with its own XML form. The constructor
 * checks the descriptor type and the value. ToSerializeableRepresentation copies the condition
 * code, property name and array into the nested type. FromSerializeableRepresentation restores
 * them, resolving the name against a supplied property bag.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    using StrArrayConditionXmlSerializeableRepresentation = OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;

    //Class: OracleCategoryFilterStringArrayCondition
    //Description: OracleCategoryFilterStringArrayCondition
    //this class is used to wrap filter condition where it is needed display string array, for example,
    //schemas selected, under this condition string of schemas should be displayed as "schema1;scehma2;schema3" rather than System.String[].
    internal class OracleCategoryFilterStringArrayCondition : OracleCategoryFilterCondition
    {
        public OracleCategoryFilterStringArrayCondition() { }

        public OracleCategoryFilterStringArrayCondition(PropertyDescriptor property, int condition, object value) : base(property, condition, value)
        {
            // Throws when the descriptor's property type is not string[], or when a non-null value
            // is not a string[]. A null descriptor or a null value passes the check.
            if ((m_vProperty != null && m_vProperty.PropertyType != typeof(string[])) || (value != null && !(value is string[])))
                throw new ArgumentException("The value must be of string[] type");
            m_vProperty = property;
            m_vCondition = condition;
            m_vValue = value;
        }

        //function partner for serializing
        public StrArrayConditionXmlSerializeableRepresentation ToSerializeableRepresentation()
        {
            StrArrayConditionXmlSerializeableRepresentation strArrayXmlCondition = new StrArrayConditionXmlSerializeableRepresentation();
            strArrayXmlCondition.m_vConditionType = m_vCondition;
            strArrayXmlCondition.m_vPropertyName = m_vProperty.Name;
            // A value that is not a string array leaves the array field null, so no AV element is
            // written.
            string[] strArray = m_vValue as string[];
            if (strArray != null)
                strArrayXmlCondition.m_vArrayConditionValue = strArray;
            return strArrayXmlCondition;
        }

        public void FromSerializeableRepresentation(StrArrayConditionXmlSerializeableRepresentation sr, OracleCategoryFilterProperties fp)
        {
            m_vCondition = sr.m_vConditionType;
            // The name is resolved against fp's filtered descriptors, and a name missing from them
            // gives a null property. A null array in the representation keeps the current value.
            m_vProperty = fp.CategoryFilterPropertyDescriptors[sr.m_vPropertyName];
            if (sr.m_vArrayConditionValue != null)
                m_vValue = sr.m_vArrayConditionValue;
        }

        //Class: OracleCategoryFilterStringArrayConditionSerializeableRepresentation
        //Description: OracleCategoryFilterStringArrayConditionSerializeableRepresentation
        [XmlType(TypeName = "OracleCategoryFilterStringArrayCondition")]
        public class SerializeableRepresentation : OracleCategoryFilterCondition.SerializeableRepresentation
        {
            /// <summary>
            /// Each array item is written as its own repeated AV element.
            /// </summary>
            [XmlElement(ElementName = "AV")]
            public System.String[] m_vArrayConditionValue;
        }
    }

}
