namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Oracle provider connection properties constants.
    /// </summary>
    static class OracleProviderConnectionPropertiesConstants
    {
        /// <summary>
        /// Native authentication for Members who dont have user Ids and passwords
        /// </summary>
        public const string s_vNativeAuthenticationUserId = "/";
        /// <summary>
        /// Aliasname for the local Database Alias
        /// </summary>
        public const string s_vLocalTNSAlias = "(Local Database)";

        /// <summary>
        /// The constant to display in the property grid for the Password property.
        /// </summary>
        public const string s_vSafePropertyString = "**********";

        /// <summary>
        /// Strings for the different DBA Privilege options.
        /// </summary>
        public const string s_vDefaultRole = "Default";
        /// <summary>
        /// "Default" is the DBA privilege choice that sets no elevated role; these two are the
        /// elevated roles.
        /// </summary>
        public const string s_vSysdbaRole = "SYSDBA";
        public const string s_vSysoperRole = "SYSOPER";
    }
}
