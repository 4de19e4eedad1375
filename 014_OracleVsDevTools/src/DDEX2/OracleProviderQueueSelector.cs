/*
 * Builds the restriction list for a queue lookup and loads the matching queues into the selector's
 * ObjectDataTable. Without an owner, the connection's include and exclude schema lists bound the
 * result. With an owner, the owner and, if given, the queue name do. In either case an enabled,
 * non-empty Queues category filter from the connection's persistent data is appended, and
 * OmoConn.GetObjects runs the lookup, passing RefreshFromDB.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderQueueSelector : OracleProviderObjectSelector
    {
        public OracleProviderQueueSelector()
        {
        }

        public OracleProviderQueueSelector(IVsDataConnection connection) : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            List<OracleDDEXRestriction> omoRestrictions = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData oracleCPD = ConnectionSupport.ConnectionPersistentData;
            // restrictions[0] is the owner and restrictions[1] the queue name; index 1 is read
            // only when an owner is present, so a caller that passes an owner must supply at least
            // two elements.
            if (restrictions[0] == null)
            {
                // Explicitely restrict to specific default selection list (BUG#14617335)
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchemaNames, ConnectionSupport.UILConnection.IncludeSchemaNames));
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchemaNames, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Owner, restrictions[0]));
                if (restrictions[1] != null)
                    omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Name, restrictions[1]));
            }

            // A null entry or a disabled filter adds nothing, and an empty FilterString is skipped
            // as well, so only real filter text narrows the result.
            OracleCategoryFilter queueCategoryFilterObj = oracleCPD.CategoryFiltersDictionary[OracleFilterCategoryType.Queues];
            if (queueCategoryFilterObj != null && !queueCategoryFilterObj.Disabled)
            {
                string queueFilter = queueCategoryFilterObj.FilterString;
                if (queueFilter != null && queueFilter.Length > 0)
                {
                    omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Filter, queueFilter));
                }
            }

            OracleDDEXRestriction[] omoRestrictionsArray = null;
            if (omoRestrictions.Count > 0)
            {
                omoRestrictionsArray = new OracleDDEXRestriction[omoRestrictions.Count];
                omoRestrictions.CopyTo(omoRestrictionsArray);
            }
            DataTable tblRetrievedObjects = null;
            int objectsCount;
            // The table returned through the out parameter replaces ObjectDataTable as a whole
            // rather than being merged into it.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Queue, omoRestrictionsArray, "", RefreshFromDB, out tblRetrievedObjects, out objectsCount);
            ObjectDataTable = tblRetrievedObjects;
        }

    }
}
