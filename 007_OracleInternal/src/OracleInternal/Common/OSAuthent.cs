/*
 * Lists OS authentication modes 0 to 2, with Neither as the default.
 */
namespace OracleInternal.Common
{
  internal enum OSAuthent
  {
    Neither = 0,
    ClientUser = 1,
    ProxyUser = 2,
                    }
}
