/*
 * Lists queues for a data connection. RetrieveObjects builds restrictions from the connection's
 * include and exclude schema lists when no schema is given, or from a schema plus an optional
 * queue name. It adds the Queues category filter when active, queries the connection's OmoConn,
 * and leaves the result in QueryResult. Unlike several sibling selectors, it clears no cached
 * collection before querying.
 */
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Queues;
  /// </summary>
  internal class OracleProviderQueueSelector : OracleProviderObjectSelector
    {
    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderQueueSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderQueueSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData pcData = ConnectionSupport.ConnectionPersistentData;


      // restrictions[0] is the schema and restrictions[1] the queue name. With a null schema,
      // restrictions[1] is never read, and both schema lists are sent whatever they hold.
      if (null == restrictions[0])
      {
        //Caching is on a per schema basis - so any changes to the
        //include/exclude lists will need to refresh the cache.
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchemaList, ConnectionSupport.UILConnection.IncludeSchemaNames));
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchemaList, ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
        // This branch reads index 1, so calls that give a schema need at least two restrictions; a
        // null name lists every queue in the schema.
        if (null != restrictions[1])
          lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[1]));
      }

      // The Queues filter is added only when it exists, is enabled and has a non-empty
      // FilterString.
      OracleCategoryFilter pQueues = pcData.CategoryFiltersDictionary[OracleFilterCategoryType.Queues];
      if ((null != pQueues) && !pQueues.Disabled)
      {
        string lsSimplifiedExpressionFilter = pQueues.FilterString;
        if ((null != lsSimplifiedExpressionFilter) && (0 != lsSimplifiedExpressionFilter.Length))
          lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SimplifiedExpressionFilter, lsSimplifiedExpressionFilter));
      }

      // Both branches above add at least one restriction, so here the array is always built and
      // never null.
      OracleDDEXRestriction[] loraRestrictions = null;
      if (0 < lrestricts.Count)
      {
        loraRestrictions = new OracleDDEXRestriction[lrestricts.Count];
        lrestricts.CopyTo(loraRestrictions);
      }

      QueryResult lq = null;
      int liNumAvailable = 0;

      // RefreshFromDB is passed through unchanged; the result returns through lq and the count
      // through liNumAvailable.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Queues, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
