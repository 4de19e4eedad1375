/*
 * Lists object kinds for the interface layer with implicit values from 0. Names and positions
 * match DDEX2.OracleProviderObjectTypes exactly, so the same number names the same kind in both.
 */
namespace Oracle.VsDevTools.DDEX_Interface
	{
    /// <summary>
    /// RootType is 0, ConnectionType 1 and TablesType 2, so an unset value of this type reads as
    /// RootType.
    /// </summary>
    internal enum OracleProviderInterfaceObjectTypes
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

        /// <summary>
        /// The blank line before QueuesType does not reset numbering: AQType is 21 and QueuesType
        /// 22.
        /// </summary>
        QueuesType,
        QueueTablesType,
        QueueSubscribersType,
        QueuePropagationsType,
                
        ADDMTasksType,
        AWRSnapshotsType,

        /// <summary>
        /// Singular kinds start here at 28, right after AWRSnapshotsType (27).
        /// </summary>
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
        UserDefinedTypeType,
        UserDefinedTypeBodyType,
        UserDefinedTypeAttributeType,
        UserDefinedTypeMethodType,
        UserDefinedTypeMethodParameterType,
        UserDefinedTypeMethodResultType,
        DBLinkType,
      
        /// <summary>
        /// NavigationType is 60; any kind added at or before DBLinkType (59) pushes it and
        /// everything after it up by one.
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
        /// UnknownType is last, at 72; any new kind placed before it changes its number.
        /// </summary>
        UnknownType
        }     
	}
