/*
 * Declares the filterable fields of table entries: Owner and Name strings and a Kind of type
 * OracleConditionValueTableKind. Each is tagged with a display-name key, an internal name such as
 * TABLE_KIND, and the filter marker.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleTablesFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// Kind starts as Relational, which is set explicitly here.
		/// </summary>
		protected OracleConditionValueTableKind m_vKind = OracleConditionValueTableKind.Relational;

		/// <summary>
		/// Owner alone sets Context to 1 on its marker.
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
		[OracleFilterPropertyInternalName("TABLE_NAME")]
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

		[OracleDisplayName("StrProperty_TableKind_DisplayName")]
		[OracleFilterPropertyInternalName("TABLE_KIND")]
		[OracleFilterProperty()]
		public OracleConditionValueTableKind Kind
		{
			get
			{
				return m_vKind;
			}
			set
			{
				m_vKind = value;
			}
		}

		/// <summary>
		/// The protected constructor means outside code uses the shared s_vTablesFilterProperties
		/// instance.
		/// </summary>
		protected OracleTablesFilterProperties()
		{
		}

		public static OracleTablesFilterProperties s_vTablesFilterProperties = new OracleTablesFilterProperties();
	}
}
