/*
 * Lists database users, narrowed either to one named user or to the connection's schema include
 * and exclude lists, plus any enabled Users category filter. RetrieveObjects first drops the
 * connection's cached schema collections and then queries the object model. In the unnamed case it
 * filters the returned table again on the client. The result is published through ObjectDataTable
 * rather than QueryResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderUserSelector : OracleProviderObjectSelector
    {
        public OracleProviderUserSelector()
        {
        }

        public OracleProviderUserSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        protected override void RetrieveObjects(String typeName, Object[] restrictions, String[] properties, Object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            // Cached schema collections are discarded before every query so the listing comes from
            // the database rather than an earlier snapshot. A restriction that is not a string
            // reaches this call as null through the as cast.
            ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as String).ThrowAwayCachedCollections(OracleUILConnCollectionType.Schema);

            List<OracleDDEXRestriction> lstRestrictions = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData persistentData = ConnectionSupport.ConnectionPersistentData;

            // With no user name, the include and exclude lists go to the server as restrictions.
            // With a name, only that one user is requested and the lists are not sent.
            if (restrictions[0] == null)
            {
                lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
                lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));
            }

            // A filter is added only when it exists, is enabled and has a non-empty string, so an
            // empty or disabled filter never narrows the result.
            OracleCategoryFilter categoryFilter = persistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Users];
            if (categoryFilter != null && !categoryFilter.Disabled)
            {
                String strFilter = categoryFilter.FilterString;
                if (strFilter != null && strFilter.Length > 0)
                {
                    lstRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, strFilter));
                }
            }

            OracleDDEXRestriction[] arrRestrictions = null;
            // Null is passed only when the list is empty, and both branches above always add at
            // least one entry.
            if (lstRestrictions.Count > 0)
            {
                arrRestrictions = new OracleDDEXRestriction[lstRestrictions.Count];
                lstRestrictions.CopyTo(arrRestrictions);
            }

            Oracle.Management.Omo.QueryResult queryResult = null;
            Int32 nCount = 0;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_User, arrRestrictions, "", RefreshFromDB, ref queryResult, ref nCount);
            DataTable dataTable = queryResult.GetDataTable();

            // The same include and exclude lists are applied again to the returned rows. Example:
            // with excluded {SYS} and an empty included list, SCOTT is kept and SYS is dropped;
            // with included {HR}, every user but HR is dropped.
            if (restrictions[0] == null)
            {
                String[] excludedSchemas = ConnectionSupport.UILConnection.ExcludeSchemaNames;
                String[] includedSchemas = ConnectionSupport.UILConnection.IncludeSchemaNames;
                if ((excludedSchemas != null && excludedSchemas.Length != 0) || (includedSchemas != null && includedSchemas.Length != 0))
                {
                    // Array.BinarySearch needs sorted input, so both arrays are sorted in place
                    // first, which reorders the array instances these properties returned.
                    if (excludedSchemas != null)
                    {
                        Array.Sort(excludedSchemas);
                    }
                    if (includedSchemas != null)
                    {
                        Array.Sort(includedSchemas);
                    }

                    // Rows are collected first and removed after the loop, because removing from
                    // dataTable.Rows while enumerating it makes the enumerator throw
                    // InvalidOperationException.
                    List<DataRow> lstRowsToRemove = new List<DataRow>();
                    foreach (DataRow row in dataTable.Rows)
                    {
                        String strUserName = row[Oracle.Management.Omo.DataColumnMapping.USERNAME] as String;
                        Boolean bKeep = false;
                        if (excludedSchemas == null || Array.BinarySearch(excludedSchemas, strUserName) < 0)
                        {
                            if (includedSchemas == null || includedSchemas.Length == 0 || Array.BinarySearch(includedSchemas, strUserName) >= 0)
                            {
                                bKeep = true;
                            }
                        }
                        if (!bKeep)
                        {
                            lstRowsToRemove.Add(row);
                        }
                    }

                    foreach (DataRow row in lstRowsToRemove)
                    {
                        dataTable.Rows.Remove(row);
                    }
                }
            }

            ObjectDataTable = dataTable;
        }
    }
}
