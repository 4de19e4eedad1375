using System;
using System.Security;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework.Package;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Provider for index nodes under a table; each call builds a new browse object for the given
    /// node from this provider's site.
    /// </summary>
    class OracleProviderTableIndexViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        /// <summary>
        /// Constructor, passes to base class constructor
        /// </summary>
        public OracleProviderTableIndexViewBrowseObjectProvider()
            : base()
        {
        }

        /// <summary>
        /// Override of base class method used to create properties for an item (i.e. tree node) in the data explorer.
        /// Create an Oracle specific class that handles the Retrieve Objects call.
        /// </summary>
        /// <param name="itemId">Id of the node of the item</param>
        /// <param name="autoBrowseObj">Base Browse Object implementation, optional</param>
        /// <returns>Browse object representing the item node that can handle the retrieve objects call.</returns>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            // A new object is built on every call, and the auto browse object is passed through so
            // the base can still supply its default properties.
            return new OracleProviderTableIndexViewBrowseObject(itemId, this.Site, autoBrowseObj);
        }
    }
}
