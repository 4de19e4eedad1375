/*
 * Two selectors that fetch the parameters and the results of user-defined type methods through the
 * connection's Omo connection. Each turns the positional restrictions array into typed
 * OracleDDEXRestriction entries and passes them to GetObjects with its own object type and the
 * inherited RefreshFromDB flag. The table that comes back is stored in ObjectDataTable. The two
 * differ only in the object type they request and in whether a database link restriction can be
 * added.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;
using System.Collections.Generic;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// OracleProviderUserDefinedTypeMethodParameterSelector
  /// </summary>
  internal class OracleProviderUserDefinedTypeMethodParameterSelector : OracleProviderObjectSelector 
  {
    /// <summary>
    /// OracleProviderUserDefinedTypeMethodParameterSelector() ctor
    /// </summary>
    public OracleProviderUserDefinedTypeMethodParameterSelector()
    {
    }//OracleProviderUserDefinedTypeMethodParameterSelector

    /// <summary>
    /// ParameterizedObjectSelector instance method.
    /// </summary>
    /// <param name="connection"></param>
    public OracleProviderUserDefinedTypeMethodParameterSelector(IVsDataConnection connection) : base(connection) { }

    
    /// <summary>
    /// RetrieveObjects() method.
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="restrictions"></param>
    /// <param name="properties"></param>
    /// <param name="parameters"></param>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties,
                                            object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Restrictions are positional: elements 0 to 3 become schema, package, method and overload
      // number. They are added even when null, so the array must hold at least five elements here
      // or indexing throws.
      List<OracleDDEXRestriction> ddexRestrictionList = new List<OracleDDEXRestriction>();
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SchemaName, restrictions[0]));
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.PackageName, restrictions[1]));
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.MethodName, restrictions[2]));
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OverloadNumber, restrictions[3]));
      // The database link is added only when it is supplied. For example, {"HR", "T", "M", 1,
      // null} yields four restrictions, while a non-null element 4 yields five.
      if (null != restrictions[4])
        ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.DatabaseLink, restrictions[4]));
      // The list is copied into an array sized exactly by its count, because GetObjects takes an
      // array rather than a list.
      OracleDDEXRestriction[] DDEXRestrictions = new OracleDDEXRestriction[ddexRestrictionList.Count];
      ddexRestrictionList.CopyTo(DDEXRestrictions);
      DataTable dt = null;
      int errStatus = 0;
      // GetObjects fills dt and errStatus by reference. The empty string and RefreshFromDB are
      // passed through unchanged from this selector.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.ObjectTypes_UserDefinedTypeMethodParam,
                                                   DDEXRestrictions, "", this.RefreshFromDB, ref dt, ref errStatus);
      // Whatever dt holds after the call, null included, becomes the selector's table, since
      // errStatus is not examined.
      ObjectDataTable = dt;
    }//RetrieveObjects
  }//OracleProviderUserDefinedTypeMethodParameterSelector






  /// <summary>
  /// OracleProviderUserDefinedTypeMethodResultSelector
  /// </summary>
  internal class OracleProviderUserDefinedTypeMethodResultSelector : OracleProviderObjectSelector 
  {
    /// <summary>
    /// OracleProviderUserDefinedTypeMethodResultSelector() ctor 
    /// </summary>
    public OracleProviderUserDefinedTypeMethodResultSelector()
    {
    }//OracleProviderUserDefinedTypeMethodResultSelector

    /// <summary>
    /// ParameterizedObjectSelector method.
    /// </summary>
    /// <param name="connection"></param>
    public OracleProviderUserDefinedTypeMethodResultSelector(IVsDataConnection connection) : base(connection) { }

    /// <summary>
    /// RetrieveObjects() method.
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="restrictions"></param>
    /// <param name="properties"></param>
    /// <param name="parameters"></param>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties,
                                            object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Unlike the parameter selector, only elements 0 to 3 are read. Four restrictions are always
      // sent and no database link is ever passed, so a four-element restrictions array is enough
      // here.
      List<OracleDDEXRestriction> ddexRestrictionList = new List<OracleDDEXRestriction>();
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SchemaName, restrictions[0]));
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.PackageName, restrictions[1]));
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.MethodName, restrictions[2]));
      ddexRestrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OverloadNumber, restrictions[3]));
      OracleDDEXRestriction[] DDEXRestrictions = new OracleDDEXRestriction[ddexRestrictionList.Count];
      ddexRestrictionList.CopyTo(DDEXRestrictions);
      DataTable dt = null;
      int errStatus = 0;
      // The same call pattern is used as for parameters, but requesting the method-result object
      // type.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.ObjectTypes_UserDefinedTypeMethodResult,
                                                DDEXRestrictions, "", this.RefreshFromDB, ref dt, ref errStatus);
      // The returned table is published as-is, and errStatus is not consulted.
      ObjectDataTable = dt;
    }//RetrieveObjects
  }//OracleProviderUserDefinedTypeMethodResultSelector
}//namespace Oracle.VsDevTools.DDEX2
