/*
 * Schema object kinds plus CompileFlags, numbered 0 to 14 by their declaration order.
 */
namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    enum SchemaCompareObjectTypes
    {
        Tables,
        TableConstraints,
        Views,
        Procedures,
        Functions,
        Packages,
        CompileFlags,
        TableIndexes,
        TableTriggers,
        ViewTriggers,
        Sequences,
        Synonyms,
        DatabaseLinks,
        SchemaTriggers,
        DatabaseTriggers,
    }
}
