/*
 * Forwards get, put, keySet, remove and size calls to one private Dictionary that holds all
 * entries.
 */
using System.Collections.Generic;


namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
  // Wrapper class only for Dictionary<K,V>    
  public class Map<TKey, TValue>
  {

    private Dictionary<TKey, TValue> m_dictionary;

    public Map()
    {
      m_dictionary = new Dictionary<TKey, TValue>();
    }

    public TValue get(TKey key)
    {
      // An absent key throws KeyNotFoundException rather than returning a default value.
      return m_dictionary[key];
    }

    public void put(TKey key, TValue value)
    {
      // The indexer setter replaces the value of an existing key instead of throwing on
      // duplicates.
      m_dictionary[key] = value;
    }

    public Dictionary<TKey, TValue>.KeyCollection keySet()
    {
      return m_dictionary.Keys;
    }

    public void remove(TKey key)
    {
      m_dictionary.Remove(key);
    }

    public int size()
    {
      return m_dictionary.Count;
    }

  }
}
