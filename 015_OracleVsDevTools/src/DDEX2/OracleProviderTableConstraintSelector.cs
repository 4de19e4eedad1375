using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Oracle select wizard's table constraint selector: 
  /// This window select database table constraints whose names are specified by the
  /// Name restriction, table name specified by Table restriction and 
  /// type specified by the Type restriction.
  /// </summary>
  internal class OracleProviderTableConstraintSelector : OracleProviderObjectSelector
  {
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get { return false; }
    }

    /// <summary>
    /// The default constructor.
    /// </summary>
    public OracleProviderTableConstraintSelector()
    {
    }

    /// <summary>
    /// Constructor for table constraint selector
    /// </summary>
    /// <param name="connection"> 
    /// A IVsDataConnection from DDEX explorer connection
    /// </param>
    public OracleProviderTableConstraintSelector(IVsDataConnection connection)
      : base(connection)
    {
    }

    /// <summary>
    /// RetrieveObjects gets a list of database objects of the specified object type.
    /// </summary>
    /// <param name="typeName">The type of database DDEX objects which will be obtained.</param>
    /// <param name="restrictions">The restrictions to retrieve specific type of objects.</param> 
    /// <param name="properties">Additional attribute of the object.</param>
    /// <param name="parameters">The tag of the drop down list.</param>
    protected override void RetrieveObjects(string typeName,
      object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // A capacity of 2 covers schema and type. The list grows only when a table or constraint
      // name is given.
      List<OracleDDEXRestriction> restrictionsList = 
        new List<OracleDDEXRestriction>(2);

      // restrictions must hold at least four entries: schema list, type, table name and constraint
      // name. Entries 0 and 1 are always passed on, even when null.
      restrictionsList.Add(new OracleDDEXRestriction(
          OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
      restrictionsList.Add(new OracleDDEXRestriction(
          OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[1]));

      if (restrictions[2] != null)
      {
        restrictionsList.Add(new OracleDDEXRestriction(
            OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[2]));

        // A constraint name is used only together with a table name. When restrictions[2] is null,
        // restrictions[3] is ignored.
        if (restrictions[3] != null)
	{
          restrictionsList.Add(new OracleDDEXRestriction(
	      OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
	}
      }

      OracleDDEXRestriction[] restrictionsArray = new OracleDDEXRestriction[restrictionsList.Count];
      restrictionsList.CopyTo(restrictionsArray);

      QueryResult QueryResult = null;
      int batchSize = -1;
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Constraint, 
        restrictionsArray, "", RefreshFromDB, 
	ref QueryResult, ref batchSize);

      // The local variable hides the QueryResult member, so this. is needed to store the result on
      // the selector.
      this.QueryResult = QueryResult;
    }
  }
}
