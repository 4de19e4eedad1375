/*
 * Creates the browse object for a view trigger node, handing it the item id, this provider's Site
 * as the view hierarchy, and the automatically built browse object.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderViewTriggerViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {

        #region Constructors 
        public OracleProviderViewTriggerViewBrowseObjectProvider()
        {
        }
        #endregion

        #region Methods
        public override Object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            return new OracleProviderViewTriggerViewBrowseObject(itemId, 
                                                               this.Site, autoBrowseObj);
        }
        #endregion
    }
}
