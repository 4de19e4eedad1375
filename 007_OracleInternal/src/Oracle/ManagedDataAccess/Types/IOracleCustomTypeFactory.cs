/*
 * Defines a factory contract whose CreateObject method returns an IOracleCustomType.
 */
namespace Oracle.ManagedDataAccess.Types
{
  public interface IOracleCustomTypeFactory
  {
    IOracleCustomType CreateObject();
  }
}
