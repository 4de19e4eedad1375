namespace Oracle.VsDevTools.DDEX2
{
    #region Imports

    using Microsoft.VisualStudio.Data.Services.SupportEntities;

    #endregion Imports

    /// <summary>
    /// Represents the BrowseObject for the ADDM Task.
    /// </summary>
    internal class OracleProviderADDMTaskViewBrowseObject : OracleProviderViewBrowseObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderADDMTaskViewBrowseObject"/> class.
        /// </summary>
        /// <param name="itemId">The item identifier of the node corresponding to the browse object.</param>
        /// <param name="hierarchy">The <see cref="IVsDataViewHierarchy"/> that contains the items that are being browsed.</param>
        public OracleProviderADDMTaskViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null as object)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderADDMTaskViewBrowseObject"/> class that shares another browse object's property values.
        /// </summary>
        /// <param name="itemId">The item identifier of the node corresponding to the browse object.</param>
        /// <param name="hierarchy">The <see cref="IVsDataViewHierarchy"/> that contains the items that are being browsed.</param>
        /// <param name="baseBrowseObject">An optional browse object whose property values are shared by the current browse object.</param>
        public OracleProviderADDMTaskViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Initializes the value of the properties of the browse object.  
        /// </summary>
        protected override void InitializeProperties()
        {
        }

        /// <summary>
        /// Retrieves the class name of the node selected in the Database Explorer.  The property grid uses the class name as the default title of the properties
        /// page when either zero or multiple objects are selected in the Database Explorer.
        /// This method is suitable for localization.
        /// </summary>
        /// <returns>
        /// A class name for the browse object.
        /// </returns>
        public override string GetClassName()
        {
            // Literal title. It is shown in the property grid when zero or several nodes are
            // selected.
            return "ADDM Task";
        }

        #endregion
    }
}
