/*
 * Holds a single property name string, IsCompiledWithDebug, as a constant.
 */
namespace Oracle.VsDevTools.DDEX2
{
    static class OracleProviderStringConstants
    {
        internal const string s_vIsCompiledWithDebug = "IsCompiledWithDebug";
    }
}
