/*
 * Fetches the column rows of a stored procedure inside a package and stores the returned table in
 * ObjectDataTable. RetrieveObjects returns an empty table in two cases: the add-function-import
 * dialog is not open, or the second restriction is the dummy package marker. Otherwise it maps
 * restrictions 0 to 3, and 5 when present, to restriction entries, passes the active entity
 * designer's app config path to the connection, and runs GetObjects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using VSConstants = Microsoft.VisualStudio.VSConstants;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderPackageProgramColumnSelector : OracleProviderObjectSelector
  {
    protected override bool LimitMaxNumOfObjectsDisplayed { get { return false; } }

    public OracleProviderPackageProgramColumnSelector() : base() { }

    public OracleProviderPackageProgramColumnSelector(IVsDataConnection connection) : base(connection) { }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      // Trace info for the connection's schema goes to the debug output only when
      // GetStatementTraceInfo returns true.
      String strTracing = null;
      String strSchema = ConnectionSupport.UILConnection.Name;

      if (OracleProviderUtilities.GetStatementTraceInfo(strSchema, ref strTracing))
      {
        Debug.WriteLine("DDEX Enhancement - Tracing Info: " + strTracing + "\r\n");
      }
      
      // Lots of restrictions, we're going to match all exactly now to restrict
      // the amount of data we read, for now.
      if (OracleProviderUtilities.IsInAddFunctionImportDialog() == false)
      {
        QueryResult = null;
        ObjectDataTable = new DataTable();
      }
      // Last opportunity for Public Synonym Resolution to happen
      else if (restrictions[1] != null && "_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(restrictions[1] as string))
      {
        QueryResult = null;
        ObjectDataTable = new DataTable();
      }
      else
      {
        // Slot 4 of restrictions is not used here; slot 5 is added only when it is non-null, so
        // the array holds four or five entries.
        List<OracleDDEXRestriction> restrictionList =
          new List<OracleDDEXRestriction>();
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[3]));
        if (restrictions[5] != null)
        {
          restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[5]));
        }

        // setup the restriction array
        OracleDDEXRestriction [] restrArray = new OracleDDEXRestriction[restrictionList.Count];
        restrictionList.CopyTo(restrArray);
        String appConfigFile = OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
        // Set on the connection before GetObjects so the value is already in place when the query
        // runs.
        ConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = appConfigFile;

        // Set restrictions on server/host connection and get the data
        DataTable queryResult = null;
        Int32 iRetVal = 0;
        ConnectionSupport.UILConnection.OmoConn.GetObjects(
          OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureColumn, restrArray, "", false, out queryResult, out iRetVal);
        // The table from the query replaces ObjectDataTable as it is; QueryResult is not assigned
        // on this path.
        ObjectDataTable = queryResult;
      }
    }
  }
}
