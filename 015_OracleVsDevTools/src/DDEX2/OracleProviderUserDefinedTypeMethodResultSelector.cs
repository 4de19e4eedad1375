/*
 * Lists the result of a method on an Oracle user-defined type. It uses the same owner, constraint
 * type, parent and definer restrictions as the parameter selector, without the definer object id,
 * and stores the OMO query result in QueryResult.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderUserDefinedTypeMethodResultSelector : OracleProviderObjectSelector
  {
    public OracleProviderUserDefinedTypeMethodResultSelector() { }
    public OracleProviderUserDefinedTypeMethodResultSelector(IVsDataConnection connection) : base(connection) { }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();

      // All four entries are passed even when null, so the restrictions array needs at least four
      // elements or indexing throws IndexOutOfRangeException.
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[1]));
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[3]));

      OracleDDEXRestriction[] ddexRestrictionsArray = new OracleDDEXRestriction[ddexRestrictions.Count];
      ddexRestrictions.CopyTo(ddexRestrictionsArray);

      QueryResult queryResult = null;
      int totalRows = 0;
      // Unlike the Java class selector, this one clears no cached collection before the query.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UDTMethodResult,
         ddexRestrictionsArray, "", this.RefreshFromDB, ref queryResult, ref totalRows);

      this.QueryResult = queryResult;
    }
  }
}
