/*
 * Names three negative error codes as static fields for result comparisons.
 */
namespace Oracle.VsDevTools
{
    internal struct OracleOmoErrors
    {
        public static int OBJECT_DELETED = -1451;
        public static int SOURCE_WRAPPED = -1176;
        public static int DUPLICATE_OBJECT = -1458;
    }
}
