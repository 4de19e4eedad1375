using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework.Package;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Selector class which provides retrieval for pluggable databases.
    /// </summary>
    class OracleProviderPluggableDBSelector : OracleProviderObjectSelector
    {
         /// <summary>
         /// Constructor, passes thru to the base class
         /// </summary>
         public OracleProviderPluggableDBSelector() : base()
         {
         }

         /// <summary>
         /// Constructor for use when called with an existing connection.
         /// </summary>
         /// <param name="connection">Existing connection based on url/connection that is being used.</param>
         public OracleProviderPluggableDBSelector(IVsDataConnection connection) : base(connection)
         {
         }

        /// <summary>
        /// Over-ride of the RetrieveObjects method to perform the desired behavior of object selector.
        /// </summary>
        /// <param name="typeName">Name of the type of object, this should be Pluggable Databases for the method to be called.</param>
        /// <param name="restrictions">Data Explorer node restrictions for current object.</param>
        /// <param name="properties">Additional properties used by retrieve objects.</param>
        /// <param name="parameters">Additional parameters used to filter data.</param>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            // restrictions[0] is read as the connection name before the null check below, so it is
            // expected to be present for this call.
            OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);

            // clear cached collections used for AWRSnapshot objects before doing refresh
            this.ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.AWRSnapshot);

            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();

            // Set up the restriction data member that is used in the management layer when getting database data from oracle
            OracleConnectionPersistentData connPersistentData = this.ConnectionSupport.ConnectionPersistentData;

            // Without the connection name restriction the management layer gets no connection to
            // scope the pluggable databases to.
            if (restrictions[0] != null)
            {
                // we need this to identify for which connection we want to get pluggable databases for
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            }

            // Process pluggable database filter
            OracleCategoryFilter pDBFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.PluggableDBs];
            // The name filter is applied only when it exists, is enabled and has a non-empty
            // string; otherwise every pluggable database is returned.
            if (pDBFilter != null)
            {
                if (!pDBFilter.Disabled)
                {
                    string pDBFilterString = pDBFilter.FilterString;
                    if (pDBFilterString != null && pDBFilterString.Length > 0)
                    {
                        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, pDBFilterString));
                    }
                }
            }

            // When no restriction was gathered, null is passed rather than an empty array.
            OracleDDEXRestriction[] restrictionArr = null;
            if (restrictionList.Count > 0)
            {
                restrictionArr = new OracleDDEXRestriction[restrictionList.Count];
                restrictionList.CopyTo(restrictionArr);
            }

            // Get the objects from the Oracle managed connection and return the result for this call.
            QueryResult dddbQueryRes = null; int res = 0;
            try
            {
                // QueryResult is set only if GetObjects returns; an aborted thread leaves the
                // previous result in place and the abort still rethrows at the end of the catch.
                this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_PluggableDB, restrictionArr, "", RefreshFromDB, ref dddbQueryRes, ref res);
                this.QueryResult = dddbQueryRes;
            }
            catch (ThreadAbortException)
            {
                // Do nothing
            }
        }
    }
}
