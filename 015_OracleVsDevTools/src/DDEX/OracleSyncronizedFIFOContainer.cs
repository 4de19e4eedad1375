/*
 * Holds items in arrival order: GetElement removes and returns the oldest, and every add or remove
 * locks the same list so threads do not interleave changes.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
    public class OracleSyncronizedFIFOContainer<T>
    {
        protected List<T> m_vObjects = new List<T>();

        public OracleSyncronizedFIFOContainer() { }

        public T GetElement()
        {
            lock (m_vObjects)
            {
                if (m_vObjects.Count == 0)
                {
                    // An empty container yields default(T), so a stored null or zero cannot be
                    // told apart from emptiness.
                    return default(T);
                } // if ()
                T element = m_vObjects[0];
                m_vObjects.RemoveAt(0);
                return element;
            } // lock
        } // GetElement

        public void AddElement(T element)
        {
            lock (m_vObjects)
            {
                m_vObjects.Add(element);
            } // lock
        } // AddElement

        /// <summary>
        /// Index 0 makes this element the next one GetElement returns; List.Insert throws outside
        /// 0..Count.
        /// </summary>
        public void AddElement(T element, int index)
        {
            lock (m_vObjects)
            {
                m_vObjects.Insert(index, element);
            } // lock
        } // AddElement

        public int Count
        {
            get
            {
                // Read without the lock, so the count may already differ when used.
                return m_vObjects.Count;
            } // get
        } // Count
    } // OracleSyncronizedFIFOContainer
} // namespace Oracle.VsDevTools.DDEX
