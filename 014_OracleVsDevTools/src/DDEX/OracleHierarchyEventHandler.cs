using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX {
	/// <summary>
	/// The OracleHierarchyEventHandler class exposes IVSHierarchyEvents as several
	/// delegate callbacks that you can attach handlers to
	/// You can easily attach and detach your callback handlers and use the IVsHierarchyEvent
	/// functionality with this - just subscribe to the events that you need to handle and you
	/// get its benefits
	/// </summary>
	internal class OracleHierarchyEventHandler : IVsHierarchyEvents {
		/// <summary>
		/// This delegate provides handling for the IVsHierarchyEvents - using this to implement
		/// an OnInvalidateIcon handler
		/// </summary>
		/// <param name="hierarchy">The hierarchy whose events will be handled</param>
		/// <param name="hicon">The icon that is being sent</param>
		/// <returns>Standard COM unsigned int HRESULT</returns>
		public delegate int InvalidateIcon(IVsHierarchy hierarchy, IntPtr hicon);

		/// <summary>
		/// This delegate provides handling for the IVsHierarchyEvents - using this to implement
		/// an OnInvalidateItems handler
		/// </summary>
		/// <param name="hierarchy">The hierarchy whose events will be handled</param>
		/// <param name="itemidParent">The ID of the item whose images will be invalidated</param>
		/// <returns>Standard COM unsigned int HRESULT</returns>
		public delegate int InvalidateItems(IVsHierarchy hierarchy, uint itemidParent);

		/// <summary>
		/// This delegate provides handling for the IVsHierarchyEvents - using this to implement
		/// an OnItemAdded handler
		/// </summary>
		/// <param name="hierarchy">The hierarchy whose events will be handled</param>
		/// <param name="itemidParent">The ID of the item that will be the parent</param>
		/// <param name="itemidSiblingPrev">The ID of the item to insert after, or VSITEMID_NIL</param>
		/// <param name="itemidAdded">The ID of the item to add to itemidParent, or VSITEMID_NIL</param>
		/// <returns>Standard COM unsigned int HRESULT</returns>
		public delegate int ItemAdded(IVsHierarchy hierarchy, uint itemidParent, uint itemidSiblingPrev, uint itemidAdded);

		/// <summary>
		/// This delegate provides handling for the IVsHierarchyEvents - using this to implement
		/// an OnItemDeleted handler
		/// </summary>
		/// <param name="hierarchy">The hierarchy whose events will be handled</param>
		/// <param name="itemid">The ID of the item being deleted</param>
		/// <returns>Standard COM unsigned int HRESULT</returns>
		public delegate int ItemDeleted(IVsHierarchy hierarchy, uint itemid);

		/// <summary>
		/// This delegate provides handling for the IVsHierarchyEvents - using this to implement
		/// an OnItemsAppended handler
		/// </summary>
		/// <param name="hierarchy">The hierarchy whose events will be handled</param>
		/// <param name="itemidParent">The ID of the item whose child items were appended</param>
		/// <returns>Standard COM unsigned int HRESULT</returns>
		public delegate int ItemsAppended(IVsHierarchy hierarchy, uint itemidParent);

		/// <summary>
		/// This delegate provides handling for the IVsHierarchyEvents - using this to implement
		/// an OnPropertyChanged handler
		/// </summary>
		/// <param name="hierarchy">The hierarchy whose events will be handled</param>
		/// <param name="itemid">The ID of the item whose property changed</param>
		/// <param name="propid">The ID of the property that changed</param>
		/// <param name="flags"> (__VSHPROPCHANGEDFLAGS)..</param>
		/// <returns>Standard COM unsigned int HRESULT</returns>
		public delegate int PropertyChanged(IVsHierarchy hierarchy, uint itemid, int propid, uint flags);

        #region IVsHierarchyEvents member events
        /// <summary>
        /// Fired when an item gets a new icon. Responds to 
        /// IVsHierarchyEvents.OnInvalidateIcon
        /// </summary>
        public event InvalidateIcon InvalidateIconEvent;
		
		/// <summary>
		/// Fired at the end of a run of IVsHierarchy.OnInvalidateItems queued events.
		/// Responds to IVsHierarchyEvents.OnInvalidateItems
		/// </summary>
		public event InvalidateItems InvalidateItemsEvent;
		
		/// <summary>
		/// Fired when an item is added. Responds to IVsHierarchyEvents.OnItemAdded
		/// </summary>
		public event ItemAdded ItemAddedEvent;
		
		/// <summary>
		/// Fired when an item is deleted. Responds to IVsHierarchyEvents.OnItemDeleted
		/// </summary>
		public event ItemDeleted ItemDeletedEvent;
		
		/// <summary>
		/// Fired when a child is appended to an item. Responds to 
		/// IVsHierarchyEvents.OnItemsAppended.
		/// </summary>
		public event ItemsAppended ItemsAppendedEvent;
		
		/// <summary>
		/// Fired when an item has changed. Responds to 
		/// IVsHierarchyEvents.OnPropertyChanged.
		/// </summary>
		public event PropertyChanged PropertyChangedEvent;
        #endregion

        /// <summary>
        /// The attached hierarchy; null means detached. Every relayed event passes it to
        /// subscribers as the first argument.
        /// </summary>
        private IVsHierarchy m_vHierarchy;
        private uint m_vHierarchyCookie; // 0 if we are not connected

        /// <summary>
        /// Basic constructor - pretty much useless by itself - AttachToHierarchy does all the real work
        /// </summary>
        public OracleHierarchyEventHandler() { }

        /// <summary>
        /// Attaches this object event handler to the hierarchy whose events it is supposed to handle
        /// </summary>
        /// <param name="hierarchy">The hierarchy this object will handle hierarchy events for</param>
        /// <returns>A standard COM HRESULT as an unsigned integer; S_OK if the advise succeeds, error
        /// code otherwise</returns>
        public int AttachToHierarchy(IVsHierarchy hierarchy) {
            // Only one attachment at a time. A second advise would overwrite the cookie and leave
            // the first subscription with no cookie to unadvise.
            if (m_vHierarchy != null) {
                throw new InvalidOperationException("The handler is already attached to a hierarchy. Detach first and try again");
            }
            // Hierarchy must not be null. m_vHierarchy is set only after a successful advise, so a
            // failed advise leaves the handler detached and DetachFromHierarchy does nothing.
            int result = hierarchy.AdviseHierarchyEvents(this, out m_vHierarchyCookie);
            if (result != VSConstants.S_OK) {
                return result;
            }
            m_vHierarchy = hierarchy;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Detaches the object event handler from the Hierarchy it is currently handling events for. If a hierarchy
        /// is currently not being handled, this method does nothing
        /// </summary>
        public void DetachFromHierarchy() {
            if (m_vHierarchy != null) {
                // Unadvise with the stored cookie before clearing the fields, or the cookie is
                // lost.
                m_vHierarchy.UnadviseHierarchyEvents(m_vHierarchyCookie);
                m_vHierarchy = null;
                // Resetting the cookie restores the detached state, with both fields back to null
                // and 0.
                m_vHierarchyCookie = 0;
            }
        }

        #region IVsHierarchyEvents Members

        /// <summary>
        /// Every IVsHierarchyEvents callback below has the same shape. It forwards to subscribers
        /// with the attached hierarchy prepended and returns their HRESULT, or S_OK when nobody
        /// subscribed. With several subscribers on one event, only the last handler's return value
        /// reaches the caller.
        /// </summary>
        public int OnInvalidateIcon(IntPtr hicon) {
            if (InvalidateIconEvent != null)
                return InvalidateIconEvent(m_vHierarchy, hicon);
            return VSConstants.S_OK;
        }

        public int OnInvalidateItems(uint itemidParent) {
            if (InvalidateItemsEvent != null)
                return InvalidateItemsEvent(m_vHierarchy, itemidParent);
            return VSConstants.S_OK;
        }

        public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded) {
            if (ItemAddedEvent != null)
                return ItemAddedEvent(m_vHierarchy, itemidParent, itemidSiblingPrev, itemidAdded);
            return VSConstants.S_OK;
        }

        public int OnItemDeleted(uint itemid) {
            if (ItemDeletedEvent != null)
                return ItemDeletedEvent(m_vHierarchy, itemid);
            return VSConstants.S_OK;
        }

        public int OnItemsAppended(uint itemidParent) {
            if (ItemsAppendedEvent != null)
                return ItemsAppendedEvent(m_vHierarchy, itemidParent);
            return VSConstants.S_OK;
        }

        public int OnPropertyChanged(uint itemid, int propid, uint flags) {
            if (PropertyChangedEvent != null)
                return PropertyChangedEvent(m_vHierarchy, itemid, propid, flags);
            return VSConstants.S_OK;
        }

        #endregion
    }
}
