/*
 * Holds the one filterable property of the roles category, Name. There is no Owner, so no property
 * here is marked Context = 1, and the base getter returns Name as a descriptor of the static
 * instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Summary description for OracleRolesFilterProperties.
	/// </summary>
	internal class OracleRolesFilterProperties :
        OracleCategoryFilterProperties
	{
        protected OracleRolesFilterProperties()
		{
		}
        public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties();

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
	}
}
