namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    /// <summary>
    /// A column or constraint compared by name: its name in the source and in the target (either
    /// empty when the other side has none). Equal pairs are equal keys.
    /// </summary>
    internal struct SourceTargetStringName
    {
        public string SourceName;
        public string TargetName;
    }
}

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    /// <summary>
    /// The explorer views a filter property of the schema difference view applies to (the context
    /// bits of OracleFilterPropertyAttribute); tables are shown in the objects view.
    /// </summary>
    internal enum OracleIdeNode : uint
    {
        Tables = 0x00000001
    }
}
