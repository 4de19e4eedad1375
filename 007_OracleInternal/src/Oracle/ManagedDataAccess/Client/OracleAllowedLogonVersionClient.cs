/*
 * Lists client logon versions as consecutive values 0 to 5, ordered from Version8 up to
 * Version12a.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleAllowedLogonVersionClient
  {
    Version8 = 0,
    Version9 = 1,
    Version10 = 2,
    Version11 = 3,
    Version12 = 4,
    Version12a = 5,
                    }
}
