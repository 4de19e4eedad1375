/*
 * Holds one shared set of filter values for queue tables: owner, name and payload type. The base
 * class selects these properties by their filter attribute. Owner and Name map to the generic
 * internal names Schema and Name rather than column-style names.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Created once during type initialization. Because the constructor is protected, all
        /// callers share this instance.
        /// </summary>
        public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// Backs PayLoadType. With no initializer, it starts at the enum's zero value.
        /// </summary>
        protected OracleConditionValueQueueTablePayloadType m_vKind;

        #region Properties
        
        /// <summary>
        /// The only property with Context 1. It maps to Schema.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        [OracleFilterPropertyAttribute(Context = 1u)]
        [OracleFilterPropertyInternalNameAttribute("Schema")]        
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

        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("Name")]        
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
        /// The payload type is an enum, so only that enum's values can be stored. The setter does
        /// no further checking.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_QueueTablePayloadType_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("PayloadType")]        
        public OracleConditionValueQueueTablePayloadType PayLoadType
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
        
        protected OracleQueueTablesFilterProperties()
        {
        }
    }

}
