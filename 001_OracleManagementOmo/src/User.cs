using System;
using System.Collections;
using System.Data;						// For CommandType and DbType
using System.Data.Common;
using Oracle.DataAccess.Client;			// For OracleParameter
using System.Text;						// For StringBuilder

namespace Oracle.Management.Omo
{
	/// <summary>
	/// The User class represents a user in the database.
	/// Users are managed using this class.
	/// </summary>
	public partial class User : OmoObject, IOracleDrop
	{
		#region Private Variables
        private DateTime         m_created = DateTime.MinValue;
		private string           m_accountStatus = String.Empty;
        private DateTime         m_lockDate = DateTime.MinValue;
        private DateTime         m_expiryDate = DateTime.MinValue;
		private string			 m_externalName = String.Empty;
		
		private ArrayList		 m_arrRoles = new ArrayList();
		private ArrayList        m_arrDefaultRoles = new ArrayList();

		private bool			 m_bRolesFetched = false;
		private bool			 m_bSysPrivsFetched = false;
		private bool			 m_bObjPrivsFetched = false;

        // New members to the support the new properties of 8.1.7.3.0
        private TableSpaceQuotaDetailsCollection  m_tableSpaceQuotaDetailsColl;
		private bool			 m_bTableSpaceQuotaFetched = false;

		internal UserAttributes  m_currAttributes = new UserAttributes();
		/// <summary>
		/// This stays null until the first change after a load. While it is non-null, it holds the
		/// database values from before the pending changes.
		/// </summary>
		internal UserAttributes  m_dbAttributes = null;

		private bool			 m_loggedOnUser = false;
		/// <summary>
		/// Starts as true and is turned off permanently when a DBA view query fails with ORA-00942.
		/// </summary>
		private bool			 m_dbaUser = true;

        private PrivilegeSet     m_privilegeSet = null;
        /// <summary>
        /// This is shared across instances and is set by the first constructor call.
        /// </summary>
        private static UserSQLGenerator m_userSQLGenerator = null;
		#endregion

		#region Helper Classes and Enums

		// Used to fill an object's properties depending on the user who created it
		private enum FillProp
		{
			/// <summary>
			/// AllUser reads only the name and creation date. CurrUser adds the status, dates,
			/// tablespaces and external name. DBAUser also reads the profile and authentication
			/// type.
			/// </summary>
			AllUser = 0,
			DBAUser = 1,
			CurrUser = 2
		};
		#endregion
	
		#region Constructors and Initialization
		/// <summary>
		/// Constructs a User class instance using the given 
		/// instance of Connection class. This User instance will represent 
		/// a user that belongs to this connection.
		/// </summary>

		/// <param name="conn">An initialized instance of Connection class</param>
		public User(Connection conn) : base(TypeOfDatabaseObject.User)
		{
			m_conn = conn;
			m_parent = conn;

            m_privilegeSet = new PrivilegeSet();
            // The quota collection follows the connection's case setting, so conn must not be
            // null.
            m_tableSpaceQuotaDetailsColl = new TableSpaceQuotaDetailsCollection(m_conn.PreserveCase);

            // We assume it is a DBA user. 
            // It is changed appropriately if the constructor fails. 
            m_dbaUser = true;

            this.m_ownerSchema = String.Empty;

            // The SQL generator is static and shared by all User instances. The first constructor
            // call creates it.
            if (m_userSQLGenerator == null) 
            {
                m_userSQLGenerator = new UserSQLGenerator();
            }
		}

		/// <summary>
		/// Initializes an OmoObject class instance. Initializes will check for 
		/// whether this user's name is valid or not and will also fail if 
		/// this user's parent is not initialized yet. 
		/// Note that this should be done before using any methods on User.
		/// </summary>
		public override void Initialize()
		{	
			// A NotInDatabase user is never initialized here. Create marks it initialized after
			// the create statement succeeds.
			if (m_state == ObjectState.NotInDatabase)
				throw new InvalidOperationException();
			try
			{
				// A repeated call returns without touching the quota collection.
				if (m_isInitialized)
					return;

				// Note that the removed collections info will be erased after this function, 
				// so you may lose the information about deleted elements from these 
				// lists. We assume this information is not required after this point.
                m_tableSpaceQuotaDetailsColl.TrackRemovedElements();

				// We assume we are going to succeed at this point only. If we fail,
				// variables will be changed appropriately.
				m_isInitialized = true; 
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
		}

		/// <summary>
		/// Refreshes this user by reinitializing its attributes and
		/// getting them again from the database.
		/// </summary>
		protected override void DoRefresh()
		{
			if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
				throw new InvalidOperationException();
			try
			{
				// InitAttributes clears the lazily fetched lists and flags before the reload, so
				// they are fetched again on first access.
				InitAttributes();
				GetFromDB();
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
		}

		#endregion		
 
		#region Proprties

        // This  property is public
        // Returns the user's created date. Only gets set
        // when the object is filled by getting data from the database.
        public DateTime Created
        {
            get { return m_created; }
        }

		/// <summary>
		/// This property is write-only. Password of this user.
		/// This property cannot be  set before initializing this user. This property
		/// will be sent out in clear text to the database.</summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public string Password
		{
			set
			{
				// Only an object that exists in the database must be initialized before it is
				// changed. A NotInDatabase user can be set up freely before Create. The same guard
				// is used by every setter below.
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
                    throw new InvalidOperationException();
				// A double quote is rejected because InternalPassword wraps the value in double
				// quotes, and an embedded quote would end that quoted literal early. Null passes
				// this check.
				if (value != null && value.IndexOf('"') >= 0)
					throw new ArgumentException();
				
				// SaveDBAttributes runs before the assignment so that the snapshot taken by
				// CloneAttributes still holds the old value. Assigning the same value does nothing
				// and does not mark the object Modified.
				if (m_currAttributes.m_password != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_password = value;
				}
			}
		}
		
		/// <summary>
		/// This property is read-only. Use this property to get user's account status. This is dropped/expired
		/// etc. See the Oracle Database Reference regarding DBA_USERS view in the column 
		/// ACCOUNT_STATUS.
		/// </summary>
		public string AccountStatus
		{
			get {return m_accountStatus;}
		}

        /// <summary>
        /// This property is read-only. Use this property to get the date when this user was locked.
        /// </summary>
        public DateTime LockDate
        {
            get { return m_lockDate; }
        }

        /// <summary>
        /// This property is read-only. Use this property to get the date when the password of this user expired.
        /// </summary>
        public DateTime ExpiryDate
        {
            get { return m_expiryDate; }
        }

		/// <summary>
		/// This property is read-write. Default tablespace for this User.
		/// This property cannot be  set before initializing this user, also note that this does not check
		/// whether this property is being set to a valid tablespace.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public string DefaultTableSpace
		{
			get {return m_currAttributes.m_defaultTableSpace;}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
                    throw new InvalidOperationException();
                // Null is stored as the empty string, so the getter does not return null after a
                // set.
                if(value == null) value = String.Empty;
				if (m_currAttributes.m_defaultTableSpace != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_defaultTableSpace = Utils.DBFormattedString(value, m_conn.PreserveCase);
				}
			}
		}

		/// <summary>
		/// This property is read-write. Temporary tablespace for this User.
		/// This property cannot be set before initializing this user, also note that this does not check
		/// whether this property is being set to a valid tablespace.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public string TemporaryTableSpace
		{
			get {return m_currAttributes.m_temporaryTableSpace;}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
                    throw new InvalidOperationException();
                if(value == null) value = String.Empty;
				if (m_currAttributes.m_temporaryTableSpace != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_temporaryTableSpace = Utils.DBFormattedString(value, m_conn.PreserveCase);
				}
			}
		}

		/// <summary>
		/// This property is read-write. The Profile assigned to this user.
		/// This property cannot be  set before initializing this user, also note that this does not check
		/// whether this property is being set to a valid profile.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public string Profile
		{
			get {return m_currAttributes.m_profile;}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
                    throw new InvalidOperationException();
				// Unlike the tablespaces, an empty or null profile is rejected.
				if (value == null || value.Length == 0)
					throw new ArgumentException();
				if (m_currAttributes.m_profile != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_profile = Utils.DBFormattedString(value, m_conn.PreserveCase);
				}
			}
		}

		/// <summary>
		/// This is used when using the external authentication method.
		/// The database user can refer to an external user.
		/// The default value for this property is "".
		/// </summary>
		public string ExternalName
		{
			get {return m_externalName;}
		}

		/// <summary>
		/// This property is used to force the user to change his password when 
		/// he next logs on.</summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public bool PasswordExpire
		{
			get {return m_currAttributes.m_expirePassword;}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
                    throw new InvalidOperationException();
				if (m_currAttributes.m_expirePassword != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_expirePassword = value;
				}
			}
		}

		/// <summary>
		/// This property denotes whether the user's account is locked 
		/// (disabled). If this value is true, the user cannot log on to the 
		/// database.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public LockAccount LockAccount
		{
			get { return m_currAttributes.m_lockAccount; }
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
                    throw new InvalidOperationException();
				if (m_currAttributes.m_lockAccount != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_lockAccount = value;
				}
			}
		}
        /// <summary>
        /// This property is read-only. It holds a collection of TableSpaceQuotaDetails objects
        /// representing the Quotas that this user has on various TableSpaceQuotaDetails.
        /// </summary>
        public TableSpaceQuotaDetailsCollection TableSpaceQuotaDetailsColl
        {
            get 
            {
                // The collection is fetched lazily only for users in the database. A new user
                // returns the in-memory collection as it stands.
                if(m_state == ObjectState.InDatabase)
                {
                    if(!m_isInitialized)
                        throw new InvalidOperationException();
                    if(!m_bTableSpaceQuotaFetched)
                        FetchTableSpaceQuotaDetails();
                }
                return m_tableSpaceQuotaDetailsColl; 
            }
        }

		/// <summary>
		/// This property is read-only. It returns an ArrayList of <b>Privilege</b> objects
		/// representing all the roles assigned to this user. 
		/// This property is populated only if this User instance 
		/// belongs to a DBA_USER connection and after the Assigned Roles page
		/// has been opened in the User dialog.</summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public ArrayList AssignedRoles
		{
			get
			{
				if (m_state == ObjectState.InDatabase)
				{
					if (!m_isInitialized)
						throw new InvalidOperationException();
					if (!m_bRolesFetched)
						FetchRoles();
				}
				return m_arrRoles;
			}
		}

		/// <summary>
		/// This property is read-only. It returns an ArrayList of the names
		/// of the default roles of this user.</summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		public ArrayList DefaultRoles
		{
			get
			{
				if (m_state == ObjectState.InDatabase)
				{
					if (!m_isInitialized)
						throw new InvalidOperationException();
					if (!m_bRolesFetched)
						FetchRoles();
				}
				return m_arrDefaultRoles;
			}
		}

		/// <summary>
		/// This property is read-only. It returns a boolean indicating whether this user is actually the user that
		/// exists currently in this connection or not. This cannot be used from Omo 
		/// applications, but will be useful for the Management user interface 
		/// application which can dynamically determine the current privileges of the 
		/// user and accordingly enable/disable the UI items.
		/// </summary>
		public bool LoggedOnUser
		{
			get {return m_loggedOnUser;}
		}

		internal bool InternalLoggedOnUser
		{
			set { m_loggedOnUser = value; }
		}
		internal bool InternalDbaUser
		{
			get {return m_dbaUser;}
			set {m_dbaUser = value;}
		}

		internal string InternalPassword
		{
			// This yields the password as a quoted SQL literal. For example, abc becomes "abc",
			// and a null password becomes "".
			get {return "\"" + m_currAttributes.m_password + "\"";}
		}

        public AuthenticationType AuthenticationType
        {
            get { return m_currAttributes.m_authenticationType; }
            set
            {
                if(m_state == ObjectState.InDatabase && !m_isInitialized )
                    throw new InvalidOperationException();
                if(m_currAttributes.m_authenticationType != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_authenticationType = value;
                }
            }
        }

        public string GlobalName
        {
            get { return m_currAttributes.m_globalName; }
            set
            {
                if(m_state == ObjectState.InDatabase && !m_isInitialized )
                    throw new InvalidOperationException();
                if(m_currAttributes.m_globalName != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_globalName = value;
                }
            }
        }

		#endregion

 		
		#region Methods
		/// <summary>
		/// This method returns an ArrayList of the system privileges of this user.
		/// </summary>
		/// <returns>ArrayList of system privileges.</returns>
		public ArrayList GetSystemPrivileges()
		{
			if (m_state == ObjectState.InDatabase)
			{
				if (!m_isInitialized)
					throw new InvalidOperationException();
				if (!m_bSysPrivsFetched)
					FetchSystemPrivileges();
			}

			return m_privilegeSet.GetSystemPrivileges();
		}

		/// <summary>
		/// This method returns an ArrayList of the privileges this user has
		/// on the given object.
		/// </summary>
		/// <param name="strObject">The object whose privileges are wanted.</param>
		/// <returns>ArrayList of object privileges.</returns>
		public ArrayList GetObjectPrivileges(string strObject)
		{
			if (m_state == ObjectState.InDatabase)
			{
				if (!m_isInitialized)
					throw new InvalidOperationException();
				if (!m_bObjPrivsFetched)
					FetchObjectPrivileges();
			}

			return m_privilegeSet.GetObjectPrivileges(strObject);
		}

        /// <summary>
        /// Gets minimal set of Basic properties of a user object. Need not even reinitialize. You can use this
        /// as an alternative to Refresh(). "Basic properties" include the following properties: 
        /// The Object's Name. You should consider using this method whenever acquiring 
        /// collections of its kind, but displaying properties of this particular objecte can 
        /// be limited to just the Name.
        /// This method will not reinitialize, although it will set all the basicProperties to read-only
        /// (old value)</summary>
        public void GetBasicProperties()
        {
            string strSql = ConnectionSQLList.GetUserPropSQL(false, true);
            ArrayList arrParams = new ArrayList();
            arrParams.Add( new OracleParameter("name", OracleDbType.Varchar2, m_name, ParameterDirection.Input) );

            OracleDataReader reader = null;
            reader = Utils.Execute(m_conn, strSql, arrParams, true, false, null); //May throw an OmoException

            try
            {
                // This only checks that the user still exists. No field of this object is changed.
                if( !reader.Read() )
                {
                    string[] toks = {Name};
                    throw new OmoException(ErrRes.OBJECT_DELETED, toks);
                }
            }
            finally
            {
                reader.Dispose();
            }
        }
		/// <summary>
		/// This method creates this user in the database. 
		/// Note that it is assumed this user does not already exist 
		/// in the database.
		/// Note that this should only be called after any properties that needs to 
		/// be specified before creation are set on this object.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized.</exception>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception is 
		/// thrown if there was some problem in creating the user.
		/// The InnerException property will hold the actual OracleException encountered</exception>
		public void Create()
		{
			/* Fails if :
				1. State is InDatabase - Cannot create a user that is already InDatabase
				2. Parent is NotInitialized - Parent should be already Initialized
				3. Name is not valid - Name should be valid at this stage
			*/
			if (m_state == ObjectState.InDatabase)
				throw new InvalidOperationException();
			if (!m_parent.m_isInitialized)
			{
				string[] strName = new string[1];
				strName[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, strName);
			}
            Utils.CheckStringParam("Name", m_name);
            // A password is required only for password authentication. External and global users
            // may be created without one.
            if (AuthenticationType == AuthenticationType.Password)
                Utils.CheckStringParam("Password", m_currAttributes.m_password);
			try
			{
				// Get SQL to create User
				string sqlString = GetCreateSQL(true);
					
				// Execute SQL	
				Utils.ExecuteNonQuery(m_conn, sqlString, null, false); //May throw an OmoException

				// Changing state member variables accordingly
				m_isInitialized = true;
				m_state = ObjectState.InDatabase;
				m_internalState = InternalObjectState.Database;
				// The password is not kept once the create statement has run. Only a new
				// assignment to Password sets it again.
				m_currAttributes.m_password = string.Empty;

				// Quotas created together with the user are now database state.
				m_tableSpaceQuotaDetailsColl.SetInternalObjectStateAllObjects(InternalObjectState.Database);

                // Note that, unlike in the case of other objects, we 
                // set m_bTableSpaceQuotaFetched to true at this point
                // and also start track of removals to enable events.
                // The reason is we have added the entire Quata to the
                // Added series of the collection and thus we no longer need to
                // process this collection - Just get it from the database 
                // as and when required. In our SQLs, we don't use this
                // collection for generating SQL at all, so we can embrace this
                // reformed behaviour. 
				m_bTableSpaceQuotaFetched = true;
				m_tableSpaceQuotaDetailsColl.DoNotTrackRemovedElements();
                m_tableSpaceQuotaDetailsColl.TrackRemovedElements();
				(m_parent as Connection).AddUser(this);

 			}
			catch (OracleException ex)
			{
                throw new OmoException(ex);
			}
		}


        /// <summary>
        /// This method help to change user's password. 
        /// </summary>
        /// <param name="newPassword">the new password assigned for the user.</param>
        public void ChangePassword( string newPassword )
        {
            /* Fails if :
                1. State is not InDatabase - The user must exist in database
                2. Parent is NotInitialized - Parent should be already Initialized
                    3. This user is not initialized also fails
                    4. Name is not valid - Name should be valid at this stage
            */
            if (m_state != ObjectState.InDatabase || !m_isInitialized)
                throw new InvalidOperationException();
            if (!m_parent.m_isInitialized)
            {
                string[] strName = new string[1];
                strName[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, strName);
            }
            if (m_internalState == InternalObjectState.Dropped)
                throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );
            Utils.CheckStringParam("NewPassword", newPassword);
            try
            {
                // Get SQL to change the password
                string sqlString = GetChangePasswordSQL(newPassword);
                
                // Execute SQL	
                Utils.ExecuteNonQuery( m_conn, sqlString, null, false); //May throw an OmoException
            }
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            }
        }

        
        /// <summary>
        /// This method expire the password of the user.
        /// </summary>
        public void ExpirePassword()
        {
            /* Fails if :
                1. State is not InDatabase - The user must exist in database
                2. Parent is NotInitialized - Parent should be already Initialized
                    3. This user is not initialized also fails
                    4. Name is not valid - Name should be valid at this stage
            */
            if (m_state != ObjectState.InDatabase || !m_isInitialized)
                throw new InvalidOperationException();
            if (!m_parent.m_isInitialized)
            {
                string[] strName = new string[1];
                strName[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, strName);
            }
            if (m_internalState == InternalObjectState.Dropped)
                throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );
            try
            {
                // Get SQL to expire the password
                string sqlString = GetExpirePasswordSQL();
                
                // Execute SQL	
                Utils.ExecuteNonQuery( m_conn, sqlString, null, false); //May throw an OmoException
            }
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            }
        
        }

		/// <summary>
		/// This method alters the database object in the database. This method needs 
		/// that the object is already in the database, otherwise it throws an exception.
		/// Note that this should only be called after any properties that needs to 
		/// be altered are changed on this object.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized, or if it is not in the
		/// database.</exception>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception is 
		/// thrown if there was some problem in altering the object.
		/// The InnerException property will hold the actual OracleException encountered</exception>
		public void Alter()
		{
			/* Fails if :
				1. State is not InDatabase - The user must exist in database
				2. Parent is NotInitialized - Parent should be already Initialized
				3. This user is not initialized also fails
				4. Name is not valid - Name should be valid at this stage
			*/
			if (m_state != ObjectState.InDatabase || !m_isInitialized)
				throw new InvalidOperationException();
			if (!m_parent.m_isInitialized)
			{
				string[] strName = new string[1];
				strName[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, strName);
			}
			if (m_internalState == InternalObjectState.Dropped)
				throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );
			try
			{
				// Get SQL to alter User
				// Pass in true since this is being called from an external app.
				string sqlString = GetAlterSQL(true);
				// if the length of sql is zero, it means that no changes are being done to this object
				// and hence we do not have to execute the empty sql 
				if (sqlString.Length == 0)
				{
					// Even when nothing changed, the snapshot is cleared so that the next change
					// snapshots the current values.
					m_internalState = InternalObjectState.Database;
					m_dbAttributes = null;
					return;
				}

				// Execute SQL	
				Utils.ExecuteNonQuery(m_conn, sqlString, null, false); //May throw an OmoException

				// Changing state member variables accordingly
				m_internalState = InternalObjectState.Database;
				m_dbAttributes = null;
                // The expire request is cleared once the statement has run. It stays false until
                // it is assigned again or a refresh reads an EXPIRED status.
                m_currAttributes.m_expirePassword = false;

                m_tableSpaceQuotaDetailsColl.SetInternalObjectStateAllObjects(InternalObjectState.Database);
                // Turning tracking off and on again discards the removals recorded before this
                // alter.
                m_tableSpaceQuotaDetailsColl.DoNotTrackRemovedElements();
                m_tableSpaceQuotaDetailsColl.TrackRemovedElements();

    			// Each quota entry's snapshot is cleared so that its next change snapshots the
    			// current values.
    			ResetDbAttribOfTableSpaceQuotaDetails();
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
		}

		/// <summary>
		/// This method drops the database object in the database. This method needs 
		/// that the object is already in the database, otherwise it throws an exception.
		/// It also removes the object from its parent's object collection
		/// so that the parent object will no longer hold on to a reference.
		/// Note that it resets state variables of this object, so that it can be used
		/// again to create a new object, if desired.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">This exception is 
		/// thrown if the database object is not yet initialized, or if it is not in the
		/// database.</exception>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception is 
		/// thrown if there was some problem in dropping the object.
		/// The InnerException property will hold the actual OracleException encountered</exception>
		public void Drop(bool bAppendSchemaName)
		{
			/* Fails if :
				1. State is not InDatabase - The user must exist in database
				2. Parent is NotInitialized - Parent should be already Initialized
				3. This user is not initialized also fails
				4. Name is not valid - Name should be valid at this stage
			*/
			if (m_state != ObjectState.InDatabase || !m_isInitialized)
				throw new InvalidOperationException();
			if (!m_parent.m_isInitialized)
			{
				string[] strName = new string[1];
				strName[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, strName);
			}
			if (m_internalState == InternalObjectState.Dropped)
				throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );
			try
			{
				// Get SQL to drop the user	
				// Pass in true since this is being called from an external app.
				string sqlString = ConstructDropSQL(true);
					
				// Execute SQL	
				Utils.ExecuteNonQuery(m_conn, sqlString, null, false); //May throw an OmoException

				(m_parent as Connection).RemoveUser(this);

				// The user is removed from the connection first, then reset to NotInDatabase with
				// cleared attributes, so the same instance can be created again.
				ReInitialize();
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
			
		}


		/// <summary>
		/// This method returns an ArrayList of strings which contains the SQL
		/// statements to grant any roles that this user has.
		/// </summary>
		/// <returns>ArrayList of strings of SQL statements.</returns>
		public ArrayList GetRolesSQL()
		{
			if (m_state == ObjectState.InDatabase)
			{
				if (!m_isInitialized)
					throw new InvalidOperationException();
				if (!m_bRolesFetched)
					FetchRoles();
			}

			ArrayList arrSQLs = new ArrayList();
			ArrayList arrUserName = new ArrayList();
			arrUserName.Add(InternalName);

			// Roles are split by admin option, and each non-empty group becomes one grant
			// statement. The result therefore holds zero, one or two statements.
			ArrayList assignWithAdmins = new ArrayList();
			ArrayList assignWithoutAdmins = new ArrayList();
			foreach (Privilege priv in AssignedRoles)
            {
				if (priv.IsGrantable)
					assignWithAdmins.Add(priv.Name);
				else
					assignWithoutAdmins.Add(priv.Name);
            }

			if (assignWithAdmins.Count > 0)
                arrSQLs.Add(PrivilegeSet.s_grantRevokeSqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, assignWithAdmins, arrUserName, true));

			if (assignWithoutAdmins.Count > 0)
                arrSQLs.Add(PrivilegeSet.s_grantRevokeSqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, assignWithoutAdmins, arrUserName, false));

			return arrSQLs;
		}
		
		/// <summary>
		/// This method returns an ArrayList of strings which contains the SQL
		/// statements to grant any system privileges that this user has.
		/// This method does not return post-create sql and they
		/// need to be fetched by Refresh. The protected and private system privileges
		/// (i.e, sys privileges that can be granted only by those who have this privilege)
		/// are not  granted here and are listed separately in the AssignedRoles arraylist. 
		/// They need specific sql of the form "revoke grants on &lt;object name&gt; from &lt;user&gt;"
		/// They are explicitly excluded in this method.
		/// </summary>
		/// <returns>ArrayList of strings of SQL statements.</returns>
		public ArrayList GetSystemPrivilegesSQL()
		{
			if (m_state == ObjectState.InDatabase)
			{
				if (!m_isInitialized)
					throw new InvalidOperationException();
				if (!m_bSysPrivsFetched)
					FetchSystemPrivileges();
			}

			return m_privilegeSet.GetSystemPrivilegeSql( InternalName );
		}

		/// <summary>
		/// This method returns an ArrayList of strings which contains the SQL
		/// statements to grant of object privileges on objects to this user. 
		/// </summary>
		/// <returns>ArrayList of strings of SQL statements.</returns>
		public ArrayList GetObjectPrivilegesSQL()
		{
			if (m_state == ObjectState.InDatabase)
			{
				if (!m_isInitialized)
					throw new InvalidOperationException();
				if (!m_bObjPrivsFetched)
					FetchObjectPrivileges();
			}

            return m_privilegeSet.GetObjectPrivilegeSql( InternalName );
		}

		/// <summary>
		/// This method returns the create SQL of this user. Note that this SQL is neither 
		/// executed in this call nor stored in this object instance, but can be used by any
		/// caller to do whatever is wanted with this SQL.
		/// </summary>
		/// <returns> Returns string.</returns>
		public string GetCreateSQL()
		{
			// Pass in false since this is being called from an external app.
			return GetCreateSQL(false);
		}

		internal string GetCreateSQL(bool checkRequired)
		{
            return m_userSQLGenerator.GetCreateSQL(this, checkRequired);
		}

		internal string ConstructDropSQL(bool checkRequired)
		{
            return m_userSQLGenerator.GetDropSQL(this, checkRequired);
		}

		internal string GetAlterSQL (bool checkRequired)
		{
            return m_userSQLGenerator.GetAlterSQL(this, checkRequired);
		}

        /// <summary>
        /// ChangePassword calls this directly and does not use the Password property, so the quote
        /// check is repeated here.
        /// </summary>
        internal string GetChangePasswordSQL( string newPassword )
        {
            // A double quote would end the quoted password in the statement
            if (newPassword != null && newPassword.IndexOf('"') >= 0)
                throw new ArgumentException();
            StringBuilder sqlString = new StringBuilder();
   			// For newPassword abc this produces ALTER USER <InternalName> IDENTIFIED BY "abc".
   			// Because the value is quoted, its case is kept. The statement text carries the
   			// password in clear, and m_currAttributes is not changed.
   			sqlString.Append(" ALTER USER ").Append(InternalName).Append(" IDENTIFIED BY \"").Append(newPassword).Append("\"");
            return sqlString.ToString();
        }

        internal string GetExpirePasswordSQL()
        {
            StringBuilder sqlString = new StringBuilder();
   			sqlString.Append(" ALTER USER ").Append(InternalName).Append(" PASSWORD EXPIRE");
            return sqlString.ToString();
        }

        /// <summary>
		/// This method returns the alter SQL of this database object. Note that this SQL is neither 
		/// executed in this call nor stored in this object instance, but can be used by any
		/// caller to do whatever is wanted with this SQL.
		/// </summary>
		/// <returns> Returns string.</returns>
		public string GetAlterSQL()
		{
			// Pass in false since this is being called from an external app.
			return GetAlterSQL(false);
		}

		/// <summary>
		/// This method returns the Drop SQL of this database object. Note that this SQL is neither 
		/// executed in this call nor stored in this object instance, but can be used by any
		/// caller to do whatever is wanted with this SQL.
		/// </summary>
		/// <returns> Returns string.</returns>
		public string GetDropSQL(bool bAppendSchemaName)
		{
			// Pass in false since this is being called from an external app.
			return ConstructDropSQL(false);
		}
		#endregion

		#region  Support Methods
		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of this object (User) instance 
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for user for the DBA user privilege set connection. 
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by one of these
		/// methods:	ConnectionSQLList.GetUserPropSQL (including the second overload)
		///				ConnectionSQLList.GetAllUsersPropSQL
		/// One of these methods passing 'true' in the initFlag 
		/// also initializes this User instance.</summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this User instance really requires.</exception>
		internal void FillDBAUsersProp(OracleDataReader reader)
		{
			FillUserProp(reader, FillProp.DBAUser);
		}

		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of this object (User) instance 
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for user for the CURR_USER privilege set connection. 
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by one of these
		/// methods:	ConnectionSQLList.GetCurrentUserPropSQL()
		/// One of these methods passing 'true' in the initFlag 
		/// also initializes this User instance.</summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this User instance really requires.</exception>
		internal void FillCurrentUserProp(OracleDataReader reader)
		{
			FillUserProp(reader, FillProp.CurrUser);
		}

		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of this object (User) instance 
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for user for the ALL_USERS privilege set connection. 
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by one of these
		/// methods:	ConnectionSQLList.GetUserPropSQL (including the second overload)
		/// One of these methods passing 'true' in the initFlag 
		/// also initializes this User instance.</summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this User instance really requires.</exception>
		internal void FillAllUsersProp(OracleDataReader reader)
		{
			FillUserProp(reader, FillProp.AllUser);
		}

		private void FillUserProp(OracleDataReader reader, FillProp propSelector)
		{
			// User Name
			m_name = reader["USERNAME"] as string;
            // This is a direct cast, so a DBNull CREATED value throws InvalidCastException.
            m_created = (DateTime)reader["CREATED"];

			// For ALL_USERS, get only the name and creation date and exit
			if (propSelector == FillProp.AllUser)
				return;

			// Account Status Flag
			m_accountStatus = reader["ACCOUNT_STATUS"] as string;
			// These are substring matches, so a combined status such as "EXPIRED & LOCKED" sets
			// both the expire flag and the lock flag. Both assignments go through the public
			// setters and therefore through SaveDBAttributes.
			if (m_accountStatus.Contains("EXPIRED"))
				this.PasswordExpire = true;
			if (m_accountStatus.Contains("LOCKED"))
				LockAccount = LockAccount.Yes;

			// Lockdate
			Object obj = reader["LOCK_DATE"];
			// A DBNull date leaves the field unchanged, so a fresh instance keeps reporting
			// DateTime.MinValue.
			if (!(obj is DBNull))
				m_lockDate = (DateTime)obj;

			// Expiry Date
			obj = reader["EXPIRY_DATE"];
			if (!(obj is DBNull))
				m_expiryDate = (DateTime)obj;

			// Default TableSpace and Temporary Tablespace
			m_currAttributes.m_defaultTableSpace = reader["DEFAULT_TABLESPACE"] as string;
			m_currAttributes.m_temporaryTableSpace = reader["TEMPORARY_TABLESPACE"] as string;

			// External name
			obj = reader["EXTERNAL_NAME"];
			// A NULL external name is stored as the empty string.
			if (!(obj is DBNull))
				m_externalName = obj as string;
			else
				m_externalName = string.Empty;

			// For CURR_USER, the rest of the details are not available
			if (propSelector == FillProp.CurrUser)
				return;
						
			// Profile of User
		    m_currAttributes.m_profile = reader["PROFILE"] as string;

			// Authentication Type - Get the Password and based on it determine Auth. type
            string passFld = reader["PASSWORD"] as string;
            // This is an exact, case-sensitive match on the PASSWORD column. Any other value,
            // including null, counts as password authentication.
            if (passFld == "EXTERNAL")
                m_currAttributes.m_authenticationType = AuthenticationType.External;
            else if (passFld == "GLOBAL")
                m_currAttributes.m_authenticationType = AuthenticationType.Global;
            else
                m_currAttributes.m_authenticationType = AuthenticationType.Password;

		}

		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of objects (Privilege) that need to be added to this roles arraylist instance
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for User for the connection defined to be
		/// for a DBA User.
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by 
		/// ConnectionSQLList.GetUserRolesSQL</summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this object (User) instance really requires.</exception>
		internal void FillDBAUserRoles(OracleDataReader reader)
		{
			FillUserRoles(reader, FillProp.DBAUser);
		}

		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of objects (Privilege) that need to be added to this roles arraylist instance
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for User for the connection defined to be
		/// for a Curr_User.
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by 
		/// ConnectionSQLList.GetCurrentUserRolesSQL</summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this object (User) instance really requires.</exception>
		internal void FillCurrUserRoles(OracleDataReader reader)
		{
			FillUserRoles(reader, FillProp.CurrUser);
		}

		private void FillUserRoles(OracleDataReader reader, FillProp propSelector)
		{
			// Role rows are read only in the DBA or current-user modes.
			if (propSelector == FillProp.AllUser)
				throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );

			Object obj = reader["GRANTED_ROLE"];
			string grantedRole = String.Empty;
			if (!(obj is DBNull))
				grantedRole = obj as string;

			bool adminOption = false;
			obj = reader["ADMIN_OPTION"];
			if (!(obj is DBNull))
			{
				// The flag is trimmed before comparison, and only the exact text YES counts as
				// true.
				string adminOptionStr = (obj as string).Trim();
				if (adminOptionStr == "YES")
					adminOption = true;
			}

			// DefaultRole 
			bool isDefault = false;
			obj = reader["DEFAULT_ROLE"];
			if (!(obj is DBNull))
			{
				string defaultStr = (obj as string).Trim();
				if (defaultStr == "YES")
					isDefault = true;
			}

			// A row with a NULL role is skipped completely, including its default flag.
			// DefaultRoles therefore holds only names that also appear in AssignedRoles.
			if (grantedRole.Length != 0)
			{
				m_arrRoles.Add (new Privilege(grantedRole, adminOption));
                if (isDefault)
                    m_arrDefaultRoles.Add(grantedRole);
			}
		}

		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of objects (Privilege) that need to be added to this roles arraylist instance
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for User for the connection defined to be
		/// for a DBA User.
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by 
		/// ConnectionSQLList.GetUserPrivsSQL</summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this object (User) instance really requires.</exception>
		internal void FillSystemPivilege(OracleDataReader reader)
		{
			/* Get PRIVILEGE */
			string sysPriv;
			sysPriv = reader["PRIVILEGE"] as string;

			/* Get ADMIN_OPTION */
			object adminOption;
			bool b_WithAdmins;
			adminOption = reader["ADMIN_OPTION"];
			// Here the flag is compared to YES without trimming.
			if (!(adminOption is DBNull))
				b_WithAdmins = (adminOption as string).Equals("YES");
			else
				// This is a system privilege, a NULL for this column is unlikely.
				// doing this for safety
				b_WithAdmins = false;

			m_privilegeSet.AddSystemPrivilege(sysPriv, b_WithAdmins);
		}



		/// <summary>
		/// This is an internal method used by this assemble/other assemblies to fill the 
		/// properties of objects (Privilege) that need to be added to this roles arraylist instance
		/// given an OracleDataReader that already points to a valid record in its result
		/// set. This method gets properties for User for the connection defined to be
		/// for a DBA User.
		/// The SQL statement that
		/// must have been used along with the ODR should have been generated by 
		/// ConnectionSQLList.GetUserObjectPrivsSQL </summary>
		/// <param name="reader">OracleDataReader instance positioned on this record</param>
		/// <exception cref="Oracle.Management.Omo.OmoException">This exception may
		/// be thrown if the SQL used to create this OracleDataReader or the structure
		/// of the result set does not adhere to the framework's expectations. 
		/// Developers or framework users must investigate
		/// this information and rectify this problem as the ODR to does not have 
		/// any fields/info that this object (User) instance really requires.</exception>
		internal void FillObjectPrivilege(OracleDataReader reader)
		{
			/* Get Object Schema*/
            string objectSchema = reader["OBJECT_SCHEMA"] as string;

			/* Get Object Name */
			string objectName = reader["OBJECTNAME"] as string;

			/* Get privilege */
			string privilege = reader["PRIVILEGE"] as string;

			/* Get admin option */
			object objAdminOption;
			bool  b_WithAdmins;
			objAdminOption = reader["ADMIN_OPTION"];
			if (!(objAdminOption is DBNull))
				b_WithAdmins = (objAdminOption as string).Equals("YES");
			else
				b_WithAdmins = false;

			m_privilegeSet.AddObjectPrivilege(objectSchema, objectName, privilege, b_WithAdmins);		

		}


        /// <summary>
        /// Every quota is marked Dropped. Only entries that a following FillTableSpaceQuotas call
        /// finds again survive PostFillTableSpaceQuotas.
        /// </summary>
        internal void PreFillTableSpaceQuotas()
        {
            m_tableSpaceQuotaDetailsColl.SetInternalObjectStateAllObjects(InternalObjectState.Dropped);
        }

        internal void FillTableSpaceQuotas(OracleDataReader reader)
        {
            string tableSpace = reader["TABLESPACE_NAME"] as string;

            // The collection is keyed by the quoted tablespace name, so USERS is looked up as
            // "USERS" with the quotes included. A lookup without the quotes would find nothing and
            // add a duplicate entry.
            TableSpaceQuotaDetails tableSpaceQuota = m_tableSpaceQuotaDetailsColl["\"" + tableSpace + "\""];
            if(tableSpaceQuota == null)
            {
                tableSpaceQuota = new TableSpaceQuotaDetails(tableSpace);
                m_tableSpaceQuotaDetailsColl.Add(tableSpaceQuota);
            }
            tableSpaceQuota.FillTableSpaceQuota(reader);
            tableSpaceQuota.m_internalState = InternalObjectState.Database;
        }

        /// <summary>
        /// This removes every quota entry that no row from the last read matched.
        /// </summary>
        internal void PostFillTableSpaceQuotas()
        {
            m_tableSpaceQuotaDetailsColl.RemoveObjects(InternalObjectState.Dropped);
        }

		/// <summary>
		/// This method initializes some object properties of this object to default values and is
		/// documented in detail in the common template explanation section at the start of 
		/// all omo cs files.</summary>
		internal void InitAttributes()
		{
			// Refesh Attributes
			m_currAttributes.InitAttributes();

			if (m_dbAttributes != null)
				m_dbAttributes = null;
						
			m_arrRoles.Clear();
			m_arrDefaultRoles.Clear();
			// Clearing the fetched flags makes the next access to roles, privileges or quotas
			// query the database again.
			m_bRolesFetched = false;

			m_privilegeSet.RemoveAllPrivileges();
			m_bSysPrivsFetched = false;
			m_bObjPrivsFetched = false;
			m_bTableSpaceQuotaFetched = false;
		}

		/// <summary>
		/// This method reinitializes the variables in this object instance.
		/// It is documented in detail in the common template explanation section at the start of 
		/// all omo cs files.
		/// </summary>
		internal override void ReInitialize()
		{
			InitAttributes();
            
			// Quota entries are marked New so that a later Create treats them as not yet in the
			// database. Removal tracking stops here and resumes in Create.
			m_tableSpaceQuotaDetailsColl.SetInternalObjectStateAllObjects(InternalObjectState.New);

			m_state = ObjectState.NotInDatabase;
			m_internalState = InternalObjectState.New;
			
			m_isInitialized = false;

			m_tableSpaceQuotaDetailsColl.DoNotTrackRemovedElements();
			ResetDbAttribOfTableSpaceQuotaDetails();
			m_dbAttributes = null;
		}

		/// <summary> This method fetches itself from the database by getting all the relevant data from
		/// the database and populating itself.
		/// </summary>
		private void GetFromDB()
		{
			// Depending on the user type, get the User level SQL
			FillProp fillPropType;
			string strSQL = String.Empty;
			// The logged-on flag matters only for a non-DBA user. A DBA user always reads the full
			// DBA properties for m_name.
			if (!m_dbaUser)
			{
				if (m_loggedOnUser)
				{
					// Get user's current privileges
					strSQL = ConnectionSQLList.GetCurrentUserPropSQL();
					fillPropType = FillProp.CurrUser;
				}
				else
				{
					// Get given user's privileges
					strSQL = ConnectionSQLList.GetUserPropSQL(m_dbaUser, true);
					fillPropType = FillProp.AllUser;
				}
			}
			else
			{
				strSQL = ConnectionSQLList.GetUserPropSQL(m_dbaUser, true);
				fillPropType = FillProp.DBAUser;
			}
			// FillUserProp overwrites m_name with the USERNAME column. The name used before the
			// read is kept so the connection's user hash can be re-keyed from it below.
			string oldUserName = m_name;
			OracleDataReader reader = null;
			ArrayList arrParams = new ArrayList();

			try
			{
				// The current-user query runs without the name bind.
				if (fillPropType == FillProp.CurrUser)
					reader = Utils.Execute(m_conn, strSQL, null, true, false, null); // May throw an OmoException
				else
				{
					// Add parameter for SQL
					arrParams.Add( new OracleParameter("name", OracleDbType.Varchar2, m_name, ParameterDirection.Input) );
					reader = Utils.Execute(m_conn, strSQL, arrParams, true, false, null); // May throw an OmoException
				}
			}
			catch (OracleException oee)
			{
				// If the DBA views do not exist for this connection, this object has become non-DBA
				// Get properties again with the new setting
				if (oee.Number == 942)
				{
					// ORA-00942 (table or view does not exist) means the DBA views are not visible
					// on this connection. The user is downgraded to non-DBA for good, and the
					// properties are read again through the non-DBA query.
					m_dbaUser = false;

					if (m_loggedOnUser)
					{
						// If Current User, get the current by calling again
						strSQL = ConnectionSQLList.GetCurrentUserPropSQL();
						fillPropType = FillProp.CurrUser;
						reader = Utils.Execute(m_conn, strSQL, null, true, false, null); // May throw an OmoException
					}
					else
					{
						strSQL = ConnectionSQLList.GetUserPropSQL(m_dbaUser, true);
						fillPropType = FillProp.AllUser;
						arrParams.Clear();
						arrParams.Add( new OracleParameter("name", OracleDbType.Varchar2, m_name, ParameterDirection.Input) );
						reader = Utils.Execute(m_conn, strSQL, arrParams, true, false, null); // May throw an OmoException
					}
				}
				else
					throw oee;
			}
			
			int recCount = 0;

			while (reader.Read())
			{
				// Attributes are reset only once a row has actually arrived. With no rows, the
				// user is reinitialized and removed instead. If several rows came back, later rows
				// would overwrite the earlier ones.
				if (recCount == 0)
					InitAttributes();
				recCount++;
				FillUserProp(reader, fillPropType);
			}
			reader.Dispose();

			// The user does not exist in the database anymore - external apps may have dropped it.
			if (recCount == 0)
			{
				// The user is no longer in the database. It is detached from the connection and
				// reset to NotInDatabase before OBJECT_DELETED is thrown, so the instance can be
				// reused for Create.
				m_conn.RemoveUser(this);
				ReInitialize();
				string [] toks = new String[1];
				toks[0] = Utils.GetQualifiedName(null, null, InternalName, false, true);
				throw new OmoException(ErrRes.OBJECT_DELETED, toks);
			}
			
			// Notify the connection object about the new name of this user;
			(m_parent as Connection).GetUsers(false).ReplaceInHash(null, oldUserName, this);

			// Set state to indicated that this user exists in db now.
			m_internalState = InternalObjectState.Database;
			// The values just read are the database state, so no snapshot is pending.
			m_dbAttributes = null;
		}

		/// <summary>
		/// This method fetches the table space quota details details.
		/// </summary>
		private void FetchTableSpaceQuotaDetails()
		{
			OracleDataReader reader = null;
			ArrayList arrParams = new ArrayList();
			arrParams.Add(new OracleParameter("name", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
			try
			{
				#region Get from dba_ts_quotas
				// For a DBA user, dba_ts_quotas is tried first. A failure with ORA-00942 falls
				// through to the non-DBA query in the same call.
				if (m_dbaUser)
				{
					try
					{
						string sqlString = ConnectionSQLList.GetUserTSQuotasSQL(m_dbaUser, true);
						reader = Utils.Execute(m_conn, sqlString, arrParams, true, false, null); //May throw an OmoException
					}
					catch (OracleException oee)
					{
						if (reader != null)
						{
							reader.Dispose();
							reader = null;
						}
						// Table or view does not exist -> not a DBA user
						if (oee.Number == 942 && m_dbaUser == true)
							m_dbaUser = false;
						else
							throw oee;
					}
				}
				#endregion

				// No DBA privilege
				if (!m_dbaUser)
				{
					// The non-DBA quota query runs without the name bind.
					string sqlString = ConnectionSQLList.GetUserTSQuotasSQL(m_dbaUser, true);
					reader = Utils.Execute(m_conn, sqlString, null, true, false, null); //May throw an OmoException
				}
			
				// This is a mark-and-sweep. Every existing quota is marked Dropped, each row read
				// flips its entry back to Database or adds a new one, and PostFill removes
				// whatever is still Dropped. All three steps must run in this order, or quotas
				// removed in the database would stay in the collection.
				PreFillTableSpaceQuotas();
				while (reader.Read())
					FillTableSpaceQuotas(reader);
				PostFillTableSpaceQuotas();

                // The flag is set only after a full read, so a failed fetch is retried on the next
                // access.
                m_bTableSpaceQuotaFetched = true;
			}
			catch (OracleException oe)
			{
				throw new OmoException(oe);
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
					reader = null;
				}
			}
		}

		/// <summary>
		/// This method fetches the roles. This will be reading from dba_role_privs 
		/// if the user has DBA privileges or else from user_role_privs view.
		/// </summary>
		internal void FetchRoles()
		{
			m_arrRoles.Clear();
			OracleDataReader reader = null;
			try
			{
				string sqlString;
				ArrayList arrUserName = new ArrayList();
				arrUserName.Add( new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input) );
			
				#region Get from dba_role_privs
				if (m_dbaUser)
				{
					try
					{
						sqlString = ConnectionSQLList.GetUserRolesSQL(m_dbaUser, true);
						reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); //May throw an OmoException
					}
					catch (OracleException oee)
					{
						if (reader != null)
						{
							reader.Dispose();
							reader = null;
						}
						// Table or view does not exist -> not a DBA user
						if (oee.Number == 942 && m_dbaUser == true)
							m_dbaUser = false;
						else
							throw oee;
					}
				}
				#endregion

				#region Get from user_role_privs
				if (!m_dbaUser)
				{
					sqlString = ConnectionSQLList.GetUserRolesSQL(false, true);
					reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); //May throw an OmoException
				}
				#endregion

				#region Read from ODR and fill in to roles arrList
				// The fill mode follows m_dbaUser after any downgrade above, so rows from the
				// non-DBA view are read as CurrUser rows.
				while (reader.Read())
					FillUserRoles(reader, m_dbaUser ? FillProp.DBAUser : FillProp.CurrUser);
				#endregion

				m_bRolesFetched = true;
			}
			catch (OracleException oe)
			{
				throw new OmoException(oe);
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
					reader = null;
				}
			}
		}

		/// <summary>
		/// This method fetches the system privileges. This will be reading from dba_sys_privs 
		/// if the user has DBA privileges or else from user_sys_privs view.
		/// </summary>
		internal void FetchSystemPrivileges()
		{
            m_privilegeSet.ClearSystemPrivileges();
			OracleDataReader reader = null;
			try
			{
				string sqlString;
				ArrayList arrUserName = new ArrayList();
				arrUserName.Add( new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input) );
					
				#region Get from dba_sys_privs
				if (m_dbaUser)
				{
					try
					{
						sqlString = ConnectionSQLList.GetUserPrivsSQL(m_dbaUser, true);
						reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); // May throw an OmoException
					}
					catch (OracleException oee)
					{
						if (reader != null)
						{
							reader.Dispose();
							reader = null;
						}
						// Table or view does not exist -> not a DBA user
						if (oee.Number == 942 && m_dbaUser == true)
							m_dbaUser = false;
						else
							throw oee;
					}
				}
				#endregion

				if (!m_dbaUser)
				{
					sqlString = ConnectionSQLList.GetUserPrivsSQL(m_dbaUser, true);
					reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); // May throw an OmoException
				}

				#region Read from ODR and fill in to privileges arrList
				while (reader.Read())
					FillSystemPivilege(reader);
				#endregion

				// The first reader is disposed here because the variable is reused for the
				// SYSDBA/SYSOPER query, and the finally block disposes only the last reader
				// assigned.
				reader.Dispose();
				#region Get SYSDBA and SYSOPER privileges
				try
				{
					// When this query fails with ORA-00942, SYSDBA and SYSOPER are simply left out
					// of the privilege set. Any other Oracle error is still raised as an
					// OmoException.
					sqlString = ConnectionSQLList.GetUserSysDbaSysOperPrivsSQL(true);
					reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); //May throw an OmoException
					// A privilege is added, as non-grantable, only when its column reads exactly
					// TRUE.
					while (reader.Read())
					{
						// Read the SYSDBA privilege
						if (reader["SYSDBA"].ToString().CompareTo("TRUE") == 0)
							m_privilegeSet.AddSystemPrivilege("SYSDBA", false);
						// Read the SYSOPER privilege
						if (reader["SYSOPER"].ToString().CompareTo("TRUE") == 0)
							m_privilegeSet.AddSystemPrivilege("SYSOPER", false);
					}
				}
				catch (OracleException oee)
				{
					// If the DBA views are not defined the SQL executed is not valid
					// OmoLib will ignore these privileges.
					if (oee.Number != 942)
						throw new OmoException(oee);
				}
				#endregion
				// The fetched flag is set only after both queries complete, so a failure makes the
				// next access fetch again.
				m_bSysPrivsFetched = true;
			}
			catch (OracleException oe)
			{
				throw new OmoException(oe);
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
					reader = null;
				}
			}
		}

		/// <summary>
		/// This method fetches the object privileges. This will be reading from dba_tab_privs 
		/// if the user has DBA privileges or else from user_tab_privs view.
		/// </summary>
		internal void FetchObjectPrivileges()
		{
			m_privilegeSet.ClearObjectPrivileges();
			OracleDataReader reader = null;
			try
			{
				string sqlString;
				ArrayList arrUserName = new ArrayList();
				arrUserName.Add( new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input) );
					
				#region Get from dba_tab_privs
				if (m_dbaUser)
				{
					try
					{
						sqlString = ConnectionSQLList.GetUserObjectPrivsSQL(m_dbaUser, true);
						reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); // May throw an OmoException
					}
					catch (OracleException oee)
					{
						if (reader != null)
						{
							reader.Dispose();
							reader = null;
						}
						// Table or view does not exist -> not a DBA user
						if (oee.Number == 942 && m_dbaUser == true)
							m_dbaUser = false;
						else
							throw oee;
					}
				}
				#endregion

				if (!m_dbaUser)
				{
					sqlString = ConnectionSQLList.GetUserObjectPrivsSQL(m_dbaUser, true);
					reader = Utils.Execute(m_conn, sqlString, arrUserName, true, false, null); // May throw an OmoException
				}

				#region Read from ODR and fill in to privileges arrList
				while (reader.Read())
					FillObjectPrivilege(reader);
				#endregion

				m_bObjPrivsFetched = true;
			}
			catch (OracleException oe)
			{
				throw new OmoException(oe);
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
					reader = null;
				}
			}
		}

		/// <summary>
		/// This method clones into the dbAttributes instance, the contents of the current 
		/// attributes instance. This is used when modifying the object - from the second time
		/// onwards.
		/// It is documented in detail in the common template section at the start of all omo 
		/// sourcefiles.
		/// </summary>
		protected override void CloneAttributes()
		{		
			// Only the first change after a load or an Alter takes the snapshot. Later changes
			// keep it, so m_dbAttributes holds the database state and m_currAttributes holds the
			// pending state until Alter or a refresh sets it back to null.
			if (m_dbAttributes == null)
			{
				m_dbAttributes = new UserAttributes();
				m_dbAttributes.Copy (m_currAttributes);
			}
		}


        internal void ResetDbAttribOfTableSpaceQuotaDetails()
        {
            foreach(TableSpaceQuotaDetails tsQuota in m_tableSpaceQuotaDetailsColl)
            {
                tsQuota.m_dbAttributes = null;
            }
        }
		#endregion

        #region SPECIAL METHODS
        /// <summary>
        /// This runs an ALTER USER ... DEFAULT ROLE statement at once. It does not refetch
        /// DefaultRoles and does not change the fetched flags.
        /// </summary>
        public void ChangeDefaultRole(DefaultRoleUsage usage, ArrayList roleNames)
        {
            /* Fails if :
                1. State is not InDatabase - The user must exist in database
                2. Parent is NotInitialized - Parent should be already Initialized
                3. This user is not initialized also fails
                4. Name is not valid - Name should be valid at this stage
            */
            if (m_state != ObjectState.InDatabase || !m_isInitialized)
                throw new InvalidOperationException();
            if (!m_parent.m_isInitialized)
            {
                string[] strName = new string[1];
                strName[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, strName);
            }
            if (m_internalState == InternalObjectState.Dropped)
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            StringBuilder sqlString = new StringBuilder();
            sqlString.Append(" ALTER USER ").Append(InternalName).Append(" DEFAULT ROLE ");
            // NONE ignores roleNames. AllExcept with an empty or null list yields DEFAULT ROLE
            // ALL.
            if (usage == DefaultRoleUsage.None)
            {
                sqlString.Append(" NONE ");
            }
            else
            {
                // For AllExcept with R1 and R2, the statement ends with ALL EXCEPT "R1", "R2".
                // Each role is quoted, so its case is kept exactly.
                if (usage == DefaultRoleUsage.AllExcept)
                    sqlString.Append(" ALL ");
                if (roleNames != null && roleNames.Count != 0)
                {
                    if (usage == DefaultRoleUsage.AllExcept)
                        sqlString.Append(" EXCEPT ");
                    int count = roleNames.Count;
                    for (int i = 0; i < count; i++)
                    {
                        string currRoleName = roleNames[i] as string;
                        // A double quote would end the quoted role name in the statement
                        if (currRoleName != null && currRoleName.IndexOf('"') >= 0)
                            throw new ArgumentException();
                        if (currRoleName != null && currRoleName.Length != 0)
                            sqlString.Append("\"").Append(currRoleName).Append("\"");
                        if (i != count - 1)
                            sqlString.Append(", ");
                        else
                            sqlString.Append(" ");
                    }
                }
            }
            try
            {
                string sqlStatement = sqlString.ToString();
                // Execute SQL	
                Utils.ExecuteNonQuery(m_conn, sqlStatement, null, false); //May throw an OmoException

            }
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            }
        }
        #endregion
	}
}
