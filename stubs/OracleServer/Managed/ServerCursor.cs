// Stand-in for the Oracle Database server of the managed driver (007): the server's cursors. The
// driver's statement messages (execute, fetch, close cursor) open a cursor here, run its SQL with the
// bind values on PostgreSQL, and fetch its rows a round trip's worth at a time.
using System;
using System.Collections.Generic;

namespace OracleServer.Managed
{
  /// <summary>An open server cursor: the SQL it runs and the rows not yet fetched.</summary>
  public sealed class ServerCursor
  {
    public int Id { get; internal set; }
    public string Sql { get; internal set; }
    public ServerResult Result { get; internal set; }
    int m_position;

    /// <summary>True while rows remain to be fetched.</summary>
    public bool HasMoreRows { get { return Result != null && m_position < Result.Rows.Count; } }

    /// <summary>Hands out the next rows (at most count).</summary>
    public List<object[]> Fetch(int count)
    {
      var rows = new List<object[]>();
      if (Result == null)
        return rows;
      while (count-- > 0 && m_position < Result.Rows.Count)
        rows.Add(Result.Rows[m_position++]);
      return rows;
    }

    internal void Reset(ServerResult result)
    {
      Result = result;
      m_position = 0;
    }
  }

  public sealed partial class ServerSession
  {
    readonly Dictionary<int, ServerCursor> m_cursors = new Dictionary<int, ServerCursor>();
    int m_lastCursorId;

    /// <summary>
    /// Runs sql (or, with cursorId > 0 and sql null, that cursor's SQL again) with the binds. Outside
    /// a transaction a statement opens one unless commitOnSuccess is set, in which case an open
    /// transaction is committed after it.
    /// </summary>
    public ServerCursor ExecuteCursor(int cursorId, string sql, IList<ServerBind> binds, bool commitOnSuccess, int timeoutSeconds)
    {
      ServerCursor cursor;
      bool opened = false;
      if (cursorId <= 0 || !m_cursors.TryGetValue(cursorId, out cursor))
      {
        if (sql == null)
          throw new ServerException(1001, null, "ORA-01001: invalid cursor", null);
        cursor = new ServerCursor();
        cursor.Id = ++m_lastCursorId;
        opened = true;
      }
      if (!commitOnSuccess)
        Begin();
      // A failing statement undoes only its own work: the transaction goes on (a savepoint each).
      bool savepoint = m_txn != null;
      if (savepoint)
        Savepoint("ora_stmt");
      try
      {
        cursor.Reset(Execute(sql ?? cursor.Sql, binds, timeoutSeconds));
      }
      catch (ServerException)
      {
        if (savepoint)
          RollbackTo("ora_stmt");
        throw;
      }
      if (sql != null)
        cursor.Sql = sql;
      if (opened)
        m_cursors[cursor.Id] = cursor;
      if (commitOnSuccess)
        Commit();
      return cursor;
    }

    /// <summary>The next rows of an open cursor.</summary>
    public List<object[]> FetchCursor(int cursorId, int count, out bool moreRows)
    {
      ServerCursor cursor;
      if (!m_cursors.TryGetValue(cursorId, out cursor))
        throw new ServerException(1001, null, "ORA-01001: invalid cursor", null);
      List<object[]> rows = cursor.Fetch(count);
      moreRows = cursor.HasMoreRows;
      return rows;
    }

    /// <summary>Closes cursors the client no longer uses.</summary>
    public void CloseCursors(IEnumerable<int> cursorIds)
    {
      foreach (int id in cursorIds)
        m_cursors.Remove(id);
    }

    public int OpenCursorCount { get { return m_cursors.Count; } }
  }
}
