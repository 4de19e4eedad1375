/*
 * Builds and runs an Oracle UPDATE that sets the given input values, as bind parameters, on the
 * rows selected by the filters. WithValues and WithFilters add to the base command's state, and
 * BuildCommandText assembles the SQL from that state. Execute runs the statement and returns the
 * base's non-query result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public sealed class FluentSetCommand : FluentOracleCommand, IFluentSetCommand
    {
        public FluentSetCommand(SchemaTable table, IConnectionFactory connectionFactory, IActivityLogger logger)
            : base("Update Rows", table, connectionFactory, logger)
        {
        }

        public IFluentSetCommand WithValues(IInputCollection inputCollection)
        {
            if (inputCollection == null)
            {
                throw new ArgumentNullException(nameof(inputCollection));
            }

            AddValues(inputCollection);
            return this;
        }

        public IFluentSetCommand WithFilters(IEnumerable<IFilterCriteria> filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException(nameof(filters));
            }

            AddFilters(filters);
            return this;
        }

        public int Execute()
        {
            return ExecuteNonQuery();
        }

        public override string BuildCommandText()
        {
            var sb = new StringBuilder();

            // Create the expression to SET the values:
            var setExpr = GenerateSetClause();

            sb.AppendFormat(CultureInfo.InvariantCulture, "UPDATE {0} SET {1}", TableName, setExpr);

            var wherePredicate = GenerateWhereExpression();
            // With no filters the statement has no WHERE clause, so it updates every row of the
            // table.
            if (string.IsNullOrEmpty(wherePredicate))
            {
                return sb.ToString();
            }

            sb.AppendFormat(CultureInfo.InvariantCulture, " WHERE {0}", wherePredicate);

            return sb.ToString();
        }

        public IFluentSetCommand WithLogContext(string context)
        {
            if(string.IsNullOrEmpty(context))
            {
                throw new ArgumentException("The context cannot be null or empty");
            }

            LogContext = context;
            return this;
        }

        /// <summary>
        /// Each input becomes a quoted column assigned to a bind parameter, for example "STATUS" =
        /// :name, where the name is whatever AddParameter returns. Select is lazy, so AddParameter
        /// runs while string.Join enumerates, once per value and in the same order as the items.
        /// </summary>
        private string GenerateSetClause()
        {
            ThrowIfNotValuesSpecified();

            // "<Name>" = :<Parameter>
            var items = Values.Select(x =>
                {
                    var paramName = AddParameter(x.Value);
                    return $"{x.Key.EncloseInDoubleQuotes()} = :{paramName}";
                });

            return string.Join(", ", items);
        }
    }
}
