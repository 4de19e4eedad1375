// The positions of the restrictions that the program column and table trigger selectors read from
// the restriction array (in the order the object support XML declares them).
namespace Oracle.VsDevTools.DDEX2
{
    internal enum ProgramColumnRestrictions
    {
        Owner = 0,
        ProcedureName = 1,
        CollectionName = 2
    }

    internal static class Restrictions
    {
        internal enum ObjectsRestrictions
        {
            Owner = 0,
            Table = 1,
            Name = 2
        }
    }
}
