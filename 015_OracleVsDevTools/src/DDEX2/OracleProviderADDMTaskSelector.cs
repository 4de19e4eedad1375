using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Lists diagnosis tasks either for one owner or across the connection's included and excluded
  /// schemas, then applies the ADDMTasks category filter.
  /// </summary>
  class OracleProviderADDMTaskSelector : OracleProviderObjectSelector
  {
    #region Public methods

    public OracleProviderADDMTaskSelector() { }
    public OracleProviderADDMTaskSelector(IVsDataConnection connection) :
      base(connection) { }

    #endregion Public methods

    #region Protected methods

    #region RetrieveObjects

    protected override void RetrieveObjects(string typeName,
      object[] restrictions, string[] properties, object[] parameters)
    {
      // Do any statement tracing required.
      OracleProviderUtilities.DisplayStatementTracing(
                                ConnectionSupport.UILConnection.Name);

      // Now that we've displayed any statement tracing that we need to, throw
      // away any cached connections so that new queries will be run on the
      // server.
      OracleUILConnCtx octx =
        ConnectionSupport.GetOracleUILConnectionCtx(
          restrictions[0] as string);

      // This must run before GetObjects. Otherwise the cached ADDMTask collection would be
      // returned instead of a fresh server query. A null owner is passed through to
      // GetOracleUILConnectionCtx unchanged.
      octx.ThrowAwayCachedCollections(
        OracleUILConnCollectionType.ADDMTask);

      // Construct the OMO restrictions.
      List<OracleDDEXRestriction> listRestrictions =
                                 new List<OracleDDEXRestriction>();

      OracleConnectionPersistentData connPD =
                                       ConnectionSupport.ConnectionPersistentData;

      // A null owner means a listing across schemas, so the schema lists stand in for the owner
      // restriction.
      if ( restrictions[0] == null )
      {
        // Even though we don't technically have restrictions, we still
        // need to pass the include filter and the exclude filter.

        // Include filter can be null, but getting/setting connection
        // properties with NULL, returns "", so that is why the
        // string.IsNullOrEmpty method is used.
        if ( ConnectionSupport.UILConnection.IncludeSchemaNames != null && ConnectionSupport.UILConnection.IncludeSchemaNames.Length > 0 )
          listRestrictions.Add(new OracleDDEXRestriction(
            OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas,
            ConnectionSupport.UILConnection.IncludeSchemaNames));

        // Similarly, exclude filter can be null-- check using the
        // string.IsNullOrEmpty method.
        if ( ConnectionSupport.UILConnection.ExcludeSchemaNames != null && ConnectionSupport.UILConnection.ExcludeSchemaNames.Length > 0 )
          listRestrictions.Add(new OracleDDEXRestriction(
            OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas,
            ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        // When an owner is given, the include and exclude schema lists are not applied.
        listRestrictions.Add(new OracleDDEXRestriction(
          OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

        // The name pattern in restrictions[1] is only honoured together with an owner.
        if ( restrictions[1] != null )
          listRestrictions.Add(new OracleDDEXRestriction(
            OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
      }

      OracleCategoryFilter filter =
        connPD.CategoryFiltersDictionary[OracleFilterCategoryType.ADDMTasks];

      // The category filter applies in both branches.
      if ( (filter != null) && (!filter.Disabled) )
      {
        string filterString = filter.FilterString;

        if ( (filterString != null) && (filterString.Length > 0) )
          listRestrictions.Add(new OracleDDEXRestriction(
            OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
      }

      // This stays null when there is no owner, both schema lists are empty and no filter is
      // active.
      OracleDDEXRestriction[] omoRestrictions = null;

      if ( listRestrictions.Count > 0 )
      {
        omoRestrictions = new OracleDDEXRestriction[listRestrictions.Count];
        listRestrictions.CopyTo(omoRestrictions);
      }

      QueryResult qr = null;
      int totalNumOfObjects = 0;

      // Do the object retrieval from the connection.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.OraDDEX_ADDMTask,
        omoRestrictions, "",
        RefreshFromDB,
        ref qr, ref totalNumOfObjects);

      // Set the resulting query result field.
      QueryResult = qr;
    }

    #endregion RetrieveObjects

    #endregion Protected methods
  }
}
