/*
 * Wraps one database connection definition (user id, TNS alias, role, password and schema filters)
 * and manages two live connections for it. The first is an Omo connection, opened either from
 * these credentials or over an already open provider connection. The second is a provider
 * connection built separately with pooling turned off. Open and Close move a flags-valued state
 * through Opening, Opened, Reopening and Closing via SetState, which raises StateChanged when the
 * value changes. Instances built from a DbConnection open only by raising OpenConnection; the
 * others open the Omo connection in a loop that prompts for a password and retries. Supported
 * types, object names, Omo cached properties and procedure parameter values are cached per
 * instance, and Close clears the type and parameter caches.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX2;
using Oracle.VsDevTools.DDEX_Interface;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
	public sealed class OracleUILConn
	{
		/// <summary>
		/// Raised by OnStateChanged with the previous state, and only when SetState changed m_state
		/// while event firing was allowed.
		/// </summary>
		public event OracleUILConnStateChangedEventHandler
			StateChanged;

        /// <summary>
        /// Raised from OnPropertiesUpdated with the batch of changed properties collected in
        /// m_propsChanged, once no BeginUpdate is outstanding.
        /// </summary>
        public event OracleUILConnPropsChangedEventHandler
			PropsChanged;

		/// <summary>
		/// For instances built from an open DbConnection, a subscriber is the only way Open can
		/// succeed: Open raises this with null event args, and throws a connection error when
		/// nothing is subscribed.
		/// </summary>
		public event EventHandler OpenConnection;

		/// <summary>
		/// Parses connection strings, builds connection string builders and creates provider
		/// connections; clones share this same reference.
		/// </summary>
		private Oracle.Management.Omo.DbProvider m_dbProvider;

        /// <summary>
        /// Backed by a static field, so the value is shared by every instance.
        /// </summary>
        internal static bool AppendSchemaName { get { return m_appendSchemaName; } set { m_appendSchemaName = value; } }
        /// <summary>
        /// Built lazily on the first read once OmoConn is available, then kept. Building it reads
        /// DefaultSchemaName and GetSupportedDBTypes, so the first read may query the server. It
        /// stays null while there is no Omo connection, and Close does not reset it.
        /// </summary>
        internal OracleUILOmoConnCachedProperties OmoConnCachedProperties
        {
            get
            {
                if (m_omoConnCachedProperties == null && OmoConn != null)
                {
                    m_omoConnCachedProperties = new OracleUILOmoConnCachedProperties(
                        OmoConn.GetTypeUtilsInst(),
                        DefaultSchemaName,
                        OmoConn.GetPlsqlTypes(),
                        GetSupportedDBTypes());
                }
                return m_omoConnCachedProperties;
            }
        }

		/// <summary>
		/// Provider, user id, password and role keep their default values, and the state starts at
		/// the zero value of OracleUILConnState.
		/// </summary>
		public OracleUILConn()
		{
			m_name = String.Empty;
			m_tnsAlias = String.Empty;
            m_bDisplayPublicSynonym = true;
			m_excludeSchemaNames = new string[0];
		}
		
		/// <summary>
		/// Parses the string with DbProvider.OracleDataAccessDbProvider.
		/// </summary>
		public OracleUILConn(string connStr) : this(connStr, Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider)
		{
		}

		/// <summary>
		/// Only parses credentials and opens nothing. The instance is not associated, so Open later
		/// goes through the Omo credential path.
		/// </summary>
		internal OracleUILConn(string connStr, Oracle.Management.Omo.DbProvider dbprovider)
		{
           m_dbProvider = dbprovider;

           m_name = String.Empty;
           m_bDisplayPublicSynonym = true;
           m_excludeSchemaNames = new string[0];

           // Wraps each double-quoted value in single quotes, so that parsing, which strips the
           // outer quotes, keeps the double quotes in the value. Example: User Id="MyUser" ;
           // becomes User Id='"MyUser"'; and the spaces after the equals sign are dropped.
           string strConnStrWithDblQuotes = m_regularExpression.Replace(connStr, "='${quoted}'");

			m_userId = String.Empty;
			m_tnsAlias = String.Empty;
			m_role = DBAPrivilegeType.Default;
			m_password = String.Empty;                                      

			string proxyid = null;
			string dbaprivilege = null;

           // Overwrites user id, password and TNS alias with the parsed values; the proxy id is
           // read but not kept.
           m_dbProvider.GetConnectionInfoFromConnectionString(strConnStrWithDblQuotes, out m_userId, out proxyid,
               out m_password, out dbaprivilege, out m_tnsAlias);

           // Maps the parsed privilege text to a role, for example "sysoper" to SysOPER; anything
           // else gives Default.
           m_role = DBAPrivilegeToRole(dbaprivilege);
		}

		//Added during schema pagination project so as to create a connection from an existing OracleUILConn object.  
		public OracleUILConn(OracleUILConn sourceUILConn)
		{
			// Same defaults as the parameterless constructor; CloneConnectionInfo then overwrites
			// most of them.
			m_name = String.Empty;
			m_tnsAlias = String.Empty;
			m_bDisplayPublicSynonym = true;
			m_excludeSchemaNames = new string[0];

			// Copies credentials, filters and caches, but not the state, the live connections or
			// the association flag. The copy therefore starts closed and opens through the
			// credential path.
			CloneConnectionInfo(sourceUILConn);	
		}

        /// <summary>
        /// Marks the instance as associated, so Open never builds an Omo connection from
        /// credentials. The passed connection backs the Omo connection but is not stored in
        /// m_meltalinConn, so MeltalinConn later creates a separate one.
        /// </summary>
        public OracleUILConn(DbConnection meltalinConn,string name)
        {
            m_connectionSupportConnectionString = meltalinConn.ConnectionString;
            m_dbProvider = Oracle.Management.Omo.DbProvider.GetInstance(meltalinConn);
            m_dbProvider.CreateDbProviderConnectionStringBuilder(m_connectionSupportConnectionString);

            m_name = name;
            m_password = String.Empty;

            string strUserId = String.Empty;
            string proxyId = String.Empty;
            string strDBAPrivilege = String.Empty;

            // The parsed password is kept and the proxy id is discarded.
            m_dbProvider.GetConnectionInfoFromConnectionString(m_connectionSupportConnectionString, out strUserId, out proxyId,
                out m_password, out strDBAPrivilege, out m_tnsAlias);


            //To handle Users with quoted identifier as UserId in monitoring windows
            if (strUserId != null && strUserId.StartsWith("\"") && strUserId.EndsWith("\""))
            {
                // A user id wrapped in double quotes is kept exactly, because a quoted identifier
                // is case-sensitive.
                m_userId = strUserId; 
            }
            else
            {
                // Unquoted ids are normalized; for example " hr " becomes "HR".
                m_userId = strUserId.Trim().ToUpper();
            }
            // The state reflects the wrapped connection only at construction time; later changes
            // to that connection are not tracked here.
            if (meltalinConn.State == System.Data.ConnectionState.Open)
                m_state = OracleUILConnState.Opened;
            else
                m_state = OracleUILConnState.None;

            // Case-insensitive exact match without trimming, unlike DBAPrivilegeToRole, so "
            // SYSDBA" gives Default.
            if (String.Compare("SYSDBA", strDBAPrivilege,
                StringComparison.InvariantCultureIgnoreCase) == 0)
                m_role = Oracle.Management.Omo.DBAPrivilegeType.SysDBA;
            else if (String.Compare("SYSOPER", strDBAPrivilege,
                StringComparison.InvariantCultureIgnoreCase) == 0)
                m_role = Oracle.Management.Omo.DBAPrivilegeType.SysOPER;
            else
                m_role = Oracle.Management.Omo.DBAPrivilegeType.Default;

            m_excludeSchemaNames = new string[0];
            // Only an open connection gets an Omo wrapper. The cast requires an OracleConnection
            // from Oracle.DataAccess.Client and throws InvalidCastException for any other type.
            if (meltalinConn.State == System.Data.ConnectionState.Open)
            {
                m_omoConn = new Management.Omo.Connection((Oracle.DataAccess.Client.OracleConnection)meltalinConn);
                m_omoConn.Open();
            }
            // Makes Open take the OpenConnection event path.
            m_vIsAssociatedToConnectionSupport = true;
        }

		/// <summary>
		/// For the Default role, returns the owner schema name reported through the Omo connection
		/// when the Opened flag is set, otherwise the stored user id. SysDBA maps to "SYS"; SysOPER
		/// and any other role map to "PUBLIC".
		/// </summary>
		public string DefaultSchemaName
		{
			get
			{
				switch (m_role)
				{
					case DBAPrivilegeType.Default:

                        // Reading this while Opened calls Initialize on the Omo connection and on
                        // its owner schema, which may query the server.
                        if ((m_state & OracleUILConnState.Opened) != 0)
                        {
                            m_omoConn.Initialize();
                            Schema schema = m_omoConn.OwnerSchema;
                            schema.Initialize();
                            return schema.Name;
                        }
                        else
                            return m_userId;

					case DBAPrivilegeType.SysDBA:
						return "SYS";

					case DBAPrivilegeType.SysOPER:
						return "PUBLIC";
				}
				return "PUBLIC";
			}
		}
        public string Id
        {
            get
            {
                return m_id;
            }

            set
            {
                // Setter pattern shared by the properties below: assign, then call
                // OnPropertyChanged with the old value, but only when the value differs.
                // OnPropertyChanged has an empty body, so no event results.
                if (m_id != value)
                {
                    object oldValue = m_id;
                    m_id = value;

                    OnPropertyChanged(OracleUILConnProp.Id, oldValue);
                }
            }
        }

        //Added during schema pagination project
        public string[] IncludeSchemaNames
        {
            get
            {
                return m_includeSchemaNames;
            }

            set
            {
                // Arrays are compared by reference, so assigning the same array again after
                // editing it counts as no change.
                if (m_includeSchemaNames != value)
                {
                    object oldValue = m_includeSchemaNames;
                    m_includeSchemaNames = value;

                    // Null is accepted: sorting is skipped and OmoConn.IncludedSchemas is left as
                    // it was.
                    if (null != m_includeSchemaNames)
                    {
                        // Sorts the caller's array in place, because the field holds the same
                        // reference.
                        Array.Sort(m_includeSchemaNames);
                    }

                    //Assign the IncludedSchemaNames to the Omo.Connection object, to be used for
                    //creating the schema condition used by OmoUtility.GetObjectNames
                    if (OmoConn != null && m_includeSchemaNames != null)
                        OmoConn.IncludedSchemas = new ArrayList(m_includeSchemaNames);
                    OnPropertyChanged(OracleUILConnProp.IncludeSchemaNames, oldValue);
                }
            }
        }

        //Added during schema pagination project
        public string[] ExcludeSchemaNames
        {
            get
            {
                return m_excludeSchemaNames;
            }

            set
            {
                // Same reference comparison and in-place sort as IncludeSchemaNames, but this list
                // is not passed to the Omo connection.
                if (m_excludeSchemaNames != value)
                {
                    object oldValue = m_excludeSchemaNames;
                    m_excludeSchemaNames = value;

                    if (m_excludeSchemaNames != null)
                    {
                        Array.Sort(m_excludeSchemaNames);
                    }

                    OnPropertyChanged(OracleUILConnProp.ExcludeSchemaNames, oldValue);
                }
            }
        }

		public string Name
		{
			get
			{
				return m_name;
			}

			set
			{
				if (m_name != value)
				{
					object oldValue = m_name;
					m_name = value;

					OnPropertyChanged(OracleUILConnProp.Name, oldValue);
				}
			}
		}

		public string UserId
		{
			get
			{
				return m_userId;
			}

			set
			{
				if (m_userId != value)
				{
					object oldValue = m_userId;
					m_userId = value;

					OnPropertyChanged(OracleUILConnProp.UserId, oldValue);
				}
			}
		}


		public DBAPrivilegeType Role
		{
			get
			{
				return m_role;
			}

			set
			{
				if (m_role != value)
				{
					object oldValue = m_role;
					m_role = value;

					OnPropertyChanged(OracleUILConnProp.Role, oldValue);
				}
			}
		}

		public string TnsAlias
		{
			get
			{
				return m_tnsAlias;
			}

			set
			{
				if (m_tnsAlias != value)
				{
					object oldValue = m_tnsAlias;
					m_tnsAlias = value;

					OnPropertyChanged(OracleUILConnProp.TnsAlias, oldValue);
				}
			}
		}

		/// <summary>
		/// When false, the Password getter reads from the stored connection string, and Close can
		/// clear the in-memory password.
		/// </summary>
		public bool SavePw
		{
			get
			{
				return m_savePw;
			}

			set
			{
				if (m_savePw != value)
				{
					object oldValue = m_savePw;
					m_savePw = value;

					OnPropertyChanged(OracleUILConnProp.SavePw, oldValue);
				}
			}
		}

		public string Password
		{
            get
            {
                // Without a saved password, looks up the stored connection by Name and returns its
                // Password key, or an empty string if the key is absent. Only when no connection
                // string is found does it fall back to m_password.
                if (!m_savePw)
                {
                    string serverExplorerConnectionString = null;
                    string connectionString = null;

                    OracleProviderInterfaceUtilities.GetConnectionString(
                        Name, out serverExplorerConnectionString, out connectionString);

                    if (connectionString != null)
                    {
                        DbConnectionStringBuilder Builder = m_dbProvider.CreateDbProviderConnectionStringBuilder(connectionString);

                        object passwordObject = null;
                        if (Builder.TryGetValue("Password", out passwordObject))
                        {
                            return passwordObject as string;
                        }
                        else
                            return string.Empty;
                    }
                }

                return m_password;
            }
			set
			{
				if (m_password != value)
				{
					m_password = value;

					OnPropertyChanged(OracleUILConnProp.Password, value);
				}
			}
		}
		
		/// <summary>
		/// Only SysDBA counts as an admin connection; SysOPER does not.
		/// </summary>
		public bool IsAdminConn
		{
			get
			{
				if (m_role == DBAPrivilegeType.SysDBA)
				{
					return true;
				}
				return false;
			}
		}

		internal Oracle.Management.Omo.DbProvider DbProvider
		{
			get { return m_dbProvider; }
		}

		/// <summary>
		/// Opens with the requested prompting and without the existence check, then closes. Any
		/// exception is logged and turned into false. On success it returns true, showing a message
		/// only when the context allows prompting.
		/// </summary>
		public bool Test(bool bCanPromptForPassword)
		{
			try
			{
				Open(bCanPromptForPassword,false);
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				return false;
			}

			// Clears the password unless SavePw is set, so a test leaves no unsaved password in
			// memory.
			Close(true, false);

			if (OracleUILGlobal.UILContext.CanPrompt)
			{
				OracleUILGlobal.VSGPkg.ShowMessageBox(
					OracleUILGlobal.UILContext.MessageBoxTitle,
					OracleSVCRes.GetString(OracleRESStr.MsgConnectionSuccess),
					0,
					OracleVSGMsgBoxBtns.Ok,
					OracleVSGMsgBoxBtn.Ok,
					OracleVSGMsgBoxIcon.NoIcon);
			}
			return true;
		}

		/// <summary>
		/// Empty body: calls from the property setters neither raise events nor add anything to
		/// m_propsChanged.
		/// </summary>
		private void OnPropertyChanged(OracleUILConnProp connProperty, object oldValue)
		{
		}

		/// <summary>
		/// Nesting counter; OnPropertiesUpdated does nothing while it is above zero, so every call
		/// needs a matching EndUpdate.
		/// </summary>
		public void BeginUpdate()
		{
			m_beginUpdates++;
		}

		public void EndUpdate()
		{
			// An unmatched EndUpdate calls OracleSVCDbg.Assert(false) and leaves the counter at
			// zero instead of going negative.
			if (m_beginUpdates == 0)
			{
				OracleSVCDbg.Assert(false);
				return;
			}
			m_beginUpdates--;
		}

		//Added to copy the values of important parameters into a new instance of the OracleUILConn object created from this one
		//This is used during the schema pagination project
		private void CloneConnectionInfo(OracleUILConn sourceConn)
        {
            // Reads through the public properties, so Password may come from the stored connection
            // string rather than from the source's field when SavePw is off.
            m_id = sourceConn.Id;
            m_name = sourceConn.Name;
            m_userId = sourceConn.UserId;
            m_tnsAlias = sourceConn.TnsAlias;
            m_password = sourceConn.Password;
            m_role = sourceConn.Role;
            // The provider object is shared, not copied.
            m_dbProvider = sourceConn.m_dbProvider;

            // Separate arrays keep later edits to one instance's filters out of the other. A null
            // source array leaves this instance's default: null for include, empty for exclude.
            if(sourceConn.m_includeSchemaNames != null)
            {
                //Create a new array and copy the contents:
	            m_includeSchemaNames = new string[sourceConn.m_includeSchemaNames.Length]; 
	            sourceConn.m_includeSchemaNames.CopyTo(m_includeSchemaNames, 0);
            }

            if(sourceConn.m_excludeSchemaNames != null)
            {
                //Create a new array and copy the contents:
                m_excludeSchemaNames = new string[sourceConn.m_excludeSchemaNames.Length];
                sourceConn.m_excludeSchemaNames.CopyTo(m_excludeSchemaNames, 0);
            }

            m_savePw = sourceConn.m_savePw;

            // Copied, but the association flag is not, so a clone holding this string still opens
            // through its credentials.
            m_connectionSupportConnectionString = sourceConn.m_connectionSupportConnectionString;

            // Reading the source property can first build the source's cache if it has an Omo
            // connection; the clone then gets its own copy through Clone.
            if (sourceConn.OmoConnCachedProperties != null)
                m_omoConnCachedProperties = sourceConn.OmoConnCachedProperties.Clone();
		}

		/// <summary>
		/// Acts only outside a BeginUpdate batch and only when changes were collected. It detaches
		/// the collected set before raising PropsChanged, so a new batch starts empty, then
		/// refreshes the state without an event. If the connection is open and a credential or the
		/// alias changed, it reopens the connection.
		/// </summary>
		private void OnPropertiesUpdated()
		{
			if (m_beginUpdates == 0)
			{
			    if (m_propsChanged == null) return;
				Hashtable oldPropsChanged = m_propsChanged;
				m_propsChanged = null;
				if (PropsChanged != null)
				{
					PropsChanged(this, new OracleUILConnPropsChangedEventArgs(this, oldPropsChanged));
				}
					
				// update state
				UpdateState(false);
				if ((m_state & OracleUILConnState.Opened) != 0)
				{
					if (oldPropsChanged != null &&
						(oldPropsChanged.ContainsKey(OracleUILConnProp.UserId) ||
						oldPropsChanged.ContainsKey(OracleUILConnProp.Password) ||
						oldPropsChanged.ContainsKey(OracleUILConnProp.Role) ||
						oldPropsChanged.ContainsKey(OracleUILConnProp.UserId) ||
						oldPropsChanged.ContainsKey(OracleUILConnProp.TnsAlias)))
					{
						// Reopening stays set during the close and reopen, and the finally block
						// clears it even if Open throws.
						SetState(OracleUILConnState.Reopening, OracleUILConnState.None, true);
						try
						{
							Close(false, false);
							Open();
						}
						finally
						{
							SetState(OracleUILConnState.None, OracleUILConnState.Reopening, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Flags value: test single bits with &amp; rather than comparing for equality, since
		/// several flags can be set at once.
		/// </summary>
		public OracleUILConnState State
		{
			get
			{
				return m_state;
			}
		}

		/// <summary>
		/// Counts as open only if the Omo connection exists and is open, and the provider
		/// connection, when one exists, is also open. When open, Opened is set and Opening and
		/// Reopening are cleared; otherwise only Opened is cleared.
		/// </summary>
		private void UpdateState(bool canFireEvent)
		{
			// if we have eithe just a Omo connection, or an Omo and an MELTALIN connection in open states,
			// we're open, else we're closed
			bool newOpened = m_omoConn != null && m_omoConn.ConnectionState == System.Data.ConnectionState.Open;
			if (m_meltalinConn != null)
			{
				newOpened = newOpened && m_meltalinConn.State == System.Data.ConnectionState.Open;
			}

			if (newOpened)
				SetState(OracleUILConnState.Opened, OracleUILConnState.Opening | OracleUILConnState.Reopening, canFireEvent);
			else
				SetState(OracleUILConnState.None, OracleUILConnState.Opened, canFireEvent);
		}


		/// <summary>
		/// Sets trueFlags and then clears falseFlags, so a flag listed in both ends up cleared.
		/// Example: state Opening, trueFlags Opened, falseFlags Opening|Reopening gives Opened.
		/// </summary>
		private void SetState(OracleUILConnState trueFlags, OracleUILConnState falseFlags, bool canFireEvent)
		{
			OracleUILConnState oldState = m_state;
			m_state = (m_state | trueFlags) & ~(falseFlags);
        
            // With canFireEvent false the change is applied without any StateChanged event.
            if (canFireEvent)
				OnStateChanged(oldState);
		}

		private void OnStateChanged(OracleUILConnState oldState)
		{
			if (m_state != oldState)
			{
				if (StateChanged != null)
				{
		 			StateChanged(this, new OracleUILConnStateChangedEventArgs(this, oldState));
				}
			}
		}

		/// <summary>
		/// Prompts according to the current UI context and checks that the associated stored
		/// connection still exists.
		/// </summary>
		public void Open()
		{
			Open(OracleUILGlobal.UILContext.CanPrompt,true);
		}

        /// <summary>
        /// Does nothing if already Opened. Otherwise it sets Opening, then either raises
        /// OpenConnection for associated instances or opens an Omo connection from the credentials,
        /// prompting and retrying on failure. The failures it raises itself are OracleIntEx of type
        /// ConnNoPassword, UserCancel or ConnErr.
        /// </summary>
        public void Open(bool bCanPromptForPassword, bool checkIsServExpConnectionExists)
		{
            // Snapshot that the finally block uses to roll back the associated path if it fails
            // before reaching Opened.
            OracleUILConnState savedModifiableStates = m_state;
            bool bRestoreModifiableStates = false;

			if ((m_state & OracleUILConnState.Opened) != 0)
				return;

			SetState(OracleUILConnState.Opening, OracleUILConnState.None, true);

			try
			{

                // Paired with RestoreOraDebugEnv in the finally block.
                OracleUILGlobal.SetOraDebugEnv(null);

                if (m_vIsAssociatedToConnectionSupport)
                {
                    // Stays true until the open succeeds, so any exception below makes the finally
                    // block restore the snapshot.
                    bRestoreModifiableStates = true;

                    if (OpenConnection != null)
                    {
                        // The existence check runs only with a non-empty stored string; instances
                        // without one go straight to raising the event.
                        if (checkIsServExpConnectionExists && m_connectionSupportConnectionString != null
                            && m_connectionSupportConnectionString != string.Empty)
                        {
                            OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType dbProviderType =
                                OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider;

                            // "Oracle.DataAccess.Client" and any unknown invariant name map to the
                            // unmanaged search type; "Oracle.ManagedDataAccess.Client" maps to the
                            // managed one.
                            if (String.Equals(DbProvider.ProviderInvariantName, "Oracle.DataAccess.Client"))
                            {
                                dbProviderType = OracleProviderInterfaceConnectionInformation.
                                    OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider;
                            }
                            else if (String.Equals(DbProvider.ProviderInvariantName, "Oracle.ManagedDataAccess.Client"))
                            {
                                dbProviderType = OracleProviderInterfaceConnectionInformation.
                                    OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider;
                            }

                            if (OracleProviderInterfaceConnectionInformation.FindConnection(m_connectionSupportConnectionString,
                                OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionString,
                                dbProviderType) == null)
                            {
                                // The stored connection was not found; the inner exception carries
                                // no detail.
                                throw new OracleIntEx(OracleIntExType.ConnErr, new Exception());
                            }
                        }

                        //Indication of connection validity
                        OpenConnection(this, null);
                    }
                    else
                    {
                        // Without a subscriber an associated instance has no way to open.
                        throw new OracleIntEx(OracleIntExType.ConnErr, new Exception());
                    }

                    // Cleared before Opened is set, so the finally block does not roll back a
                    // successful open.
                    bRestoreModifiableStates = false;

                    //State assignment
                    SetState(OracleUILConnState.Opened, OracleUILConnState.Opening | OracleUILConnState.Reopening, true);
                }
                else
                {
                    // try opening the Omo connection. If we fail due to password problems, keep prompting
                    // as long as CanPrompt is true. The reason for leaving an empty password untested is
                    // that we want to be able to not prompt for a password when the user has specified
                    // no password in the dlg. However, if the user deletes a pw from the connection string
                    // then he should get prompted.
                    UpdateState(true);

                    // An Omo connection that is already open counts as open and skips the prompt
                    // loop.
                    if ((m_state & OracleUILConnState.Opened) != 0)
                        return;

                    while (true)
                    {
                        // The user id "/" connects without a password, so an empty password
                        // triggers a prompt only for other users. After the dialog, the attempt
                        // goes ahead with whatever m_password then holds.
                        if ((m_password == null || m_password.Length == 0) && m_userId != "/")
                        {
                            //If this is a CLR UDT connection and no password is supplied,
                            //we don't have output window and we shouldn't prompt.
                            if (bCanPromptForPassword)
                            {
                                OracleUILPasswordDialog dlg = new OracleUILPasswordDialog(this);
                                dlg.Run();
                            }
                            else
                            {
                                if (OracleUILGlobal.UILContext.CanPrompt)
                                {
                                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                                          OracleUILGlobal.UILContext.MessageBoxTitle,
                                          OracleSVCRes.GetString(OracleRESStr.MsgNoPassword),
                                          0,
                                          OracleVSGMsgBoxBtns.Ok,
                                          OracleVSGMsgBoxBtn.Ok,
                                          OracleVSGMsgBoxIcon.NoIcon);
                                }
                                // Reached only when the caller does not allow prompting for a
                                // password.
                                throw new OracleIntEx(OracleIntExType.ConnNoPassword);
                            }
                        }

                        try
                        {
                            // Each attempt builds a new Omo connection from the current
                            // credentials; the loop ends only after both Open and Initialize
                            // succeed.
                            CreateOmoConnection();
                            m_omoConn.Open();
                            m_omoConn.Initialize();
                            break;
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);

                            // Runs the cleanup close with prompting turned off so it cannot show
                            // any UI; the pop restores the caller's CanPrompt value for the check
                            // below.
                            OracleUILGlobal.PushUILContext();

                            try
                            {
                                OracleUILGlobal.UILContext.CanPrompt = false;
                                Close(false, false);
                            }
                            finally
                            {
                                OracleUILGlobal.PopUILContext();
                            }

                            // With prompting allowed, the user picks Retry, which loops with the
                            // same credentials, or Cancel. Without prompting, the error is wrapped
                            // as ConnErr.
                            if (OracleUILGlobal.UILContext.CanPrompt)
                            {
                                // Check for ORA-01045
                                string msg = e.Message;
                                if (e is OmoException)
                                {
                                    OmoException omoe = e as OmoException;
                                    if (omoe.ErrorCode == 1045)
                                    {
                                        // For error code 1045, each "%s" in the message is
                                        // replaced by the user id.
                                        msg = e.Message.Replace("%s", m_userId);
                                    }
                                }
                                OracleVSGMsgBoxBtn btn;
                                btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
                                    OracleUILGlobal.UILContext.MessageBoxTitle,
                                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgOpenConnectionError), msg),
                                    0,
                                    OracleVSGMsgBoxBtns.RetryCancel,
                                    OracleVSGMsgBoxBtn.Retry,
                                    OracleVSGMsgBoxIcon.NoIcon);

                                // Any button other than Cancel repeats the loop.
                                if (btn == OracleVSGMsgBoxBtn.Cancel)
                                {
                                    // clear out bogus pw before throwing exception for cancel
                                    if (!m_savePw)
                                        m_password = null;

                                    throw new OracleIntEx(OracleIntExType.UserCancel, e);
                                }
                            }
                            else
                            {
                                throw new OracleIntEx(OracleIntExType.ConnErr, e);
                            }
                        }
                    }
                    // Recomputes the state, which sets Opened, clears Opening and fires
                    // StateChanged.
                    UpdateState(true);
                }
            }
			finally
			{
                OracleUILGlobal.RestoreOraDebugEnv();

                //Following condition due to association check when VS server explorer is being used
                if (bRestoreModifiableStates && m_vIsAssociatedToConnectionSupport)
                {
                    // Restores the pre-call flags minus Opening without an event. The snapshot is
                    // ORed into the current state, so flags set during the attempt remain unless
                    // they are Opening.
                    SetState(savedModifiableStates,
                        OracleUILConnState.Opening,
                        false);
                }
                else if ((m_state & OracleUILConnState.Opening) != 0)
                {
                    // Clears an Opening flag left behind by any failed attempt and fires the
                    // event.
                    SetState(OracleUILConnState.None, OracleUILConnState.Opening, true);
                }
            }
		}

		//Gives MELTALIN.net Connection string
		public string GetMeltalinConnectionString(bool includePassword)
		{
			string userIdString = null;
            string password = null;

            OracleProviderInterfaceUtilities.GetConnectionString(m_name, out userIdString, out password);

            if(includePassword)
                return password;
            else
                return userIdString;
		}

		/// <summary>
		/// Subscribed in MeltalinConn and removed in Close before the connection is closed and
		/// disposed.
		/// </summary>
		private void OnMeltalinConnStateChanged(object sender, StateChangeEventArgs e)
		{
			// we don't care about most of the state enumerations; that's internal to Omo.
		}

		/// <summary>
		/// Closes both the Omo and the provider connection.
		/// </summary>
		public void Close(bool clearPassword, bool skipClosingOMO)
		{
			Close(clearPassword, false, skipClosingOMO);
		}

        /// <summary>
        /// A call made while a close is already in progress returns at once. skipClosingOMO cancels
        /// the current Omo operation instead of closing it and keeps the object, yet Opened is
        /// cleared either way. clearPassword takes effect only when SavePw is off.
        /// </summary>
        public void Close(bool clearPassword,bool skipMeltalinConn,bool skipClosingOMO)
        {
            if ((m_state & OracleUILConnState.Closing) != 0)
                return;

            SetState(OracleUILConnState.Closing, OracleUILConnState.None, true);

            if (m_omoConn != null)
            {
                try
                {
                    // Errors from Close or Cancel are logged and ignored so the rest of the
                    // teardown still runs.
                    if (!skipClosingOMO)
                        m_omoConn.Close();
                    else
                        m_omoConn.Cancel();
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }

                if (!skipClosingOMO)
                    m_omoConn = null;
            }

            // With skipMeltalinConn set, the provider connection stays open and its handler stays
            // attached.
            if (!skipMeltalinConn)
            {
                // close meltalin connection and throw it away
                if (m_meltalinConn != null)
                {
                    try
                    {
                        // Removes the handler before closing; Dispose runs even if Close threw.
                        m_meltalinConn.StateChange -= new StateChangeEventHandler(this.OnMeltalinConnStateChanged);
                        m_meltalinConn.Close();
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                    }

                    m_meltalinConn.Dispose();
                    m_meltalinConn = null;
                }
            }

            if (!m_savePw)
            {
                if (clearPassword)
                    m_password = null;
            }
            // Clears Opened and Closing together, even when a skip flag kept a connection open.
            SetState(OracleUILConnState.None, OracleUILConnState.Opened | OracleUILConnState.Closing, true);

            //Clear the cached values:
            m_strListOfSupportedDBTypes = null;
            // These caches depend on the live connection and are rebuilt on next use;
            // OmoConnCachedProperties and the object name list are not reset here.
            if (m_uilParametersCache != null)
            {
                m_uilParametersCache.Clear();
            }
        }

        /// <summary>
        /// Null until a constructor, Open or CreateOmoConnection creates the Omo connection; a read
        /// initializes it if it is not yet initialized, which may contact the server.
        /// </summary>
        public Oracle.Management.Omo.Connection OmoConn
        {
            get
            {
                // this seems useful but the client will initialize us when we assign us to a connection
                if (m_omoConn != null && !m_omoConn.IsInitialized)
                    m_omoConn.Initialize();

                return m_omoConn;
            }
        }

        /// <summary>
        /// Created lazily and reused until Close. The connection string comes from the stored
        /// connection with this Name, or from GetMeltalinConnectionString when none is found;
        /// metadata pooling and pooling are turned off before the connection is opened. On failure
        /// the connection and password are dropped and the exception is rethrown.
        /// </summary>
        public DbConnection MeltalinConn
        {
            get
            {
                if (m_meltalinConn == null)
                {
                    string modifiedConnectionString = null;
                    OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType dbProviderType =
                        OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider;

                    // Same provider-to-search-type mapping as in Open.
                    if (String.Equals(DbProvider.ProviderInvariantName, "Oracle.DataAccess.Client"))
                    {
                        dbProviderType = OracleProviderInterfaceConnectionInformation.
                            OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider;
                    }
                    else if (String.Equals(DbProvider.ProviderInvariantName, "Oracle.ManagedDataAccess.Client"))
                    {
                        dbProviderType = OracleProviderInterfaceConnectionInformation.
                            OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider;
                    }

                    OracleProviderInterfaceConnectionInformation Info =
                        OracleProviderInterfaceConnectionInformation.FindConnection(m_name,
                        OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
                        dbProviderType);


                    //Turn off metadata pooling for the connection string found in Server Explorer
                    if (Info != null)
                    {
                        DbConnectionStringBuilder ConnStringBuilder = m_dbProvider.CreateDbProviderConnectionStringBuilder(Info.ConnectionString);
                        modifiedConnectionString = Info.ConnectionString;

                        // Metadata pooling is turned off only if it is on, which gives a modified
                        // string. If it was already off, the stored string is used as it is.
                        if (m_dbProvider.GetMetaDataPooling(ConnStringBuilder))
                        {
                            m_dbProvider.SetMetaDataPooling(ConnStringBuilder, false);
                            modifiedConnectionString = ConnStringBuilder.ToString();
                        }
                    }
                    else
                    {
                        modifiedConnectionString = GetMeltalinConnectionString(true);
                    }

                    m_dbProvider.SetDbProviderOdtConnection(true);

                    //Create a new OracleProviderConnectionProperties object based on the appropriate
                    //connection string from the Provider.
                    OracleProviderConnectionProperties connProps =
                        new OracleProviderConnectionProperties(m_dbProvider, modifiedConnectionString);

                    //Turn off the Pooling flag if it is set
                    if (connProps.Pooling)
                    {
                        connProps.Pooling = false;
                        //Overwrite the variable storing the modified connecion string
                        modifiedConnectionString = connProps.ToString();
                    }

                    m_meltalinConn = m_dbProvider.CreateDbProviderConnection(modifiedConnectionString);

                    m_meltalinConn.StateChange += new StateChangeEventHandler(this.OnMeltalinConnStateChanged);

                    try
                    {
                        // The open runs between SetOraDebugEnv and RestoreOraDebugEnv, as in Open.
                        OracleUILGlobal.SetOraDebugEnv(null);
                        m_meltalinConn.Open();
                    }
                    catch (Exception e)
                    {
                        m_meltalinConn = null;
                        // clear out any bogus password on failure because otherwise
                        // after you get a failure (e.g. missing password), MELTALIN never lets go
                        // of the connection
                        m_password = null;
                        throw e;
                    }
                    finally
                    {
                        OracleUILGlobal.RestoreOraDebugEnv();
                    }
                }

                return m_meltalinConn;
            }
        }

        /// <summary>
        /// The setter writes the field and OmoConn.FetchPublicSynonyms together, so OmoConn must be
        /// non-null when setting; reading needs no connection.
        /// </summary>
        public bool IsDisplayPublicSynonym
        {
            get { return m_bDisplayPublicSynonym; }
            set { OmoConn.FetchPublicSynonyms = m_bDisplayPublicSynonym = value; }
        }

        /// <summary>
        /// Requires OmoConn to be non-null.
        /// </summary>
        internal DatabaseVersion DBVersion 
        {
            get { return OmoConn.DBVersion; }
        }  

        /// <summary>
        /// Replaces any existing Omo connection reference without closing it; the argument must be
        /// an OracleConnection from Oracle.DataAccess.Client.
        /// </summary>
        internal void CreateOmoConnection(DbConnection meltalinConn)
        {
            m_omoConn = new Oracle.Management.Omo.Connection((Oracle.DataAccess.Client.OracleConnection)meltalinConn);
        }

        /// <summary>
        /// Copies the current credentials into a new, unopened Omo connection and replaces the
        /// previous m_omoConn reference.
        /// </summary>
        internal void CreateOmoConnection()
        {
            // OMO connects through the unmanaged driver only, so the managed provider and every
            // other provider get the same connection type.
            if (m_dbProvider == Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider)
            {
                m_omoConn = new Oracle.Management.Omo.Connection();
            }
            else
            {
                m_omoConn = new Management.Omo.Connection();
            }
            m_omoConn.UserID = m_userId;
            m_omoConn.TnsAlias = m_tnsAlias;
            // The user id "/" gets an empty password, which matches Open not prompting for it.
            if (m_userId == "/")
            {
                m_omoConn.Password = string.Empty;
            }
            else
            {
                m_omoConn.Password = m_password;
            }
            m_omoConn.Role = m_role;

        }

 
        /// <summary>
        /// Trims and lower-cases both sides, so " SysDba " maps to SysDBA and " sysoper" to
        /// SysOPER; null or any other text gives Default.
        /// </summary>
        public DBAPrivilegeType DBAPrivilegeToRole(string dbaPriv)
        {
            if(dbaPriv != null)
            {
                DBAPrivilegeType[] priv = {DBAPrivilegeType.SysDBA, DBAPrivilegeType.SysOPER};

                foreach(DBAPrivilegeType i in priv)
                {
                    if(i.ToString().Trim().ToLower() == dbaPriv.Trim().ToLower())
                        return i;
                }
            }

            return DBAPrivilegeType.Default;
        }

        /// <summary>
        /// Parses ServerVersion of the provider connection, which must already exist. "11.2.0.4.0"
        /// gives major "11" and Ora11g, "10.2.0.1.0" gives Ora10gR2 and "10.1.0.5.0" gives Ora10g.
        /// Unlisted majors of 8 or more, such as "19", map to Ora11g, and lower ones to Ora8i.
        /// </summary>
        internal DatabaseVersion GetDBVersionFromMeltalinConn()
        {
            DatabaseVersion dbVersion = DatabaseVersion.Ora8i;

            if (m_meltalinConn == null)
                throw new NotSupportedException();

            string fullString = m_meltalinConn.ServerVersion;
            int index = 0;
            int index2 = 0;
            string major = String.Empty;
            string minor = String.Empty;

            int iMajorVersion;
            try
            {
                // get the first number
                index = fullString.IndexOf(".", 0);
                major = fullString.Substring(0, index); // get the first number: major version

                // get the second number
                index2 = fullString.IndexOf(".", index + 1);
                minor = fullString.Substring((index + 1), (index2 - index - 1));

                iMajorVersion = Int32.Parse(major);
                // This is just to make sure that the version number is valid
                Int32.Parse(minor);
            }
            catch
            {
                // Fewer than two dots or non-numeric parts fail here; for example "12.1" has no
                // second dot, so IndexOf returns -1 and Substring gets length -4.
                throw new OracleIntEx(OracleIntExType.ConnErr);
            }

            // Matching is on the text, so a major of "09" reaches the default branch, where its
            // numeric value 9 gives Ora11g.
            switch (major)
            {
                case "12":
                    dbVersion = DatabaseVersion.Ora12c;
                    break;
                case "11":
                    dbVersion = DatabaseVersion.Ora11g;
                    break;
                case "10":
                    switch (minor)
                    {
                        case "0":
                        case "1":
                            dbVersion = DatabaseVersion.Ora10g;
                            break;
                        default:
                            dbVersion = DatabaseVersion.Ora10gR2;
                            break;
                    }
                    break;
                case "9":
                    switch (minor)
                    {
                        case "0":
                        case "1":
                            dbVersion = DatabaseVersion.Ora9iR1;
                            break;
                        default:
                            dbVersion = DatabaseVersion.Ora9iR2;
                            break;
                    }
                    break;

                case "8":
                    dbVersion = DatabaseVersion.Ora8i;
                    break;

                default:
                    if (iMajorVersion < 8)
                    {
                        dbVersion = DatabaseVersion.Ora8i;
                    }
                    else
                    {
                        dbVersion = DatabaseVersion.Ora11g;
                    }
                    break;
            }
            return dbVersion;
        }

        //Added for floating connection pool
        public bool Equals(OracleUILConn rhs)
        {
           // Matches on user id ignoring case, TNS alias with exact case, and role; name, password
           // and filters are not compared. This overload does not override object.Equals, so
           // default equality does not call it.
           if ((UserId.ToLower() == rhs.UserId.ToLower()) && (TnsAlias == rhs.TnsAlias) && (Role == rhs.Role))
                return true;
            return false;
        }

        /// <summary>
        /// Computed once and cached until Close. Native and ANSI type names from the Omo connection
        /// are merged and sorted, so each DataBaseType value can be found by binary search on its
        /// name from Utils.GetDatabaseType. The result is the matching enum values in sorted order;
        /// with no Omo connection an empty list is cached.
        /// </summary>
        internal System.Collections.ArrayList GetSupportedDBTypes()
        {
            if (m_strListOfSupportedDBTypes == null)
            {
                m_strListOfSupportedDBTypes = new System.Collections.ArrayList();
                Oracle.Management.Omo.Connection omoConn = OmoConn;
                if (omoConn != null)
                {
                    ArrayList nativeTypes = omoConn.GetDbNativeTypes();
                    ArrayList aNSITypes = omoConn.GetDbANSITypes();

                    string[] allTypes = new string[nativeTypes.Count + aNSITypes.Count];
                    // ArrayList.CopyTo into a string[] requires every element to be a string.
                    nativeTypes.CopyTo(allTypes);
                    aNSITypes.CopyTo(allTypes, nativeTypes.Count);
                    Array.Sort(allTypes);

                    foreach (DataBaseType dbType in Enum.GetValues(typeof(DataBaseType)))
                    {
                        if (Array.BinarySearch(allTypes, Utils.GetDatabaseType(dbType)) >= 0)
                        {
                            m_strListOfSupportedDBTypes.Add(dbType);
                        }
                    }
                }
                m_strListOfSupportedDBTypes.Sort();
            }
            return m_strListOfSupportedDBTypes;
        }

        /// <summary>
        /// Returns the cached table when one is held, regardless of refresh. Otherwise it fetches
        /// through the Omo connection, possibly twice: once when nothing was fetched yet, then
        /// again without refresh after that first fetch. The table is cached only when the Omo call
        /// sets bCacheNames.
        /// </summary>
        internal Hashtable GetObjectNamesList(string[] includeSchemaNames, string[] excludeSchemaNames, bool refresh)
        {
            if (m_objectNamesListHash != null)
                return m_objectNamesListHash;

            Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.DisplayStatementTracing(this.Name);
            bool bRefreshedInternal = false;
            bool bCacheNames = false;
            if (OmoConn.ObjectNamesListState == StatusForObjectNamesList.NotFetched)
            {
                //First time -- get the exact list pertaining to the defined schema.
                OmoConn.GetObjectNames(refresh, ref bCacheNames);
                bRefreshedInternal = true;
            }
            if (StatusForObjectNamesList.NotFetched != OmoConn.ObjectNamesListState)
            {
                // Avoids a second forced refresh right after the first-time fetch.
                Hashtable objectLst = OmoConn.GetObjectNames(bRefreshedInternal ? false : refresh, ref bCacheNames);
                if (bCacheNames)
                {
                    m_objectNamesListHash = objectLst;
                }
                return objectLst;
            }
            else
            {
                //Second time -- reload all named objects against the current cached schema scope(If any).
                return OmoConn.GetObjectNames(false, ref bCacheNames);
            }

        }

        /// <summary>
        /// Stores parameters under a key built from schema, package, object, method kind and
        /// overload; FillValuesFromUilParametersCache must build the same key. Example: schema HR,
        /// package PKG, object P1, a procedure, overload "1" gives "HR"_"PKG"_"P1"_Procedure_1, and
        /// without a package "HR"."P1"_Procedure_1.
        /// </summary>
        internal void AddUILParamstoCache(OracleUILParameter[] parameters,
            string schema, string packageName, string objectName, bool isFunction, string overloadNumber)
        {
            string key = string.Empty;
            if (!string.IsNullOrEmpty(packageName))
            {
                key = string.Format("\"{0}\"_\"{1}\"_\"{2}\"_{3}_{4}", schema, packageName, objectName,
                    isFunction ? MethodType.Function.ToString() : MethodType.Procedure.ToString(), overloadNumber);
            }
            else
            {
                key = string.Format("\"{0}\".\"{1}\"_{2}_{3}", schema, objectName,
                isFunction ? MethodType.Function.ToString() : MethodType.Procedure.ToString(), overloadNumber);
            }
            
            if (m_uilParametersCache == null)
            {
                m_uilParametersCache = new Dictionary<string, Dictionary<decimal,OracleUILParameter>>(5);
            }
            // An empty parameter list removes any entry for the key instead of caching an empty
            // one.
            if (parameters.Length > 0)
            {
                Dictionary<decimal, OracleUILParameter> parametersDictionary = 
                    new Dictionary<decimal,OracleUILParameter>(5);
                foreach (OracleUILParameter param in parameters)
                {
                    // Indexed by ordinal, so a repeated ordinal keeps the last parameter.
                    parametersDictionary[param.Ordinal] = param;
                }
                m_uilParametersCache[key] = parametersDictionary;
            }
            else
                m_uilParametersCache.Remove(key);
        }

        /// <summary>
        /// Copies cached InValue and UseDefaultValueForBinding onto the given parameters only if
        /// all of them match: same count, each ordinal present and CheckForEquality true. Any
        /// mismatch returns before a value is written, so the update is all or nothing.
        /// </summary>
        internal void FillValuesFromUilParametersCache(OracleUILParameter[] parameters,
            string schema, string packageName, string objectName, bool isFunction, string overloadNumber)
        {
            string key = string.Empty;
            if (!string.IsNullOrEmpty(packageName))
            {
                key = string.Format("\"{0}\"_\"{1}\"_\"{2}\"_{3}_{4}", schema, packageName, objectName,
                    isFunction ? MethodType.Function.ToString() : MethodType.Procedure.ToString(), overloadNumber);
            }
            else
            {
                key = string.Format("\"{0}\".\"{1}\"_{2}_{3}", schema, objectName,
                isFunction ? MethodType.Function.ToString() : MethodType.Procedure.ToString(), overloadNumber);
            }
            if (m_uilParametersCache == null)
                return;
            Dictionary<decimal, OracleUILParameter> parametersDictionary = null;
            m_uilParametersCache.TryGetValue(key, out parametersDictionary);
            if (parametersDictionary != null)
            {
                if (parametersDictionary.Count != parameters.Length) { return; } //There is a change in the method structure.
                OracleUILParameter[] cachedParametersArray = new OracleUILParameter[parameters.Length]; //This is important to maintain the order
                int index = 0;
                OracleUILParameter cacheParameter = null;
                foreach (OracleUILParameter param in parameters)
                {
                    cacheParameter = null;
                    parametersDictionary.TryGetValue(param.Ordinal, out cacheParameter);
                    if (cacheParameter == null)
                    {
                        return;
                    }
                    if (OracleUILParameter.CheckForEquality(param, cacheParameter))
                    {
                        // Cached entries are collected in the order of the given parameters so the
                        // second loop can pair them by position.
                        cachedParametersArray[index++] = cacheParameter;
                    }
                    else
                    {
                        //If the method structure has changed, we don't need to hit the cache,
                        //we just switch off the cache as all cache entries corresponding to this particular
                        //method are to be updated.
                        return;
                    }
                }
                int counter = 0;
                foreach (OracleUILParameter param in parameters)
                {
                    param.InValue = cachedParametersArray[counter].InValue;
                    param.UseDefaultValueForBinding = cachedParametersArray[counter++].UseDefaultValueForBinding;
                }
            }
        }

        #region Private Properties

        /// <summary>
        /// Null means no include list; the exclude list defaults to an empty array. Both are sorted
        /// on assignment.
        /// </summary>
        private string[] m_includeSchemaNames;
        private string[] m_excludeSchemaNames;
        private string m_id;
        /// <summary>
        /// Cached result of GetObjectNamesList; once set, later calls return it without contacting
        /// the server.
        /// </summary>
        internal Hashtable m_objectNamesListHash;

        /// <summary>
        /// Matches an equals sign, optional spaces, a double-quoted value and trailing spaces; used
        /// only by the connection-string constructor.
        /// </summary>
        private System.Text.RegularExpressions.Regex m_regularExpression = new System.Text.RegularExpressions.Regex("=[ ]*(?<quoted>\"[^\"]*\")[ ]*",
            System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.Compiled);


        /// <summary>
        /// Combination of OracleUILConnState flags, changed only through SetState.
        /// </summary>
        private OracleUILConnState m_state;
        private string m_name;
        private string m_userId;
        private string m_tnsAlias;
      
        private Oracle.Management.Omo.DBAPrivilegeType m_role;
        private bool m_savePw;
       
        private string m_password;
        /// <summary>
        /// Keyed by changed property; read and reset by OnPropertiesUpdated.
        /// </summary>
        internal Hashtable m_propsChanged;

        /// <summary>
        /// Depth of nested BeginUpdate calls.
        /// </summary>
        private int m_beginUpdates;
        private OracleUILOmoConnCachedProperties m_omoConnCachedProperties;

        /// <summary>
        /// Reset to null by Close unless Omo closing is skipped.
        /// </summary>
        private Oracle.Management.Omo.Connection m_omoConn;
        /// <summary>
        /// Created lazily by MeltalinConn, then disposed and set to null by Close.
        /// </summary>
        private DbConnection m_meltalinConn;

        private bool m_bDisplayPublicSynonym;

        internal bool m_filtersNotCorrect;

        /// <summary>
        /// Cache for GetSupportedDBTypes; null means not yet computed.
        /// </summary>
        private ArrayList m_strListOfSupportedDBTypes;

        /// <summary>
        /// Set only by the DbConnection constructor; selects the OpenConnection path in Open.
        /// </summary>
        private bool m_vIsAssociatedToConnectionSupport;

        /// <summary>
        /// Connection string of the wrapped provider connection; it stays empty for other
        /// instances, which makes Open skip the existence check.
        /// </summary>
        private string m_connectionSupportConnectionString = string.Empty;

        //This object stores the parameter in a cache for execution purposes
        private Dictionary<string, Dictionary<decimal, OracleUILParameter>> m_uilParametersCache;

		private static bool m_appendSchemaName = false;

		#endregion
	}
}
