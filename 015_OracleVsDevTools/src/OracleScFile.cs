/*
 * Declares a delegate mapping a data explorer node to a list of OracleScObjectType values.
 */
using System.Collections.Generic;

using System.Data.Common;

namespace Oracle.VsDevTools {
    internal delegate List<Oracle.VsDevTools.SchemaCompare.OracleScObjectType> GetScTypes(Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode en);
}
