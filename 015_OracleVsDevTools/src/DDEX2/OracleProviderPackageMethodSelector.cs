/*
 * Fetches the procedure objects behind package methods through the OMO connection's GetObjects,
 * turning the framework's positional restrictions into OracleDDEXRestriction entries. With no
 * owner it filters by the connection's include and exclude schema lists; with an owner it adds
 * owner, parent package, object name and object id in that order, stopping at the first absent one
 * past the package. A dummy package name short-circuits to an empty DataTable without querying.
 * Only when owner and package are both null is a name-mapping reader returned, which reports
 * QualifiedName and Id so methods show as pkg.method.
 */
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderPackageMethodSelector : OracleProviderObjectSelector
  {
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get
      {
        // False, so every retrieved package method is listed rather than a capped number.
        return false;
      }
    }

    public OracleProviderPackageMethodSelector()
      : base()
    {
    }

    public OracleProviderPackageMethodSelector(IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters,
      out OracleProviderViewDataReader viewDataReader)
    {
      // Stays null unless the unrestricted branch at the end builds the mapping reader.
      viewDataReader = null;

      OracleProviderUtilities.DisplayStatementTracing(
        ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> restrictList = new List<OracleDDEXRestriction>(2);
      // restrictions must hold at least two entries, since the owner and package slots are read
      // below.
      if (restrictions[0] == null)
      {
        restrictList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, (object)(ConnectionSupport.UILConnection.IncludeSchemaNames)));
        restrictList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, (object)(ConnectionSupport.UILConnection.ExcludeSchemaNames)));
      }
      else
      {
        if (restrictions[1] != null && ("_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(restrictions[1] as string)))
        {
          // skip the method name mapping restriction since it's been deemed as a dummy package
          this.ObjectDataTable = new DataTable();
          // Returns before any query, leaving QueryResult as it was and the reader null.
          return;
        }
        restrictList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
        if (restrictions[1] != null)
        {
          restrictList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));
        }
        // The object id is added only when an object name is present too.
        if (restrictions.Length > 2 && restrictions[2] != null)
        {
          restrictList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
          if (restrictions.Length > 3 && restrictions[3] != null)
          {
            restrictList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectId, restrictions[3]));
          }
        }
      }
      OracleDDEXRestriction[] restrictionArray = new OracleDDEXRestriction[restrictList.Count];
      restrictList.CopyTo(restrictionArray);
      QueryResult queryResult = null;
      int numRecordsRetrieved = 0;
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Procedure, restrictionArray, "", this.RefreshFromDB,
        ref queryResult, ref numRecordsRetrieved);
      // GetObjects hands its rows back through the ref parameter, which is stored on the selector
      // for the reader built below.
      this.QueryResult = queryResult;

      // For the method name, we want to convert the name back to the pkg.method version of the name for the regular views
      if (restrictions[0] == null && restrictions[1] == null)
      {
        viewDataReader = new OracleProviderPackageMethodNameMapperViewDataReader(this.QueryResult, "QualifiedName", "Id");
        // The shared name mapping cache is cleared only after the reader has been built on the
        // query result.
        if (OracleProviderUtilities.PkgMethodNameMappingCache.Count > 0)
        {
          OracleProviderUtilities.PkgMethodNameMappingCache.Clear();
        }
      }
    }
  }
}
