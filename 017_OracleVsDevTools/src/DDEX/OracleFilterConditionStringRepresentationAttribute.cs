using System;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Provides user visible operator string for condition types in property filter dialog
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class OracleFilterConditionStringRepresentationAttribute : Attribute
	{
		/// <summary>
		/// The given text is shown to users as the operator for the field this attribute marks.
		/// </summary>
		public OracleFilterConditionStringRepresentationAttribute(string stringRepresentation)
		{
			m_vStringRepresentation = stringRepresentation;
		}

		public string StringRepresentation
		{
			get
			{
				return m_vStringRepresentation;
			}
		}

		protected string m_vStringRepresentation;
	}
}
