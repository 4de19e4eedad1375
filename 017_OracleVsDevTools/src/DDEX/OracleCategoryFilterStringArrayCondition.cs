using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Specialized condition for string[] value type since it requires special procedures to serialize the value
	/// </summary>
	public class OracleCategoryFilterStringArrayCondition : OracleCategoryFilterCondition
	{
		public OracleCategoryFilterStringArrayCondition() : base()
		{
		}

		public OracleCategoryFilterStringArrayCondition(PropertyDescriptor property, int condition, object value) : base (property, condition, value)
		{
			// The property must be declared as string[] and a non-null value must be string[];
			// null is accepted as the value.
			if ((m_vProperty != null && m_vProperty.PropertyType != typeof(string[])) ||
				(value != null && !(value is string[])))
			{
				throw new ArgumentException("The value must be of string[] type");
			}

			// These fields are assigned again after the base constructor, so they end up with the
			// arguments passed here.
			m_vProperty = property;
			m_vCondition = condition;
			m_vValue = value;
		}

		[XmlType(TypeName = "OracleCategoryFilterStringArrayCondition")]
		public new class SerializeableRepresentation : OracleCategoryFilterCondition.SerializeableRepresentation
		{
			/// <summary>
			/// Array values go into a separate AV element, since the base representation has no
			/// slot for a string array.
			/// </summary>
			[XmlElement(ElementName = "AV")]
			public string[] m_vArrayConditionValue;
		}

		/// <summary>
		/// Convert OracleCategoryFilterStringArrayCondition condition properties to data that can be serialized
		/// </summary>
		public SerializeableRepresentation ToSerializeableRepresentation()
		{
			SerializeableRepresentation sr = new SerializeableRepresentation();
			sr.m_vConditionType = m_vCondition;
			sr.m_vPropertyName = m_vProperty.Name;

			// A null or non-array value leaves AV unset, and reloading then keeps whatever value
			// the condition already has.
			string[] arrayValue = m_vValue as string[];
			if (arrayValue != null)
			{
				sr.m_vArrayConditionValue = arrayValue;
			}
			return sr;
		}

		/// <summary>
		/// Load OracleCategoryFilterStringArrayCondition condition properties from data that could be serialized
		/// </summary>
		public void FromSerializeableRepresentation(SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
		{
			m_vCondition = sr.m_vConditionType;
			// The property is looked up by name in the supplied filter properties, so a renamed
			// property resolves to null.
			m_vProperty = fp.CategoryFilterProperties[sr.m_vPropertyName];

			if (sr.m_vArrayConditionValue != null)
			{
				m_vValue = sr.m_vArrayConditionValue;
			}
		}
	}
}
