/*
 * Describes triggers defined on views for the properties view; it adds no properties and names its
 * class with a fixed, unlocalized string.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderViewTriggerViewBrowseObject: OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Delegates to the three-argument constructor with a null base browse object.
        /// </summary>
        public OracleProviderViewTriggerViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderViewTriggerViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return "View Trigger";
        }
    }
}
