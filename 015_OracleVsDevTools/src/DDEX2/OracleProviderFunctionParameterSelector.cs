/*
 * Supplies the parameter list of a stored procedure or function for a cascading drop-down, through
 * the connection's Omo layer. RetrieveObjects first asks the package-method converter whether the
 * object name maps to a real package. If it does, the result is an empty DataTable; otherwise
 * parameters are queried by owner and object name and stored in QueryResult.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.Management.Omo;
using System.Data;
using Microsoft.VisualStudio.Data.Core.Native;
using System.Windows;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This selector supports the cascading drop-down for parameter names.
    /// </summary>
    internal class OracleProviderFunctionParameterSelector : OracleProviderObjectSelector
    {
        public OracleProviderFunctionParameterSelector()
            : base()
        {
        }

        public OracleProviderFunctionParameterSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Restrictions must hold at least two entries, because indexes 0 and 1 are read without a
        /// length check; index 2 is optional.
        /// </summary>
        protected override void RetrieveObjects(string typeName
          , object[] restrictions
          , string[] properties
          , object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);

            if (restrictions[1] != null)    //object name
            {
                OracleProviderPackageMethodMappedConverter converter = new OracleProviderPackageMethodMappedConverter();
                object[] inArgs = { restrictions[1] };
                // A non-null result other than the dummy marker means the method belongs to a real
                // package.
                string strPackageName = converter.ConvertToUnderlyingRestriction("StoredProcedure", 0, inArgs) as String;   //trying to figure the package link, so let's ask for the package
                if (strPackageName != null && !"_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(strPackageName)) {
                    // Packaged methods yield an empty table, so the drop-down lists no parameters
                    // for them.
                    ObjectDataTable = new DataTable();
                    return;
                }
            }

            List<OracleDDEXRestriction> restrictionsAsStr = new List<OracleDDEXRestriction>(2);
            restrictionsAsStr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            restrictionsAsStr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));
            if (restrictions.Length > 2 && restrictions[2] != null) {
                // Added only when a non-null third value is supplied; it uses the OwnerName type,
                // like the first restriction.
                restrictionsAsStr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[2]));
            }

            OracleDDEXRestriction[] restrictionsArray = new OracleDDEXRestriction[restrictionsAsStr.Count];
            restrictionsAsStr.CopyTo(restrictionsArray);

            QueryResult qr = null;

            int totalRowsCnt = 0;
            // The query result is filled through qr and then published as QueryResult.
            this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_StoredProcedureParameter, restrictionsArray, "", RefreshFromDB, ref qr, ref totalRowsCnt);
            this.QueryResult = qr;
        }



        /// <summary>
        /// Returns false on every call, overriding the base selector for this drop-down.
        /// </summary>
        protected override Boolean LimitMaxNumOfObjectsDisplayed
        {
            get { return (false); }
        }
    }
}
