/*
 * Decides whether each child node of a data explorer connection is shown, by reading a boolean
 * from the connection's persisted visibility settings for that node's type, and raises
 * VisibilityChanged when one of those settings changes. When a site is assigned, HandleSiteChanged
 * unhooks the old settings object, fetches the new one through the connection's support service
 * and subscribes OnVisibilityChanged to its PropertyChanged. IsVisible and OnVisibilityChanged
 * share one naming rule: a node type named X maps to a settings property named XVisible.
 */
using System;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX_Interface;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderCollectionViewVisibilityProvider : DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewVisibilityProvider
    {
        #region Field
        private OracleProviderConnectionNodesVisibility m_vConnectionNodesVisibility;
        #endregion
    
        public OracleProviderCollectionViewVisibilityProvider()
        {
            // m_vConnectionNodesVisibility is only filled once a site is assigned and this handler
            // runs.
            base.SiteChanged += new EventHandler(HandleSiteChanged);
        }

        public bool IsVisible(int itemId)
        {
            IVsDataExplorerNode node = base.Site.ExplorerConnection.FindNode(itemId);
            if (node != null)
            {
                string name = node.Object.Type.Name;
                // The setting is found by reflection on the node's type name, so a node type named
                // Tables is read from a TablesVisible property and cast to bool.
                bool visible = (bool)typeof(OracleProviderConnectionNodesVisibility).GetProperty(name + "Visible").GetValue(m_vConnectionNodesVisibility, null);
                return visible;
            }
            // Item ids that match no explorer node are treated as visible.
            return true;
        }

        internal void OnVisibilityChanged(object sender, PropertyChangedEventArgs args)
        {
            if (this.VisibilityChanged != null)
            {
                // Chop off "Visible" to get the name.
                string nodeName = args.PropertyName.Substring(0, args.PropertyName.LastIndexOf("Visible"));
                // Only direct children of the connection node are scanned, and every child whose
                // type name equals the trimmed property name is reported, e.g. a TablesVisible
                // change notifies each Tables node.
                IVsDataExplorerChildNodeCollection nodes = base.Site.ExplorerConnection.ConnectionNode.Children;
                foreach (IVsDataExplorerNode node in nodes)
                {
                    if (node.Object.Type.Name == nodeName)
                        VisibilityChanged(this, new DataViewNodeEventArgs(node.ItemId));
                }
            }
        }

        protected virtual void HandleSiteChanged(object sender, EventArgs e)
        {
            // unsubscribe
            if (m_vConnectionNodesVisibility != null)
                m_vConnectionNodesVisibility.PropertyChanged -= new PropertyChangedEventHandler(OnVisibilityChanged);

            // validate site
            if (base.Site == null)
                return;

            // subscribe
            OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)base.Site.ExplorerConnection.Connection).GetService(typeof(IVsDataConnectionSupport))
                as OracleProviderConnectionSupport;

            // The previous settings object was unhooked above, so it no longer calls back here
            // once this replaces it.
            m_vConnectionNodesVisibility = connectionSupport.ConnectionPersistentData.ConnectionDataProperties.VisibileCollections;

            if (m_vConnectionNodesVisibility != null)
                m_vConnectionNodesVisibility.PropertyChanged += new PropertyChangedEventHandler(OnVisibilityChanged);
        }

        public event EventHandler<DataViewNodeEventArgs> VisibilityChanged;
    }
}
