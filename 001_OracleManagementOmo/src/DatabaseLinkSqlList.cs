/*
 * Holds query text for reading database links from ALL_DB_LINKS, bound by owner and link name.
 */
namespace Oracle.Management.Omo
{
    internal class DatabaseLinkSqlList : SqlListBase
    {
        internal const string DatabaseLinkRefreshQuery = @"
SELECT  OWNER,
        DB_LINK,
        USERNAME,
        HOST
FROM    ALL_DB_LINKS
WHERE   DB_LINK = :DBLINKNAME
AND     OWNER = :OWNERNAME";

        /// <summary>
        /// &lt;WHERECLAUSE&gt; is not valid SQL, so it must be replaced before the query runs.
        /// </summary>
        internal const string DatabaseLinkBatchInitializeQuery = @"
SELECT  OWNER,
        USERNAME,
        HOST,
        DB_LINK
FROM    ALL_DB_LINKS
WHERE   <WHERECLAUSE>";

        internal const string DatabaseLinkBasicPropertiesSQL = @"
SELECT  CREATED  
FROM    ALL_DB_LINKS  
WHERE   DB_LINK = :NAME 
AND     OWNER = :OWNER";

        private DatabaseLinkSqlList()
        {
        }
    }
}
