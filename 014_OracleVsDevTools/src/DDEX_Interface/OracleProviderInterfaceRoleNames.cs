/*
 * Role name strings spelled exactly like the OracleProviderConnectionRoles members Default, SYSDBA
 * and SYSOPER.
 */
namespace Oracle.VsDevTools.DDEX_Interface
	{
    internal static class OracleProviderInterfaceRoleNames
    {
        public const string s_vDefaultRole = "Default";
        public const string s_vSysdbaRole = "SYSDBA";
        public const string s_vSysoperRole = "SYSOPER";
    }
	}
