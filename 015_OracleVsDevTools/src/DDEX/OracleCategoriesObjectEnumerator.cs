/*
 * Builds a one-row table that describes an object category node and returns it through a data
 * reader. Child categories under a parent object (indexes, constraints, triggers, queue
 * subscribers and queue propagations) get two extra parent columns and are never marked filtered.
 * Every other category type is mapped to a filter category and looked up in the connection's
 * persisted filter dictionary. It is marked filtered only when an enabled filter with a non-empty
 * filter string exists for it.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleCategoriesObjectEnumerator : OracleObjectEnumerator
	{
		public OracleCategoriesObjectEnumerator()
		{
		}

		/// <summary>
		/// Row values are placed by position. Name comes from parameters[0] and SchemaName from
		/// restrictions[1], so parameters needs at least one element. Restrictions needs at least
		/// two elements, or four for the parent-object categories.
		/// </summary>
		public override DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters)
		{
			// A non-category name fails here rather than reaching the filter lookup below.
			if (!OracleProviderTypeNames.IsCategoryType(typeName))
				throw new ArgumentException("Is not a category type name", "typeName");

			DataTable table = new DataTable();
			table.Locale = System.Globalization.CultureInfo.CurrentCulture;
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("SchemaName", typeof(string));
			table.Columns.Add("Filtered", typeof(bool));

			switch (typeName)
			{
				case "TableIndexes":
				case "TableConstraints":
				case "TableTriggers":
				case "ViewTriggers":
				case "QueueSubscribers":
				case "QueuePropagations":
					// Parent owner and parent name come from restrictions[2] and restrictions[3].
					// Filtered is fixed to false because these categories never reach the filter
					// lookup.
					table.Columns.Add("ParentObjectOwner", typeof(string));
					table.Columns.Add("ParentObjectName", typeof(string));
					table.Rows.Add(new object[] { parameters[0], restrictions[1], false, restrictions[2], restrictions[3] });
					return new AdoDotNetDataTableReader(table);
			}

			bool bFiltered = false;

			OracleFilterCategoryType oracleFilterCategoryType;
			OracleConnectionPersistentData ConnectionPersistentData = (Connection.ConnectionSupport as OracleConnectionSupport).ConnectionPersistentData;

			switch (OracleProviderTypeNames.GetProviderObjectType(typeName))
			{
				case OracleProviderTypes.AssembliesType:
					oracleFilterCategoryType = OracleFilterCategoryType.Assemblies;
					break;
				case OracleProviderTypes.FunctionsType:
					oracleFilterCategoryType = OracleFilterCategoryType.Functions;
					break;
				case OracleProviderTypes.Java_ClassesType:
					oracleFilterCategoryType = OracleFilterCategoryType.JavaClasses;
					break;
				case OracleProviderTypes.PackagesType:
					oracleFilterCategoryType = OracleFilterCategoryType.Packages;
					break;
				case OracleProviderTypes.ProceduresType:
					oracleFilterCategoryType = OracleFilterCategoryType.Procedures;
					break;
				case OracleProviderTypes.RolesType:
					oracleFilterCategoryType = OracleFilterCategoryType.Roles;
					break;
				case OracleProviderTypes.SequencesType:
					oracleFilterCategoryType = OracleFilterCategoryType.Sequences;
					break;
				case OracleProviderTypes.SynonymsType:
					oracleFilterCategoryType = OracleFilterCategoryType.Synonyms;
					break;
				case OracleProviderTypes.TablesType:
					oracleFilterCategoryType = OracleFilterCategoryType.Tables;
					break;
				case OracleProviderTypes.UserDataTypesType:
					oracleFilterCategoryType = OracleFilterCategoryType.UDTs;
					break;
				case OracleProviderTypes.ViewsType:
					oracleFilterCategoryType = OracleFilterCategoryType.Views;
					break;
				case OracleProviderTypes.XML_SchemasType:
					oracleFilterCategoryType = OracleFilterCategoryType.XMLSchemas;
					break;
				case OracleProviderTypes.QueueTablesType:
					oracleFilterCategoryType = OracleFilterCategoryType.QueueTables;
					break;
				case OracleProviderTypes.QueuesType:
					oracleFilterCategoryType = OracleFilterCategoryType.Queues;
					break;
				// Schemas and users share the Users filter category, so one filter marks both node
				// kinds as filtered.
				case OracleProviderTypes.SchemasType:
				case OracleProviderTypes.UsersType:
					oracleFilterCategoryType = OracleFilterCategoryType.Users;
					break;
				case OracleProviderTypes.ADDMTasksType:
					oracleFilterCategoryType = OracleFilterCategoryType.ADDMTasks;
					break;
				case OracleProviderTypes.AWRSnapshotsType:
					oracleFilterCategoryType = OracleFilterCategoryType.AWRSnapshots;
					break;
				// Unmapped types use Undefined, which yields Filtered false unless the dictionary
				// holds an entry for Undefined.
				default:
					oracleFilterCategoryType = OracleFilterCategoryType.Undefined;
					break;
			}

			OracleCategoryFilter cf = null;
			try
			{
				// The dictionary indexer throws on a missing key. The empty catch leaves cf null,
				// so the category shows as unfiltered instead of failing the enumeration.
				cf = ConnectionPersistentData.CategoryFiltersDictionary[oracleFilterCategoryType];
			}
			catch { }

			// Example: Tables with an enabled filter whose string is non-empty gives Filtered
			// true. A disabled filter, a null or empty string, or no entry all give false.
			if (cf != null)
			{
				if (!cf.Disabled)
				{
					string strFilter = cf.FilterString;
					if ((strFilter != null) && (strFilter.Length > 0))
					{
						bFiltered = true;
					}
				}
			}

			table.Rows.Add(new object[] { parameters[0], restrictions[1], bFiltered });
			return new AdoDotNetDataTableReader(table);
		}
	}
}
