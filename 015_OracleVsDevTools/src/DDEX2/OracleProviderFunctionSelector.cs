using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderFunctionSelector:OracleProviderObjectSelector
	{
		public OracleProviderFunctionSelector():base()
		{

		}

		public OracleProviderFunctionSelector(IVsDataConnection connection):base(connection)
		{

		}

		protected override void RetrieveObjects (string typeName, object[] restrictions, string[] properties, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);  // Set the tracing information if the flag is set or hooked up.

			// Cached functions for this owner are dropped first so the next lookup rebuilds them.
			// restrictions[0] is read with "as string", so a non-string owner is passed on as
			// null.
			ConnectionSupport.GetOracleUILConnectionCtx((restrictions[0] as string)).ThrowAwayCachedCollections(OracleUILConnCollectionType.Function);

			List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();
			OracleConnectionPersistentData persistentConnectionData = this.ConnectionSupport.ConnectionPersistentData;
			// A null owner means the whole node is being listed: the connection's include and
			// exclude schema lists then limit the owners. Otherwise only that owner is queried.
			if (restrictions[0] == null) // we are setting the restrictions
			{
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, this.ConnectionSupport.UILConnection.IncludeSchemaNames));
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, this.ConnectionSupport.UILConnection.ExcludeSchemaNames));
			}
			else // we are retrieving a single function
			{
				ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName,  restrictions[0]));
				if (restrictions[1] != null)  // scalar function
				{
					OracleProviderPackageMethodMappedConverter packageMethodMappedConverter = new OracleProviderPackageMethodMappedConverter();
					// A scalar function that maps back to a real package name is a package method
					// and is not listed here. That case returns an empty table, and GetObjects is
					// never called.
					string packageName =  packageMethodMappedConverter.ConvertToUnderlyingRestriction("ScalarFunction",0, new object[]{restrictions[1]}) as string;
					if (packageName != null)
					{
						// Only the dummy package name, or no package at all, lets a standalone
						// function through to the ObjectName filter.
						if (!packageName.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
						{
							ObjectDataTable = new System.Data.DataTable();
							return;
						}
					}
					ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
				}
			}

			// Set the category filter
			OracleCategoryFilter categoryFilter = persistentConnectionData.CategoryFiltersDictionary[OracleFilterCategoryType.Functions];
			if ((categoryFilter != null) && (!categoryFilter.Disabled))
			{
				// If the category filter exists and is not disabled
				string sCategoryFilter = categoryFilter.FilterString;
				// An empty or null filter string adds no restriction, so a disabled or blank
				// category filter lists everything.
				if ((sCategoryFilter != null) && (sCategoryFilter.Length > 0))
				{
					ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, sCategoryFilter));
				}
			}

			OracleDDEXRestriction []omoRestrictions = null;
			// When no restriction was added, null is passed to GetObjects instead of an empty
			// array.
			if (ddexRestrictions.Count > 0)
			{
				omoRestrictions = new OracleDDEXRestriction[ddexRestrictions.Count];
				ddexRestrictions.CopyTo(omoRestrictions);

			}

			QueryResult retrievedQueryResult = null; // this is the query result that we will retrieve
			int rowsaffected = 0;
			// Call the appropriate omo OmoConnection function to set up the result to what we will get
			this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Function, 
				omoRestrictions, "", RefreshFromDB, ref retrievedQueryResult, ref rowsaffected); // we are not sorting and we will not use the rownum for now

			// The result is stored only after GetObjects fills it through the ref argument.
			// rowsaffected is not read afterwards.
			this.QueryResult = retrievedQueryResult;
		}	
	}
}
