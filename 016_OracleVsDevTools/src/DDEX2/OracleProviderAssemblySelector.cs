/*
 * Lists managed CLR assemblies for a data connection. RetrieveObjects clears the cached
 * CLRAssembly collection. It then builds restrictions in one of two ways: from the connection's
 * include and exclude schema lists when no schema is given, or from a schema plus an optional
 * assembly name. It adds the Assemblies category filter when active, queries the connection's
 * OmoConn, and leaves the result in the inherited QueryResult property.
 */
using Oracle.Management.Omo;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Managed assemblies.
  /// </summary>
  internal class OracleProviderAssemblySelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderAssemblySelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderAssemblySelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Clears the cached CLRAssembly collection of the context picked by restrictions[0] before
      // refetching, so the query below does not reuse that cache.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.CLRAssembly);

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData pcData = ConnectionSupport.ConnectionPersistentData;

      // restrictions[0] is the schema and restrictions[1] the assembly name. With a null schema,
      // restrictions[1] is never read, and both schema lists are sent whatever they hold, so a
      // list change alters the request.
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
          // This branch reads index 1, so a call that names a schema must pass at least two
          // restrictions; a null name lists every assembly of that schema.
          if (null != restrictions[1])
            lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[1]));
        }
      }

      // The Assemblies filter is added only when it exists, is enabled and has a non-empty
      // FilterString.
      OracleCategoryFilter pAssemblies = pcData.CategoryFiltersDictionary[OracleFilterCategoryType.Assemblies];
      if ((null != pAssemblies) && !pAssemblies.Disabled)
      {
        string lsSimplifiedExpressionFilter = pAssemblies.FilterString;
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

      int liNumAvailable = 0;
      QueryResult lq = null;
      // RefreshFromDB is passed through unchanged; the result returns through lq and the count
      // through liNumAvailable.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.CLRAssemblies, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
