namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    using Oracle.VsDevTools.DDEX_Interface;
    
    /// <summary>
    /// Browse Object for the Function
    /// </summary>
    internal class OracleProviderFunctionViewBrowseObject : OracleProviderViewBrowseObject
    {
        #region Constructors

        /// <summary>
        /// OracleProviderFunctionViewBrowseObject Ctor
        /// </summary> 
        public OracleProviderFunctionViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        /// <summary>
        /// OracleProviderFunctionViewBrowseObject Ctor
        /// </summary> 
        public OracleProviderFunctionViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        #endregion


        /// <summary>
        /// Initialized the properties
        /// </summary> 
        protected override void InitializeProperties()
        {
        }

        /// <summary>
        /// Returns a string representing the class name that is used
        /// to find the browse object integration point.
        /// </summary>
        /// <returns>
        /// A string represeting the name of the class we are.
        /// </returns>
        public override string GetClassName()
        {
            // This name is the key used to find the browse object integration point, so it has to
            // match that registration exactly.
            return "Function";
        }
    }
}
