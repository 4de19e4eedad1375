/*
 * Fetches the columns of one object for the object selector, with the base limit on displayed
 * objects switched off. The restrictions are read by position: the schema, then the parent name
 * passed as a Table restriction, then an optional column name. No schema-list or category filter
 * is added, and the fetched result replaces QueryResult.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderViewColumnSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Returning false switches off the base selector's limit, so all matching columns are listed.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get
      {
        return false;
      }
    }

    public OracleProviderViewColumnSelector() : base()
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> lrestrictions = new List<OracleDDEXRestriction>();
      // Schema and parent name are added even when they are null; only the column name at index 2
      // is optional.
      lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
      lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Table, restrictions[1]));

      if (restrictions[2] != null)
      {
        lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Object, restrictions[2]));
      }

      OracleDDEXRestriction[] r = new OracleDDEXRestriction[lrestrictions.Count];
      lrestrictions.CopyTo(r);

      QueryResult result = null;
      int rowsEffected = 0;
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Column, r, "", RefreshFromDB, ref result, ref rowsEffected);
      QueryResult = result;
    }
  }
}
