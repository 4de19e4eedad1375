/*
 * Enumerates provider item kinds and navigation refresh request kinds; every member takes an
 * implicit value counted from 0 in declaration order.
 */
namespace Oracle.VsDevTools.DDEX
	{
    /// <summary>
    /// Refresh is 0, so an unset field of this type reads as Refresh.
    /// </summary>
    internal enum OracleObjectsNavigationRequestRefreshType
        {
        Refresh,
        Previous,
        Next,
        First,
        Last,
        AddNode,
        Update
        }

    /// <summary>
    /// Plural names run from TablesType (2) to AWRSnapshotsType (27) and singular names from
    /// TableType (28) to DBLinkObjectType (59). Adding a member mid-list shifts every later value.
    /// The DDEX2 and DDEX_Interface object-type enums list their members in the same order, so
    /// equal numbers name matching kinds only while all three change together.
    /// </summary>
    internal enum OracleProviderTypes
        {
        RootType,
        ConnectionType,

        TablesType,
        ViewsType,
        ProceduresType,
        FunctionsType,
        PackagesType,
        SynonymsType,
        SequencesType,
        XML_DatabaseType,
        XML_SchemasType,
        Java_ClassesType,
        AssembliesType,
        SchemasType,
        RolesType,
        UsersType,
        UserDataTypesType,
        TableConstraintsType,
        TableIndexesType,
        TableTriggersType,
        ViewTriggersType,
        AQType,
        QueuesType,
        QueueTablesType,
        QueueSubscribersType,
        QueuePropagationsType,

        ADDMTasksType,
        AWRSnapshotsType,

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
        UserDataTypeType,
        UDTTypeBodyType,
        UDTAttributeType,
        UDTMethodType,
        UDTMethodParameterType,
        UDTMethodResultType,
        DBLinkObjectType,

        NavigationType,
        NavigationNextType,
        NavigationPreviousType,
        QueueType,
        QueueTableType,
        QueueSubscriberType,
        QueuePropagationType,

        ADDMTaskType,
        AWRSnapshotType,
        TableViewDataWindowType,

        ProgramColumnType,
        PackageProgramColumnType,

        UnknownType
        }
	}
