/*
 * Lists the result columns of a REF cursor returned by a stored program, and only while the Add
 * Function Import dialog is active. Outside the dialog it returns an empty table. It also returns
 * an empty table when OracleProviderPackageMethodMappedConverter maps the package restriction to a
 * non-null value other than the dummy marker. Otherwise it sends the schema, the package and an
 * optional name, hands the active entity designer's app config to the connection, fetches a
 * DataTable with refresh off, and stores it in ObjectDataTable.
 */
using System.Data;
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Program Column (package function/procedure return type column).
  /// </summary>
  internal class OracleProviderProgramColumnSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Overrides the base setting with false, which turns off the base class's limit on displayed
    /// objects for these columns.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderProgramColumnSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderProgramColumnSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Any caller outside the Add Function Import dialog gets an empty table, and no query runs.
      if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
      {
        ObjectDataTable = new DataTable();
        return;
      }

      // The converter runs on every call, even for a null package name, so restrictions must
      // always have at least two entries.
      OracleProviderPackageMethodMappedConverter lmConverter = new OracleProviderPackageMethodMappedConverter();
      string lsUnmappedPackageName = lmConverter.ConvertToUnderlyingRestriction("StoredProcedure", 0, new object[] {restrictions[1]}) as string;
      lmConverter = null;
      // A null result or exactly "_DDEX_PROVIDER_DUMMY_PACKAGE_" goes on to the query; any other
      // string ends with an empty table.
      if ((null != lsUnmappedPackageName) && !("_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(lsUnmappedPackageName)))
      {
        ObjectDataTable = new DataTable();
        return;
      }

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>(2);

      // Index 2 is read as well, so restrictions needs three entries. Schema and package are sent
      // even when null.
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.PackageName, restrictions[1]));
      if (null != restrictions[2])
      {
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[2]));
      }
      OracleDDEXRestriction[] loraRestrictions = new OracleDDEXRestriction[lrestricts.Count];
      lrestricts.CopyTo(loraRestrictions);

      // Set on the shared connection object just before the query, so each call overwrites the
      // value an earlier call left there.
      string strREFCursorAppConfig = OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
      ConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = strREFCursorAppConfig;

      DataTable dt = null;
      int liNumAvailable = 0;
      // Passes false instead of RefreshFromDB and receives a DataTable rather than a QueryResult,
      // so the result goes straight to ObjectDataTable.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.REFCursorResultColumns, loraRestrictions, "", false, ref dt, ref liNumAvailable);
      ObjectDataTable = dt;
    }
  }
}
