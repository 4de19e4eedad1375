using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Oracle.Management.Omo;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Retrieves a filtered list of procedures in a schema.
  /// </summary>
  /// <remarks>
  /// Procedure is really just a StoredProcedure that doesn't have a package
  /// name in the Name.
  /// </remarks>
  internal class OracleProviderProcedureSelector : OracleProviderObjectSelector
  {
    // =========================================================================
    // Method
    // =========================================================================
    public OracleProviderProcedureSelector()
    { }

    public OracleProviderProcedureSelector(IVsDataConnection connection)
      : base(connection)
    { }
  
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      // setup OmoConn with the statement tracing setting
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // use restrictions to call underlying FW.....
      List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();

      // Cached stored procedure collections are discarded before every retrieval. With a null
      // schema, null is passed to the context lookup.
      ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(
        OracleUILConnCollectionType.StoredProcedure);

      // schema ('*',schema)
      if (restrictions[0] == null)
      {
        // include schemas and exclude schemas
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXIncludeSchemasList,
          ConnectionSupport.UILConnection.IncludeSchemaNames));
        // With no schema, the include and exclude lists from the connection settings decide which
        // schemas are searched.
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXExcludeSchemasList,
          ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXSchemaName,
          restrictions[0]));

        // A name is first checked for mapping into a package. For example, a
        // PackageName.ProcedureName value yields an empty list.
        if (restrictions[1] != null)
        {
          // Check if the selected procedure will be a package method
          // For example the PackageName.ProcedureName restriction is passed
          // from opening add function import dialog from navigating on a 
          // package method
          OracleProviderPackageMethodMappedConverter converter =
            new OracleProviderPackageMethodMappedConverter();
          object[] restrictionValue = { restrictions[1] };
          
          string underlyingRestriction =
            converter.ConvertToUnderlyingRestriction("StoredProcedure", 0, restrictionValue) as string;
          // Only an unmapped name or the dummy package marker goes on to become the name
          // restriction.
          if (underlyingRestriction != null &&
            !"_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(underlyingRestriction))
          {
            // Selected procedure will be a package method within a
            // package or possibly an overloaded method, which we
            // do not want to add to this list.
            ObjectDataTable = new System.Data.DataTable();
            return;
          }

          restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXObjectName,
            restrictions[1]));
        }
      }

      // add our filter expression, if not defautls, not user defined filtering
      OracleCategoryFilter categFilter =
        ConnectionSupport.ConnectionPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Procedures];

      // The user's Procedures filter is pushed down only when enabled and non-empty. It is
      // combined with the schema restrictions above.
      if ((categFilter != null) && !categFilter.Disabled)
      {
        string filterString = categFilter.FilterString;
        if ((filterString != null) && (filterString.Length > 0))
        {
          restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXCollFilterPushDown,
            filterString));
        }
      }

      // create restrictions array, container may be empty, not null.....
      OracleDDEXRestriction[] restrs = null;
      
      if (restrictionList.Count > 0)
      {
        restrs = new OracleDDEXRestriction[restrictionList.Count];
        restrictionList.CopyTo(restrs);
      }

      // invoke across
      System.Data.DataTable objData = null;
      Int32 cancelled = 0;
      // Requests the procedure object type, not the package method type used by the package
      // selectors.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.DDEXProcedure, restrs,
        "", RefreshFromDB, ref objData, ref cancelled);

      // setup data table
      ObjectDataTable = objData;
    }
  }
}
