/*
 * Defines a contract for values that report whether they are null through the IsNull property.
 */
namespace Oracle.ManagedDataAccess.Types
{
  public interface INullable
  {
    bool IsNull { get; }
  }
}
