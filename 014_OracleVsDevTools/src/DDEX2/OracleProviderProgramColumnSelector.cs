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
  /// Retrieves a filtered list of stored procedurs in a schema that have 
  /// one or more REFCURSOR return parameter.
  /// </summary>
  /// <remarks>
  /// ProgramColumnSelector is really just a StoredProcedureCol.
  /// </remarks>
  internal class OracleProviderProgramColumnSelector : OracleProviderObjectSelector
  {
    // =========================================================================
    // Methods
    // =========================================================================
    public OracleProviderProgramColumnSelector()
    { }

    public OracleProviderProgramColumnSelector(IVsDataConnection connection)
      : base(connection)
    { }
    
    /// <summary>
    /// Returns rows only inside the Add Function Import dialog; elsewhere it returns an empty
    /// table. Restrictions 0 to 2 are read without a length check, so at least three entries are
    /// required.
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

      // Used in Add Function Import Dialog and return table for
      // the selected stored procedure if the stored procedure is
      // not within a package.
      OracleProviderPackageMethodMappedConverter converter =
        new OracleProviderPackageMethodMappedConverter();
      // Restriction 1 is tested as a stored procedure name to find out whether it maps into a
      // package.
      object[] restrictionValue = { restrictions[1] };      
      

      string underlyingRestriction = 
        converter.ConvertToUnderlyingRestriction("StoredProcedure", 0, restrictionValue) as string;
      converter = null;

      // A mapped value other than the dummy package means the name maps into a package, so it gets
      // an empty table here. Only unmapped names or the dummy marker continue.
      if (underlyingRestriction != null &&
          !"_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(underlyingRestriction))
      {
        // Display empty object data table
        ObjectDataTable = new System.Data.DataTable();
        return;
      }

      // use restrictions to call underlying FW.....
      List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>(2);

      // Add owner restriction
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXSchemaName,
        restrictions[0]));

      // Add package restriction from select package method dialog within
      // add function import dialog
      // Direct owner of the DataObject restriction
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXDataObjectOwner,
        restrictions[1]));

      // Optional restrictions
      if (restrictions[2] != null)
      {
        // Add procedure restriction from select package method dialog within
        // add function import dialog
        // Direct DataObject ID name of stored procedure name
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DDEXDataObjectType,
          restrictions[2]));
      }

      // create restrictions array
      OracleDDEXRestriction[] restrs = new OracleDDEXRestriction[restrictionList.Count];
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
      // Passes false where the plain selectors pass RefreshFromDB.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.DDEXStoredProcedureReturnParam, restrs,
        "", false, out objData, out cancelled);

      // setup data table
      ObjectDataTable = objData;
    }
  }
}
