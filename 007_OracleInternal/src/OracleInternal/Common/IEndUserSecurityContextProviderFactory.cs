/*
 * Defines a factory contract that creates an end-user security context provider for a given
 * OracleConnection.
 */
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  internal interface IEndUserSecurityContextProviderFactory
  {
    IEndUserSecurityContextProvider CreateProvider(OracleConnection connection);
  }
}
