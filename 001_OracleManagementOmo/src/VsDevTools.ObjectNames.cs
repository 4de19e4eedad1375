using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    public partial class Connection : OmoObject
    {
        /// <summary>
        /// The object names as GetObjectNames(bRefresh) gives them; bCacheNames tells the caller
        /// whether the list is complete (fetched without error), so that it may keep it.
        /// </summary>
        public Hashtable GetObjectNames(bool bRefresh, ref bool bCacheNames)
        {
            Hashtable names = GetObjectNames(bRefresh);
            bCacheNames = (ObjectNamesListState == StatusForObjectNamesList.Fetched);
            return names;
        }
    }
}
