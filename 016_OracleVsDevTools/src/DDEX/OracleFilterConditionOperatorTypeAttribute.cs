/*
 * Field-only attribute that tags a field with an OracleFilterConditionOperatorType. The type is
 * set through the named Type property, since the constructor takes no arguments.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	[AttributeUsage(AttributeTargets.Field)]
	internal class OracleFilterConditionOperatorTypeAttribute : Attribute
	{
		protected OracleFilterConditionOperatorType m_vOperatorType;
		public OracleFilterConditionOperatorType Type
		{
			get
			{
				return m_vOperatorType;
			}
			set
			{
				m_vOperatorType = value;
			}
		}

		public OracleFilterConditionOperatorTypeAttribute() : base()
		{
		}
	}
}
