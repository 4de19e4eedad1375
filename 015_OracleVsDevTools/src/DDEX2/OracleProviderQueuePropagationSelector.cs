using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Lists the propagations of one queue, fetched as the QueuePropagation object type and scoped by
  /// the parent queue's owner and name.
  /// </summary>
  class OracleProviderQueuePropagationSelector : OracleProviderObjectSelector
  {
    #region Protected properties

    /// <summary>
    /// False removes the display cap, so every child of the queue is shown.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get
      {
        // Show all the propagation children.
        return false;
      }
    }

    #endregion Protected properties

    #region Public methods

    public OracleProviderQueuePropagationSelector() { }
    public OracleProviderQueuePropagationSelector(IVsDataConnection connection) :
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

      // Parent owner and name are always added, even when null, so restrictions must hold at least
      // three elements. Only restrictions[2], the name pattern, is optional.
      listRestrictions.Add(new OracleDDEXRestriction(
        OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

      listRestrictions.Add(new OracleDDEXRestriction(
        OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

      if ( restrictions[2] != null )
        listRestrictions.Add(new OracleDDEXRestriction(
          OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));

      // The array always has at least the two parent entries. No category filter applies here.
      OracleDDEXRestriction[] omoRestrictions =
                          new OracleDDEXRestriction[listRestrictions.Count];
      listRestrictions.CopyTo(omoRestrictions);

      QueryResult qr = null;
      int totalNumOfObjects = 0;

      // Do the object retrieval from the connection.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(
        OracleDDEXObjectTypes.OraDDEX_QueuePropagation,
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
