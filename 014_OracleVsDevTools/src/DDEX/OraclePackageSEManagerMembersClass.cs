/*
 * Two view-choice enums, one per namespace, each listing objects first (0) and schemas second (1).
 */
namespace Oracle.VsDevTools.DDEX
    {
    public enum OracleServerExplorerDataViews
        {
        ObjectsView,
        SchemasView
        }
    }

namespace Oracle.VsDevTools.DDEX2
    {
    internal enum OracleServerExplorerDataViews
        {
        Objects,
        Schemas
        }
    }
