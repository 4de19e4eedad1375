using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderAssemblySelector:OracleProviderObjectSelector
	{
		public OracleProviderAssemblySelector():base()
		{

		}

		public OracleProviderAssemblySelector(IVsDataConnection connection):base(connection)
		{

		}

		protected override void RetrieveObjects (string typeName, object[] restrictions, string[] properties, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);  // Set the tracing information if the flag is set or hooked up.

			// Cached assemblies for the owner are discarded first, so a refresh never shows stale
			// entries.
			ConnectionSupport.GetOracleUILConnectionCtx((restrictions[0] as string)).ThrowAwayCachedCollections(OracleUILConnCollectionType.CLRAssembly);

			List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();
			OracleConnectionPersistentData persistentConnectionData = this.ConnectionSupport.ConnectionPersistentData;
			// A null owner lists assemblies from all schemas allowed by the include and exclude
			// lists. A given owner narrows the query to that schema, and restrictions[1], when
			// present, narrows it further to one assembly name.
			if (restrictions[0] == null) // we are setting the restrictions
			{
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, this.ConnectionSupport.UILConnection.IncludeSchemaNames));
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, this.ConnectionSupport.UILConnection.ExcludeSchemaNames));
			}
			else // we are retrieving a single assembly
			{
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName,  restrictions[0]));
				if (restrictions[1] != null)
				{
					ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
				}
			}
			
			// Set the category filter
			OracleCategoryFilter categoryFilter = persistentConnectionData.CategoryFiltersDictionary[OracleFilterCategoryType.Assemblies];
			if ((categoryFilter != null) && (!categoryFilter.Disabled))
			{
				// If the category filter exists and is not disabled
				string sCategoryFilter = categoryFilter.FilterString;
				// The category filter is added last and only when it is enabled and non-empty. It
				// is passed as a free-form filter next to the standard restrictions.
				if ((sCategoryFilter != null) && (sCategoryFilter.Length > 0))
				{
					ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, sCategoryFilter));
				}
			}

			OracleDDEXRestriction []omoRestrictions = null;
			// With an empty list, null is passed rather than a zero-length array.
			if (ddexRestrictions.Count > 0)
			{
				omoRestrictions = new OracleDDEXRestriction[ddexRestrictions.Count];
				ddexRestrictions.CopyTo(omoRestrictions);
			}

			Int32 rowsaffected = 0;
			QueryResult retrievedQueryResult = null; // this is the query result that we will retrieve
			// Call the appropriate omo OmoConnection function to set up the result to what we will get
			this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Assembly, 
				omoRestrictions, "", RefreshFromDB, ref retrievedQueryResult, ref rowsaffected); // we are not sorting and we will not use the rownum for now
			// QueryResult holds whatever GetObjects returned, which may be null.
			this.QueryResult = retrievedQueryResult;			
		}		
	}
}
