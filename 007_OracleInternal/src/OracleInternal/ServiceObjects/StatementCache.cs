using System;
using System.Collections;
using System.Collections.Generic;

using OracleInternal.Common;
using OracleInternal.TTC;
using OracleInternal.TTC.Accessors;

namespace OracleInternal.ServiceObjects
{
  /// <summary>What is kept of a statement text: its bytes, type and whether it has a RETURNING clause.</summary>
  internal class SQLInfo
  {
    internal byte[] m_SQLcommandTextByteStream;
    internal bool m_SQLhasReturningClause;
    internal SqlStatementType m_SQLStatementType;
  }

  /// <summary>
  /// A statement kept open on the server for the next execution of the same text: its cursor,
  /// describe information, defines, bind accessors and the fetch settings the defines were made for.
  /// </summary>
  internal class CachedStatement
  {
    internal SQLInfo sqlInfo;
    internal SQLMetaData statementdata;
    internal int m_cursorId;
    internal string m_sqlIDFromDB;
    internal bool m_bSqlIdFetched;
    internal bool m_bDefinesDone;
    internal ColumnDescribeInfo[] m_columnDefines;
    internal bool m_bDisableCompressedFetch;
    internal Accessor[] m_accessors;
    internal int m_numRowsFetchArrayCanAccomodate;
    internal Accessor[] m_bindAccessors;
    internal ColumnDescribeInfo[] m_bindParamMetadata;
    internal long[] m_scnFromExecution;
    internal ArrayList m_placeHolderCollection;
    internal bool m_bBindParamPresent;
    internal DataUnmarshaller m_dataUnmarshaller;
    internal BindDirection[] m_bindDirections;
    internal bool m_bAllInBinds;
    internal bool m_bAllOutBinds;
    internal long m_internalInitialLOBFS;
    internal long m_clientInitialLOBFS;
    internal long m_longFetchSize;
  }

  /// <summary>
  /// The statement cache of a connection: at most m_maxCacheSize statements by their text, the least
  /// recently used one leaving first (its cursor is closed).
  /// </summary>
  internal class StatementCache
  {
    internal int m_maxCacheSize;
    readonly LinkedList<KeyValuePair<string, CachedStatement>> m_lru = new LinkedList<KeyValuePair<string, CachedStatement>>();
    readonly Dictionary<string, LinkedListNode<KeyValuePair<string, CachedStatement>>> m_map =
      new Dictionary<string, LinkedListNode<KeyValuePair<string, CachedStatement>>>();

    internal StatementCache(int maxCacheSize)
    {
      m_maxCacheSize = maxCacheSize;
    }

    internal int Count { get { return m_map.Count; } }

    /// <summary>
    /// Takes the statement of the text out of the cache (it is in use until Put returns it); the
    /// statement's describe data and text info come with it.
    /// </summary>
    internal void Get(string commandText, out CachedStatement cachedStmt, out SQLMetaData statementdata, out SQLInfo sqlInfo)
    {
      cachedStmt = null;
      statementdata = null;
      sqlInfo = null;
      LinkedListNode<KeyValuePair<string, CachedStatement>> node;
      if (commandText == null || !m_map.TryGetValue(commandText, out node))
        return;
      m_map.Remove(commandText);
      m_lru.Remove(node);
      cachedStmt = node.Value.Value;
      statementdata = cachedStmt.statementdata;
      sqlInfo = cachedStmt.sqlInfo;
    }

    /// <summary>Returns a statement to the cache; returns the cursor ids of the statements put out of it.</summary>
    internal List<int> Put(string commandText, CachedStatement cachedStmt)
    {
      List<int> closed = new List<int>();
      LinkedListNode<KeyValuePair<string, CachedStatement>> old;
      if (m_map.TryGetValue(commandText, out old))
      {
        m_lru.Remove(old);
        if (old.Value.Value.m_cursorId > 0 && old.Value.Value.m_cursorId != cachedStmt.m_cursorId)
          closed.Add(old.Value.Value.m_cursorId);
      }
      m_map[commandText] = m_lru.AddFirst(new KeyValuePair<string, CachedStatement>(commandText, cachedStmt));
      while (m_map.Count > m_maxCacheSize && m_lru.Last != null)
      {
        KeyValuePair<string, CachedStatement> last = m_lru.Last.Value;
        m_lru.RemoveLast();
        m_map.Remove(last.Key);
        if (last.Value.m_cursorId > 0)
          closed.Add(last.Value.m_cursorId);
      }
      return closed;
    }

    /// <summary>Makes the cache smaller or larger; returns the cursor ids of the statements put out.</summary>
    internal List<int> Resize(int maxCacheSize)
    {
      m_maxCacheSize = maxCacheSize;
      List<int> closed = new List<int>();
      while (m_map.Count > m_maxCacheSize && m_lru.Last != null)
      {
        KeyValuePair<string, CachedStatement> last = m_lru.Last.Value;
        m_lru.RemoveLast();
        m_map.Remove(last.Key);
        if (last.Value.m_cursorId > 0)
          closed.Add(last.Value.m_cursorId);
      }
      return closed;
    }
  }
}
