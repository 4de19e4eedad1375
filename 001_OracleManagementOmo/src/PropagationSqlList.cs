namespace Oracle.Management.Omo
{
	using System;
	using Oracle.DataAccess.Types;

  /// <summary>
  /// Summary description for PropagationSqlList.
  ///</summary>
  internal class PropagationSqlList : SqlListBase
  {
    private PropagationSqlList()
    {
    }

    #region REFRESH METHODS
    public static string GetPropagationRefreshQuery(bool bUseDba, bool bForBatch)
    {
      // bUseDba selects DBA_QUEUE_SCHEDULES, whose rows carry a SCHEMA column that
      // FillPropagationData reads when bDbaTable is true. Both queries return the columns
      // FillPropagationData reads by name.
      string  strRef = bUseDba ? DbaPropagationRefreshQuery
                              : UserPropagationRefreshQuery;

      // For a single refresh, the where-clause marker is replaced by the SCHEMA and QNAME binds.
      // With bForBatch the marker is left for the caller to replace.
      if (!bForBatch)
      {	
        strRef = strRef.Replace(WhereClsMarker, s_strRefreshWhereClause);			
      }

      return (strRef);
    }

    /// <summary>
    /// private string that contains the sql query for the where
    /// clause to refresh propagations. Used only in case
    /// the refresh is not being done in batches.
    /// </summary>
    private const string s_strRefreshWhereClause = " SCHEMA = :SCHEMA\r\n                                                      AND QNAME = :NAME";

    /// <summary>
    /// private string that contains the SQL query that is to be
    /// used for refreshing propagations, from the dba_propagations
    /// view
    /// </summary>
    private const string DbaPropagationRefreshQuery = 
      @"
SELECT  SCHEMA,
        QNAME,
        DESTINATION,
        START_DATE,
        PROPAGATION_WINDOW,
        NEXT_TIME,
        LATENCY,
        SCHEDULE_DISABLED
FROM    DBA_QUEUE_SCHEDULES
WHERE <WHERECLAUSE>";

    /// <summary>
    /// private string that contains the SQL query that is to be
    /// used for refreshing propagations, from the all_propagations
    /// view
    /// </summary>
    private const string UserPropagationRefreshQuery = 
      @"
SELECT  SCHEMA,
        QNAME,
        DESTINATION,
        START_DATE,
        PROPAGATION_WINDOW,
        NEXT_TIME,
        LATENCY,
        SCHEDULE_DISABLED
FROM    ALL_QUEUE_SCHEDULES
WHERE <WHERECLAUSE>";
    #endregion
  }
}
