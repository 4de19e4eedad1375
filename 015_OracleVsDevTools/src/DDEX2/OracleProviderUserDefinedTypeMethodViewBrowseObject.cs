using System;
using System.Security;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework.Package;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Class to handle requests by Retrieve Objects call when called on Packages/Methods sub-node of UDT tagged node in Data explorer
    /// </summary>
    class OracleProviderUserDefinedTypeMethodViewBrowseObject : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Constructor, passes thru call to base class.
        /// </summary>
        /// <param name="itemId">View in the view hierarchy for the specific item</param>
        /// <param name="hierarchy">View Hierarchy for the current explorer connection</param>
        public OracleProviderUserDefinedTypeMethodViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
        {
        }

        /// <summary>
        /// Constructor, passes thru call to base class.
        /// </summary>
        /// <param name="itemId">View in the view hierarchy for the specific item</param>
        /// <param name="hierarchy">View Hierarchy for the current explorer connection</param>
        /// <param name="baseBrowseObject">base browse obj for item, used to retrieve info for default properties expected to be returned for the item.</param>
        public OracleProviderUserDefinedTypeMethodViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        /// <summary>
        /// Method is to return additional data about item's properties.  In this case nothing is being returned as the baseBrowseObject is returning all property info.
        /// </summary>
        protected override void InitializeProperties()
        {
        }

        /// <summary>
        /// Method to set the class name.  Class name is expected for the use of obtaining information from the IVsDataExplorerNode object of what type an item is.  This is
        /// mapped from the DDEX Provider schema file - needs to match exactly.
        /// </summary>
        /// <returns>The class name for specific browse object implementation.</returns>
        public override string GetClassName()
        {
            // This string must match the type name in the DDEX provider schema exactly, or the
            // explorer node cannot be mapped to this browse object.
            return "User Defined Type Method";
        }
    }
}
