/*
 * Wraps a list of object proxies as a forward-only data reader. Each proxy is one row, and its
 * properties are the columns. Read advances a cursor over the list, and the item methods read
 * values from the proxy the cursor points to. Close, Terminate and Dispose all drop the list,
 * which is also what makes IsClosed report true.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderVsDataReader : IVsDataReader, IDisposable
    {
        /// <summary>
        /// Holds the rows. Null means the reader is closed.
        /// </summary>
        private IList<IOracleProviderObjectProxy> m_vProxyObjectCollection = null;
        /// <summary>
        /// Starts before the first row, so the first Read moves the cursor to index 0.
        /// </summary>
        private int m_vCurrentIndex = -1;

        public OracleProviderVsDataReader(IList<IOracleProviderObjectProxy> proxyObjectCollection)
        {
            this.m_vProxyObjectCollection = proxyObjectCollection;
        }

        #region IVsDataReader Members

        public void Close()
        {
            this.m_vProxyObjectCollection = null;
        }

        /// <summary>
        /// The column layout is taken from the first proxy alone, so every row is treated as having
        /// the same shape. The result is null when the reader is closed or the list is empty.
        /// </summary>
        public IVsDataReaderDescriptor Descriptor
        {
            get
            {
                if (this.m_vProxyObjectCollection != null && this.m_vProxyObjectCollection.Count > 0)
                {
                    return new OracleProviderVsDataReaderDescriptor(this.m_vProxyObjectCollection[0]);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Byte-array reads are not supported by either overload; both throw NotSupportedException.
        /// </summary>
        public int GetBytes(int index, byte[] buffer, int bufferIndex, int length)
        {
            throw(new NotSupportedException());
        }

        public int GetBytes(string name, byte[] buffer, int bufferIndex, int length)
        {
            throw(new NotSupportedException());
        }

        /// <summary>
        /// Reads column index of the current row, so Read must have returned true first.
        /// </summary>
        public object GetItem(int index)
        {
            return this.m_vProxyObjectCollection[this.m_vCurrentIndex].GetValue(index);
        }

        /// <summary>
        /// The column name is turned into a position within the proxy's property collection, and
        /// that position is then passed to GetValue. This relies on the collection's order matching
        /// the value indices.
        /// </summary>
        public object GetItem(string name)
        {
            IOracleProviderObjectProxy vProxyObject = this.m_vProxyObjectCollection[this.m_vCurrentIndex];
            int vIndex = vProxyObject.GetProperties().IndexOfKey(name);

            return vProxyObject.GetValue(vIndex);
        }

        public bool IsClosed
        {
            get
            {
                return (this.m_vProxyObjectCollection == null);
            }
        }

        /// <summary>
        /// Same name-free path as GetItem, but it asks the current proxy whether the value is null.
        /// </summary>
        public bool IsNullItem(int index)
        {
            return this.m_vProxyObjectCollection[this.m_vCurrentIndex].IsNullValue(index);            
        }

        /// <summary>
        /// Resolves the name to a position in the same way as GetItem(string).
        /// </summary>
        public bool IsNullItem(string name)
        {
            IOracleProviderObjectProxy vProxyObject = this.m_vProxyObjectCollection[this.m_vCurrentIndex];
            int vIndex = vProxyObject.GetProperties().IndexOfKey(name);

            return vProxyObject.IsNullValue(vIndex);
        }

        /// <summary>
        /// There is only one result set. Moving the cursor to Count makes every later Read return
        /// false: with 3 rows, the cursor is set to 3, the next Read moves it to 4, and 4 &lt; 3 is
        /// false.
        /// </summary>
        public bool NextResult()
        {
            this.m_vCurrentIndex = this.m_vProxyObjectCollection.Count;
            return false;
        }

        /// <summary>
        /// Pre-increments, then compares. With 3 rows, successive calls give indices 0, 1 and 2,
        /// which return true, then 3, which returns false.
        /// </summary>
        public bool Read()
        {
            return (++this.m_vCurrentIndex < this.m_vProxyObjectCollection.Count);
        }

        /// <summary>
        /// Always 0. No other status is ever reported.
        /// </summary>
        public int Status
        {
            get
            {
                return 0;
            }
        }

        public void Terminate()
        {
            this.m_vProxyObjectCollection = null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears the list in the same way as Close. It then tells the runtime not to run a
        /// finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            this.m_vProxyObjectCollection = null;
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
