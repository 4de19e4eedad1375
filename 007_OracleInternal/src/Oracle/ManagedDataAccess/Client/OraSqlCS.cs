/*
 * Byte-sized codes 1 to 5, so zero matches no member.
 */
namespace Oracle.ManagedDataAccess.Client
{
    internal enum OraSqlCS : byte
    {
        SQLCS_IMPLICIT = 1,
        SQLCS_NCHAR = 2,
        SQLCS_EXPLICIT = 3,
        SQLCS_FLEXIBLE = 4,
        SQLCS_LIT_NULL = 5
    }
}
