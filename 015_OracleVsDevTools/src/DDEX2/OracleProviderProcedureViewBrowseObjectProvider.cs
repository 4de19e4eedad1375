/*
 * Supplies browse objects for procedure nodes by overriding only the factory method of the
 * inherited view browse object provider.
 */
namespace Oracle.VsDevTools.DDEX2
{
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
   
internal class OracleProviderProcedureViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
{
	public OracleProviderProcedureViewBrowseObjectProvider()
	{
	}

	public override object CreateBrowseObject(int itemId, object autoBrowseObj)
	{
		// Each call builds a new browse object from the item id, the inherited Site and the
		// automatic browse object.
		return new OracleProviderProcedureViewBrowseObject(itemId, base.Site, autoBrowseObj);
	}

}
}
