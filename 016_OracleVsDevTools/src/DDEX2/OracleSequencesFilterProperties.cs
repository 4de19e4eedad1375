/*
 * Lists the filterable properties of the sequences category, Owner and Name. The inherited getter
 * returns them as descriptors of the single static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Summary description for OracleSequencesFilterProperties.
	/// </summary>
	internal class OracleSequencesFilterProperties :
        OracleCategoryFilterProperties
	{
		protected OracleSequencesFilterProperties()
		{		
		}
        public static OracleSequencesFilterProperties s_vSequencesFilterProperties = new OracleSequencesFilterProperties();

        protected string m_vOwner = String.Empty;

        /// <summary>
        /// Only Owner sets Context = 1, and it maps to the internal name Schema.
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

        /// <summary>
        /// Both string fields start empty rather than null.
        /// </summary>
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
