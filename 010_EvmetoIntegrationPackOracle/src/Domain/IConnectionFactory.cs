/*
 * Contract for obtaining a connection from the Oracle managed driver through one factory method.
 */
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IConnectionFactory
    {
        OracleConnection CreateConnection();
    }
}
