/*
 * Produces the browse object for table constraint nodes by passing the item id, the provider's
 * Site as hierarchy and the automatic browse object to its constructor.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderTableConstraintViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        // Constructor
        public OracleProviderTableConstraintViewBrowseObjectProvider()
        {
        }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderTableConstraintViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }
}
