/*
 * Defines a contract for custom types that convert to and from an object; each method receives the
 * connection in use and the object.
 */
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
  public interface IOracleCustomType
  {
    void FromCustomObject(OracleConnection con, object udt);

    void ToCustomObject(OracleConnection con, object udt);
  }
}
