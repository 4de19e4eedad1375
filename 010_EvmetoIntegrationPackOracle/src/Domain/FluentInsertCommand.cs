using System;
using System.Collections.Generic;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    /// <summary>
    /// Fluent command for building an Insert command against a Oracle database.
    /// </summary>
    public sealed class FluentInsertCommand : FluentOracleCommand, IFluentInsertCommand, IDatabaseCommand<object>
    {
        public FluentInsertCommand(SchemaTable table, IConnectionFactory connectionFactory, IActivityLogger logger)
            : base("Update Rows", table, connectionFactory, logger)
        {
        }

        /// <summary>
        /// Generates the SQL string for the insert command.
        /// </summary>
        public override string BuildCommandText()
        {
            // At least one column value is required; otherwise the statement would have an empty
            // column list.
            ThrowIfNotValuesSpecified();

            var columnNames = new List<string>();
            var valueTags = new List<string>();

            // Names and placeholders are added in the same loop, so the nth column always pairs
            // with the nth placeholder.
            foreach (KeyValuePair<string, object> current in Values)
            {
                string columnName = current.Key.EncloseInDoubleQuotes();
                columnNames.Add(columnName);

                string valueIndex = AddParameter(current.Value);
                valueTags.Add(":" + valueIndex);
            }

            string columnsExpression = string.Join(", ", columnNames);
            string valuesExpression = string.Join(", ", valueTags);
            return "INSERT INTO " + TableName + " (" + columnsExpression + ") VALUES (" + valuesExpression + ")";
        }

        public object Execute()
        {
            // The affected row count is discarded, and callers always receive DBNull.
            ExecuteNonQuery();
            return DBNull.Value;
        }

        /// <summary>
        /// Uses the data from the specified input collection to determine the values to INSERT.
        /// </summary>
        /// <param name="inputCollection">The collection containing the values.</param>
        /// <returns>The FluentInsertCommand instance.</returns>
        public IFluentInsertCommand WithValues(IInputCollection inputCollection)
        {
            if (inputCollection == null)
            {
                throw new ArgumentNullException(nameof(inputCollection));
            }

            // Values accumulate, so calling this twice adds the same columns a second time.
            AddValues(inputCollection);

            return this;
        }
    }
}
