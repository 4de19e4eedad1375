/*
 * Ten modifier kinds on a byte base, valued 1 to 10, so each is stored in one byte.
 */
namespace Oracle.VsDevTools
{
    internal enum EvtModifierKind : byte
    {
        Count = 1,
        Conditional = 2,
        ThreadOnly = 3,
        ClassOnly = 4,
        ClassMatch = 5,
        ClassExclude = 6,
        LocationOnly = 7,
        ExceptionOnly = 8,
        FieldOnly = 9,
        Step = 10
    }
}
