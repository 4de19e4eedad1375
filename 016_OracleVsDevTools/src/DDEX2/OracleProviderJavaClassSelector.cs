/*
 * Lists Java classes for a data connection. RetrieveObjects clears the cached JavaClass
 * collection. It then builds restrictions from the connection's include and exclude schema lists
 * when no schema is given, or from a schema plus an optional class name. It adds the JavaClasses
 * category filter when active, queries the connection's OmoConn, and leaves the result in the
 * inherited QueryResult property.
 */
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Java classes;
  /// </summary>
  internal class OracleProviderJavaClassSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderJavaClassSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderJavaClassSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Clears the cached JavaClass collection of the context picked by restrictions[0] before
      // refetching, so the query below does not reuse that cache.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.JavaClass);

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData pcData = ConnectionSupport.ConnectionPersistentData;

      // restrictions[0] is the schema and restrictions[1] the class name. With a null schema,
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
        {
          lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
          // This branch reads index 1, so calls that give a schema need at least two restrictions;
          // a null name lists every class in the schema.
          if (null != restrictions[1])
            lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[1]));
        }
      }

      // The JavaClasses filter is added only when it exists, is enabled and has a non-empty
      // FilterString.
      OracleCategoryFilter pJavaClasss = pcData.CategoryFiltersDictionary[OracleFilterCategoryType.JavaClasses];
      if ((null != pJavaClasss) && !pJavaClasss.Disabled)
      {
        string lsSimplifiedExpressionFilter = pJavaClasss.FilterString;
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
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.JavaClasses, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
