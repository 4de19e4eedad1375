/*
 * Lists the filterable properties of the tables category: owner, name and table kind. Each is
 * marked with the filter attribute, a display name and an internal name for the inherited
 * descriptor lookup on the shared instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Summary description for OracleTablesFilterProperties.
	/// </summary>
	internal class OracleTablesFilterProperties :
        OracleCategoryFilterProperties
	{
		protected OracleTablesFilterProperties()
		{		
		}
        public static OracleTablesFilterProperties s_vTablesFilterProperties = new OracleTablesFilterProperties();

        protected string m_vOwner = String.Empty;

        /// <summary>
        /// Only Owner carries Context = 1, and it maps to Schema.
        /// </summary>
        [
	        OracleFilterProperty(Context = 1),
	        OracleDisplayName("StrProperty_Owner_DisplayName"),
	        OracleFilterPropertyInternalName("Schema")
        ]
        public string Owner
        {
	        get { return m_vOwner; }
	        set { m_vOwner = value; }
        }

        protected string m_vName = String.Empty;

        [
	        OracleFilterProperty,
	        OracleDisplayName("StrProperty_Name_DisplayName"),
	        OracleFilterPropertyInternalName("Name")
        ]
        public string Name
        {
	        get { return m_vName; }
	        set { m_vName = value; }
        }

        /// <summary>
        /// Kind is set to start at Relational rather than left at the enum's default, so a fresh
        /// instance already holds that value.
        /// </summary>
        protected OracleConditionValueTableKind m_vKind = OracleConditionValueTableKind.Relational;

        [
	        OracleFilterProperty,
	        OracleDisplayName("StrProperty_TableKind_DisplayName"),
	        OracleFilterPropertyInternalName("Kind")
        ]
        public OracleConditionValueTableKind Kind
        {
	        get { return m_vKind; }
	        set { m_vKind = value; }
        }
    }
}
