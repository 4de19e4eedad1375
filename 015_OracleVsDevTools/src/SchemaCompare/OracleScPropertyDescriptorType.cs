/*
 * Descriptor kinds: None is 0, then Value through OwnerValue are 1 to 5.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    public enum OracleScPropertyDescriptorType
    {
        None = 0,
        Value,
        Field,
        Collection,
        Aggregate,
        OwnerValue,
    }
}
