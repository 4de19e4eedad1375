/*
 * Fetches views for the object selector, following the same steps as the table selector but with
 * the Views filter category and the View object type. Without a schema in restrictions[0], the
 * connection's include and exclude schema lists apply and any name in restrictions[1] is ignored.
 * With a schema, a name, if present, narrows the search to one view. An enabled, non-empty Views
 * filter string is added as a universal filter before the management connection is queried and
 * QueryResult is set.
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
  internal class OracleProviderViewSelector : OracleProviderObjectSelector
  {
    public OracleProviderViewSelector() : base()
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> lrestrictions = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData ocpd = ConnectionSupport.ConnectionPersistentData;
      if (restrictions[0] == null)
      {
        lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchemaNames, ConnectionSupport.UILConnection.IncludeSchemaNames));
        lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchemaNames, ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        // The given schema takes the place of the include and exclude schema lists.
        lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
        if (restrictions[1] != null)
        {
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Object, restrictions[1]));
        }
      }

      // Keyed by category, so the view filter is kept apart from the table filter in the persisted
      // data.
      OracleCategoryFilter currentFilter = ocpd.CategoryFiltersDictionary[OracleFilterCategoryType.Views];
      if (currentFilter != null && !currentFilter.Disabled)
      {
        // Add filters from current filter set
        string additional_criteria = currentFilter.FilterString;
        if (additional_criteria != null && additional_criteria.Length > 0)
        {
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.UniversalFilter, additional_criteria));
        }
      }

      OracleDDEXRestriction[] r = null;
      if (lrestrictions.Count > 0)
      {
        r = new OracleDDEXRestriction[lrestrictions.Count];
        lrestrictions.CopyTo(r);
      }

      QueryResult result = null;
      int rowsEffected = 0;
      // The result arrives by reference and replaces QueryResult; the row count is not used
      // further.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.View, r, "", RefreshFromDB, ref result, ref rowsEffected);
      QueryResult = result;
    }
  }
}
