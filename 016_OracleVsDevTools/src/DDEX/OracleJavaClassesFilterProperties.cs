/*
 * Declares the filterable fields of Java class entries as two properties, Owner and Name, that
 * start empty. Both are tagged with display-name keys, the internal names OWNER and NAME, and the
 * filter marker.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleJavaClassesFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;

		/// <summary>
		/// Owner alone sets Context to 1 on its marker. Name keeps the default.
		/// </summary>
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 0x00000001)]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("NAME")]
		[OracleFilterProperty()]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		protected OracleJavaClassesFilterProperties()
		{
		}

		public static OracleJavaClassesFilterProperties s_vJavaClassesFilterProperties = new OracleJavaClassesFilterProperties();
	}
}
