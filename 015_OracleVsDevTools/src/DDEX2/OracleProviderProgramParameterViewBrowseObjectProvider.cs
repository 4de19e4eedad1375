/*
 * Creates the browse object for an item in the program parameter view: the item id, this
 * provider's Site and the automatic browse object are wrapped in a new
 * OracleProviderProgramParameterViewBrowseObject.
 */
using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderProgramParameterViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderProgramParameterViewBrowseObjectProvider()
            : base()
        {
        }

        public override Object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            return new OracleProviderProgramParameterViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }// end of OracleProviderProgramParameterViewBrowseObjectProvider class
}
