/*
 * Holds the dictionary queries used to load queue tables. One reads a queue table's settings from
 * ALL_QUEUE_TABLES, the other reads its storage parameters from ALL_ALL_TABLES, with the WHERE
 * clause chosen for a single table or a batch.
 */
using System.Text;
using Oracle.DataAccess.Client;
    
namespace Oracle.Management.Omo 
{
	internal class QueueTableSqlList : SqlListBase
	{
		/// <summary>
		/// CREATED and LAST_DDL_TIME come from scalar subqueries on ALL_OBJECTS that match the
		/// TABLE object with the same owner and name.
		/// </summary>
		private const string QueueTableRefreshQuery =
			"\r\n" + "SELECT  OWNER,\r\n        QUEUE_TABLE NAME,\r\n        TYPE,\r\n        OBJECT_TYPE,\r\n        SORT_ORDER,\r\n        RECIPIENTS,\r\n        MESSAGE_GROUPING,\r\n        COMPATIBLE,\r\n        PRIMARY_INSTANCE,\r\n        SECONDARY_INSTANCE,\r\n        USER_COMMENT,\r\n        SECURE,\r\n        (SELECT O.CREATED FROM ALL_OBJECTS O WHERE O.OWNER = QT.OWNER AND O.OBJECT_NAME = QT.QUEUE_TABLE AND O.OBJECT_TYPE = 'TABLE') CREATED,\r\n        (SELECT O.LAST_DDL_TIME FROM ALL_OBJECTS O WHERE O.OWNER = QT.OWNER AND O.OBJECT_NAME = QT.QUEUE_TABLE AND O.OBJECT_TYPE = 'TABLE') LAST_DDL_TIME\r\nFROM    ALL_QUEUE_TABLES QT\r\nWHERE   OWNER = :OWNER\r\nAND     QUEUE_TABLE = :NAME";
		
		private const string s_strQueueTableStorageWhereClause = " WHERE AAT.OWNER = :OWNER AND AAT.TABLE_NAME = :NAME";
			
		private const string QueueTableStorageParamsQuery =
			"\r\n" + "SELECT  AAT.OWNER OWNER,\r\n        AAT.TABLE_NAME NAME,\r\n        AAT.TABLESPACE_NAME,\r\n        AAT.PCT_FREE,\r\n        AAT.PCT_USED,\r\n        AAT.INI_TRANS,\r\n        AAT.MAX_TRANS,\r\n        AAT.FREELISTS,\r\n        AAT.FREELIST_GROUPS,\r\n        AAT.BUFFER_POOL, \r\n        AAT.INITIAL_EXTENT, \r\n        AAT.NEXT_EXTENT, \r\n        AAT.MIN_EXTENTS, \r\n        AAT.MAX_EXTENTS, \r\n        AAT.PCT_INCREASE, \r\n        AAT.LOGGING\r\nFROM    ALL_ALL_TABLES AAT ";

		/// <summary>
		/// Private constructor; the class is used only through its static methods.
		/// </summary>
		private QueueTableSqlList ()
		{
		}

		public static string GetQueueTableRefreshQuery()
		{
			return QueueTableRefreshQuery;
		}
		
		/// <summary>
		/// For a schema batch, ALL_QUEUE_TABLES joins in so only queue tables' storage rows come
		/// back, after the inherited WhereClsMarker. Any other batch uses the marker alone, and a
		/// single load binds :OWNER and :NAME.
		/// </summary>
		public static string GetQueueTableStorageParamsQuery(
			bool bForBatch,
			bool bForSchema)
		{
			StringBuilder expression =
				new StringBuilder(QueueTableStorageParamsQuery);

			if (bForBatch)
			{
				if (bForSchema)
				{
					expression.Append(", ALL_QUEUE_TABLES QT WHERE").
						Append(WhereClsMarker).
						Append(" AND QT.QUEUE_TABLE = AAT.TABLE_NAME AND QT.OWNER = AAT.OWNER");
				}
				else
				{
					expression.Append(" WHERE ").
						Append(WhereClsMarker);
				}
			}
			else
			{
				expression.Append(s_strQueueTableStorageWhereClause);
			}
			return expression.ToString();
		}
	}
}
