/*
 * Lists the parameters of a method on an Oracle user-defined type. It maps five positional
 * designer restrictions onto OMO restrictions, runs one OMO object query and stores the result in
 * the inherited QueryResult property.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderUserDefinedTypeMethodParameterSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Fixed to false for this selector, while the Java class and method result selectors keep the
    /// inherited value.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get { return false; }
    }

    public OracleProviderUserDefinedTypeMethodParameterSelector() { }
    public OracleProviderUserDefinedTypeMethodParameterSelector(IVsDataConnection connection) : base(connection) { }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();

      // Indexes 0 to 3 are always added, even when null, so restrictions must hold at least five
      // entries. For example, {owner, type, parent, definer, null} yields four OMO restrictions,
      // while a non-null fifth entry adds a definer object id as the fifth.
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[1]));
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));
      ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[3]));

      if (restrictions[4] != null)
        ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectId, restrictions[4]));

      OracleDDEXRestriction[] ddexRestrictionsArray = new OracleDDEXRestriction[ddexRestrictions.Count];
      ddexRestrictions.CopyTo(ddexRestrictionsArray);

      QueryResult queryResult = null;
      int totalRows = 0;
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UDTMethodParameter,
         ddexRestrictionsArray, "", this.RefreshFromDB, ref queryResult, ref totalRows);

      this.QueryResult = queryResult;
    }
  }
}
