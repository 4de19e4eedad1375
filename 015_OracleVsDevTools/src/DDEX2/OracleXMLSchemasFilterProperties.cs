/*
 * Holds one shared set of filter values for XML schemas: owner, internal name, schema URL,
 * qualified schema URL, a scope value and a binary flag. The base class selects these properties
 * by their filter attribute. Owner alone uses Context 1. The others keep the default context and
 * map to internal names that mix generic and column-style forms.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The single instance, built during type initialization. The constructor is protected, so
        /// no other instance exists.
        /// </summary>
        public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// Both URL filters start empty and are plain strings. Neither setter checks their format.
        /// </summary>
        protected string m_vSchemaURL = string.Empty;
        protected string m_vQualifiedSchemaURL = string.Empty;
        /// <summary>
        /// The scope filter starts at its enum's zero value, and the binary flag starts as false,
        /// because neither has an initializer.
        /// </summary>
        protected OracleConditionValueXMLSchemaLocal m_vLocal;
        protected bool m_IsBinary;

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
        /// Uses its own XMLSchemaInternalName display key and maps to the generic internal name
        /// Name, not a column-style name.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_XMLSchemaInternalName_DisplayName")]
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
        /// SchemaURL and QualifiedSchemaURL are stored independently. Setting one does not change
        /// the other.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_XMLSchemaURL_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("SCHEMA_URL")]        
        public string SchemaURL
        {
            get
            {
                return m_vSchemaURL;
            }
            set
            {
                m_vSchemaURL = value;
            }
        }

        /// <summary>
        /// Maps to QUAL_SCHEMA_URL.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_XMLQualifiedSchemaURL_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("QUAL_SCHEMA_URL")]        
        public string QualifiedSchemaURL
        {
            get
            {
                return m_vQualifiedSchemaURL;
            }
            set
            {
                m_vQualifiedSchemaURL = value;
            }
        }
        
        /// <summary>
        /// The display key for Local is StrPropNameScope, which does not follow the
        /// StrProperty_..._DisplayName pattern used elsewhere. The property maps to LOCAL.
        /// </summary>
        [OracleDisplayNameAttribute("StrPropNameScope")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("LOCAL")]        
        public OracleConditionValueXMLSchemaLocal Local
        {
            get
            {
                return m_vLocal;
            }
            set
            {
                m_vLocal = value;
            }
        }
        /// <summary>
        /// IsBinary uses the StrIsBinary display key and the internal name IsBinary. It is a plain
        /// bool, stored as set.
        /// </summary>
        [OracleDisplayNameAttribute("StrIsBinary")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("IsBinary")]
        public bool IsBinary
        {
            get
            {
                return m_IsBinary;
            }
            set
            {
                m_IsBinary = value;
            }
        }
        #endregion
        
        protected OracleXMLSchemasFilterProperties()
        {
        }
    }
}
