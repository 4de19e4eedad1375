/*
 * Fetches sequence objects for an object selector. First it throws away the cached sequence
 * collection of the connection context for the requested owner. It then builds
 * OracleDDEXRestriction entries from either the connection's include/exclude schema lists or a
 * specific owner and name, and adds the persisted Sequences category filter when it is active.
 * These entries go to OmoConn.GetObjects, and the result is stored in the inherited QueryResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderSequenceSelector : OracleProviderObjectSelector
    {
        public OracleProviderSequenceSelector()
            : base()
        {
        }

        public OracleProviderSequenceSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            // The context is looked up by the owner in restrictions[0]. Its cached Sequence
            // collection is discarded so that this query does not reuse a list loaded earlier.
            OracleUILConnCtx uilcc = ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as String);
            uilcc.ThrowAwayCachedCollections(OracleUILConnCollectionType.Sequence);

            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData persData = ConnectionSupport.ConnectionPersistentData;
            string filterString;
            // append the include/exclude schemas to the restriction list if the user did not opt
            // for a specific schema
            if (restrictions[0] == null)
            {
                // With no owner chosen, the include and exclude schema name lists from the
                // connection bound the search instead.
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                // With an owner chosen, the object name is added only when restrictions[1] is set.
                // For example, {"HR", null} lists every sequence owned by HR that passes any
                // filter.
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                    restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
            }
            // The Sequences filter is taken from the connection's persisted data and applied only
            // when it exists, is not disabled and has a non-empty string. A disabled filter or an
            // empty string adds no entry.
            OracleCategoryFilter catFilter = persData.CategoryFiltersDictionary[OracleFilterCategoryType.Sequences];
            if (null != catFilter && !catFilter.Disabled)
            {
                filterString = catFilter.FilterString;
                if (filterString != null && filterString.Length > 0)
                {
                    restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] restrictionsArr = null;
            if (restrictionList.Count > 0)
            {
                restrictionsArr = new OracleDDEXRestriction[restrictionList.Count];
                restrictionList.CopyTo(restrictionsArr);
            }
            QueryResult seqQueryResult = null;
            int maxNumOfObjectsReturned = 0;

            // RefreshFromDB decides whether OmoConn rereads from the database. The result comes
            // back through the ref argument and is then stored in the inherited QueryResult.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Sequence, restrictionsArr, "",
                RefreshFromDB, ref seqQueryResult, ref maxNumOfObjectsReturned);
            QueryResult = seqQueryResult;
        }
    }
}
