/*
 * Per-column node access: a display name and a value, each by column number.
 */
using System.Windows.Threading;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    public interface IOracleScTreeGridControlNodeData
    {
        string GetColumnNodeDataDisplayName(int columnNo);
        object GetColumnNodeData(int columnNo);
    }
}
