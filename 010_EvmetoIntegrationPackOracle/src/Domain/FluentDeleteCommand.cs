using System.Collections.Generic;
using Evmeto.IntegrationPack.Oracle.Data;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    /// <summary>
    /// Fluent command for building a delete/truncate command against a Oracle database.
    /// </summary>
    public sealed class FluentDeleteCommand : FluentOracleCommand, IFluentDeleteCommand, IDatabaseCommand<int>
    {
        public FluentDeleteCommand(SchemaTable table, IConnectionFactory connectionFactory, IActivityLogger logger)
            : base("Delete Rows", table, connectionFactory, logger)
        {
        }

        /// <summary>
        /// Generates the SQL string for the delete command.
        /// </summary>
        public override string BuildCommandText()
        {
            // With no filters, the whole table is truncated instead of deleted row by row. In
            // Oracle TRUNCATE is DDL: it commits implicitly, cannot be rolled back, and does not
            // report a count of removed rows.
            if (!AnyFilters)
            {
                return "TRUNCATE TABLE " + TableName;
            }

            // Only reached when at least one filter exists, so the WHERE clause is never empty.
            string whereExpression = GenerateWhereExpression();
            return "DELETE FROM " + TableName + " WHERE " + whereExpression;
        }

        /// <summary>
        /// Sets the filters.
        /// </summary>
        /// <param name="filters">The filters.</param>
        public IFluentDeleteCommand WithFilters(IEnumerable<IFilterCriteria> filters)
        {
            AddFilters(filters);
            return this;
        }

        /// <summary>
        /// Executes the delete command.
        /// </summary>
        /// <returns>Number of rows updated.</returns>
        public int Execute()
        {
            return ExecuteNonQuery();
        }
    }
}
