/*
 * Lists AWR snapshots for a data connection. RetrieveObjects first drops the cached AWRSnapshot
 * collection. It then builds a restriction array from an optional object name and the user's AWR
 * snapshot category filter, and asks the connection's OmoConn for the snapshots. The result is
 * left in the inherited QueryResult property rather than returned. Unlike the schema-scoped
 * selectors, this one reads restrictions[0] as the snapshot name and never sends include or
 * exclude schema lists.
 */
using Oracle.Management.Omo;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Automatic Workload Repository (AWR) Snapshots.
  /// </summary>
  internal class OracleProviderAWRSnapshotSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderAWRSnapshotSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderAWRSnapshotSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Clears the cached AWRSnapshot collection of the connection context chosen by
      // restrictions[0] before refetching; a null restrictions[0] is passed through as is.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.AWRSnapshot);
       
      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData pcData = ConnectionSupport.ConnectionPersistentData;

      // A null name adds nothing, so with no active filter the list below stays empty.
      if (null != restrictions[0])
      {
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[0]));
      }

      // The category filter counts only when it exists and is not disabled; a null or empty
      // FilterString then adds nothing either.
      OracleCategoryFilter pAWRSnapshot = pcData.CategoryFiltersDictionary[OracleFilterCategoryType.AWRSnapshots];
      if ((null != pAWRSnapshot) && !pAWRSnapshot.Disabled)
      {
        string lsSimplifiedExpressionFilter = pAWRSnapshot.FilterString;
        if ((null != lsSimplifiedExpressionFilter) && (0 != lsSimplifiedExpressionFilter.Length))
          lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SimplifiedExpressionFilter, lsSimplifiedExpressionFilter));
      }
      // With no name and no usable filter the count is 0, and GetObjects receives null rather than
      // an empty array.
      OracleDDEXRestriction[] loraRestrictions = null;
      if (0 < lrestricts.Count)
      {
        loraRestrictions = new OracleDDEXRestriction[lrestricts.Count];
        lrestricts.CopyTo(loraRestrictions);
      }

      QueryResult lq = null;
      int liNumAvailable = 0;
      // The empty string and RefreshFromDB go through unchanged; the query result comes back
      // through lq.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.AWRSnapshots, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
