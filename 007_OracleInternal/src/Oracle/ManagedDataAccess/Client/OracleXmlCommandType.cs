/*
 * Lists XML command kinds 0 to 4, where None is the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleXmlCommandType
  {
    None = 0,
    Query = 1,
    Insert = 2,
    Update = 3,
    Delete = 4,
                    }
}
