/*
 * Trigger timing kinds BEFORE, AFTER, INSTEAD_OF and INVALID, numbered 0 to 3.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    enum TriggerType
    {
        BEFORE,
        AFTER,
        INSTEAD_OF,
        INVALID
    }
}
