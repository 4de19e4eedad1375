using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Oracle select wizard's queue table selector: 
    /// This window select database queue tables whose names are specified by the
    /// Name and Schema restrictions.
    /// </summary>
    internal class OracleProviderQueueTableSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// The default constructor.  
        /// </summary>
        public OracleProviderQueueTableSelector()
        {
        }

        public OracleProviderQueueTableSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// RetrieveObjects gets a list of database queue tables specified by the Name and
        /// Schema restrictions.
        /// </summary>
        /// <param name="typeName">The type of database DDEX objects which will be obtained.</param>
        /// <param name="restrictions">The restrictions to retrieve specific type of objects.</param> 
        /// <param name="properties">Additional attribute of the object.</param>
        /// <param name="parameters">The tag of the drop down list.</param>
        protected override void RetrieveObjects(string typeName,
          object[] restrictions, string[] properties, object[] parameters)

        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> restrictionsList =
              new List<OracleDDEXRestriction>();

            OracleConnectionPersistentData cpd = ConnectionSupport.ConnectionPersistentData;

            // The cast throws InvalidCastException if entry 0 is not a string; a null passes
            // through.
            string queueTableName = (string)restrictions[0];

            // Without a queue table name, the connection's include and exclude schema lists bound
            // the search and restrictions[1] is never read. In that case a one-entry array is
            // enough.
            if (restrictions[0] == null)
            {
                restrictionsList.Add(new OracleDDEXRestriction(
                                       OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));

                restrictionsList.Add(new OracleDDEXRestriction(
                            OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                restrictionsList.Add(new OracleDDEXRestriction(
                      OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, queueTableName));
                // A schema name narrows the search only when a queue table name is given as well.
                if (restrictions[1] != null)
                {
                    restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[1]));
                }
            }

            // The saved queue-table filter adds its where clauses only when it is enabled and its
            // text is non-empty. A null or disabled filter leaves the query unfiltered.
            OracleCategoryFilter filter = cpd.CategoryFiltersDictionary[OracleFilterCategoryType.QueueTables];
            if (filter != null)
            {
                if (!filter.Disabled)
                {
                    string clauses = filter.FilterString;
                    if ((clauses != null) && (clauses.Length > 0))
                    {
                        restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, clauses));
                    }
                }
            }

            OracleDDEXRestriction[] restrictionsArray = null;
            if (restrictionsList.Count > 0)
            {
                restrictionsArray = new OracleDDEXRestriction[restrictionsList.Count];
                restrictionsList.CopyTo(restrictionsArray);
            }

            QueryResult QueryResult = null;
            int batchSize = -1;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_QueueTable,
                restrictionsArray, "", RefreshFromDB,
                      ref QueryResult, ref batchSize);
            // The local variable hides the QueryResult member, so this. stores the result on the
            // selector.
            this.QueryResult = QueryResult;
        }
    }
}
