/*
 * Object-kind numbering, role-name strings and a document-data hook used across the DDEX interface
 * boundary. The object-type enum repeats OracleProviderObjectTypes from DDEX2 name for name and
 * value for value, and the role constants spell the member names of the DDEX2 connection-role
 * enum.
 */
namespace Oracle.VsDevTools.DDEX_Interface
{
  /// <summary>
  /// Its single method takes a document data object and a plain int object type and reports the
  /// outcome as a bool. Nothing in the signature ties that int to either object-type enum.
  /// </summary>
  internal interface IOracleProviderDocumentDataEventConnector
  {
    bool AttachEventHandler(OracleUILDocDataBase dd, int objectType);
  }

  /// <summary>
  /// Values run from RootType = 0 to UnknownType = 76 in the same order as
  /// OracleProviderObjectTypes. A value cast from one enum to the other keeps its name; a member
  /// added to one must go in at the same position in the other.
  /// </summary>
  internal enum OracleProviderInterfaceObjectTypes
  {
    RootType = 0,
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
    QueuesType,
    QueueTablesType,
    QueueSubscribersType,
    QueuePropagationsType,
    ADDMTasksType,
    AWRSnapshotsType,
    PluggableDBsType,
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
    QueueType,
    QueueTableType,
    QueueSubscriberType,
    QueuePropagationType,
    ADDMTaskType,
    AWRSnapshotType,
    PluggableDBType,
    TableViewDataWindowType,
    ProgramColumnType,
    PackageProgramColumnType,
    UnknownType
  }

  /// <summary>
  /// These strings equal the member names of OracleProviderConnectionRoles, so role.ToString()
  /// compares equal to the matching constant, for example SYSDBA to "SYSDBA".
  /// </summary>
  internal static class OracleProviderInterfaceRoleNames
  {
    public const string s_vDefaultRole = "Default";
    public const string s_vSysdbaRole = "SYSDBA";
    public const string s_vSysoperRole = "SYSOPER";
  }
}
