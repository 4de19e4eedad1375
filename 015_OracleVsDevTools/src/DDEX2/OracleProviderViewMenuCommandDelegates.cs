/*
 * Declares two delegate shapes for view menu commands: a handler that takes a command, and a
 * builder that produces one from an item id, a view hierarchy and a command id.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.Design;
using Microsoft.VisualStudio.Data.Services.GraphicsModel;
using Microsoft.VisualStudio.Data.Services.Support;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Description;

namespace Oracle.VsDevTools.DDEX2
{
    internal delegate void OracleProviderCommandHandler(OracleProviderViewMenuCommand command);
    /// <summary>
    /// CommandID pairs a menu group Guid with a numeric command number.
    /// </summary>
    internal delegate OracleProviderViewMenuCommand OracleProviderViewMenuCommandBuilderDelegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command);
}
