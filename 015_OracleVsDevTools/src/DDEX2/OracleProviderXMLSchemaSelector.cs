/*
 * Lists XML schemas for the data view. RetrieveObjects turns the incoming restrictions and the
 * connection's settings into a list of OracleDDEXRestriction values. It adds the connection's
 * enabled XML schema category filter, runs a single GetObjects query on the Omo connection, and
 * stores the result in QueryResult for the base selector. Restriction 0 is the schema (owner) name
 * and restriction 1 is the XML schema name.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.Frameworks;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{

  class OracleProviderXMLSchemaSelector : OracleProviderObjectSelector
  {
    #region Constructors

    public OracleProviderXMLSchemaSelector()
      : base()
    {
    }

    public OracleProviderXMLSchemaSelector(IVsDataConnection connection)
      : base(connection)
    {
    }

    #endregion

    #region FrameworkProvider methods

    /// <summary>
    /// Retrieves the XML Schemas
    /// </summary>
    /// <param name="typeName">Currently always a query against XML Schemas</param>
    /// <param name="restrictions">Schema and XML Schema; can be null; see restriction definition</param>
    /// <param name="properties">Not relevant to us -> null</param>
    /// <param name="parameters">Not relevant to us -> null</param>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);

      // The connection context is looked up by the requested schema name, which may be null.
      OracleUILConnCtx connCtx = this.ConnectionSupport.GetOracleUILConnectionCtx((string)restrictions[0]);
      // Drops this context's cached XML schema collection before the query below.
      connCtx.ThrowAwayCachedCollections(OracleUILConnCollectionType.XmlSchema);

      List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();

      OracleConnectionPersistentData connStringBuilder = this.ConnectionSupport.ConnectionPersistentData;
      // For example, {null, x} gives the connection-wide include and exclude lists, {"A", null}
      // gives owner A only, and {"A", "B"} gives owner A plus object B.
      if (restrictions[0] == null)
      {
        // No schema name specified; restrict to the connection's included and excluded schemas
        ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName,
          this.ConnectionSupport.UILConnection.IncludeSchemaNames));
        ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas,
          this.ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
        if (restrictions[1] != null)
          ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
      }

      OracleCategoryFilter filter = connStringBuilder.CategoryFiltersDictionary[OracleFilterCategoryType.XMLSchemas];
      // The filter is applied only when it exists, is enabled and has non-empty text.
      if (filter != null && !filter.Disabled)
      {
        string filterString = filter.FilterString;
        if (filterString != null && filterString.Length > 0)
        {
          ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter,
              filterString));
        }
      }

      // GetObjects takes an array, so the list is copied into one.
      OracleDDEXRestriction[] restrictionsArr = null;
      if (ddexRestrictions.Count > 0)
      {
        restrictionsArr = new OracleDDEXRestriction[ddexRestrictions.Count];
        ddexRestrictions.CopyTo(restrictionsArr);
      }

      int totalLeft = 0;
      QueryResult queryResult = null;
      // RefreshFromDB is passed through to decide whether GetObjects refreshes from the database.
      bool refreshFromDp = this.RefreshFromDB;
      this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_XMLSchema, restrictionsArr,
        "",
          refreshFromDp, ref queryResult, ref totalLeft);
      // queryResult and totalLeft are filled through the ref arguments, and only queryResult is
      // kept.
      this.QueryResult = queryResult;
    }

    #endregion
  }
}
