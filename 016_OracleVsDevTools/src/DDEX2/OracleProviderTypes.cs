/*
 * Shared enums, constants and two delegates for the provider layer; nothing here runs, but other
 * code depends on the names, numbers and attributes. Several enums attach OracleEnumTypeConverter
 * through TypeConverterAttribute and tag each member with a display-name attribute, and the filter
 * categories also carry collection-type and object-type strings. Most enums start at 0, so a field
 * left unassigned takes the first member, while OracleFilterCategoryType and VersionCompare set
 * explicit numbers that must stay as they are. The two delegates pair a builder that creates an
 * OracleProviderViewMenuCommand from an item id, a view hierarchy and a CommandID with a handler
 * that receives such a command.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Yes is 0 and No is 1, so an unassigned field reads as Yes. Each member carries two spellings,
  /// an uppercase filter-condition string and a mixed-case display name, so code that reads one
  /// attribute gets different text from code that reads the other.
  /// </summary>
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  [DefaultValue(OracleConditionValueYesNo.Yes)]
  internal enum OracleConditionValueYesNo
  {
    [OracleFilterConditionStringRepresentation("YES")]
    [OracleDisplayName("Yes")]
    Yes = 0,
    [OracleFilterConditionStringRepresentation("NO")]
    [OracleDisplayName("No")]
    No
  }

  /// <summary>
  /// UserDefined is 0, so a field of this type left unassigned reads as UserDefined rather than
  /// Always (1) or Never (2).
  /// </summary>
  internal enum OracleConnectionPropertySerializationType
  {
    UserDefined = 0,
    Always,
    Never
  }

  /// <summary>
  /// Numbers are explicit and run from -1 to 18. Undefined sits at -1 so that Connection keeps 0,
  /// the value that DefaultValue names, and Undefined is also marked Browsable(false). Only Tables
  /// through PluggableDBs carry collection and object type strings; Connection and Undefined have
  /// display names alone. Changing any number changes what an integer cast to this enum means.
  /// </summary>
  [Serializable]
  [DefaultValue(OracleFilterCategoryType.Connection)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleFilterCategoryType
  {
    [OracleDisplayName("Undefined")]
    [Browsable(false)]
    Undefined = -1,
    [OracleDisplayName("Connection")]
    Connection = 0,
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
    /// The member name UDTs differs from its attribute strings, so Enum.ToString yields "UDTs", not
    /// "UserDefinedTypes" or "UserDefinedType".
    /// </summary>
    [OracleDisplayName("User Defined Types")]
    [OracleProviderCollectionType("UserDefinedTypes")]
    [OracleProviderObjectType("UserDefinedType")]
    UDTs = 8,
    [OracleDisplayName("Java Classes")]
    [OracleProviderCollectionType("JavaClasses")]
    [OracleProviderObjectType("JavaClass")]
    JavaClasses = 9,
    /// <summary>
    /// The display text ".NET Assemblies" differs from the collection string "Assemblies", so
    /// lookups by display name and by collection name use different keys.
    /// </summary>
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
    [OracleDisplayName("QueueTables")]
    [OracleProviderCollectionType("QueueTables")]
    [OracleProviderObjectType("QueueTable")]
    QueueTables = 15,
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
    PluggableDBs = 18
  }

  /// <summary>
  /// Positive is 0, the value an unassigned field holds, and Negative is 1.
  /// </summary>
  internal enum OracleFilterConditionOperatorType
  {
    Positive = 0,
    Negative
  }

  /// <summary>
  /// Is is the only member, so the DefaultValue and every valid value are the same, 0.
  /// </summary>
  [DefaultValue(OraclePropertyDataConditionOperators.Is)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OraclePropertyDataConditionOperators
  {
    [OracleDisplayName("StrCollectionFilterCondition_Is")]
    Is = 0
  }

  /// <summary>
  /// Callback that receives the menu command being acted on. It returns void, so any result has to
  /// be recorded on the command or elsewhere.
  /// </summary>
  internal delegate void OracleProviderCommandHandler(OracleProviderViewMenuCommand command);

  /// <summary>
  /// Default is 0, SYSDBA 1 and SYSOPER 2. The member names equal the strings in
  /// OracleProviderInterfaceRoleNames, so ToString on a value gives the matching constant.
  /// </summary>
  internal enum OracleProviderConnectionRoles
  {
    Default = 0,
    SYSDBA,
    SYSOPER
  }

  /// <summary>
  /// Public, unlike most types here; Direct is 0, EZConnect 1 and TNS 2.
  /// </summary>
  public enum OracleProviderConnectionType
  {
    Direct = 0,
    EZConnect,
    TNS
  }

  /// <summary>
  /// These are const, so their values are compiled into every caller. A change here only reaches
  /// callers in other assemblies once those are rebuilt.
  /// </summary>
  internal static class OracleProviderObjectPropertyConstants
  {
    public const string c_vSchemaPropertyName = "Schema";
    public const string c_vNamePropertyName = "Name";
    public const string c_vObjectProxyPropertyName = "OracleObjectProxy";
    public const string c_vTableSpacePropertyName = "TableSpace";
    public const int c_vObjectIdentifierLength = 30;
  }

  /// <summary>
  /// Values run implicitly from RootType = 0 to UnknownType = 76. The mostly plural kinds, from
  /// TablesType to PluggableDBsType, come before the singular ones, which start at TableType = 29.
  /// OracleProviderInterfaceObjectTypes repeats this list member for member, so a cast between the
  /// two keeps the name only while both are changed together at the same positions.
  /// </summary>
  internal enum OracleProviderObjectTypes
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

  internal static class OracleProviderStringConstants
  {
    internal const string s_vIsCompiledWithDebug = "IsCompiledWithDebug";
  }

  /// <summary>
  /// Builds a command from an item id, the data view hierarchy and a CommandID, which pairs a menu
  /// group Guid with a numeric id. It returns the same OracleProviderViewMenuCommand type that
  /// OracleProviderCommandHandler accepts.
  /// </summary>
  internal delegate OracleProviderViewMenuCommand OracleProviderViewMenuCommandBuilderDelegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command);

  /// <summary>
  /// DeleteJob is 0, and each following member counts up by one to GenerateScriptToProjectJob at 4.
  /// </summary>
  internal enum OracleSEMultipleSelectionBatchJobType
  {
    DeleteJob = 0,
    CompileJob,
    CompileDebugJob,
    GenerateScriptJob,
    GenerateScriptToProjectJob
  }

  internal enum OracleServerExplorerDataViews
  {
    Objects = 0,
    Schemas
  }

  /// <summary>
  /// VSVersionNone is 0 and each member counts up by one, so VSVersion12 has the value 6, not 12.
  /// Compare members by their order; don't read the number as a release number.
  /// </summary>
  internal enum RunningVSVersion
  {
    VSVersionNone = 0,
    VSVersion7,
    VSVersion8,
    VSVersion9,
    VSVersion10,
    VSVersion11,
    VSVersion12
  }

  /// <summary>
  /// UDT_UnknownTC comes last rather than first, so an unassigned field reads as UDT_ObjectTC, not
  /// as unknown.
  /// </summary>
  internal enum UDTObjectTypeCode
  {
    UDT_ObjectTC = 0,
    UDT_CollectionTC,
    UDT_UnknownTC
  }

  /// <summary>
  /// Lesser, Equal and Greater use the signs -1, 0 and 1, as CompareTo does. InValidCompare is 100,
  /// outside that range, so an equality test never confuses it with them, but a test on the sign
  /// alone (result &gt; 0) would read it as Greater.
  /// </summary>
  internal enum VersionCompare
  {
    Lesser = -1,
    Equal = 0,
    Greater = 1,
    InValidCompare = 100
  }
}
