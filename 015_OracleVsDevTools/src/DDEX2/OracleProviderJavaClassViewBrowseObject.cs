using Oracle.VsDevTools;
using Microsoft.VisualStudio.Data.Framework.WindowsForms;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Browse object for a Java class category node; it has no properties of its own.
    /// </summary>
    internal class OracleProviderJavaClassViewBrowseObject : 
        OracleProviderViewBrowseObject
    {
        #region constructors
        /// <summary>
        /// Builds the object with no base browse object.
        /// </summary>
        public OracleProviderJavaClassViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderJavaClassViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {            
        }
        #endregion

        #region Implementation

        // There are no properties for this object as it is just a nicely named 
        // place holder in the tree (a Category heading of sorts).
        protected override void InitializeProperties()
        {
        }

        /// <summary>
        /// Shown as the class name in the properties window.
        /// </summary>
        public override string GetClassName() 
        {
            return "Java Class";
        }
        #endregion
    }
}
