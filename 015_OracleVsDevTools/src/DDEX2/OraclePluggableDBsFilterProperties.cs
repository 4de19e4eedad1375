/*
 * Holds one shared set of filter values for pluggable databases: name, container ID, open mode and
 * a restricted flag. There is no Owner property, so no property here sets Context to 1, and all of
 * them carry the attribute's default context. The base class selects these properties by their
 * filter attribute.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OraclePluggableDBsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The only instance, built during type initialization through the protected constructor.
        /// </summary>
        public static OraclePluggableDBsFilterProperties s_vPluggableDBsFilterProperties = new OraclePluggableDBsFilterProperties();

        protected string m_vName = string.Empty;
        /// <summary>
        /// The container ID starts at zero, and the open mode starts as an empty string.
        /// </summary>
        protected decimal m_vContainerID = new decimal();
        protected string m_vOpenMode= string.Empty;
        /// <summary>
        /// Starts as false, because no initializer is given.
        /// </summary>
        protected bool m_vRestricted;

        #region Properties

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
        /// ContainerID is a decimal, so it holds a whole number without a fixed integer width.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_PluggableDBContainerID_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("ContainerID")]        
        public decimal ContainerID
        {
            get
            {
                return m_vContainerID;
            }
            set
            {
                m_vContainerID = value;
            }
        }

        /// <summary>
        /// OpenMode is free text. The setter accepts any string, without checking it against a list
        /// of modes.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_PluggableDBOpenMode_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("OpenMode")]        
        public string OpenMode
        {
            get
            {
                return m_vOpenMode;
            }
            set
            {
                m_vOpenMode = value;
            }
        }

        /// <summary>
        /// Restricted is a plain bool filter, stored as set.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_PluggableDBRestricted_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("Restricted")]        
        public bool Restricted
        {
            get
            {
                return m_vRestricted;
            }
            set
            {
                m_vRestricted = value;
            }
        }

        #endregion

        protected OraclePluggableDBsFilterProperties()
        {
        }
    }

}
