/*
 * Same behaviour as SortedMap under another name; it adds no members.
 */
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class TreeMap<TKey,TValue> : SortedMap<TKey,TValue>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TreeMap()
        {
        }
    }
}
