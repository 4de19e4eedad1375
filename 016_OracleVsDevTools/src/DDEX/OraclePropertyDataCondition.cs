/*
 * A filter condition whose value lives in a bound component's property. When a component is given,
 * reading Value fetches the value through the descriptor, and writing pushes it back to the
 * component.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
	public class OraclePropertyDataCondition : OracleCategoryFilterCondition
	{
		protected object m_vComponent = null;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override object Value
		{
			get
			{
				if(m_vComponent != null)
					m_vValue = m_vProperty.GetValue(m_vComponent);
				return m_vValue;
			}
			set
			{
				// The != test compares references, so a boxed value equal in content but held in a
				// new object still counts as a change. Such a change resets m_vConditionString.
				if(m_vValue != value)
				{
					m_vValue = value;
					if(m_vComponent != null)
						m_vProperty.SetValue(m_vComponent, value);
					m_vConditionString = null;
				}
			}
		}

		public OraclePropertyDataCondition() : base()
		{
		}

		public OraclePropertyDataCondition(PropertyDescriptor property, int condition, object component) : 
			base(property, condition, null)
		{
			m_vComponent = component;
		}

		public override Type GetConditionOperatorType()
		{
			return typeof(OraclePropertyDataConditionOperators);
		}
	}
}
