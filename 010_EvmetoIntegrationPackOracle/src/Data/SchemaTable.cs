/*
 * Builds a column map for one table from a provider schema table. Load keeps only the rows whose
 * provider type is supported and that are not hidden. For each kept row it copies the name,
 * ordinal, nullability and read-only flag into a ColumnInfo keyed by column name. Callers then
 * enumerate all columns or only the searchable ones, or look one up by name or by ordinal. A
 * lookup that misses throws ColumnNotFoundException naming the table.
 */
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Exceptions;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Data
{
    public class SchemaTable
    {
        private const string AllowNull = "AllowDBNull";
        private const string ColumnName = "ColumnName";
        private const string ColumnOrdinal = "ColumnOrdinal";
        private const string IsHidden = "IsHidden";
        private const string IsReadOnly = "IsReadOnly";
        private const string ProviderType = "ProviderType";
        private readonly Dictionary<string, ColumnInfo> _columnMap = new Dictionary<string, ColumnInfo>();

        public SchemaTable(string tableName)
        {
            TableName = tableName;
        }

        public SchemaTable()
        {
        }

        public void Load(DataTable dataTable)
        {
            foreach (var row in dataTable.Rows.OfType<DataRow>())
            {
                // ProviderType is cast directly, so the row must hold a value that converts to
                // OracleDbType; the other fields are read through GetValue.
                var providerType = (OracleDbType)row[ProviderType];
                var hidden = row.GetValue<bool>(IsHidden);
                if (providerType.IsSupported() && !hidden)
                {
                    var column = new ColumnInfo()
                    {
                        ColumnName = row.GetValue<string>(ColumnName),
                        OracleDbType = providerType,
                        Ordinal = row.GetValue<int>(ColumnOrdinal),
                        AllowNull = row.GetValue<bool>(AllowNull),
                        ReadOnly = row.GetValue<bool>(IsReadOnly),
                        IsSearchable = true // Cannot determine this at this level... default to Y
                    };
                    // Column names act as unique keys, so a second column with the same name makes
                    // Dictionary.Add throw ArgumentException.
                    Add(column);
                }
            }
        }

        public string TableName { get; set; }

        public string SafeTableName
        {
            get
            {
                // This is recomputed on every read. TableName must be set first, because splitting
                // a null name throws NullReferenceException.
                return Strings.GetSafeTableName(TableName);
            }
        }

        public void Add(ColumnInfo column)
        {
            _columnMap.Add(column.ColumnName, column);
        }

        public IEnumerable<ColumnInfo> Columns
        {
            get
            {
                // The enumeration follows the dictionary's order and is not sorted by Ordinal.
                return _columnMap.Values;
            }
        }

        public IEnumerable<ColumnInfo> SearchableColumns
        {
            get
            {
                // Load marks every column searchable, so after Load this yields the same set as
                // Columns. Only columns added through Add with IsSearchable set to false are left
                // out.
                return Columns.Where(x => x.IsSearchable);
            }
        }

        public ColumnInfo GetColumn(string name)
        {
            try
            {
                // Names match case-sensitively because the dictionary uses the default comparer. A
                // miss keeps the KeyNotFoundException as the inner exception.
                return _columnMap[name];
            }
            catch (KeyNotFoundException x)
            {
                throw new ColumnNotFoundException(string.Format("The '{0}' table does not contain a '{1}' column.", TableName, name), x);
            }
        }

        public ColumnInfo GetColumn(int index)
        {
            // This is a linear search by Ordinal. If two columns share a position, the first one
            // found wins.
            var value = _columnMap.Values.FirstOrDefault(x => x.Ordinal == index);
            if (value == null)
            {
                throw new ColumnNotFoundException(string.Format("The '{0}' table does not contain a column at position {1}.", TableName, index));
            }
            return value;
        }
    }
}
