/*
 * Creates the browse object for an item in the categories view: the item id, this provider's Site
 * and the automatic browse object are wrapped in a new OracleProviderCategoriesViewBrowseObject.
 */
using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderCategoriesViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderCategoriesViewBrowseObjectProvider()
            : base()
        {
        }

        public override Object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            return new OracleProviderCategoriesViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }// end of OracleProviderCategoriesViewBrowseObjectProvider class
}
