using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderAWRSnapshotSelector:OracleProviderObjectSelector
	{
		public OracleProviderAWRSnapshotSelector():base()
		{

		}

		public OracleProviderAWRSnapshotSelector(IVsDataConnection connection):base(connection)
		{

		}

		protected override void RetrieveObjects (string typeName, object[] restrictions, string[] properties, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);  // Set the tracing information if the flag is set or hooked up.

			// Cached snapshots are dropped before the query so that RefreshFromDB results replace
			// them.
			ConnectionSupport.GetOracleUILConnectionCtx((restrictions[0] as string)).ThrowAwayCachedCollections(OracleUILConnCollectionType.AWRSnapshot);

			List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData persistentConnectionData = this.ConnectionSupport.ConnectionPersistentData;
			// restrictions[0] is used here as the snapshot id, not as an owner. No schema include
			// or exclude filter applies to snapshots, so a null id lists every snapshot that the
			// category filter allows.
			if (restrictions[0] != null)  // using restrictions[0] (the beginning snapshot id) is enough to determine what we are going to retrieve
			{
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));
			}

			// Set the category filter
			OracleCategoryFilter categoryFilter = persistentConnectionData.CategoryFiltersDictionary[OracleFilterCategoryType.AWRSnapshots];
			if ((categoryFilter != null) && (!categoryFilter.Disabled))
			{
				// If the category filter exists and is not disabled
				string sCategoryFilter = categoryFilter.FilterString;
				if ((sCategoryFilter != null) && (sCategoryFilter.Length > 0))
				{
					ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, sCategoryFilter));
				}
			}

			OracleDDEXRestriction []omoRestrictions = null;
			// A null array tells GetObjects there are no restrictions at all.
			if (ddexRestrictions.Count > 0)
			{
				omoRestrictions = new OracleDDEXRestriction[ddexRestrictions.Count];
				ddexRestrictions.CopyTo(omoRestrictions);
			}

			QueryResult retrievedQueryResult = null; // this is the query result that we will retrieve
			int rowsaffected = 0;
			// Call the appropriate omo OmoConnection function to set up the result to what we will get
			this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_AWRSnapshot, 
				omoRestrictions, "", RefreshFromDB, ref retrievedQueryResult, ref rowsaffected); // we are not sorting and we will not use the rownum for now

			// The query result is handed back unchanged. rowsaffected is ignored.
			this.QueryResult = retrievedQueryResult;
		}	
	}
}
