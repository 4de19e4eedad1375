/*
 * Supplies the SELECT that reads queue properties from ALL_QUEUES. For a single queue, the WHERE
 * marker is replaced with owner and name bind variables. For a batch, the marker is returned
 * intact for the caller to fill.
 */
namespace Oracle.Management.Omo {
	using System;

	/// <summary>
	/// Summary description for QueueSqlList.
	/// </summary>
	internal class QueueSqlList : SqlListBase
	{

		private QueueSqlList(){}

		private const string QueueRefreshQuery = 
@"
SELECT  Q.OWNER OWNER,
        Q.NAME NAME,
        Q.QUEUE_TYPE,
        Q.QUEUE_TABLE,
        Q.MAX_RETRIES,
        Q.RETRY_DELAY,
        Q.RETENTION,
        Q.ENQUEUE_ENABLED,
        Q.DEQUEUE_ENABLED, 
        Q.USER_COMMENT 
FROM    ALL_QUEUES Q
WHERE   <WHERECLSMARKER>";

		public static string GetQueueRefreshQuery(bool bForBatch)
		{
			if (!bForBatch)
			{	
				return(QueueRefreshQuery.Replace("<WHERECLSMARKER>", s_strRefreshWhereClause));			
			}
			else
			{
				return QueueRefreshQuery;
			}

		}

		private const string s_strRefreshWhereClause = " Q.OWNER = :OWNER\r\n                                                      AND Q.NAME = :NAME";

	}
}
