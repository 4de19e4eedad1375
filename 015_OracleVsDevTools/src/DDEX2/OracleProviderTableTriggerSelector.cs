/*
 * Lists the triggers defined on one table for the data explorer. RetrieveObjects turns the
 * incoming restriction values into Oracle object restrictions and asks the connection's OMO layer
 * for table-trigger objects that match them. It stores the returned result in QueryResult. Owner
 * and table are always passed on, while a trigger name narrows the query only when one is given.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;

using _DDEX = Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Lists the triggers of a table
    /// </summary>
    class OracleProviderTableTriggerSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// This property is fixed at false for this selector, so the value does not depend on the
        /// connection or the restrictions.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }
        

        public OracleProviderTableTriggerSelector()
        {
        }

        /// <param name="connection"></param>
        public OracleProviderTableTriggerSelector(IVsDataConnection connection)
            : base(connection)
        {   
        }
        
        /// <summary>
        /// List the triggers
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="restrictions"></param>
        /// <param name="properties"></param>
        /// <param name="parameters"></param>
        protected override void RetrieveObjects(
            string typeName,
            object[] restrictions,
            string[] properties,
            object[] parameters)
        {
            // Emits statement tracing for the connection's name before the query runs.
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            // The order of this list is the order in which the restrictions reach GetObjects. The
            // restrictions array must have slots at the Owner, Table and Name indexes or the
            // indexer throws IndexOutOfRangeException. Owner and table entries are added even when
            // their values are null.
            List<OracleDDEXRestriction> rst_list = new List<OracleDDEXRestriction>();

            // Owner
            rst_list.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName,
                restrictions[(int)Restrictions.ObjectsRestrictions.Owner]));

            // Table
            rst_list.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName,
                restrictions[(int)Restrictions.ObjectsRestrictions.Table]));

            // Name
            if (restrictions[(int)Restrictions.ObjectsRestrictions.Name] != null)
            {
                // When the name is null no name restriction is added, which leaves only owner and
                // table to filter the triggers.
                rst_list.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName,
                    restrictions[(int)Restrictions.ObjectsRestrictions.Name]));
            }
    
            // GetObjects takes an array, so the list is copied into one sized to exactly the
            // restrictions collected, two or three.
            OracleDDEXRestriction[] rf_list = new OracleDDEXRestriction[rst_list.Count];
            rst_list.CopyTo(rf_list);

            QueryResult result = null;
            int rowCount = 0;
            // RefreshFromDB is passed through as it is, and result and rowCount are filled through
            // the ref arguments.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(
                    Oracle.Management.Omo.OracleDDEXObjectTypes.OraDDEX_TableTrigger,
                    rf_list,
                    string.Empty,
                    RefreshFromDB,
                    ref result,
                    ref rowCount);
            // Storing the result in the inherited QueryResult property is how this override hands
            // its rows back.
            this.QueryResult = result;
        }
    }
}
