/*
 * Supplies browse objects for parameters of user-defined type methods, overriding only the factory
 * method of the inherited view browse object provider.
 */
namespace Oracle.VsDevTools.DDEX2
{
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

internal class OracleProviderUserDefinedTypeMethodParameterViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
{
	public OracleProviderUserDefinedTypeMethodParameterViewBrowseObjectProvider() : base()
	{
	}

	public override object CreateBrowseObject(int itemId, object autoBrowseObj)
	{
		// A fresh browse object per call, built from the item id, the base class Site and the
		// automatic browse object.
		return new OracleProviderUserDefinedTypeMethodParameterViewBrowseObject(itemId, base.Site, autoBrowseObj);
	}
}
}
