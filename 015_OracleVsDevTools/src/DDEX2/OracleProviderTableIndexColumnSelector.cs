/*
 * Fetches the columns of a table index for an object picker. RetrieveObjects turns the positional
 * restrictions into Oracle restriction objects and queries the UIL connection, and the result goes
 * into QueryResult for the base selector. The number of displayed objects is not limited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;
using System.Windows.Forms;
using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// An OracleProviderObjectSelector derived class for prompting the user to interactively choose objects of a certain object type on schema.
  /// </summary>
  internal class OracleProviderTableIndexColumnSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Indicate whether to limit maximum number of objects to be displayed, because of performance reasons.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      // Index columns are few per index, so no display cap is applied.
      get
      {
        return false;
      }
    }

    // Constructors
    public OracleProviderTableIndexColumnSelector()
      : base()
    {
    }

    /// <summary>
    /// Selector bound to the given data connection.
    /// </summary>
    public OracleProviderTableIndexColumnSelector(IVsDataConnection connection)
      : base(connection)
    {
    }

    // Methods
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> ldxrRestrictions = new List<OracleDDEXRestriction>();
      // Positions 0, 2 and 3 are used as owner, table and index names, and position 1 is skipped.
      // The array must have at least five entries.
      ldxrRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
      ldxrRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));
      ldxrRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[3]));
      // The column name at position 4 is optional; when it is null, every column of the index is
      // returned.
      if (restrictions[4] != null)
      {
        ldxrRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[4])); 
      }               

      OracleDDEXRestriction[] oddexrArray = new OracleDDEXRestriction[ldxrRestrictions.Count];
      ldxrRestrictions.CopyTo(oddexrArray);

      QueryResult localUseToVariable = null;
      Int32 localUseToVariable2 = 0;
      // Results come back through ref parameters. Only the QueryResult is kept, and the integer is
      // discarded.
      this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_IndexColumn, oddexrArray, null, false, ref localUseToVariable, ref localUseToVariable2);
      this.QueryResult = localUseToVariable;
    }
  } 
}
