/*
 * Holds the one filterable property of the users category, Name, which has its own display name.
 * There is no Context-marked property, and the base getter reads Name on the static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Summary description for OracleUsersFilterProperties.
	/// </summary>
	internal class OracleUsersFilterProperties :
        OracleCategoryFilterProperties
	{
        protected OracleUsersFilterProperties()
		{
		}
        public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties();

        protected string m_vName = String.Empty;

        [
	        OracleFilterProperty,
	        OracleDisplayName("StrProperty_UserName_DisplayName"),
	        OracleFilterPropertyInternalName("Name")
        ]
        public string Name
        {
	        get { return m_vName; }
	        set { m_vName = value; }
        }
	}
}
