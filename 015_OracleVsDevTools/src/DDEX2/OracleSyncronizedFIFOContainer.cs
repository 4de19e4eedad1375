/*
 * Generic first-in, first-out queue in which each add and remove takes a lock on the backing list,
 * so concurrent callers see each operation as a whole.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    public class OracleSyncronizedFIFOContainer<T>
    {
        public OracleSyncronizedFIFOContainer()
        {
        }

        public T GetElement()
        {
            lock (m_vObjects)
            {
                if (m_vObjects.Count == 0)
                {
                    // An empty queue yields default(T), which a caller cannot tell apart from a
                    // queued default value.
                    return default(T);
                }

                T element = m_vObjects[0];
                m_vObjects.RemoveAt(0);
                return element;
            }
        }

        public void AddElement(T element)
        {
            lock (m_vObjects)
            {
                m_vObjects.Add(element);
            }
        }

        /// <summary>
        /// Inserting at index 0 puts the element at the head of the queue. The index must lie
        /// between 0 and Count, or List.Insert throws ArgumentOutOfRangeException.
        /// </summary>
        public void AddElement(T element, Int32 index)
        {
            lock (m_vObjects)
            {
                m_vObjects.Insert(index, element);
            }
        }

        public Int32 Count
        {
            get
            {
                return m_vObjects.Count;
            }
        }

        protected List<T> m_vObjects = new List<T>();
    }
}
