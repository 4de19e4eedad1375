/*
 * Fetches queue subscribers for a connection as a DataTable and stores it in ObjectDataTable for
 * the base selector. Lookup is always by exact name and exact queue name, with an optional
 * exact-name exclusion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using OledbDesignExtensions;
using OracleInternal.ServiceObjects.AdministrationTools.Common;
using OracleInternal.ServiceObjects.AdministrationTools.MenuManager;
using OracleInternal.ServiceObjects.DefaultConfig;
using Oracle.Management.Omo;
using Oracle.Management.Util;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderQueueSubscriberSelector : OracleProviderObjectSelector
    {
        public OracleProviderQueueSubscriberSelector() : base()
        {
        }
        public OracleProviderQueueSubscriberSelector(IVsDataConnection connection)
            : base(connection)
        {
        }
        /// <summary>
        /// First sends statement tracing for the connection's name. It then builds the restriction
        /// list and runs a single GetObjects call, with RefreshFromDB deciding whether cached data
        /// may be used.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            System.Collections.Generic.List<Oracle.Management.Omo.OracleDDEXRestriction> lstRestricts = new System.Collections.Generic.List<Oracle.Management.Omo.OracleDDEXRestriction>();
            // restrictions must hold at least three elements. Slots 0 and 1 are always added as
            // include filters even when null, while slot 2 is added as an exclusion only when
            // present.
            lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeByExactName, restrictions[0]));
            lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeByExactQueueName, restrictions[1]));
            if (restrictions[2] != null)
            {
                lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeByExactName, restrictions[2]));
            }
            OracleDDEXRestriction[] arrRestricts = new OracleDDEXRestriction[lstRestricts.Count];
            lstRestricts.CopyTo(arrRestricts);
            System.Data.DataTable dt = null;
            int pErrorNumber;
            // The returned error number is not examined. Whatever table comes back, null included,
            // replaces ObjectDataTable.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.QueueSubscribers, arrRestricts, "", RefreshFromDB, out dt, out pErrorNumber);
            ObjectDataTable = dt;
        }
    }
}
