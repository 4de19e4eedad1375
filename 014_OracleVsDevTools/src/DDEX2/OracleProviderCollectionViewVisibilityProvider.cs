/*
 * Decides whether a connection's child nodes are shown, using per-type flags in the connection's
 * persisted settings. On each site change it fetches those settings through the connection's
 * OracleProviderConnectionSupport and subscribes to their PropertyChanged event. IsVisible reads a
 * flag by reflection, and a flag change raises VisibilityChanged for the matching nodes.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using System.ComponentModel;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderCollectionViewVisibilityProvider : DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewVisibilityProvider
    {
        public OracleProviderCollectionViewVisibilityProvider()
            : base()
        {
            this.SiteChanged += HandleSiteChanged;
        }

        #region IVsDataViewVisibilityProvider Members

        public event EventHandler<DataViewNodeEventArgs> VisibilityChanged;

        /// <summary>
        /// An unknown item id counts as visible. Otherwise the flag is the bool property named by
        /// the type name plus 'Visible' (type 'Table' reads TableVisible), so every node type asked
        /// about needs such a property.
        /// </summary>
        public bool IsVisible(int itemId)
        {
            IVsDataExplorerNode node;
            bool bVisible;

            node = this.Site.ExplorerConnection.FindNode(itemId);
            if (node != null)
            {
                //FE1298: Use object type name instead of address because it is alright to do it for Oracle because we don't allow any browsing on the object.
                string propertyName = node.Object.Type.Name;
                bVisible = (bool)typeof(OracleProviderConnectionNodesVisibility).GetProperty(propertyName + "Visible").GetValue(m_vConnectionNodesVisibility, null);
                return bVisible;
            }
            return true;
        }
        #endregion

        internal void OnVisibilityChanged(Object sender, PropertyChangedEventArgs args)
        {
            if (VisibilityChanged != null)
            {
                // Reverses that naming: 'TableVisible' gives 'Table'. A property name without
                // 'Visible' makes LastIndexOf return -1 and Substring throw.
                int nLastIndexVisible = args.PropertyName.LastIndexOf("Visible");
                string propertyName = args.PropertyName.Substring(0, nLastIndexVisible);
                IVsDataExplorerChildNodeCollection siblings;
                siblings = this.Site.ExplorerConnection.ConnectionNode.Children;
                // Only direct children of the connection node are checked, so deeper nodes of that
                // type get no event.
                foreach (IVsDataExplorerNode node in siblings)
                {
                    if (node.Object.Type.Name == propertyName)
                    {
                        this.VisibilityChanged(
                            this,
                            new DataViewNodeEventArgs(node.ItemId));
                    }
                }
            }
        }

        protected virtual void HandleSiteChanged(object sender, EventArgs e)
        {
            // Unsubscribing before the null-site check stops events from the settings of a removed
            // or replaced site.
            if (m_vConnectionNodesVisibility != null)
            {
                m_vConnectionNodesVisibility.PropertyChanged -= OnVisibilityChanged;
            }
            OracleProviderConnectionSupport connection_support;

            if (this.Site == null)
                return;

            // The result of the 'as' cast is used at once, so the connection must supply
            // OracleProviderConnectionSupport.
            connection_support = this.Site.ExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                                 OracleProviderConnectionSupport;
            m_vConnectionNodesVisibility =
                   connection_support.ConnectionPersistentData.ConnectionDataProperties.VisibileCollections;

            if (m_vConnectionNodesVisibility != null)
            {
                m_vConnectionNodesVisibility.PropertyChanged += OnVisibilityChanged;
            }
        }

        /// <summary>
        /// Settings object currently subscribed to, read by IsVisible and swapped on each site
        /// change.
        /// </summary>
        private OracleProviderConnectionNodesVisibility m_vConnectionNodesVisibility;
    }
}
