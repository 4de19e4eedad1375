/*
 * Fetches sequences for a connection into ObjectDataTable. The restriction list comes from either
 * the connection's schema include and exclude lists or an exact name, optionally narrowed further
 * by the saved sequence category filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using OledbDesignExtensions;
using OracleInternal.ServiceObjects.AdministrationTools.Common;
using OracleInternal.ServiceObjects.AdministrationTools.MenuManager;
using OracleInternal.ServiceObjects.DefaultConfig;
using Oracle.Management.Omo;
using Oracle.Management.Util;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSequenceSelector : OracleProviderObjectSelector
    {
        public OracleProviderSequenceSelector() : base()
        {
        }
        public OracleProviderSequenceSelector(IVsDataConnection connection)
            : base(connection)
        {
        }
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            // Discards the cached sequence collection of the connection context for
            // restrictions[0] before querying, so the fetch does not rely on previously cached
            // sequence data.
            ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Sequence);
            System.Collections.Generic.List<OracleDDEXRestriction> lstRestricts = new System.Collections.Generic.List<OracleDDEXRestriction>();
            OracleConnectionPersistentData persData = ConnectionSupport.ConnectionPersistentData;
            // With no name in slot 0, the connection's delimited include and exclude schema lists
            // scope the query. Otherwise slot 0 is an exact include and slot 1, if present, an
            // exact exclusion.
            if (restrictions[0] == null)
            {
                lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeByListDelimited, ConnectionSupport.UILConnection.IncludeSchemaNames));
                lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeByListDelimited, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.IncludeByExactName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ExcludeByExactName, restrictions[1]));
                }
            }
            // Uses the dictionary indexer, so the Sequences category must already have an entry.
            // The filter string is added only when that entry exists, is enabled and is non-empty.
            OracleCategoryFilter seqFilter = persData.CategoryFiltersDictionary[OracleFilterCategoryType.Sequences];
            if (seqFilter != null && !seqFilter.Disabled)
            {
                string barfString = seqFilter.FilterString;
                if (barfString != null && barfString.Length > 0)
                {
                    lstRestricts.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.BarfByName, barfString));
                }
            }
            OracleDDEXRestriction[] arrRestricts = null;
            // The list always gains at least one entry from the branches above, so the array
            // passed to GetObjects is filled from it.
            if (lstRestricts.Count > 0)
            {
                arrRestricts = new OracleDDEXRestriction[lstRestricts.Count];
                lstRestricts.CopyTo(arrRestricts);
            }
            System.Data.DataTable dt = null;
            int pErrorNumber;
            // pErrorNumber is not checked. The resulting table, null included, replaces
            // ObjectDataTable.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Sequences, arrRestricts, "", RefreshFromDB, out dt, out pErrorNumber);
            ObjectDataTable = dt;
        }
    }
}
