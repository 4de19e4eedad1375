/*
 * A filter condition whose value is a string array, with its own XML form that adds the array
 * under element AV. The constructor rejects a property or value of any other type. The To and From
 * methods convert to and from that form, resolving the property by name against a filter property
 * set.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
	public class OracleCategoryFilterStringArrayCondition : OracleCategoryFilterCondition
	{
		public OracleCategoryFilterStringArrayCondition() : base()
		{
		}

		public OracleCategoryFilterStringArrayCondition(PropertyDescriptor property, int condition, object value) :
			base(property, condition, value)
		{
			// A null value passes this check. The property test reads m_vProperty as the base
			// constructor left it, before the fields are assigned again below.
			if((m_vProperty != null && m_vProperty.PropertyType != typeof(string[])) || 
				(value != null && !(value is string[])))
				throw new ArgumentException("The value must be of string[] type");
			m_vProperty = property;
			m_vCondition = condition;
			m_vValue = value;
		}

		[XmlType(TypeName="OracleCategoryFilterStringArrayCondition")]
		public class SerializeableRepresentation : OracleCategoryFilterCondition.SerializeableRepresentation
		{
			[XmlElement(ElementName="AV")]
			public string[] m_vArrayConditionValue;

			public SerializeableRepresentation()
			{
			}
		}

		public OracleCategoryFilterStringArrayCondition.SerializeableRepresentation ToSerializeableRepresentation()
		{
			OracleCategoryFilterStringArrayCondition.SerializeableRepresentation vSR = new OracleCategoryFilterStringArrayCondition.SerializeableRepresentation();
			vSR.m_vConditionType = m_vCondition;
			vSR.m_vPropertyName = m_vProperty.Name;
			string[] vArrayValue = m_vValue as string[];
			// A value that is not a string[] leaves AV unset. The array reference is shared with
			// the condition, not copied.
			if(vArrayValue != null)
				vSR.m_vArrayConditionValue = vArrayValue;
			return vSR;
		}

		public void FromSerializeableRepresentation(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
		{
			m_vCondition = sr.m_vConditionType;
			// The name indexer gives null when the name is not among the properties the set
			// currently lists. A missing AV leaves the value as it was.
			m_vProperty = fp.CategoryFilterProperties[sr.m_vPropertyName];
			if(sr.m_vArrayConditionValue != null)
				m_vValue = sr.m_vArrayConditionValue;
		}
	}
}
