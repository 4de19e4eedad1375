/*
 * Supplies the property-browser object for a package program parameter node in the data view
 * hierarchy; it adds no properties of its own and names its class "Parameter".
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderPackageProgramParameterViewBrowseObject : OracleProviderViewBrowseObject
    {

        /// <summary>
        /// Delegates to the three-argument constructor with a null base browse object.
        /// </summary>
        public OracleProviderPackageProgramParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderPackageProgramParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return "Parameter";
        }

    }
}
