using System;
namespace Oracle.VsDevTools.DDEX2
{
    #region Imports

    using Microsoft.VisualStudio.Data.Services.SupportEntities;

    #endregion
    /// <summary>
    /// Represents the BrowseObject for a User Defined Type Body.
    /// </summary>
    internal class OracleProviderUserDefinedTypeBodyViewBrowseObject : OracleProviderViewBrowseObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderUserDefinedTypeBodyViewBrowseObject"/> class.
        /// </summary>
        /// <param name="itemId">The item identifier of the node corresponding to the browse object.</param>
        /// <param name="hierarchy">The <see cref="IVsDataViewHierarchy"/> that contains the items that are being browsed.</param>
        public OracleProviderUserDefinedTypeBodyViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null as object)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderUserDefinedTypeBodyViewBrowseObject"/> class that shares another browse object's property values.
        /// </summary>
        /// <param name="itemId">The item identifier of the node corresponding to the browse object.</param>
        /// <param name="hierarchy">The <see cref="IVsDataViewHierarchy"/> that contains the items that are being browsed.</param>
        /// <param name="baseBrowseObject">An optional browse object whose property values are shared by the current browse object.</param>
        public OracleProviderUserDefinedTypeBodyViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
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
            // Not localized despite the summary.
            return "User Defined Type Body";
        }

        #endregion
    }
    /// <summary>
    /// The class for table Trigger properties.
    /// </summary>
    internal class OracleProviderTableTriggerViewBrowseObject : OracleProviderViewBrowseObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderTableTriggerViewBrowseObject"/> class.
        /// </summary>
        /// <param name="itemId">The item identifier of the node corresponding to the browse object.</param>
        /// <param name="hierarchy">The <see cref="IVsDataViewHierarchy"/> that contains the items that are being browsed.</param>
        public OracleProviderTableTriggerViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null as object)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderTableTriggerViewBrowseObject"/> class that shares another browse object's property values.
        /// </summary>
        /// <param name="itemId">The item identifier of the node corresponding to the browse object.</param>
        /// <param name="hierarchy">The <see cref="IVsDataViewHierarchy"/> that contains the items that are being browsed.</param>
        /// <param name="baseBrowseObject">An optional browse object whose property values are shared by the current browse object.</param>
        public OracleProviderTableTriggerViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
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
        /// Retrieves the class name of the node selected in the Database Explorer. 
        /// The property grid uses the class name as the default title of the properties page 
        /// when either zero or multiple objects are selected in the Database Explorer.
        /// This method is suitable for localization.
        /// </summary>
        /// <returns>
        /// A class name for the browse object.
        /// </returns>
        public override string GetClassName()
        {
            return "Table Trigger";
        }

        #endregion
    }
    /// <summary>
    /// Represents the <see cref="OracleProviderViewBrowseObjectProvider"/> for the <see cref="OracleProviderQueueSubscriberViewBrowseObject"/>.
    /// </summary>
    internal class OracleProviderQueueSubscriberViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderQueueSubscriberViewBrowseObjectProvider"/>.
        /// </summary>
        public OracleProviderQueueSubscriberViewBrowseObjectProvider()
        {   
        }
        #region Overrides
        /// <summary>
        /// Creates the <see cref="OracleProviderQueueSubscriberViewBrowseObject"/>.
        /// </summary>
        /// <param name="itemId">An item identifier of the view node corresponding to the browse object.</param>
        /// <param name="autoBrowseObj">The autoBrowseObj corresponding to the browse object.</param>
        /// <returns>The <see cref="OracleProviderQueueSubscriberViewBrowseObject"/>.</returns>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            // Site is passed as the hierarchy, and autoBrowseObj becomes the shared base browse
            // object.
            return new OracleProviderQueueSubscriberViewBrowseObject(itemId, Site, autoBrowseObj);
        }
        #endregion//Overrides
    }
}
