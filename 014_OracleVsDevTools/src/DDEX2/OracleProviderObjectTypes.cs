/*
 * Lists provider object kinds with implicit values from 0, matching DDEX.OracleProviderTypes
 * member for member by position, though a few names differ.
 */
namespace Oracle.VsDevTools.DDEX2
	{
    internal enum OracleProviderObjectTypes
        {
        RootType,
        ConnectionType,

        /// <summary>
        /// Plural kinds start at 2 because RootType and ConnectionType take 0 and 1.
        /// </summary>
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
        /// <summary>
        /// UserDefinedTypeType is 53, the same number as UserDataTypeType in
        /// DDEX.OracleProviderTypes: the names differ but the positions match.
        /// </summary>
        UserDefinedTypeType,
        UserDefinedTypeBodyType,
        UserDefinedTypeAttributeType,
        UserDefinedTypeMethodType,
        UserDefinedTypeMethodParameterType,
        UserDefinedTypeMethodResultType,
        DBLinkType,           
       
        /// <summary>
        /// NavigationType is 60, right after DBLinkType (59); inserting a kind anywhere above
        /// raises it and every member below.
        /// </summary>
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
        
        /// <summary>
        /// UnknownType is last, at 72, and is not the default; an unset value of this type reads as
        /// RootType (0).
        /// </summary>
        UnknownType
        }      
	}
