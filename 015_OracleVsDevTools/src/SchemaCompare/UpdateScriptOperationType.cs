/*
 * Script operation kinds: Create is 0, Drop is 1 and All is 2.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    enum UpdateScriptOperationType
    {
        Create,
        Drop,
        All,
    }
}
