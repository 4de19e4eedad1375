using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Data
{
    /// <summary>
    /// Describes one column of a table or view: its name, position, Oracle type, and flags for
    /// nulls, hidden columns and read-only values. SchemaTable.Load fills it, and DesignContext
    /// uses it to build inputs, filters and outputs.
    /// </summary>
    public class ColumnInfo
    {
        public ColumnInfo(string columnName)
        {
            ColumnName = columnName;
        }

        public ColumnInfo()
            : this(string.Empty)
        {
        }

        public string ColumnName { get; set; }

        public int Ordinal { get; set; }

        public bool IsSearchable { get; set; }

        public OracleDbType OracleDbType { get; set; }

        public bool AllowNull { get; set; }

        public bool IsHidden { get; set; }

        public bool ReadOnly { get; set; }
    }
}
