/*
 * Holds the sequence refresh query as a static constant. The private constructor keeps the class
 * from being instantiated.
 */
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Holds the queries used for sequences.
	/// </summary>
	internal class SequenceSqlList : SqlListBase
	{
		/// <summary>
		/// Callers must replace &lt;WHERECLAUSE&gt; and bind :TYPE. The query joins ALL_OBJECTS to
		/// ALL_SEQUENCES on name and owner, and keeps only rows whose subobject name is null.
		/// </summary>
		internal const string SequenceRefreshQuery =
			@"
SELECT  S.MIN_VALUE,
        S.SEQUENCE_OWNER OWNER,
        S.SEQUENCE_NAME NAME,
        S.MAX_VALUE,
        S.INCREMENT_BY,
        S.CYCLE_FLAG, 
        S.ORDER_FLAG, 
        S.CACHE_SIZE,
        S.LAST_NUMBER, 
        AO.CREATED,
        AO.LAST_DDL_TIME,
        AO.STATUS 
FROM    ALL_SEQUENCES S, ALL_OBJECTS AO
WHERE   AO.OBJECT_TYPE = :TYPE 
AND     <WHERECLAUSE> 
AND     AO.OBJECT_NAME = S.SEQUENCE_NAME
AND     AO.OWNER = S.SEQUENCE_OWNER
AND     AO.SUBOBJECT_NAME IS NULL";
		
		private SequenceSqlList(){}
	}

}
