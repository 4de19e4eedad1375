/*
 * Holds ISnapshot objects in a CollectionBase list: Add returns the new item's index, and the
 * indexer casts items back.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// A list of <see cref="ISnapshot"/> objects.
    /// </summary>
    public class SnapshotCollection : System.Collections.CollectionBase
    {
        public ISnapshot this[int index]
        {
            get { return (ISnapshot)List[index]; }
        }

        public int Add(ISnapshot snapshot)
        {
            return List.Add(snapshot);
        }
    }
}
