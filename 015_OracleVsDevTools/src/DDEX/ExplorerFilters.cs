namespace Oracle.VsDevTools.DDEX
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Xml;

#if EXPLORERFILTERS_ATTRIBUTES // other copies of these attributes are built: OracleFilterProperty and OracleFilterPropertyInternalName of OracleCategoryFilter.cs, OracleDisplayName of OracleSVCDbg.cs
    /// <summary>
    /// OracleFilterProperty. 
    /// 
    /// </summary>
    /// <remarks>This attribute is used by Oracle Explorer nodes in order to apply User filters in order to return a filtered
    /// list of objects from the Oracle database.
    /// 
    /// The  OracleFilterPropertyAttribute attribute has to be applied to classes derived from OracleCategoryFilterProperties
    /// and containing filter values for each node where filters are applied.</remarks>
    [AttributeUsage(AttributeTargets.Property)]
	internal class OracleFilterPropertyAttribute : Attribute
	{
        /// <summary>
        /// Stays null unless the two-argument constructor is used. The named-argument form, as in
        /// Context = 1u, can set Context but not this name, because the property has no setter.
        /// </summary>
        protected string m_vInternalName=null;
        
        protected uint m_vContext = 0;


        /// <summary>Gets the internal name of the property.
        /// 
        /// </summary>
        /// <returns>The internal name of the property.</returns>
        /// <remarks>Use the overloaded constructor to set the internal name directly in the attribute constructor.</remarks>
        public string InternalName
        {
            get
            {
                return m_vInternalName;
            }
        }

        /// <summary>Gets or sets context to be used.
        /// 
        /// </summary>
        /// <returns>The context to be used.</returns>
        public uint Context
        {
            get
            {
                return m_vContext;
            }
            set
            {
                m_vContext = value;
            }
        }
        #region Constructors

        /// <summary>Constructor
        /// 
        /// </summary>
        public OracleFilterPropertyAttribute()
        {
        }

        /// <summary>Constructor
        /// 
        /// </summary>
        /// <remarks>Use this overloaded constructor to set the internal name and the context directly.</remarks>
        public OracleFilterPropertyAttribute(string pInternalName, uint pContext)
        {
            m_vInternalName = pInternalName;
            m_vContext = pContext;
        }
        #endregion
	}
	
	/// <summary>
	/// Carries the database column name a filter property maps to, such as OWNER or TYPE_NAME.
	/// Together with the display name attribute, it links each property to its column and its
	/// label.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal class OracleFilterPropertyInternalNameAttribute : Attribute
	{
        protected string m_vInternalName=null;
        
        protected uint m_vContext = 0;


        /// <summary>Gets the internal name of the property.
        /// 
        /// </summary>
        /// <returns>The internal name of the property.</returns>
        /// <remarks>Use the overloaded constructor to set the internal name directly in the attribute constructor.</remarks>
        public string InternalName
        {
            get
            {
                return m_vInternalName;
            }
        }

        /// <summary>Gets or sets context to be used.
        /// 
        /// </summary>
        /// <returns>The context to be used.</returns>
        public uint Context
        {
            get
            {
                return m_vContext;
            }
            set
            {
                m_vContext = value;
            }
        }
        #region Constructors

        /// <summary>Constructor
        /// 
        /// </summary>
        public OracleFilterPropertyInternalNameAttribute()
        {
        }

        /// <summary>Constructor
        /// 
        /// </summary>
        /// <remarks>Use this overloaded constructor to set the internal name directly.</remarks>
        public OracleFilterPropertyInternalNameAttribute(string pInternalName)
        {
            m_vInternalName = pInternalName;
        }

        /// <summary>Constructor
        /// 
        /// </summary>
        /// <remarks>Use this overloaded constructor to set the internal name and the context directly.</remarks>
        public OracleFilterPropertyInternalNameAttribute(string pInternalName, uint pContext)
        {
            m_vInternalName = pInternalName;
            m_vContext = pContext;
        }
        #endregion
	}

	/// <summary>
	/// Holds a resource key, such as StrProperty_Owner_DisplayName, not the literal label text.
	/// Changing a key must be matched in the resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal class OracleDisplayNameAttribute : Attribute
	{
        protected string m_vDisplayName=null;
        
        protected uint m_vContext = 0;


        /// <summary>Gets the display name of the property.
        /// 
        /// </summary>
        /// <returns>The display name of the property.</returns>
        /// <remarks>Use the overloaded constructor to set the display name directly in the attribute constructor.</remarks>
        public string DisplayName
        {
            get
            {
                return m_vDisplayName;
            }
        }

        /// <summary>Gets or sets context to be used.
        /// 
        /// </summary>
        /// <returns>The context to be used.</returns>
        public uint Context
        {
            get
            {
                return m_vContext;
            }
            set
            {
                m_vContext = value;
            }
        }
        #region Constructors

        /// <summary>Constructor
        /// 
        /// </summary>
        public OracleDisplayNameAttribute()
        {
        }

        /// <summary>Constructor
        /// 
        /// </summary>
        /// <remarks>Use this overloaded constructor to set the display name directly.</remarks>
        public OracleDisplayNameAttribute(string pInternalName)
        {
            // The argument is stored as the display name even though the parameter is called
            // pInternalName.
            m_vDisplayName = pInternalName;
        }

        /// <summary>Constructor
        /// 
        /// </summary>
        /// <remarks>Use this overloaded constructor to set the display name and the context directly.</remarks>
        public OracleDisplayNameAttribute(string pInternalName, uint pContext)
        {
            m_vDisplayName = pInternalName;
            m_vContext = pContext;
        }
        #endregion
	}
#endif

	/// <summary>
	/// Filter template for user-defined types. The protected constructor means the only instance
	/// here is the static one below, unless a derived class creates its own.
	/// </summary>
	internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		/// <summary>
		/// Left at the enum's default value, the one with numeric value 0, until set. The same
		/// holds for the other enum-typed filter fields in these classes.
		/// </summary>
		protected OracleConditionValueUDTType m_vKind;
		/// <summary>
		/// Date filters start at the moment the class is first used, not at a fixed value. Two runs
		/// therefore begin with different defaults.
		/// </summary>
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLastModificationDate = DateTime.Now;
		protected bool m_vCompiledWithDebugInformation;
		protected OracleConditionValueYesNo m_vPredefined;
		protected OracleConditionValueYesNo m_vIncomplete;
		protected OracleConditionValueYesNo m_vInstantiable;
		protected OracleConditionValueYesNo m_vFinal;
		protected string m_vSupertypeObjectName = string.Empty;
		protected string m_vSupertypeObjectOwner = string.Empty;
		protected string m_vCollectionElementObjectName = string.Empty;
		protected string m_vCollectionElementObjectOwner = string.Empty;
		#endregion
		#region public properties
		/// <summary>
		/// Owner is the only property in each class with Context 1, so it can be told apart from
		/// the rest through this attribute.
		/// </summary>
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 1u)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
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
		
		[OracleFilterPropertyInternalName("TYPE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterPropertyInternalName("TYPECODE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTTypeCode_DisplayName")]
		public OracleConditionValueUDTType Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}
		[OracleFilterPropertyInternalName("CREATED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		public DateTime LastModificationDate
		{
			get { return m_vLastModificationDate; }
			set { m_vLastModificationDate = value; }
		}

		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		public bool CompiledWithDebugInformation
		{
			get { return m_vCompiledWithDebugInformation; }
			set { m_vCompiledWithDebugInformation = value; }
		}

		[OracleFilterPropertyInternalName("PREDEFINED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTPredefined_DisplayName")]
		public OracleConditionValueYesNo Predefined
		{
			get { return m_vPredefined; }
			set { m_vPredefined = value; }
		}
		
		[OracleFilterPropertyInternalName("INCOMPLETE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTIncomplete_DisplayName")]
		public OracleConditionValueYesNo Incomplete
		{
			get { return m_vIncomplete; }
			set { m_vIncomplete = value; }
		}
		[OracleFilterPropertyInternalName("INSTANTIABLE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTInstantiable_DisplayName")]
		public OracleConditionValueYesNo Instantiable
		{
			get { return m_vInstantiable; }
			set { m_vInstantiable = value; }
		}
		[OracleFilterPropertyInternalName("FINAL")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTFinal_DisplayName")]
		public OracleConditionValueYesNo Final
		{
			get { return m_vFinal; }
			set { m_vFinal = value; }
		}

		[OracleFilterPropertyInternalName("SUPERTYPE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTSuperTypeName_DisplayName")]
		public string SupertypeObjectName
		{
			get { return m_vSupertypeObjectName; }
			set { m_vSupertypeObjectName = value; }
		}
		[OracleFilterPropertyInternalName("SUPERTYPE_OWNER")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTSuperTypeOwner_DisplayName")]
		public string SupertypeObjectOwner
		{
			get { return m_vSupertypeObjectOwner; }
			set { m_vSupertypeObjectOwner = value; }
		}
		[OracleFilterPropertyInternalName("ELEM_TYPE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTElementTypeName_DisplayName")]
		public string CollectionElementObjectName
		{
			get { return m_vCollectionElementObjectName; }
			set { m_vCollectionElementObjectName = value; }
		}
		[OracleFilterPropertyInternalName("ELEM_TYPE_OWNER")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTElementTypeOwner_DisplayName")]
		public string CollectionElementObjectOwner
		{
			get { return m_vCollectionElementObjectOwner; }
			set { m_vCollectionElementObjectOwner = value; }
		}
		#endregion
		#region constructors
		protected OracleUDTsFilterProperties()
		{
		}
		#endregion

		/// <summary>
		/// Shared, writable static instance. Filter values set on it are seen by every user of this
		/// category.
		/// </summary>
		public static OracleUDTsFilterProperties s_vUDTsFilterProperties = new OracleUDTsFilterProperties();
	}

	/// <summary>
	/// Filter template for XML schemas, mapping each property to its column: OWNER, NAME,
	/// SCHEMA_URL, QUAL_SCHEMA_URL and LOCAL.
	/// </summary>
	internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected string m_vSchemaURL = string.Empty;
		protected string m_vQualifiedSchemaURL = string.Empty;
		protected OracleConditionValueXMLSchemaLocal m_vLocal;
		#endregion
		#region public properties
		
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 1u)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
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
		[OracleFilterPropertyInternalName("NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_XMLSchemaInternalName_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterPropertyInternalName("SCHEMA_URL")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_XMLSchemaURL_DisplayName")]
		public string SchemaURL
		{
			get { return m_vSchemaURL; }
			set { m_vSchemaURL = value; }
		}
		[OracleFilterPropertyInternalName("QUAL_SCHEMA_URL")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_XMLQualifiedSchemaURL_DisplayName")]
		public string QualifiedSchemaURL
		{
			get { return m_vQualifiedSchemaURL; }
			set { m_vQualifiedSchemaURL = value; }
		}
		/// <summary>
		/// The display key is StrPropNameScope, which does not follow the
		/// StrProperty_..._DisplayName pattern used by the other properties. Look it up under that
		/// exact name.
		/// </summary>
		[OracleFilterPropertyInternalName("LOCAL")]
		[OracleFilterProperty]
		[OracleDisplayName("StrPropNameScope")]
		public OracleConditionValueXMLSchemaLocal Local
		{
			get { return m_vLocal; }
			set { m_vLocal = value; }
		}
		#endregion
		#region constructors
		protected OracleXMLSchemasFilterProperties()
		{
		}
		#endregion

		public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties();
	}

	/// <summary>
	/// Filter template for roles. It has no Owner property, so no property here has Context 1.
	/// </summary>
	internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vName = string.Empty;
		protected OracleConditionValueAuthentication m_vAuthentication;
		#endregion
		#region public properties
		[OracleFilterPropertyInternalName("ROLE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterPropertyInternalName("AUTHENTICATION_TYPE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_RoleAuthentication_DisplayName")]
		public OracleConditionValueAuthentication Authentication
		{
			get { return m_vAuthentication; }
			set { m_vAuthentication = value; }
		}
		#endregion
		#region constructors
		protected OracleRolesFilterProperties()
		{
		}
		#endregion

		public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties();
	}

	/// <summary>
	/// Filter template for users. It has no Owner property; the name maps to USER_NAME.
	/// </summary>
	internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vName = string.Empty;
		protected OracleConditionValueAuthentication m_vAuthentication;
		protected OracleConditionValueAccountStatus m_vAccountStatus;
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLockDate = DateTime.Now;
		/// <summary>
		/// Lock and expiry dates also start at the current time, like the creation date.
		/// </summary>
		protected DateTime m_vExpiryDate = DateTime.Now;
		protected string m_vExternalName = string.Empty;
		protected string m_vProfile = string.Empty;
		protected string m_vDefaultTablespace = string.Empty;
		protected string m_vTemporaryTablespace = string.Empty;
		protected bool m_vLoggedOnUser;
		#endregion
		#region public properties
		
		[OracleFilterPropertyInternalName("USER_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserName_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterPropertyInternalName("AUTHENTICATION_TYPE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserAuthentication_DisplayName")]
		public OracleConditionValueAuthentication Authentication
		{
			get { return m_vAuthentication; }
			set { m_vAuthentication = value; }
		}
		[OracleFilterPropertyInternalName("ACCOUNT_STATUS")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserAccountStatus_DisplayName")]
		public OracleConditionValueAccountStatus AccountStatus
		{
			get { return m_vAccountStatus; }
			set { m_vAccountStatus = value; }
		}
		[OracleFilterPropertyInternalName("CREATED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserCreation_DisplayName")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}
		[OracleFilterPropertyInternalName("LOCK_DATE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserLockDate_DisplayName")]
		public DateTime LockDate
		{
			get { return m_vLockDate; }
			set { m_vLockDate = value; }
		}
		[OracleFilterPropertyInternalName("EXPIRY_DATE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserExpiryDate_DisplayName")]
		public DateTime ExpiryDate
		{
			get { return m_vExpiryDate; }
			set { m_vExpiryDate = value; }
		}
		[OracleFilterPropertyInternalName("EXTERNAL_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserExternalName_DisplayName")]
		public string ExternalName
		{
			get { return m_vExternalName; }
			set { m_vExternalName = value; }
		}
		[OracleFilterPropertyInternalName("PROFILE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserProfile_DisplayName")]
		public string Profile
		{
			get { return m_vProfile; }
			set { m_vProfile = value; }
		}
		[OracleFilterPropertyInternalName("DEFAULT_TABLESPACE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserDefaultTablespace_DisplayName")]
		public string DefaultTablespace
		{
			get { return m_vDefaultTablespace; }
			set { m_vDefaultTablespace = value; }
		}
		[OracleFilterPropertyInternalName("TEMPORARY_TABLESPACE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserTemporaryTablespace_DisplayName")]
		public string TemporaryTablespace
		{
			get { return m_vTemporaryTablespace; }
			set { m_vTemporaryTablespace = value; }
		}
		[OracleFilterPropertyInternalName("LOGGED_ON_USER")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UserLoggedOn_DisplayName")]
		public bool LoggedOnUser
		{
			get { return m_vLoggedOnUser; }
			set { m_vLoggedOnUser = value; }
		}
		#endregion
		#region constructors
		protected OracleUsersFilterProperties()
		{
		}
		#endregion

		public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties();
	}

	/// <summary>
	/// Filter template for queues. The fields m_vEnqueuEnabled and m_vDequeuEnabled back
	/// EnqueueEnabled and DequeueEnabled.
	/// </summary>
	internal class OracleQueuesFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected OracleConditionValueQueueType m_vKind;
		protected string m_vQTableName = string.Empty;
		protected bool m_vEnqueuEnabled;
		protected bool m_vDequeuEnabled;
		#endregion
		#region public properties
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 1u)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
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
	
		[OracleFilterPropertyInternalName("QUEUE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterPropertyInternalName("QUEUE_TYPE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_QueueType_DisplayName")]
		public OracleConditionValueQueueType Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}
		[OracleFilterPropertyInternalName("QUEUETABLE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_QueueTableName_DisplayName")]
		public string QueueTableName
		{
			get { return m_vQTableName; }
			set { m_vQTableName = value; }
		}
		[OracleFilterPropertyInternalName("ENQUEUE_ENABLED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_QueueEnqueueEnabled_DisplayName")]
		public bool EnqueueEnabled
		{
			get { return m_vEnqueuEnabled; }
			set { m_vEnqueuEnabled = value; }
		}
		[OracleFilterPropertyInternalName("DEQUEUE_ENABLED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_QueueDequeueEnabled_DisplayName")]
		public bool DequeueEnabled
		{
			get { return m_vDequeuEnabled; }
			set { m_vDequeuEnabled = value; }
		}
		#endregion
		#region constructors
		protected OracleQueuesFilterProperties()
		{
		}
		#endregion

		public static OracleQueuesFilterProperties s_vQueuesFilterProperties = new OracleQueuesFilterProperties();
	}

	/// <summary>
	/// Filter template for queue tables. PayLoadType is backed by a field named m_vKind.
	/// </summary>
	internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected OracleConditionValueQueueTablePayloadType m_vKind;
		#endregion
		#region public properties
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 1u)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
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
	
		[OracleFilterPropertyInternalName("QUEUETABLE_NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		/// <summary>
		/// The property name PayLoadType differs from its field name; the column it maps to is
		/// PAYLOAD_TYPE.
		/// </summary>
		[OracleFilterPropertyInternalName("PAYLOAD_TYPE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_QueueTablePayloadType_DisplayName")]
		public OracleConditionValueQueueTablePayloadType PayLoadType
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}
		#endregion
		#region constructors
		protected OracleQueueTablesFilterProperties()
		{
		}
		#endregion

		public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties();
	}

	/// <summary>
	/// Filter template for tasks. TaskID is a decimal, so numeric database values fit without
	/// narrowing.
	/// </summary>
	internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected decimal m_vTaskID;
		protected DateTime m_vCreation = DateTime.Now;
		protected DateTime m_vLastModification = DateTime.Now;
		protected string m_vAnalysisStatus = string.Empty;
		protected bool m_vReadOnly;
		#endregion
		#region public properties
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 1u)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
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
	
		[OracleFilterPropertyInternalName("NAME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterPropertyInternalName("TASK_ID")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_ADDMTaskTaskID_DisplayName")]
		public decimal TaskID
		{
			get { return m_vTaskID; }
			set { m_vTaskID = value; }
		}
		[OracleFilterPropertyInternalName("CREATED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		public DateTime Creation
		{
			get { return m_vCreation; }
			set { m_vCreation = value; }
		}
		[OracleFilterPropertyInternalName("LAST_MODIFIED")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		public DateTime LastModification
		{
			get { return m_vLastModification; }
			set { m_vLastModification = value; }
		}
		[OracleFilterPropertyInternalName("STATUS")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_ADDMTaskAnalysisStatus_DisplayName")]
		public string AnalysisStatus
		{
			get { return m_vAnalysisStatus; }
			set { m_vAnalysisStatus = value; }
		}
		[OracleFilterPropertyInternalName("READ_ONLY")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_ADDMReadOnly_DisplayName")]
		public bool ReadOnly
		{
			get { return m_vReadOnly; }
			set { m_vReadOnly = value; }
		}
		#endregion
		#region constructors
		protected OracleADDMTasksFilterProperties()
		{
		}
		#endregion

		public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties();
	}

	/// <summary>
	/// Filter template for snapshots. It has no Owner, so no property here carries Context 1.
	/// </summary>
	internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
	{
		#region non-public properties
		/// <summary>
		/// IDs and the instance number are decimal and start at 0 until set.
		/// </summary>
		protected decimal m_vSnapshotID;
		protected decimal m_vDatabaseID;
		protected decimal m_vDatabaseInstance;
		protected DateTime m_vBeginIntervalTime = DateTime.Now;
		protected DateTime m_vEndIntervalTime = DateTime.Now;
		protected string m_vSnapLevel = string.Empty;
		#endregion
		#region public properties
		
		[OracleFilterPropertyInternalName("SNAP_ID")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AWRSnapshotSnapshotID_DisplayName")]
		public decimal SnapshotID
		{
			get { return m_vSnapshotID; }
			set { m_vSnapshotID = value; }
		}
		[OracleFilterPropertyInternalName("DB_ID")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AWRSnapshotDatabaseID_DisplayName")]
		public decimal DatabaseID
		{
			get { return m_vDatabaseID; }
			set { m_vDatabaseID = value; }
		}
		[OracleFilterPropertyInternalName("DB_INSTANCE")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AWRSnapshotDatabaseInstance_DisplayName")]
		public decimal DatabaseInstance
		{
			get { return m_vDatabaseInstance; }
			set { m_vDatabaseInstance = value; }
		}
		[OracleFilterPropertyInternalName("BEGIN_INTERVAL_TIME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName")]
		public DateTime BeginIntervalTime
		{
			get { return m_vBeginIntervalTime; }
			set { m_vBeginIntervalTime = value; }
		}
		[OracleFilterPropertyInternalName("END_INTERVAL_TIME")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AWRSnapshotEndIntervalTime_DisplayName")]
		public DateTime EndIntervalTime
		{
			get { return m_vEndIntervalTime; }
			set { m_vEndIntervalTime = value; }
		}
		[OracleFilterPropertyInternalName("SNAP_LEVEL")]
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AWRSnapshotSnapLevel_DisplayName")]
		public string SnapLevel
		{
			get { return m_vSnapLevel; }
			set { m_vSnapLevel = value; }
		}
		#endregion
		#region constructors
		protected OracleAWRSnapshotsFilterProperties()
		{
		}
		#endregion

		public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties();
	}



	/// <summary>
	/// The explicit XML type name fixes the element name used when these per-connection settings
	/// are saved as XML. If it changes, settings already saved under the old name no longer map to
	/// this type.
	/// </summary>
	[XmlType(TypeName = "OracleConnectionDataProperties")]
	public class OracleConnectionDataProperties : OracleCategoryFilterProperties, ICloneable
	{
		#region non-public properties
		protected int m_vDebugOrder;
		protected bool m_vIntegratedSecurity;
		protected string m_vConnectionName;
		protected string m_vConnectionDisplayName;
		/// <summary>
		/// Starts as an empty array, not null, so code reading Schemas on a fresh instance can take
		/// Length without a null check.
		/// </summary>
		protected string[] m_vSchemas = new string[0];
		/// <summary>
		/// Left null until assigned. Clone and any reader must allow for a missing visibility
		/// object.
		/// </summary>
		protected OracleConnectionNodesVisibility m_vVisibileCollections;
		protected bool m_vDisplayPublicSynonyms;
		#endregion
		#region public properties
		public int DebugOrder
		{
			get
			{
				return m_vDebugOrder;
			}
			set
			{
				m_vDebugOrder = value;
			}
		}
		public bool IntegratedSecurity
		{
			get
			{
				return m_vIntegratedSecurity;
			}
			set
			{
				m_vIntegratedSecurity = value;
			}
		}
		public string ConnectionName
		{
			get { return m_vConnectionName; }
			set { m_vConnectionName = value; }
		}
		public string ConnectionDisplayName
		{
			get { return m_vConnectionDisplayName; }
			set { m_vConnectionDisplayName = value; }
		}
		[OracleDisplayName("StrProperty_ConnectionDisplayedSchemas_DisplayName")]
		[OracleFilterProperty]
		[XmlArray(ElementName = "DisplayedSchemas")]
		[XmlArrayItem(ElementName = "DS")]
		public string[] Schemas
		{
			get { return m_vSchemas; }
			set { m_vSchemas = value; }
		}
		#endregion
		#region public properties
		[OracleFilterProperty]
		[XmlElement(ElementName = "VisibileCollections")]
		[OracleDisplayName("StrProperty_ConnectionVisibleCollections_DisplayName")]
		public OracleConnectionNodesVisibility VisibileCollections
		{
			get { return m_vVisibileCollections; }
			set { m_vVisibileCollections = value; }
		}
		[OracleDisplayName("StrProperty_ConnectionDisplayPubSyn_DisplayName")]
		[OracleFilterProperty]
		public bool DisplayPublicSynonyms
		{
			get { return m_vDisplayPublicSynonyms; }
			set { m_vDisplayPublicSynonyms = value; }
		}
		#endregion
		#region constructors
		/// <summary>
		/// Parameterless constructor used by XmlSerializer and by Clone. Fields keep their
		/// initializers: Schemas is empty and the rest are null, false or 0.
		/// </summary>
		public OracleConnectionDataProperties()
			: base()
		{
		}
		/// <summary>
		/// Returns a new instance filled from this one field by field. Settings added to this class
		/// must also be copied here, or the clone keeps the constructor defaults for them.
		/// </summary>
		public object Clone()
		{
			OracleConnectionDataProperties vCloned = new
				OracleConnectionDataProperties();

			// Empty and null display names are not copied, so the clone keeps its own default,
			// which is null. The clone's value is null in both cases, and a blank source value
			// never turns into a shared reference.
			if (null != this.m_vConnectionDisplayName && 1 <= this.m_vConnectionDisplayName.Length)
			{
				vCloned.m_vConnectionDisplayName = (string)this.m_vConnectionDisplayName.Clone();
			}

			// Same rule as the display name: only a non-empty connection name is copied, and an
			// empty source gives the clone a null name rather than an empty string.
			if (null != this.m_vConnectionName && 1 <= this.m_vConnectionName.Length)
			{
				vCloned.m_vConnectionName = (string)this.m_vConnectionName.Clone();
			}

			// Value-type fields are copied directly; the clone needs no null checks for them.
			vCloned.m_vDebugOrder = this.m_vDebugOrder;

			vCloned.m_vDisplayPublicSynonyms = this.m_vDisplayPublicSynonyms;

			vCloned.m_vIntegratedSecurity = this.m_vIntegratedSecurity;

			// A null or zero-length source array is skipped, so the clone keeps its own fresh
			// empty array from the field initializer. Schemas is then never null after cloning,
			// even if the source's was set to null.
			if (null != this.m_vSchemas && 1 <= this.m_vSchemas.Length)
			{
				// Array.Clone gives a new array, so resizing or replacing items in the clone's
				// Schemas does not touch this instance.
				vCloned.m_vSchemas = (string[])this.m_vSchemas.Clone();
			}
			// A null visibility object stays null in the clone. Otherwise the clone gets its own
			// copy from that type's Clone, cast back because Clone returns object.
			if (null != this.m_vVisibileCollections)
			{
				vCloned.m_vVisibileCollections =
					(OracleConnectionNodesVisibility)this.m_vVisibileCollections.Clone();
			}

			return vCloned;
		}
		#endregion

		/// <summary>Static instance of OracleConnectionDataProperties containing default values.</summary>
		public static OracleConnectionDataProperties s_vConnectionFilterProperties = new OracleConnectionDataProperties();
	}//end class OracleConnectionDataProperties
}
