/*
 * Holds a shared filter for roles. Its one property, Name, keeps the default context, because
 * roles have no Owner.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Created once during type initialization. The constructor is protected, so this field is
        /// the only instance.
        /// </summary>
        public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties();

        protected string m_vName = string.Empty;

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

        #endregion
        
        protected OracleRolesFilterProperties()
        {
        }
    }
}
