/*
 * Mirrors the provider's object type list for the interface layer and holds the connection role
 * names as string constants. The object type enum repeats the provider enum's members in the same
 * order, so identical names carry identical numbers.
 */
namespace Oracle.VsDevTools.DDEX_Interface
{
    /// <summary>
    /// An enumeration of item types
    /// </summary>
    internal enum OracleProviderInterfaceObjectTypes
    {
        /// <summary>
        /// RootType is 0, and the plural folder kinds end at PluggableDBsType, 28.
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
        /// <summary>
        /// The queue kinds start at 22 with QueuesType, after AQType at 21.
        /// </summary>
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
        /// <summary>
        /// TableColumnType is 30, directly after TableType at 29, which opens the single-object
        /// kinds.
        /// </summary>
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
        /// UnknownType is 76, the last value; a member added here but not in the provider enum
        /// breaks the match between names and numbers.
        /// </summary>
        UnknownType
    }

    /// <summary>
    /// A utility class to hold specifc property names for some of the provider interface classes
    /// </summary>
    static class OracleProviderInterfaceRoleNames
    {
        /// <summary>
        /// The three role strings equal the member names of the provider's connection role enum, so
        /// they compare equal to ToString of the matching role member.
        /// </summary>
        public const string s_vDefaultRole = "Default";
        public const string s_vSysdbaRole = "SYSDBA";
        public const string s_vSysoperRole = "SYSOPER";
    }
}
