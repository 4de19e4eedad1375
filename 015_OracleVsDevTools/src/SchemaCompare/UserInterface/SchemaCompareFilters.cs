/*
 * Filters for different, source-only, target-only and identical objects, with Unknown as 4.
 */
namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    enum SchemaCompareFilters
    {
        DifferentObject,
        OnlyInSource,
        OnlyInTarget,
        IdenticalObject,
        Unknown,
    }
}
