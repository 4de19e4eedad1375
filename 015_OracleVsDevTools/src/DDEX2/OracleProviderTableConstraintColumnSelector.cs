/*
 * Fetches constraint columns through one object-model GetObjects call. RetrieveObjects turns the
 * positional restriction array into typed restrictions and passes them along with the base class's
 * RefreshFromDB flag. It hands the raw query result back through the inherited QueryResult
 * property rather than as a data table.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderTableConstraintColumnSelector : OracleProviderObjectSelector
    {
        public OracleProviderTableConstraintColumnSelector()
        {
        }

        public OracleProviderTableConstraintColumnSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Always false here, so this selector does not ask the base class to cap how many
        /// constraint columns are shown.
        /// </summary>
        protected override Boolean LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }

        protected override void RetrieveObjects(String typeName, Object[] restrictions, String[] properties, Object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> lstRestrictions = new List<OracleDDEXRestriction>(3);
            // Positions 0 and 1 are always added, even when null, while positions 2 and 3 are
            // added only when set. The array must hold at least four elements or reading position
            // 3 throws.
            lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));
            if (restrictions[2] != null)
            {
                lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));
            }
            if (restrictions[3] != null)
            {
                lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
            }

            OracleDDEXRestriction[] arrRestrictions = new OracleDDEXRestriction[lstRestrictions.Count];
            lstRestrictions.CopyTo(arrRestrictions);

            Oracle.Management.Omo.QueryResult queryResult = null;
            Int32 nCount = 0;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_ConstraintColumn, arrRestrictions, "", RefreshFromDB, ref queryResult, ref nCount);
            QueryResult = queryResult;
        }
    }
}
