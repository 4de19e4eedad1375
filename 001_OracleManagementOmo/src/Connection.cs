#pragma warning disable 1591

namespace Oracle.Management.Omo
{
	using System;
	using System.Data;
	using System.Resources;
	using Oracle.DataAccess.Client;
	using System.Data.Common;
	using System.Collections;

	/// <summary>
	///   Represents a Connection object.
	/// </summary>
	public partial class Connection : OmoObject
	{
		#region Public Methods

		/// <summary>
		///   Creates an OMO Connection instance.
		/// </summary>
		/// <remarks>
		///   By default the Omo Connection instance is initialized with PreserveCase value as False.
		/// </remarks>
		public Connection() : base(TypeOfDatabaseObject.Connection) 
		{
			InitializeBackgroundObjectNamesThreadVar();
			this.m_Connection = new OracleConnection();
			this.m_conn = this;
		}
	
		/// <summary>
		///   Creates an OMO Connection instance.
		/// </summary>
		public Connection(bool preserveCase) : base (TypeOfDatabaseObject.Connection)
		{
			InitializeBackgroundObjectNamesThreadVar();
			this.m_Connection = new OracleConnection();
			this.m_preserveCase = preserveCase;
			this.m_conn = this;
		}

		/// <summary>
		///   Creates an OmO Connection instance using the specified Oracle Data Provider
		///   for .NET (MELTALIN.NET) connection.
		/// </summary>
		/// <param name="meltalinConn">an MELTALIN.NET connection</param>
		/// <remarks>
		///   <para>The specified Oracle connection is reused, no new connection is opened.</para>
		///   <para>When the OMO Connection instance is disposed by Dispose(), the encapsulated
		///   MELTALIN.NET connection is also received the same command.</para>
		/// </remarks>
		public Connection(OracleConnection meltalinConn) : base(TypeOfDatabaseObject.Connection) 
		{
			InitializeBackgroundObjectNamesThreadVar();
			this.m_Connection = meltalinConn;
			m_ConnectionStringWithoutPasswd = meltalinConn.ConnectionString;
			OracleConnectionStringBuilder cb = new OracleConnectionStringBuilder(meltalinConn.ConnectionString);			
			// This assignment must come before Open below, because the setter throws once
			// m_ConnectedOnce is true. It also marks both connection strings dirty, so the
			// ConnectionString getter rebuilds from these fields rather than returning the copied
			// string.
			this.UserID = cb.UserID;
			// The privilege is matched by upper-casing both sides, so "sysdba" and "SYSDBA" both
			// select SysDBA. Any unrecognized value falls back to Default.
			if(cb.DBAPrivilege.ToUpper().Equals(DBAPrivilegeType.SysDBA.ToString().ToUpper()))
			{
				m_Role = DBAPrivilegeType.SysDBA;
				this.IsCurrSysSchema = true;
			}
			else if(cb.DBAPrivilege.ToUpper().Equals(DBAPrivilegeType.SysOPER.ToString().ToUpper()))
			{
				m_Role = DBAPrivilegeType.SysOPER;
			}
			else
			{
				m_Role = DBAPrivilegeType.Default;
			}
			
			this.m_proxyUsername = cb.ProxyUserId;			
			this.m_tnsAlias = cb.DataSource;
			this.m_conn = this;
			// A connection handed over already open is not reopened. Open only does the
			// first-connection setup, and then the object is initialized. A closed connection is
			// left for the caller to open.
			if(this.m_Connection.State == ConnectionState.Open)
			{
				this.Open();
				Initialize();
			}
			else
			{
				m_ConnectedOnce = false;
			}
		}

		private void AlterSessionIn11G()
		{
			//
			//Check if the database version is 11G. If yes, append the alter session str at the top of the create stmt
			//
			if(m_Connection.ServerVersion == "11.1.0.6.0")
			{
				OracleCommand meltalinCmd = new OracleCommand();
				try
				{
					meltalinCmd.Connection = m_Connection;
					meltalinCmd.AddToStatementCache = false;
					meltalinCmd.CommandType = System.Data.CommandType.Text;
					meltalinCmd.CommandText = "ALTER SESSION Set \"_fix_control\"=\"5923644:OFF\"";
					Utils.ExecuteNonQuery(meltalinCmd, 1);
				}
				catch(OracleException e)
				{
					throw new OmoException(e);
				}
				finally
				{
					meltalinCmd.Dispose();
				}
			}
		}
		#endregion
	
		#region Public Properties

		/// <summary>
		///   Gets or sets the username for a Connection instance.
		/// </summary>
		public string UserID
		{
			get
			{
				return m_userId;
			}
			set
			{
				if (this.m_ConnectedOnce)
				{
					throw new InvalidOperationException();
				}

				if (value == null)
				{
					m_userId = String.Empty;
				}
				else
				{
					m_userId = Utils.DBFormattedString(value, this.PreserveCase);
				}
			
				// Both cached connection strings contain the user ID, so both must be rebuilt.
				m_connStringWithPasswdDirty = true;
				m_connStringWithoutPasswdDirty = true;
			}
		}

		/// <summary>
		///   Sets the password for a Connection instance.
		/// </summary>
		public string Password
		{
		
			set
			{
				if (this.m_ConnectedOnce)
				{
					throw new InvalidOperationException();
				}

				// A null password is stored as an empty string, not rejected.
				if (value == null)
				{
					m_passWord = String.Empty;
				}
				else
				{
					m_passWord = value;
				}
			
				// Only the string with the password needs rebuilding, because the password never
				// appears in the public ConnectionString.
				m_connStringWithPasswdDirty = true;
			}
		}

		/// <summary>
		///   Gets or sets the Tns Alias for a Connection instance.
		/// </summary>
		public string TnsAlias
		{
			get
			{
				return m_tnsAlias;
			}
			set
			{
				if (this.m_ConnectedOnce)
				{
					throw new InvalidOperationException();
				}

				// Unlike the other setters, a null alias is stored as null.
				m_tnsAlias = value;
				m_connStringWithPasswdDirty = true;
				m_connStringWithoutPasswdDirty = true;
			}
		}

		/// <summary>
		/// Gets the proxy username.
		/// </summary>
		public string ProxyUsername
		{
			get
			{
				return m_proxyUsername;
			}
			set
			{
				if (this.m_ConnectedOnce)
				{
					throw new InvalidOperationException();
				}

				if (value == null)
				{
					m_proxyUsername = String.Empty;
				}
				else
				{
					m_proxyUsername = Utils.DBFormattedString(value, this.PreserveCase);
				}
			
				m_connStringWithPasswdDirty = true;
				m_connStringWithoutPasswdDirty = true;
			}
		}

		/// <summary>
		///  Sets the proxy user password.
		/// </summary>
		public string ProxyUserpasswd
		{	
			set
			{
				if (this.m_ConnectedOnce)
				{
					throw new InvalidOperationException();
				}

				if (value == null)
				{
					m_proxyPasswd = String.Empty;
				}
				else
				{
					// Unlike Password, the proxy password goes through the same case formatting as
					// user names.
					m_proxyPasswd = Utils.DBFormattedString(value, this.PreserveCase);
				}
			
				m_connStringWithPasswdDirty = true;
			}
		}

		/// <summary>
		/// Gets or sets the type of the DBA Privilege for a Connection instance.
		/// </summary>
		public DBAPrivilegeType Role
		{
			get
			{
				return m_Role;
			}
			set
			{
				if (this.m_ConnectedOnce)
				{
					throw new InvalidOperationException();
				}

				m_Role = value;
				
				m_connStringWithPasswdDirty = true;
				m_connStringWithoutPasswdDirty = true;
			}
		}

		/// <summary>
		/// Gets the connection string for a Connection instance without the password.
		/// </summary>
		public string ConnectionString
		{
			get
			{
				// The password-free string is built lazily, on first read after any setter changes
				// a value it contains.
				if (m_connStringWithoutPasswdDirty)
				{
					BuildConnectionString(false);
				}
			
				return m_ConnectionStringWithoutPasswd;
			}
		}

		/// <summary>
		/// Gets a string that contains version of the server to which the
		/// client is connected.
		/// </summary>
		public string ServerVersion
		{
			get
			{
				return this.m_Connection.ServerVersion;
			}
		}

		/// <summary>
		/// Gets the state of the connection.
		/// </summary>
		public System.Data.ConnectionState ConnectionState
		{
			get
			{
				return this.m_Connection.State;
			}
		}

		public DatabaseVersion DBVersion
		{
			get{return m_dbVersion;}
		}

		internal bool DomainExists
		{
			get
			{
				// A null domain name means it has not been fetched yet. The global name is read
				// once and cached until Close clears it.
				if(this.m_Domainname == null) this.GetGlobalDBName();
				return m_bDomainexists;
			}
		}

		internal string DomainName
		{
			get
			{
				if(this.m_Domainname == null) this.GetGlobalDBName();
				return m_Domainname;
			}
		}

		public StatusForObjectNamesList ObjectNamesListState
		{
			get
			{
				return this.m_IsObjectListBeingFetched.ObjectListState;
			}
		}

        public bool IsClusterDatabase
        {
			get
			{
				// Cluster status, like IncludedSchemas, needs an initialized connection. Before
				// that it throws InvalidOperationException.
				if(!this.m_isInitialized)
				{
					throw new InvalidOperationException();
				}

				// Cluster status is queried on first use and cached. DoRefresh resets it to
				// NotDefined so it is read again.
				if(this.m_racClusterStatus == DBRacClusterStatus.NotDefined)
				{
					m_racClusterStatus = GetRacClusterStatus();
				}

				return(this.m_racClusterStatus == DBRacClusterStatus.RacCluster ? true : false);
			}
        }

		public bool UseOptimizationLevelForDebug
		{
			get{return m_bUseOptLevelForDbg;}
		}

		public ArrayList IncludedSchemas
		{
			get { 
				if(!this.m_isInitialized)
				{
					throw new InvalidOperationException();
				}
				return this.m_includeSchemaList;
			}
			set { 
				if(!this.m_isInitialized)
				{
					throw new InvalidOperationException();
				}
				// A null or empty list is rejected. The new list is applied immediately through
				// UpdateIncludeSchemas.
				if(value == null || value.Count == 0)
				{
					throw new ArgumentException();
				}
				this.m_includeSchemaList = value; 
				UpdateIncludeSchemas();
			}
		}

		public bool FetchPublicSynonyms
		{
			set
			{
				m_bFetchPublicSynonyms = value;
				// Turning the flag off after public synonyms were loaded drops the PUBLIC-owned
				// synonyms from the cached collection. Turning it on does not fetch anything by
				// itself.
				if(m_bPublicSynonymsFetched && !m_bFetchPublicSynonyms)
				{
					SynonymCollection synColl;
					synColl = m_hashObjCollection[SchemaObjectType.Synonym] as SynonymCollection;
					synColl.RemoveObjectsOfSchema("PUBLIC");
					m_bPublicSynonymsFetched = false;
				}
			}
		}

		public Schema OwnerSchema
		{
			get{return m_schObj;}
		}

		internal bool UseDBATableForQueues
		{
			get { return m_bUseDBATableForQueues; }
			set { m_bUseDBATableForQueues = value; }
		}

		public string AppConfigForREFCursorInfo
		{
			get
			{
				return (m_AppConfigForREFCursorInfo);
			}
			set
			{
				m_AppConfigForREFCursorInfo = value;
			}
		}

		#endregion

		#region Private Members

           private DatabaseVersion m_dbVersion;
           
            /// <summary>
            /// Keys used to assemble connection strings in the MELTALIN.NET key=value; form.
            /// </summary>
            const string m_Username = "USER ID=";
            const string m_Userpasswd = "PASSWORD=";
            const string m_Tnsalias = "DATA SOURCE=";
            const string m_Prxyusername = "PROXY USER ID=";
            const string m_Prxyuserpasswd = "PROXY PASSWORD=";
            const string m_Dbaprivilge = "DBA PRIVILEGE=";
            const string m_Sysdba = "SYSDBA;";
            const string m_Sysoper = "SYSOPER;";
            /// <summary>
            /// This suffix turns off connection pooling and distributed transaction enlistment for
            /// the built connection string.
            /// </summary>
            const string m_EnlistPoolingoff = "POOLING=FALSE;ENLIST=FALSE;";

        
            const string m_Schemaname = "USERNAME";
            const string m_Schemacreated = "CREATED";
            const string m_Schemadeftablespace = "DEFAULT_TABLESPACE";
            const string m_Schematemptablespace = "TEMPORARY_TABLESPACE";
            const string m_SemiColon = ";";
            const string m_ColumnGlobdbname = "GLOBAL_NAME";            
			const string m_Privilegename = "NAME";
			const string m_qualifiedNameSeparator = "#";
			const string m_SysUserLogin = "SYS";
			private DBAPrivilegeType m_Role;
            private OracleConnection m_Connection;

			public bool PreserveCase
			{
				get {return m_preserveCase; }
			}
			
			private string
				m_userId = String.Empty, 
				m_passWord = String.Empty,
				m_tnsAlias = string.Empty,
				m_proxyUsername = string.Empty,
				m_proxyPasswd = string.Empty;
			
			private bool
				m_connStringWithPasswdDirty = true,
				m_connStringWithoutPasswdDirty = true;
			
			private string
				m_ConnectionStringWithPasswd = String.Empty,
				m_ConnectionStringWithoutPasswd = String.Empty;

		//m_schema property represents the schema that is currently locked in to make the connection valid. The user may not necessarily be logged in to this schema at all times.
			private Schema m_schObj;
			private bool m_ConnectedOnce;
			private DBRacClusterStatus m_racClusterStatus = DBRacClusterStatus.NotDefined;
			private TypeUtilsBase m_typeUtilsInstance;
			private bool m_bDomainexists;
			private string m_Domainname;
            private ArrayList m_userList;
			private bool m_usersFetched;
			private bool m_preserveCase;
			private bool m_bUseOptLevelForDbg;
			private ArrayList m_includeSchemaList;
			//hashtable for the various internal objects fetched
			private Hashtable m_hashSchemas;
			private Hashtable m_hashObjCollection;
			private bool m_bPublicSynonymsFetched;
			private bool m_bFetchPublicSynonyms;
			private bool m_bPublicDBLinksFetched;
			private bool m_bUseDBATableForQueues = true;
			private string m_AppConfigForREFCursorInfo;
		
			protected Hashtable m_DBUserDefinedTypeList;
			protected bool m_userTypesFetchedFromDB;
			private UserCollection m_userCollection;
			private bool m_userCollFetched;
			private RoleCollection m_roleCollection;
			private bool m_roleCollFetched;
			private ProfileCollection m_profileCollection;
			private bool m_profileCollFetched;
			private	AWRSnapshotCollection m_AWRSnapshotCollection;
			private	bool m_AWRSnapshotCollFetched;
			private Hashtable m_HashPrivileges;
			private TableSpaceCollection m_tableSpaceCollection;
			private bool m_isTableSpaceFetched;

		protected bool m_userTypesFetched;
		protected string m_getTypeInformationQuery = @"
SELECT  OWNER,
									TYPE_NAME,
									COLL_TYPE
FROM    ALL_COLL_TYPES
UNION ALL
SELECT  OWNER, 
									TYPE_NAME,
									TYPECODE
FROM    ALL_TYPES
WHERE   (PREDEFINED = :PREDEFINED AND TYPECODE != :TYPE )";		

		private System.Threading.Thread m_backgroundThreadForObjectNames = null;
		private bool m_SysAdminRole; 
		private bool m_CurrSysSchema = false;
		private Hashtable HasDBAViewPrivsMap;
		private bool m_defaultTableSpaceFetched;
		private string m_defaultTableSpace;

		//A hashtable where the user names in lower case are used as the keys for the corresponding user names in proper case which are the values.
		private Hashtable m_schemaNameHashtable;

		private ObjectNamesListStatus m_IsObjectListBeingFetched;
		private System.Collections.Queue m_objectNamesListQueue;
		private System.Collections.Queue m_objectNamesRemSchemaQueue;
        
		#endregion

		#region Internal Properties

		public bool IsJavaSupported
		{
			get 
			{
				// This always returns true, whatever server version was detected.
				return true;
			}
		}

        		#endregion

		#region Protected Methods

		//This method initializes the connection
		public override void Initialize()
		{
			if(!this.m_isInitialized)
            {
                try
                {
                    // SYSDBA and SYSOPER connections both count as system-administrator
                    // connections. That flag is set before Init runs.
                    if (m_Role == DBAPrivilegeType.SysDBA || m_Role == DBAPrivilegeType.SysOPER)
                    {
                        this.IsSysAdminRole = true;
                    }
                    else
                    {
                        this.IsSysAdminRole = false;
                    }

                    Init();
                    // The connection is marked initialized before the owner schema initializes. If
                    // that call throws, the flag stays set.
                    this.m_isInitialized = true;
                    m_schObj.Initialize();
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
            }
		}

		protected override void DoRefresh()
		{
			if(m_isInitialized)
			{
				try
				{
					//1. Refresh all the fetched users and roles.
					this.HasDBAViewPrivsMap = null;
					// bRefresh is passed by reference and the callee may change it, so it is reset
					// to true before each collection is re-fetched.
					bool bRefresh = true;
					if (m_profileCollFetched == true)
					{						
						this.GetProfileCollection(true);
						
					}					

					if (m_roleCollFetched == true)
					{
						this.GetRoleCollection(ref bRefresh);						
						
					}					
					bRefresh = true;

					if (m_userCollFetched == true)
					{						
						this.GetUserCollection(ref bRefresh);
						
					}

					if (m_isTableSpaceFetched == true)
					{						
						this.GetTableSpacesHelper(true);						
					}

					if (m_userTypesFetched == true)
					{
						this.GetUserDefinedTypes(true);
					}

					if (m_usersFetched == true)
					{
						this.GetUserNames(true);
					}
					bRefresh = true;

					if (this.m_AWRSnapshotCollFetched == true)
					{						
						this.GetAWRSnapshotCollection(ref bRefresh);
						
					}

					// The object name list is refreshed only when a fetch has finished or failed.
					// A fetch still in progress is left alone.
					if(this.m_IsObjectListBeingFetched.ObjectListState == StatusForObjectNamesList.Fetched || this.m_IsObjectListBeingFetched.ObjectListState == StatusForObjectNamesList.ExceptionDuringFetch)
					{
						this.RefreshObjectNamesListFromDB(SchemaObjectType.Undefined);
					}

					// Default tablespace and cluster status are not re-queried here. They are
					// reset so the next access fetches them lazily.
					this.m_defaultTableSpaceFetched = false;

					this.m_racClusterStatus = DBRacClusterStatus.NotDefined;
				}
				catch (OracleException e)
				{
					throw new OmoException(e);
				}
			}
			else
			{
				// Refresh is only valid after Initialize has completed.
				throw new InvalidOperationException();
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		///   Opens the connection.
		/// </summary>
		public void Open()
		{
			try
			{
//				just to avoid re-opening an already open connection
				if (this.m_Connection.State != ConnectionState.Open)
				{
					// The password-bearing string is rebuilt only when a setter has marked it
					// dirty. An already open connection keeps its current string.
					if (m_connStringWithPasswdDirty)
					{
						BuildConnectionString(true);
					}

					this.m_Connection.ConnectionString = m_ConnectionStringWithPasswd;
					this.m_Connection.Open();
				}

				if (this.m_Connection.State == ConnectionState.Open)
				{
					// The first-connection work below runs once per instance. Once m_ConnectedOnce
					// is set, every connection setter throws InvalidOperationException, so
					// settings are fixed from then on.
					if (!this.m_ConnectedOnce)
					{
						// Order matters here. The owner schema must be set before it is read
						// below. The version enum must be set before the type utilities are
						// created from it.
						SetOwnerSchema(m_Role);
						SetDatabaseVersionEnum();

						if(m_typeUtilsInstance == null)
						{
							m_typeUtilsInstance = TypeUtilsFactory.GetTypeUtils(m_dbVersion);
						}

						this.AlterSessionIn11G();
						// A "/" user ID has no schema name of its own, so the owner schema found
						// above is used instead.
						if (this.UserID == "/")
						{
								m_schema = m_ownerSchema;
						}
						else
							m_schema = m_userId;
						// Only a SYSDBA login that lands in the SYS schema is treated as the SYS
						// schema. SYS reached through any other privilege is not.
						if(m_SysUserLogin.CompareTo(m_ownerSchema) == 0 && this.m_Role == DBAPrivilegeType.SysDBA)
						{
							//Log in to a SYSDBA connection happens as SYS schema by default. In this case, there is no visibility layer and no concept of a system administrator.
							//We would return a SuperSchema object from the connection and the schema level system would behave as if this was a SYS schema SYS/SYSDBA connection.
							this.IsCurrSysSchema = true;
						}
						else
						{
							this.IsCurrSysSchema = false;
						}

						this.m_ConnectedOnce = true;
					}
				}
			}
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
		}

		private void SetDatabaseVersionEnum()
		{
			string strMajorBase = String.Empty;
			string strMinorBase = String.Empty;
			string strMajor = String.Empty;
			string strMinor = String.Empty;
            			
			strMajor = this.m_Connection.ServerVersion;

			int Major;
			int Minor;
			int Internal;

			string[] strSplit;

			try
			{
				strSplit = strMajor.Split('.');
				strMajor = strSplit[0];
				strMinor = strSplit[1];
				Major = int.Parse(strMajor);
				Minor = int.Parse(strMinor);
				// Four dot-separated parts are required because index 3 is read; a shorter or
				// non-numeric version string ends up as OMO_INTERNAL_ERR. For "11.1.0.7.0" this
				// gives Major 11, Minor 1 and Internal 7.
				Internal = int.Parse(strSplit[3]);
			}
			catch
			{
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
			}

			// The switch is on the major text, not the number. Any major not listed maps by value:
			// below 8 becomes Ora8i, and anything else, such as 12, becomes Ora11g.
			switch(strMajor)
			{
				case "11" :
					this.m_dbVersion = DatabaseVersion.Ora11g;
					// Debug optimization level is used from 11.1 with Internal at least 7, or from
					// 11.2 on. "11.1.0.7.0" gives true, "11.1.0.6.0" gives false.
					this.m_bUseOptLevelForDbg = ((Minor >= 2) || ((Minor == 1) && (Internal >= 7))) ? true : false;
					break;

				case "10" :
					// Minor "0" and "1" are the first release of the line. Any other minor, such
					// as "10.2.0.4.0", maps to the R2 value.
					switch(strMinor)
					{
						case "0" :
						case "1" :
						{
							this.m_dbVersion = DatabaseVersion.Ora10g;
							break;
						}
						default :
						{
							this.m_dbVersion = DatabaseVersion.Ora10gR2;
							break;
						}
					}
					break;

				case "9" :
					switch(strMinor)
					{
						case "0" :
						case "1" :
						{
							this.m_dbVersion = DatabaseVersion.Ora9iR1;
							break;
						}
						default :
						{
							this.m_dbVersion = DatabaseVersion.Ora9iR2;
							break;
						}
					}
					break;

				case "8" :

					this.m_dbVersion = DatabaseVersion.Ora8i;
					break;

				default :
					//It is a version after 11g
					if(Major < 8)
					{
						this.m_dbVersion = DatabaseVersion.Ora8i;
					}
					else
					{
						this.m_dbVersion = DatabaseVersion.Ora11g;
					}
					break;
			}
		}

		/// <summary>
		///   Closes the connection.
		/// </summary>
		public void Close()
		{
			try
			{
				// Cancelling the previous fetch if any
				if(this.m_Connection != null && this.m_Connection.State == System.Data.ConnectionState.Open)
				{
					OracleCommand cmd= new OracleCommand();
					cmd.Connection = this.m_Connection;
					cmd.Cancel();
					cmd.Dispose();
				}

				// Unsubscribing stops queued object-name results from being processed against a
				// closed connection.
				this.m_IsObjectListBeingFetched.ProcessQueue -= new ObjectNamesListStatus.ProcessObjectNamesQueue(this.OnObjectNamesListFetched);
			
				this.m_Connection.Close();

				//Clear Privilege Objects's Privilege Hashtable
				this.m_HashPrivileges = null;

				//Clear domain and globaldbname information.
				this.m_Domainname = null;
			}
			catch (OracleException exp)
			{
				throw new OmoException(exp);
			}
			
		}

		/// <summary>
        /// Gets the parent table and schema for a trigger.
		/// </summary>
		/// <param name="triggerName">a trigger name</param>
		/// <param name="triggerSchema">schema of the trigger</param>
		/// <param name="parentName">passed by reference. Output parameter. the database table the trigger operates on</param>
        /// <param name="parentSchema">passed by reference. Output parameter. the schema of the database table the trigger operates on</param>
		/// <param name="parentType">passed by reference. Output parameter. the base object type of the trigger</param>
		/// <remarks>
		///   Throws OmoException if database error happens.
		/// </remarks>
		/// <example>
		///   A simple example
		///   <code>
		///       string parentName;
		///       string parentType;
		///       string parentSchema;
		///       
		///       conn = new Connection();
		///       conn.Open();
		///       
        ///       conn.GetTriggerParentProperties("MY_TRIGGER", "MY_SCHEMA", out parentName, out parentType, out parentSchema);
		///       conn.Close();
		///   </code>
		///</example>
		public void GetTriggerParentProperties(String triggerName, String triggerSchema, out string parentName, out string parentType, out string parentSchema)
		{
			// Both names are required. They are passed to the query as given, without case
			// formatting.
			if (triggerName == null || triggerSchema == null)
			{
				throw new ArgumentNullException();
			}

			OracleDataReader meltalinReader = null;

			try
			{
				string queryStr = @"
SELECT  TABLE_NAME,
        TABLE_OWNER,
        BASE_OBJECT_TYPE
FROM    ALL_TRIGGERS
WHERE   OWNER = :SCHEMA 
AND     TRIGGER_NAME = :NAME";

				ArrayList paramList = new ArrayList();
				paramList.Add(new OracleParameter("name", OracleDbType.Varchar2, triggerName, ParameterDirection.Input));
				paramList.Add(new OracleParameter("schema", OracleDbType.Varchar2, triggerSchema, ParameterDirection.Input));

				// Out values are set only after the query returns. If a database error occurs,
				// OmoException is thrown instead.
				meltalinReader = Utils.Execute(this.m_conn, queryStr, paramList, true, false, null); // needs input parameters  IMPORTANT : Should not consider it as queued.

				//reset output variables
				parentName = string.Empty;
				parentType = string.Empty;
				parentSchema = string.Empty;

				// When no trigger matches, all three outputs stay empty. If more than one row
				// comes back, the last row wins. Null columns leave their output empty.
				while(meltalinReader.Read())
				{
					object objTmp = meltalinReader["TABLE_NAME"];
					if (!(objTmp is DBNull))
					{
						parentName = (string) objTmp;
					}

					objTmp = meltalinReader["TABLE_OWNER"];
					if (!(objTmp is DBNull))
					{
						parentSchema = (string) objTmp;
					}
					
					objTmp = meltalinReader["BASE_OBJECT_TYPE"];
					if (!(objTmp is DBNull))
					{
						parentType = (string) objTmp;
					}
				}
			}
			catch (OracleException exp)
			{
				throw new OmoException(exp);
			}
			finally
			{
				if (meltalinReader != null)
				{
					meltalinReader.Dispose();
				}
			}
		}

		/// <summary>
		///  Returns the tablespaces.
		/// </summary>
		/// <param name="bFetchFromDB">
		///  whether to fetch from database or return cached tablespaces.
		/// </param>
		/// <returns>the tablespace collection</returns>
		public TableSpaceCollection GetTableSpaces(Boolean bFetchFromDB)
		{
			return GetTableSpacesHelper(bFetchFromDB);
		}

		public UserCollection GetUsers(bool refresh)
		{
			// The ref overload may change the flag, but that change is not passed back to the
			// caller of this overload.
			return GetUsers(ref refresh);
		}

        public UserCollection GetUsers(ref bool refresh)
		{
			if(!this.IsInitialized)
			{
				throw new InvalidOperationException();
			}

			return GetUserCollection(ref refresh);
        }

		public RoleCollection GetRoles(bool refresh)
		{
			return GetRoles(ref refresh);
		}
		public RoleCollection GetRoles(ref bool refresh)
		{
			if(!this.IsInitialized)
			{
				throw new InvalidOperationException();
			}

			return GetRoleCollection(ref refresh);
		}

		public ProfileCollection GetProfiles(bool refresh)
		{
			if(!this.IsInitialized)
			{
				throw new InvalidOperationException();
			}

			return GetProfileCollection(refresh);
		}

		public void GrantRoles(string[] Roles, string[] Grantee)
		{
			GrantRoles(Roles, Grantee, false);
		}

		public void RevokeRoles(string[] Roles, string[] Grantee)
		{
			// Revoking shares the grant routine. The third argument selects revoke.
			GrantRoles(Roles, Grantee, true);
		}

		public AWRSnapshotCollection GetAWRSnapshots(bool refresh)
		{
			return this.GetAWRSnapshots(ref refresh);
		}

		public AWRSnapshotCollection GetAWRSnapshots(ref bool refresh)
		{
			if(!this.IsInitialized)
			{
				throw new InvalidOperationException();
			}
			return GetAWRSnapshotCollection(ref refresh);
        }
		#endregion


		#region Public Static Methods

		/// <summary>
		/// Takes the database type string as input and returns the 
		/// corresponding DataBaseType enumerated value.
		/// </summary>
		/// <param name="pDatabaseType">database type string</param>
		/// <returns>Corresponding DataBaseType enumerated value.</returns>
		///	<remarks>
		///	Returns DataBaseType.USERDEFINEDTYPE if the string is not a known type.
		///	</remarks>
		///	<example>
		///		A simple example
		///		<code>
		///			dbType = Connection.DatabaseTypeEnumValue("Function");
		///		</code>
		///	</example>
		public static DataBaseType DatabaseTypeEnumValue(string pDatabaseType)
		{
			// Lookup is case-insensitive by upper-casing. A null argument fails in ToUpper. An
			// unknown name maps to USERDEFINEDTYPE instead of failing.
			DataBaseType retVal = Utils.GetDatabaseType(pDatabaseType.ToUpper());
			if(retVal == (DataBaseType) Utils.ENTRY_NOT_FOUND)
				return DataBaseType.USERDEFINEDTYPE;
			return retVal;
		}

		/// <summary>
		///   Takes the DataBaseType enumerated value as input and returns the 
		///   corresponding database type string.
		/// </summary>
		/// <param name="pDatabaseType">DataBaseType enumerated value</param>
		/// <returns>Corresponding database type string.</returns>
		///	<remarks>
		///	Returns the corresponding database type string.
		///	throws OmoException if any error occurs
		///	</remarks>
		///	<example>
		///		A simple example
		///		<code>
		///			dbTypeName = Connection.DatabaseTypeEnumValue(DataBaseType.USERDEFINEDTYPE);
		///		</code>
		///	</example>
		public static string DatabaseTypeEnumValue(DataBaseType pDatabaseType)
		{
			string retVal = Utils.GetDatabaseType(pDatabaseType);
			// The reverse lookup has no fallback. An unmapped enum value raises OMO_INTERNAL_ERR.
			if(retVal == null)
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
			return retVal;
		}

		/// <summary>
		///   Takes the database object type string (as returned from database )as input and returns the 
		///   corresponding Database Object type enumerated value.
		/// </summary>
		/// <param name="pPLSQLType">Database Object type string</param>
		/// <returns>Corresponding Database Object type enumerated value.</returns>
		///	<remarks>
		///	Returns PLSQLType.USERDEFINEDTYPE if the string is not a known type.
		///	</remarks>
		///	<example>
		///		A simple example
		///		<code>
		///			pPLSQLType = Connection.PLSQLTypeEnumValue("Function");
		///		</code>
		///	</example>
		public static PLSQLType PLSQLTypeEnumValue(string pPLSQLType)
		{
			// The same upper-casing and USERDEFINEDTYPE fallback as DatabaseTypeEnumValue apply
			// here.
			PLSQLType retVal = Utils.GetPLSQLType(pPLSQLType.ToUpper());
			if(retVal == (PLSQLType) Utils.ENTRY_NOT_FOUND)
				return PLSQLType.USERDEFINEDTYPE;
			return retVal;
		}

		/// <summary>
		///   Takes the database object type enumerated value as input and returns the 
		///   corresponding database object type string.
		/// </summary>
		/// <param name="pPLSQLType">Database object type enumerated value</param>
		/// <returns>Corresponding DataBase Object type string.</returns>
		///	<remarks>
		///	Returns the corresponding database object type string.
		///	throws OmoException if any error occurs
		///	</remarks>
		///	<example>
		///		A simple example
		///		<code>
		///			typeName = Connection.PLSQLTypeEnumValue(PLSQLType.USERDEFINEDTYPE);
		///		</code>
		///	</example>
		public static string PLSQLTypeEnumValue(PLSQLType pPLSQLType)
		{
			string retVal = Utils.GetPLSQLType(pPLSQLType);
			if(retVal == null)
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
			return retVal;
		}

		#endregion

        //Functions to the public 
	    /// <summary>
	    /// Gets the list of user names
	    /// </summary>
	    /// <param name="pFetchFromDB">if this parameter is true, the list will be re-fetched from the database.</param>
	    /// <returns> an arraylist of type string </returns>
	    public ArrayList GetUserNames(bool pFetchFromDB)
		{
			// User names need only an open connection, not initialization. The list is cached
			// until a forced re-fetch or a refresh.
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}

			if(m_usersFetched == false || pFetchFromDB == true)
			{
				GetUserNamesFromDB();
			}

			return m_userList;
		}

		public string GetDefaultTableSpace(bool pFetchFromDB)
		{
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}

			if(!this.m_defaultTableSpaceFetched || pFetchFromDB)
			{			
				OracleCommand cmd = null;
				OracleDataReader rdr = null;

				try
				{
					cmd = new OracleCommand();
					cmd.Connection = this.m_Connection;
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.CommandText = @"SELECT  
        DEFAULT_TABLESPACE
FROM    USER_USERS ";

					rdr = Utils.Execute(cmd);
					// USER_USERS describes the current user. If no row comes back, the previous
					// value is kept and still marked as fetched.
					while (rdr.Read())
					{
						this.m_defaultTableSpace = (string) rdr[m_Schemadeftablespace];
					}

					this.m_defaultTableSpaceFetched = true;
				}
				catch (OracleException e)
				{
					throw new OmoException(e);
				}
				finally
				{
					if(rdr != null)
					{
						rdr.Dispose();
					}

					if(cmd != null)
					{
						cmd.Dispose();
					}
				}
			}
			return m_defaultTableSpace;
		}

		/// <summary>
		/// Gets all the system privileges which are possible.
		/// </summary>
        /// <returns>An array list of type string</returns>
		public ArrayList GetAllSystemPrivileges()
		{
			if(!this.IsInitialized)
			{
				throw new InvalidOperationException();
			}
			if(m_HashPrivileges == null)
			{
				this.GetSystemPrivileges();
			}
			// The hashtable keys are copied into a new list, so callers cannot change the cache.
			// Their order follows the hashtable, not any sort.
			ArrayList retVal = new ArrayList();

			IEnumerator privilegeEnum = m_HashPrivileges.Keys.GetEnumerator();
			while(privilegeEnum.MoveNext())
			{
				retVal.Add(privilegeEnum.Current.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Returns a list of granted roles to a user or role.
		/// </summary>
		/// <param name="strName">User/Role Name</param>
		/// <param name="bUser">if this parameter is true, a list of assigned roles to a user is returned</param>
		/// <param name="bRefresh">if this parameter is true, the list is re-fetched from the database</param>
        /// <returns>An array list of type string </returns>
        public ArrayList GetGrantedRoles(string strName, bool bUser, bool bRefresh)
		{
			
			ArrayList grantedRoles = new ArrayList();

			ArrayList AssignedRoles = null;
		
			if (bUser == true)
			{
				bool bUserRefresh = false; 
				// Names are quoted before the collection lookup. The user list itself is not
				// refreshed here; only the user's roles are when bRefresh is set.
				User user = this.GetUsers(ref bUserRefresh)[Utils.AddQuotes(strName)];
				if(user != null)
				{
					if(!user.IsInitialized)
					{
						user.Initialize();
					}
					if(bRefresh)
					{
						user.FetchRoles();
					}
					AssignedRoles = user.AssignedRoles;
				}
			}
			else
			{
				bool bRoleRefresh = false;
				Role role= this.GetRoles(ref bRoleRefresh)[Utils.AddQuotes(strName)];
				if(role != null)
				{
					if(!role.IsInitialized)
					{
						role.Initialize();
					}
				
					if(bRefresh)
					{
						role.FetchRoleRoles();
					}
					AssignedRoles = role.AssignedRoles;
				}
			}
            // Null is returned when no user or role matches the name.
            return AssignedRoles;
		}

		/// <summary>
		/// Returns a list of granted system privileges to a user or role.
		/// </summary>
		/// <param name="name">User/Role name</param>
		/// <param name="forUser">if this parameter is true, a list of assigned system privileges to a user is returned</param>
		/// <param name="bRefresh">if this parameter is true, the list is re-fetched from the database</param>
        /// <returns>An array list of type string</returns>
        public virtual ArrayList GetGrantedSystemPrivileges(string name, bool forUser, bool bRefresh)
		{
			ArrayList grantedsPrivileges = new ArrayList();

			if (forUser == true)
			{
				bool bUserRefresh = false; // no reason to refresh users everytime
				//Get User Object. GetUser does a FetchUsers() which is cached, so no repeated database hit
				User user = this.GetUsers(ref bUserRefresh)[Utils.AddQuotes(name)];
				if(user != null) // if the user object does exist, look for the system privileges
				{
					if(!user.IsInitialized)
					{
						user.Initialize();
					}
					if(bRefresh) // refetch the user's privileges from the database, rather than just use the cache
					{
						user.FetchSystemPrivileges();
					}
					grantedsPrivileges = user.GetSystemPrivileges();
				}
			}
			else //similar logic for role
			{
				bool bRoleRefresh = false;
				Role role = this.GetRoles(ref bRoleRefresh)[Utils.AddQuotes(name)];
				if(role != null)
				{
					if(!role.IsInitialized)
					{
						role.Initialize();
					}
				
					if(bRefresh)
					{
						role.FetchSystemPrivileges();
					}
					grantedsPrivileges = role.GetSystemPrivileges();
				}
			}
			// Unlike GetGrantedRoles, an unmatched name yields an empty list rather than null.
			return grantedsPrivileges;
		}

	    /// <summary>
	    /// Returns a list of granted object privileges to a user or role.
	    /// </summary>
	    /// <param name="strUserRoleName">User/Role name</param>
	    /// <param name="strObjectSchema">Schema name of the database object</param>
        /// <param name="strObjectName">Object name of the database object</param>
	    /// <param name="bUser">if this parameter is true, a list of assigned object privileges to a user is returned</param>
	    /// <param name="bRefresh">if this parameter is true, the list is re-fetched from the database</param>
        /// <returns>An array list of type string</returns>
        public ArrayList GetGrantedObjectPrivileges(string strUserRoleName, string strObjectSchema, 
			string strObjectName, bool bUser, bool bRefresh)
		{
			ArrayList grantedoPrivileges = new ArrayList();

            // Both parts are quoted as given, so schema HR and object EMP give "HR"."EMP". The
            // case must already match the stored names.
            string qualifiedObjName = String.Format("\"{0}\".\"{1}\"", strObjectSchema, strObjectName);

			if (bUser == true)
			{
				bool bUserRefresh = false;
				User user = this.GetUsers(ref bUserRefresh)[Utils.AddQuotes(strUserRoleName)];
				if(user != null)
				{
					if(!user.IsInitialized)
					{
						user.Initialize();
					}

					if(bRefresh)
					{
						user.FetchObjectPrivileges();
					}

					grantedoPrivileges = user.GetObjectPrivileges(qualifiedObjName);
				}
			}
			else
			{
				bool bRoleRefresh = false;
				Role role = this.GetRoles(ref bRoleRefresh)[Utils.AddQuotes(strUserRoleName)];
				if(role != null)
				{
					if(!role.IsInitialized)
					{
						role.Initialize();
					}

					if(bRefresh)
					{
						role.FetchObjectPrivileges();
					}

					grantedoPrivileges = role.GetObjectPrivileges(qualifiedObjName);
				}
			}
			return grantedoPrivileges;
		}

		// PLSQL related stuff
		public ArrayList GetPlsqlTypes()
		{
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}
			ArrayList retVal = null;
			// Type utilities are created on first open, so until then these lists are null even on
			// an open connection.
			if(this.m_typeUtilsInstance != null)
			{
				retVal = m_typeUtilsInstance.GetPLSQLString();
			}
			return retVal;
		}

		public ArrayList GetDbNativeTypes()
		{
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}
			ArrayList retVal = null;
			if(this.m_typeUtilsInstance != null)
			{
				retVal = m_typeUtilsInstance.GetNativeString();
			}
			return retVal;
		}

		public ArrayList GetDbANSITypes()
		{
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}
			if(this.m_typeUtilsInstance != null)
			{
				return m_typeUtilsInstance.GetANSIString();
			}
			return null;
		}
		public Hashtable GetUserDefinedTypes(bool bFetchFromDB)
		{
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}
			Hashtable typeHashtable = null;
				typeHashtable = this.GetUserDefinedTypes(this, bFetchFromDB);
				this.m_userTypesFetched = true;
			
			return typeHashtable;
		}
		public Hashtable GetUserDefinedTypes(String[] includeSchemaNames, String[] excludeSchemaNames, Boolean bFetchFromDB)
		{
			if(this.m_Connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException();
			}
			Hashtable typeHashtable = null;
			// Marking types as fetched makes DoRefresh re-read them on the next refresh.
			typeHashtable = this.GetUserDefinedTypes(this, bFetchFromDB);
			this.m_userTypesFetched = true;
			String[] includeSchemaArray = null;
			String[] excludeSchemaArray = null;

			//initialize the include and exclude lists 
			if(includeSchemaNames != null)
			{
				includeSchemaArray = (String[])Array.CreateInstance(System.Type.GetType("System.String"), includeSchemaNames.Length);
				includeSchemaNames.CopyTo(includeSchemaArray, 0);
			}

			if(excludeSchemaNames != null)
			{
				excludeSchemaArray = (String[])Array.CreateInstance(System.Type.GetType("System.String"), excludeSchemaNames.Length);
				excludeSchemaNames.CopyTo(excludeSchemaArray, 0);
			}
			
			//modify array elements to match db name format and store in pSchemaArray (included schemas)
			if(includeSchemaArray != null && includeSchemaArray.Length != 0)
			{
				for(int i = 0; i < includeSchemaArray.Length; i++)
				{
					// Names are formatted the same way stored owners are, honouring PreserveCase,
					// so that the lookups compare like with like.
					includeSchemaArray[i] = DBFormattedString(includeSchemaArray[i], this.m_preserveCase);
				}
			}

			//modify array elements to match db name format and store in pSchemaArray (excluded schemas)
			if(excludeSchemaArray != null && excludeSchemaArray.Length != 0)
			{
				for(int i = 0; i < excludeSchemaArray.Length; i++)
				{
					excludeSchemaArray[i] = DBFormattedString(excludeSchemaArray[i], this.m_preserveCase);
				}
			}

			Hashtable retTypeTable = new Hashtable();
			if(retTypeTable == null)
			{
				return null;
			}
			
			//Change to a binary searchable format
			if(includeSchemaArray != null)
			{
				Array.Sort(includeSchemaArray);
			}
			if(excludeSchemaArray != null)
			{
				Array.Sort(excludeSchemaArray);
			}

			bool bAlwaysInclude = false;
			bool bAlwaysExclude = false;

			// An empty or null include list means every owner is included.
			if(includeSchemaArray == null || includeSchemaArray.Length == 0)
			{
				bAlwaysInclude = true;
			}
			// When this flag is true no exclude list was given, so no owner is excluded.
			if(excludeSchemaArray == null || excludeSchemaArray.Length == 0)
			{
				bAlwaysExclude = true;
			}

			bool bMustInclude = false;
			bool bMustExclude = false;

			if(typeHashtable != null)
			{
				foreach(DictionaryEntry dEntry in typeHashtable)
				{
					// Both arrays were sorted above with the default comparer, which BinarySearch
					// also uses. A non-negative result means the owner is in the list.
					if(bAlwaysInclude || (Array.BinarySearch(includeSchemaArray, ((UserDefinedTypes)dEntry.Value).Owner ) >= 0))
					{
						bMustInclude = true;
					}
					else
					{
						bMustInclude = false;
					}
					
					// Exclusion wins over inclusion. With include {"HR","SCOTT"} and exclude
					// {"SCOTT"}, only types owned by HR are returned.
					if(!bAlwaysExclude && (Array.BinarySearch(excludeSchemaArray, ((UserDefinedTypes) dEntry.Value).Owner) >= 0))
					{
						bMustExclude = true;
					}
					else
					{
						bMustExclude = false;
					}

					if(bMustInclude && !bMustExclude)
					{
						retTypeTable.Add(dEntry.Key, dEntry.Value);
					}
				}
			}
			return retTypeTable;
		}

    }
}

#pragma warning restore 1591
