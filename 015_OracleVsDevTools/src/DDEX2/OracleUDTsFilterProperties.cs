/*
 * Holds one shared set of filter values for user-defined types: owner, name, type code and a
 * debug-compilation flag. The base class selects these properties by their filter attribute. The
 * flag maps to the same PLSQL_DEBUG internal name as the function, package and procedure filter
 * classes. The type code maps to TYPECODE.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Created once during type initialization. The constructor is protected, so this is the
        /// only instance.
        /// </summary>
        public static OracleUDTsFilterProperties s_vUDTsFilterProperties = new OracleUDTsFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// The type-code filter has no initializer, so it starts at the enum's zero value, and the
        /// debug flag below starts as false.
        /// </summary>
        protected OracleConditionValueUDTType m_vKind;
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
        /// Matched under TYPE_NAME.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]        
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("TYPE_NAME")]        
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
        /// The property is named Kind but is matched under TYPECODE, with the UDTTypeCode display
        /// key.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_UDTTypeCode_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("TYPECODE")]        
        public OracleConditionValueUDTType Kind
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

        /// <summary>
        /// A plain bool filter that shares its display key with the other debug-compilation flags.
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
        
        protected OracleUDTsFilterProperties()
        {
        }
    }

}
