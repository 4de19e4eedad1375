using System;
using System.Collections.Generic;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.TTC;
using OracleInternal.TTC.Accessors;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The rows of a query as the server hands them: the rows of the last fetch in the define
  /// accessors, and the open cursor for the next fetch (m_rowsToFetch rows a round trip) while the
  /// server has more.
  /// </summary>
  internal class OracleDataReaderImpl
  {
    internal OracleConnectionImpl m_connectionImpl;
    internal Accessor[] m_accessors;
    internal SQLMetaData m_sqlMetaData;
    internal int m_cursorId;
    internal CachedStatement m_cachedStmt;
    internal string m_commandText;
    internal OracleIntervalDS m_sessionTimeZone;
    internal long m_longFetchSize;
    internal long m_clientInitialLOBFS;
    internal long m_internalInitialLOBFS;
    internal long m_internalInitialJSONFS;
    internal long[] m_scnFromExecution;
    internal bool m_bAddRowidDoneImplicitly;
    internal bool m_bLazyInitializeLOB;
    internal DataUnmarshaller m_dataUnmarshaller;
    internal List<object> m_oraBufReleaseInfoList;

    internal bool m_bHasMoreRowsInDB;
    internal int m_rowsToFetch;
    internal bool m_closed;

    // rows of the last fetch, and the current one
    int m_noOfRowsFetched;
    int m_currentRow = -1;
    bool m_bRowsFetched;
    internal long m_fetchRoundTrips;

    internal OracleDataReaderImpl(OracleConnectionImpl connectionImpl, Accessor[] accessors, SQLMetaData sqlMetaData,
      int cursorId, int noOfRowsFetched, CachedStatement cachedStmt)
    {
      m_connectionImpl = connectionImpl;
      m_accessors = accessors;
      m_sqlMetaData = sqlMetaData;
      m_cursorId = cursorId;
      m_noOfRowsFetched = Math.Max(0, noOfRowsFetched);
      m_bRowsFetched = m_noOfRowsFetched > 0;
      m_cachedStmt = cachedStmt;
    }

    /// <summary>A reader of rows the server handed back whole (a REF CURSOR's): no cursor to fetch from.</summary>
    internal static OracleDataReaderImpl FromServerResult(OracleServer.Managed.ServerResult result)
    {
      SQLMetaData sqlMetaData = SQLMetaData.FromServerResult(result);
      Accessor[] accessors = Accessor.CreateDefineAccessors(sqlMetaData, result);
      Accessor.SetRows(accessors, result.Rows);
      return new OracleDataReaderImpl(null, accessors, sqlMetaData, 0, result.Rows.Count, null);
    }

    internal int FieldCount { get { return m_accessors == null ? 0 : m_accessors.Length; } }

    /// <summary>The query gave rows: some were fetched, or the server has more.</summary>
    internal bool HasRows { get { return m_bRowsFetched || m_bHasMoreRowsInDB; } }

    internal string GetName(int i) { return m_sqlMetaData.m_columnDescribeInfo[i].m_columnName; }

    internal Type GetFieldType(int i) { return m_accessors[i].m_fieldType; }

    internal string GetDataTypeName(int i) { return m_accessors[i].m_dataTypeName; }

    /// <summary>
    /// Moves to the next row: within the rows of the last fetch, else fetches the next rows of the
    /// cursor while the server has more.
    /// </summary>
    internal bool Read()
    {
      if (m_closed)
        return false;
      if (m_currentRow + 1 < m_noOfRowsFetched)
      {
        m_currentRow++;
        return true;
      }
      if (!m_bHasMoreRowsInDB)
      {
        m_currentRow = m_noOfRowsFetched;
        return false;
      }
      bool bMoreRows;
      m_noOfRowsFetched = m_connectionImpl.ExecuteSqlObject.Fetch(m_connectionImpl, m_cursorId, m_accessors,
        m_rowsToFetch > 0 ? m_rowsToFetch : 25, out bMoreRows);
      m_fetchRoundTrips++;
      m_bHasMoreRowsInDB = bMoreRows;
      m_currentRow = -1;
      if (m_noOfRowsFetched == 0)
        return false;
      m_bRowsFetched = true;
      m_currentRow = 0;
      return true;
    }

    /// <summary>
    /// The describe information of the columns, with their nullability and declared sizes asked of
    /// the server once (a REF CURSOR's rows come with no cursor to describe).
    /// </summary>
    internal ColumnDescribeInfo[] GetColumnDescribeInfo()
    {
      if (!m_bColumnsDescribed && m_cursorId > 0 && !m_closed)
      {
        m_connectionImpl.ExecuteSqlObject.Describe(m_connectionImpl, m_cursorId, m_sqlMetaData.m_columnDescribeInfo);
        m_bColumnsDescribed = true;
      }
      return m_sqlMetaData.m_columnDescribeInfo;
    }
    bool m_bColumnsDescribed;

    /// <summary>The value of a column of the current row.</summary>
    internal object GetValue(int i)
    {
      if (m_currentRow < 0 || m_currentRow >= m_noOfRowsFetched)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));
      return m_accessors[i].GetValue(m_currentRow);
    }

    /// <summary>
    /// Ends the reader: its cursor goes back to the statement cache when it came with a cached
    /// statement, else it is closed with the next call to the server.
    /// </summary>
    internal void Close()
    {
      if (m_closed)
        return;
      m_closed = true;
      if (m_cachedStmt != null && m_connectionImpl.m_statementCache != null)
      {
        foreach (int cursorId in m_connectionImpl.m_statementCache.Put(m_commandText, m_cachedStmt))
          m_connectionImpl.AddCursorIdToBeClosed(cursorId);
      }
      else if (m_cursorId > 0)
        m_connectionImpl.AddCursorIdToBeClosed(m_cursorId);
      m_cursorId = 0;
    }
  }
}
