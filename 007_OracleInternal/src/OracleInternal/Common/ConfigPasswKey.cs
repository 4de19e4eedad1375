/*
 * Lists keys for configuration passwords, 0 to 3, with Null as the default.
 */
namespace OracleInternal.Common
{
  internal enum ConfigPasswKey
  {
    Null = 0,
    MELTALINConnStr = 1,
    MELTALINPassw = 2,
    CommonPassw = 3,
                    }
}
