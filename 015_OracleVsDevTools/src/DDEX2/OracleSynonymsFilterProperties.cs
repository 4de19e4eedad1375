/*
 * Holds one shared set of filter values for synonyms: the synonym's own owner and name, plus the
 * owner and name of the object it refers to. The base class selects these properties by their
 * filter attribute. Only the synonym's own Owner sets Context to 1. ReferencedObjectOwner keeps
 * the default context, even though it also names an owner.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Created once during type initialization. The constructor is protected, so every caller
        /// shares this object.
        /// </summary>
        public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected string m_vReferencedObjectName = string.Empty;
        protected string m_vReferencedObjectOwner = string.Empty;        

        #region Properties
        
        /// <summary>
        /// Owner uses Context 1 and maps to OWNER.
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
        /// Matched under SYNONYM_NAME.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("SYNONYM_NAME")]        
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
        /// The name of the referenced object maps to REFERENCED_NAME and is stored separately from
        /// the synonym's own name.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_SynonymReferencedName_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("REFERENCED_NAME")]        
        public string ReferencedObjectName
        {
            get
            {
                return m_vReferencedObjectName;
            }
            set
            {
                m_vReferencedObjectName = value;
            }
        }

        /// <summary>
        /// ReferencedObjectOwner uses the default context rather than Context 1, so the synonym's
        /// own Owner is the one property set apart by context.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_SynonymReferencedOwner_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("REFERENCED_OWNER")]        
        public string ReferencedObjectOwner
        {
            get
            {
                return m_vReferencedObjectOwner;
            }
            set
            {
                m_vReferencedObjectOwner = value;
            }
        }

        #endregion
      
        protected OracleSynonymsFilterProperties()
        {
        }
    }
}
