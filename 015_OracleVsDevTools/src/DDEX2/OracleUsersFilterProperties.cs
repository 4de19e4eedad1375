/*
 * Holds a shared filter for users. Its one property, Name, keeps the default context and is
 * matched under USER_NAME.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The only instance, created during type initialization through the protected constructor.
        /// </summary>
        public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties();

        protected string m_vName = string.Empty;

        #region Properties
        
        /// <summary>
        /// Uses its own UserName display key instead of the shared Name key.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_UserName_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("USER_NAME")]        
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
        
        protected OracleUsersFilterProperties()
        {
        }
    }
}
