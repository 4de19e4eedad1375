/*
 * Holds one shared set of Java class filter values, Owner and Name, each a plain get/set tagged
 * for the base class's attribute-filtered property listing.
 */
using System;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleJavaClassesFilterProperties : OracleCategoryFilterProperties
	{
		// Fields
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;

		// Singletons
		public static OracleJavaClassesFilterProperties s_vJavaClassesFilterProperties = new OracleJavaClassesFilterProperties();

		// Constructors
		protected OracleJavaClassesFilterProperties()
		{
		}

		/// <summary>
		/// Owner alone sets Context to 1u on its filter attribute; Name uses the default.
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
		[OracleFilterPropertyInternalName("NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
	}
}
