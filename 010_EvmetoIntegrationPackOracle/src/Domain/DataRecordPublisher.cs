/*
 * Turns data records into dictionaries that map column names to values, and publishes each one to
 * the activity response, turning database nulls into null along the way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Evmeto.IntegrationPack.Oracle.Data;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class DataRecordPublisher
    {
        private readonly SchemaTable _schemaTable;
        private readonly IActivityResponse _response;

        public DataRecordPublisher(SchemaTable schemaTable, IActivityResponse response)
        {
            _schemaTable = schemaTable;
            _response = response;
        }

        /// <summary>
        /// Enumerates the records once and publishes each before moving to the next, then returns
        /// how many were published; an empty sequence publishes nothing and returns 0.
        /// </summary>
        public int Publish(IEnumerable<IDataRecord> records)
        {
            int count = 0;
            foreach (var record in records)
            {
                Publish(record);
                count++;
            }

            return count;
        }

        /// <summary>
        /// Column metadata is looked up in the schema table by the record's column name. If two
        /// fields share a name, the later value overwrites the earlier one in the dictionary.
        /// </summary>
        private void Publish(IDataRecord record)
        {
            var data = new Dictionary<string, object>();
            for (var n = 0; n < record.FieldCount; n++)
            {
                var columnName = record.GetName(n);
                var columnInfo = _schemaTable.GetColumn(columnName);

                data[columnName] = FormatValue(columnInfo, record.GetValue(n));
            }

            _response.Publish(data);
        }

        /// <summary>
        /// DBNull becomes null. Oracle DATE values keep their time part.
        /// </summary>
        private static object FormatValue(ColumnInfo columnInfo, object value)
        {
            if (value == null || value == DBNull.Value)
                return null;

            // The Oracle types must be handled explicitly.
            if (columnInfo.OracleDbType == OracleDbType.Date)
                return (DateTime) value;

            return value;
        }
    }
}
