/*
 * Factory the data view calls to build browse objects for XML schema nodes; it passes the item id,
 * its inherited Site as the hierarchy, and any automatic browse object on to the new instance.
 */
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities; // for IVsDataViewHierarchy


namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderXMLSchemaViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderXMLSchemaViewBrowseObjectProvider()
        {
        }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderXMLSchemaViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }
}
