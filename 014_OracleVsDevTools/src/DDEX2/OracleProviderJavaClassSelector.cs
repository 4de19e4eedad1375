using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Lists Java classes, clearing the cached Java class collection first so the list reflects the
  /// database.
  /// </summary>
  internal class OracleProviderJavaClassSelector : OracleProviderObjectSelector
  {

    /// <summary>
    /// Default...
    /// </summary>
    public OracleProviderJavaClassSelector()
    {
    }//OracleProviderJavaClassSelector
    /// <summary>
    /// OracleProviderJavaClassSelector constructor
    /// </summary>
    /// <param name="connection"></param>
    public OracleProviderJavaClassSelector(IVsDataConnection connection) : base(connection) { }//OracleProviderJavaClassSelector


    /// <summary>
    /// OracleProviderJavaClassSelector Data retriever...
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="restrictions"></param>
    /// <param name="properties"></param>
    /// <param name="parameters"></param>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties,
                                            object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Grab the OracleUILConnection for this connection's selector for this
      // object type so we can clear the cache for this connection and object type...
      OracleUILConnCtx uilConnCtx = ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
      // The cache is dropped before the query so that earlier results are not reused; a null owner
      // passes a null schema to the context.
      uilConnCtx.ThrowAwayCachedCollections(OracleUILConnCollectionType.JavaClass);

      List<OracleDDEXRestriction> ddexRestrictionList = new List<OracleDDEXRestriction>();
      OracleConnectionPersistentData cpd = ConnectionSupport.ConnectionPersistentData;
      // With no owner, the include and exclude schema lists from the connection are used instead.
      // restrictions[1] is read only when an owner is given.
      if (null == restrictions[0])
      {
        // no owner specified, use any owner settings this user might have provided us in the connect dialog.
        ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchemaNames,
          ConnectionSupport.UILConnection.IncludeSchemaNames));
        ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchemaNames,
          ConnectionSupport.UILConnection.ExcludeSchemaNames));
      }
      else
      {
        // specific owner specified, use it...do not use any user/admin specified owner settings...
        ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SchemaName, restrictions[0]));
        if (null != restrictions[1])
          ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.JavaSourcePrimaryName, restrictions[1]));
      }
      OracleCategoryFilter cf = cpd.CategoryFiltersDictionary[OracleFilterCategoryType.JavaClasses];
      // The category filter is applied only when it exists, is enabled and its string is not
      // empty.
      if ((null != cf) && (false == cf.Disabled))
      {
        string fs = cf.FilterString;
        if ((null != fs) && (fs.Length > 0))
        {
          ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.FilterString, fs));
        }
      }
      OracleDDEXRestriction[] DDEXRestrictions = null;
      if (ddexRestrictionList.Count > 0)
      {
        DDEXRestrictions = new OracleDDEXRestriction[ddexRestrictionList.Count];
        ddexRestrictionList.CopyTo(DDEXRestrictions);
      }
      DataTable dt = null;
      int errStatus = 0;
      // Null restrictions are passed when the list is empty; the resulting table becomes the
      // selector's result.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.ObjectTypes_JavaClass,
                                            DDEXRestrictions, "", this.RefreshFromDB, ref dt, ref errStatus);
      ObjectDataTable = dt;
    }//RetrieveObjects
  }//ObjectSelector
}//namespace Oracle.VsDevTools.DDEX2
