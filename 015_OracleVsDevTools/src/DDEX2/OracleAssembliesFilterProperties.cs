/*
 * Holds one shared set of filter values for assemblies: owner, name and file specification. The
 * base class picks these properties out by their filter attribute. The internal names are
 * upper-case column-style names, such as ASSEMBLY_NAME, rather than the generic Name used by some
 * other categories.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The only instance, created during type initialization. The constructor is protected, so
        /// all callers read and write this same object.
        /// </summary>
        public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected string m_vFileSpecification = string.Empty;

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
        /// Name is matched under ASSEMBLY_NAME. Its display-name key is shared with the other
        /// categories.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("ASSEMBLY_NAME")]        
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
        /// FileSpecification has its own display-name key and maps to FILE_SPEC. Its value is
        /// stored as given.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_AssemblyFileSpecification_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("FILE_SPEC")]        
        public string FileSpecification
        {
            get
            {
                return m_vFileSpecification;
            }
            set
            {
                m_vFileSpecification = value;
            }
        }

        #endregion
        
        protected OracleAssembliesFilterProperties()
        {
        }
    }
}
