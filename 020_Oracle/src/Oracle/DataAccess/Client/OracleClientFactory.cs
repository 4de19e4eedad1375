using System;
using System.Data.Common;

namespace Oracle.DataAccess.Client {
    /// <summary>
    /// The driver's provider factory, registered under the invariant name Oracle.DataAccess.Client;
    /// as a service provider it hands out the Entity Framework provider services.
    /// </summary>
    public sealed class OracleClientFactory : DbProviderFactory, IServiceProvider {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbCommand CreateCommand() { return new OracleCommand(); }
        public override DbCommandBuilder CreateCommandBuilder() { return new OracleCommandBuilder(); }
        public override DbConnection CreateConnection() { return new OracleConnection(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new OracleConnectionStringBuilder(); }
        public override DbDataAdapter CreateDataAdapter() { return new OracleDataAdapter(); }
        public override DbParameter CreateParameter() { return new OracleParameter(); }

        object IServiceProvider.GetService(Type serviceType) {
            return serviceType == typeof(DbProviderServices) ? EFOracleProviderServices.Instance : null;
        }
    }
}
