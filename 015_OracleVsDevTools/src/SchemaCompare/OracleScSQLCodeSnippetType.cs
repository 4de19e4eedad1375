using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Chooses how the create script for an object and its children is laid out as code snippets.
    /// </summary>
    public enum OracleScSQLCodeSnippetType
    {
        /// <summary> Create script includes parents and children tree. Pre-Order is used by default. </summary>
        OutlinePreorder,
        /// <summary> Create script is a single group code snippets included in a parent code snippet. </summary>
        Inline,
        /// <summary> Create script includes parents and children tree. Post-order is used, which orders snippets with parent objects following children. </summary>
        OutlinePostOrder,
    }
}
