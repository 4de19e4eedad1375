using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

using Oracle.Management.Omo;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Retrieves a filtered list of stored procedurs in a package that have 
  /// one or more REFCURSOR return parameter.
  /// </summary>
  /// <remarks>
  /// ProgramColumnSelector is really just a StoredProcedureCol.
  /// </remarks>
  internal class OracleProviderPackageProgramColumnSelector : OracleProviderObjectSelector
  {
    // =========================================================================
    // Methods
    // =========================================================================
    public OracleProviderPackageProgramColumnSelector()
    { }

    public OracleProviderPackageProgramColumnSelector(IVsDataConnection connection)
      : base(connection)
    { }
  
    /// <summary>
    /// Returns rows only inside the Add Function Import dialog. Indices 0 to 3 and 5 are read
    /// without a length check, so at least six entries are required. Index 4 is never read.
    /// </summary>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      // setup OmoConn with the statement tracing setting
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // we want the full name of related package and
      // then decide how to convert as of yet unknwon DataObject
      if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
      {
        // Return empty ObjectDataTable
        ObjectDataTable = new System.Data.DataTable();
        return;
      }

      // Handle the case where the package document is opened targeting the PackageMethod
      if (restrictions[1] != null &&
            "_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(restrictions[1] as string))
      {
        // Return empty ObjectDataTable
        ObjectDataTable = new System.Data.DataTable();
        return;
      }

      // use restrictions to call underlying FW.....
      List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();

      // Add owner restriction
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXSchemaName,
        restrictions[0]));

      // Add package name from select package method dialog within
      // add function import dialog
      // Parent IVsDataObject owner restriction
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXParentDataObjectName,
        restrictions[1]));

      // Add procedure from select package method dialog within
      // add function import dialog
      // Parent IVsDataObject type restriction
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXParentDataObjectType,
        restrictions[2]));
      
      // Direct IVsDataObject packageName restriction
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXDataObjectOwner,
        restrictions[3]));

      // Optional restrictions
      if (restrictions[5] != null)
      {
        // Direct IVsDataObject type restriction
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXDataObjectType,
          restrictions[5]));
      }

      // create restrictions array
      OracleDDEXRestriction[] restrs = new OracleDDEXRestriction[restrictionList.Count];
      // Order stays as added: schema, parent name, parent type, package, then the optional object
      // type.
      restrictionList.CopyTo(restrs);

      // set the app.config on to the OmoConn object so that we are able to read
      // the incoming <REFCursorInfo> settings while gathering info about return parameters.
      string appConfig = OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
      // Must be set before GetObjects, which reads the REFCursorInfo settings from it while
      // describing return parameters.
      ConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = appConfig;

      // invoke across
      DataTable objData = null;
      Int32 cancelled = 0;
      // Requests package method return parameters and passes false where the plain selectors pass
      // RefreshFromDB.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.DDEXPackageMethodReturnParam, restrs,
        "", false, ref objData, ref cancelled);

      // setup data table
      ObjectDataTable = objData;
    }
  }
}
