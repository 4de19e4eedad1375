/*
 * Supplies browse objects for database-link views by overriding the view provider's factory,
 * passing the item id, Site and auto browse object to OracleProviderDBLinkViewBrowseObject.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderDBLinkViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderDBLinkViewBrowseObjectProvider()
        {
        }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderDBLinkViewBrowseObject(itemId, Site, autoBrowseObj);
        }

    }
}
