/*
 * Field-only attribute holding one string given to its constructor. StringRepresentation exposes
 * it read-only, with no way to change it afterwards.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	[AttributeUsage(AttributeTargets.Field)]
	internal class OracleFilterConditionStringRepresentationAttribute : Attribute
	{
		protected string m_vStringRepresentation;

		public string StringRepresentation
		{
			get
			{
				return m_vStringRepresentation;
			}
		}

		public OracleFilterConditionStringRepresentationAttribute(string stringRepresentation)
		{
			m_vStringRepresentation = stringRepresentation;
		}
	}
}
