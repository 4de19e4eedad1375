using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  // Used by the OracleProviderViewHierarchy to create view browse objects.
  internal class OracleProviderUserViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
  {
    /// <summary>
    /// Creates browse objects for user-view nodes in the data view hierarchy.
    /// </summary>
    public OracleProviderUserViewBrowseObjectProvider()
    {
    }

    /// <summary>
    /// Each call builds a new browse object sited on this provider and wrapping the automatic
    /// browse object.
    /// </summary>
    public override object CreateBrowseObject(int itemId,
                                              object autoBrowseObj)
    {
      return new OracleProviderUserViewBrowseObject(itemId, Site, autoBrowseObj);
    }  // public override object CreateBrowseObject(int itemId, object autoBrowseObj).
  }  // internal class OracleProviderUserViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider.
}  // namespace Oracle.VsDevTools.DDEX2.
