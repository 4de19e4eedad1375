/*
 * Creates the browse object for a Java class node, handing it the item id, this provider's Site as
 * the view hierarchy, and the automatically built browse object.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderJavaClassViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {

        #region Constructors 
        public OracleProviderJavaClassViewBrowseObjectProvider()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Site comes from the base provider, so this must run after the provider has been sited.
        /// </summary>
        public override Object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            return new OracleProviderJavaClassViewBrowseObject(itemId, 
                                                               this.Site, autoBrowseObj);
        }
        #endregion
    }
}
