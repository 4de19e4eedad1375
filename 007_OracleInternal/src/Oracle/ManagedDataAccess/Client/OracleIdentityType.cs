/*
 * Lists identity column generation modes 0 to 2, with GeneratedAlways as the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleIdentityType
  {
    GeneratedAlways = 0,
    GeneratedByDefaultOnNull = 1,
    GeneratedByDefault = 2,
                    }
}
