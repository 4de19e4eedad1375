/*
 * Builds and runs an Oracle SELECT over a schema table, with optional filters, a single ORDER BY
 * column, and row limiting through OFFSET and FETCH. The fluent methods only record settings in
 * fields. BuildCommandText turns those settings into SQL, and Execute maps each record returned by
 * the base query to a dictionary of column names and values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public sealed class FluentSelectCommand : FluentOracleCommand, IFluentSelectCommand
    {
        private string _orderBy;
        /// <summary>
        /// Row limit set by TopRows or TopPercentRows; the last of those calls wins, and _byPercent
        /// records which one it was.
        /// </summary>
        private int? _top;
        private int? _offset;
        private bool _byPercent;
        private bool _withTies;
        private bool _ascending;

        public FluentSelectCommand(SchemaTable table, IConnectionFactory connectionFactory, IActivityLogger logger)
            : base("Select Rows", table, connectionFactory, logger)
        {
        }

        public IFluentSelectCommand TopRows(int value)
        {
            _top = value;
            _byPercent = false;
            return this;
        }

        public IFluentSelectCommand TopPercentRows(int value)
        {
            _top = value;
            _byPercent = true;
            return this;
        }

        public IFluentSelectCommand Offset(int value)
        {
            _offset = value;
            return this;
        }

        public IFluentSelectCommand WithTies(bool value = true)
        {
            _withTies = value;
            return this;
        }

        /// <summary>
        /// Only one sort column is kept: a later AcendingOrderBy or DescendingOrderBy replaces both
        /// the column and the direction.
        /// </summary>
        public IFluentSelectCommand AcendingOrderBy(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The name cannot be null or empty.");
            }

            _ascending = true;
            _orderBy = name;

            return this;
        }

        public IFluentSelectCommand DescendingOrderBy(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The name cannot be null or empty.");
            }

            _ascending = false;
            _orderBy = name;

            return this;
        }

        public IFluentSelectCommand WithFilters(IEnumerable<IFilterCriteria> filters)
        {
            if(filters == null)
            {
                throw new ArgumentNullException(nameof(filters));
            }

            AddFilters(filters);
            return this;
        }

        public IEnumerable<IDictionary> Execute()
        {
            // Select is deferred, so records are converted only as the caller enumerates the
            // result.
            return ExecuteQuery()
                .Select(TranformDataRecord);
        }

        public IFluentSelectCommand WithLogContext(string context)
        {
            if(string.IsNullOrEmpty(context))
            {
                throw new ArgumentException("The context cannot be null or empty");
            }

            LogContext = context;
            return this;
        }

        /// <summary>
        /// If two fields share a name, the later value overwrites the earlier one in the
        /// dictionary.
        /// </summary>
        private IDictionary TranformDataRecord(IDataRecord dataRecord)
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

        public override string BuildCommandText()
        {
            var sb = new StringBuilder();
            var columnExpr = string.Join(", ", GenerateColumnsExpression());

            // http://docs.oracle.com/javadb/10.8.3.0/ref/rrefsqlj31783.html#rrefsqlj31783__rrefsqlj37860
            sb.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", columnExpr, TableName);

            var wherePredicate = GenerateWhereExpression();
            if(!string.IsNullOrEmpty(wherePredicate))
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " WHERE {0}", wherePredicate);
            }
            if(!string.IsNullOrEmpty(_orderBy))
            {
                // The column name is wrapped in double quotes unless it already has them, which
                // makes Oracle match it case-sensitively.
                sb.AppendFormat(CultureInfo.InvariantCulture, " ORDER BY {0} {1}", _orderBy.EncloseInDoubleQuotes(), _ascending ? "ASC" : "DESC");
            }

            // Return if TOP is not supplied; an OFFSET still applies on its own.
            if(!_top.HasValue || _top < 0)
            {
                // A null or negative TOP counts as absent. _offset is nullable, so a missing
                // offset compares false and, like zero or a negative value, adds no clause. With
                // offset 10 and no TOP the text ends with " OFFSET 10 ROWS".
                if(_offset > 0)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, " OFFSET {0} ROWS", _offset);
                }
                return sb.ToString();
            }

            // The OFFSET needs to be calculated first as the value is used in FETCH clause.
            if(_offset > 0)
            {
                // With offset 10 and TopPercentRows(5) the tail becomes " OFFSET 10 ROWS FETCH
                // NEXT 5 PERCENT ROWS ONLY". Without an offset, TopRows(5) gives " FETCH FIRST 5
                // ROWS ONLY".
                sb.AppendFormat(CultureInfo.InvariantCulture, " OFFSET {0} ROWS FETCH NEXT", _offset);
            }
            else
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " FETCH FIRST");
            }

            if(_byPercent)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " {0} PERCENT ROWS", _top);
            }
            else
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " {0} ROWS", _top);
            }

            // WITH TIES also returns rows that tie with the last fetched row on the ORDER BY key;
            // ONLY stops at exactly the limit.
            sb.AppendFormat(CultureInfo.InvariantCulture, " {0}", _withTies ? "WITH TIES" : "ONLY");
            
            return sb.ToString();
        }

        /// <summary>
        /// Same conversion as in the monitor command: database nulls become null, Date column
        /// values are unboxed to DateTime, and the rest pass through.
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
    }
}
