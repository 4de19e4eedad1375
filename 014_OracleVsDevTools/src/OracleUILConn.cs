using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using System.Text.RegularExpressions;
using Oracle.VsDevTools.VScc;
using Oracle.VsDevTools.DDEX_Interface;
using System.Text;

namespace Oracle.VsDevTools
{
	/// <summary>
	///  Represents an old style connection.
	/// </summary>
	public sealed class OracleUILConn
	{
		private OracleUILConnState m_state;

		private string m_id;
		private string m_name;
		private string m_userId;
		private string m_tnsAlias;
		private DBAPrivilegeType m_role;
		private bool m_savePw;
		private string[] m_includeSchemaNames;
		private string[] m_excludeSchemaNames;
		private string m_password;
		internal Hashtable m_propsChanged;
		private int m_beginUpdates;
		private Connection m_omoConn;
		private Oracle.DataAccess.Client.OracleConnection m_meltalinConn;
		private bool m_bDisplayPublicSynonym;
		/// <summary>
		/// Matches a double-quoted value after '=' with any spaces around it. The replacement wraps
		/// that value in single quotes, so the connection string builder keeps the double quotes as
		/// part of the value. For example, User Id = "Scott" becomes User Id='"Scott"'.
		/// </summary>
		private Regex m_regularExpression = new Regex("=[ ]*(?<quoted>\"[^\"]*\")[ ]*", RegexOptions.Compiled | RegexOptions.Singleline);
		internal bool m_filtersNotCorrect;
		private ArrayList m_strListOfSupportedDBTypes;
		private string m_connectionSupportConnectionString = string.Empty;
		private bool m_vIsAssociatedToConnectionSupport = false;
		public event OracleUILConnStateChangedEventHandler StateChanged;

		public event OracleUILConnPropsChangedEventHandler PropsChanged;
		public event EventHandler OpenConnection;

		/// <summary>
		/// This is static, so the setting is shared by every connection.
		/// </summary>
		static bool m_appendSchemaName = false;
		internal static bool AppendSchemaName { get { return m_appendSchemaName; } set { m_appendSchemaName = value; } }
		internal Hashtable m_objectNamesListHash = null;

		/// <summary>
		/// Constructs an empty connection.
		/// </summary>
		public OracleUILConn()
		{
			m_name = String.Empty;
			m_tnsAlias = String.Empty;
			m_bDisplayPublicSynonym = true;
			m_excludeSchemaNames = new string[0];
		}// OracleUILConn


		/// <summary>
		/// Constructs a connection from the specified MELTALIN.NET connection string.
		/// </summary>
		public OracleUILConn(string connStr)
		{
			m_name = String.Empty;
			m_bDisplayPublicSynonym = true;
			m_excludeSchemaNames = new string[0];
			// The rewrite must run before parsing, or the builder would strip the double quotes
			// from quoted values such as a case-sensitive user id.
			string strNewConnectionString = m_regularExpression.Replace(connStr, "='${quoted}'");
			OracleConnectionStringBuilder connStrBuilder =
				new OracleConnectionStringBuilder(strNewConnectionString);
			m_userId = connStrBuilder.UserID;
			m_tnsAlias = connStrBuilder.DataSource;
			m_role = DBAPrivilegeToRole(connStrBuilder.DBAPrivilege);
			m_password = connStrBuilder.Password;
		}// OracleUILConn


		/// <summary>
		///  Constructs a connection from the specified connection.
		/// </summary>
		public OracleUILConn(OracleUILConn sourceUILConn)
		{
			m_name = String.Empty;
			m_tnsAlias = String.Empty;
			m_bDisplayPublicSynonym = true;
			m_excludeSchemaNames = new string[0];
			CloneConnectionInfo(sourceUILConn);
		}// OracleUILConn


		/// <summary>
		///  Constructs an VS Sv connection with an open connection
		///  in the MELTALIN.NET.
		///  Note: Don't use this except for OraConnInfo.
		/// </summary>
		public OracleUILConn(OracleConnection meltalinConn, String name)
		{
			m_connectionSupportConnectionString = meltalinConn.ConnectionString;
			string strNewConnectionString = m_regularExpression.Replace(meltalinConn.ConnectionString, "='${quoted}'");
			OracleConnectionStringBuilder connStrBuilder =
				new OracleConnectionStringBuilder(strNewConnectionString);
			m_name = name;
			m_password = connStrBuilder.Password;
			string userId = connStrBuilder.UserID;
			// A user id in double quotes is kept exactly as written. Any other id is trimmed and
			// upper-cased, so " scott " becomes "SCOTT".
			if (userId.StartsWith("\"") && userId.EndsWith("\""))
			{
				m_userId = userId;
			}
			else
			{
				m_userId = userId.Trim().ToUpper();
			}
			m_tnsAlias = meltalinConn.DataSource;
			if (meltalinConn.State == ConnectionState.Open)
			{
				m_state = OracleUILConnState.Opened;
			}
			else
			{
				m_state = OracleUILConnState.None;
			}
			string dbaPriv = connStrBuilder.DBAPrivilege;
			// The comparison ignores case. Any value other than SYSDBA or SYSOPER, including an
			// empty one, gives None.
			if (String.Compare("SYSDBA", dbaPriv, StringComparison.InvariantCultureIgnoreCase) == 0)
				m_role = DBAPrivilegeType.SYSDBA;
			else if (String.Compare("SYSOPER", dbaPriv, StringComparison.InvariantCultureIgnoreCase) == 0)
				m_role = DBAPrivilegeType.SYSOPER;
			else
				m_role = DBAPrivilegeType.None;
			m_excludeSchemaNames = new string[0];
			if (meltalinConn.State == ConnectionState.Open)
			{
				// An Omo connection is only wrapped around an MELTALIN connection that is already open.
				// Otherwise m_omoConn stays null until CreateOmoConnection runs.
				m_omoConn = new Connection(meltalinConn);
			}
			// With this flag set, Open raises OpenConnection instead of building its own Omo
			// connection.
			m_vIsAssociatedToConnectionSupport = true;
		}// OracleUILConn


		/// <summary>
		///  Gets the default SchemaName.
		/// </summary>
		/// <value>
		///  The connection belonged schema.
		/// </value>
		public String DefaultSchemaName
		{
			get
			{
				// For a plain login, the schema comes from the Omo owner schema while open, and
				// from the stored user id otherwise.
				switch (m_role)
				{
					case DBAPrivilegeType.None:
						// Opened is one bit of a flag set that may be combined with Opening,
						// Closing or Reopening, so it is tested with a mask.
						if ((m_state & OracleUILConnState.Opened) != 0)
						{
							m_omoConn.Initialize();
							Schema owner = m_omoConn.OwnerSchema;
							owner.Initialize();
							return owner.Name;
						}
						else
						{
							return m_userId;
						}
					case DBAPrivilegeType.SYSDBA:
						return "SYS";
					case DBAPrivilegeType.SYSOPER:
						return "PUBLIC";
					default:
						return "PUBLIC";
				}
			}
		}// DefaultSchemaName


		public String Id
		{
			get
			{
				return m_id;
			}
			set
			{
				if (m_id != value)
				{
					Object oldValue = m_id;
					m_id = value;
					OnPropertyChanged(OracleUILConnProp.Id, oldValue);
				}
			}
		}// Id

		/// <summary>
		/// Gets or sets the value which schemas to filter.
		/// </summary>
		/// <value>
		/// The value which schemas to filter.
		/// </value>
		public String[] IncludeSchemaNames
		{
			get
			{
				return m_includeSchemaNames;
			}
			set
			{
				// This is a reference comparison. Setting the same array instance again is
				// ignored, even if its contents changed.
				if (m_includeSchemaNames != value)
				{
					Object oldValue = m_includeSchemaNames;
					m_includeSchemaNames = value;
					if (m_includeSchemaNames != null)
					{
						// The sort works in place on the array the caller passed in.
						Array.Sort(m_includeSchemaNames);
					}
					// Passed on only when an Omo connection exists and the array is set.
					if (OmoConn != null && m_includeSchemaNames != null)
						OmoConn.IncludedSchemas = new ArrayList(m_includeSchemaNames);
					OnPropertyChanged(OracleUILConnProp.IncludeSchemaNames, oldValue);
				}
			}
		}// IncludeSchemaNames

		/// <summary>
		/// Gets or sets the value which schemas to filter.
		/// </summary>
		/// <value>
		/// The value which schemas to filter.
		/// </value>
		public String[] ExcludeSchemaNames
		{
			get
			{
				return m_excludeSchemaNames;
			}
			set
			{
				if (m_excludeSchemaNames != value)
				{
					Object oldValue = m_excludeSchemaNames;
					m_excludeSchemaNames = value;
					if (m_excludeSchemaNames != null)
					{
						Array.Sort(m_excludeSchemaNames);
					}
					OnPropertyChanged(OracleUILConnProp.ExcludeSchemaNames, oldValue);
				}
			}
		}// ExcludeSchemaNames


		public String Name
		{
			get
			{
				return m_name;
			}
			set
			{
				if (m_name != value)
				{
					Object oldValue = m_name;
					m_name = value;
					OnPropertyChanged(OracleUILConnProp.Name, oldValue);
				}
			}
		}// Name


		public String UserId
		{
			get
			{
				return m_userId;
			}
			set
			{
				if (m_userId != value)
				{
					Object oldValue = m_userId;
					m_userId = value;
					OnPropertyChanged(OracleUILConnProp.UserId, oldValue);
				}
			}
		}// UserId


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
					Object oldValue = m_role;
					m_role = value;
					OnPropertyChanged(OracleUILConnProp.Role, oldValue);
				}
			}
		}// Role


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
					Object oldValue = m_tnsAlias;
					m_tnsAlias = value;
					OnPropertyChanged(OracleUILConnProp.TnsAlias, oldValue);
				}
			}
		}// TnsAlias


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
					Object oldValue = m_savePw;
					m_savePw = value;
					OnPropertyChanged(OracleUILConnProp.SavePw, oldValue);
				}
			}
		}// SavePw


		public String Password
		{
			get
			{
				// When the password is not saved, it is read from the stored connection string for
				// m_name. m_password is used only when no connection string is found.
				if (!m_savePw)
				{
					string strDataSourceName;
					string strConnectionString;
					OracleProviderInterfaceUtilities.GetConnectionString(
						m_name, out strDataSourceName, out strConnectionString);
					if (strConnectionString != null)
					{
						OracleConnectionStringBuilder connStrBuilder =
							new OracleConnectionStringBuilder(strConnectionString);
						return connStrBuilder.Password;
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
		}// Password

		public bool IsAdminConn
		{
			get
			{
				// Only SYSDBA counts as an admin connection. SYSOPER does not.
				if (m_role == DBAPrivilegeType.SYSDBA)
					return true;
				else
					return false;
			}
		}//IsAdminConn

		/// <summary>
		///  Tests a connection to see if it can be opened.
		///  Subsequently closes it if it is successful.
		/// </summary>
		public bool Test(bool bCanPromptForPassword)
		{
			try
			{
				// False is returned only when opening fails. After success, Close clears an
				// unsaved password.
				Open(bCanPromptForPassword, false);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				return false;
			}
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

		}// Test


		void OnPropertyChanged(OracleUILConnProp connProperty, object oldValue)
		{
		}// OnPropertyChanged


		/// <summary>
		/// Begins update of connection properties.
		///  This suspends the notification of connection property changes for this oject
		///  until the matching EndUpdate call.
		/// </summary>
		public void BeginUpdate()
		{
			m_beginUpdates++;
		}// BeginUpdate


		/// <summary>
		/// Ends update of connection properties.
		/// </summary>
		public void EndUpdate()
		{
			// An unbalanced EndUpdate asserts and leaves the counter at zero rather than letting
			// it go negative.
			if (m_beginUpdates == 0)
			{
				OracleSVCDbg.Assert(false);
				return;
			}
			m_beginUpdates--;
			OnPropertiesUpdated();
		}// EndUpdate


		void CloneConnectionInfo(OracleUILConn sourceConn)
		{
			m_id = sourceConn.Id;
			m_name = sourceConn.Name;
			m_userId = sourceConn.UserId;
			m_tnsAlias = sourceConn.TnsAlias;
			// This goes through the Password getter, so an unsaved source password may come from
			// the stored connection string.
			m_password = sourceConn.Password;
			m_role = sourceConn.Role;
			if (sourceConn.m_includeSchemaNames != null)
			{
				// The arrays are copied, so sorting one connection's filter later does not reorder
				// the other's.
				m_includeSchemaNames = new String[sourceConn.m_includeSchemaNames.Length];
				sourceConn.m_includeSchemaNames.CopyTo(
				   m_includeSchemaNames, 0);
			}
			if (sourceConn.m_excludeSchemaNames != null)
			{
				m_excludeSchemaNames = new String[sourceConn.m_excludeSchemaNames.Length];
				sourceConn.m_excludeSchemaNames.CopyTo(
				   m_excludeSchemaNames, 0);
			}
			m_savePw = sourceConn.m_savePw;
			m_connectionSupportConnectionString = sourceConn.m_connectionSupportConnectionString;
		}// CloneConnectionInfo


		void OnPropertiesUpdated()
		{
			// Notification waits until the outermost EndUpdate has balanced every BeginUpdate.
			if (m_beginUpdates == 0)
			{
				if (m_propsChanged == null)
					return; // Nothing to update

				// The pending set is cleared before PropsChanged is raised. Changes made by
				// handlers therefore start a new set instead of being lost.
				Hashtable propChanged = m_propsChanged;
				m_propsChanged = null;

				if (PropsChanged != null)
				{
					PropsChanged(this, new OracleUILConnPropsChangedEventArgs(this, propChanged));
				}
				UpdateState(false);
				//If username,password, role has changed, we need to reopen the connection
				if ((m_state & OracleUILConnState.Opened) != 0)
				{
					if (propChanged != null
						&& (propChanged.ContainsKey(OracleUILConnProp.UserId)
							|| propChanged.ContainsKey(OracleUILConnProp.Password)
							|| propChanged.ContainsKey(OracleUILConnProp.Role)
							|| propChanged.ContainsKey(OracleUILConnProp.UserId)
							|| propChanged.ContainsKey(OracleUILConnProp.TnsAlias)))
					{
						// Reopening stays set across the close and open so listeners can tell this
						// apart from a user close. The finally block clears it even if Open
						// throws.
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
			}// if (m_beginUpdates==0)
		}// OnPropertiesUpdated


		/// <summary>
		/// The current connection state.
		/// </summary>
		/// <value>
		/// The current connection state.
		/// </value>
		public OracleUILConnState State
		{
			get
			{
				return m_state;
			}
		}// State


		void UpdateState(bool canFireEvent)
		{
			Boolean isOpen =
				m_omoConn != null
				&& m_omoConn.ConnectionState == ConnectionState.Open;
			if (m_meltalinConn != null)
			{
				isOpen = isOpen
					&& (m_meltalinConn.State == ConnectionState.Open);
			}
			if (isOpen)
			{
				SetState(OracleUILConnState.Opened, OracleUILConnState.Opening | OracleUILConnState.Reopening, canFireEvent);
			}
			else
			{
				SetState(OracleUILConnState.None, OracleUILConnState.Opened, canFireEvent);
			}
		}// UpdateState


		void SetState(OracleUILConnState trueFlags, OracleUILConnState falseFlags, bool canFireEvent)
		{
			OracleUILConnState oldState = m_state;
			// Bits in falseFlags win over bits in trueFlags. For example, Opening|Closing with
			// trueFlags Opened and falseFlags Opening gives Opened|Closing.
			m_state = (m_state | trueFlags) & ~falseFlags;
			if (canFireEvent)
				OnStateChanged(oldState);
		}// SetState


		void OnStateChanged(OracleUILConnState oldState)
		{
			// Listeners are told only when the value really changed, so a SetState that changes
			// nothing raises no event.
			if (m_state != oldState && StateChanged != null)
			{
				StateChanged(this, new OracleUILConnStateChangedEventArgs(this, oldState));
			}
		}// OnStateChanged



		/// <summary>
		///  Opens a connection.
		///  Guaranteed to return the Opened connection or throw an exception: some user interaction
		///  may be involved for handling exceptions in connection setup
		///  Note: Can cause OmoException.ErrorCode=28146 ("missing or illegal character following the
		///  FIXED_PASSWORDS keyword")
		///  if the passord value has '/'. (See VS FogBugzId 4240.)
		///  It has to be fixed by making changes to Omo, MELTALIN.NET, or both.
		/// </summary>
		public void Open()
		{
			Open(OracleUILGlobal.UILContext.CanPrompt, true);
		}// Open


		/// <summary>
		///  Opens a connection.
		/// </summary>
		/// <param name="bCanPromptForPassword">
		/// Whether it allows to prompt for password if a password is empty or password fails.
		/// </param>
		public void Open(bool bCanPromptForPassword, bool checkIsServExpConnectionExists)
		{
			OracleUILConnState oldState = m_state;
			bool changeStateForConnSupp = false;
			// When already opened, Open returns before any state change or event.
			if ((m_state & OracleUILConnState.Opened) != 0)
			{
				// Already opened
				return;
			}
			SetState(OracleUILConnState.Opening,
				OracleUILConnState.None, true);
			OracleVSGDebugHost debugHost = OracleUILGlobal.VSGPkg.VSGDebugHost;
			try
			{
				// Every path out of the try restores this environment in the finally block,
				// including the early returns.
				debugHost.SetOraDebugEnv(null);
				//VS Connection Support [ Connection supported connection shouldnot open a new connection ]
				//Check if the connection is for the connection supported connection object explorer connection.
				if (m_vIsAssociatedToConnectionSupport)
				{
					// This stays true only if the OpenConnection path throws. The finally block
					// then puts back the state from before Open, minus Opening, and fires no
					// event.
					changeStateForConnSupp = true;
					if (OpenConnection != null)
					{
						//bug 5717235 if the packages are re-installed and if there is connection created
						//with the previous package then the state would be broken as null would be returned
						//for the OracleConnectionContext.This is being checked and throw an exception
						//to create a new connection.
						if (checkIsServExpConnectionExists)
						{
							// A null or empty stored string skips the lookup. Only a non-empty
							// string that no longer matches a registered connection causes the
							// throw.
							if (m_connectionSupportConnectionString != null
							&& !(m_connectionSupportConnectionString.Equals(string.Empty))
							&& OracleProviderInterfaceConnectionInformation.FindConnection(m_connectionSupportConnectionString,
							OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionString,
							OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders) == null)
							{
								throw new OracleIntEx(OracleIntExType.ConnErr, new Exception());
							}
						}
						OpenConnection(this, null);
					}
					else
					{
						throw new OracleIntEx(OracleIntExType.ConnErr, new Exception());
					}
					changeStateForConnSupp = false;
	
					SetState(OracleUILConnState.Opened,
						OracleUILConnState.Opening | OracleUILConnState.Reopening, true);
					return;
				}
				// The Omo and MELTALIN connections may already be open, in which case no login is
				// attempted.
				UpdateState(true);
				if ((m_state & OracleUILConnState.Opened) != 0)
				{
					// Already opened
					return;
				}
				do
				{
					// First, prompt for a missing password
					if (m_password == null || m_password.Length == 0)
					{
						// A user id of "/" means external authentication. No password is asked
						// for, and CreateOmoConnection sends an empty one.
						if (m_userId != "/") //Not external authentication
						{
							if (bCanPromptForPassword)
							{
								OracleUILPasswordDialog passwordDlg =
									new OracleUILPasswordDialog(this);
								// The open attempt below runs whether or not the dialog supplied a
								// password.
								passwordDlg.Run();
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
								throw new OracleIntEx(OracleIntExType.ConnNoPassword);
							}
						}
					}// if (m_password==null...

					// Try to open
					try
					{
						CreateOmoConnection();
						m_omoConn.Open();
						// Not all the properties are fetched by omo.open(),
						// so initialize it here.
						m_omoConn.Initialize();
						break;
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine(ex);

						// Close the connection in a protected block to avoid an error dialog 
						// from appearing in the following attempt.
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
						// Only Retry goes round the loop again. Cancel, or a context that cannot
						// prompt, ends the loop with an exception. On Retry the password prompt
						// above runs again only if the password is still empty.
						if (OracleUILGlobal.UILContext.CanPrompt)
						{
							OmoException oex;
							string exMsg = ex.Message;
							if (ex is OmoException)
							{
								oex = (ex as OmoException);
								if (oex.ErrorCode == 1045)
								{
									//Bug - 5350699
									//Replacing the loginid with %s in the ORA-1045 
									exMsg = ex.Message.Replace("%s", m_userId);
								}
							}
							// error opening connection
							OracleVSGMsgBoxBtn msgBoxButton;
							msgBoxButton = OracleUILGlobal.VSGPkg.ShowMessageBox(
								OracleUILGlobal.UILContext.MessageBoxTitle,
								string.Format(OracleSVCRes.GetString(OracleRESStr.MsgOpenConnectionError), exMsg),
								0,
								OracleVSGMsgBoxBtns.RetryCancel,
								OracleVSGMsgBoxBtn.Retry,
								OracleVSGMsgBoxIcon.NoIcon);
							if (msgBoxButton == OracleVSGMsgBoxBtn.Cancel)
							{
								// An unsaved password is dropped on Cancel, so the next Open asks
								// for it again.
								if (!m_savePw)
								{
									m_password = null;
								}
								throw new OracleIntEx(OracleIntExType.UserCancel, ex);
							}
							// Retry
						}
						else
						{
							throw new OracleIntEx(OracleIntExType.ConnErr, ex);
						}
					}
				}
				while (true);
				// The state is taken again from the live Omo and MELTALIN connections rather than set
				// to Opened directly.
				UpdateState(true);
			}
			finally
			{
				debugHost.RestoreOraDebugEnv();
				if (changeStateForConnSupp && m_vIsAssociatedToConnectionSupport)
				{
					SetState(oldState, OracleUILConnState.Opening, false);
				}
			}
		}// Open
		/// <summary>
		/// True returns the full stored connection string, and false only the data source name.
		/// Both are looked up by m_name.
		/// </summary>
		public string GetMeltalinConnectionString(bool includePassword)
		{

			string strDataSourceName;
			string strConnectionString;
			OracleProviderInterfaceUtilities.GetConnectionString(
				m_name, out strDataSourceName, out strConnectionString);
			if (includePassword == true)
			{
				return strConnectionString;

			}
			else
			{
				return strDataSourceName;
			}
		}



		void OnMeltalinConnStateChanged(object sender, StateChangeEventArgs e)
		{
			OracleUILConnState connState = 0;
			if ((m_state & OracleUILConnState.Opening) != 0)
			{
				connState = OracleUILConnState.Opening;
			}
			else if ((m_state & OracleUILConnState.Closing) != 0)
			{
				connState = OracleUILConnState.Closing;
			}
		}// OnMeltalinConnStateChanged


		/// <summary>
		///  Closes a connection.
		/// </summary>
		/// <param name="clearPassword">
		///  Whether a not-saved password should be cleared or not.
		/// </param>
		public void Close(bool clearPassword, bool skipClosingOMO)
		{
			Close(clearPassword, false, skipClosingOMO);
		}// Close


		/// <summary>
		///  Closes a connection .
		/// </summary>
		/// <param name="clearPassword">
		///  Whether a not-saved password should be cleared or not.
		/// </param>
		/// <param name="skipMeltalinConn">
		///  Whether a ADO.NET connection should be closed or not.
		/// </param>
		public void Close(bool clearPassword, bool skipMeltalinConn, bool skipClosingOMO)
		{
			// Closing acts as a re-entrancy guard. A Close raised from a state-change handler
			// during a close returns at once.
			if ((m_state & OracleUILConnState.Closing) != 0)
			{
				return;
			}
			SetState(OracleUILConnState.Closing,
				OracleUILConnState.None, true);

			if (m_omoConn != null)
			{
				try
				{
					// When skipClosingOMO is set, the current work is cancelled but the Omo
					// connection object is kept for later use.
					if (!skipClosingOMO)
					{
						m_omoConn.Close();
					}
					else
					{
						m_omoConn.Cancel();
					}
				}
				catch (Exception ex)
				{
					OracleSVCDbg.WriteLine(ex);
				}
				if (!skipClosingOMO)
				{
					m_omoConn = null;
				}
			}
			if (!skipMeltalinConn && m_meltalinConn != null)
			{
				try
				{
					// The handler is detached before closing, so the close does not call back into
					// this object.
					m_meltalinConn.StateChange -= new StateChangeEventHandler(OnMeltalinConnStateChanged);
					m_meltalinConn.Close();
				}
				catch (Exception ex)
				{
					OracleSVCDbg.WriteLine(ex);
				}
				m_meltalinConn.Dispose();
				m_meltalinConn = null;
			}
			// A saved password is never cleared here, whatever clearPassword says.
			if (!m_savePw)
			{
				if (clearPassword)
				{
					m_password = null;
				}
			}
			SetState(OracleUILConnState.None, OracleUILConnState.Opened | OracleUILConnState.Closing, true);

			// The type list belongs to the connection that was just closed. It is rebuilt on the
			// next GetSupportedDBTypes call.
			m_strListOfSupportedDBTypes = null;
		}// Close


		/// <summary>
		/// Omo connection.
		/// </summary>
		public Connection OmoConn
		{
			get
			{
				// Initialize runs only on the first read after an Omo connection is created.
				if (m_omoConn != null && !m_omoConn.IsInitialized) //initialize only once
					m_omoConn.Initialize();
				return m_omoConn;
			}
		}// OmoConn


		/// <summary>
		/// Ado.Net Connection.
		/// </summary>
		public OracleConnection MeltalinConn
		{
			get
			{
				// The MELTALIN connection is created and opened lazily on first access. The connection
				// string is found by m_name.
				if (m_meltalinConn == null)
				{
					// Bug # 4684705
					string notPooledConnString = null;
					// Get the connection string
					Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation connObj =
						Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation.FindConnection(m_name,
						Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
						Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders);
					if (connObj != null)
					{
						// build new connection string to set the "Pooling" sub keyword to FALSE
						OracleConnectionStringBuilder connBldr = new OracleConnectionStringBuilder(connObj.ConnectionString);
						// Only metadata pooling is switched off. Every other keyword is kept as
						// stored.
						if (connBldr.MetadataPooling == true)
						{
							connBldr.MetadataPooling = false;
						}
						notPooledConnString = connBldr.ToString();

					}
					OracleConnection.SetOdtConnection(true);
					//Creating new FALSE Pooled connection
					m_meltalinConn = new OracleConnection(notPooledConnString);
					m_meltalinConn.StateChange += new System.Data.StateChangeEventHandler(OnMeltalinConnStateChanged);
					try
					{
						try
						{
							OracleUILGlobal.VSGPkg.VSGDebugHost.SetOraDebugEnv(null);
							m_meltalinConn.Open();

						}
						catch (OracleException ex)
						{
							// After a failed open, the field and the password are reset, so the
							// next access builds a fresh connection and a new password is needed.
							m_meltalinConn = null;
							m_password = null;
							throw ex;
						}
					}
					finally
					{
						OracleUILGlobal.VSGPkg.VSGDebugHost.RestoreOraDebugEnv();
					}
				}
				return m_meltalinConn;
			}
		}// MeltalinConn

		public bool IsDisplayPublicSynonym
		{
			get { return m_bDisplayPublicSynonym; }
			set
			{
				// The field and the Omo connection are set to the same value. This needs an
				// existing Omo connection.
				OmoConn.FetchPublicSynonyms = m_bDisplayPublicSynonym = value;
			}
		}// IsDisplayPublicSynonym


		internal DatabaseVersion DBVersion
		{
			get
			{
				return OmoConn.DBVersion;
			}
		}// DBVersion


		internal void CreateOmoConnection(OracleConnection meltalinConn)
		{
			m_omoConn = new Connection(meltalinConn);
		}// CreateOmoConnection

		internal void CreateOmoConnection()
		{
			m_omoConn = new Connection();
			m_omoConn.UserID = m_userId;
			m_omoConn.TnsAlias = m_tnsAlias;
			// External authentication sends an empty password instead of any stored one.
			if (m_userId == "/")
			{
				m_omoConn.Password = string.Empty;
			}
			else
			{
				m_omoConn.Password = m_password;
			}
			m_omoConn.Role = m_role;
		}// CreateOmoConnection


		/// <summary>
		/// Gets a role string.
		/// </summary>
		public DBAPrivilegeType DBAPrivilegeToRole(string dbaPriv)
		{
			if (dbaPriv != null)
			{
				// The match trims and ignores case, so " sysdba " gives SYSDBA. Null or any other
				// text gives None.
				foreach (DBAPrivilegeType role in new DBAPrivilegeType[] { DBAPrivilegeType.SYSDBA, 
																											DBAPrivilegeType.SYSOPER })
					if (role.ToString().Trim().ToLower() == dbaPriv.Trim().ToLower())
					{
						return role;
					}
			}
			return DBAPrivilegeType.None;
		}// DBAPrivilegeToRole


		/// <summary>
		/// Gets the DB version from Ado.Net connection.
		/// </summary>
		/// <returns>DatabaseVersion</returns>
		internal DatabaseVersion GetDBVersionFromMeltalinConn()
		{
			DatabaseVersion dbVersion = DatabaseVersion.Oracle8i;
			// This needs MeltalinConn to have been read first, because that is what creates m_meltalinConn.
			if (m_meltalinConn == null) // Unlikely
				throw new System.NotSupportedException();
			// Set the DatabaseVersion based on serverVersion
			String serverVersion = m_meltalinConn.ServerVersion;
			int i = 0;
			int j = 0;
			String str1 = string.Empty;
			String str2 = string.Empty;

			int iMajor = 0;
			//Exam : 10.2.0.1.0
			try
			{
				// The major and minor parts are taken from around the first two dots. "10.2.0.1.0"
				// gives "10" and "2", which maps to Oracle10gR2. A version with fewer than two
				// dots, or parts that are not numbers, raises ConnErr.
				i = serverVersion.IndexOf(".", 0);
				str2 = serverVersion.Substring(0, i);
				j = serverVersion.IndexOf(".", i + 1);
				//i+1 for skipping "."
				str1 = serverVersion.Substring(i + 1, j - i - 1);
				iMajor = System.Int32.Parse(str2);
				System.Int32.Parse(str1);
			}
			catch
			{
				throw new OracleIntEx(OracleIntExType.ConnErr);
			}
			switch (str2)
			{
				case "11":
					dbVersion = DatabaseVersion.Oracle11g;
					break;
				case "10":
					switch (str1)
					{
						case "0":
						case "1":
							dbVersion = DatabaseVersion.Oracle10gR1;
							break;
						default:
							dbVersion = DatabaseVersion.Oracle10gR2;
							break;
					}
					break;
				case "9":
					switch (str1)
					{
						case "0":
						case "1":
							dbVersion = DatabaseVersion.Oracle9i;
							break;
						default:
							dbVersion = DatabaseVersion.Oracle9iR2;
							break;
					}
					break;
				case "8":
					dbVersion = DatabaseVersion.Oracle8i;
					break;
				// An unlisted major version below 8 maps to Oracle8i. Anything above it maps to
				// Oracle11g, so "12.1.0.2.0" gives Oracle11g.
				default:
					if (iMajor < 8)
					{
						dbVersion = DatabaseVersion.Oracle8i;
					}
					else
					{
						dbVersion = DatabaseVersion.Oracle11g;
					}
					break;
			}
			return dbVersion;
		}// GetDBVersionFromMeltalinConn
		/// <summary>
		/// Checks the equals.
		/// </summary>
		/// <param name="rhs">RHS connection.</param>
		public bool Equals(OracleUILConn rhs)
		{

			// The user id is compared ignoring case, but the TNS alias is compared exactly. Name
			// and password are not compared.
			if (this.UserId.ToLower() == rhs.UserId.ToLower() &&
				this.TnsAlias == rhs.TnsAlias &&
				this.Role == rhs.Role)
				return true;

			return false;

		}// Equals


		/// <summary>
		/// The result is cached until Close. It holds the DataBaseType values whose database type
		/// name appears among the server's native or ANSI types, sorted by enum value. Without an
		/// Omo connection, an empty list is cached.
		/// </summary>
		internal ArrayList GetSupportedDBTypes()
		{
			if (m_strListOfSupportedDBTypes == null)
			{
				m_strListOfSupportedDBTypes = new ArrayList();
				Connection OmoConn = this.OmoConn;
				if (OmoConn != null)
				{
					ArrayList natTypes = OmoConn.GetDbNativeTypes();
					ArrayList ansiTypes = OmoConn.GetDbANSITypes();
					String[] sortList =
							new String[natTypes.Count + ansiTypes.Count];
					natTypes.CopyTo(sortList);
					ansiTypes.CopyTo(sortList, natTypes.Count);
					// BinarySearch below needs the array sorted with the same default comparer.
					Array.Sort(sortList);
					foreach (DataBaseType t in Enum.GetValues(typeof(DataBaseType)))
					{
						if (Array.BinarySearch(sortList, Utils.GetDatabaseType(t)) >= 0)
						{
							m_strListOfSupportedDBTypes.Add(t);
						}
					}
				}
				m_strListOfSupportedDBTypes.Sort();
			}
			return m_strListOfSupportedDBTypes;
		}// GetSupportedDBTypes

		/// <summary>
		/// Once the hash is cached, it is returned for any arguments, including refresh set to
		/// true.
		/// </summary>
		internal Hashtable GetObjectNamesList(string[] includeSchemaNames, string[] excludeSchemaNames, bool refresh)
		{
			if (m_objectNamesListHash != null)
			{
				return m_objectNamesListHash;
			}

			OracleProviderInterfaceUtilities.DisplayStatementTracing(m_name);
			bool initialFetch = false;
			if (OmoConn.ObjectNamesListState == StatusForObjectNamesList.None)
			{
				OmoConn.GetObjectNames(refresh);
				// The first fetch has already applied refresh, so the call below does not refresh
				// a second time.
				initialFetch = true;

			}
			// Results are cached only when the list state is not QuickFetch. QuickFetch results
			// are fetched again on every call.
			if (StatusForObjectNamesList.QuickFetch != OmoConn.ObjectNamesListState)
			{
				m_objectNamesListHash = OmoConn.GetObjectNames(initialFetch ? false : refresh);
				return m_objectNamesListHash;
			}
			return OmoConn.GetObjectNames(false);
		}
	}//end class OracleUILConn

	//---------------------------------------------------------------

	/// <summary>
	///  Contains argument data for OracleUILConn's events.
	/// </summary>
	public class OracleUILConnEventArgs : System.EventArgs
	{

		/// <summary>
		///  The OracleUILConn that caused the event.
		/// </summary>
		public readonly OracleUILConn Conn;


		/// <summary>
		///  Constructs a NewEvents.
		/// </summary>
		/// <param name="conn">
		///  A new events object.
		/// </param>
		public OracleUILConnEventArgs(OracleUILConn conn)
		{
			Conn = conn;
		}// OracleUILConnEventArgs

	}//end class OracleUILConnEventArgs



	//---------------------------------------------------------------

	/// <summary>
	///  Contains argument data for the StateChanged event.
	/// </summary>
	public class OracleUILConnStateChangedEventArgs : OracleUILConnEventArgs
	{

		/// <summary>
		///  Old connection state.
		/// </summary>
		public readonly OracleUILConnState OldState;


		/// <summary>
		///  Constructs a OracleUILConnStateChangedEventArgs for connection state change.
		/// </summary>
		/// <param name="conn">
		///  A OracleUILConn object.
		/// </param>
		/// <param name="oldState">
		///  An old connection state.
		/// </param>
		public OracleUILConnStateChangedEventArgs(OracleUILConn conn, OracleUILConnState oldState)
			: base(conn)
		{
			OldState = oldState;
		}// OracleUILConnStateChangedEventArgs


		/// <summary>
		///  A connection state which is changed from OldState to conn.State.
		/// </summary>
		/// <value>
		///  A connection state which is changed from OldState to conn.State.
		/// </value>
		public OracleUILConnState ChangedState
		{
			get
			{
				return (OracleUILConnState)((int)OldState ^ (int)Conn.State);
			}
		}// ChangedState

	}//end class OracleUILConnStateChangedEventArgs



	//---------------------------------------------------------------

	/// <summary>
	///  Contains argument data for the PropsChanged event.
	/// </summary>
	public class OracleUILConnPropsChangedEventArgs : OracleUILConnEventArgs
	{

		/// <summary>
		///  Changed property names with values before the changes.
		/// </summary>
		public readonly System.Collections.IDictionary PropsChanged;


		/// <summary>
		///  Constructs a OracleUILConnPropsChangedEventArgs for connection properties change.
		/// </summary>
		/// <param name="conn">
		///  A OracleUILConn object.
		/// </param>
		/// <param name="propsChanged">
		///  Changed property names with old values.
		/// </param>
		public OracleUILConnPropsChangedEventArgs(OracleUILConn conn,
			System.Collections.IDictionary propsChanged)
			: base(conn)
		{
			PropsChanged = propsChanged;
		}// OracleUILConnPropsChangedEventArgs

	}//end class OracleUILConnPropsChangedEventArgs

}//end namespace Oracle.VsDevTools
