/*
 * Source kind: Project is 0 and Database is 1.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    public enum OracleScSourceType
    {
        Project,
        Database
    }
}
