/*
 * Relays Visual Studio hierarchy callbacks as .NET events, adding the attached hierarchy as the
 * first argument of each. AttachToHierarchy registers this object with a hierarchy and keeps the
 * returned cookie. DetachFromHierarchy must run before the handler can attach to another
 * hierarchy. Each callback returns the subscriber's HRESULT, or 0 when nothing has subscribed.
 */
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
    internal class OracleHierarchyEventHandler : IVsHierarchyEvents
	{
		#region Delegates

		public delegate int InvalidateIcon(IVsHierarchy hierarchy, System.IntPtr hicon);
		public delegate int InvalidateItems(IVsHierarchy hierarchy, uint itemidParent);
		public delegate int ItemAdded(IVsHierarchy hierarchy, uint itemidParent, uint itemidSiblingPrev, uint itemidAdded);
		public delegate int ItemDeleted(IVsHierarchy hierarchy, uint itemid);
		public delegate int ItemsAppended(IVsHierarchy hierarchy, uint itemidParent);
		public delegate int PropertyChanged(IVsHierarchy hierarchy, uint itemid, int propid, uint flags);

		#endregion

		#region Events

		public event InvalidateIcon InvalidateIconEvent;
		public event InvalidateItems InvalidateItemsEvent;
		public event ItemAdded ItemAddedEvent;
		public event ItemDeleted ItemDeletedEvent;
		public event ItemsAppended ItemsAppendedEvent;
		public event PropertyChanged PropertyChangedEvent;

		#endregion

		#region Fields

		// Represents the IVsHierarchy that is being listned to and whose events are forwarded as .NET Events
		IVsHierarchy m_vHierarchy;
		/// <summary>
		/// Cookie returned by AdviseHierarchyEvents; it is meaningful only while m_vHierarchy is
		/// non-null and is what DetachFromHierarchy hands back to unregister.
		/// </summary>
		uint m_vHierarchyCookie;

		#endregion

		#region Public Methods

		public int AttachToHierarchy(IVsHierarchy hierarchy)
		{
			// A second attach throws rather than replacing the hierarchy, which would lose the
			// first registration's cookie and leave it impossible to unregister.
			if (m_vHierarchy != null)
				throw new System.InvalidOperationException("The handler is already attached to a hierarchy. Detach first and try again");

			int iVal = hierarchy.AdviseHierarchyEvents(this, out m_vHierarchyCookie);
			// On a non-zero HRESULT the code is returned and m_vHierarchy stays null, so the
			// handler counts as detached; it is set only after registration succeeded.
			if (iVal != 0)
				return iVal;

			m_vHierarchy = hierarchy;
			return 0;
		}
		public void DetachFromHierarchy()
		{
			// Does nothing when not attached; otherwise it unregisters with the stored cookie and
			// clears both fields, so AttachToHierarchy can be called again.
			if (m_vHierarchy != null)
			{
				m_vHierarchy.UnadviseHierarchyEvents(m_vHierarchyCookie);
				m_vHierarchy = null;
				m_vHierarchyCookie = 0;
			}
		}
        #endregion

 
		#region IVsHierarchyEvents Members

		public int OnInvalidateIcon(System.IntPtr hicon)
		{
			// With no subscriber the callback reports 0 so the hierarchy sees success; every
			// callback below follows the same pattern.
			if (InvalidateIconEvent != null)
				return InvalidateIconEvent(m_vHierarchy, hicon);
			return 0;
		}

		public int OnInvalidateItems(uint itemidParent)
		{
			if (InvalidateItemsEvent != null)
				return InvalidateItemsEvent(m_vHierarchy, itemidParent);
			return 0;
		}

		public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
		{
			if (ItemAddedEvent != null)
				return ItemAddedEvent(m_vHierarchy, itemidParent, itemidSiblingPrev, itemidAdded);
			return 0;
		}

		public int OnItemDeleted(uint itemid)
		{
			if (ItemDeletedEvent != null)
				return ItemDeletedEvent(m_vHierarchy, itemid);
			return 0;
		}

		public int OnItemsAppended(uint itemidParent)
		{
			if (ItemsAppendedEvent != null)
				return ItemsAppendedEvent(m_vHierarchy, itemidParent);
			return 0;
		}

		public int OnPropertyChanged(uint itemid, int propid, uint flags)
		{
			if (PropertyChangedEvent != null)
				return PropertyChangedEvent(m_vHierarchy, itemid, propid, flags);
			return 0;
		}

		#endregion
	}
}
