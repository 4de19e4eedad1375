using System;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services;
using System.Text;
using System.Data;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Provider infrastructure support to retrieve a list of Schemas
    /// for the Connection Properties and Override Defaults user interface.
    /// </summary>
    class OracleProviderSchemaSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// Simple constructor.
        /// </summary>
        public OracleProviderSchemaSelector()
        { }

        /// <summary>
        /// Constructor for use with a Data Connection (not Autonomous).
        /// </summary>
        /// <param name="connection"></param>
        public OracleProviderSchemaSelector(IVsDataConnection connection)
            : base(connection)
        { }

        /// <summary>
        /// Retrieve schema objects.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="restrictions"></param>
        /// <param name="properties">array of properties to retrieve data for, I am lightly
        /// assuming the order as specified in objectProperties.xml is not significant</param>
        /// <param name="parameters"></param>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            // cleanup current cache.
            OracleUILConnection OUILConn = ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as String);
            // The cached schema collection is dropped first so the list is read again rather than
            // served from cache.
            OUILConn.ThrowAwayCachedCollections(OracleUILConnCollectionType.Schema);
            bool fGetAll;

            // Set the required restrictions.
            List<OracleDDEXRestriction> omoRestrictions = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData persistentData = ConnectionSupport.ConnectionPersistentData;
            // No schema restriction means all schemas, narrowed by the connection's include and
            // exclude lists. Otherwise only the named schema is requested and the lists are not
            // applied below. restrictions must have at least one element.
            if (restrictions[0] == null)
            {
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeSchema,
                    ConnectionSupport.UILConnection.IncludeSchemaNames));
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeSchema,
                    ConnectionSupport.UILConnection.ExcludeSchemaNames));
                fGetAll = true;
            }
            else
            {
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.SchemaName,
                    restrictions[0]));
                fGetAll = false;
            }

            // See if C_FILTER.USERNAME_FILTER needs to be set:
            OracleCategoryFilter cfNames = persistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Users];

            // The Users category filter adds a username restriction only when it is enabled and
            // its text is non-empty.
            if (cfNames != null)
            {
                if (!cfNames.Disabled == true)
                {
                    string filterStr = cfNames.FilterString;
                    if ((filterStr != null) && (filterStr.Length > 0))
                    {
                        omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.UsernameFilter, filterStr));
                    }
                }
            }

            OracleDDEXRestriction[] omoRestrictionsArray = null;
            if (omoRestrictions.Count > 0)
            {
                omoRestrictionsArray = new OracleDDEXRestriction[omoRestrictions.Count];
                omoRestrictions.CopyTo(omoRestrictionsArray);
            }
            DataTable objDataTable = null;
            int schemaCount = 0;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Schemas,
                omoRestrictionsArray, "", this.RefreshFromDB,
                ref objDataTable, ref schemaCount);

            // Switch on java-esque schema processing.
            if (fGetAll)
            {
                // The include and exclude lists are applied again here, on the returned rows.
                String[] excludeNames = ConnectionSupport.UILConnection.ExcludeSchemaNames;
                String[] includeNames = ConnectionSupport.UILConnection.IncludeSchemaNames;

                // Only if we need to.
                if (((excludeNames != null) && (excludeNames.Length != 0)) ||
                    ((includeNames != null) && (includeNames.Length != 0)))
                {

                    // BinarySearch needs sorted input. Sort and search both use the default string
                    // comparer, so they agree, and the sort happens in place on the arrays the
                    // connection returned.
                    if (excludeNames != null)
                        Array.Sort(excludeNames);
                    if (includeNames != null)
                        Array.Sort(includeNames);
                    string userName;
                    bool keep;

                    // trouble removing rows as you iterate over a collection of rows!!! Hence the 'delete' list!

                    List<DataRow> rowsToDelete = new List<DataRow>();

                    foreach (DataRow row in objDataTable.Rows)
                    {
                        userName = row["USER_NAME"] as String;
                        keep = false;
                        // Exclusion wins: a name in both lists is dropped. A null list places no
                        // restriction from its side.
                        if ((excludeNames == null) || Array.BinarySearch(excludeNames, userName) < 0)
                        {
                            if ((includeNames == null) || Array.BinarySearch(includeNames, userName) >= 0)
                            {
                                keep = true;
                            }
                        }

                        if (!keep)
                        {
                            rowsToDelete.Add(row);
                        }
                    }

                    foreach (DataRow row in rowsToDelete)
                    {
                        objDataTable.Rows.Remove(row);
                    }

                }
            }
            ObjectDataTable = objDataTable;
        }
    } // End of Class

    /// <summary>
    /// OracleProviderDBLinkSelector class
    /// </summary>
    class OracleProviderDBLinkSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// Simple constructor.
        /// </summary>
        public OracleProviderDBLinkSelector()
        { }

        /// <summary>
        /// Constructor for use with a Data Connection (not Autonomous).
        /// </summary>
        /// <param name="connection"></param>
        public OracleProviderDBLinkSelector(IVsDataConnection connection)
            : base(connection)
        { }

        /// <summary>
        /// Retrieve dblink objects.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="restrictions"></param>
        /// <param name="properties"></param>
        /// <param name="parameters"></param>
        protected override void RetrieveObjects(string typeName, object[] restrictions,
                                                string[] properties, object[] parameters)
        {
            // restrictions must hold schema, link and instance at indexes 0 to 2. The display name
            // is schema.link@instance, with the default schema used when schema is null or empty:
            // null, "L1", "DB" with default "S" gives "S.L1@DB". The schema column keeps the value
            // as given.
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            string schemaName = restrictions[0] as String;
            string dbLinkName = restrictions[1] as String;
            string instanceName = restrictions[2] as String;
            StringBuilder displayName = new StringBuilder(128);
            if (schemaName == null || schemaName.Length == 0)
                displayName.Append(ConnectionSupport.UILConnection.DefaultSchemaName);
            else
                displayName.Append(schemaName);

            displayName.Append('.');
            displayName.Append(dbLinkName);
            displayName.Append('@');
            displayName.Append(instanceName);

            // The shared table is cleared, so after this call it holds only this one row.
            DataTable objDataTable = ConnectionSupport.DBLinkDataTable;
            objDataTable.Clear();
            objDataTable.Rows.Add(new object[] { displayName.ToString(),
                                                     schemaName,
                                                     dbLinkName,
                                                     instanceName });

            ObjectDataTable = objDataTable;

        }
    } // End of Class

}
