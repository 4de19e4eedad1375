/*
 * Holds one shared set of filter values for packages: owner, name and a debug-compilation flag.
 * The base class selects these properties by their filter attribute. The internal names
 * OBJECT_NAME and PLSQL_DEBUG are the same as those in the function and procedure filter classes.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OraclePackagesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Created once during type initialization. Because the constructor is protected, every
        /// caller shares this one object.
        /// </summary>
        public static OraclePackagesFilterProperties s_vPackagesFilterProperties = new OraclePackagesFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// Starts as false, because no initializer is given.
        /// </summary>
        protected bool m_vCompiledWithDebugInformation;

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
        /// Matched under OBJECT_NAME. The display text comes from the shared Name resource key.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("OBJECT_NAME")]        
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
        /// A bool filter with no third state, stored exactly as set.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_IsCompiledWithDebug_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("PLSQL_DEBUG")]        
        public bool CompiledWithDebugInformation
        {
            get
            {
                return m_vCompiledWithDebugInformation;
            }
            set
            {
                m_vCompiledWithDebugInformation = value;
            }
        }

        #endregion

        protected OraclePackagesFilterProperties()
        {
        }
    }
}
