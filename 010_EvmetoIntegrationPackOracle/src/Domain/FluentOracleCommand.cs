/*
 * Base for the fluent Oracle commands. It collects filter criteria and column values and turns
 * them into SQL with named bind variables P0, P1 and so on. A subclass's BuildCommandText writes
 * the text and, while doing so, registers each value through AddParameter. BuildCommand calls it
 * before AddParametersTo, so every name in the text has a bound value. ExecuteNonQuery and
 * ExecuteQuery each open a fresh connection, build and log the command on it, and dispose
 * everything when done. Filters map each Relation to one SQL comparison: null equality becomes IS
 * NULL tests, and LIKE wildcards are escaped where needed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    /// <summary>
    /// Base class for building Oracle fluent commands
    /// </summary>
    public abstract class FluentOracleCommand
    {
        private readonly IConnectionFactory _connectionFactory;
        private readonly IActivityLogger _logger;
        /// <summary>
        /// Maps each bind-variable name to its value. It is filled while BuildCommandText runs and
        /// copied onto the command afterwards; keys stay unique because each name comes from the
        /// counter.
        /// </summary>
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        /// <summary>
        /// Appended to by every AddFilters call; GenerateWhereExpression joins them with AND.
        /// </summary>
        private readonly List<IFilterCriteria> _filters = new List<IFilterCriteria>();

        /// <summary>
        /// Column name and value pairs, filled by AddValues in schema column order.
        /// </summary>
        protected IList<KeyValuePair<string, object>> Values { get; } = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// Next suffix for AddParameter. It is never reset, so names keep counting up if the text
        /// is built more than once.
        /// </summary>
        private int _parameterIndex;

        /// <summary>
        /// Initializes a new <see cref="FluentOracleCommand"/> instance.
        /// </summary>
        protected FluentOracleCommand(string context, SchemaTable schemaTable, IConnectionFactory connectionFactory, IActivityLogger logger)
        {
            // All four dependencies are required; a null for any of them throws at construction.
            LogContext = context ?? throw new ArgumentNullException(nameof(context));
            SchemaTable = schemaTable ?? throw new ArgumentNullException(nameof(schemaTable));
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Gets the name of the operation.
        /// </summary>
        /// <value>Name of the operation.</value>
        public string LogContext { get; protected set; }

        /// <summary>
        /// Lets a subclass pick a different statement when there are no filters, as the delete
        /// command does by issuing TRUNCATE TABLE.
        /// </summary>
        protected bool AnyFilters => _filters.Any();

        /// <summary>
        /// Gets or sets the number of seconds before the operation should abandon.
        /// </summary>
        public int CommandTimeout { get; set; }

        /// <summary>
        /// Gets the information about the table the command will be executed against.
        /// </summary>
        protected SchemaTable SchemaTable { get; }

        /// <summary>
        /// Gets the name of the table, correctly escaped and quoted for Oracle.
        /// </summary>
        /// <value>Full name of the table.</value>
        protected string TableName => SchemaTable.SafeTableName;

        /// <summary>
        /// Builds the Oracle command from the state of the fluent command.
        /// </summary>
        public OracleCommand BuildCommand(OracleConnection connection)
        {
            OracleCommand command = connection.CreateCommand();
            // Parameters are added from a dictionary, whose order need not match the order of the
            // names in the text; binding by name makes that order irrelevant.
            command.BindByName = true;
            command.CommandTimeout = CommandTimeout;

            // Must run before AddParametersTo, because building the text is what registers the
            // parameters.
            string queryText = BuildCommandText();
            command.CommandText = queryText;

            // The logged text shows the :Pn placeholders, not the bound values.
            LogInfo(command.CommandText);

            AddParametersTo(command);

            // The caller owns the returned command and disposes it.
            return command;
        }

        /// <summary>
        /// Builds the text of the command.
        /// </summary>
        public abstract string BuildCommandText();

        /// <summary>
        /// Adds the filters to the command.
        /// </summary>
        protected void AddFilters(IEnumerable<IFilterCriteria> filters)
        {
            _filters.AddRange(filters);
        }

        protected string AddParameter(object value)
        {
            // On a fresh command, the first call returns "P0" and the next returns "P1"; callers
            // put a colon in front to write :P0 in the SQL.
            string parameterIndex = $"P{_parameterIndex}";
            _parameterIndex++;

            _parameters[parameterIndex] = value;
            return parameterIndex;
        }

        /// <summary>
        /// Adds the values.
        /// </summary>
        /// <param name="inputCollection">The input collection.</param>
        protected void AddValues(IInputCollection inputCollection)
        {
            // Walks the schema columns rather than the inputs, so values follow column order and
            // inputs that match no column are ignored.
            foreach (ColumnInfo column in SchemaTable.Columns)
            {
                if (inputCollection.TryGetColumnValue(column, out object value))
                {
                    Values.Add(new KeyValuePair<string, object>(column.ColumnName, value));
                }
            }
        }

        /// <summary>
        /// Creates an open Oracle connection.
        /// </summary>
        /// <returns>A connection to Oracle.</returns>
        protected OracleConnection CreateConnection()
        {
            return _connectionFactory.CreateConnection();
        }

        /// <summary>
        /// Executes the composed Oracle command and returns the integer result.
        /// </summary>
        protected int ExecuteNonQuery()
        {
            // The connection and command are disposed once the row count is returned or an
            // exception leaves.
            using (OracleConnection connection = CreateConnection())
            {
                using (OracleCommand command = BuildCommand(connection))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        protected IEnumerable<IDataRecord> ExecuteQuery()
        {
            // Lazy: the connection opens on first enumeration and stays open, with the reader,
            // until the loop ends or the enumerator is disposed.
            using (OracleConnection connection = CreateConnection())
            {
                using (OracleCommand command = BuildCommand(connection))
                {
                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        foreach (IDataRecord record in reader)
                        {
                            yield return record;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates the safe, comma-separated columns expression.
        /// </summary>
        /// <returns>A string containing the expression.</returns>
        protected string GenerateColumnsExpression()
        {
            // Every column in the schema, each quoted, in schema order.
            IEnumerable<string> names = SchemaTable.Columns.Select(column =>
                column.ColumnName.EncloseInDoubleQuotes());
            return string.Join(", ", names);
        }

        /// <summary>
        /// Generates the filter expression from the list of filters.
        /// </summary>
        protected string GenerateWhereExpression()
        {
            // Gives an empty string when there are no filters, so callers check AnyFilters first.
            // Each filter also registers its parameters as it is turned into text.
            return string.Join(" AND ", _filters.Select(GenerateFilterExpression));
        }

        /// <summary>
        /// Logs the information.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void LogInfo(string message)
        {
            // For example, a delete with no filters logs "Delete Rows: TRUNCATE TABLE " followed
            // by the table name.
            var fullMessage = $"{LogContext}: {message}";
            _logger.LogError(fullMessage);
        }

        protected void ReportWarning(string summary, string format, params object[] arguments)
        {
            _logger.ReportWarning(summary, format, arguments);
        }

        protected void ThrowIfNotValuesSpecified()
        {
            // Thrown before any SQL is built, so an insert with no matched columns never reaches
            // the database.
            if (!Values.Any())
            {
                throw new ArgumentException("You must assign a value to at least one column n the table");
            }
        }

        private void AddParametersTo(OracleCommand command)
        {
            foreach (KeyValuePair<string, object> element in _parameters)
            {
                // Each dictionary entry becomes one named input parameter.
                command.AddInputParameter(element.Key, element.Value);
            }
        }

        private string Contains(string id, object value)
        {
            // The value is wrapped in % on both sides and bound as one parameter. For "abc" as the
            // first parameter, the bound value is "%abc%" and the text is id LIKE :P0. When the
            // string holds characters that need escaping, they are escaped, and the ESCAPE clause
            // names backslash as the pattern's escape character so they match literally.
            string valueAsString = value.ToString();
            bool escapeRequired = valueAsString.IsEscapeRequired();
            string escapedValue = escapeRequired
                ? valueAsString.EscapeWildcards()
                : valueAsString;

            string valueIndex = AddParameter(string.Concat("%", escapedValue, "%"));
            string expression = id + " LIKE :" + valueIndex;

            if (escapeRequired)
            {
                return expression + " ESCAPE '\\'";
            }

            return expression;
        }

        private string DoesNotContain(string id, object value)
        {
            // Same steps as Contains but with NOT LIKE, so rows holding the text anywhere are
            // excluded.
            string valueAsString = value.ToString();
            bool escapeRequired = valueAsString.IsEscapeRequired();
            string escapedValue = escapeRequired
                ? valueAsString.EscapeWildcards()
                : valueAsString;

            string valueIndex = AddParameter(string.Concat("%", escapedValue, "%"));
            string expression = id + " NOT LIKE :" + valueIndex;

            if (escapeRequired)
            {
                return expression + " ESCAPE '\\'";
            }

            return expression;
        }

        private string DoesNotEqual(string id, object value)
        {
            // A comparison with NULL is never true in SQL, so DBNull becomes IS NOT NULL instead
            // of a bound parameter.
            if (value == DBNull.Value)
            {
                return id + " IS NOT NULL";
            }

            string valueIndex = AddParameter(value);
            return id + " <> :" + valueIndex;
        }

        private string DoesNotMatch(string id, object value)
        {
            // The value is bound unchanged, so any % or _ it holds acts as a wildcard, and no
            // ESCAPE clause is added.
            string valueIndex = AddParameter(value);
            return id + " NOT LIKE :" + valueIndex;
        }

        private string EndsWith(string id, object value)
        {
            string valueAsString = value.ToString();
            bool escapeRequired = valueAsString.IsEscapeRequired();
            string escapedValue = escapeRequired
                ? valueAsString.EscapeWildcards()
                : valueAsString;

            // Only a leading % is added, so "abc" is bound as "%abc" and matches values ending in
            // abc.
            string valueIndex = AddParameter(string.Concat("%", escapedValue));
            string expression = id + " LIKE :" + valueIndex;

            if (escapeRequired)
            {
                return expression + " ESCAPE '\\'";
            }

            return expression;
        }

        private string EqualTo(string id, object value)
        {
            // A column never equals a bound NULL in SQL, so DBNull becomes IS NULL.
            if (value == DBNull.Value)
            {
                return id + " IS NULL";
            }

            string valueIndex = AddParameter(value);
            return id + " = :" + valueIndex;
        }

        private string GenerateFilterExpression(IFilterCriteria filterCriteria)
        {
            // The filter name is quoted for the SQL text but looked up unquoted in the schema to
            // find its column.
            string name = filterCriteria.Name.EncloseInDoubleQuotes();
            ColumnInfo column = GetColumn(filterCriteria.Name);
            // The criteria value is converted to the column's OracleDbType before it is bound.
            object valueAsObject = filterCriteria.Value.GetValue(column.OracleDbType);

            switch (filterCriteria.Relation)
            {
                case Relation.EqualTo:
                    return EqualTo(name, valueAsObject);

                case Relation.DoesNotEqual:
                    return DoesNotEqual(name, valueAsObject);

                case Relation.LessThan:
                    return LessThan(name, valueAsObject);

                case Relation.LessThanOrEqualTo:
                    return LessThanOrEqualTo(name, valueAsObject);

                case Relation.GreaterThan:
                    return GreaterThan(name, valueAsObject);

                case Relation.GreaterThanOrEqualTo:
                    return GreaterThanOrEqualTo(name, valueAsObject);

                case Relation.Matches:
                    return Matches(name, valueAsObject);

                case Relation.DoesNotMatch:
                    return DoesNotMatch(name, valueAsObject);

                case Relation.StartsWith:
                    return StartsWith(name, valueAsObject);

                case Relation.EndsWith:
                    return EndsWith(name, valueAsObject);

                case Relation.Contains:
                    return Contains(name, valueAsObject);

                case Relation.DoesNotContain:
                    return DoesNotContain(name, valueAsObject);
            }

            // Reached only for a Relation value not handled by the switch.
            throw new ArgumentOutOfRangeException(nameof(filterCriteria.Relation));
        }

        private ColumnInfo GetColumn(string name)
        {
            return SchemaTable.GetColumn(name);
        }

        private string GreaterThan(string id, object value)
        {
            // This and the other three range comparisons bind the converted value and differ only
            // in the operator.
            string valueIndex = AddParameter(value);
            return id + " > :" + valueIndex;
        }

        private string GreaterThanOrEqualTo(string id, object value)
        {
            string valueIndex = AddParameter(value);
            return id + " >= :" + valueIndex;
        }

        private string LessThan(string id, object value)
        {
            string valueIndex = AddParameter(value);
            return id + " < :" + valueIndex;
        }

        private string LessThanOrEqualTo(string id, object value)
        {
            string valueIndex = AddParameter(value);
            return id + " <= :" + valueIndex;
        }

        private string Matches(string id, object value)
        {
            // Bound unchanged, so the caller's own % and _ wildcards apply.
            string valueIndex = AddParameter(value);
            return id + " LIKE :" + valueIndex;
        }

        private string StartsWith(string id, object value)
        {
            string valueAsString = value.ToString();
            bool escapeRequired = valueAsString.IsEscapeRequired();
            string escapedValue = escapeRequired
                ? valueAsString.EscapeWildcards()
                : valueAsString;

            // Only a trailing % is added: "abc" is bound as "abc%" and matches values starting
            // with abc.
            string valueIndex = AddParameter($"{escapedValue}%");
            string expression = $"{id} LIKE :{valueIndex}";

            if (escapeRequired)
            {
                return expression + " ESCAPE '\\'";
            }

            return expression;
        }
    }
}
