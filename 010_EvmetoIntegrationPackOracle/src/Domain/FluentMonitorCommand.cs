/*
 * Reads the rows that match a set of filters and, only when at least one is found, updates those
 * rows with the given values, running both statements on one connection inside one transaction.
 * Execute opens the connection, runs a FluentSelectCommand, then a FluentSetCommand built from the
 * same filters, commits, and returns the rows as dictionaries. Any exception rolls the transaction
 * back and is rethrown. Filters and Values are set through the fluent With methods before Execute,
 * and CommandTimeout is copied to both inner commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public sealed class FluentMonitorCommand : IFluentMonitorCommand
    {
        private readonly IConnectionFactory _connectionFactory;
        private readonly IActivityLogger _logger;
        /// <summary>
        /// Filters collected here are shared by the select and the update, so both statements
        /// address the same rows.
        /// </summary>
        private readonly List<IFilterCriteria> _filters = new List<IFilterCriteria>();

        public FluentMonitorCommand(SchemaTable schemaTable, IConnectionFactory connectionFactory, IActivityLogger logger)
        {
            SchemaTable = schemaTable ?? throw new ArgumentNullException(nameof(schemaTable));
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
        
        public int CommandTimeout { get; set; }

        public SchemaTable SchemaTable { get; }

        public IInputCollection Values { get; set; }

        public IEnumerable<IDictionary> Execute()
        {
            using (var connection = CreateConnection())
            {
                var transaction = connection.BeginTransaction();
                try
                {
                    // ToList drains the reader completely before the update runs on the same
                    // connection, and it keeps the rows available after the connection is
                    // disposed. A lazy sequence would run the query only after the using block had
                    // ended.
                    var rows = ExecuteSelectCommand(connection).ToList();
                    
                    // With no matching rows the update is skipped, and the empty list is still
                    // committed and returned.
                    if(rows.Any())
                    {
                        ExecuteSetCommand(connection);
                    }

                    transaction.Commit();
                    return rows;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        
        public IFluentMonitorCommand WithValues(IInputCollection inputCollection)
        {
            // Replaces any earlier values instead of merging with them. If Values is still null
            // when rows are found, FluentSetCommand.WithValues throws ArgumentNullException inside
            // Execute and the transaction is rolled back.
            Values = inputCollection;
            return this;
        }

        public IFluentMonitorCommand WithFilters(IEnumerable<IFilterCriteria> filters)
        {
            // Filters add up across calls; a null sequence makes AddRange throw
            // ArgumentNullException.
            _filters.AddRange(filters);
            return this;
        }

        private OracleCommand BuildSelectCommand(OracleConnection connection)
        {
            // Wraps the open connection so the select command uses it instead of obtaining another
            // one from the real factory.
            var connectionFactory = new SingleConnectionFactory(connection);
            var selectCommand = new FluentSelectCommand(SchemaTable, connectionFactory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
            selectCommand.WithFilters(_filters);
            selectCommand.WithLogContext("Monitor Rows");

            return selectCommand.BuildCommand(connection);
        }

        private OracleCommand BuildSetCommand(OracleConnection connection)
        {
            var command = new FluentSetCommand(SchemaTable, _connectionFactory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
            command.WithFilters(_filters);
            command.WithValues(Values);
            command.WithLogContext("Monitor Rows");
            
            return command.BuildCommand(connection);
        }

        private OracleConnection CreateConnection()
        {
            return _connectionFactory.CreateConnection();
        }
        
        private IEnumerable<IDictionary> ExecuteSelectCommand(OracleConnection connection)
        {
            using (var command = BuildSelectCommand(connection))
            {
                using (var reader = command.ExecuteReader())
                {
                    // Yielding keeps the command and reader open until the caller finishes
                    // enumerating, which Execute does at once with ToList.
                    foreach (DbDataRecord record in reader)
                        yield return TranformDataRecord(record);
                }
            }
        }
        
        private void ExecuteSetCommand(OracleConnection connection)
        {
            using (var command = BuildSetCommand(connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Database nulls become null, values of Date columns are unboxed to DateTime, and any
        /// other value passes through unchanged.
        /// </summary>
        private static object FormatValue(ColumnInfo columnInfo, object value)
        {
            if (value == null || value == DBNull.Value)
                return null;

            // The Oracle types must be handled explicitly.
            if (columnInfo.OracleDbType == OracleDbType.Date)
                return (DateTime)value;

            return value;
        }

        private IDictionary TranformDataRecord(DbDataRecord dataRecord)
        {
            var data = new Dictionary<string, object>();
            for (var n = 0; n < dataRecord.FieldCount; n++)
            {
                var columnName = dataRecord.GetName(n);
                var columnInfo = SchemaTable.GetColumn(columnName);

                data[columnName] = FormatValue(columnInfo, dataRecord.GetValue(n));
            }

            return data;
        }

        /// <summary>
        /// Connection factory that returns the same connection on every call.
        /// </summary>
        private sealed class SingleConnectionFactory : IConnectionFactory
        {
            private readonly OracleConnection _connection;

            public SingleConnectionFactory(OracleConnection connection)
            {
                _connection = connection;
            }

            public OracleConnection CreateConnection()
            {
                return _connection;
            }
        }
    }
}
