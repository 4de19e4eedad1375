namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This mirrors the public OracleServerExplorerDataViews. Both list the same two members in the
    /// same order.
    /// </summary>
    internal enum OracleViewType
    {
        ObjectsView, SchemasView
    }

    /// <summary>
    /// These enum values represent the 'views' that OSE can display.
    /// </summary>
    public enum OracleServerExplorerDataViews
    {
        /// <summary>
        /// The objects view.
        /// </summary>
        ObjectsView,

        /// <summary>
        /// The Schemas view
        /// </summary>
        SchemasView
    }

    /// <summary>
    /// Equivalent enum for dte version in the .NET world
    /// </summary>
    public enum RunningVSVersion
    {
        /// <summary>
        /// VSVersionNone is 0, so each VSVersionN member has a numeric value of N minus 6.
        /// </summary>
        VSVersionNone,
        VSVersion7,
        VSVersion8,
        VSVersion9,
        VSVersion10
    }
}
