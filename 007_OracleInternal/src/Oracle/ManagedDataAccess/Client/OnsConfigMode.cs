/*
 * Three modes, with Unspecified at zero as the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
    public enum OnsConfigMode
    {
        Unspecified = 0,
        local = 1,
        remote = 2
    }
}
