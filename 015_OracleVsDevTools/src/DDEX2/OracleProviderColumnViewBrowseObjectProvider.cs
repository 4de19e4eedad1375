/*
 * Creates the browse object for an item in the column view: the item id, this provider's Site and
 * the automatic browse object are wrapped in a new OracleProviderColumnViewBrowseObject.
 */
using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderColumnViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderColumnViewBrowseObjectProvider()
            : base()
        {
        }

        public override Object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            return new OracleProviderColumnViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }// end of OracleProviderColumnViewBrowseObjectProvider class
}
