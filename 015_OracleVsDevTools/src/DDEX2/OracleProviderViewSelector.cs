/*
 * Retrieves the view objects of a connection and stores the query result in the inherited
 * QueryResult. Restrictions come from the caller's owner and name values or, without an owner,
 * from the connection's schema include and exclude lists, plus the enabled views category filter.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderViewSelector : OracleProviderObjectSelector
  {
    public OracleProviderViewSelector() : base()
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
      List<OracleDDEXRestriction> lResList = new List<Oracle.Management.Omo.OracleDDEXRestriction>();
      OracleConnectionPersistentData lConnData = ConnectionSupport.ConnectionPersistentData;

      // restrictions[0] is the owner; when it is null, the name in restrictions[1] is not used and
      // the schema lists decide which owners appear.
      if (restrictions[0] == null)
      {
        lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
        lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
        if (restrictions[1] != null)
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
      }

      OracleCategoryFilter lCatFilter = lConnData.CategoryFiltersDictionary[OracleFilterCategoryType.Views];
      // A missing, disabled or empty views filter adds no restriction.
      if (lCatFilter != null && !lCatFilter.Disabled)
      {
        string lFilterString = lCatFilter.FilterString;
        if (lFilterString != null && lFilterString.Length > 0)
          lResList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, lFilterString));
      }

      OracleDDEXRestriction[] lResArr = null;
      // Copies the list into the array form the query call takes; the list always holds at least
      // one entry by this point.
      if (lResList.Count > 0)
      {
        lResArr = new OracleDDEXRestriction[lResList.Count];
        lResList.CopyTo(lResArr);
      }
      QueryResult lQueryResult = null;
      int lTotalCount = 0;
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_View, lResArr, "", this.RefreshFromDB, ref lQueryResult, ref lTotalCount);
      QueryResult = lQueryResult;
    }

  }
}
