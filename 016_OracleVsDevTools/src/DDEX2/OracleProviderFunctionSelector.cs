/*
 * Lists stored functions for a data connection. RetrieveObjects clears the cached Function
 * collection. It then builds restrictions from the include and exclude schema lists, or from a
 * schema plus an optional function name. When a name is given, the name is first checked through
 * OracleProviderPackageMethodMappedConverter, and the method returns an empty table if the mapping
 * yields a package other than the dummy marker. Otherwise it adds the Functions category filter
 * when active, queries the connection's OmoConn, and leaves the result in QueryResult.
 */
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Functions;
  /// </summary>
  internal class OracleProviderFunctionSelector : OracleProviderObjectSelector
    {
    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderFunctionSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderFunctionSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // The cache is cleared before any early return below, so even a call that ends with an empty
      // table has already dropped the cached Function collection.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Function);

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData pcData     = ConnectionSupport.ConnectionPersistentData;


      // restrictions[0] is the schema. With none given, both schema lists are sent and
      // restrictions[1] is never read.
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
        // Reads index 1 only when a schema is given, so such calls need at least two restrictions.
        if (null != restrictions[1])
        {
          OracleProviderPackageMethodMappedConverter lmConverter = new OracleProviderPackageMethodMappedConverter();
          // Maps the name with the "ScalarFunction" type. A null result, or exactly
          // "_DDEX_PROVIDER_DUMMY_PACKAGE_", lets the lookup continue.
          string lsUnmappedPackageName = lmConverter.ConvertToUnderlyingRestriction("ScalarFunction", 0, new object[] {restrictions[1]}) as string;
          if ((null != lsUnmappedPackageName) && !("_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(lsUnmappedPackageName)))
          {
            // This path fills ObjectDataTable with an empty table instead of setting QueryResult,
            // and sends no query.
            ObjectDataTable = new System.Data.DataTable();
            return;
          }
          // The original restrictions[1] is sent as the object name, not the converter's result.
          lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[1]));
        }
      }

      // The Functions filter is added only when it exists, is enabled and has a non-empty
      // FilterString.
      OracleCategoryFilter pFunctionss = pcData.CategoryFiltersDictionary[OracleFilterCategoryType.Functions];
      if ((null != pFunctionss) && !pFunctionss.Disabled)
      {
        string lsSimplifiedExpressionFilter = pFunctionss.FilterString;
        if ((null != lsSimplifiedExpressionFilter) && (0 != lsSimplifiedExpressionFilter.Length))
          lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SimplifiedExpressionFilter, lsSimplifiedExpressionFilter));
      }

      // Both branches add at least one restriction, so here the array is always built.
      OracleDDEXRestriction[] loraRestrictions = null;
      if (0 < lrestricts.Count)
      {
        loraRestrictions = new OracleDDEXRestriction[lrestricts.Count];
        lrestricts.CopyTo(loraRestrictions);
      }

      QueryResult lq = null;
      int liNumAvailable = 0;

      // RefreshFromDB is passed through unchanged; the result returns through lq.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Functions, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
