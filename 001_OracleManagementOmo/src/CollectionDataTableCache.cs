using System;
using System.Data;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Caches a DataTable holding a range of a collection's objects.
  /// </summary>
  internal class CollectionDataTableCache : DataTableCache
  {
    internal int m_startIndex;
    internal int m_endIndex;

    #region Constructors

    internal CollectionDataTableCache()
    {
      m_startIndex = 0;
      m_endIndex = 0;
    }

    /// <summary>
    /// A whole table is cached as the range 0 to its row count, so 10 rows give the range (0, 10).
    /// </summary>
    internal CollectionDataTableCache(DataTable dtbl)
      : this(dtbl, 0, dtbl.Rows.Count)
    {
    }

    internal CollectionDataTableCache(DataTable dtbl, int si, int ei)
    {
      m_dataTable = dtbl;
      m_startIndex = si;
      m_endIndex = ei;
    }

    #endregion

    internal override void Add(DataTable dt)
    {
      Add(dt, 0, dt.Rows.Count);
    }

    internal void Add(DataTable dt, int startIndex, int endIndex)
    {
      m_dataTable = dt;
      m_startIndex = startIndex;
      m_endIndex = endIndex;
    }

    /// <summary>
    /// Returns true if the cache holds rows for exactly the given range.
    /// </summary>
    internal bool IsValid(int startIndex, int endIndex)
    {
      // Only an exact range match counts. A cached (0, 50) does not serve (10, 20). An empty table
      // is never valid, so a range with no rows is fetched again each time.
      return m_dataTable != null && m_dataTable.Rows.Count > 0 &&
        m_startIndex == startIndex && m_endIndex == endIndex;
    }

    internal override void Invalidate()
    {
      // The range is reset as well, so a later IsValid cannot match stale bounds.
      base.Invalidate();
      m_startIndex = 0;
      m_endIndex = 0;
    }
  }
}
