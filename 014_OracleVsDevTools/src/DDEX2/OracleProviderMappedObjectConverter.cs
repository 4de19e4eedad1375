/*
 * Declares OracleProviderMappedObjectConverter, an internal class with no members.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderMappedObjectConverter
    {
    }
}
