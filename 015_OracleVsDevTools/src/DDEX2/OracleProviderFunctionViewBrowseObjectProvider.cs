/*
 * Supplies browse objects for function nodes: CreateBrowseObject wraps each item ID, with the
 * inherited Site and the automatic browse object, in an OracleProviderFunctionViewBrowseObject.
 */
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class supports user defined functions.
    /// </summary>
    internal class OracleProviderFunctionViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderFunctionViewBrowseObjectProvider()
        {  
        }

        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderFunctionViewBrowseObject(itemId, Site, autoBrowseObj); 
        }
    }
}
