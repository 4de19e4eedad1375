/*
 * Describes XML schema nodes as a view browse object that reports a fixed class name and leaves
 * its property set unpopulated.
 */
namespace Oracle.VsDevTools.DDEX2
{
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
   
internal class OracleProviderXMLSchemaViewBrowseObject : OracleProviderViewBrowseObject
{
    /// <summary>
    /// Without a base browse object, this chains to the full constructor with null.
    /// </summary>
    public OracleProviderXMLSchemaViewBrowseObject(
        int itemId,
        IVsDataViewHierarchy hierarchy)
        : this(itemId, hierarchy, null)
    {
    }

    public OracleProviderXMLSchemaViewBrowseObject(
		int itemId,
		IVsDataViewHierarchy hierarchy, object baseBrowseObject)
		: base(itemId, hierarchy, baseBrowseObject)
    {
    }

	/// <summary>
	/// This initializes the property for this browse object.
	/// </summary>
	protected override void InitializeProperties()
	{
		//Don't populate.
		return;
	}

    /// <summary>
    /// The label is a constant string and does not depend on the item id.
    /// </summary>
    public override string GetClassName()
    {
        return "XML Schema";
    }
}
}
