/*
 * Pools per-row bind buffers for bulk copy so rows are reused instead of reallocated. A row keeps
 * three parallel per-column arrays: the bound bytes, a null flag and a length. Rows leave the
 * shared queue through GetFromCache, which either resizes a pooled row to the requested column
 * count or builds a new one. They come back through AddToCache, which first drops the byte array
 * references. Copy takes its target row from the same pool, and one static lock guards every queue
 * access.
 */
using System;
using System.Collections.Generic;

namespace OracleInternal.BulkCopy
{
    internal class BulkCopyBindingRow
    {
        //This is a static cache of the columns bind values. Each time the user appends a row we get a list of bindingRow
        //with all the data. We use this static cache in order to save memory allocations and reduce GC overhead.
        private static Queue<BulkCopyBindingRow> s_bindingRowCache;
        private static object s_bindingRowCacheLock;
        static BulkCopyBindingRow()
        {
            s_bindingRowCache = new Queue<BulkCopyBindingRow>();
            s_bindingRowCacheLock = new object();
        }

        /// <summary>
        /// Reset runs before the lock because the row is not yet in the shared queue.
        /// </summary>
        internal static void AddToCache(BulkCopyBindingRow bindingRow)
        {
            bindingRow.Reset();
            lock (s_bindingRowCacheLock)
            {
                s_bindingRowCache.Enqueue(bindingRow);
            }
        }

        internal static void AddToCache(List<BulkCopyBindingRow> bindingRows)
        {
            lock (s_bindingRowCacheLock)
            {
                for (int i = 0; i < bindingRows.Count; i++)
                {
                    bindingRows[i].Reset();
                    s_bindingRowCache.Enqueue(bindingRows[i]);
                }
            }
        }

        /// <summary>
        /// Dequeues the oldest pooled row, or builds a fresh one when the queue is empty. Example:
        /// a pooled 5-column row asked for 3 keeps its 5-slot arrays and gets count 3. Asked for 5
        /// again, it reallocates, because Initialize compares against the current count, not the
        /// array length.
        /// </summary>
        internal static BulkCopyBindingRow GetFromCache(int columnCount)
        {
            lock (s_bindingRowCacheLock)
            {
                BulkCopyBindingRow bindingRow = null;
                if (s_bindingRowCache.Count > 0)
                {
                    bindingRow = s_bindingRowCache.Dequeue();
                    if (columnCount == bindingRow.m_columnCount)
                    {
                        return bindingRow;
                    }
                    else
                    {
                        bindingRow.Initialize(columnCount);
                        return bindingRow;
                    }
                }
                return  new BulkCopyBindingRow(columnCount);
            }
        }

        private BulkCopyBindingRow(int columnCount)
        {
            m_columnCount = columnCount;
            m_columnsBindValues = new byte[m_columnCount][];
            m_col_nullIndicators = new bool[m_columnCount];
            m_bindValuesLen = new int[m_columnCount];
        }

        /// <summary>
        /// Clears only the first m_columnCount byte array references; null flags and lengths keep
        /// their values until written again.
        /// </summary>
        internal void Reset()
        {
            for (int i = 0; i < m_columnCount; i++)
            {
                m_columnsBindValues[i] = null;
            }
        }

        /// <summary>
        /// A smaller or equal count reuses the existing arrays, so they may be longer than
        /// m_columnCount.
        /// </summary>
        internal void Initialize(int columnCount)
        {
            if (columnCount <= m_columnCount)
            {
                m_columnCount = columnCount;
                return;
            }
            m_columnCount = columnCount;
            m_columnsBindValues = new byte[m_columnCount][];
            m_col_nullIndicators = new bool[m_columnCount];
            m_bindValuesLen = new int[m_columnCount];
        }

        /// <summary>
        /// Fills a pooled row column by column; the byte arrays are shared by reference, not
        /// duplicated.
        /// </summary>
        internal BulkCopyBindingRow Copy()
        {
            BulkCopyBindingRow newBindingRow = GetFromCache(m_columnCount);
            for (int i = 0; i < m_columnCount; i++)
            {
                newBindingRow.m_columnsBindValues[i] = this.m_columnsBindValues[i];
                newBindingRow.m_col_nullIndicators[i] = this.m_col_nullIndicators[i];
                newBindingRow.m_bindValuesLen[i] = this.m_bindValuesLen[i];
            }
            return newBindingRow;
        }

        internal int m_columnCount;//Num of columns in set.
        internal byte[][] m_columnsBindValues;
        internal bool[] m_col_nullIndicators;
        internal int[] m_bindValuesLen;
    }
}
