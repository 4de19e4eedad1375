/*
 * Supplies browse objects for role nodes in the data view hierarchy.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderRoleViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderRoleViewBrowseObjectProvider()
            : base()
        {  
        }

        /// <summary>
        /// IVsProviderItemBrowseObjectProvider implementation
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="autoBrowseObj"></param> 
        /// <returns></returns>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            // Builds a new role browse object on every request, passing the item id, this
            // provider's Site as the hierarchy, and the automation browse object to wrap.
            return new OracleProviderRoleViewBrowseObject(itemId, this.Site, autoBrowseObj);
        }
    }
} // end of namespace Oracle.VsDevTools.DDEX2
