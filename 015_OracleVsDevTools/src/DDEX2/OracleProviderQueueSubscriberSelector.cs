/*
 * Fetches queue subscriber objects for an object selector. The selector's restrictions become
 * OracleDDEXRestriction entries: owner and parent object name, plus an object name when one is
 * given. These entries go to the connection's OmoConn.GetObjects, and the result is stored in the
 * inherited QueryResult. The base selector's cap on the number of displayed objects is turned off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderQueueSubscriberSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// Returning false turns off the base selector's limit on how many objects it displays.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }
        public OracleProviderQueueSubscriberSelector()
            : base()
        {
        }

        public OracleProviderQueueSubscriberSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            // Statement tracing is shown for the current connection's name before the query runs.
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
            // restrictions needs at least three slots. Owner and parent object name are added even
            // when null, while the object name is added only when restrictions[2] is set. For
            // example, a restrictions array of {"HR", "Q1", null} yields two entries.
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));
            if (restrictions[2] != null)
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
            OracleDDEXRestriction[] restrictionsArr = new OracleDDEXRestriction[restrictionList.Count];
            restrictionList.CopyTo(restrictionsArr);
            QueryResult qsQueryResult = null;
            int maxNumOfObjectsReturned = 0;

            // RefreshFromDB from the base selector tells OmoConn whether to reread from the
            // database. The query result comes back through the ref argument and is then stored in
            // the inherited QueryResult.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_QueueSubscriber, restrictionsArr, "",
                RefreshFromDB, ref qsQueryResult, ref maxNumOfObjectsReturned);
            QueryResult = qsQueryResult;

        }
    }
}
