/*
 * Holds one shared set of view filter values, owner, name and kind, each a plain get/set tagged
 * for the base class's attribute-filtered property listing.
 */
using System;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
	{

		// Fields
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// No initializer, so Kind starts at the enum's zero value until a setter assigns it.
		/// </summary>
		protected OracleConditionValueViewKind m_vKind;

		// Singletons
		public static OracleViewsFilterProperties s_vViewsFilterProperties = new OracleViewsFilterProperties();

		// Constructors
		protected OracleViewsFilterProperties()
		{
		}

		/// <summary>
		/// Owner alone carries Context 1u; Name and Kind use the attribute's default.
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
		[OracleFilterPropertyInternalName("VIEW_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("VIEW_KIND")]
		[OracleDisplayName("StrProperty_ViewKind_DisplayName")]
		public OracleConditionValueViewKind Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}

	}
}
