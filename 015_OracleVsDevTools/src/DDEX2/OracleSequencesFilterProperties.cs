/*
 * Holds one shared set of filter values for sequences, with only an owner and a name. The base
 * class selects these properties by their filter attribute. Owner is the only property with a
 * non-default context.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The only instance, created during type initialization. Other code cannot build another,
        /// because the constructor is protected.
        /// </summary>
        public static OracleSequencesFilterProperties s_vSequencesFilterProperties = new OracleSequencesFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;

        #region Properties
        
        /// <summary>
        /// Owner has a filter context of 1 and is matched against OWNER; Name uses the default
        /// context.
        /// </summary>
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
        /// Name is matched under SEQUENCE_NAME and keeps the default context.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("SEQUENCE_NAME")]        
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
       
        #endregion
       
        protected OracleSequencesFilterProperties()
        {
        }
    }
}
