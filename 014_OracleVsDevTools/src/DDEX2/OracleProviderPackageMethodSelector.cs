using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Oracle.Management.Omo;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Retrieves a filtered list of package methods in a schema.
  /// </summary>
  /// <remarks>
  /// PackageMethod is really just a StoredProcedure that has a Package name.
  /// </remarks>
  internal class OracleProviderPackageMethodSelector : OracleProviderObjectSelector
  {
    // =========================================================================
    // Method
    // =========================================================================
    public OracleProviderPackageMethodSelector()
    { }

    public OracleProviderPackageMethodSelector(IVsDataConnection connection)
      : base(connection)
    { }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      // setup OmoConn with the statement tracing setting
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // use restrictions to call underlying FW.....
      List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>(2);

      // A null schema means no owner restriction. The connection's include and exclude schema
      // lists filter instead, and the other restrictions are ignored.
      if (restrictions[0] == null)
      {
        // include schemas and exclude schemas
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXIncludeSchemasList, 
          ConnectionSupport.UILConnection.IncludeSchemaNames));
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXExcludeSchemasList,
          ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        // The dummy package name marks a request that must list nothing, so an empty table is
        // returned without querying.
        if(restrictions[1] != null &&
            "_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(restrictions[1] as string))
        {
          // Return empty ObjectDataTable
          ObjectDataTable = new System.Data.DataTable();
          return;
        }

        // required restrictions
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXSchemaName,
          restrictions[0]));

        // optional restrictions
        if (restrictions[1] != null)
        {
          // Direct DataObject ID name of the package method
          restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXDataObjectName,
            restrictions[1]));
        }

        // Restrictions 2 and 3 may be absent from a shorter array. The collection name is used
        // only when an owner at index 2 is also given.
        if (restrictions.Length > 2 && restrictions[2] != null)
        {
          // Indirect DataObject ID of the package method
          restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXDataObjectOwner,
            restrictions[2]));
          
          if (restrictions.Length > 3 && restrictions[3] != null)
          {
            // Indirect Collection name to retrieve the package method
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXCollectionName,
              restrictions[3]));
          }
        }
      }

      // create restrictions array
      OracleDDEXRestriction[] restrs = new OracleDDEXRestriction[restrictionList.Count];
      restrictionList.CopyTo(restrs);

      // invoke across
      DataTable objData = null;
      Int32 cancelled = 0;
      // Restrictions are passed in the order they were added. Whatever table the call fills in
      // becomes ObjectDataTable.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.DDEXPackageMethod, restrs,
        "", RefreshFromDB, ref objData, ref cancelled);

      // setup data table
      ObjectDataTable = objData;
    }
  }
}
