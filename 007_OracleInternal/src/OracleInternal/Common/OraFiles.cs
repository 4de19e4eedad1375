/*
 * Lists configuration file kinds 0 to 2, with TnsNames as the default.
 */
namespace OracleInternal.Common
{
  internal enum OraFiles
  {
    TnsNames = 0,
    SqlNet = 1,
    Ldap = 2,
                    }
}
