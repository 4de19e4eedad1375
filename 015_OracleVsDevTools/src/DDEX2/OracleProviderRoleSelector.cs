/*
 * Fetches Oracle roles: RetrieveObjects turns the incoming restrictions and the connection's Roles
 * category filter into OMO restrictions, asks the connection's OMO object for Role objects, and
 * stores the outcome in the inherited QueryResult. Statement tracing is shown before the query
 * runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  class OracleProviderRoleSelector : OracleProviderObjectSelector
  {
    #region Public methods

    public OracleProviderRoleSelector() { }
    public OracleProviderRoleSelector(IVsDataConnection connection) :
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

      // Construct the OMO restrictions.
      List<OracleDDEXRestriction> listRestrictions =
                                 new List<OracleDDEXRestriction>();

      OracleConnectionPersistentData connPD =
                                       ConnectionSupport.ConnectionPersistentData;

      // restrictions[0] is the role name; when it is null, no name restriction is added and all
      // roles that pass the category filter are requested.
      if ( restrictions[0] != null )
        listRestrictions.Add(new OracleDDEXRestriction(
          OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));

      OracleCategoryFilter filter =
        connPD.CategoryFiltersDictionary[OracleFilterCategoryType.Roles];

      // A filter that is missing, disabled, or has a null or empty string adds nothing to the
      // restrictions.
      if ( (filter != null) && (!filter.Disabled) )
      {
        string filterString = filter.FilterString;

        if ( (filterString != null) && (filterString.Length > 0) )
          listRestrictions.Add(new OracleDDEXRestriction(
            OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
      }

      // Stays null when no restriction was collected, so GetObjects receives null rather than an
      // empty array; for example, a null name with a disabled filter passes null.
      OracleDDEXRestriction[] omoRestrictions = null;

      if ( listRestrictions.Count > 0 )
      {
        omoRestrictions = new OracleDDEXRestriction[listRestrictions.Count];
        listRestrictions.CopyTo(omoRestrictions);
      }

      // GetObjects fills qr and totalNumOfObjects by reference; only qr is kept.
      QueryResult qr = null;
      int totalNumOfObjects = 0;

      // Do the object retrieval from the connection.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.OraDDEX_Role,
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
