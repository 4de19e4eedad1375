/*
 * Holds one shared set of filter values for tables: owner, name and table kind. The base class
 * selects these properties by their filter attribute. Owner is the one property with Context 1,
 * and the internal names are OWNER, TABLE_NAME and TABLE_KIND.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleTablesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The single instance, built during type initialization through the protected constructor.
        /// </summary>
        public static OracleTablesFilterProperties s_vTablesFilterProperties = new OracleTablesFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// Unlike the other enum-backed filters, the kind starts as Relational rather than the
        /// enum's zero value.
        /// </summary>
        protected OracleConditionValueTableKind m_vKind = OracleConditionValueTableKind.Relational;        

        #region Properties

        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        [OracleFilterPropertyAttribute(Context = 1u)]
        [OracleFilterPropertyInternalNameAttribute("OWNER")]        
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


        /// <summary>
        /// Matched under TABLE_NAME, with the shared Name display key.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("TABLE_NAME")]        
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
        
        /// <summary>
        /// Kind is limited to the values of the table-kind enum and is stored as given.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_TableKind_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("TABLE_KIND")]        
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

        #endregion

        protected OracleTablesFilterProperties()
        {
        }
    }

}
