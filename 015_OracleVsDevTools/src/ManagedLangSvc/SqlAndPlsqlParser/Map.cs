using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
 	/// <summary>
	/// Summary description for Map.
	/// </summary>
	public class Map<TKey, TValue>
	{
		#region Private Variables
		private Dictionary<TKey, TValue> m_dictionary;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public Map()
		{
			m_dictionary = new Dictionary<TKey, TValue>();
		}
  	
		#region Map Methods
		/// <summary>
		/// retrieved the value associated with a particular key
		/// </summary>
		/// <param name="key">key.</param>
  	public TValue get(TKey key)
  	{
		// Throws KeyNotFoundException for a missing key. Nothing returns a default value.
		return m_dictionary[key];
  	}
  	
  	/// <summary>
  	/// set the value associated with a particular key
  	/// </summary>
  	/// <param name="key">key.</param>
  	/// <param name="value">value.</param>
  	public void put (TKey key, TValue value)
  	{
	  	// Adds the key, or silently overwrites an existing one.
	  	m_dictionary[key] = value;
  	}
  	
  	/// <summary>
  	/// convert to a Set
  	/// </summary>
  	public Dictionary<TKey, TValue>.KeyCollection keySet()
  	{
	  	// Returns the live key view, so later puts and removes show up in it.
	  	return m_dictionary.Keys;
  	}
  	
  	/// <summary>
  	/// remove a key/value pair
  	/// </summary>
  	/// <param name="key">key.</param>
  	public void remove (TKey key)
  	{
		// Removing a missing key does nothing.
		m_dictionary.Remove(key);
  	}
  	
  	/// <summary>
  	/// return the number of pairs in the map
  	/// </summary>
  	/// <returns>int.</returns>
  	public int size()
  	{
		return m_dictionary.Count;
  	}
		#endregion
	}
}
