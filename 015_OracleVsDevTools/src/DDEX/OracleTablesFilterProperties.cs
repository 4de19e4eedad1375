/*
 * Holds one shared set of table filter values, owner, name and kind, each a plain get/set tagged
 * for the base class's attribute-filtered property listing.
 */
using System;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleTablesFilterProperties : OracleCategoryFilterProperties
	{

		// Fields
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// Kind starts as Relational explicitly, unlike the views class, whose kind is left at the
		/// enum's zero value.
		/// </summary>
		protected OracleConditionValueTableKind m_vKind = OracleConditionValueTableKind.Relational;

		// Singletons
		public static OracleTablesFilterProperties s_vTablesFilterProperties = new OracleTablesFilterProperties();

		// Constructors
		protected OracleTablesFilterProperties()
		{
		}

		/// <summary>
		/// Only Owner sets Context to 1u on its filter attribute.
		/// </summary>
		[OracleFilterProperty(Context = 1u)]
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("TABLE_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("TABLE_KIND")]
		[OracleDisplayName("StrProperty_TableKind_DisplayName")]
		public OracleConditionValueTableKind Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}

	}
}
