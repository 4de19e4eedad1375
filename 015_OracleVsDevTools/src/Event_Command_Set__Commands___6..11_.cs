/*
 * Byte command codes 1 to 3 for set, clear and clear-all requests.
 */
namespace Oracle.VsDevTools
{
    internal static class EvtReqCmdSet
    {
        internal const byte SET = 1;
        internal const byte CLEAR = 2;
        internal const byte CLEARALLBREAKPOINTS = 3;
    }
}
