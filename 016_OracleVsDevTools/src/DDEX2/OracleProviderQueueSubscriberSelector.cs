/*
 * Lists the subscribers under one parent object. RetrieveObjects always sends the schema and the
 * parent name, adds an object name when one is given, and stores the OmoConn result in
 * QueryResult. It clears no cache, applies no category filter and uses no schema lists.
 */
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Queue Subscriber;
  /// </summary>
  internal class OracleProviderQueueSubscriberSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Overrides the base setting with false, which turns off the base class's limit on displayed
    /// objects for subscribers.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderQueueSubscriberSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderQueueSubscriberSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> lrestricts = new List<OracleDDEXRestriction>();

      // Schema and parent are sent even when null. Index 2 is read next, so restrictions needs at
      // least three entries.
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Schema, restrictions[0]));
      lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ParentName, restrictions[1]));
      // A null third entry lists every subscriber under the parent; a non-null one narrows the
      // result to that name.
      if (null != restrictions[2])
      {
        lrestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ObjectName, restrictions[2]));
      }
      OracleDDEXRestriction[] loraRestrictions = new OracleDDEXRestriction[lrestricts.Count];
      lrestricts.CopyTo(loraRestrictions);

      QueryResult lq = null;
      int liNumAvailable = 0;

      // RefreshFromDB is passed through unchanged; the result returns through lq.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.QueueSubscribers, loraRestrictions, "", RefreshFromDB, ref lq, ref liNumAvailable);
      QueryResult = lq;
    }
  }
}
