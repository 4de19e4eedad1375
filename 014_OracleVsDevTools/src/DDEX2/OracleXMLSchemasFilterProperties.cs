/*
 * Defines one filter-property class for each database node category: XML schemas, roles, users,
 * queues, queue tables, ADDM tasks and AWR snapshots. Each class derives from
 * OracleCategoryFilterProperties and exposes plain get/set properties over protected fields. Each
 * property is tagged with an internal name string, an OracleFilterProperty marker and a
 * display-name resource key, and carries no logic of its own. Every class hides its constructor as
 * protected and exposes one public static instance created when the type is initialized. Defaults
 * are set by field initializers: empty strings, zero decimals, false flags and DateTime.Now for
 * dates.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.TextManager.Interop;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using ExecutionEngine.Scripts;
using ExecutionEngine.Editors.Executions;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace Oracle.VsDevTools.DDEX2
{
  #region Filter Props Classes

  /// <summary>
  /// Represents the filter property class for XMLSchemas Node.
  /// </summary>
  internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
  {
    /// <summary>
    /// All four text fields start as empty strings rather than null, so a fresh instance reads as
    /// blank values.
    /// </summary>
    protected string m_vOwner = String.Empty;
    protected string m_vName = String.Empty;
    protected string m_vSchemaURL = String.Empty;
    protected string m_vQualifiedSchemaURL = String.Empty;
    /// <summary>
    /// Has no initializer, so it holds the default value of its type until set.
    /// </summary>
    protected OracleConditionValueXMLSchemaLocal m_vLocal;

    /// <summary>
    /// As with Owner in the queue, queue table and ADDM task classes, this filter attribute sets
    /// Context = 1u; no other property in this class sets it.
    /// </summary>
    [OracleFilterPropertyInternalName("OWNER"), OracleFilterProperty(Context = 1u), OracleDisplayName("StrProperty_Owner_DisplayName")]
    public string Owner
    {
      get
      {
        return m_vOwner;
      }
      set
      {
        m_vOwner = value;
      }
    }

    /// <summary>
    /// The internal name and the display resource key are literal attribute arguments, so renaming
    /// the C# property leaves them unchanged.
    /// </summary>
    [OracleFilterPropertyInternalName("NAME"), OracleFilterProperty, OracleDisplayName("StrProperty_XMLSchemaInternalName_DisplayName")]
    public string Name
    {
      get
      {
        return m_vName;
      }
      set
      {
        m_vName = value;
      }
    }

    /// <summary>
    /// SchemaURL and QualifiedSchemaURL are separate filters mapped to the distinct internal names
    /// SCHEMA_URL and QUAL_SCHEMA_URL.
    /// </summary>
    [OracleFilterPropertyInternalName("SCHEMA_URL"), OracleFilterProperty, OracleDisplayName("StrProperty_XMLSchemaURL_DisplayName")]
    public string SchemaURL
    {
      get
      {
        return m_vSchemaURL;
      }
      set
      {
        m_vSchemaURL = value;
      }
    }

    [OracleFilterPropertyInternalName("QUAL_SCHEMA_URL"), OracleFilterProperty, OracleDisplayName("StrProperty_XMLQualifiedSchemaURL_DisplayName")]
    public string QualifiedSchemaURL
    {
      get
      {
        return m_vQualifiedSchemaURL;
      }
      set
      {
        m_vQualifiedSchemaURL = value;
      }
    }

    /// <summary>
    /// The display key StrPropNameScope breaks the StrProperty_..._DisplayName pattern used by the
    /// other properties, so its label comes from a resource with that exact key.
    /// </summary>
    [OracleFilterPropertyInternalName("LOCAL"), OracleFilterProperty, OracleDisplayName("StrPropNameScope")]
    public OracleConditionValueXMLSchemaLocal Local
    {
      get
      {
        return m_vLocal;
      }
      set
      {
        m_vLocal = value;
      }
    }


    /// <summary>
    /// Protected, so outside code cannot construct this type; instances come from the static field
    /// below or from derived classes.
    /// </summary>
    protected OracleXMLSchemasFilterProperties() { }
    /// <summary>
    /// Single shared instance, created during type initialization; it is a public, non-readonly
    /// field, so it can be replaced.
    /// </summary>
    public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties();
  }

  /// <summary>
  /// Represents the filter property class for Roles Node.
  /// </summary>
  internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
  {
    /// <summary>
    /// Starts empty, not null, like the name fields in the other classes.
    /// </summary>
    protected string m_vName = string.Empty;
    protected OracleConditionValueAuthentication m_vAuthentication;

    /// <summary>
    /// The generic StrProperty_Name_DisplayName key is shared with the queue, queue table and ADDM
    /// task Name properties, while the internal name ROLE_NAME is specific to roles.
    /// </summary>
    [OracleFilterPropertyInternalName("ROLE_NAME"), OracleFilterProperty, OracleDisplayName("StrProperty_Name_DisplayName")]
    public string Name
    {
      get
      {
        return m_vName;
      }
      set
      {
        m_vName = value;
      }
    }

    /// <summary>
    /// Uses the same internal name AUTHENTICATION_TYPE and value type as the Authentication
    /// property on users.
    /// </summary>
    [OracleFilterPropertyInternalName("AUTHENTICATION_TYPE"), OracleFilterProperty, OracleDisplayName("StrProperty_RoleAuthentication_DisplayName")]
    public OracleConditionValueAuthentication Authentication
    {
      get
      {
        return m_vAuthentication;
      }
      set
      {
        m_vAuthentication = value;
      }
    }


    /// <summary>
    /// Protected so that only this class, its subclasses and the static field below create
    /// instances.
    /// </summary>
    protected OracleRolesFilterProperties() { }
    /// <summary>
    /// Shared static instance for the roles node.
    /// </summary>
    public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties();
  }

  /// <summary>
  /// Represents the filter property class for Users Node.
  /// </summary>
  internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
  {
    protected string m_vName = string.Empty;
    protected OracleConditionValueAuthentication m_vAuthentication;
    protected OracleConditionValueAccountStatus m_vAccountStatus;
    /// <summary>
    /// DateTime.Now is read when the instance is constructed; for the static instance that is type
    /// initialization, so all three dates hold the moment the class was first used. They can differ
    /// by a few ticks because each initializer reads the clock separately.
    /// </summary>
    protected DateTime m_vCreationDate = DateTime.Now;
    protected DateTime m_vLockDate = DateTime.Now;
    protected DateTime m_vExpiryDate = DateTime.Now;
    /// <summary>
    /// All six text filters start as empty strings.
    /// </summary>
    protected string m_vExternalName = string.Empty;
    protected string m_vProfile = string.Empty;
    protected string m_vDefaultTablespace = string.Empty;
    protected string m_vTemporaryTablespace = string.Empty;
    /// <summary>
    /// Starts false.
    /// </summary>
    protected bool m_vLoggedOnUser = false;

    /// <summary>
    /// The order of the three attributes differs from the other classes but has no meaning.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("USER_NAME"), OracleDisplayName("StrProperty_UserName_DisplayName")]
    public string Name
    {
      get
      {
        return m_vName;
      }
      set
      {
        m_vName = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("AUTHENTICATION_TYPE"), OracleDisplayName("StrProperty_UserAuthentication_DisplayName")]
    public OracleConditionValueAuthentication Authentication
    {
      get
      {
        return m_vAuthentication;
      }
      set
      {
        m_vAuthentication = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("ACCOUNT_STATUS"), OracleDisplayName("StrProperty_UserAccountStatus_DisplayName")]
    public OracleConditionValueAccountStatus AccountStatus
    {
      get
      {
        return m_vAccountStatus;
      }
      set
      {
        m_vAccountStatus = value;
      }
    }
    /// <summary>
    /// Shares the internal name CREATED with the Creation property on ADDM tasks.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_UserCreation_DisplayName")]
    public DateTime CreationDate
    {
      get
      {
        return m_vCreationDate;
      }
      set
      {
        m_vCreationDate = value;
      }
    }
    /// <summary>
    /// Unless it is assigned, the default holds the construction time rather than any empty value.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("LOCK_DATE"), OracleDisplayName("StrProperty_UserLockDate_DisplayName")]
    public DateTime LockDate
    {
      get
      {
        return m_vLockDate;
      }
      set
      {
        m_vLockDate = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("EXPIRY_DATE"), OracleDisplayName("StrProperty_UserExpiryDate_DisplayName")]
    public DateTime ExpiryDate
    {
      get
      {
        return m_vExpiryDate;
      }
      set
      {
        m_vExpiryDate = value;
      }
    }
    /// <summary>
    /// The four string filters that follow map one-to-one to the internal names EXTERNAL_NAME,
    /// PROFILE, DEFAULT_TABLESPACE and TEMPORARY_TABLESPACE.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("EXTERNAL_NAME"), OracleDisplayName("StrProperty_UserExternalName_DisplayName")]
    public string ExternalName
    {
      get
      {
        return m_vExternalName;
      }
      set
      {
        m_vExternalName = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("PROFILE"), OracleDisplayName("StrProperty_UserProfile_DisplayName")]
    public string Profile
    {
      get
      {
        return m_vProfile;
      }
      set
      {
        m_vProfile = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("DEFAULT_TABLESPACE"), OracleDisplayName("StrProperty_UserDefaultTablespace_DisplayName")]
    public string DefaultTablespace
    {
      get
      {
        return m_vDefaultTablespace;
      }
      set
      {
        m_vDefaultTablespace = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("TEMPORARY_TABLESPACE"), OracleDisplayName("StrProperty_UserTemporaryTablespace_DisplayName")]
    public string TemporaryTablespace
    {
      get
      {
        return m_vTemporaryTablespace;
      }
      set
      {
        m_vTemporaryTablespace = value;
      }
    }

    /// <summary>
    /// This is the only boolean filter among the user properties.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("LOGGED_ON_USER"), OracleDisplayName("StrProperty_UserLoggedOn_DisplayName")]
    public bool LoggedOnUser
    {
      get
      {
        return m_vLoggedOnUser;
      }
      set
      {
        m_vLoggedOnUser = value;
      }
    }

    /// <summary>
    /// Protected constructor; use s_vUsersFilterProperties.
    /// </summary>
    protected OracleUsersFilterProperties() { }
    /// <summary>
    /// Shared static instance for the users node, created with the three construction-time dates
    /// described above.
    /// </summary>
    public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties();
  }

  /// <summary>
  /// Represents the filter property class for queues Node.
  /// </summary>
  internal class OracleQueuesFilterProperties : OracleCategoryFilterProperties
  {
    protected string m_vOwner = String.Empty;
    protected string m_vName = string.Empty;
    /// <summary>
    /// Backs the Kind property, which maps to the internal name QUEUE_TYPE.
    /// </summary>
    protected OracleConditionValueQueueType m_vKind;
    protected string m_vQTableName = String.Empty;
    /// <summary>
    /// The fields are spelled Enqueu and Dequeu, while the public properties are EnqueueEnabled and
    /// DequeueEnabled.
    /// </summary>
    protected bool m_vEnqueuEnabled = false;
    protected bool m_vDequeuEnabled = false;

    [OracleFilterPropertyInternalName("OWNER"), OracleFilterProperty(Context = 1u), OracleDisplayName("StrProperty_Owner_DisplayName")]
    public string Owner
    {
      get
      {
        return m_vOwner;
      }
      set
      {
        m_vOwner = value;
      }
    }
    [OracleFilterPropertyInternalName("QUEUE_NAME"), OracleFilterProperty, OracleDisplayName("StrProperty_Name_DisplayName")]
    public string Name
    {
      get
      {
        return m_vName;
      }
      set
      {
        m_vName = value;
      }
    }
    /// <summary>
    /// The property name Kind differs from its internal name QUEUE_TYPE.
    /// </summary>
    [OracleFilterPropertyInternalName("QUEUE_TYPE"), OracleFilterProperty, OracleDisplayName("StrProperty_QueueType_DisplayName")]
    public OracleConditionValueQueueType Kind
    {
      get
      {
        return m_vKind;
      }
      set
      {
        m_vKind = value;
      }
    }
    /// <summary>
    /// Uses the same internal name QUEUETABLE_NAME as the Name property on queue tables.
    /// </summary>
    [OracleFilterPropertyInternalName("QUEUETABLE_NAME"), OracleFilterProperty, OracleDisplayName("StrProperty_QueueTableName_DisplayName")]
    public string QueueTableName
    {
      get
      {
        return m_vQTableName;
      }
      set
      {
        m_vQTableName = value;
      }
    }
    /// <summary>
    /// Both flags default to false.
    /// </summary>
    [OracleFilterPropertyInternalName("ENQUEUE_ENABLED"), OracleFilterProperty, OracleDisplayName("StrProperty_QueueEnqueueEnabled_DisplayName")]
    public bool EnqueueEnabled
    {
      get
      {
        return m_vEnqueuEnabled;
      }
      set
      {
        m_vEnqueuEnabled = value;
      }
    }
    [OracleFilterPropertyInternalName("DEQUEUE_ENABLED"), OracleFilterProperty, OracleDisplayName("StrProperty_QueueDequeueEnabled_DisplayName")]
    public bool DequeueEnabled
    {
      get
      {
        return m_vDequeuEnabled;
      }
      set
      {
        m_vDequeuEnabled = value;
      }
    }

    /// <summary>
    /// Protected constructor; instances come from the static field.
    /// </summary>
    protected OracleQueuesFilterProperties() { }
    /// <summary>
    /// Shared static instance for the queues node.
    /// </summary>
    public static OracleQueuesFilterProperties s_vQueuesFilterProperties = new OracleQueuesFilterProperties();
  }

  /// <summary>
  /// Represents the filter property class for QueueTables Node.
  /// </summary>
  internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
  {
    protected string m_vOwner = String.Empty;
    protected string m_vName = String.Empty;
    /// <summary>
    /// Named m_vKind but backs PayLoadType, whose internal name is PAYLOAD_TYPE.
    /// </summary>
    protected OracleConditionValueQueueTablePayloadType m_vKind;

    /// <summary>
    /// Owner filter with Context = 1u, matching the other owner properties.
    /// </summary>
    [OracleFilterPropertyInternalName("OWNER"), OracleFilterProperty(Context = 1u), OracleDisplayName("StrProperty_Owner_DisplayName")]
    public string Owner
    {
      get
      {
        return m_vOwner;
      }
      set
      {
        m_vOwner = value;
      }
    }
    [OracleFilterPropertyInternalName("QUEUETABLE_NAME"), OracleFilterProperty, OracleDisplayName("StrProperty_Name_DisplayName")]
    public string Name
    {
      get
      {
        return m_vName;
      }
      set
      {
        m_vName = value;
      }
    }
    [OracleFilterPropertyInternalName("PAYLOAD_TYPE"), OracleFilterProperty, OracleDisplayName("StrProperty_QueueTablePayloadType_DisplayName")]
    public OracleConditionValueQueueTablePayloadType PayLoadType
    {
      get
      {
        return m_vKind;
      }
      set
      {
        m_vKind = value;
      }
    }

    /// <summary>
    /// Protected constructor; instances come from the static field.
    /// </summary>
    protected OracleQueueTablesFilterProperties() { }
    /// <summary>
    /// Shared static instance for the queue tables node.
    /// </summary>
    public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties();
  }


  /// <summary>
  /// Represents the filter property class for ADDM tasks Node.
  /// </summary>
  internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
  {
    protected string m_vOwner = String.Empty;
    protected string m_vName = string.Empty;
    /// <summary>
    /// Task ID is a decimal that starts at 0.
    /// </summary>
    protected decimal m_vTaskID = 0;
    /// <summary>
    /// Both dates are captured from DateTime.Now at construction, which for the static instance
    /// means type initialization.
    /// </summary>
    protected DateTime m_vCreation = DateTime.Now;
    protected DateTime m_vLastModification = DateTime.Now;
    /// <summary>
    /// Analysis status is held as free text, not as a condition-value type, and starts empty.
    /// </summary>
    protected string m_vAnalysisStatus = string.Empty;
    protected bool m_vReadOnly = false;

    [OracleFilterProperty(Context = 1u), OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName")]
    public string Owner
    {
      get
      {
        return m_vOwner;
      }
      set
      {
        m_vOwner = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("NAME"), OracleDisplayName("StrProperty_Name_DisplayName")]
    public string Name
    {
      get
      {
        return m_vName;
      }
      set
      {
        m_vName = value;
      }
    }
    /// <summary>
    /// Internal name TASK_ID, with a decimal value.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("TASK_ID"), OracleDisplayName("StrProperty_ADDMTaskTaskID_DisplayName")]
    public decimal TaskID
    {
      get
      {
        return m_vTaskID;
      }
      set
      {
        m_vTaskID = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_Creation_DisplayName")]
    public DateTime Creation
    {
      get
      {
        return m_vCreation;
      }
      set
      {
        m_vCreation = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("LAST_MODIFIED"), OracleDisplayName("StrProperty_LastModification_DisplayName")]
    public DateTime LastModification
    {
      get
      {
        return m_vLastModification;
      }
      set
      {
        m_vLastModification = value;
      }
    }
    /// <summary>
    /// The property name AnalysisStatus maps to the shorter internal name STATUS.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("STATUS"), OracleDisplayName("StrProperty_ADDMTaskAnalysisStatus_DisplayName")]
    public string AnalysisStatus
    {
      get
      {
        return m_vAnalysisStatus;
      }
      set
      {
        m_vAnalysisStatus = value;
      }
    }
    /// <summary>
    /// Boolean filter that defaults to false.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("READ_ONLY"), OracleDisplayName("StrProperty_ADDMReadOnly_DisplayName")]
    public bool ReadOnly
    {
      get
      {
        return m_vReadOnly;
      }
      set
      {
        m_vReadOnly = value;
      }
    }

    /// <summary>
    /// Protected constructor; instances come from the static field.
    /// </summary>
    protected OracleADDMTasksFilterProperties() { }
    /// <summary>
    /// Shared static instance for the ADDM tasks node.
    /// </summary>
    public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties();
  }



  /// <summary>
  /// Represents the filter property class for AWR snapshots Node.
  /// </summary>
  internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
  {
    /// <summary>
    /// The three numeric identifiers start at 0 and are decimals, not integers.
    /// </summary>
    protected decimal m_vSnapshotID = 0;
    protected decimal m_vDatabaseID = 0;
    protected decimal m_vDatabaseInstance = 0;
    /// <summary>
    /// The interval bounds start at the construction time, read separately for each field.
    /// </summary>
    protected DateTime m_vBeginIntervalTime = DateTime.Now;
    protected DateTime m_vEndIntervalTime = DateTime.Now;
    /// <summary>
    /// The snapshot level is kept as text and starts empty.
    /// </summary>
    protected string m_vSnapLevel = String.Empty;

    /// <summary>
    /// Unlike the other classes, this one has no Owner property, so none of its filters sets
    /// Context = 1u.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("SNAP_ID"), OracleDisplayName("StrProperty_AWRSnapshotSnapshotID_DisplayName")]
    public decimal SnapshotID
    {
      get
      {
        return m_vSnapshotID;
      }
      set
      {
        m_vSnapshotID = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("DB_ID"), OracleDisplayName("StrProperty_AWRSnapshotDatabaseID_DisplayName")]
    public decimal DatabaseID
    {
      get
      {
        return m_vDatabaseID;
      }
      set
      {
        m_vDatabaseID = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("DB_INSTANCE"), OracleDisplayName("StrProperty_AWRSnapshotDatabaseInstance_DisplayName")]
    public decimal DatabaseInstance
    {
      get
      {
        return m_vDatabaseInstance;
      }
      set
      {
        m_vDatabaseInstance = value;
      }
    }
    /// <summary>
    /// Maps to BEGIN_INTERVAL_TIME; EndIntervalTime below maps to END_INTERVAL_TIME.
    /// </summary>
    [OracleFilterProperty, OracleFilterPropertyInternalName("BEGIN_INTERVAL_TIME"), OracleDisplayName("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName")]
    public DateTime BeginIntervalTime
    {
      get
      {
        return m_vBeginIntervalTime;
      }
      set
      {
        m_vBeginIntervalTime = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("END_INTERVAL_TIME"), OracleDisplayName("StrProperty_AWRSnapshotEndIntervalTime_DisplayName")]
    public DateTime EndIntervalTime
    {
      get
      {
        return m_vEndIntervalTime;
      }
      set
      {
        m_vEndIntervalTime = value;
      }
    }
    [OracleFilterProperty, OracleFilterPropertyInternalName("SNAP_LEVEL"), OracleDisplayName("StrProperty_AWRSnapshotSnapLevel_DisplayName")]
    public string SnapLevel
    {
      get
      {
        return m_vSnapLevel;
      }
      set
      {
        m_vSnapLevel = value;
      }
    }

    /// <summary>
    /// Protected constructor; instances come from the static field.
    /// </summary>
    protected OracleAWRSnapshotsFilterProperties() { }
    /// <summary>
    /// Shared static instance for the AWR snapshots node.
    /// </summary>
    public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties();
  }
  #endregion
}
