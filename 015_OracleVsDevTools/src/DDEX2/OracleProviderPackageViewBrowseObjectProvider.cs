namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Browse object provider for package view nodes.
    /// </summary>
    internal class OracleProviderPackageViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleProviderPackageViewBrowseObjectProvider()
            : base()
        {
        }

        /// <summary>
        /// Creates the browse object for the given package node.
        /// </summary>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            // Passes the site of the base provider and the automatic browse object on to the
            // package browse object.
            return new OracleProviderPackageViewBrowseObject(itemId, base.Site, autoBrowseObj);
        }
    }
}
