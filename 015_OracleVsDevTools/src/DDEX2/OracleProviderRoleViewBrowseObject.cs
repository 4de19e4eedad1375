/*
 * Browse object for a role node in the data view; it adds no properties beyond the base class and
 * reports a fixed class name.
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities; // for IVsDataViewHierarchy

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderRoleViewBrowseObject : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Chains to the three-argument constructor with a null base browse object.
        /// </summary>
        public OracleProviderRoleViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null) 
        {
        }

        public OracleProviderRoleViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject) 
        {
        }

        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return ("Role");
        }
    }
}
