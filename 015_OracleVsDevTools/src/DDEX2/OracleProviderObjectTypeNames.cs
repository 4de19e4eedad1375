/*
 * Maps the string type names used by the provider's object support to OracleProviderObjectTypes
 * values and tells which names are categories. The static constructor fills two shared static
 * collections once: a sorted list of category names and a dictionary from every listed name to its
 * enum value. IsCategoryType binary-searches the list, GetProviderObjectType looks a name up in
 * the dictionary and falls back to UnknownType, and GetProviderObjectTypeName scans the dictionary
 * the other way, from value to name. After the constructor finishes, both collections are only
 * read. Adding a type therefore means adding a constant and a dictionary entry, and also a list
 * entry if the type is a category.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Class containing the type names of the various provider objects.
    /// </summary>
    internal static class OracleProviderObjectTypeNames
    {
        /// <summary>
        /// The root and connection names are dictionary keys but are not in the category list, so
        /// IsCategoryType returns false for both.
        /// </summary>
        public const string RootTypeName = "";
        public const string ConnectionTypeName = "OracleConnection";

        /// <summary>
        /// Every name from here through PluggableDBsTypeName, 27 in all including AQ and
        /// XMLDatabase, is added to the category list and is also a dictionary key, so these are
        /// the only names for which IsCategoryType returns true.
        /// </summary>
        public const string TablesTypeName = "Tables";
        public const string ViewsTypeName = "Views";
        public const string ProceduresTypeName = "Procedures";
        public const string FunctionsTypeName = "Functions";
        public const string PackagesTypeName = "Packages";
        public const string SynonymsTypeName = "Synonyms";
        public const string SequencesTypeName = "Sequences";
        public const string XMLDatabaseTypeName = "XMLDatabase";
        public const string XMLSchemasTypeName = "XMLSchemas";

        public const string AQTypeName = "AQ";
        public const string QueuesTypeName = "Queues";
        public const string QueueTablesTypeName = "QueueTables";
        public const string QueueSubscribersTypeName = "QueueSubscribers";
        public const string QueuePropagationsTypeName = "QueuePropagations";

        public const string JavaClassesTypeName = "JavaClasses";
        public const string AssembliesTypeName = "Assemblies";
        public const string SchemasTypeName = "Schemas";
        public const string UsersTypeName = "Users";
        public const string RolesTypeName = "Roles";
        public const string UserDefinedTypesTypeName = "UserDefinedTypes";

        public const string TableConstraintsTypeName = "TableConstraints";
        public const string TableIndexesTypeName = "TableIndexes";
        public const string TableTriggersTypeName = "TableTriggers";
        public const string ViewTriggersTypeName = "ViewTriggers";
        public const string ADDMTasksTypeName = "ADDMTasks";
        public const string AWRSnapshotsTypeName = "AWRSnapshots";
        public const string PluggableDBsTypeName = "PluggableDBs";

        /// <summary>
        /// Names from here down are dictionary keys only, never categories. Several differ from a
        /// category name only by a trailing "s": IsCategoryType("Table") is false while
        /// IsCategoryType("Tables") is true.
        /// </summary>
        public const string TableTypeName = "Table";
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
        public const string ProcedureParameterTypeName = "ProcedureParameter";
        public const string FunctionParameterTypeName = "FunctionParameter";
        public const string PackageTypeName = "Package";
        public const string PackageBodyTypeName = "PackageBody";
        public const string PackageMethodTypeName = "PackageMethod";
        public const string PackageProgramParameterTypeName = "PackageProgramParameter";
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
        public const string UserDefinedTypeTypeName = "UserDefinedType";
        public const string UserDefinedTypeBodyTypeName = "UserDefinedTypeBody";
        public const string UserDefinedTypeAttributeTypeName = "UserDefinedTypeAttribute";
        public const string UserDefinedTypeMethodTypeName = "UserDefinedTypeMethod";
        public const string UserDefinedTypeMethodParameterTypeName = "UserDefinedTypeMethodParameter";
        public const string UserDefinedTypeMethodResultTypeName = "UserDefinedTypeMethodResult";
        public const string DBLinkTypeName = "DBLink";
        /// <summary>
        /// The three navigation names are not added to the dictionary, so GetProviderObjectType
        /// returns UnknownType for them.
        /// </summary>
        public const string NavigationTypeName = "Navigation";
        public const string NavigationNextTypeName = "NavigationNext";
        public const string NavigationPreviousTypeName = "NavigationPrevious";
        public const string ADDMTaskTypeName = "ADDMTask";
        public const string AWRSnapshotTypeName = "AWRSnapshot";
        public const string PluggableDBTypeName = "PluggableDB";

        /// <summary>
        /// Mapped to TableViewDataWindowType in the dictionary and not placed in the category list.
        /// </summary>
        public const string TableViewDataWindowTypeName = "DataWindow";

        /// <summary>
        /// Sorted once in the static constructor so that IsCategoryType can binary-search it
        /// instead of comparing against each of the 27 entries.
        /// </summary>
        private static List<string> s_vCategoryTypeNames = new List<string>();
        /// <summary>
        /// Keyed by type name with the dictionary's default comparer, which is ordinal and
        /// case-sensitive, so a lookup must match the constant's casing exactly.
        /// </summary>
        private static Dictionary<string, OracleProviderObjectTypes> s_vTypeNameDictionary = new Dictionary<string, OracleProviderObjectTypes>();

        /// <summary>
        /// Runs once, before the first use of a static method or field of this class. If any Add
        /// here throws, for example on a duplicate dictionary key, the type initializer fails, and
        /// every later call into the class throws TypeInitializationException.
        /// </summary>
        static OracleProviderObjectTypeNames()
        {
            // NOTE: keep sorted (for binary search).
            s_vCategoryTypeNames.Add(TablesTypeName);
            s_vCategoryTypeNames.Add(ViewsTypeName);
            s_vCategoryTypeNames.Add(ProceduresTypeName);
            s_vCategoryTypeNames.Add(FunctionsTypeName);
            s_vCategoryTypeNames.Add(PackagesTypeName);
            s_vCategoryTypeNames.Add(SynonymsTypeName);
            s_vCategoryTypeNames.Add(SequencesTypeName);
            s_vCategoryTypeNames.Add(XMLDatabaseTypeName);
            s_vCategoryTypeNames.Add(XMLSchemasTypeName);
            s_vCategoryTypeNames.Add(AQTypeName);
            s_vCategoryTypeNames.Add(QueuesTypeName);
            s_vCategoryTypeNames.Add(QueueTablesTypeName);
            s_vCategoryTypeNames.Add(QueueSubscribersTypeName);
            s_vCategoryTypeNames.Add(QueuePropagationsTypeName);
            s_vCategoryTypeNames.Add(JavaClassesTypeName);
            s_vCategoryTypeNames.Add(AssembliesTypeName);
            s_vCategoryTypeNames.Add(SchemasTypeName);
            s_vCategoryTypeNames.Add(UsersTypeName);
            s_vCategoryTypeNames.Add(RolesTypeName);
            s_vCategoryTypeNames.Add(UserDefinedTypesTypeName);
            s_vCategoryTypeNames.Add(TableConstraintsTypeName);
            s_vCategoryTypeNames.Add(TableIndexesTypeName);
            s_vCategoryTypeNames.Add(TableTriggersTypeName);
            s_vCategoryTypeNames.Add(ViewTriggersTypeName);
            s_vCategoryTypeNames.Add(ADDMTasksTypeName);
            s_vCategoryTypeNames.Add(AWRSnapshotsTypeName);
            // New category names must be added above the Sort call, which makes the order of these
            // Add calls irrelevant. Sort and BinarySearch both use the default string comparer, so
            // the order Sort produces is the order BinarySearch expects.
            s_vCategoryTypeNames.Add(PluggableDBsTypeName);

            // NOTE: remember to keep sorted (for binary search).
            s_vCategoryTypeNames.Sort();

            // Dictionary.Add throws on a key that is already present, so every name constant added
            // here must be distinct from every other one.
            s_vTypeNameDictionary.Add(RootTypeName, OracleProviderObjectTypes.RootType);
            s_vTypeNameDictionary.Add(ConnectionTypeName, OracleProviderObjectTypes.ConnectionType);
            s_vTypeNameDictionary.Add(TablesTypeName, OracleProviderObjectTypes.TablesType);
            s_vTypeNameDictionary.Add(ViewsTypeName, OracleProviderObjectTypes.ViewsType);
            s_vTypeNameDictionary.Add(ProceduresTypeName, OracleProviderObjectTypes.ProceduresType);
            s_vTypeNameDictionary.Add(FunctionsTypeName, OracleProviderObjectTypes.FunctionsType);
            s_vTypeNameDictionary.Add(PackagesTypeName, OracleProviderObjectTypes.PackagesType);
            s_vTypeNameDictionary.Add(SynonymsTypeName, OracleProviderObjectTypes.SynonymsType);
            s_vTypeNameDictionary.Add(SequencesTypeName, OracleProviderObjectTypes.SequencesType);
            s_vTypeNameDictionary.Add(XMLDatabaseTypeName, OracleProviderObjectTypes.XMLDatabaseType);
            s_vTypeNameDictionary.Add(XMLSchemasTypeName, OracleProviderObjectTypes.XMLSchemasType);
            // The enum member for this category is Java_ClassesType, with an underscore, while the
            // singular entry below uses JavaClassType; use both as they stand.
            s_vTypeNameDictionary.Add(JavaClassesTypeName, OracleProviderObjectTypes.Java_ClassesType);
            s_vTypeNameDictionary.Add(AssembliesTypeName, OracleProviderObjectTypes.AssembliesType);
            s_vTypeNameDictionary.Add(SchemasTypeName, OracleProviderObjectTypes.SchemasType);
            s_vTypeNameDictionary.Add(RolesTypeName, OracleProviderObjectTypes.RolesType);
            s_vTypeNameDictionary.Add(UsersTypeName, OracleProviderObjectTypes.UsersType);
            s_vTypeNameDictionary.Add(UserDefinedTypesTypeName, OracleProviderObjectTypes.UserDefinedTypesType);
            s_vTypeNameDictionary.Add(TableConstraintsTypeName, OracleProviderObjectTypes.TableConstraintsType);
            s_vTypeNameDictionary.Add(TableIndexesTypeName, OracleProviderObjectTypes.TableIndexesType);
            s_vTypeNameDictionary.Add(TableTriggersTypeName, OracleProviderObjectTypes.TableTriggersType);
            s_vTypeNameDictionary.Add(ViewTriggersTypeName, OracleProviderObjectTypes.ViewTriggersType);
            s_vTypeNameDictionary.Add(AQTypeName, OracleProviderObjectTypes.AQType);
            s_vTypeNameDictionary.Add(QueuesTypeName, OracleProviderObjectTypes.QueuesType);
            s_vTypeNameDictionary.Add(QueueTablesTypeName, OracleProviderObjectTypes.QueueTablesType);
            s_vTypeNameDictionary.Add(QueueSubscribersTypeName, OracleProviderObjectTypes.QueueSubscribersType);
            s_vTypeNameDictionary.Add(QueuePropagationsTypeName, OracleProviderObjectTypes.QueuePropagationsType);
            s_vTypeNameDictionary.Add(ADDMTasksTypeName, OracleProviderObjectTypes.ADDMTasksType);
            s_vTypeNameDictionary.Add(AWRSnapshotsTypeName, OracleProviderObjectTypes.AWRSnapshotsType);
            s_vTypeNameDictionary.Add(PluggableDBsTypeName, OracleProviderObjectTypes.PluggableDBsType);

            // Element types follow the categories. Each is looked up by its singular name, and its
            // enum value is distinct in name from its category's value (TableType versus
            // TablesType).
            s_vTypeNameDictionary.Add(TableTypeName, OracleProviderObjectTypes.TableType);
            s_vTypeNameDictionary.Add(TableColumnTypeName, OracleProviderObjectTypes.TableColumnType);
            s_vTypeNameDictionary.Add(ViewTypeName, OracleProviderObjectTypes.ViewType);
            s_vTypeNameDictionary.Add(ViewColumnTypeName, OracleProviderObjectTypes.ViewColumnType);
            s_vTypeNameDictionary.Add(TableIndexTypeName, OracleProviderObjectTypes.TableIndexType);
            s_vTypeNameDictionary.Add(TableConstraintTypeName, OracleProviderObjectTypes.TableConstraintType);
            s_vTypeNameDictionary.Add(TableTriggerTypeName, OracleProviderObjectTypes.TableTriggerType);
            s_vTypeNameDictionary.Add(TableIndexColumnTypeName, OracleProviderObjectTypes.TableIndexColumnType);
            s_vTypeNameDictionary.Add(TableConstraintColumnTypeName, OracleProviderObjectTypes.TableConstraintColumnType);
            s_vTypeNameDictionary.Add(ViewTriggerTypeName, OracleProviderObjectTypes.ViewTriggerType);

            s_vTypeNameDictionary.Add(ProcedureTypeName, OracleProviderObjectTypes.ProcedureType);
            s_vTypeNameDictionary.Add(FunctionTypeName, OracleProviderObjectTypes.FunctionType);
            s_vTypeNameDictionary.Add(ProgramParameterTypeName, OracleProviderObjectTypes.ProgramParameterType);
            s_vTypeNameDictionary.Add(ProcedureParameterTypeName, OracleProviderObjectTypes.ProcedureParameterType);
            s_vTypeNameDictionary.Add(FunctionParameterTypeName, OracleProviderObjectTypes.FunctionParameterType);
            s_vTypeNameDictionary.Add(PackageTypeName, OracleProviderObjectTypes.PackageType);
            s_vTypeNameDictionary.Add(PackageBodyTypeName, OracleProviderObjectTypes.PackageBodyType);
            s_vTypeNameDictionary.Add(PackageMethodTypeName, OracleProviderObjectTypes.PackageMethodType);
            s_vTypeNameDictionary.Add(PackageProgramParameterTypeName, OracleProviderObjectTypes.PackageProgramParameterType);
            s_vTypeNameDictionary.Add(SynonymTypeName, OracleProviderObjectTypes.SynonymType);
            s_vTypeNameDictionary.Add(SequenceTypeName, OracleProviderObjectTypes.SequenceType);
            s_vTypeNameDictionary.Add(XMLSchemaTypeName, OracleProviderObjectTypes.XMLSchemaType);
            s_vTypeNameDictionary.Add(JavaClassTypeName, OracleProviderObjectTypes.JavaClassType);
            s_vTypeNameDictionary.Add(AssemblyTypeName, OracleProviderObjectTypes.AssemblyType);
            s_vTypeNameDictionary.Add(SchemaTypeName, OracleProviderObjectTypes.SchemaType);
            s_vTypeNameDictionary.Add(UserTypeName, OracleProviderObjectTypes.UserType);
            s_vTypeNameDictionary.Add(RoleTypeName, OracleProviderObjectTypes.RoleType);
            s_vTypeNameDictionary.Add(UserDefinedTypeTypeName, OracleProviderObjectTypes.UserDefinedTypeType);
            s_vTypeNameDictionary.Add(UserDefinedTypeBodyTypeName, OracleProviderObjectTypes.UserDefinedTypeBodyType);
            s_vTypeNameDictionary.Add(UserDefinedTypeAttributeTypeName, OracleProviderObjectTypes.UserDefinedTypeAttributeType);
            s_vTypeNameDictionary.Add(UserDefinedTypeMethodTypeName, OracleProviderObjectTypes.UserDefinedTypeMethodType);
            s_vTypeNameDictionary.Add(UserDefinedTypeMethodParameterTypeName, OracleProviderObjectTypes.UserDefinedTypeMethodParameterType);
            s_vTypeNameDictionary.Add(UserDefinedTypeMethodResultTypeName, OracleProviderObjectTypes.UserDefinedTypeMethodResultType);
            s_vTypeNameDictionary.Add(DBLinkTypeName, OracleProviderObjectTypes.DBLinkType);
            s_vTypeNameDictionary.Add(QueueTypeName, OracleProviderObjectTypes.QueueType);
            s_vTypeNameDictionary.Add(QueueTableTypeName, OracleProviderObjectTypes.QueueTableType);
            s_vTypeNameDictionary.Add(QueueSubscriberTypeName, OracleProviderObjectTypes.QueueSubscriberType);
            s_vTypeNameDictionary.Add(QueuePropagationTypeName, OracleProviderObjectTypes.QueuePropagationType);
            s_vTypeNameDictionary.Add(ADDMTaskTypeName, OracleProviderObjectTypes.ADDMTaskType);
            s_vTypeNameDictionary.Add(AWRSnapshotTypeName, OracleProviderObjectTypes.AWRSnapshotType);
            s_vTypeNameDictionary.Add(PluggableDBTypeName, OracleProviderObjectTypes.PluggableDBType);

            // The last entry brings the dictionary to 71 names. GetProviderObjectTypeName scans
            // all of them on a miss.
            s_vTypeNameDictionary.Add(TableViewDataWindowTypeName, OracleProviderObjectTypes.TableViewDataWindowType);
        }

        /// <summary>
        /// Whether the given type name represents a category object type.
        /// </summary>
        /// <param name="typeName">The name of the type to check.</param>
        /// <returns>Whether the given name refers to a category type or not.</returns>
        public static bool IsCategoryType(string typeName)
        {
            // BinarySearch returns the index of a match, or a negative number when the name is
            // absent. A null name compares lower than any string, so it yields a negative result
            // and false. The comparison is case-sensitive, so "tables" is not found even though
            // "Tables" is.
            int typeNameIndex = s_vCategoryTypeNames.BinarySearch(typeName); // NOTE: must keep s_vCategoryTypeNames sorted for this to work.
            if (typeNameIndex < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the object type corresponding with the given type name.
        /// </summary>
        /// <param name="typeName">The name of the type to retrieve.</param>
        /// <returns>An <see cref="OracleProviderObjectTypes"/> value corresponding with the given type name.</returns>
        public static OracleProviderObjectTypes GetProviderObjectType(string typeName)
        {
            // A name missing from the dictionary makes the indexer throw KeyNotFoundException,
            // which is turned into UnknownType. A null name makes the indexer throw
            // ArgumentNullException instead, which is not caught and reaches the caller.
            try
            {
                // For example, "Tables" returns TablesType and "Table" returns TableType, while
                // "TABLE" falls through to UnknownType because the keys are case-sensitive.
                return s_vTypeNameDictionary[typeName];
            }
            catch (KeyNotFoundException)
            {
                // UnknownType is the value callers receive for any name not added in the static
                // constructor, including the navigation names above.
                return OracleProviderObjectTypes.UnknownType;
            }
        }

        /// <summary>
        /// Gets the object type name corresponding with the given object type.
        /// </summary>
        /// <param name="objectType">The object type value to lookup in the object type name directory.</param>
        /// <returns>
        /// A string containing the object type name corresponding to the given object type,
        /// or null if no object type name in the object type name directory corresponds to the provided object type value.
        /// </returns>
        public static string GetProviderObjectTypeName(OracleProviderObjectTypes objectType)
        {
            // The reverse lookup is a linear scan over every entry, because the dictionary is
            // keyed only by name.
            foreach (KeyValuePair<string, OracleProviderObjectTypes> nameTypePair in s_vTypeNameDictionary)
            {
                // The first entry whose value matches wins. If several names share one enum value,
                // which name comes back depends on the dictionary's enumeration order, which
                // Dictionary does not guarantee.
                if (nameTypePair.Value == objectType)
                {
                    return nameTypePair.Key;
                }
            }
            // Reached for any enum value that no Add call in the static constructor used, so
            // callers must be ready for a null name.
            return null;
        }
    }
}
