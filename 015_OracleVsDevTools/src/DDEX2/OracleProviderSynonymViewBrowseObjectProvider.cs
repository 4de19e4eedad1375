/*
 * Hands the properties view a synonym browse object for the requested node, built from the item
 * id, the provider's Site hierarchy and the automatic browse object.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSynonymViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        // Constructor
        public OracleProviderSynonymViewBrowseObjectProvider()
        {
        }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderSynonymViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }
}
