/*
 * Holds an empty internal class with only a parameterless constructor.
 */
namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderViewPropertyDescriptor
  {
    public OracleProviderViewPropertyDescriptor()
    {
    }
  }
}
