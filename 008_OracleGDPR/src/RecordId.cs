/*
 * Wraps a DataRow to identify a record: it reads the row's current values by index or by column
 * name and renders all of them as a single string.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Oracle.GDPR
{
    public class RecordId
    {
        private DataRow _row;

        public object this[int index]
        {
            get
            {
                return _row[index];
            }
        }

        public object this[string columnName]
        {
            get
            {
                return _row[columnName];
            }
        }

        public RecordId(DataRow row)
        {
            this._row = row;
        }

        /// <summary>
        /// Writes "$value;" for each column in table order; for example, ID 5 and Nip "abc" give
        /// "$5;$abc;", and a DBNull value gives "$;".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataColumn column in _row.Table.Columns)
            {
                sb.Append(String.Format("${0};", _row[column.ColumnName]));
            }

            return sb.ToString();
        }
    }
}
