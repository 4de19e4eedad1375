/*
 * Holds one shared set of filter values for views: owner, name and view kind. The base class
 * selects these properties by their filter attribute. Owner is the one property with Context 1.
 * The others map to VIEW_NAME and VIEW_KIND.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Created once during type initialization. The constructor is protected, so all callers
        /// share this object.
        /// </summary>
        public static OracleViewsFilterProperties s_vViewsFilterProperties = new OracleViewsFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// With no initializer, the view kind starts at the enum's zero value. The table filter
        /// class, by contrast, sets its kind explicitly.
        /// </summary>
        protected OracleConditionValueViewKind m_vKind;

        #region Properties

        /// <summary>
        /// Owner has a filter context of 1 and is matched against OWNER; the other properties use
        /// the default context.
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
        /// Matched under VIEW_NAME, with the shared Name display key.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("VIEW_NAME")]        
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
        /// Kind is limited to the view-kind enum and is stored as given.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_ViewKind_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("VIEW_KIND")]        
        public OracleConditionValueViewKind Kind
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

        protected OracleViewsFilterProperties()
        {
        }
    }

}
