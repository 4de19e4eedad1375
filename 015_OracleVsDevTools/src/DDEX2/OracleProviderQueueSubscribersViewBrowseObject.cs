/*
 * Describes queue subscriber nodes for the properties view: it adds no properties of its own and
 * reports a class name taken from the resource table, so the caption can be localized.
 */
using System.Text;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderQueueSubscribersViewBrowseObject : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Used when there is no underlying browse object to wrap; passes null as the base.
        /// </summary>
        public OracleProviderQueueSubscribersViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderQueueSubscribersViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return OracleSVCRes.GetString(OracleRESStr.CaptionSubscribers);
        }
    }
}
