/*
 * Exposes an object proxy's property list to Visual Studio data services as a reader descriptor.
 * Every member calls GetProperties() again and works by position, so an index from GetItemIndex
 * fits the other members only while the proxy keeps returning the same ordered collection.
 */
using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderVsDataReaderDescriptor : IVsDataReaderDescriptor
    {
        private IOracleProviderObjectProxy m_vObjectProxy = null;

        public OracleProviderVsDataReaderDescriptor(IOracleProviderObjectProxy objectProxy)
        {
            this.m_vObjectProxy = objectProxy;
        }

        #region IVsDataReaderDescriptor Members

        public int GetItemIndex(string name)
        {
            // The name is looked up as a key, and its position in the collection is the index the
            // other members take.
            return this.m_vObjectProxy.GetProperties().IndexOfKey(name);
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
            // Only Invalid throws; Management and ProviderNative both fall through, so either
            // format gets the same string form of the property type as the one-argument overload
            // below.
            switch(itemTypeFormat)
            {
                case DataItemTypeFormat.Invalid:
                    throw new NotImplementedException(string.Format("The type format {0} is not supported!", itemTypeFormat.ToString()));
                case DataItemTypeFormat.Management:
                    break;
                case DataItemTypeFormat.ProviderNative:
                    break;
            }

            return this.m_vObjectProxy.GetProperties().Values[index].PropertyType.ToString();

        }

        public string GetItemType(int index)
        {
            return this.m_vObjectProxy.GetProperties().Values[index].PropertyType.ToString();
        }

        public int ItemCount
        {
            get { return this.m_vObjectProxy.GetProperties().Count; }
        }

        #endregion
    }
}
