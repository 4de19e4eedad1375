/*
 * Holds the filter values for several categories of database objects (types, XML schemas, roles,
 * users, queues, queue tables, ADDM tasks, AWR snapshots) and a set of per-connection settings.
 * Each filter class pairs a protected backing field with a public property tagged with a
 * display-name resource key, a filter marker and an upper-case internal name. Each filter class
 * also keeps one static shared instance built by its protected constructor, so a value set through
 * that instance is seen by every other reader of it. The connection settings class is public, can
 * be written to and read from XML by XmlSerializer, and can be cloned so edits happen on a copy.
 */
using Microsoft.VisualStudio.Shell;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
    #region Filter property classes
    /// <summary>
    /// Types
    /// </summary>
    internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vOwner = string.Empty;
        /// <summary>
        /// Every string field in the filter classes starts as an empty string rather than null, so
        /// a getter returns an empty string until its setter runs and readers need no null check.
        /// </summary>
        protected string m_vName = string.Empty;
        /// <summary>
        /// The OracleConditionValue fields here have no initializer, so each holds its type's
        /// default until Kind, Predefined, Incomplete, Instantiable or Final is set.
        /// </summary>
        protected OracleConditionValueUDTType m_vKind;
        /// <summary>
        /// Both date fields take DateTime.Now when the instance is built; for the shared instance
        /// that happens when the static field initializer runs, so an unset date reads as that
        /// moment, not as the time the filter is used.
        /// </summary>
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLastModificationDate = DateTime.Now;
        /// <summary>
        /// Starts false because it has no initializer, unlike the four yes/no fields below, which
        /// use a separate type instead of bool.
        /// </summary>
        protected bool m_vCompiledWithDebugInformation;
        protected OracleConditionValueYesNo m_vPredefined;
        protected OracleConditionValueYesNo m_vIncomplete;
        protected OracleConditionValueYesNo m_vInstantiable;
        protected OracleConditionValueYesNo m_vFinal;
        protected string m_vSupertypeObjectName = string.Empty;
        protected string m_vSupertypeObjectOwner = string.Empty;
        protected string m_vCollectionElementObjectName = string.Empty;
        protected string m_vCollectionElementObjectOwner = string.Empty;

        // Singleton instance
        public static OracleUDTsFilterProperties s_vUDTsFilterProperties = new OracleUDTsFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected, so code outside the class and its subclasses can't create an instance;
        /// callers use the static s_vUDTsFilterProperties field, which is built once when the type
        /// is initialized and shared by all of them.
        /// </summary>
        protected OracleUDTsFilterProperties()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Owner is the only property here whose filter attribute sets Context = 1u; the Owner
        /// properties of the XML schema, queue, queue table and ADDM task classes carry the same
        /// setting, and no other property in the document does.
        /// </summary>
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        [OracleFilterProperty(Context = 1u)]
        [OracleFilterPropertyInternalName("OWNER")]
        public string Owner
        {
            get { return this.m_vOwner; }
            set { this.m_vOwner = value; }
        }

        /// <summary>
        /// The third attribute pairs the property with the internal name TYPE_NAME, which differs
        /// from the C# name, so renaming the property leaves the string the attribute carries
        /// unchanged.
        /// </summary>
        [OracleDisplayName("StrProperty_Name_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("TYPE_NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        /// <summary>
        /// Exposed as Kind but tagged with the internal name TYPECODE, so a text search for one
        /// name won't find the other.
        /// </summary>
        [OracleDisplayName("StrProperty_UDTTypeCode_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("TYPECODE")]
        public OracleConditionValueUDTType Kind
        {
            get { return this.m_vKind; }
            set { this.m_vKind = value; }
        }

        /// <summary>
        /// CREATED is also the internal name of CreationDate in the users class and of Creation in
        /// the ADDM task class, and this property shares its display key with the ADDM task
        /// property.
        /// </summary>
        [OracleDisplayName("StrProperty_Creation_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("CREATED")]
        public DateTime CreationDate
        {
            get { return this.m_vCreationDate; }
            set { this.m_vCreationDate = value; }
        }

        /// <summary>
        /// Tagged LAST_DDL_TIME, while the ADDM task class uses LAST_MODIFIED with the same display
        /// key StrProperty_LastModification_DisplayName, so one shown label maps to two different
        /// internal names depending on the category.
        /// </summary>
        [OracleDisplayName("StrProperty_LastModification_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("LAST_DDL_TIME")]
        public DateTime LastModificationDate
        {
            get { return this.m_vLastModificationDate; }
            set { this.m_vLastModificationDate = value; }
        }

        /// <summary>
        /// A plain bool, so its unset value is false and reads the same as an explicit "no".
        /// </summary>
        [OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("PLSQL_DEBUG")]
        public bool CompiledWithDebugInformation
        {
            get { return this.m_vCompiledWithDebugInformation; }
            set { this.m_vCompiledWithDebugInformation = value; }
        }

        /// <summary>
        /// Predefined, Incomplete, Instantiable and Final all use OracleConditionValueYesNo rather
        /// than bool, so each has its own default value and is set independently of the others.
        /// </summary>
        [OracleDisplayName("StrProperty_UDTPredefined_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("PREDEFINED")]
        public OracleConditionValueYesNo Predefined
        {
            get { return this.m_vPredefined; }
            set { this.m_vPredefined = value; }
        }

        [OracleDisplayName("StrProperty_UDTIncomplete_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("INCOMPLETE")]
        public OracleConditionValueYesNo Incomplete
        {
            get { return this.m_vIncomplete; }
            set { this.m_vIncomplete = value; }
        }

        [OracleDisplayName("StrProperty_UDTInstantiable_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("INSTANTIABLE")]
        public OracleConditionValueYesNo Instantiable
        {
            get { return this.m_vInstantiable; }
            set { this.m_vInstantiable = value; }
        }

        [OracleDisplayName("StrProperty_UDTFinal_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("FINAL")]
        public OracleConditionValueYesNo Final
        {
            get { return this.m_vFinal; }
            set { this.m_vFinal = value; }
        }

        /// <summary>
        /// Supertype name and owner are separate strings with separate internal names; setting one
        /// doesn't update the other, and both stay empty until assigned.
        /// </summary>
        [OracleDisplayName("StrProperty_UDTSuperTypeName_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("SUPERTYPE_NAME")]
        public string SupertypeObjectName
        {
            get { return this.m_vSupertypeObjectName; }
            set { this.m_vSupertypeObjectName = value; }
        }

        [OracleDisplayName("StrProperty_UDTSuperTypeOwner_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("SUPERTYPE_OWNER")]
        public string SupertypeObjectOwner
        {
            get { return this.m_vSupertypeObjectOwner; }
            set { this.m_vSupertypeObjectOwner = value; }
        }

        /// <summary>
        /// Element type name and owner follow the same split as the supertype pair, with internal
        /// names ELEM_TYPE_NAME and ELEM_TYPE_OWNER.
        /// </summary>
        [OracleDisplayName("StrProperty_UDTElementTypeName_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("ELEM_TYPE_NAME")]
        public string CollectionElementObjectName
        {
            get { return this.m_vCollectionElementObjectName; }
            set { this.m_vCollectionElementObjectName = value; }
        }

        [OracleDisplayName("StrProperty_UDTElementTypeOwner_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("ELEM_TYPE_OWNER")]
        public string CollectionElementObjectOwner
        {
            get { return this.m_vCollectionElementObjectOwner; }
            set { this.m_vCollectionElementObjectOwner = value; }
        }
        #endregion
    }

    /// <summary>
    /// XMLSchemas
    /// </summary>
    internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// SchemaURL and QualifiedSchemaURL are held in separate fields; neither is derived from
        /// the other, so a caller must set each one.
        /// </summary>
        protected string m_vSchemaURL = string.Empty;
        protected string m_vQualifiedSchemaURL = string.Empty;
        /// <summary>
        /// No initializer, so Local starts at its type's default.
        /// </summary>
        protected OracleConditionValueXMLSchemaLocal m_vLocal;

        // Singleton
        public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Same pattern as the other filter classes: only the static s_vXMLSchemasFilterProperties
        /// instance is built here, once, and shared.
        /// </summary>
        protected OracleXMLSchemasFilterProperties()
        {
        }
        #endregion

        #region Properties
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        [OracleFilterProperty(Context = 1u)]
        [OracleFilterPropertyInternalName("OWNER")]
        public string Owner
        {
            get { return this.m_vOwner; }
            set { this.m_vOwner = value; }
        }

        /// <summary>
        /// Name uses the display key StrProperty_XMLSchemaInternalName_DisplayName rather than the
        /// generic StrProperty_Name_DisplayName used by the type, role, queue, queue table and ADDM
        /// task classes.
        /// </summary>
        [OracleDisplayName("StrProperty_XMLSchemaInternalName_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        [OracleDisplayName("StrProperty_XMLSchemaURL_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("SCHEMA_URL")]
        public string SchemaURL
        {
            get { return this.m_vSchemaURL; }
            set { this.m_vSchemaURL = value; }
        }

        [OracleDisplayName("StrProperty_XMLQualifiedSchemaURL_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("QUAL_SCHEMA_URL")]
        public string QualifiedSchemaURL
        {
            get { return this.m_vQualifiedSchemaURL; }
            set { this.m_vQualifiedSchemaURL = value; }
        }

        /// <summary>
        /// The display key StrPropNameScope doesn't follow the StrProperty_..._DisplayName form
        /// used by every other property here, so a resource lookup for it has to use this exact
        /// string.
        /// </summary>
        [OracleDisplayName("StrPropNameScope")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("LOCAL")]
        public OracleConditionValueXMLSchemaLocal Local
        {
            get { return this.m_vLocal; }
            set { this.m_vLocal = value; }
        }
        #endregion
    }

    /// <summary>
    /// Roles
    /// </summary>
    internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vName = string.Empty;
        /// <summary>
        /// Roles have no owner field and so no property with Context = 1u; the class holds just a
        /// name and an authentication value.
        /// </summary>
        protected OracleConditionValueAuthentication m_vAuthentication;

        // Singleton
        public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected like the others; s_vRolesFilterProperties is the shared instance.
        /// </summary>
        protected OracleRolesFilterProperties()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// ROLE_NAME is the internal name here, while the users class tags its Name with USER_NAME
        /// and a user-specific display key.
        /// </summary>
        [OracleDisplayName("StrProperty_Name_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("ROLE_NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        /// <summary>
        /// AUTHENTICATION_TYPE and OracleConditionValueAuthentication are shared with the users
        /// class, though each class has its own display key.
        /// </summary>
        [OracleDisplayName("StrProperty_RoleAuthentication_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("AUTHENTICATION_TYPE")]
        public OracleConditionValueAuthentication Authentication
        {
            get { return this.m_vAuthentication; }
            set { this.m_vAuthentication = value; }
        }
        #endregion
    }

    /// <summary>
    /// Users
    /// </summary>
    internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vName = string.Empty;
        protected OracleConditionValueAuthentication m_vAuthentication;
        protected OracleConditionValueAccountStatus m_vAccountStatus;
        /// <summary>
        /// The three DateTime fields each call DateTime.Now separately, so their defaults can
        /// differ by a few ticks; DateTime is a value type and can't be null, so an unset lock or
        /// expiry date reads as a real moment, not as "none".
        /// </summary>
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLockDate = DateTime.Now;
        protected DateTime m_vExpiryDate = DateTime.Now;
        protected string m_vExternalName = string.Empty;
        /// <summary>
        /// Profile and the two tablespace names are free strings; nothing in the class checks them
        /// against each other.
        /// </summary>
        protected string m_vProfile = string.Empty;
        protected string m_vDefaultTablespace = string.Empty;
        protected string m_vTemporaryTablespace = string.Empty;
        /// <summary>
        /// Starts false; LoggedOnUser is the only bool in this class.
        /// </summary>
        protected bool m_vLoggedOnUser;

        // Singleton
        public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected; callers go through s_vUsersFilterProperties.
        /// </summary>
        protected OracleUsersFilterProperties()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Uses StrProperty_UserName_DisplayName, not the generic name key used by the type, role
        /// and queue classes.
        /// </summary>
        [OracleDisplayName("StrProperty_UserName_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("USER_NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        [OracleDisplayName("StrProperty_UserAuthentication_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("AUTHENTICATION_TYPE")]
        public OracleConditionValueAuthentication Authentication
        {
            get { return this.m_vAuthentication; }
            set { this.m_vAuthentication = value; }
        }

        [OracleDisplayName("StrProperty_UserAccountStatus_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("ACCOUNT_STATUS")]
        public OracleConditionValueAccountStatus AccountStatus
        {
            get { return this.m_vAccountStatus; }
            set { this.m_vAccountStatus = value; }
        }

        /// <summary>
        /// Internal name CREATED matches the type and ADDM task classes, but the display key
        /// StrProperty_UserCreation_DisplayName is specific to users.
        /// </summary>
        [OracleDisplayName("StrProperty_UserCreation_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("CREATED")]
        public DateTime CreationDate
        {
            get { return this.m_vCreationDate; }
            set { this.m_vCreationDate = value; }
        }

        [OracleDisplayName("StrProperty_UserLockDate_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("LOCK_DATE")]
        public DateTime LockDate
        {
            get { return this.m_vLockDate; }
            set { this.m_vLockDate = value; }
        }

        /// <summary>
        /// Has the same construction-time default as LockDate, so both dates read alike until one
        /// is set.
        /// </summary>
        [OracleDisplayName("StrProperty_UserExpiryDate_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("EXPIRY_DATE")]
        public DateTime ExpiryDate
        {
            get { return this.m_vExpiryDate; }
            set { this.m_vExpiryDate = value; }
        }

        [OracleDisplayName("StrProperty_UserExternalName_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("EXTERNAL_NAME")]
        public string ExternalName
        {
            get { return this.m_vExternalName; }
            set { this.m_vExternalName = value; }
        }

        [OracleDisplayName("StrProperty_UserProfile_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("PROFILE")]
        public string Profile
        {
            get { return this.m_vProfile; }
            set { this.m_vProfile = value; }
        }

        [OracleDisplayName("StrProperty_UserDefaultTablespace_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("DEFAULT_TABLESPACE")]
        public string DefaultTablespace
        {
            get { return this.m_vDefaultTablespace; }
            set { this.m_vDefaultTablespace = value; }
        }

        [OracleDisplayName("StrProperty_UserTemporaryTablespace_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("TEMPORARY_TABLESPACE")]
        public string TemporaryTablespace
        {
            get { return this.m_vTemporaryTablespace; }
            set { this.m_vTemporaryTablespace = value; }
        }

        /// <summary>
        /// Tagged LOGGED_ON_USER; unset it is false.
        /// </summary>
        [OracleDisplayName("StrProperty_UserLoggedOn_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("LOGGED_ON_USER")]
        public bool LoggedOnUser
        {
            get { return this.m_vLoggedOnUser; }
            set { this.m_vLoggedOnUser = value; }
        }
        #endregion
    }

    /// <summary>
    /// Queues
    /// </summary>
    internal class OracleQueuesFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected OracleConditionValueQueueType m_vKind;
        /// <summary>
        /// Backs QueueTableName; the field and property names differ, so both have to be found when
        /// either is changed.
        /// </summary>
        protected string m_vQTableName = string.Empty;
        /// <summary>
        /// m_vEnqueuEnabled and m_vDequeuEnabled back EnqueueEnabled and DequeueEnabled and both
        /// start false.
        /// </summary>
        protected bool m_vEnqueuEnabled;
        protected bool m_vDequeuEnabled;

        // Singleton
        public static OracleQueuesFilterProperties s_vQueuesFilterProperties = new OracleQueuesFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected; the shared instance is s_vQueuesFilterProperties.
        /// </summary>
        protected OracleQueuesFilterProperties()
        {
        }
        #endregion

        #region Properties
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        [OracleFilterProperty(Context = 1u)]
        [OracleFilterPropertyInternalName("OWNER")]
        public string Owner
        {
            get { return this.m_vOwner; }
            set { this.m_vOwner = value; }
        }

        /// <summary>
        /// QUEUE_NAME here, while the queue table class tags its Name with QUEUETABLE_NAME.
        /// </summary>
        [OracleDisplayName("StrProperty_Name_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("QUEUE_NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        [OracleDisplayName("StrProperty_QueueType_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("QUEUE_TYPE")]
        public OracleConditionValueQueueType Kind
        {
            get { return this.m_vKind; }
            set { this.m_vKind = value; }
        }

        /// <summary>
        /// Tagged QUEUETABLE_NAME, the same string that OracleQueueTablesFilterProperties uses for
        /// its Name, so the two classes carry one internal name on differently named properties.
        /// </summary>
        [OracleDisplayName("StrProperty_QueueTableName_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("QUEUETABLE_NAME")]
        public string QueueTableName
        {
            get { return this.m_vQTableName; }
            set { this.m_vQTableName = value; }
        }

        /// <summary>
        /// Enqueue and dequeue flags are independent bools; nothing ties one to the other.
        /// </summary>
        [OracleDisplayName("StrProperty_QueueEnqueueEnabled_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("ENQUEUE_ENABLED")]
        public bool EnqueueEnabled
        {
            get { return this.m_vEnqueuEnabled; }
            set { this.m_vEnqueuEnabled = value; }
        }

        [OracleDisplayName("StrProperty_QueueDequeueEnabled_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("DEQUEUE_ENABLED")]
        public bool DequeueEnabled
        {
            get { return this.m_vDequeuEnabled; }
            set { this.m_vDequeuEnabled = value; }
        }
        #endregion
    }

    /// <summary>
    /// QueueTables
    /// </summary>
    internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// The field is named m_vKind but is exposed as PayLoadType, not as Kind as in the type and
        /// queue classes.
        /// </summary>
        protected OracleConditionValueQueueTablePayloadType m_vKind;

        // Singleton
        public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected; the shared instance is s_vQueueTablesFilterProperties.
        /// </summary>
        protected OracleQueueTablesFilterProperties()
        {
        }
        #endregion

        #region Properties
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        [OracleFilterProperty(Context = 1u)]
        [OracleFilterPropertyInternalName("OWNER")]
        public string Owner
        {
            get { return this.m_vOwner; }
            set { this.m_vOwner = value; }
        }

        [OracleDisplayName("StrProperty_Name_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("QUEUETABLE_NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        /// <summary>
        /// Internal name PAYLOAD_TYPE; unset, the value is the default of
        /// OracleConditionValueQueueTablePayloadType.
        /// </summary>
        [OracleDisplayName("StrProperty_QueueTablePayloadType_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("PAYLOAD_TYPE")]
        public OracleConditionValueQueueTablePayloadType PayLoadType
        {
            get { return this.m_vKind; }
            set { this.m_vKind = value; }
        }
        #endregion
    }

    /// <summary>
    /// ADDMTasks
    /// </summary>
    internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        // Values
        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// new decimal() is 0m, so TaskID reads as zero until set, and zero looks the same as a
        /// task numbered zero.
        /// </summary>
        protected decimal m_vTaskID = new decimal();
        protected DateTime m_vCreation = DateTime.Now;
        /// <summary>
        /// Creation and last modification each take DateTime.Now on construction, so both start at
        /// about the same moment.
        /// </summary>
        protected DateTime m_vLastModification = DateTime.Now;
        protected string m_vAnalysisStatus = string.Empty;
        protected bool m_vReadOnly;

        // Singleton
        public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected; the shared instance is s_vADDMTasksFilterProperties.
        /// </summary>
        protected OracleADDMTasksFilterProperties()
        {
        }
        #endregion

        #region Properties
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        [OracleFilterProperty(Context = 1u)]
        [OracleFilterPropertyInternalName("OWNER")]
        public string Owner
        {
            get { return this.m_vOwner; }
            set { this.m_vOwner = value; }
        }

        [OracleDisplayName("StrProperty_Name_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("NAME")]
        public string Name
        {
            get { return this.m_vName; }
            set { this.m_vName = value; }
        }

        /// <summary>
        /// TaskID is a decimal, not an int, so the full decimal range can be held without
        /// conversion.
        /// </summary>
        [OracleDisplayName("StrProperty_ADDMTaskTaskID_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("TASK_ID")]
        public decimal TaskID
        {
            get { return this.m_vTaskID; }
            set { this.m_vTaskID = value; }
        }

        [OracleDisplayName("StrProperty_Creation_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("CREATED")]
        public DateTime Creation
        {
            get { return this.m_vCreation; }
            set { this.m_vCreation = value; }
        }

        /// <summary>
        /// Tagged LAST_MODIFIED, where the type class tags its date with LAST_DDL_TIME; the display
        /// key is the same in both.
        /// </summary>
        [OracleDisplayName("StrProperty_LastModification_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("LAST_MODIFIED")]
        public DateTime LastModification
        {
            get { return this.m_vLastModification; }
            set { this.m_vLastModification = value; }
        }

        /// <summary>
        /// AnalysisStatus is a plain string tagged STATUS, not a condition-value type, so any text
        /// is accepted.
        /// </summary>
        [OracleDisplayName("StrProperty_ADDMTaskAnalysisStatus_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("STATUS")]
        public string AnalysisStatus
        {
            get { return this.m_vAnalysisStatus; }
            set { this.m_vAnalysisStatus = value; }
        }

        /// <summary>
        /// Starts false; ReadOnly describes the task value here and has no effect on whether this
        /// property can be set.
        /// </summary>
        [OracleDisplayName("StrProperty_ADDMReadOnly_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("READ_ONLY")]
        public bool ReadOnly
        {
            get { return this.m_vReadOnly; }
            set { this.m_vReadOnly = value; }
        }
        #endregion
    }

    /// <summary>
    /// AWRSnapshots
    /// </summary>
    internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
    {
        #region Declarations
        /// <summary>
        /// AWR snapshots have no owner or name; the three numeric IDs are decimals that all start
        /// at 0m.
        /// </summary>
        protected decimal m_vSnapshotID = new decimal();
        protected decimal m_vDatabaseID = new decimal();
        protected decimal m_vDatabaseInstance = new decimal();
        /// <summary>
        /// Begin and end each call DateTime.Now separately, so the default interval has about zero
        /// length; nothing in the class keeps begin at or before end.
        /// </summary>
        protected DateTime m_vBeginIntervalTime = DateTime.Now;
        protected DateTime m_vEndIntervalTime = DateTime.Now;
        /// <summary>
        /// SnapLevel is a string defaulting to empty, not a number like the IDs above.
        /// </summary>
        protected string m_vSnapLevel = string.Empty;

        // Singleton
        public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties();
        #endregion

        #region Constructors
        /// <summary>
        /// Protected; the shared instance is s_vAWRSnapshotsFilterProperties.
        /// </summary>
        protected OracleAWRSnapshotsFilterProperties()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Tagged SNAP_ID; with DatabaseID and DatabaseInstance, all three identifiers are separate
        /// filter properties.
        /// </summary>
        [OracleDisplayName("StrProperty_AWRSnapshotSnapshotID_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("SNAP_ID")]
        public decimal SnapshotID
        {
            get { return this.m_vSnapshotID; }
            set { this.m_vSnapshotID = value; }
        }

        [OracleDisplayName("StrProperty_AWRSnapshotDatabaseID_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("DB_ID")]
        public decimal DatabaseID
        {
            get { return this.m_vDatabaseID; }
            set { this.m_vDatabaseID = value; }
        }

        [OracleDisplayName("StrProperty_AWRSnapshotDatabaseInstance_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("DB_INSTANCE")]
        public decimal DatabaseInstance
        {
            get { return this.m_vDatabaseInstance; }
            set { this.m_vDatabaseInstance = value; }
        }

        [OracleDisplayName("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("BEGIN_INTERVAL_TIME")]
        public DateTime BeginIntervalTime
        {
            get { return this.m_vBeginIntervalTime; }
            set { this.m_vBeginIntervalTime = value; }
        }

        [OracleDisplayName("StrProperty_AWRSnapshotEndIntervalTime_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("END_INTERVAL_TIME")]
        public DateTime EndIntervalTime
        {
            get { return this.m_vEndIntervalTime; }
            set { this.m_vEndIntervalTime = value; }
        }

        [OracleDisplayName("StrProperty_AWRSnapshotSnapLevel_DisplayName")]
        [OracleFilterProperty()]
        [OracleFilterPropertyInternalName("SNAP_LEVEL")]
        public string SnapLevel
        {
            get { return this.m_vSnapLevel; }
            set { this.m_vSnapLevel = value; }
        }
        #endregion
    }
    #endregion

    #region Profile classes
    /// <summary>
    /// Connection specific application settings.
    /// </summary>
    [XmlType(TypeName = "OracleConnectionDataProperties")]
    public class OracleConnectionDataProperties : OracleCategoryFilterProperties, ICloneable
    {
        #region Declarations
        // Shared instance
        public static OracleConnectionDataProperties s_vConnectionFilterProperties = new OracleConnectionDataProperties();
        
        // Values
        protected int m_vDebugOrder;
        /// <summary>
        /// A plain bool copied by value in Clone; false when unset.
        /// </summary>
        protected bool m_vIntegratedSecurity;
        /// <summary>
        /// Unlike the filter classes, the two name fields have no initializer, so they are null on
        /// a new instance and stay null in a copy made from a null or empty source.
        /// </summary>
        protected string m_vConnectionName;
        protected string m_vConnectionDisplayName;
        /// <summary>
        /// Null until set; Clone checks for null before calling this object's own Clone, so a null
        /// value stays null in the copy.
        /// </summary>
        protected OracleConnectionNodesVisibility m_vVisibileCollections;
        protected bool m_vDisplayPublicSynonyms;
        /// <summary>
        /// Starts as an empty array rather than null, so callers can read Length without a null
        /// check.
        /// </summary>
        protected string[] m_vSchemas = new string[] { };
        #endregion

        #region Misc properties
        /// <summary>
        /// Setting viewing order in case of viewing more than one set of Database and Debug nodes
        /// </summary>
        public int DebugOrder
        {
            // No range check; any int is kept, and Clone copies it as is.
            get { return this.m_vDebugOrder; }
            set { this.m_vDebugOrder = value; }
        }

        /// <summary>
        /// Is integrated security used for this connection or not
        /// </summary>
        public bool IntegratedSecurity
        {
            get { return this.m_vIntegratedSecurity; }
            set { this.m_vIntegratedSecurity = value; }
        }

        /// <summary>
        /// Name of Database connection to keep track which connection the settings belong to
        /// </summary>
        public string ConnectionName
        {
            // The properties in this region carry no display or filter attributes, so only
            // Schemas, VisibileCollections and DisplayPublicSynonyms below are tagged as filter
            // properties.
            get { return this.m_vConnectionName; }
            set { this.m_vConnectionName = value; }
        }

        /// <summary>
        /// Connection name for display purpose 
        /// </summary>
        public string ConnectionDisplayName
        {
            // Kept apart from ConnectionName, so changing the shown name doesn't change the name
            // the settings are matched by.
            get { return this.m_vConnectionDisplayName; }
            set { this.m_vConnectionDisplayName = value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Displayed schemas in this connection. These values are configurable in the connection properties
        /// </summary>
        [XmlArray(ElementName = "DisplayedSchemas"), XmlArrayItem(ElementName = "DS")]
        [OracleDisplayName("StrProperty_ConnectionDisplayedSchemas_DisplayName")]
        [OracleFilterProperty()]
        public string[] Schemas
        {
            // The getter returns the stored array itself, so changing an element through it
            // changes this object; Clone is how to get a separate array. The setter accepts null.
            get { return this.m_vSchemas; }
            set { this.m_vSchemas = value; }
        }

        /// <summary>
        /// Visible collections in this connection. These values are configurable in the connection properties
        /// </summary>
        [XmlElement(ElementName = "VisibileCollections")]
        [OracleDisplayName("StrProperty_ConnectionVisibleCollections_DisplayName")]
        [OracleFilterProperty()]
        public OracleConnectionNodesVisibility VisibileCollections
        {
            // The XML element name is fixed as VisibileCollections with that spelling; changing
            // the ElementName would stop XML already written under this name from being read back
            // into this property.
            get { return this.m_vVisibileCollections; }
            set { this.m_vVisibileCollections = value; }
        }

        /// <summary>
        /// Dislay public synonyms in this connection. These values are configurable in the connection properties
        /// </summary>
        [OracleDisplayName("StrProperty_ConnectionDisplayPubSyn_DisplayName")]
        [OracleFilterProperty()]
        public bool DisplayPublicSynonyms
        {
            // Has no XmlElement attribute, so XmlSerializer writes it as an element named after
            // the property.
            get { return this.m_vDisplayPublicSynonyms; }
            set { this.m_vDisplayPublicSynonyms = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default class constructor.
        /// </summary>
        public OracleConnectionDataProperties()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Method to return a copy of "oracle connection specific application settings" to calling function. It is called 
        /// when calling function doesn't want to modify original object "oracle connection specific application settings" directly
        /// but just wants to make a copy of it to modify its values so original values can be used if required. When OK
        /// is pressed in connection properties form then calling function writes copied object of "oracle connection specific application settings"/ 
        /// values back to original/ database.
        /// </summary>
        /// <returns>Returns a new copy of object "oracle connection specific application settings" to calling function. </returns>
        public Object Clone()
        {
            // The copy starts with null names, null collections and its own empty schema array;
            // the steps below replace only those values that are present in the source.
            // String.Clone returns the same string instance, which is fine because strings can't
            // be changed.
            OracleConnectionDataProperties oConnDataPropCopy = new OracleConnectionDataProperties();

            // copy connection display name
            if (this.m_vConnectionDisplayName != null &&
                this.m_vConnectionDisplayName.Length > 0)
                oConnDataPropCopy.m_vConnectionDisplayName = (String)this.m_vConnectionDisplayName.Clone();

            // copy connection name
            if (this.m_vConnectionName != null &&
                this.m_vConnectionName.Length > 0)
                oConnDataPropCopy.m_vConnectionName = (String)this.m_vConnectionName.Clone();

            // copy debug order
            oConnDataPropCopy.m_vDebugOrder = this.m_vDebugOrder;

            // copy display public synonyms
            oConnDataPropCopy.m_vDisplayPublicSynonyms = this.m_vDisplayPublicSynonyms;

            // copy integrated security flag
            oConnDataPropCopy.m_vIntegratedSecurity = this.m_vIntegratedSecurity;

            // copy displayed schemas
            if (this.m_vSchemas != null &&
                this.m_vSchemas.Length > 0)
                oConnDataPropCopy.m_vSchemas = (String[])this.m_vSchemas.Clone();

            // copy visible collections
            if (this.m_vVisibileCollections != null)
                oConnDataPropCopy.m_vVisibileCollections = (OracleConnectionNodesVisibility)this.m_vVisibileCollections.Clone();

            // Every field declared in this class is handled above. For example, a source with
            // ConnectionName "" and Schemas {"A","B"} gives a copy with ConnectionName null and a
            // new array holding the same two strings, so replacing an element in the copy's array
            // leaves the source unchanged.
            return oConnDataPropCopy;
        }
        #endregion
    }
    #endregion
}
