/*
 * Lists password authentication modes 0 to 2, with PasswordVerifier as the default.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OraclePasswordAuth
  {
    PasswordVerifier = 0,
    OciToken = 1,
    AzureToken = 2,
                    }
}
