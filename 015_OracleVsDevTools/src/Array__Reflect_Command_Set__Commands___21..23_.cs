/*
 * Three byte-typed command codes, numbered 1 to 3, kept as constants.
 */
namespace Oracle.VsDevTools
{
    internal static class ArrRefCmdSet
    {
        internal const byte LENGTH = 1;
        internal const byte GETVALUES = 2;
        internal const byte SETVALUES = 3;
    }
}
