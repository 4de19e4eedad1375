/*
 * Finds package bodies for one owner and name. RetrieveObjects turns the first two restrictions
 * into owner and object-name filters, queries through the connection's OmoConn and stores the
 * result in QueryResult.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderPackageBodySelector : OracleProviderObjectSelector
    {
        public OracleProviderPackageBodySelector() : base()
        {
        }

        public OracleProviderPackageBodySelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> restrictionsList = new List<OracleDDEXRestriction>(2);

            // restrictions must have at least two entries: [0] is the owner and [1] the object
            // name. Both are passed on even when null.
            restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

            restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));

            OracleDDEXRestriction[] oRestrictions = new OracleDDEXRestriction[restrictionsList.Count];

            restrictionsList.CopyTo(oRestrictions);

            QueryResult queryResult = null;

            int totalCount = 0;

            // The list of two restrictions is copied to an array, queried with RefreshFromDB and
            // an empty string argument, and the returned result is stored in QueryResult.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_PackageBody, oRestrictions, "", RefreshFromDB, ref queryResult, ref totalCount);

            QueryResult = queryResult;
        }
    }
}
