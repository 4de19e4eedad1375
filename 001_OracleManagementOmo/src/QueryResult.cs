using System;
using System.Data;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The rows of an object query (Connection.GetObjects), read forward one at a time, with the
    /// names, types and lengths of their columns.
    /// </summary>
    public class QueryResult
    {
        private DataTable m_table;
        private DataView m_view;
        private int m_index = -1;

        public QueryResult(DataTable table)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            m_table = table;
            m_view = table.DefaultView;
        }

        public int Count
        {
            get { return m_view.Count; }
        }

        public int ColumnCount
        {
            get { return m_table.Columns.Count; }
        }

        /// <summary>
        /// The first row, or null when there is none.
        /// </summary>
        public DataRowView GetFirst()
        {
            m_index = 0;
            return Current();
        }

        /// <summary>
        /// The row after the last one returned, or null at the end.
        /// </summary>
        public DataRowView GetNext()
        {
            m_index++;
            return Current();
        }

        private DataRowView Current()
        {
            return m_index < m_view.Count ? m_view[m_index] : null;
        }

        public string GetColumnName(int index)
        {
            return m_table.Columns[index].ColumnName;
        }

        public int GetColumnIndex(string name)
        {
            return m_table.Columns.IndexOf(name);
        }

        public System.Type GetColumnDataType(int index)
        {
            return m_table.Columns[index].DataType;
        }

        public int GetColumnMaxLength(int index)
        {
            return m_table.Columns[index].MaxLength;
        }

        public DataTable GetDataTable()
        {
            return m_table;
        }
    }
}
