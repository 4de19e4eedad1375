/*
 * Holds the query text that reads queue subscribers and their rules. The refresh queries read the
 * ALL_ or DBA_QUEUE_SUBSCRIBERS views. The 10g R1 queries read the queue's AQ$ subscriber table
 * directly and add constant DELIVERY_MODE and QUEUE_TO_QUEUE columns, so they return the same
 * column set as the refresh queries. The rule queries read the matching AQ$ rule table. Batch
 * variants inline owner, queue and table names and join one SELECT per queue with UNION ALL, while
 * single variants bind :NAME, and also :OWNER for the views.
 */
using System;
using System.Collections;
using System.Text;

namespace Oracle.Management.Omo
{
    internal class SubscriberSqlList : SqlListBase
    {
        #region ALL_ and DBA_ QUEUE_SUBSCRIBERS Refresh

        // SQL for refreshing subscriber properties
        // these properties using all_queue_subscribers and dba_queue_subscribers
        private const string SubscriberRefreshQuery = @"
SELECT  OWNER,
        QUEUE_NAME,
        CONSUMER_NAME,
        TRANSFORMATION,
        ADDRESS,
        PROTOCOL,
        DELIVERY_MODE,
        QUEUE_TO_QUEUE
FROM    ALL_QUEUE_SUBSCRIBERS
WHERE <WHERECLAUSE>";

        private const string DbaSubscriberRefreshQuery = @"
SELECT  OWNER,
        QUEUE_NAME,
        CONSUMER_NAME,
        TRANSFORMATION,
        ADDRESS,
        PROTOCOL,
        DELIVERY_MODE,
        QUEUE_TO_QUEUE
FROM    DBA_QUEUE_SUBSCRIBERS
WHERE <WHERECLAUSE>";

        /// <summary>
        /// Used only for single-queue refreshes. Batch callers get the query with the inherited
        /// WhereClsMarker still in place.
        /// </summary>
        private const string s_strRefreshWhereClause = " OWNER = :OWNER" + NEWLINE +
                                                       "                                                      AND QUEUE_NAME = :NAME";
        #endregion ALL_ and DBA_ QUEUE_SUBSCRIBERS Refresh

        // for 10g R1 databases we select subscriber info from underlying queue tables
        private const string SubsriberRuleQuery = @"
SELECT  QUEUE,                
        NAME  ,                 
        ADDRESS,                
        PROTOCOL,               
        RULE     ,              
        RULE_SET  ,             
        TRANSFORMATION 
FROM    <TABLENAMEMARKER>
WHERE   QUEUE = :NAME";

        /// <summary>
        /// The column aliases match the names FillSubscribersData reads. The NULL owner makes the
        /// reader fall back to the parent queue's owner.
        /// </summary>
        private const string SubsriberQueryFor10gR1 = @"
SELECT  NULL AS OWNER,
        QUEUE AS QUEUE_NAME,                
        NAME  AS CONSUMER_NAME,                 
        TRANSFORMATION,
        ADDRESS,                
        PROTOCOL,               
        'PERSISTENT_OR_BUFFERED' AS DELIVERY_MODE, 
        'FALSE' AS QUEUE_TO_QUEUE
FROM    <TABLENAMEMARKER>
WHERE   QUEUE = :NAME";

        /// <summary>
        /// This batch query names its queue column QNAME, not QUEUE_NAME.
        /// </summary>
        private const string SubscriberRuleQueryBatch = @"
SELECT  '<OWNERNAMEMARKER>' AS OWNER,
        QUEUE AS QNAME,                
        NAME,                 
        ADDRESS,                
        PROTOCOL,               
        RULE,              
        RULE_SET,             
        TRANSFORMATION 
FROM    <TABLENAMEMARKER>
WHERE   QUEUE = '<QUEUENAMEMARKER>'";

        private const string SubsriberQueryFor10gR1Batch = @"
SELECT  '<OWNERNAMEMARKER>' AS OWNER,
        QUEUE AS QUEUE_NAME,                
        NAME  AS CONSUMER_NAME,                 
        TRANSFORMATION,
        ADDRESS,                
        PROTOCOL,               
        'PERSISTENT_OR_BUFFERED' AS DELIVERY_MODE, 
        'FALSE' AS QUEUE_TO_QUEUE
FROM    <TABLENAMEMARKER>
WHERE   QUEUE = '<QUEUENAMEMARKER>'";

        // prevent instantiation
        private SubscriberSqlList()
        {
        }

        #region Query GENERATION AND ACCESS METHODS

        /// <summary>
        /// Each ArrayList entry is a string array of owner, queue name and queue table name. Owner
        /// and queue go into string literals with single quotes doubled, so A'B becomes 'A''B'. The
        /// table reference is built as "owner"."AQ$table_S". An empty list gives an empty string.
        /// </summary>
        public static string GetSubscriberQueryFor10gR1DbBatch(System.Collections.ArrayList schemaQueueAndTableNames)
        {
            StringBuilder stb = new StringBuilder();

            foreach (string[] names in schemaQueueAndTableNames)
            {
                // The separator is added only between SELECTs, so the first one has no leading
                // UNION ALL.
                if (stb.Length > 0)
                    stb.Append(NEWLINE).Append(UNIONALL).Append(NEWLINE);

                // ArrayList, username="names[0]", queue name="names[1]", queue tablename = "names[2]" 

                stb.Append(
                    SubsriberQueryFor10gR1Batch.
                        Replace("<OWNERNAMEMARKER>", names[0].Replace("'", "''")).
                        Replace("<QUEUENAMEMARKER>", names[1].Replace("'", "''")).
                        Replace("<TABLENAMEMARKER>", string.Format("\"{0}\".\"AQ${1}_S\"", names[0], names[2])));
            }

            return stb.ToString();
        }

        /// <summary>
        /// Same layout as the batch subscriber query, but reads the _R table that holds rule and
        /// rule set columns.
        /// </summary>
        public static string GetSubscriberRuleQueryBatch(System.Collections.ArrayList schemaQueueAndTableNames)
        {
            StringBuilder stb = new StringBuilder();

            foreach (string[] names in schemaQueueAndTableNames)
            {
                if (stb.Length > 0)
                    stb.Append(NEWLINE).Append(UNIONALL).Append(NEWLINE);

                stb.Append(
                    SubscriberRuleQueryBatch.
                        Replace("<OWNERNAMEMARKER>", names[0].Replace("'", "''")).
                        Replace("<QUEUENAMEMARKER>", names[1].Replace("'", "''")).
                        Replace("<TABLENAMEMARKER>", string.Format("\"{0}\".\"AQ${1}_R\"", names[0], names[2])));
            }

            return stb.ToString();
        }

        public static string GetSubscriberRefreshQuery(bool bUseDba, bool bForBatch)
        {
            string result = bUseDba
                                ? DbaSubscriberRefreshQuery
                                : SubscriberRefreshQuery;

            // For batch use the WHERE marker is left for the caller to replace.
            if (!bForBatch)
                result = result.Replace(WhereClsMarker, s_strRefreshWhereClause);

            return result;
        }

        /// <summary>
        /// For example, schema HR and table QT give FROM "HR"."AQ$QT_R". Both names are inserted as
        /// given, inside double quotes.
        /// </summary>
        public static string GetSubscriberRuleQuery(string schemaName, string tableName)
        {
            return SubsriberRuleQuery.Replace("<TABLENAMEMARKER>", string.Format("\"{0}\".\"AQ${1}_R\"", schemaName, tableName));
        }

        public static string GetSubscriberQueryFor10gR1Db(string schemaName, string tableName)
        {
            return SubsriberQueryFor10gR1.Replace("<TABLENAMEMARKER>", string.Format("\"{0}\".\"AQ${1}_S\"", schemaName, tableName));
        }

        #endregion QUERY GENERATION AND ACCESS METHODS
    }
}
