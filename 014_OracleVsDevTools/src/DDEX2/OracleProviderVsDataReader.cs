/*
 * Presents a list of object proxies as a forward-only reader in which each proxy is one row and
 * its properties collection supplies column names, types and maximum lengths. The reader's
 * descriptor takes its column layout from the first proxy, while item access by number or by name
 * goes to the proxy at the current row position. The position starts at -1, meaning no row yet,
 * and Read advances it. Close, Terminate and Dispose each drop the list, after which IsClosed
 * reports true.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderVsDataReaderDescriptor : IVsDataReaderDescriptor
    {
        public OracleProviderVsDataReaderDescriptor(
            IOracleProviderObjectProxy objectProxy)
        {
            this.m_vObjectProxy = objectProxy;
        }

        /// <summary>
        /// The index is the key's position in the properties collection, and the other members read
        /// Values at that same position, so names and indexes stay aligned.
        /// </summary>
        public int GetItemIndex(string name)
        {
            return this.m_vObjectProxy.GetProperties().IndexOfKey( name );
        }

        public int GetItemMaxLength(int index)
        {
            return this.m_vObjectProxy.GetProperties().Values[index].PropertyMaxLength;
        }

        public string GetItemName(int index)
        {
            return this.m_vObjectProxy.GetProperties().Values[index].PropertyName;
        }

        public object GetItemType(int index, DataItemTypeFormat itemTypeFormat)
        {
            switch (itemTypeFormat)
            {
                // Only the provider-specific format is rejected; every other format falls through
                // to the same type-name string that the one-argument overload returns.
                case DataItemTypeFormat.ProviderType:
                    throw new NotImplementedException(
                        string.Format("The type format {0} is not supported!",
                            itemTypeFormat.ToString()));
            }

            return this.m_vObjectProxy.GetProperties().Values[index].PropertyType.ToString();
        }

        public string GetItemType(int index)
        {
            return this.m_vObjectProxy.GetProperties().Values[index].PropertyType.ToString();
        }

        public int ItemCount
        {
            get
            {
                return this.m_vObjectProxy.GetProperties().Count;
            }
        }

        private IOracleProviderObjectProxy m_vObjectProxy;
    }

    internal class OracleProviderVsDataReader : IVsDataReader, IDisposable
    {
        public OracleProviderVsDataReader(
            IList<IOracleProviderObjectProxy> proxyObjectCollection)
        {
            this.m_vProxyObjectCollection = proxyObjectCollection;
        }

        public void Close()
        {
            this.m_vProxyObjectCollection = null;
        }

        public IVsDataReaderDescriptor Descriptor
        {
            get
            {
                // With no list or an empty list there is no row to take a layout from, so null is
                // returned; otherwise the layout comes from element 0, and its indexes are applied
                // to whichever proxy is current when items are read.
                if (this.m_vProxyObjectCollection != null &&
                    this.m_vProxyObjectCollection.Count > 0)
                {
                    return new OracleProviderVsDataReaderDescriptor(
                        this.m_vProxyObjectCollection[0]);
                }

                return null;
            }
        }

        public int GetBytes(int index, byte[] buffer, int bufferIndex, int length)
        {
            throw new NotImplementedException();
        }

        public int GetBytes(string name, byte[] buffer, int bufferIndex, int length)
        {
            throw new NotImplementedException();
        }

        public object GetItem(int index)
        {
            return this.m_vProxyObjectCollection[this.m_vCurrentIndex].GetValue(index);
        }

        public object GetItem(string name)
        {
            IOracleProviderObjectProxy proxyObject =
                this.m_vProxyObjectCollection[this.m_vCurrentIndex];

            // Unlike GetItem(int), the name is resolved against the current row's own properties
            // rather than through the descriptor built from the first row.
            int index = proxyObject.GetProperties().IndexOfKey( name );
            return proxyObject.GetValue( index );
        }

        public bool IsClosed
        {
            get
            {
                return this.m_vProxyObjectCollection == null;
            }
        }

        public bool IsNullItem(int index)
        {
            return this.m_vProxyObjectCollection[this.m_vCurrentIndex].IsNullValue( index );
        }

        public bool IsNullItem(string name)
        {
            IOracleProviderObjectProxy proxyObject =
                this.m_vProxyObjectCollection[this.m_vCurrentIndex];

            int index = proxyObject.GetProperties().IndexOfKey( name );
            return proxyObject.IsNullValue( index );
        }

        public bool NextResult()
        {
            // Moving the position to Count makes this call, and any later Read, return false, so
            // the reader offers exactly one result set.
            this.m_vCurrentIndex = this.m_vProxyObjectCollection.Count;
            return false;
        }

        public bool Read()
        {
            // Increment before testing: starting from -1, a list of two proxies gives true at 0,
            // true at 1, then false at 2.
            this.m_vCurrentIndex++;
            return this.m_vCurrentIndex < this.m_vProxyObjectCollection.Count;
        }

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

        public void Dispose()
        {
            this.m_vProxyObjectCollection = null;
            GC.SuppressFinalize(this);
        }

        private int m_vCurrentIndex = -1;
        private IList<IOracleProviderObjectProxy> m_vProxyObjectCollection;
    }
}
