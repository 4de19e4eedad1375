/*
 * Lists the parameters of package functions. RetrieveObjects first maps the package restriction
 * through OracleProviderPackageMethodMappedConverter. When that mapping yields a non-null value
 * other than "_DDEX_PROVIDER_DUMMY_PACKAGE_", it returns an empty table. Otherwise it sends the
 * schema, the package and an optional function name to the connection's OmoConn and stores the
 * result in QueryResult. No cache is cleared and no category filter applies.
 */
using System.Data;
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Function parameters (for use in package functions).
  /// </summary>
  internal class OracleProviderFunctionParameterSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Overrides the base setting with false, which turns off the base class's limit on displayed
    /// objects for this selector.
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
    public OracleProviderFunctionParameterSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderFunctionParameterSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // The converter is called with type "StoredProcedure" and the package name as its only
      // restriction. A null result or the dummy marker lets the lookup go on; any other string
      // ends it with an empty DataTable set as ObjectDataTable.
      if (null != restrictions[1])
      {
        OracleProviderPackageMethodMappedConverter lmConverter = new OracleProviderPackageMethodMappedConverter();
        string lsUnmappedPackageName = lmConverter.ConvertToUnderlyingRestriction("StoredProcedure", 0, new object[] {restrictions[1]}) as string;
        if ((null != lsUnmappedPackageName) && !("_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(lsUnmappedPackageName)))
        {
          ObjectDataTable = new DataTable();
          return;
        }
      }

      // Capacity 2 is only the starting size; a third entry is added when a function name is
      // given.
      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>(2);

      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.PackageName, restrictions[1]));
      // The length check lets callers pass just the schema and the package. A non-null third entry
      // narrows the result to that one function's parameters.
      if (restrictions.Length > 2 && null != restrictions[2])
      {
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[2]));
      }
      OracleDDEXRestriction[] loraRestrictions = new OracleDDEXRestriction[lrestricts.Count];
      lrestricts.CopyTo(loraRestrictions);

      QueryResult lq = null;
      int liNumAvailable = 0;

      // Schema and package are sent even when null; the result returns through lq.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.FilteredArgumentsForPackageFunctions, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
