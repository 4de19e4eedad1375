using System;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Provides support for handling Oracle provider hierarchy events.
    /// </summary>
    internal class OracleProviderHierarchyEventsHandler : IVsHierarchyEvents, IDisposable
    {
        #region Public/Internal members

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderHierarchyEventsHandler"/> class.
        /// </summary>
        /// <param name="dataExplorerConnection">The Oracle data explorer connection.</param>
        public OracleProviderHierarchyEventsHandler(IVsDataExplorerConnection dataExplorerConnection)
        {
            // The hierarchy is reached by casting the explorer connection; the cookie returned
            // here is needed later to unadvise.
            m_vDataExplorerConnection = dataExplorerConnection;
            ((IVsHierarchy)m_vDataExplorerConnection).AdviseHierarchyEvents(this, out m_vHierarchyEventsCookie);
        }

        /// <summary>
        /// Called when the hierarchy icon is invalidated.
        /// </summary>
        /// <param name="hicon">The h icon.</param>
        /// <returns>Always <c>S_OK</c>.</returns>
        public int OnInvalidateIcon(IntPtr hicon)
        {
            // The events below are not used; they only return S_OK so the hierarchy keeps
            // notifying.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Called when the items of the specified parent are invalidated.
        /// </summary>
        /// <param name="itemidParent">The itemid parent.</param>
        /// <returns>Always <c>S_OK</c>.</returns>
        public int OnInvalidateItems(uint itemidParent)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Called when an item is added to the hierarchy.
        /// </summary>
        /// <param name="itemidParent">The itemid parent.</param>
        /// <param name="itemidSiblingPrev">The itemid sibling prev.</param>
        /// <param name="itemidAdded">The itemid added.</param>
        /// <returns>Always <c>S_OK</c>.</returns>
        public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Called when an item is deleted from the hierarchy.
        /// </summary>
        /// <param name="itemid">The itemid.</param>
        /// <returns>Always <c>S_OK</c>.</returns>
        public int OnItemDeleted(uint itemid)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Called when items are appended to the specified parent.
        /// </summary>
        /// <param name="itemidParent">The itemid parent.</param>
        /// <returns>Always <c>S_OK</c>.</returns>
        public int OnItemsAppended(uint itemidParent)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Called when a hierarchy property changes; keeps the connection name in sync with the root caption.
        /// </summary>
        /// <param name="itemid">The itemid.</param>
        /// <param name="propid">The propid.</param>
        /// <param name="flags">The flags.</param>
        /// <returns>Always <c>S_OK</c>.</returns>
        public int OnPropertyChanged(uint itemid, int propid, uint flags)
        {
            // Only a caption change on the root node is a rename of the connection itself; every
            // other property change is ignored.
            if ((itemid == (uint)VSConstants.VSITEMID.Root) && (propid == (int)__VSHPROPID.VSHPROPID_Caption))
            {
                string connectionName = m_vDataExplorerConnection.DisplayName;
                // The "as" cast yields null when the service is not an
                // OracleProviderConnectionSupport, and the next line dereferences it without
                // checking.
                OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)m_vDataExplorerConnection.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleConnectionDataProperties connectionProperties = connectionSupport.ConnectionPersistentData.ConnectionDataProperties;
                // Both the stored name and the display name are set to the new caption, but only
                // when it differs from the stored name.
                if (connectionName != connectionProperties.ConnectionName)
                {
                    connectionProperties.ConnectionDisplayName = connectionProperties.ConnectionName = connectionName;
                }
                // An open connection also gets its live name updated; a closed one only has the
                // stored properties changed.
                if (connectionSupport.State == DataConnectionState.Open)
                {
                    connectionSupport.UILConnection.Name = connectionName;
                }
            }
            // S_OK is returned whether or not the rename was handled.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="T:OracleProviderHierarchyEventsHandler"/>.
        /// </summary>
        public void Dispose()
        {
            ((IVsHierarchy)m_vDataExplorerConnection).UnadviseHierarchyEvents(m_vHierarchyEventsCookie);
            // The class has no finalizer, so this call has no effect on cleanup; the unadvise
            // above is what stops further notifications.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Class data
        /// <summary>
        /// Held for the handler's whole life, since Dispose needs it to unadvise with the stored
        /// cookie.
        /// </summary>
        private IVsDataExplorerConnection m_vDataExplorerConnection;
        private uint m_vHierarchyEventsCookie;
        #endregion
    }
}
