/*
 * Supplies the property-grid browse objects for Oracle data view nodes. Each provider class
 * overrides CreateBrowseObject to build the browse object for its node kind from the item id, the
 * provider's own Site and the automatically generated browse object it is handed. The
 * method-result browse object contributes no properties of its own and reports a fixed class name.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderUserDefinedTypeViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderUserDefinedTypeViewBrowseObjectProvider() : base() { }

        /// <summary>
        /// Passes the incoming auto browse object through as the base object, so the new browse
        /// object can sit on top of the default properties for that node.
        /// </summary>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderUserDefinedTypeViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }

    internal class OracleProviderUserDefinedTypeMethodResultViewBrowseObject : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Delegates to the three-argument constructor with a null base browse object, for callers
        /// that have no automatically generated object to wrap.
        /// </summary>
        public OracleProviderUserDefinedTypeMethodResultViewBrowseObject(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderUserDefinedTypeMethodResultViewBrowseObject(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        /// <summary>
        /// Left empty on purpose, so a method result node exposes no properties beyond what the
        /// base class provides.
        /// </summary>
        protected override void InitializeProperties()
        {
        }

        /// <summary>
        /// This fixed string is shown as the class name of the selected node in the property grid.
        /// </summary>
        public override string GetClassName()
        {
            return "User Defined Type Method Result";
        }
    }

        internal class OracleProviderSequenceViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderSequenceViewBrowseObjectProvider() : base() { }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderSequenceViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }

        internal class OracleProviderQueuePropagationViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderQueuePropagationViewBrowseObjectProvider() : base() { }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderQueuePropagationViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }
}
