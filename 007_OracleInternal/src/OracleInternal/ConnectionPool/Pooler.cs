using System.Collections.Generic;
using OracleInternal.Common;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// A bounded cache of items by key. When it is full, Put first drops the least recently used
  /// entries (purgeCount of them). Items are shared between callers or owned by the cache.
  /// </summary>
  internal class Pooler<TKey, TValue>
  {
    readonly int m_maxSize;
    readonly int m_purgeCount;
    readonly PoolerItemOwnership m_ownership;
    readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> m_map =
      new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
    readonly LinkedList<KeyValuePair<TKey, TValue>> m_lru = new LinkedList<KeyValuePair<TKey, TValue>>();
    readonly object m_sync = new object();

    internal Pooler(int maxSize, int purgeCount, PoolerItemOwnership ownership)
    {
      m_maxSize = maxSize;
      m_purgeCount = purgeCount < 1 ? 1 : purgeCount;
      m_ownership = ownership;
    }

    internal int Count { get { lock (m_sync) return m_map.Count; } }

    internal bool ContainsKey(TKey key)
    {
      lock (m_sync) return m_map.ContainsKey(key);
    }

    /// <summary>The item of the key (moved to most recently used), or the default when absent.</summary>
    internal TValue Get(TKey key)
    {
      lock (m_sync)
      {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (!m_map.TryGetValue(key, out node))
          return default(TValue);
        m_lru.Remove(node);
        m_lru.AddFirst(node);
        return node.Value.Value;
      }
    }

    internal void Put(TKey key, TValue value)
    {
      lock (m_sync)
      {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (m_map.TryGetValue(key, out node))
        {
          m_lru.Remove(node);
          m_map.Remove(key);
        }
        else if (m_maxSize > 0 && m_map.Count >= m_maxSize)
        {
          for (int i = 0; i < m_purgeCount && m_lru.Count > 0; i++)
          {
            LinkedListNode<KeyValuePair<TKey, TValue>> last = m_lru.Last;
            m_lru.RemoveLast();
            m_map.Remove(last.Value.Key);
          }
        }
        m_map[key] = m_lru.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
      }
    }

    internal bool Remove(TKey key)
    {
      lock (m_sync)
      {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (!m_map.TryGetValue(key, out node))
          return false;
        m_lru.Remove(node);
        return m_map.Remove(key);
      }
    }
  }
}
