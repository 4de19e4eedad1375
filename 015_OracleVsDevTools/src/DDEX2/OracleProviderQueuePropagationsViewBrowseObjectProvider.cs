/*
 * Supplies browse objects for queue propagation nodes by overriding the inherited view browse
 * object provider's factory method.
 */
namespace Oracle.VsDevTools.DDEX2
{
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

internal class OracleProviderQueuePropagationsViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
{
	public OracleProviderQueuePropagationsViewBrowseObjectProvider()
	{
	}
 
	public override object CreateBrowseObject(int itemId, object autoBrowseObj)
	{
		// A new browse object per call, built from the item id, the base class Site and the
		// automatic browse object; nothing is cached.
		return new OracleProviderQueuePropagationsViewBrowseObject (itemId, base.Site, autoBrowseObj);
	}		
}
}
