/*
 * Supplies captions for nodes in the data view hierarchy it is sited on by looking each item id up
 * in the site's explorer connection and returning the found node's Name.
 * OracleProviderViewPropertyDescriptor holds no state or behavior.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderDisplayNameProvider : DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewCaptionProvider
    {

        public OracleProviderDisplayNameProvider()
        {

        }

        public string GetCaption(int itemId)
        {
            IVsDataExplorerNode dataExploreNode = base.Site.ExplorerConnection.FindNode(itemId);
            return dataExploreNode.Name;
        }

        /// <summary>
        /// The editable caption comes from the same lookup, so editing starts from the name already
        /// shown.
        /// </summary>
        public string GetEditableCaption(int itemId)
        {
            IVsDataExplorerNode dataExploreNode = base.Site.ExplorerConnection.FindNode(itemId);
            return dataExploreNode.Name;
        }

        public event EventHandler<DataViewNodeEventArgs> CaptionChanged;
    }

    internal class OracleProviderViewPropertyDescriptor
    {
        public OracleProviderViewPropertyDescriptor()
        { 
            
        }
    }
}
