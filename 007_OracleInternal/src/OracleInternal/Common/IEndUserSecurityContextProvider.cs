/*
 * Defines a contract for building an OracleEndUserSecurityContext asynchronously; BuildAsync
 * receives the CancellationToken that can stop the build.
 */
using System.Threading;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  internal interface IEndUserSecurityContextProvider
  {
    Task<OracleEndUserSecurityContext> BuildAsync(CancellationToken cancellationToken);
  }
}
