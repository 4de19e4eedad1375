/*
 * Navigation refresh request kinds, numbered explicitly from Refresh 0 to Update 6.
 */
namespace Oracle.VsDevTools.DDEX
{
    internal enum OracleObjectsNavigationRequestRefreshType
    {
        Refresh = 0,
        Previous = 1,
        Next = 2,
        First = 3,
        Last = 4,
        AddNode = 5,
        Update = 6
    }
}
