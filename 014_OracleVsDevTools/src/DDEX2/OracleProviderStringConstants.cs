/*
 * Keeps the IsCompiledWithDebug name as a single internal constant.
 */
namespace Oracle.VsDevTools.DDEX2
	{
    internal static class OracleProviderStringConstants
    {
        internal const string s_vIsCompiledWithDebug = "IsCompiledWithDebug";
    }
	}
