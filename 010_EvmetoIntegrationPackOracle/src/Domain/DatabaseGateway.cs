/*
 * Gives Orchestrator activities one entry point to an Oracle schema. It lists tables, views and
 * stored procedures, describes and runs procedures, and creates fluent delete, insert, update,
 * select and monitor commands. Every operation asks the connection factory for a fresh open
 * connection and disposes it when done. The listing methods are lazy iterators, so their
 * connection stays open until enumeration ends. Each fluent command is built on the column
 * metadata that GetSchemaTable reads for the named table, and receives the gateway's logger and
 * current CommandTimeout.
 */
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
    /// <inheritdoc />
    public class DatabaseGateway : IDatabaseGateway
    {
        /// <summary>
        /// Seconds, since the fluent commands copy it into OracleCommand.CommandTimeout.
        /// </summary>
        public const int DefaultCommandTimeout = 30;

        private readonly IConnectionFactory _factory;
        private readonly IActivityLogger _logger;

        /// <summary>
        /// Read when each fluent command is created, so changing it later does not affect commands
        /// already handed out.
        /// </summary>
        public int CommandTimeout { get; set; } = DefaultCommandTimeout;

        public DatabaseGateway(IConnectionFactory factory, IActivityLogger logger)
        {
            _factory = factory;
            _logger = logger;
        }

        /// <inheritdoc />
        public OracleConnection CreateConnection()
        {
            return _factory.CreateConnection();
        }

        /// <inheritdoc />
        public bool ShowAllTables { get; set; }

        /// <inheritdoc />
        public IFluentDeleteCommand DeleteFrom(string tableName)
        {
            // GetSchemaTable runs here, over its own connection, before the command object exists;
            // the other factory methods below follow the same pattern.
            return new FluentDeleteCommand(GetSchemaTable(tableName), _factory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
        }

        /// <inheritdoc />
        public IFluentInsertCommand InsertInto(string tableName)
        {
            return new FluentInsertCommand(GetSchemaTable(tableName), _factory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
        }

        /// <inheritdoc />
        public IFluentSetCommand Update(string tableName)
        {
            return new FluentSetCommand(GetSchemaTable(tableName), _factory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
        }

        /// <inheritdoc />
        public IFluentSelectCommand SelectFrom(string tableName)
        {
            return new FluentSelectCommand(GetSchemaTable(tableName), _factory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
        }

        /// <inheritdoc />
        public IFluentMonitorCommand MonitorAndUpdate(string tableName)
        {
            return new FluentMonitorCommand(GetSchemaTable(tableName), _factory, _logger)
            {
                CommandTimeout = CommandTimeout
            };
        }

        /// <inheritdoc />
        public IEnumerable<string> GetTableNames()
        {
            // Because of yield return, nothing runs until the caller first enumerates; the
            // connection and reader then stay open until the loop finishes or the enumerator is
            // disposed.
            using (OracleConnection connection = CreateConnection())
            {
                using (OracleCommand command = connection.CreateCommand())
                {
                    if (ShowAllTables)
                    {
                        // ALL_TABLES spans owners, so each name is qualified with its owner. Rows
                        // are ordered by table name only, so tables from different owners
                        // interleave.
                        command.CommandText = "SELECT OWNER, TABLE_NAME FROM ALL_TABLES ORDER BY TABLE_NAME ASC";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                yield return Strings.GetQualifiedName(reader.GetString(0), reader.GetString(1));
                            }
                        }
                    }
                    else
                    {
                        // USER_TABLES holds only the current user's tables, which are returned
                        // unqualified.
                        command.CommandText = "SELECT TABLE_NAME FROM USER_TABLES ORDER BY TABLE_NAME ASC";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                yield return reader.GetString(0);
                            }
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> GetViewNames()
        {
            using (OracleConnection connection = CreateConnection())
            {
                using (OracleCommand command = connection.CreateCommand())
                {
                    // Same split as GetTableNames: ALL_VIEWS gives owner-qualified names, and
                    // USER_VIEWS gives the current user's views unqualified.
                    if (ShowAllTables)
                    {
                        command.CommandText =
                            "SELECT OWNER, VIEW_NAME FROM ALL_VIEWS ORDER BY VIEW_NAME ASC";

                        using (OracleDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                yield return Strings.GetQualifiedName(reader.GetString(0), reader.GetString(1));
                            }
                        }
                    }
                    else
                    {
                        command.CommandText =
                            "SELECT VIEW_NAME FROM USER_VIEWS ORDER BY VIEW_NAME ASC";

                        using (OracleDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                yield return reader.GetString(0);
                            }
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> GetViewAndTableNames()
        {
            // ToList runs both iterators to completion, one after the other, each on its own
            // connection. Each query is sorted separately, so the merged list is sorted again with
            // the default string comparer. A table and a view with the same name both appear.
            List<string> allNames = GetTableNames()
                .Concat(GetViewNames())
                .ToList();

            allNames.Sort();
            return allNames;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetProcedureNames()
        {
            using (OracleConnection connection = CreateConnection())
            {
                using (OracleCommand command = connection.CreateCommand())
                {
                    // Lists only procedures owned by the current user whose object type is
                    // PROCEDURE; ShowAllTables is not consulted here.
                    command.CommandText =
                        "SELECT OBJECT_NAME FROM USER_PROCEDURES WHERE OBJECT_TYPE = 'PROCEDURE' ORDER BY OBJECT_NAME ASC";

                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            yield return reader.GetString(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets information about the specified stored procedure.
        /// </summary>
        /// <param name="name">Name of the stored procedure.</param>
        /// <returns>A <see cref="ProcedureInfo"/>
        /// instance describing the stored procedure.</returns>
        public ProcedureInfo GetProcedure(string name)
        {
            using (OracleConnection connection = CreateConnection())
            {
                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = GetSelectParameterText();
                    // The name is bound to :ProcedureName rather than placed in the SQL text.
                    command.AddInputParameter("ProcedureName", name);

                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        // The ProcedureInfo keeps the name as passed and takes its parameters from
                        // the argument rows read here.
                        var procedure = new ProcedureInfo(name);
                        procedure.Load(reader);
                        return procedure;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the stored procedure.
        /// </summary>
        public ProcedureResult RunProcedure(string name, IInputCollection inputs)
        {
            using (OracleConnection connection = CreateConnection())
            {
                // The parameter list is looked up first, over a second connection that
                // GetProcedure opens and closes by itself.
                ProcedureInfo procedure = GetProcedure(name);

                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // With CommandType.StoredProcedure, the command text is just the procedure
                    // name.
                    command.CommandText = procedure.Name;

                    var outputParameters = new List<DbParameter>();

                    // Input and in/out parameters receive input values here. In/out parameters are
                    // added once, switched to in/out direction and also collected as outputs.
                    foreach (ParameterInfo parameter in procedure.Parameters
                        .Where(x => x.Direction != ParameterDirection.Output)) 
                    {
                        DbParameter parameterInCommand = command.AddInputParameter(parameter);
                        // Each value is taken from the activity inputs matched to this parameter.
                        parameterInCommand.Value = inputs.GetParameterValue(parameter);
                        if (parameter.Direction == ParameterDirection.InputOutput)
                        {
                            parameterInCommand.Direction = ParameterDirection.InputOutput;
                            outputParameters.Add(parameterInCommand);
                        }
                    }

                    // Output-only parameters are added after all inputs and appended to the same
                    // list. outputParameters therefore holds the in/out ones first, then the
                    // outputs; the provider fills in their values when the command runs.
                    outputParameters.AddRange(procedure.Parameters
                        .Where(x => x.Direction == ParameterDirection.Output)
                        .Select(parameter => command.AddOutputParameter(parameter)));

                    var resultSet = new List<string>();

                    // Only the reader's first result set is read, and each row becomes one string
                    // through ToCsv. A procedure that returns no rows leaves resultSet empty.
                    using (OracleDataReader singleResult = command.ExecuteReader())
                    {
                        resultSet.AddRange(singleResult
                            .Cast<IDataRecord>()
                            .Select(record => record.ToCsv()));
                    }

                    return new ProcedureResult(0, outputParameters, resultSet);
                }
            }
        }

        private static string GetSelectParameterText()
        {
            // Joins the current user's arguments to the current user's procedures by OBJECT_ID. It
            // returns the name, data type and direction of each argument of the procedure bound to
            // :ProcedureName.
            return "SELECT ARGUMENT_NAME, DATA_TYPE, IN_OUT FROM USER_ARGUMENTS, " +
                "USER_PROCEDURES WHERE USER_ARGUMENTS.OBJECT_ID = USER_PROCEDURES.OBJECT_ID " +
                "AND USER_PROCEDURES.OBJECT_NAME = :ProcedureName";
        }

        public SchemaTable GetSchemaTable(string name)
        {
            using (OracleConnection connection = CreateConnection())
            {
                OracleCommand command = connection.CreateCommand();
                // The table name cannot be a bind variable, so it passes through GetSafeTableName
                // before it is formatted into the text.
                command.CommandText = Strings.FormatInvariant("SELECT * FROM {0}", Strings.GetSafeTableName(name));

                // SchemaOnly returns column metadata without fetching any rows.
                using (OracleDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    // The SchemaTable keeps the name as passed and loads its columns from the
                    // reader's schema DataTable.
                    var table = new SchemaTable(name);
                    table.Load(reader.GetSchemaTable());
                    return table;
                }
            }
        }
    }
}
