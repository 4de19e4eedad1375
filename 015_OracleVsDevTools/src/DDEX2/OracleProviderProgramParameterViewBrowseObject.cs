/*
 * Browse object for a program parameter node in the data view hierarchy. Both constructors hand
 * everything to the base view browse object, and this class adds no properties of its own.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyDescriptor;



namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderProgramParameterViewBrowseObject : OracleProviderViewBrowseObject
    {

        /// <summary>
        /// Chains to the three-argument constructor with null as the base browse object.
        /// </summary>
        public OracleProviderProgramParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) :
            this(itemId, hierarchy, null)
        {
        }

        public OracleProviderProgramParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) :
            base(itemId, hierarchy, baseBrowseObject)
        {
        }

        /// <summary>
        /// Empty body, so no properties are added at this level.
        /// </summary>
        protected override void InitializeProperties()
        {
            //This method is where you specify that properties will be available for this browse object.
        }
    }
}
