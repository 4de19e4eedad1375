/*
 * One filter-property class per database object category, each deriving from
 * OracleCategoryFilterProperties and exposing plain get/set properties over protected backing
 * fields. Every public property carries three attributes: OracleFilterProperty marks it as a
 * filter, OracleFilterPropertyInternalName gives its upper-case internal name, and
 * OracleDisplayName gives the key for its label. Each class keeps its constructor protected and
 * builds one shared instance in a public static field at type initialization, so code outside the
 * class hierarchy cannot construct others. Defaults are empty strings, false, zero, the enums' All
 * member, and DateTime.Now read when that shared instance is built.
 */
using System;
using System.Collections.Generic;


namespace Oracle.VsDevTools.DDEX
{
  //Object type => UDTs [1]
  internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleUDTsFilterProperties () { }
    /// <summary>
    /// Built during type initialization, so every field initializer in this class, including the
    /// DateTime.Now defaults, runs once at that moment; assigning a new object to this field
    /// changes what all later readers see.
    /// </summary>
    public static OracleUDTsFilterProperties  s_vUDTsFilterProperties = new OracleUDTsFilterProperties ();

    /// <summary>
    /// Context = 1 appears only on the Owner properties in this file. Those exist for UDTs, XML
    /// schemas, queues, queue tables and ADDM tasks; roles, users and AWR snapshots have no owner
    /// filter.
    /// </summary>
    [OracleFilterProperty (Context = 1), OracleFilterPropertyInternalName ("OWNER"), OracleDisplayName ("StrProperty_Owner_DisplayName")]
    public string  Owner { get { return m_vOwner; } set { m_vOwner = value; } }
    /// <summary>
    /// Starts as an empty string rather than null, as every string filter in this file does; the
    /// setter stores whatever it is given, null included.
    /// </summary>
    protected string m_vOwner = "";

    /// <summary>
    /// The internal name TYPE_NAME is specific to this category, while the display key is the
    /// generic name key that roles, queues, queue tables and ADDM tasks also use.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("TYPE_NAME"), OracleDisplayName ("StrProperty_Name_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    /// <summary>
    /// Left unassigned, so it starts at All, the enum's zero member.
    /// </summary>
    protected OracleConditionValueUDTType m_vKind;
    /// <summary>
    /// TYPECODE is filtered through a three-choice enum: All, Collection or Object.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("TYPECODE"), OracleDisplayName ("StrProperty_UDTTypeCode_DisplayName")]
    public OracleConditionValueUDTType  Kind { get { return m_vKind; } set { m_vKind = value; } }

    [OracleFilterProperty, OracleFilterPropertyInternalName ("CREATED"), OracleDisplayName ("StrProperty_Creation_DisplayName")]
    public System.DateTime  CreationDate { get { return m_vCreationDate; } set { m_vCreationDate = value; } }
    /// <summary>
    /// DateTime.Now is read when the instance is constructed, so for the shared instance this is
    /// the local time at type initialization, not the time a filter is applied.
    /// LastModificationDate takes its own reading afterwards, so the two may differ slightly.
    /// </summary>
    protected System.DateTime m_vCreationDate = System.DateTime.Now;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("LAST_DDL_TIME"), OracleDisplayName ("StrProperty_LastModification_DisplayName")]
    public System.DateTime  LastModificationDate { get { return m_vLastModificationDate; } set { m_vLastModificationDate = value; } }
    protected System.DateTime m_vLastModificationDate = System.DateTime.Now;

    /// <summary>
    /// A plain bool, so unlike the YesNo properties below it has no All state: false is both its
    /// default and one of only two values.
    /// </summary>
    protected bool  m_vCompiledWithDebugInformation;
    [OracleFilterProperty, OracleFilterPropertyInternalName ("PLSQL_DEBUG"), OracleDisplayName ("StrProperty_IsCompiledWithDebug_DisplayName")]
    public bool  CompiledWithDebugInformation { get { return m_vCompiledWithDebugInformation; } set { m_vCompiledWithDebugInformation = value; } }

    /// <summary>
    /// Predefined, Incomplete, Instantiable and Final use OracleConditionValueYesNo, so each can
    /// stay at All (zero, the default) as well as take Yes or No.
    /// </summary>
    protected OracleConditionValueYesNo m_vPredefined;
    [OracleFilterProperty, OracleFilterPropertyInternalName ("PREDEFINED"), OracleDisplayName ("StrProperty_UDTPredefined_DisplayName")]
    public OracleConditionValueYesNo  Predefined { get { return m_vPredefined; } set { m_vPredefined = value; } }
    protected OracleConditionValueYesNo m_vIncomplete;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("INCOMPLETE"), OracleDisplayName ("StrProperty_UDTIncomplete_DisplayName")]
    public OracleConditionValueYesNo  Incomplete { get { return m_vIncomplete; } set { m_vIncomplete = value; } }
    protected OracleConditionValueYesNo m_vInstantiable;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("INSTANTIABLE"), OracleDisplayName ("StrProperty_UDTInstantiable_DisplayName")]
    public OracleConditionValueYesNo  Instantiable { get { return m_vInstantiable; } set { m_vInstantiable = value; } }
    protected OracleConditionValueYesNo m_vFinal;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("FINAL"), OracleDisplayName ("StrProperty_UDTFinal_DisplayName")]
    public OracleConditionValueYesNo  Final { get { return m_vFinal; } set { m_vFinal = value; } }

    /// <summary>
    /// The supertype name and owner are kept as two independent strings, so either can be set
    /// without the other.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("SUPERTYPE_NAME"), OracleDisplayName ("StrProperty_UDTSuperTypeName_DisplayName")]
    public string  SupertypeObjectName { get { return m_vSupertypeObjectName; } set { m_vSupertypeObjectName = value; } }
    protected string m_vSupertypeObjectName = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("SUPERTYPE_OWNER"), OracleDisplayName ("StrProperty_UDTSuperTypeOwner_DisplayName")]
    public string  SupertypeObjectOwner { get { return m_vSupertypeObjectOwner; } set { m_vSupertypeObjectOwner = value; } }
    protected string m_vSupertypeObjectOwner = "";

    /// <summary>
    /// The element type name and owner follow the same two-string pattern as the supertype pair,
    /// and both default to empty.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("ELEM_TYPE_NAME"), OracleDisplayName ("StrProperty_UDTElementTypeName_DisplayName")]
    public string  CollectionElementObjectName { get { return m_vCollectionElementObjectName; } set { m_vCollectionElementObjectName = value; } }
    protected string m_vCollectionElementObjectName = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("ELEM_TYPE_OWNER"), OracleDisplayName ("StrProperty_UDTElementTypeOwner_DisplayName")]
    public string  CollectionElementObjectOwner { get { return m_vCollectionElementObjectOwner; } set { m_vCollectionElementObjectOwner = value; } }
    protected string m_vCollectionElementObjectOwner = "";
  }
  //UDTs [End] }



  //Object type => XML Schemas [2]
  internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleXMLSchemasFilterProperties () { }
    /// <summary>
    /// This class holds only strings and one enum, so unlike the UDT class its defaults do not
    /// depend on when the shared instance is built.
    /// </summary>
    public static OracleXMLSchemasFilterProperties  s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties ();

    [OracleFilterProperty (Context = 1), OracleFilterPropertyInternalName ("OWNER"), OracleDisplayName ("StrProperty_Owner_DisplayName")]
    public string  Owner { get { return m_vOwner; } set { m_vOwner = value; } }
    protected string m_vOwner = "";

    /// <summary>
    /// The internal name NAME is paired with an XML-schema-specific display key rather than the
    /// generic name key used by most other categories.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("NAME"), OracleDisplayName ("StrProperty_XMLSchemaInternalName_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    /// <summary>
    /// SchemaURL and QualifiedSchemaURL are separate string filters under SCHEMA_URL and
    /// QUAL_SCHEMA_URL; neither value is derived from the other here.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("SCHEMA_URL"), OracleDisplayName ("StrProperty_XMLSchemaURL_DisplayName")]
    public string  SchemaURL { get { return m_vSchemaURL; } set { m_vSchemaURL = value; } }
    protected string m_vSchemaURL = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("QUAL_SCHEMA_URL"), OracleDisplayName ("StrProperty_XMLQualifiedSchemaURL_DisplayName")]
    public string  QualifiedSchemaURL { get { return m_vQualifiedSchemaURL; } set { m_vQualifiedSchemaURL = value; } }
    protected string m_vQualifiedSchemaURL = "";

    /// <summary>
    /// Starts at All; Local and Global are the other two choices for LOCAL.
    /// </summary>
    protected OracleConditionValueXMLSchemaLocal m_vLocal;
    /// <summary>
    /// The display key StrPropNameScope has a different form from the other keys in this file, so
    /// it cannot be inferred from the StrProperty_..._DisplayName pattern.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("LOCAL"), OracleDisplayName ("StrPropNameScope")]
    public OracleConditionValueXMLSchemaLocal  Local { get { return m_vLocal; } set { m_vLocal = value; } }
  }
  //XML Schemas [End] }



  //Object type => Roles [3]
  internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleRolesFilterProperties () { }
    public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties ();

    /// <summary>
    /// Roles expose only a name and an authentication filter; ROLE_NAME is paired with the generic
    /// name display key.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("ROLE_NAME"), OracleDisplayName ("StrProperty_Name_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    /// <summary>
    /// Shares OracleConditionValueAuthentication with the users class, so the same four choices
    /// (All, External, Global, Normal) apply to both, and any change to that enum affects both
    /// filters.
    /// </summary>
    protected OracleConditionValueAuthentication m_vAuthentication;
    [OracleFilterProperty, OracleFilterPropertyInternalName ("AUTHENTICATION_TYPE"), OracleDisplayName ("StrProperty_RoleAuthentication_DisplayName")]
    public OracleConditionValueAuthentication  Authentication { get { return m_vAuthentication; } set { m_vAuthentication = value; } }
  }
  //Roles [End] }



  //Object type => Users [4]
  internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleUsersFilterProperties () { }
    public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties ();

    /// <summary>
    /// USER_NAME is paired with a user-specific display key rather than the generic name key.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("USER_NAME"), OracleDisplayName ("StrProperty_UserName_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    protected OracleConditionValueAuthentication m_vAuthentication;
    [OracleFilterProperty, OracleFilterPropertyInternalName ("AUTHENTICATION_TYPE"), OracleDisplayName ("StrProperty_UserAuthentication_DisplayName")]
    public OracleConditionValueAuthentication  Authentication { get { return m_vAuthentication; } set { m_vAuthentication = value; } }

    /// <summary>
    /// Account status has ten members, All plus nine states; an unassigned field means All.
    /// </summary>
    protected OracleConditionValueAccountStatus m_vAccountStatus;
    [OracleFilterProperty, OracleFilterPropertyInternalName ("ACCOUNT_STATUS"), OracleDisplayName ("StrProperty_UserAccountStatus_DisplayName")]
    public OracleConditionValueAccountStatus  AccountStatus { get { return m_vAccountStatus; } set { m_vAccountStatus = value; } }

    [OracleFilterProperty, OracleFilterPropertyInternalName ("CREATED"), OracleDisplayName ("StrProperty_UserCreation_DisplayName")]
    public System.DateTime  CreationDate { get { return m_vCreationDate; } set { m_vCreationDate = value; } }
    /// <summary>
    /// CreationDate, LockDate and ExpiryDate each read DateTime.Now separately as the instance is
    /// built, in declaration order, so all three start near the same moment.
    /// </summary>
    protected System.DateTime m_vCreationDate = System.DateTime.Now;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("LOCK_DATE"), OracleDisplayName ("StrProperty_UserLockDate_DisplayName")]
    public System.DateTime  LockDate { get { return m_vLockDate; } set { m_vLockDate = value; } }
    protected System.DateTime m_vLockDate = System.DateTime.Now;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("EXPIRY_DATE"), OracleDisplayName ("StrProperty_UserExpiryDate_DisplayName")]
    public System.DateTime  ExpiryDate { get { return m_vExpiryDate; } set { m_vExpiryDate = value; } }
    protected System.DateTime m_vExpiryDate = System.DateTime.Now;

    /// <summary>
    /// EXTERNAL_NAME, PROFILE and the two tablespace names are free-text strings that start empty.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("EXTERNAL_NAME"), OracleDisplayName ("StrProperty_UserExternalName_DisplayName")]
    public string  ExternalName { get { return m_vExternalName; } set { m_vExternalName = value; } }
    protected string m_vExternalName = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("PROFILE"), OracleDisplayName ("StrProperty_UserProfile_DisplayName")]
    public string  Profile { get { return m_vProfile; } set { m_vProfile = value; } }
    protected string m_vProfile = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("DEFAULT_TABLESPACE"), OracleDisplayName ("StrProperty_UserDefaultTablespace_DisplayName")]
    public string  DefaultTablespace { get { return m_vDefaultTablespace; } set { m_vDefaultTablespace = value; } }
    protected string m_vDefaultTablespace = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("TEMPORARY_TABLESPACE"), OracleDisplayName ("StrProperty_UserTemporaryTablespace_DisplayName")]
    public string  TemporaryTablespace { get { return m_vTemporaryTablespace; } set { m_vTemporaryTablespace = value; } }
    protected string m_vTemporaryTablespace = "";

    /// <summary>
    /// False by default, with no All state, since it is a plain bool and not a YesNo enum.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("LOGGED_ON_USER"), OracleDisplayName ("StrProperty_UserLoggedOn_DisplayName")]
    public bool LoggedOnUser { get { return m_vLoggedOnUser; } set { m_vLoggedOnUser = value; } }
    protected bool m_vLoggedOnUser;
  }
  //Users [End] }



  //Object type => Queues [5]
  internal class OracleQueuesFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleQueuesFilterProperties () { }
    public static OracleQueuesFilterProperties s_vQueuesFilterProperties = new OracleQueuesFilterProperties ();

    [OracleFilterProperty (Context = 1), OracleFilterPropertyInternalName ("OWNER"), OracleDisplayName ("StrProperty_Owner_DisplayName")]
    public string  Owner { get { return m_vOwner; } set { m_vOwner = value; } }
    protected string m_vOwner = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("QUEUE_NAME"), OracleDisplayName ("StrProperty_Name_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    /// <summary>
    /// Same property name as the UDT class's Kind but a different enum: All, Normal or Exception.
    /// </summary>
    protected OracleConditionValueQueueType m_vKind;
    [OracleFilterProperty, OracleFilterPropertyInternalName ("QUEUE_TYPE"), OracleDisplayName ("StrProperty_QueueType_DisplayName")]
    public OracleConditionValueQueueType  Kind { get { return m_vKind; } set { m_vKind = value; } }

    /// <summary>
    /// QUEUETABLE_NAME is the same internal name that the queue-table class uses for its Name, so a
    /// queue filter and a queue-table filter refer to that value under one identifier.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("QUEUETABLE_NAME"), OracleDisplayName ("StrProperty_QueueTableName_DisplayName")]
    public string QueueTableName { get { return m_vQTableName; } set { m_vQTableName = value; } }
    protected string m_vQTableName = "";

    /// <summary>
    /// EnqueueEnabled and DequeueEnabled are plain bools that default to false and have no All
    /// state.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("ENQUEUE_ENABLED"), OracleDisplayName ("StrProperty_QueueEnqueueEnabled_DisplayName")]
    public bool EnqueueEnabled { get { return m_vEnqueuEnabled; } set { m_vEnqueuEnabled = value; } }
    protected bool m_vEnqueuEnabled;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("DEQUEUE_ENABLED"), OracleDisplayName ("StrProperty_QueueDequeueEnabled_DisplayName")]
    public bool DequeueEnabled { get { return m_vDequeuEnabled; } set { m_vDequeuEnabled = value; } }
    protected bool m_vDequeuEnabled;
  }
  //Queues [End] }



  //Object type => Queue Tables [6]
  internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleQueueTablesFilterProperties () { }
    public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties ();

    [OracleFilterProperty (Context = 1), OracleFilterPropertyInternalName ("OWNER"), OracleDisplayName ("StrProperty_Owner_DisplayName")]
    public string  Owner { get { return m_vOwner; } set { m_vOwner = value; } }
    protected string m_vOwner = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("QUEUETABLE_NAME"), OracleDisplayName ("StrProperty_Name_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    protected OracleConditionValueQueueTablePayloadType m_vKind;
    /// <summary>
    /// The property is PayLoadType, but its backing field is m_vKind; here it holds
    /// OracleConditionValueQueueTablePayloadType, so the choices are All, Object or Raw.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("PAYLOAD_TYPE"), OracleDisplayName ("StrProperty_QueueTablePayloadType_DisplayName")]
    public OracleConditionValueQueueTablePayloadType PayLoadType { get { return m_vKind; } set { m_vKind = value; } }
  }
  //Queue Tables [End] }



  //Object type => ADDM Tasks [14]
  internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleADDMTasksFilterProperties () { }
    public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties ();

    [OracleFilterProperty (Context = 1), OracleFilterPropertyInternalName ("OWNER"), OracleDisplayName ("StrProperty_Owner_DisplayName")]
    public string  Owner { get { return m_vOwner; } set { m_vOwner = value; } }
    protected string m_vOwner = "";

    [OracleFilterProperty, OracleFilterPropertyInternalName ("NAME"), OracleDisplayName ("StrProperty_Name_DisplayName")]
    public string  Name { get { return m_vName; } set { m_vName = value; } }
    protected string  m_vName = "";

    /// <summary>
    /// TaskID is a decimal that starts at 0; as a value type it cannot be left unset, so 0 is what
    /// an untouched filter holds.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("TASK_ID"), OracleDisplayName ("StrProperty_ADDMTaskTaskID_DisplayName")]
    public decimal  TaskID { get { return m_vTaskID; } set { m_vTaskID = value; } }
    protected decimal m_vTaskID = 0;

    /// <summary>
    /// Creation and LastModification each take DateTime.Now when the instance is built. Their
    /// internal names are CREATED and LAST_MODIFIED, not the LAST_DDL_TIME used for UDTs.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("CREATED"), OracleDisplayName ("StrProperty_Creation_DisplayName")]
    public System.DateTime  Creation { get { return m_vCreation; } set { m_vCreation = value; } }
    protected System.DateTime m_vCreation = System.DateTime.Now;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("LAST_MODIFIED"), OracleDisplayName ("StrProperty_LastModification_DisplayName")]
    public System.DateTime LastModification { get { return m_vLastModification; } set { m_vLastModification = value; } }
    protected System.DateTime m_vLastModification = System.DateTime.Now;

    /// <summary>
    /// STATUS is a free-text string here rather than an enum, so any value can be stored.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("STATUS"), OracleDisplayName ("StrProperty_ADDMTaskAnalysisStatus_DisplayName")]
    public string  AnalysisStatus { get { return m_vAnalysisStatus; } set { m_vAnalysisStatus = value; } }
    protected string m_vAnalysisStatus = "";

    /// <summary>
    /// READ_ONLY is a bool defaulting to false.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("READ_ONLY"), OracleDisplayName ("StrProperty_ADDMReadOnly_DisplayName")]
    public bool ReadOnly { get { return m_vReadOnly; } set { m_vReadOnly = value; } }
    protected bool m_vReadOnly;
  }
  //ADDM Tasks [End] }



  //Object type => AWR Snapshots [16]
  internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
  {
    protected OracleAWRSnapshotsFilterProperties () { }
    public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties ();

    /// <summary>
    /// AWR snapshots carry no Owner or Name filter. The first three filters are decimals under
    /// SNAP_ID, DB_ID and DB_INSTANCE, each starting at 0.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("SNAP_ID"), OracleDisplayName ("StrProperty_AWRSnapshotSnapshotID_DisplayName")]
    public decimal  SnapshotID { get { return m_vSnapshotID; } set { m_vSnapshotID = value; } }
    protected decimal m_vSnapshotID = 0;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("DB_ID"), OracleDisplayName ("StrProperty_AWRSnapshotDatabaseID_DisplayName")]
    public decimal  DatabaseID { get { return m_vDatabaseID; } set { m_vDatabaseID = value; } }
    protected decimal m_vDatabaseID = 0;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("DB_INSTANCE"), OracleDisplayName ("StrProperty_AWRSnapshotDatabaseInstance_DisplayName")]
    public decimal  DatabaseInstance { get { return m_vDatabaseInstance; } set { m_vDatabaseInstance = value; } }
    protected decimal m_vDatabaseInstance = 0;

    /// <summary>
    /// Both interval times default to DateTime.Now read at construction. The setters accept any
    /// pair, so a begin time later than the end time is stored as given.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("BEGIN_INTERVAL_TIME"), OracleDisplayName ("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName")]
    public System.DateTime  BeginIntervalTime { get { return m_vBeginIntervalTime; } set { m_vBeginIntervalTime = value; } }
    protected System.DateTime  m_vBeginIntervalTime = System.DateTime.Now;

    [OracleFilterProperty, OracleFilterPropertyInternalName ("END_INTERVAL_TIME"), OracleDisplayName ("StrProperty_AWRSnapshotEndIntervalTime_DisplayName")]
    public System.DateTime  EndIntervalTime { get { return m_vEndIntervalTime; } set { m_vEndIntervalTime = value; } }
    protected System.DateTime m_vEndIntervalTime = System.DateTime.Now;

    /// <summary>
    /// SNAP_LEVEL is kept as a string, not a number, and starts empty.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName ("SNAP_LEVEL"), OracleDisplayName ("StrProperty_AWRSnapshotSnapLevel_DisplayName")]
    public string  SnapLevel { get { return m_vSnapLevel; } set { m_vSnapLevel = value; } }
    protected string m_vSnapLevel = "";
  }
  //AWR Snapshots [End] }
}
