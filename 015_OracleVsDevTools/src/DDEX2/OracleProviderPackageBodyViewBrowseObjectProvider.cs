/*
 * Creates the browse object for a package body view node. The item id, the provider's Site and the
 * automation object are passed to OracleProviderPackageBodyViewBrowseObject, and everything else
 * is inherited from OracleProviderViewBrowseObjectProvider.
 */
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;


namespace Oracle.VsDevTools.DDEX2
{
        class OracleProviderPackageBodyViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
        {
            public OracleProviderPackageBodyViewBrowseObjectProvider()
                : base()
            {
            }

            public override object CreateBrowseObject(int itemId, object autoBrowseObj)
            {
                return new OracleProviderPackageBodyViewBrowseObject(itemId, Site, autoBrowseObj);
            }
        }
}
