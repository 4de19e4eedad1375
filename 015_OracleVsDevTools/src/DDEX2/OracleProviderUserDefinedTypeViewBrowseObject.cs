using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class supports user-defined types.
    /// </summary>
    /// <remarks>
    /// The only reason this class is needed is because the VS shell does not
    /// allow us to set the value for the view category "user defined type".
    /// The default view category will be used if this class does not exist.
    /// So, there is nothing unique about this class except it corrects the
    /// view category of the object.
    /// </remarks>
    internal class OracleProviderUserDefinedTypeViewBrowseObject : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Used when there is no base browse object to wrap.
        /// </summary>
        public OracleProviderUserDefinedTypeViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }
        public OracleProviderUserDefinedTypeViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        /// <summary>
        /// Left empty so the base class adds no properties for this object.
        /// </summary>
        protected override void InitializeProperties()
        {
            // There are no special properties to initialize for this implementation.
        }

        /// <summary>
        /// Overrides the VS shell's implementation of this method to 
        /// return the correct category.
        /// </summary>
        /// <returns>The correct view category.</returns>
        public override string GetClassName()
        {
            // This category string is the only behaviour that differs from the base view browse
            // object.
            return "UserDefinedType";
        }
    }
}
