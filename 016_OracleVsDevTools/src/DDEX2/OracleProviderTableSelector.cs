/*
 * Fetches the table list for the provider's object selector. RetrieveObjects turns the schema and
 * name restrictions into restriction objects and adds the Tables category filter from the
 * connection's persisted data. It then asks the management connection for table objects and stores
 * the result in QueryResult. Statement tracing for the connection's name runs first.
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
  internal class OracleProviderTableSelector : OracleProviderObjectSelector
  {
    public OracleProviderTableSelector() : base()
    {
    }

    public OracleProviderTableSelector(IVsDataConnection connection) : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> lrestrictions = new List<OracleDDEXRestriction>();

      OracleConnectionPersistentData ocpd = ConnectionSupport.ConnectionPersistentData;
      // With no schema, the connection's include and exclude schema lists bound the search. Both
      // branches below add the same pair, so a table name given without a schema is not applied.
      if (restrictions[0] == null)
      {
        if (restrictions[1] == null)
        {
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchemaNames, ConnectionSupport.UILConnection.IncludeSchemaNames));
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchemaNames, ConnectionSupport.UILConnection.ExcludeSchemaNames));
        }
        else
        {
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchemaNames, ConnectionSupport.UILConnection.IncludeSchemaNames));
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchemaNames, ConnectionSupport.UILConnection.ExcludeSchemaNames)); ;
        }
      }
      else
      {
        // With a schema, that schema takes the place of the include and exclude lists, and a name,
        // when given, narrows the search to one table.
        lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
        if (restrictions[1] != null)
        {
          lrestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Object, restrictions[1]));
        }
      }

      // Looked up under the Tables category; a filter that is missing, disabled, or has an empty
      // filter string adds nothing.
      OracleCategoryFilter currentFilter = ocpd.CategoryFiltersDictionary[OracleFilterCategoryType.Tables];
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
      // RefreshFromDB comes from the base selector. The result and the row count are filled by
      // reference, and only the result is kept.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Table, r, "", RefreshFromDB, ref result, ref rowsEffected);
      QueryResult = result;
    }
  }
}
