/*
 * Numbers the kinds of provider node. The first block, from RootType at 0 to AWRSnapshotsType at
 * 27, names containers, and the later blocks name single objects, their parts and navigation
 * nodes. Three explicit values leave 28, 42, 43 and 72 unused by any member.
 */
namespace Oracle.VsDevTools.DDEX
{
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

        /// <summary>
        /// Pinning TableType to 29 keeps the later block fixed when members are added above; two
        /// additions above would push AWRSnapshotsType to 29, and C# accepts that duplicate without
        /// error.
        /// </summary>
        TableType = 29,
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
        /// <summary>
        /// PackageType is pinned to 44 after ProgramParameterType at 41, which leaves room for two
        /// insertions before a clash.
        /// </summary>
        PackageType = 44,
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
        /// <summary>
        /// Pinned to 73 after AWRSnapshotType at 71; UnknownType comes last at 76.
        /// </summary>
        TableViewDataWindowType = 73,
        ProgramColumnType,
        PackageProgramColumnType,
        UnknownType
    }
}
