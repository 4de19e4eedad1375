namespace Oracle.VsDevTools.SchemaCompare.UI
{
    /// <summary>
    /// Classifies a marked line in the side-by-side text view of source and target definitions.
    /// </summary>
    public enum OracleScTextMarkerTypeKind
    {
        DifferentLine, // Different line text between source and target.
        OnlyInSource, // Only exists in source.
        OnlyInTarget  // Only exists in target
    }
}
