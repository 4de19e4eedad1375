/*
 * A filter condition bound to a component: while one is set, each Value read refreshes m_vValue
 * from the component through the property descriptor, and each changed write is pushed back to it.
 * Without a component, it behaves as a plain stored value.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// It's condition for setting properties connected to OracleFilterPropertyAttribute
	/// (m_vComponent field) on hosting component
	/// </summary>
	public class OraclePropertyDataCondition : OracleCategoryFilterCondition
	{
		public OraclePropertyDataCondition() : base()
		{
		}

		public OraclePropertyDataCondition(PropertyDescriptor property, int condition, object component) : base(property, condition, null)
		{
			m_vComponent = component;
		}

		public override Type GetConditionOperatorType()
		{
			return typeof(OraclePropertyDataConditionOperators);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object Value
		{
			get
			{
				if (m_vComponent != null)
				{
					m_vValue = m_vProperty.GetValue(m_vComponent);
				}
				return m_vValue;
			}
			set
			{
				// This compares object references, so setting an equal boxed value again still
				// counts as a change and still writes through.
				if(m_vValue != value)
				{
					m_vValue = value;
					if (m_vComponent != null)
					{
						m_vProperty.SetValue(m_vComponent, value);
					}
					m_vConditionString = null;
				}
			}
		}

		protected object m_vComponent;
	}
}
