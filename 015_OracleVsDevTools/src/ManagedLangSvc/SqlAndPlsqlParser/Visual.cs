/*
 * Holds one shared static two-dimensional flag array, null until assigned.
 */
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{

    public class Visual
	{
	    public static bool[,] skipped = null;
	}
}
