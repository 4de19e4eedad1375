using System.Data;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class is used to cache the DataTable in PerConnectionCache for TablespaceBuilder
    /// and other Omo Builder Classes
    /// </summary>
    internal class DataTableCache
    {
        /// <summary>
        /// Stays null until a table is passed to the constructor or to Add. Clear, IsValid and
        /// SetColumnValueInEachRow all check for null, so an empty cache never throws.
        /// </summary>
        protected DataTable m_dataTable;
        internal DataTable DataTable 
        {
            get {return m_dataTable;}
        }

        internal DataTableCache()
        {
            m_dataTable = null;
        }
        internal DataTableCache(DataTable dtbl)
        {
            m_dataTable = dtbl;
        }

        /// <summary>
        /// Clears all the rows from the underlying DataTable
        /// </summary>
        internal void Clear()
        {
            if (m_dataTable != null)
            {
                // Only the rows are removed; the table object and its columns stay, so Add is not
                // needed before the cache is reused.
                m_dataTable.Rows.Clear();
            }
        }

        /// <summary>
        /// Clears the underlying data table
        /// </summary>
        internal virtual void Invalidate()
        {
            Clear();
        }

        internal bool IsValid()
        {
            // A table with no rows counts as not valid, so after Clear or Invalidate the cache
            // reads as empty.
            return (m_dataTable != null && m_dataTable.Rows.Count > 0);
        }

        /// <summary>
        /// Adds the datatable to the Cache
        /// </summary>
        /// <param name="dt">DataTable</param>
        internal virtual void Add(DataTable dt)
        {
            // Replaces the reference outright; the previous table is not cleared or disposed.
            m_dataTable = dt;
        }

        /// <summary>
        /// Sets the value for a column to the specified value in every row of the datatable
        /// </summary>
        /// <param name="colName">Name of the column</param>
        /// <param name="newValue">New value to be assigned</param>
        internal void SetColumnValueInEachRow(string colName, object newValue)
        {
            if (m_dataTable != null)
            {
                foreach (DataRow dr in DataTable.Rows)
                {
                    // The column must exist in the table; DataRow throws for an unknown column
                    // name.
                    dr[colName] = newValue;
                }
            }
        }
    }
}
