/*
 * Upper-case connection-string key names for the Oracle provider, kept as constants so every
 * lookup or assignment of a setting uses one shared spelling.
 */
namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Oracle provider connection properties names.
    /// </summary>
    static class OracleProviderConnectionPropertiesNames
    {
        // Property name constants.
        public const string s_vConnectionLifeTimePropertyName       = "CONNECTION LIFETIME";
        public const string s_vConnectionTimeoutPropertyName        = "CONNECTION TIMEOUT";
        public const string s_vContextConnectionPropertyName        = "CONTEXT CONNECTION";
        /// <summary>
        /// Names the database to connect to; OracleProviderConnectionPropertiesConstants also
        /// defines a "(Local Database)" alias name.
        /// </summary>
        public const string s_vDataSourcePropertyName               = "DATA SOURCE";
        /// <summary>
        /// Its option strings, Default, SYSDBA and SYSOPER, are defined in
        /// OracleProviderConnectionPropertiesConstants.
        /// </summary>
        public const string s_vDBAPrivilegePropertyName             = "DBA PRIVILEGE";
        public const string s_vDecrPoolSizePropertyName             = "DECR POOL SIZE";
        public const string s_vEnlistPropertyName                   = "ENLIST";
        public const string s_vHAEventsPropertyName                 = "HA EVENTS";
        public const string s_vIncrPoolSizePropertyName             = "INCR POOL SIZE";
        public const string s_vLoadBalancingPropertyName            = "LOAD BALANCING";
        public const string s_vMaxPoolSizePropertyName              = "MAX POOL SIZE";
        public const string s_vMetadataPoolingPropertyName          = "METADATA POOLING";
        public const string s_vMinPoolSizePropertyName              = "MIN POOL SIZE";
        /// <summary>
        /// OracleProviderConnectionPropertiesConstants holds the masked string shown in the
        /// property grid for this property instead of its value.
        /// </summary>
        public const string s_vPasswordPropertyName                 = "PASSWORD";
        public const string s_vPersistSecurityInfoPropertyName      = "PERSIST SECURITY INFO";
        public const string s_vPoolingPropertyName                  = "POOLING";
        public const string s_vPromotableTransactionPropertyName    = "PROMOTABLE TRANSACTION";
        /// <summary>
        /// Proxy credentials are kept under keys separate from USER ID and PASSWORD.
        /// </summary>
        public const string s_vProxyPasswordPropertyName            = "PROXY PASSWORD";
        public const string s_vProxyUserIDPropertyName              = "PROXY USER ID";
        public const string s_vSelfTuningPropertyName               = "SELF TUNING";
        public const string s_vStatementCachePurgePropertyName      = "STATEMENT CACHE PURGE";
        public const string s_vStatementCacheSizePropertyName       = "STATEMENT CACHE SIZE";
        /// <summary>
        /// OracleProviderConnectionPropertiesConstants defines "/" as the user ID for native
        /// authentication, for users without a user ID and password.
        /// </summary>
        public const string s_vUserIDPropertyName                   = "USER ID";
        public const string s_vValidateConnectionPropertyName       = "VALIDATE CONNECTION";
    }
}
