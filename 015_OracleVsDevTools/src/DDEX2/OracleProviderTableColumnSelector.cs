/*
 * Retrieves table column objects for the data explorer through the UIL connection's GetObjects
 * call. Restriction slots 0 and 1 always become owner and definer-object restrictions, and slot 2
 * adds an object-name restriction only when it is not null. The rows come back through ref
 * parameters and are stored in QueryResult.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderTableColumnSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// Returning false tells the base selector not to cap how many columns are shown.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get { return false; }
        }

        public OracleProviderTableColumnSelector()
            : base()
        { }

        public OracleProviderTableColumnSelector(IVsDataConnection connection)
            : base(connection)
        { }

        protected override void RetrieveObjects(
            string typeName,
            object[] restrictions,
            string[] properties,
            object[] parameters
        )
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> vectRestrictions = new List<OracleDDEXRestriction>();

            OracleConnectionPersistentData persistentData = this.ConnectionSupport.ConnectionPersistentData;

            // The restrictions array must have at least three elements, since slots 0 to 2 are
            // read directly.
            vectRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            vectRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

            if (restrictions[2] != null)
            {
                vectRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
            }

            OracleDDEXRestriction[] ddexRestrictions = new OracleDDEXRestriction[vectRestrictions.Count];

            vectRestrictions.CopyTo(ddexRestrictions);

            QueryResult db = null;
            int NumRows = 0;

            // RefreshFromDB is passed through to GetObjects, and the result set and row count
            // arrive through the ref arguments.
            this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_TableColumn, ddexRestrictions, "", this.RefreshFromDB, ref db, ref NumRows);

            this.QueryResult = db;
        }
    }
}
