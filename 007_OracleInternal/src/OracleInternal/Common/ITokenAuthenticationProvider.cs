/*
 * Defines a contract that obtains an OracleAccessToken from a TokenConfiguration.
 */
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  internal interface ITokenAuthenticationProvider
  {
    OracleAccessToken GetAccessToken(TokenConfiguration tokenAuthentication);
  }
}
