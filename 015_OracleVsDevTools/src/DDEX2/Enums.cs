/*
 * Defines the enumerations the data provider uses for filter categories, connection settings,
 * explorer node kinds, batch jobs and version checks, several with attributes that a type
 * converter and designers read. Members without explicit values take their position, counting from
 * 0, so reordering those enums changes their numbers. The filter category, tab and version enums
 * fix their numbers explicitly. Each filter category member carries a display name, a plural
 * collection name and a singular object name in attributes.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// The enum defining yes and no
    /// </summary>
    [DefaultValue(OracleConditionValueYesNo.Yes)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueYesNo
    {
        /// <summary>
        /// Yes is 0, the default value of the enum, and it matches the DefaultValue attribute
        /// above; its display text and filter string differ only in case.
        /// </summary>
        [OracleDisplayName("Yes")]
        [OracleFilterConditionStringRepresentation("YES")]
        Yes,

        /// <summary>
        /// No is 1; its filter string is the upper-case NO.
        /// </summary>
        [OracleDisplayName("No")]
        [OracleFilterConditionStringRepresentation("NO")]
        No
    }

    /// <summary>
    /// A utility enum of Connection property serialization type
    /// </summary>
    enum OracleConnectionPropertySerializationType
    {
        /// <summary>
        /// Implicit values are UserDefined 0, Always 1 and Never 2, so an unset field of this type
        /// reads as UserDefined.
        /// </summary>
        UserDefined,
        Always,
        Never
    }

    /// <summary>
    /// Filter category type
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    [DefaultValueAttribute(OracleFilterCategoryType.Connection)]
    internal enum OracleFilterCategoryType
    {
        /// <summary>
        /// Browsable(false) hides this member from property grids, and -1 keeps it outside the 0 to
        /// 18 range of the real categories.
        /// </summary>
        [Browsable(false)]
        [OracleDisplayName("Undefined")]
        Undefined = -1,

        //Oracle Database Objects
        [OracleDisplayName("Connection")]
        Connection = 0,

        /// <summary>
        /// Each category repeats one pattern of display text, plural collection name and singular
        /// object name, and its explicit value means inserting a member cannot renumber the rest.
        /// </summary>
        [OracleDisplayName("Tables")]
        [OracleProviderCollectionType("Tables")]
        [OracleProviderObjectType("Table")]
        Tables = 1,

        [OracleDisplayName("Views")]
        [OracleProviderCollectionType("Views")]
        [OracleProviderObjectType("View")]
        Views = 2,

        [OracleDisplayName("Procedures")]
        [OracleProviderCollectionType("Procedures")]
        [OracleProviderObjectType("Procedure")]
        Procedures = 3,

        [OracleDisplayName("Functions")]
        [OracleProviderCollectionType("Functions")]
        [OracleProviderObjectType("Function")]
        Functions = 4,

        [OracleDisplayName("Packages")]
        [OracleProviderCollectionType("Packages")]
        [OracleProviderObjectType("Package")]
        Packages = 5,

        [OracleDisplayName("Synonyms")]
        [OracleProviderCollectionType("Synonyms")]
        [OracleProviderObjectType("Synonym")]
        Synonyms = 6,

        [OracleDisplayName("Sequences")]
        [OracleProviderCollectionType("Sequences")]
        [OracleProviderObjectType("Sequence")]
        Sequences = 7,

        /// <summary>
        /// The member name UDTs differs from its collection and object names, so mapping by
        /// attribute and mapping by member name give different strings here.
        /// </summary>
        [OracleDisplayName("User Defined Types")]
        [OracleProviderCollectionType("UserDefinedTypes")]
        [OracleProviderObjectType("UserDefinedType")]
        UDTs = 8,

        [OracleDisplayName("Java Classes")]
        [OracleProviderCollectionType("JavaClasses")]
        [OracleProviderObjectType("JavaClass")]
        JavaClasses = 9,

        [OracleDisplayName(".NET Assemblies")]
        [OracleProviderCollectionType("Assemblies")]
        [OracleProviderObjectType("Assembly")]
        Assemblies = 10,

        [OracleDisplayName("XML Schemas")]
        [OracleProviderCollectionType("XMLSchemas")]
        [OracleProviderObjectType("XMLSchema")]
        XMLSchemas = 11,

        [OracleDisplayName("Roles")]
        [OracleProviderCollectionType("Roles")]
        [OracleProviderObjectType("Role")]
        Roles = 12,
        
        [OracleDisplayName("Users")]
        [OracleProviderCollectionType("Users")]
        [OracleProviderObjectType("User")]
        Users = 13,

        [OracleDisplayName("Queues")]
        [OracleProviderCollectionType("Queues")]
        [OracleProviderObjectType("Queue")]
        Queues = 14,
        //------------------------------------------------------------------------------------------------

        [OracleDisplayName("QueueTables")]
        [OracleProviderCollectionType("QueueTables")]
        [OracleProviderObjectType("QueueTable")]
        QueueTables = 15,

        /// <summary>
        /// Values 15 to 18 continue the sequence after Queues without gaps.
        /// </summary>
        [OracleDisplayName("ADDM Tasks")]
        [OracleProviderCollectionType("ADDMTasks")]
        [OracleProviderObjectType("ADDMTask")]
        ADDMTasks = 16,

        [OracleDisplayName("AWR Snapshots")]
        [OracleProviderCollectionType("AWRSnapshots")]
        [OracleProviderObjectType("AWRSnapshot")]
        AWRSnapshots = 17,

        [OracleDisplayName("Pluggable Databases")]
        [OracleProviderCollectionType("PluggableDBs")]
        [OracleProviderObjectType("PluggableDB")]
        PluggableDBs = 18,
        //------------------------------------------------------------------------------------------------
    }

    /// <summary>
    /// An enumeration for condition operator type
    /// </summary>
    internal enum OracleFilterConditionOperatorType
    { Positive, Negative }


    /// <summary>
    /// Implicit values run from DeleteJob at 0 to GenerateScriptToProjectJob at 4.
    /// </summary>
    enum OracleSEMultipleSelectionBatchJobType
    {
        DeleteJob,
        CompileJob,
        CompileDebugJob,
        GenerateScriptJob,
        GenerateScriptToProjectJob
    }

    /// <summary>
    /// An enumeration for operator type of dataview search condition
    /// </summary>
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    [DefaultValue(OraclePropertyDataConditionOperators.Is)]
    internal enum OraclePropertyDataConditionOperators
    {
        /// <summary>
        /// With a single member, Is is both the only value and the default.
        /// </summary>
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is
    }

    /// <summary>
    /// The member names match the strings Default, SYSDBA and SYSOPER in the interface layer's role
    /// name constants, so ToString on a member gives the same text.
    /// </summary>
    internal enum OracleProviderConnectionRoles
    {
        Default,
        SYSDBA,
        SYSOPER
    }

    /// <summary>
    /// An enumeration for connection type
    /// </summary>
    public enum OracleProviderConnectionType
    {
        /// <summary>
        /// Direct is 0, so an uninitialised connection type reads as Direct.
        /// </summary>
        Direct,
        EZConnect,
        TNS
    }

    /// <summary>
    /// An enumeration of item types
    /// </summary>
    internal enum OracleProviderObjectTypes
    {
        /// <summary>
        /// Under implicit numbering RootType is 0, the plural folder kinds run through
        /// PluggableDBsType at 28, TableType starts the single-object kinds at 29, and UnknownType
        /// ends at 76. The order matches the interface layer's object type enum member for member,
        /// so a value converted by number lands on the same name only while both lists stay in
        /// step.
        /// </summary>
        RootType,
        ConnectionType,
        TablesType,
        ViewsType,
        ProceduresType,
        FunctionsType,
        PackagesType,
        SynonymsType,
        SequencesType,
        XMLDatabaseType,
        XMLSchemasType,
        Java_ClassesType,
        AssembliesType,
        SchemasType,
        RolesType,
        UsersType,
        UserDefinedTypesType,
        TableConstraintsType,
        TableIndexesType,
        TableTriggersType,
        ViewTriggersType,
        //------------------------------------------------------------------------------------------------
        AQType,
        QueuesType,
        QueueTablesType,
        QueueSubscribersType,
        QueuePropagationsType,
        //------------------------------------------------------------------------------------------------
        ADDMTasksType,
        AWRSnapshotsType,
        PluggableDBsType,
        //------------------------------------------------------------------------------------------------

        TableType,
        TableColumnType,
        ViewType,
        ViewColumnType,
        TableIndexType,
        TableConstraintType,
        TableTriggerType,
        TableIndexColumnType,
        TableConstraintColumnType,
        ViewTriggerType,
        ProcedureType,
        FunctionType,
        ProgramParameterType,
        ProcedureParameterType,
        FunctionParameterType,
        PackageType,
        PackageBodyType,
        PackageMethodType,
        PackageProgramParameterType,
        SynonymType,
        SequenceType,
        XMLSchemaType,
        JavaClassType,
        AssemblyType,
        SchemaType,
        UserType,
        RoleType,
        UserDefinedTypeType,
        UserDefinedTypeBodyType,
        UserDefinedTypeAttributeType,
        UserDefinedTypeMethodType,
        UserDefinedTypeMethodParameterType,
        UserDefinedTypeMethodResultType,
        DBLinkType,
        NavigationType,
        NavigationNextType,
        NavigationPreviousType,
        //------------------------------------------------------------------------------------------------
        QueueType,
        QueueTableType,
        QueueSubscriberType,
        QueuePropagationType,
        //------------------------------------------------------------------------------------------------
        ADDMTaskType,
        AWRSnapshotType,
        PluggableDBType,
        //------------------------------------------------------------------------------------------------
        TableViewDataWindowType,
        ProgramColumnType,
        PackageProgramColumnType,
        /// <summary>
        /// UnknownType is last, so its value of 76 is the highest, and adding members before it
        /// raises it.
        /// </summary>
        UnknownType
    }

    /// <summary>
    /// An utilty enum used in OraclePropertyDataSyncFilterTab for indexing all the tabs
    /// </summary>
    internal enum OracleServerExplorerDataViews
    {
        /// <summary>
        /// The values are fixed explicitly as the indexes 0 and 1.
        /// </summary>
        Objects = 0,
        Schemas = 1
    }

    /// <summary>
    /// An enumeration for version comparison
    /// </summary>
    enum VersionCompare
    {
        /// <summary>
        /// These values follow the sign convention of CompareTo: -1, 0 and 1.
        /// </summary>
        Lesser = -1,
        Equal = 0,
        Greater = 1,
        /// <summary>
        /// InValidCompare is 100, outside the -1 to 1 range; it is positive, so a test on sign
        /// alone cannot tell it apart from Greater.
        /// </summary>
        InValidCompare = 100
    }

    /// <summary>
    /// The values are ordinal positions, not the product version numbers in the names: VSVersion7
    /// is 1 and VSVersion12 is 6.
    /// </summary>
    enum RunningVSVersion
    {
        /// <summary>
        /// VSVersionNone is 0, which is also what an unassigned field of this type holds.
        /// </summary>
        VSVersionNone = 0,
        VSVersion7 = 1,
        VSVersion8 = 2,
        VSVersion9 = 3,
        VSVersion10 = 4,
        VSVersion11 = 5,
        VSVersion12 = 6,        
    }

    /// <summary>
    /// Implicit values are object 0, collection 1 and unknown 2, so the unknown code is last rather
    /// than the zero default.
    /// </summary>
    enum UDTObjectTypeCode
    {
        UDT_ObjectTC,
        UDT_CollectionTC,
        UDT_UnknownTC
    }
}
