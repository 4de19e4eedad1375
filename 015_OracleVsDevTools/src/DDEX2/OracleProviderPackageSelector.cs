/*
 * Retrieves the package objects of a connection and stores the outcome in the inherited
 * QueryResult. It builds a list of restrictions from the caller's owner and name values, the
 * connection's schema include and exclude lists, and the package category filter, then passes them
 * to the connection's object query. Cached package collections for the owner are discarded before
 * the query runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderPackageSelector : OracleProviderObjectSelector
  {
    public OracleProviderPackageSelector() : base()
    {
    }

    public OracleProviderPackageSelector(IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
      // restrictions[0] is the owner name and may be null; restrictions must hold at least two
      // entries because index 1 is read below.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Package);

      List<OracleDDEXRestriction> lResList = new List<Oracle.Management.Omo.OracleDDEXRestriction>();
      OracleConnectionPersistentData lConnData = ConnectionSupport.ConnectionPersistentData;

      if (restrictions[0] == null)
      {
        // With no owner, both branches add the connection's schema include and exclude lists, so
        // the name in restrictions[1] has no effect here.
        if (restrictions[1] == null)
        {
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
        }
        else
        {
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
        }
      }
      else
      {
        // An explicit owner replaces the schema lists; the object name is added only when given.
        lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
        if (restrictions[1] != null)
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
      }

      OracleCategoryFilter lCatFilter = lConnData.CategoryFiltersDictionary[OracleFilterCategoryType.Packages];
      // The user's package filter is applied only when it exists, is enabled and has non-empty
      // text.
      if (lCatFilter != null && !lCatFilter.Disabled)
      {
        string lFilterString = lCatFilter.FilterString;
        if (lFilterString != null && lFilterString.Length > 0)
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, lFilterString));
      }

      OracleDDEXRestriction[] lResArr = null;
      if (lResList.Count > 0)
      {
        // The list always holds at least one entry by this point, so the query receives an array
        // rather than null.
        lResArr = new OracleDDEXRestriction[lResList.Count];
        lResList.CopyTo(lResArr);
      }

      QueryResult lQueryResult = null;
      int lTotalCount = 0;
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Package, lResArr, "", this.RefreshFromDB, ref lQueryResult, ref lTotalCount);
      QueryResult = lQueryResult;
    }
  }
}
