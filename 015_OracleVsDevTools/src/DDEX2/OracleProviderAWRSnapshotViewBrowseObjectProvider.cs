/*
 * Creates the property-browsing object for AWR snapshot nodes, pairing each node's item id with
 * the provider's Site hierarchy and the framework-supplied automatic browse object.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderAWRSnapshotViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        // Constructor
        public OracleProviderAWRSnapshotViewBrowseObjectProvider()
        {
        }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderAWRSnapshotViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }
}
