/*
 * Supplies the browse object for a node by wrapping its item id, this provider's Site and the
 * automatically built browse object in an OracleProviderViewViewBrowseObject.
 */
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderViewViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
  {
    public OracleProviderViewViewBrowseObjectProvider()
    {
    }

    public override object CreateBrowseObject(int itemId, object autoBrowseObj)
    {
      return new OracleProviderViewViewBrowseObject(itemId, Site, autoBrowseObj);
    }
  }
}
