/*
 * Lists the methods of packages by building a restriction set and running the connection's
 * GetObjects query into QueryResult. RetrieveObjects first drops the connection context's cached
 * stored-procedure collection. It then restricts by the owner in restrictions[0], or by the
 * connection's include and exclude schema lists when no owner is given. A package in
 * restrictions[1] is run through the package-method mapped converter and either ends the call with
 * an empty table or becomes a parent restriction. An enabled, non-empty Procedures category filter
 * adds an object-name restriction, and RefreshFromDB is passed to the query.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderProcedureSelector : OracleProviderObjectSelector
  {
    [SuppressMessage("Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    public OracleProviderProcedureSelector() : base() { }

    [SuppressMessage("Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    public OracleProviderProcedureSelector(IVsDataConnection connection) : base(connection) { }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      String strTracing = null;
      String strSchema = ConnectionSupport.UILConnection.Name;

      if (OracleProviderUtilities.GetStatementTraceInfo(strSchema, ref strTracing))
      {
        Debug.WriteLine("DDEX Enhancement - Tracing Info: " + strTracing + "\r\n");
      }

      List<OracleDDEXRestriction> restrictionList =
        new List<OracleDDEXRestriction>();
      // Runs on every retrieval, before any early return, with the owner from restrictions[0]
      // choosing the connection context whose cache is dropped.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).
        ThrowAwayCachedCollections(OracleUILConnCollectionType.StoredProcedure);

      if (restrictions[0] == null)
      {
        restrictionList.Add(
          new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas,
            ConnectionSupport.UILConnection.IncludeSchemaNames));
        restrictionList.Add(
          new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas,
            ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        restrictionList.Add(
          new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName,
            restrictions[0]));
        if (restrictions[1] != null)
        {
          // The package value is converted for the owner-name slot; a null result or the dummy
          // marker falls through to the parent restriction, while any other string empties the
          // result and returns before the query.
          OracleProviderPackageMethodMappedConverter mappedConverter =
            new OracleProviderPackageMethodMappedConverter();
            
          object[] arrayParam = new object[1];
          arrayParam[0] = restrictions[1];
          string strPackageName = mappedConverter.ConvertToUnderlyingRestriction("StoredProcedure",
            (int)OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, arrayParam) as string;

          // Last opportunity for Public Synonym Resolution to happen
          if (strPackageName != null && !"_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(strPackageName))
          {
            QueryResult = null;
            ObjectDataTable = new DataTable();
            return;
          }
          else
          {
            restrictionList.Add(
              new OracleDDEXRestriction(
              OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));
          }
        }
      }

      // The Procedures entry is read straight from the dictionary; a null entry, a disabled filter
      // or an empty filter string adds nothing.
      OracleCategoryFilter filter =
        ConnectionSupport.ConnectionPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Procedures];
      if (filter != null)
      {
        if (!filter.Disabled)
        {
          string strFilter = filter.FilterString;
          if (strFilter != null && strFilter.Length > 0)
          {
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, strFilter));
          }
        }
      }

      // setup the restriction array
      OracleDDEXRestriction [] restrArray = null;
      // Both owner branches add at least one entry, so the array is always built here: two or
      // three entries without an owner, one to three with one.
      if (restrictionList.Count > 0)
      {
        restrArray = new OracleDDEXRestriction[restrictionList.Count];
        restrictionList.CopyTo(restrArray);
      }

      QueryResult queryResult = null;
      int iRetVal = 0;
      // The result comes back by ref as a QueryResult, not a DataTable, and replaces QueryResult
      // once the call returns.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.OraDDEX_PackageMethod, restrArray, "", RefreshFromDB, 
        ref queryResult, ref iRetVal);
      QueryResult = queryResult;
    }
  }
}
