/*
 * Browse object for package method nodes in the data view. It reports the class name
 * "PackageMethod", and its empty InitializeProperties adds nothing beyond what the base browse
 * object exposes.
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderPackageMethodViewBrowseObject : OracleProviderViewBrowseObject
    {
        public OracleProviderPackageMethodViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderPackageMethodViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowsableObject)
            : base(itemId, hierarchy, baseBrowsableObject)
        {

        }

        /// <summary>
        /// Left empty, so no properties are added on top of those set up by the base constructor.
        /// </summary>
        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return "PackageMethod";
        }
    }
}
