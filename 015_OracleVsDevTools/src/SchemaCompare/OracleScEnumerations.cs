/*
 * Defines the aggregate container kinds used by schema comparison, each with an explicit number
 * and a display name. It also defines three classes of string constants naming aggregate
 * containers, object collections and object fields. The first six aggregate container strings
 * equal the display names of aggregate members 0 to 5, so the two agree only while they are edited
 * together.
 */
using System.ComponentModel;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
    // a specialized container type designated to work with
    // Oracle schema compare's synthesized comparition algorithms
    // a.k.a. IOracleScBaseComparerAlgorithm ones
    [TypeConverterAttribute( typeof( OracleEnumTypeConverter ) )]
    public enum OracleScAggregateType
    {
        /// <summary>
        /// None is 0, so it is the value of an unset field of this type.
        /// </summary>
        [OracleDisplayName( "None" )]
        None = 0,
        /// <summary>
        /// Tables, Views, Triggers, Indexes and Table Constraints, values 1 to 5, match the
        /// aggregate container string constants by text.
        /// </summary>
        [OracleDisplayName( "Tables" )]
        Tables = 1,
        [OracleDisplayName( "Views" )]
        Views = 2,
        [OracleDisplayName( "Triggers" )]
        Triggers = 3,
        [OracleDisplayName( "Indexes" )]
        Indexes = 4,
        [OracleDisplayName( "Table Constraints" )]
        TableConstraints = 5,
        /// <summary>
        /// AllAggregateContainers is 6, yet the members after it take 7 to 18, so it is not the
        /// highest value.
        /// </summary>
        [OracleDisplayName( "All Aggregate Containers" )]
        AllAggregateContainers = 6,
        /// <summary>
        /// View Constraints and the members after it have no counterpart in the aggregate container
        /// strings class.
        /// </summary>
        [OracleDisplayName( "View Constraints" )]
        ViewConstraints = 7,
        [OracleDisplayName( "Log Groups" )]
        LogGroups = 8,
        [OracleDisplayName( "Type Attributes" )]
        TypeAttributes = 9,
        [OracleDisplayName( "Referred Type Attributes" )]
        ReferredTypeAttributes = 10,
        [OracleDisplayName( "Dependencies" )]
        Dependencies = 11,
        [OracleDisplayName( "Core Grants" )]
        CoreGrants = 12,
        [OracleDisplayName( "Extension Grants" )]
        ExtensionGrants = 13,
        [OracleDisplayName( "Dependent Grants" )]
        DependentGrants = 14,
        [OracleDisplayName( "View Read" )]
        ViewRead = 15,
        [OracleDisplayName( "Table Comments" )]
        TableComments = 16,
        [OracleDisplayName( "Column Comments" )]
        ColumnComments = 17,
        [OracleDisplayName( "View Comments" )]
        ViewComments = 18
    }

    /// <summary>
    /// Its six constants repeat the display names of aggregate members None through Table
    /// Constraints; All Aggregate Containers and later members have no constant here.
    /// </summary>
    public static class OracleScAggregateContainerStrings
    {
        public const string c_sNone = "None"; // default, never used
        public const string c_sTables = "Tables";
        public const string c_sViews = "Views";
        public const string c_sTriggers = "Triggers";
        public const string c_sIndexes = "Indexes";
        public const string c_sTableConstraints = "Table Constraints";
    }

    /// <summary>
    /// Each constant is readable text with spaces, suited both to display and to exact string
    /// matching; tables, views and columns have separate relational, XML and object variants.
    /// </summary>
    public static class OracleScObjectCollectionStrings
    {
        public const string c_sNone = "None";  // default, never used

        public const string c_sSchemas = "Schemas";
        public const string c_sRelationalTables = "Relational Tables";
        public const string c_sXMLTables = "XML Tables";
        public const string c_sRelationalViews = "Relational Views";
        public const string c_sXMLViews = "XML Views";
        public const string c_sObjectViews = "Object Views";
        public const string c_sProcedures = "Procedures";
        public const string c_sFunctions = "Functions";
        public const string c_sPackages = "Packages";
        public const string c_sSynonyms = "Synonyms";
        public const string c_sSequences = "Sequences";
        public const string c_sJavaClasses = "Java Classes";
        public const string c_sXMLSchemas = "XML Schemas";
        public const string c_sQueues = "Queues";
        public const string c_sDirectories = "Directories";
        public const string c_sLibraries = "Libraries";
        public const string c_sUDTObjectTypes = "User Defined Object Types";
        public const string c_sVarrays = "Varrays";
        public const string c_sNestedTables = "Nested Tables";
        public const string c_sUsers = "Users";
        public const string c_sRoles = "Roles";
        public const string c_sTableColumns = "Table Columns";
        public const string c_sXMLTableColumns = "XML Table Columns";
        public const string c_sViewColumns = "View Columns";
        public const string c_sXMLViewColumns = "XML View Columns";
        public const string c_sProcedureArguments = "Procedure Arguments";
        public const string c_sFunctionArguments = "Function Arguments";
        public const string c_sPackageMethodArguments = "Package Method Arguments";
        public const string c_sObjectMethodArguments = "Object Method Arguments";
        public const string c_sPackageMethods = "Package Methods";
        public const string c_sUDTObjectTypeMethods = "User Defined Object Type Methods";
        public const string c_sDbLinks = "DbLinks";
        /// <summary>
        /// General groupings such as Triggers, Indexes and Constraints sit beside their narrower
        /// table, view, schema, database and cluster variants.
        /// </summary>
        public const string c_sTriggers = "Triggers";
        public const string c_sTableTriggers = "Table Triggers";
        public const string c_sViewTriggers = "View Triggers";
        public const string c_sSchemaTriggers = "Schema Triggers";
        public const string c_sDatabaseTriggers = "Database Triggers";
        public const string c_sIndexes = "Indexes";
        public const string c_sTableIndexes = "Table Indexes";
        public const string c_sViewIndexes = "View Indexes";
        public const string c_sClusterIndexes = "Cluster Indexes";
        public const string c_sIndexColumns = "Index Columns";
        public const string c_sIndexExpressions = "Index Expressions";
        public const string c_sConstraints = "Constraints";
        public const string c_sTableConstraints = "Table Constraints";
        public const string c_sViewConstraints = "View Constraints";
        public const string c_sConstraintColumns = "Constraint Columns";
        /// <summary>
        /// The constraint kinds listed are unique key, check, foreign key, ref column, with check
        /// option and read only; the primary key constraint appears as a field string instead.
        /// </summary>
        public const string c_sUniqueKeyConstraints = "Unique Key Constraints";
        public const string c_sCheckConstraints = "Check Constraints";
        public const string c_sForeignKeyConstraints = "Foreign Key Constraints";
        public const string c_sRefColumnConstraints = "Ref Column Constraints";
        public const string c_sWithCheckOptionConstraints = "With Check Option Constraints";
        public const string c_sWithReadOnlyConstraints = "With Read Only Constraints";
        public const string c_sBitMapJoinConditions = "BitMap join Conditions";
    }

    /// <summary>
    /// Names single-valued object parts, such as source text and package body, as opposed to the
    /// multi-valued collections above.
    /// </summary>
    public static class OracleScObjectFieldStrings
    {
        public const string c_sNone = "None";  // default, never used

        public const string c_sSource = "Source";
        public const string c_sPackageBody = "Package Body";
        public const string c_sPlSqlSettings = "Pl/SQL Settings";
        /// <summary>
        /// The primary key constraint is listed as a field, a single-instance part, while the other
        /// constraint kinds are collection strings.
        /// </summary>
        public const string c_sPrimaryKeyConstraint = "Primary Key Constraint";
    }
}
