/*
 * Finds tables through the connection's OmoConn using a list of restrictions built from the
 * request. With no owner, it sends the connection's include and exclude schema lists. With an
 * owner, it sends owner and, if given, object-name filters. The enabled table category filter of
 * the connection is added when its filter string is non-empty, and the result is stored in
 * QueryResult.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderTableSelector : OracleProviderObjectSelector
    {
        public OracleProviderTableSelector() : base()
        {
        }

        public OracleProviderTableSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// restrictions must have at least two entries; [0] is the owner and [1] the object name.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> restrictionsList = new List<OracleDDEXRestriction>();

            OracleConnectionPersistentData connPersistentData = ConnectionSupport.ConnectionPersistentData;

            // With no owner, both branches add the same two schema-list restrictions, so a name in
            // restrictions[1] is not used.
            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    restrictionsList.Add(new OracleDDEXRestriction(
                        OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));

                    restrictionsList.Add(new OracleDDEXRestriction(
                        OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));

                }
                else
                {
                    restrictionsList.Add(new OracleDDEXRestriction(
                        OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));

                    restrictionsList.Add(new OracleDDEXRestriction(
                        OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                // With an owner, the name filter is added only when present, so owner "A" alone
                // lists all of A's tables.
                restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

                if (restrictions[1] != null)
                {
                    restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            // The saved Tables filter narrows results only when it exists, is not disabled and has
            // a non-empty string.
            OracleCategoryFilter oTableFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Tables];

            if (oTableFilter != null && !oTableFilter.Disabled)
            {
                string sFilterString = oTableFilter.FilterString;

                if (sFilterString != null && sFilterString.Length > 0)
                {
                    restrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, sFilterString));
                }
            }

            OracleDDEXRestriction[] oRestrictions = null;

            // The array stays null when no restriction was collected and is otherwise a copy of
            // the list.
            if (restrictionsList.Count > 0)
            {
                oRestrictions = new OracleDDEXRestriction[restrictionsList.Count];

                restrictionsList.CopyTo(oRestrictions);
            }

            QueryResult queryResult = null;

            int totalCount = 0;

            // The query uses RefreshFromDB and an empty string argument, and its result is stored
            // in QueryResult.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Table,
                oRestrictions, "", RefreshFromDB, ref queryResult, ref totalCount);

            QueryResult = queryResult;
        }

    }
}
