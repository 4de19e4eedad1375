/*
 * Lists the Java classes of an Oracle connection by turning the designer's positional restrictions
 * into OMO restrictions and running a single OMO object query. RetrieveObjects first drops the
 * cached Java class collection for the requested schema. It then builds the restriction list, adds
 * the connection's saved Java class category filter, and stores the query result in the inherited
 * QueryResult property.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderJavaClassSelector : OracleProviderObjectSelector
  {
    public OracleProviderJavaClassSelector() { }
    public OracleProviderJavaClassSelector(IVsDataConnection connection) : base(connection) { }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Clearing the cached Java class collection first means the result comes from a new query.
      // When the caller gave no owner, restrictions[0] is passed here as null.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.JavaClass);

      List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();

      OracleConnectionPersistentData oracleConnectionPersistentData = ConnectionSupport.ConnectionPersistentData;

      // With no owner, the query covers the schemas chosen by the connection's include and exclude
      // lists. With an owner, it is limited to that owner and, if restrictions[1] is set, to one
      // class name. Index 1 is read only when index 0 is non-null.
      if (restrictions[0] == null)
      {
         ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas,
            ConnectionSupport.UILConnection.IncludeSchemaNames));

         ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas,
            ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
         ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

         if (restrictions[1] != null)
            ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
      }

      OracleCategoryFilter oracleCategoryFilter = oracleConnectionPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.JavaClasses];

      // The category filter is added only when it exists, is not disabled and has a non-empty
      // filter string.
      if (oracleCategoryFilter != null && oracleCategoryFilter.Disabled == false)
      {
         string filterString = oracleCategoryFilter.FilterString;
         if (filterString != null && filterString.Length > 0)
            ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
      }

      OracleDDEXRestriction[] ddexRestrictionsArray = null;
      if (ddexRestrictions.Count > 0)
      {
         ddexRestrictionsArray = new OracleDDEXRestriction[ddexRestrictions.Count];
         ddexRestrictions.CopyTo(ddexRestrictionsArray);
      }

      QueryResult queryResult = null;
      int totalRows = 0;
      // OMO fills queryResult and totalRows through ref parameters, and only queryResult is kept.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_JavaClass,
         ddexRestrictionsArray, "", this.RefreshFromDB, ref queryResult, ref totalRows);

      this.QueryResult = queryResult;
    }
  }
}
