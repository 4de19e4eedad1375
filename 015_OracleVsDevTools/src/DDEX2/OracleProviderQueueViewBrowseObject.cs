/*
 * Presents a queue node of a data view hierarchy as a browse object whose class name is the fixed
 * string "Queue". Its empty InitializeProperties override registers no properties.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderQueueViewBrowseObject : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Chains to the three-argument constructor with no base browse object.
        /// </summary>
        public OracleProviderQueueViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderQueueViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return "Queue";
        }
    }
}
