/*
 * Fetches stored procedure parameter rows through the Omo connection, filtered by owner, package
 * and, optionally, parameter name. The result is stored in QueryResult for the base selector to
 * use. Before querying, the package restriction is run through the package-method mapped
 * converter. If that gives any non-null name other than the dummy package, ObjectDataTable is set
 * to an empty table and nothing is sent to the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderProcedureParameterSelector : OracleProviderObjectSelector
    {
        #region Properties
        /// <summary>
        /// Returning false means the base selector's cap on the number of displayed objects does
        /// not apply to parameter lists.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Constructors
        public OracleProviderProcedureParameterSelector()
        {
        }

        public OracleProviderProcedureParameterSelector(IVsDataConnection connection)
            : base(connection)
        {
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// restrictions must hold at least two entries, owner then package, because both are read
        /// without a length check. A third non-null entry narrows the result to one parameter name.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, 
                                             string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            // Check if the package name (restrictions[1]) is mapped to artificial names.
            // If so, we don't need to retrieve any result from the database because no parameter can be under
            // the mapped artificial packages.
            if (restrictions[1] != null)
            {
                // The package name is offered as restriction 0 of a StoredProcedure. For example,
                // a result equal to the dummy marker falls through to the real query, while any
                // other non-null string ends the method with no rows.
                OracleProviderPackageMethodMappedConverter mappedConv = new OracleProviderPackageMethodMappedConverter();
                object[] mappedRestrictions = new object[] { restrictions[1] };
                string mappedStrRestriction = mappedConv.ConvertToUnderlyingRestriction("StoredProcedure", 0, mappedRestrictions) as string;
                
                if (mappedStrRestriction != null 
                    && !"_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(mappedStrRestriction))
                {
                    ObjectDataTable = new DataTable();
                    return; // Return empty data table
                }
            }

            // The order is owner and then package. A null package is still added and is passed on
            // unchanged as a restriction value.
            List<OracleDDEXRestriction> restrictionCollection = new List<OracleDDEXRestriction>(2);
            restrictionCollection.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            restrictionCollection.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

            // restrictions[2] is used to restrict to only a specific parameter name.
            if (restrictions.Length > 2 && restrictions[2] != null)
            {
                restrictionCollection.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
            }

            OracleDDEXRestriction[] ddexRestrictions = new OracleDDEXRestriction[restrictionCollection.Count];
            restrictionCollection.CopyTo(ddexRestrictions);

            QueryResult result = null;
            int numTotalRows = 0;

            // The base's RefreshFromDB flag is forwarded with the request. The returned result
            // goes to QueryResult, unlike the early exit, which fills ObjectDataTable.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_StoredProcedureParameter, ddexRestrictions, "", RefreshFromDB, ref result, ref numTotalRows);
            QueryResult = result;
        }
        #endregion
    }
}
