/*
 * Translates between provider type names and OracleProviderTypes values, and tells category names
 * apart from all other names. The static constructor runs once, before the first static method
 * call, and fills two lookups from the constants below. The first is a sorted list of the category
 * names, which IsCategoryType searches. The second is a name-to-type dictionary, which
 * GetProviderObjectType reads directly and GetProviderObjectTypeName scans in reverse. Both
 * lookups are filled only in that constructor and only read afterwards. A new name therefore has
 * to be declared as a constant and also added to the right lookup there, or it stays unknown.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// This class represents the list of all OracleProviderTypes and 
	/// provides necessary methods and properties to obtain and work with OracleProviderType[s].
	/// Internal static methods are provided to get a name for an OracleProviderType.
	/// </summary>
	internal static class OracleProviderTypeNames
	{
		// Constant definition block.
		public const string RootTypeName = "";

		// Database Explorer Connection and Database objects
		public const string ConnectionTypeName = "Connection";

		// Category types.
		public const string TablesTypeName = "Tables";
		public const string ViewsTypeName = "Views";
		public const string ProceduresTypeName = "Procedures";
		public const string FunctionsTypeName = "Functions";
		public const string PackagesTypeName = "Packages";
		public const string SynonymsTypeName = "Synonyms";
		public const string SequencesTypeName = "Sequences";
		/// <summary>
		/// XML_DatabaseTypeName and AQTypeName are category names with no singular object-type name
		/// in this class, yet both are still added to the category list and to the type dictionary.
		/// </summary>
		public const string XML_DatabaseTypeName = "XML_Database";
		public const string XML_SchemasTypeName = "XML_Schemas";
		public const string AQTypeName = "AQ";
		public const string QueuesTypeName = "Queues";
		public const string QueueTablesTypeName = "QueueTables";
		public const string QueueSubscribersTypeName = "QueueSubscribers";
		public const string QueuePropagationsTypeName = "QueuePropagations";
		/// <summary>
		/// Java_ClassesTypeName is the category and JavaClassTypeName further down is the object
		/// type; the spellings differ, so they are separate keys in every lookup.
		/// </summary>
		public const string Java_ClassesTypeName = "Java_Classes";
		public const string AssembliesTypeName = "Assemblies";
		public const string SchemasTypeName = "Schemas";
		public const string UsersTypeName = "Users";
		public const string RolesTypeName = "Roles";
		public const string UserDataTypesTypeName = "UserDataTypes";
		public const string TableConstraintsTypeName = "TableConstraints";
		public const string TableIndexesTypeName = "TableIndexes";
		public const string TableTriggersTypeName = "TableTriggers";
		public const string ViewTriggersTypeName = "ViewTriggers";

		// Diagnostic category types.
		public const string ADDMTasksTypeName = "ADDMTasks";
		/// <summary>
		/// Both diagnostic category names are added to the category list and to the dictionary, so
		/// IsCategoryType accepts them like any other category.
		/// </summary>
		public const string AWRSnapshotsTypeName = "AWRSnapshots";

		// Object types.
		public const string TableTypeName = "Table";
		/// <summary>
		/// Object names are singular and category names plural, and only the plural ones are in the
		/// category list: IsCategoryType(TableTypeName) is false while
		/// IsCategoryType(TablesTypeName) is true.
		/// </summary>
		public const string TableColumnTypeName = "TableColumn";
		public const string ViewTypeName = "View";
		public const string ViewColumnTypeName = "ViewColumn";
		public const string TableIndexTypeName = "TableIndex";
		public const string TableConstraintTypeName = "TableConstraint";
		public const string TableTriggerTypeName = "TableTrigger";
		public const string TableIndexColumnTypeName = "TableIndexColumn";
		public const string TableConstraintColumnTypeName = "TableConstraintColumn";
		public const string ViewTriggerTypeName = "ViewTrigger";
		public const string ProcedureTypeName = "Procedure";
		public const string FunctionTypeName = "Function";
		public const string ProgramParameterTypeName = "ProgramParameter";
		public const string ProgramColumnTypeName = "ProgramColumn";
		public const string PackageTypeName = "Package";
		public const string PackageBodyTypeName = "PackageBody";
		public const string PackageMethodTypeName = "PackageMethod";
		public const string PackageProgramParameterTypeName = "PackageProgramParameter";
		public const string PackageProgramColumnTypeName = "PackageProgramColumn";
		public const string SynonymTypeName = "Synonym";
		public const string SequenceTypeName = "Sequence";
		public const string QueueTypeName = "Queue";
		public const string QueueTableTypeName = "QueueTable";
		public const string QueueSubscriberTypeName = "QueueSubscriber";
		public const string QueuePropagationTypeName = "QueuePropagation";
		public const string XMLSchemaTypeName = "XMLSchema";
		public const string JavaClassTypeName = "JavaClass";
		public const string AssemblyTypeName = "Assembly";
		public const string SchemaTypeName = "Schema";
		public const string UserTypeName = "User";
		public const string RoleTypeName = "Role";
		public const string UserDataTypeTypeName = "UserDataType";
		public const string UDTTypeBodyTypeName = "UDTTypeBody";
		public const string UDTAttributeTypeName = "UDTAttribute";
		public const string UDTMethodTypeName = "UDTMethod";
		public const string UDTMethodParameterTypeName = "UDTMethodParameter";
		public const string UDTMethodResultTypeName = "UDTMethodResult";
		public const string DBLinkObjectTypeName = "DBLinkObject";

		/// <summary>
		/// These navigation names are declared but not added to the dictionary or the category
		/// list, so GetProviderObjectType(NavigationTypeName) returns UnknownType and
		/// IsCategoryType returns false for them.
		/// </summary>
		public const string NavigationTypeName = "Navigation";
		public const string NavigationNextTypeName = "NavigationNext";
		public const string NavigationPreviousTypeName = "NavigationPrevious";

		// Diagnostic object types.
		public const string ADDMTaskTypeName = "ADDMTask";
		public const string AWRSnapshotTypeName = "AWRSnapshot";

		// Named data object types.
		public const string TableViewDataWindowTypeName = "DataWindow";


		// Static fields.
		static List<string> s_vCategoryTypeNames;
		/// <summary>
		/// Keys use the default string equality, which is ordinal and case-sensitive, so "tables"
		/// does not find the entry registered for TablesTypeName.
		/// </summary>
		static Dictionary<string, OracleProviderTypes> s_vTypeNameDictionary;

		/// <summary>
		/// The static initializer for this class.
		/// </summary>
		static OracleProviderTypeNames()
		{
			// A list of category type names.
			s_vCategoryTypeNames = new List<string>();
			// Both collections are created before anything is added to them. Because the static
			// constructor runs before the first static method call, IsCategoryType and the two
			// lookup methods always see them filled.
			s_vTypeNameDictionary = new Dictionary<string, OracleProviderTypes>();
			// The order of these Add calls does not matter because Sort follows them. The search
			// in IsCategoryType depends on the list being sorted by the same default string
			// comparer that List.BinarySearch uses.
			s_vCategoryTypeNames.Add(TablesTypeName);
			s_vCategoryTypeNames.Add(ViewsTypeName);
			s_vCategoryTypeNames.Add(ProceduresTypeName);
			s_vCategoryTypeNames.Add(FunctionsTypeName);
			s_vCategoryTypeNames.Add(PackagesTypeName);
			s_vCategoryTypeNames.Add(SynonymsTypeName);
			s_vCategoryTypeNames.Add(SequencesTypeName);
			s_vCategoryTypeNames.Add(XML_DatabaseTypeName);
			s_vCategoryTypeNames.Add(XML_SchemasTypeName);
			s_vCategoryTypeNames.Add(AQTypeName);
			s_vCategoryTypeNames.Add(QueuesTypeName);
			s_vCategoryTypeNames.Add(QueueTablesTypeName);
			s_vCategoryTypeNames.Add(QueueSubscribersTypeName);
			s_vCategoryTypeNames.Add(QueuePropagationsTypeName);
			s_vCategoryTypeNames.Add(Java_ClassesTypeName);
			s_vCategoryTypeNames.Add(AssembliesTypeName);
			s_vCategoryTypeNames.Add(SchemasTypeName);
			s_vCategoryTypeNames.Add(UsersTypeName);
			s_vCategoryTypeNames.Add(RolesTypeName);
			s_vCategoryTypeNames.Add(UserDataTypesTypeName);
			s_vCategoryTypeNames.Add(TableConstraintsTypeName);
			s_vCategoryTypeNames.Add(TableIndexesTypeName);
			s_vCategoryTypeNames.Add(TableTriggersTypeName);
			s_vCategoryTypeNames.Add(ViewTriggersTypeName);
			s_vCategoryTypeNames.Add(ADDMTasksTypeName);
			s_vCategoryTypeNames.Add(AWRSnapshotsTypeName);
			// Sort to provide an anonymous binary search [Array.BinarySearch() is static].
			s_vCategoryTypeNames.Sort();

			// A dictionary of type names and their provider type ids.
			s_vTypeNameDictionary.Add(RootTypeName, OracleProviderTypes.RootType);
			// Dictionary.Add throws ArgumentException on a repeated name. Thrown inside the static
			// constructor, it would surface as a TypeInitializationException on every later use of
			// this class, so each name may be added only once.
			s_vTypeNameDictionary.Add(ConnectionTypeName, OracleProviderTypes.ConnectionType);
			s_vTypeNameDictionary.Add(TablesTypeName, OracleProviderTypes.TablesType);
			s_vTypeNameDictionary.Add(ViewsTypeName, OracleProviderTypes.ViewsType);
			s_vTypeNameDictionary.Add(ProceduresTypeName, OracleProviderTypes.ProceduresType);
			s_vTypeNameDictionary.Add(FunctionsTypeName, OracleProviderTypes.FunctionsType);
			s_vTypeNameDictionary.Add(PackagesTypeName, OracleProviderTypes.PackagesType);
			s_vTypeNameDictionary.Add(SynonymsTypeName, OracleProviderTypes.SynonymsType);
			s_vTypeNameDictionary.Add(SequencesTypeName, OracleProviderTypes.SequencesType);
			s_vTypeNameDictionary.Add(XML_DatabaseTypeName, OracleProviderTypes.XML_DatabaseType);
			s_vTypeNameDictionary.Add(XML_SchemasTypeName, OracleProviderTypes.XML_SchemasType);
			s_vTypeNameDictionary.Add(Java_ClassesTypeName, OracleProviderTypes.Java_ClassesType);
			s_vTypeNameDictionary.Add(AssembliesTypeName, OracleProviderTypes.AssembliesType);
			s_vTypeNameDictionary.Add(SchemasTypeName, OracleProviderTypes.SchemasType);
			s_vTypeNameDictionary.Add(RolesTypeName, OracleProviderTypes.RolesType);
			s_vTypeNameDictionary.Add(UsersTypeName, OracleProviderTypes.UsersType);
			s_vTypeNameDictionary.Add(UserDataTypesTypeName, OracleProviderTypes.UserDataTypesType);
			s_vTypeNameDictionary.Add(TableConstraintsTypeName, OracleProviderTypes.TableConstraintsType);
			s_vTypeNameDictionary.Add(TableIndexesTypeName, OracleProviderTypes.TableIndexesType);
			s_vTypeNameDictionary.Add(TableTriggersTypeName, OracleProviderTypes.TableTriggersType);
			s_vTypeNameDictionary.Add(ViewTriggersTypeName, OracleProviderTypes.ViewTriggersType);
			s_vTypeNameDictionary.Add(AQTypeName, OracleProviderTypes.AQType);
			s_vTypeNameDictionary.Add(QueuesTypeName, OracleProviderTypes.QueuesType);
			s_vTypeNameDictionary.Add(QueueTablesTypeName, OracleProviderTypes.QueueTablesType);
			s_vTypeNameDictionary.Add(QueueSubscribersTypeName, OracleProviderTypes.QueueSubscribersType);
			s_vTypeNameDictionary.Add(QueuePropagationsTypeName, OracleProviderTypes.QueuePropagationsType);
			s_vTypeNameDictionary.Add(ADDMTasksTypeName, OracleProviderTypes.ADDMTasksType);
			s_vTypeNameDictionary.Add(AWRSnapshotsTypeName, OracleProviderTypes.AWRSnapshotsType);
			s_vTypeNameDictionary.Add(TableTypeName, OracleProviderTypes.TableType);
			s_vTypeNameDictionary.Add(TableColumnTypeName, OracleProviderTypes.TableColumnType);
			s_vTypeNameDictionary.Add(ViewTypeName, OracleProviderTypes.ViewType);
			s_vTypeNameDictionary.Add(ViewColumnTypeName, OracleProviderTypes.ViewColumnType);
			s_vTypeNameDictionary.Add(TableIndexTypeName, OracleProviderTypes.TableIndexType);
			s_vTypeNameDictionary.Add(TableConstraintTypeName, OracleProviderTypes.TableConstraintType);
			s_vTypeNameDictionary.Add(TableTriggerTypeName, OracleProviderTypes.TableTriggerType);
			s_vTypeNameDictionary.Add(TableIndexColumnTypeName, OracleProviderTypes.TableIndexColumnType);
			s_vTypeNameDictionary.Add(TableConstraintColumnTypeName, OracleProviderTypes.TableConstraintColumnType);
			s_vTypeNameDictionary.Add(ViewTriggerTypeName, OracleProviderTypes.ViewTriggerType);
			s_vTypeNameDictionary.Add(ProcedureTypeName, OracleProviderTypes.ProcedureType);
			s_vTypeNameDictionary.Add(FunctionTypeName, OracleProviderTypes.FunctionType);
			s_vTypeNameDictionary.Add(ProgramParameterTypeName, OracleProviderTypes.ProgramParameterType);
			s_vTypeNameDictionary.Add(ProgramColumnTypeName, OracleProviderTypes.ProgramColumnType);
			s_vTypeNameDictionary.Add(PackageTypeName, OracleProviderTypes.PackageType);
			s_vTypeNameDictionary.Add(PackageBodyTypeName, OracleProviderTypes.PackageBodyType);
			s_vTypeNameDictionary.Add(PackageMethodTypeName, OracleProviderTypes.PackageMethodType);
			s_vTypeNameDictionary.Add(PackageProgramParameterTypeName, OracleProviderTypes.PackageProgramParameterType);
			s_vTypeNameDictionary.Add(PackageProgramColumnTypeName, OracleProviderTypes.PackageProgramColumnType);
			s_vTypeNameDictionary.Add(SynonymTypeName, OracleProviderTypes.SynonymType);
			s_vTypeNameDictionary.Add(SequenceTypeName, OracleProviderTypes.SequenceType);
			s_vTypeNameDictionary.Add(XMLSchemaTypeName, OracleProviderTypes.XMLSchemaType);
			s_vTypeNameDictionary.Add(JavaClassTypeName, OracleProviderTypes.JavaClassType);
			s_vTypeNameDictionary.Add(AssemblyTypeName, OracleProviderTypes.AssemblyType);
			s_vTypeNameDictionary.Add(SchemaTypeName, OracleProviderTypes.SchemaType);
			s_vTypeNameDictionary.Add(UserTypeName, OracleProviderTypes.UserType);
			s_vTypeNameDictionary.Add(RoleTypeName, OracleProviderTypes.RoleType);
			s_vTypeNameDictionary.Add(UserDataTypeTypeName, OracleProviderTypes.UserDataTypeType);
			s_vTypeNameDictionary.Add(UDTTypeBodyTypeName, OracleProviderTypes.UDTTypeBodyType);
			s_vTypeNameDictionary.Add(UDTAttributeTypeName, OracleProviderTypes.UDTAttributeType);
			s_vTypeNameDictionary.Add(UDTMethodTypeName, OracleProviderTypes.UDTMethodType);
			s_vTypeNameDictionary.Add(UDTMethodParameterTypeName, OracleProviderTypes.UDTMethodParameterType);
			s_vTypeNameDictionary.Add(UDTMethodResultTypeName, OracleProviderTypes.UDTMethodResultType);
			s_vTypeNameDictionary.Add(DBLinkObjectTypeName, OracleProviderTypes.DBLinkObjectType);
			s_vTypeNameDictionary.Add(QueueTypeName, OracleProviderTypes.QueueType);
			s_vTypeNameDictionary.Add(QueueTableTypeName, OracleProviderTypes.QueueTableType);
			s_vTypeNameDictionary.Add(QueueSubscriberTypeName, OracleProviderTypes.QueueSubscriberType);
			s_vTypeNameDictionary.Add(QueuePropagationTypeName, OracleProviderTypes.QueuePropagationType);
			s_vTypeNameDictionary.Add(ADDMTaskTypeName, OracleProviderTypes.ADDMTaskType);
			s_vTypeNameDictionary.Add(AWRSnapshotTypeName, OracleProviderTypes.AWRSnapshotType);
			// UnknownType is not added anywhere in this dictionary, which is why the reverse
			// lookup returns null for it.
			s_vTypeNameDictionary.Add(TableViewDataWindowTypeName, OracleProviderTypes.TableViewDataWindowType);
		}

		/// <summary>
		/// Tests a string to see if it is in the list of category names.
		/// A string is either a type name or not a legal type name.
		/// </summary>
		/// <param name="typeName">Type name to test.</param>
		/// <returns>True if the string is a category name.</returns>
		public static bool IsCategoryType(string typeName)
		{
			// List.BinarySearch returns the index of a match, or a negative number (the bitwise
			// complement of the insertion point) when there is none, so any negative result means
			// "not a category". A null name sorts below every string and also yields a negative
			// result, giving false.
			if (s_vCategoryTypeNames.BinarySearch(typeName) < 0)
			{
				// Not a category.
				return false;
			}

			// Category.
			return true;
		}

		/// <summary>
		/// Converts the specified type name to the corresponding object type.
		/// </summary>
		/// <param name="typeName">A type name.</param>
		/// <returns>The corrresponding object type if typeName is legal, 
		/// otherwise OracleProviderTypes.UnknownType/</returns>
		public static OracleProviderTypes GetProviderObjectType(string typeName)
		{
			// The indexer throws KeyNotFoundException for a name that was never added, and the
			// catch turns that into UnknownType; for example, NavigationTypeName yields
			// UnknownType. A null name throws ArgumentNullException instead, and this catch does
			// not handle it.
			try
			{
				return s_vTypeNameDictionary[typeName];
			}
			catch (KeyNotFoundException)
			{
				// Bad type name passed from caller.  To be helpful, return Unknown type.
				return OracleProviderTypes.UnknownType;
			}
		}

		/// <summary>
		/// Returns the type name corresponding to the provider type.
		/// </summary>
		/// <param name="objectType">The provider type.</param>
		/// <returns>A type name, or null if the type is not in the dictionary.</returns>
		public static string GetProviderObjectTypeName(OracleProviderTypes objectType)
		{
			// The reverse lookup is a linear scan over every entry, so its cost grows with the
			// number of registered names. It returns the key of the first entry whose value
			// matches.
			foreach (KeyValuePair<string, OracleProviderTypes> entry in s_vTypeNameDictionary)
			{
				if (entry.Value == objectType)
				{
					return entry.Key;
				}
			}
			// Reached for any value that was never added, such as OracleProviderTypes.UnknownType.
			// So for any unregistered name x, GetProviderObjectTypeName(GetProviderObjectType(x))
			// is null rather than x.
			return null;
		}

	}


}
