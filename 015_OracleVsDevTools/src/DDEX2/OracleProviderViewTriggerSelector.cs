/*
 * Fetches objects of the view-trigger type through one object-model GetObjects call.
 * RetrieveObjects maps the owner and definer restrictions and adds the trigger name only when one
 * is given. It returns the raw result through the inherited QueryResult property.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderViewTriggerSelector : OracleProviderObjectSelector
    {
        public OracleProviderViewTriggerSelector()
        {
        }

        public OracleProviderViewTriggerSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Always false, so this selector requests no cap on the number of objects displayed.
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

            List<OracleDDEXRestriction> lstRestrictions = new List<OracleDDEXRestriction>();
            // Owner and definer name are always added, even when null, while position 2 is
            // optional. The restriction array must hold at least three elements or reading
            // position 2 throws.
            lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));
            if (restrictions[2] != null)
            {
                lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
            }

            OracleDDEXRestriction[] arrRestrictions = new OracleDDEXRestriction[lstRestrictions.Count];
            lstRestrictions.CopyTo(arrRestrictions);

            Oracle.Management.Omo.QueryResult queryResult = null;
            Int32 nCount = 0;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_ViewTrigger, arrRestrictions, "", RefreshFromDB, ref queryResult, ref nCount);
            QueryResult = queryResult;
        }
    }
}
