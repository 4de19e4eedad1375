using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;


namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// OracleProviderViewMenuCommand
    /// </summary>
    internal delegate OracleProviderViewMenuCommand OracleProviderViewMenuCommandBuilderDelegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command);
}
