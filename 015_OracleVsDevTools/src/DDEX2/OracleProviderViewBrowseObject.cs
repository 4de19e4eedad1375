/*
 * Represents one data view hierarchy item as a browse object. The constructor stores the item id
 * and hierarchy, resolves the explorer node's data object, and then runs the virtual property
 * setup that subclasses override.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderViewBrowseObject : DataViewBrowseObject
    {
        protected int m_vItemId;
        protected IVsDataViewHierarchy m_vDataViewHierarchy;
        protected IVsDataObject m_vDataObject;

        /// <summary>
        /// Browsable(false) keeps the item id and hierarchy out of the property grid, while code
        /// can still read them.
        /// </summary>
        [Browsable(false)]
        public int ItemId
        {
            get
            {
                return this.m_vItemId;
            }
        }

        [Browsable(false)]
        public IVsDataViewHierarchy DataViewHierarchy
        {
            get
            {
                return this.m_vDataViewHierarchy;
            }
        }

        public OracleProviderViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }
        public OracleProviderViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(baseBrowseObject)
        {
            this.m_vItemId = itemId;
            this.m_vDataViewHierarchy = hierarchy;

            // The data object is resolved first so that InitializeProperties overrides can use
            // m_vDataObject. Both are virtual calls made from this constructor, so subclass
            // overrides run before the subclass constructor body.
            this.InitializeDataObject();
            this.InitializeProperties();
        }

        protected virtual void InitializeProperties()
        {
        }

        protected virtual void InitializeDataObject()
        {
            IVsDataExplorerNode node = this.m_vDataViewHierarchy.ExplorerConnection.FindNode(this.m_vItemId);

            this.m_vDataObject = node.Object;

            // A node with no data object makes construction throw, so no browse object ever exists
            // without one.
            if (this.m_vDataObject == null)
            {
                throw new NullReferenceException("The data object corresponding to the node is null!");
            }
        }
    }
}
