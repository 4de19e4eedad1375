/*
 * Wraps a SortedDictionary behind put, get, keySet and size methods, keeping keys in the
 * dictionary's comparer order; Add and put overwrite an existing key instead of failing.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class SortedMap<TKey,TValue>
    {
        System.Collections.Generic.SortedDictionary<TKey, TValue> m_sd;
        /// <summary>
        /// Constructor
        /// </summary>
        public SortedMap()
        {
            this.m_sd = new System.Collections.Generic.SortedDictionary<TKey,TValue>();
        }

        public void Add(TKey key, TValue value) 
        {
            this.m_sd[key] = value;
        }

        /// <summary>
        /// Returns a new array in ascending key order, so later changes to the map do not alter it.
        /// </summary>
        public TKey[] keySet() 
        {
            TKey[] t = new TKey[m_sd.Keys.Count];
            m_sd.Keys.CopyTo(t, 0);
            return t;
        }

        /// <summary>
        /// Find the value associated with a given key
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <returns>value or null</returns>
        public TValue get(TKey key)
        {
            TValue o;
            
            try
            {
                // A missing key gives default(TValue): null for reference types and 0 for numbers.
                // A stored default value therefore looks the same as an absent key.
                if ( this.m_sd.ContainsKey(key) ) 
                {
                    o = this.m_sd[key];
                } 
                else 
                {
                    o = default(TValue);
                }
            } 
            catch (KeyNotFoundException e) 
            {
                // A key lookup failure is logged as a warning, and default(TValue) is returned
                // instead of the exception.
                Logger lg = Logger.getLogger("SortedMap<>");
                lg.log(LoggerLevel.WARNING, e.StackTrace,e);
                o = default(TValue);	
            }
            return o;
        }

        public void put(TKey key, TValue value) 
        {
            this.Add(key, value);
        }

        public int size()
        {
            return this.m_sd.Count;
        }
    }
}
