/*
 * Holds the provider-wide connection defaults and the parameter tables filled from sqlnet.ora,
 * ldap.ora and the application configuration. Each value is static, so every connection in the
 * process starts from the same set of defaults.
 */
using System;
using System.Collections;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>The provider-wide defaults a connection starts from, and the configuration files read for it.</summary>
  internal static partial class ConfigBaseClass
  {
    // Parameters of sqlnet.ora, ldap.ora and the application configuration, and which came from files.
    internal static Hashtable m_configParameters = new Hashtable(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Each table is built with StringComparer.OrdinalIgnoreCase, so a parameter name is found
    /// whatever its case.
    /// </summary>
    internal static Hashtable m_configParamFrSqlnetora = new Hashtable(StringComparer.OrdinalIgnoreCase);
    internal static Hashtable m_oracleConfigParameters = new Hashtable(StringComparer.OrdinalIgnoreCase);
    internal static Hashtable m_LDAPconfigParameters = new Hashtable(StringComparer.OrdinalIgnoreCase);
    internal static Hashtable m_LDAPCfParamFrAppConfig = new Hashtable(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Both locations are read from the environment once, when the class is first used. Each is
    /// null if its variable is not set, and a later change to the environment is not seen.
    /// </summary>
    internal static string m_TnsAdminLocation = Environment.GetEnvironmentVariable("TNS_ADMIN");
    internal static string m_LdapAdminLocation = Environment.GetEnvironmentVariable("LDAP_ADMIN");

    // Connection defaults.
    internal static bool m_BindByName;
    internal static int m_commandTimeout;
    /// <summary>
    /// The fields without an initializer start at the runtime defaults: false, 0 or null. The fetch
    /// size starts at 131072, the character sets at AL32UTF8 and AL16UTF16, and the transaction
    /// priority at Medium.
    /// </summary>
    internal static long m_FetchSize = 131072;
    internal static bool m_Pipelining;
    internal static string m_serviceRelocationTimeout;
    internal static bool m_bUseClientInitiatedCQN;
    internal static bool m_bSuppressGetDecimalInvalidCastException;
    internal static bool m_providerTypeNLSSensitiveToString;
    internal static bool m_openTelemetryTracing;
    internal static bool m_dbOpenTelemetryTracing;
    internal static string m_chunkMigrationTimeout;
    internal static bool s_bFromConfigCMCT;
    internal static bool s_bTimeoutInCMCT;
    internal static int cmctOffset;
    internal static OracleDatabaseCharset m_dbCharset = OracleDatabaseCharset.AL32UTF8;
    internal static OracleDatabaseNCharset m_dbNCharset = OracleDatabaseNCharset.AL16UTF16;
    internal static string m_connectionClass;
    internal static string m_appEdition;
    internal static bool m_bApptxnPriority;
    internal static OracleTransactionPriority m_transactionPriority = OracleTransactionPriority.Medium;
    internal static bool m_haEvents;
    internal static bool m_loadBalancing;
  }
}
