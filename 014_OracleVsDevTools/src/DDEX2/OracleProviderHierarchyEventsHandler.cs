/*
 * Keeps an Oracle connection's stored name in step with its Server Explorer node. On construction
 * it subscribes to the node's hierarchy events, and when the root node's caption changes it copies
 * the new display name into the connection's persisted data properties and, if the connection is
 * open, into the live connection object. All other hierarchy notifications return S_OK and do
 * nothing. Dispose ends the subscription using the cookie obtained at construction.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderHierarchyEventsHandler : IVsHierarchyEvents, IDisposable
    {
        private IVsDataExplorerConnection m_vDataExplorerConnection;
        /// <summary>
        /// Cookie returned by AdviseHierarchyEvents, needed later to unsubscribe.
        /// </summary>
        private uint m_vHierarchyEventsCookie;

        public OracleProviderHierarchyEventsHandler(IVsDataExplorerConnection dataExplorerConnection)
        {
            m_vDataExplorerConnection = dataExplorerConnection;
            (m_vDataExplorerConnection as IVsHierarchy).AdviseHierarchyEvents(this, out m_vHierarchyEventsCookie);
        }

        #region IVsHierarchyEvents Members

        public int OnInvalidateIcon(IntPtr hicon)
        {
            return VSConstants.S_OK;
        }

        public int OnInvalidateItems(uint itemidParent)
        {
            return VSConstants.S_OK;
        }

        public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            return VSConstants.S_OK;
        }

        public int OnItemDeleted(uint itemid)
        {
            return VSConstants.S_OK;
        }

        public int OnItemsAppended(uint itemidParent)
        {
            return VSConstants.S_OK;
        }

        public int OnPropertyChanged(uint itemid, int propid, uint flags)
        {
            // Reacts only to a caption change on the root item, which is how a rename of the whole
            // connection node arrives.
            if (itemid == VSConstants.VSITEMID_ROOT && 
                propid == (int)__VSHPROPID.VSHPROPID_Caption)
            {
                string strConnectionName = m_vDataExplorerConnection.DisplayName;
                OracleProviderConnectionSupport oracleProviderConnectionSupport = m_vDataExplorerConnection.Connection.GetService(
                    typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleConnectionDataProperties connectionDataProperties = oracleProviderConnectionSupport.ConnectionPersistentData.ConnectionDataProperties;

                // Writes only when the name differs, setting both ConnectionName and
                // ConnectionDisplayName to the same new value.
                if (strConnectionName != connectionDataProperties.ConnectionName)
                {
                    connectionDataProperties.ConnectionDisplayName =
                        connectionDataProperties.ConnectionName = strConnectionName;
                }

                // The live connection object is renamed only while the connection is open.
                if (oracleProviderConnectionSupport.State == Microsoft.VisualStudio.Data.Services.DataConnectionState.Open)
                {
                    oracleProviderConnectionSupport.UILConnection.Name = strConnectionName;                    
                }
            }

            return VSConstants.S_OK;
        }

        #endregion


        #region IDisposable Members

        /// <summary>
        /// Without this call the hierarchy keeps sending events to this handler.
        /// </summary>
        public void Dispose()
        {
            (m_vDataExplorerConnection as IVsHierarchy).UnadviseHierarchyEvents(m_vHierarchyEventsCookie);

            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
