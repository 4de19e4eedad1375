/*
 * Lists the result columns of a REF cursor returned by a package method, and only while the Add
 * Function Import dialog is active. Outside that dialog, or when the package restriction is the
 * dummy marker, it sets an empty table and stops. Otherwise it builds schema, parent, procedure,
 * package and optional name restrictions. It hands the active entity designer's app config to the
 * connection, fetches a DataTable with refresh turned off, and stores it in ObjectDataTable.
 */
using System.Data;
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Program Column (package function/procedure return type column).
  /// </summary>
  internal class OracleProviderPackageProgramColumnSelector : OracleProviderObjectSelector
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
    public OracleProviderPackageProgramColumnSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderPackageProgramColumnSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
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

      // Compares the raw restrictions[1] with the marker directly; no converter is involved here.
      if (null != restrictions[1] && "_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(restrictions[1] as string))
      {
        ObjectDataTable = new DataTable();
        return;
      }

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();

      // Indexes 0 to 3 and 5 are read, so restrictions needs at least six entries; index 4 is not
      // read. The first four are sent even when null.
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ParentName, restrictions[1]));
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ProcedureName, restrictions[2]));
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.PackageName, restrictions[3]));
      if (null != restrictions[5])
      {
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[5]));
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
      // which is why the result goes straight to ObjectDataTable.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.REFCursorResultColumnsForPackageFunctions, loraRestrictions, "", false, ref dt, ref liNumAvailable);
      ObjectDataTable = dt;
    }
  }
}
