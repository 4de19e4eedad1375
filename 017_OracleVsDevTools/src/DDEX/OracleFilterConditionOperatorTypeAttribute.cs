/*
 * An attribute for enum fields that stores an OracleFilterConditionOperatorType through its
 * settable Type property, which stays at the enum's zero value if never set.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Provides OracleFilterConditionOpertorType value for condition types
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class OracleFilterConditionOperatorTypeAttribute : Attribute
	{
		protected OracleFilterConditionOperatorType m_vOperatorType;
		public OracleFilterConditionOperatorTypeAttribute()
		{
		}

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
	}
}
