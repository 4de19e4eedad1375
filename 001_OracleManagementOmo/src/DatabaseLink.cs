namespace Oracle.Management.Omo
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Text;

	using Oracle.DataAccess.Client;

	// Begin Class Definition

    /// <summary>
    /// Provides properties and methods that allow you to create and manage Database Links.
    /// </summary>
	public class DatabaseLink : OmoObject, IOracleDrop
	{
        #region Private Members
        /// <summary>
        /// Private storage for IsPublic property
        /// </summary>
		private bool m_isPublic;
  
      /// <summary>
      /// Private storage for the ConnectAs property
      /// </summary>
		private ConnectAs m_connectAs;

      /// <summary>
      /// Private storage for the Username property.
      /// </summary>
		private string m_userName = string.Empty;

      /// <summary>
      /// Private storage for the HostName Property
      /// </summary>
		private string m_host = string.Empty;

      /// <summary>
      /// Private storage for the FixedPassword property
      /// </summary>
		private string m_password = string.Empty;
        #endregion

		/// <summary>
		/// DatabaseLink Constructor
		/// </summary>
		public DatabaseLink(Schema schema) : 
			base(SchemaObjectType.DatabaseLink, TypeOfDatabaseObject.DatabaseLink)
		{
			if (schema == null)
			{
				throw new ArgumentNullException();
			}

			// A new link defaults to connecting as the connected user, with empty user name, host
			// and password. The connection and the schema names are taken from the parent schema.
			this.m_connectAs = ConnectAs.ConnectedUser;
			this.m_parent	= schema;

			this.m_conn = m_parent.m_conn;
			this.m_ownerSchema = m_parent.m_ownerSchema;
			this.m_schema = m_parent.m_schema;
		}

		/// <summary>
		/// Name of the Database Link.
		/// </summary>
		public override string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				// Every setter throws once the link exists in the database, so a link cannot be
				// altered in place through this object.
				if (m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				else
				{
					if (value == null || value.Length == 0)
					{
						throw new ArgumentException();
					}
					// The name is upper-cased after formatting even when PreserveCase is set, so
					// the value later compared with DB_LINK is always upper case.
					m_name = OmoObject.DBFormattedString(value,m_conn.PreserveCase);
					m_name = m_name.ToUpper();
				}
			}
		}
	
        /// <summary>
        /// Specifies a database user login id for connection to remote database
        /// </summary>
		public string UserName
		{
			get 
			{ 
				return m_userName; 
			}
			set 
			{ 
				if(m_state == ObjectState.InDatabase)
				{	throw new InvalidOperationException(); }

				if (value == null)
				{
					m_userName = string.Empty;
					return;
				}
				else
				{
					m_userName = Utils.DBFormattedString(value,m_conn.PreserveCase);
				}
			}
		}

        /// <summary>
        /// Database connect descriptor to specify a remote database.
        /// </summary>
		public string HostName
		{
			get 
			{ return m_host; }
			set 
			{ 
				if(m_state == ObjectState.InDatabase)
				{	throw new InvalidOperationException(); }
				if (value == null)
				{
					m_host = string.Empty;
					return;
				}
				else
				{
					// Unlike UserName and Password, the host string is stored exactly as given.
					m_host = value;
				}
			}
		}


        /// <summary>
        /// Specifies whether DatabaseLink is public or private
        /// </summary>
		public bool IsPublic
		{
			get 
			{ 
				return m_isPublic; 
			}
			set 
			{ 
				if(m_state == ObjectState.InDatabase)
				{	throw new InvalidOperationException(); }

				m_isPublic = value;
			}
		}

        /// <summary>
        /// Specifies a username and the password details for the database link
        /// whether it should be connected as the connected user,
        /// as the CURRENT_USER or as a FIXED_USER if yes, it also sets the FixedUserPWd 
        /// </summary>
		public ConnectAs ConnectAs
		{
			get 
			{ 
				return m_connectAs; 
			}
			set 
			{ 
				if(m_state == ObjectState.InDatabase)
				{	throw new InvalidOperationException(); }

				m_connectAs = value;
			}
		}

        /// <summary>
        /// Password to connect to a remote database
        /// </summary>
		public string Password
		{
			// The getter always returns a mask; the stored value is read only through
			// InternalPassword.
			get 
			{ return "*******"; }
			set 
			{ 
				if(m_state == ObjectState.InDatabase)
				{	throw new InvalidOperationException(); }
				if (value == null)
				{
					m_password = string.Empty;
					return;
				}
				else
				{
					m_password = Utils.DBFormattedString(value,m_conn.PreserveCase);
				}                
			}
		}

        /// <summary>
        /// password details for the database link
        /// </summary>
		internal string InternalPassword
		{
			get { return m_password; }
		}

		/// <summary>
		/// Initializes this database link. This must be called explicitly after
		/// the DatabaseLink object is created. It queries the database using
		/// the name specified to populate the other properties of this object.
		/// </summary>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>Database Link DbObjectName is deleted (1020)</exception>
		public override void Initialize()
		{
			// No query runs here; only the flag is set, so the properties keep whatever values
			// they already hold.
			if(m_state == ObjectState.NotInDatabase)
			{	throw new InvalidOperationException();	}

			m_isInitialized = true;
		}

		/// <summary>
		/// Refreshes this database link. This updates the values of the properties 
		/// of the DatabaseLink object with the values in the database. There might be 
		/// a performance hit due to a database query being performed.
		/// </summary>
		protected override void DoRefresh()
		{
			if(m_state == ObjectState.NotInDatabase || !m_isInitialized)
			{	throw new InvalidOperationException();	}

			// Query to be executed
			String strQuery = string.Empty;
		
			OracleDataReader oraReader	= null;

			try
			{
				// Build the Query String
				strQuery = @"
SELECT  OWNER,
        DB_LINK,
        USERNAME,
        HOST
FROM    ALL_DB_LINKS
WHERE   DB_LINK = :DBLINKNAME
AND     OWNER = :OWNERNAME";
				
				// Collection of parameters
				ArrayList colInputParams = new ArrayList(); 
				
				// Build the database object name parameter
				OracleParameter prmDBLinkname = new OracleParameter(
					"dblinkname",
					OracleDbType.Varchar2, m_name,
					ParameterDirection.Input);
				
				//Build the owner name parameter
				OracleParameter prmOwnerName = new OracleParameter(
					"ownerName",
					OracleDbType.Varchar2, m_ownerSchema,
					ParameterDirection.Input);
				
				// Add the parameter to the parameter collection
				colInputParams.Add(prmDBLinkname);
				colInputParams.Add(prmOwnerName);
				
				//executes the query and puts the result into reader
				oraReader = Utils.Execute(m_conn, strQuery,
					colInputParams, true,false);

				// Keep the current name and owner so that the parent schema
				// can be told about a change of either.
				String strName	 = m_name;
				String strOwnerName	 =  m_ownerSchema;

				if(oraReader.Read())
				{
					// need to reinitialize everything to default values so that 
					// there are no stale values left. otherwise, after drop/refresh
					// existing values would be left in place (because there are not
					// returned by the query)
					if(m_isInitialized)
					{
						// The reset is needed because later steps only ever set IsPublic to true
						// and leave HostName alone when HOST is null. Without it, values from
						// before a drop and re-create would survive.
						InitAttributes();
					}

					//Get the owner field from the data reader.						
					
					object attrOwner	= null;

					attrOwner= oraReader["OWNER"];
					m_ownerSchema = attrOwner as  string;

					//Get the name field from the data reader.						
					object attrName = null;

					attrName= oraReader["DB_LINK"];
					m_name = attrName as  string;

					//returns true if public
					if(m_ownerSchema == "PUBLIC")
					{
						m_isPublic = true;
					}

					SetConnectionDetails(oraReader);

					((Schema)m_parent).NameOwnerChanged(this,strOwnerName, 
						strName,SchemaObjectType.DatabaseLink);
				}
				else
				{
					//The dblink doesnt exist anymore
					Schema s = (Schema) m_parent;
					// A missing row means the link is gone. It is taken out of the schema and
					// reset to NotInDatabase before OBJECT_DELETED is thrown, so the same instance
					// can be used for Create. ReInitialize does not touch the name or owner, so
					// the message still shows them.
					s.RemoveDBObject(this , SchemaObjectType.DatabaseLink);
					//Reinitailize
					ReInitialize();
					throw new OmoException(ErrRes.OBJECT_DELETED,new String[]{
							Utils.GetQualifiedName(null,InternalOwnerSchemaName,InternalName,false,true)});	
				}
			}
			catch(OracleException exp)
			{
				throw new OmoException(exp);
			}
			finally
			{
				//close the reader if not null
                if (oraReader != null)
                {
                    // The reader is closed and disposed on every path, including the deleted-link
                    // exception.
                    oraReader.Close();
                    oraReader.Dispose();
                }
			}			
		}

		/// <summary>
		/// Drops the Database Link.
		/// </summary>
		/// <param name="bAppendSchemaName">If true, then the name of the schema is
		/// appended to the object name. Otherwise the name of the object itself is
		/// passed in. This means that the object is referenced in the current
		/// schema.</param>
		public void Drop(bool bAppendSchemaName)
		{
			if(m_state != ObjectState.InDatabase || !m_isInitialized)
			{	throw new InvalidOperationException();	}

			if ( !m_parent.m_isInitialized )
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, 
					new String[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)});
			}

			// An object marked Dropped is refused with an internal error even when its state
			// passed the checks above.
			if( m_internalState == InternalObjectState.Dropped)
			{	throw new  OmoException(ErrRes.OMO_INTERNAL_ERR,null);	} 
            			
			string strDropDbLinkSQL;			

			try
			{
				// The schema entry is removed and the state reset only after the DROP statement
				// succeeds. If it throws an OracleException, the object stays registered and
				// InDatabase.
				strDropDbLinkSQL = DatabaseLinkSQLGenerator.GetDropSQL(this);
				Utils.ExecuteNonQuery(
					m_conn, strDropDbLinkSQL, null, false);

				Schema s = (Schema) m_parent;
				s.RemoveDBObject(this , SchemaObjectType.DatabaseLink);

				ReInitialize();
			}
			catch (OracleException oraExp)
			{
				// Wrap the exception in OmoException.
				throw new OmoException(oraExp);
			}
		}

		/// <summary>
		/// Creates the Database Link in the database.
		/// </summary>
		/// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
		public virtual void Create()
		{
			if(m_state == ObjectState.InDatabase)
			{	throw new InvalidOperationException();	}

			if ( !m_parent.m_isInitialized )
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, 
					new String[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)});
			}

			if( m_internalState == InternalObjectState.Dropped)
			{	throw new  OmoException(ErrRes.OMO_INTERNAL_ERR,null);	} 

			string strCreateSQL;			

			try
			{
				strCreateSQL = DatabaseLinkSQLGenerator.GetCreateSQL(this , true);
				Utils.ExecuteNonQuery(
					m_conn, strCreateSQL, null, false);

				// From here on the fields are set the way SetConnectionDetails would map them,
				// without querying: PUBLIC as owner for a public link, empty user name and
				// password for a connected-user link, and CURRENT_USER for a current-user link.
				m_isInitialized = true;

				if( m_isPublic ) m_ownerSchema = "PUBLIC";

				if( m_connectAs == ConnectAs.ConnectedUser)
				{
					m_userName = string.Empty;
					m_password = string.Empty;
				}
				else if (m_connectAs == ConnectAs.CurrentUser)
				{
					m_userName = "CURRENT_USER";
				}

				// An unqualified name gets the connection's domain appended, e.g. SALES with
				// domain EXAMPLE.COM becomes SALES.EXAMPLE.COM. A name holding any dot is left as
				// is. This runs before AddOrReplaceDBObject, so the schema registers the qualified
				// name.
				if ( m_conn.DomainExists && m_name.IndexOf(".") == -1 )
				{
					m_name = m_name + "." + m_conn.DomainName ;
				}

				Schema s = (Schema) m_parent;
				s.AddOrReplaceDBObject(this , SchemaObjectType.DatabaseLink);

				m_state = ObjectState.InDatabase;
				m_internalState = InternalObjectState.Database;				
			}
			catch (OracleException oraExp)
			{
				// Wrap the exception in OmoException.
				throw new OmoException(oraExp);
			}
		}
	
		/// <summary>
		/// Returns the create script for this object.
		/// </summary>
        /// <exception cref='Oracle.Management.Omo.OmoException'>Database Link DbObjectName is deleted (1020)</exception>
		public string GetCreateSQL()
		{
			// New objects can always be scripted; only a link in the database that was never
			// initialized is refused.
			if(m_state == ObjectState.InDatabase && !m_isInitialized)
			{	throw new InvalidOperationException();	}

			return DatabaseLinkSQLGenerator.GetCreateSQL(this ,false);
		} 		

        /// <summary>
        /// Returns the drop script for this object.
        /// </summary>
        /// <param name="bAppendSchemaName">appends the schema name to the object name if this is true</param>
        /// <exception cref='Oracle.Management.Omo.OmoException'>Database Link DbObjectName is deleted (1020)</exception>
		public string GetDropSQL(bool bAppendSchemaName)
		{
			// By default users will be able to use this method after
			// explicitly calling Initialize or Refresh.
			if(m_state == ObjectState.InDatabase && !m_isInitialized)
			{	throw new InvalidOperationException();	}

			return DatabaseLinkSQLGenerator.GetDropSQL(this);
		}

		/// <summary>
		/// Gets the created date, modified date and status of the object
		/// </summary>
		public override void GetBasicProperties(out DateTime dtCreated,out DateTime dtLastModified,out Status status)
		{
			if(!m_isInitialized)
			{	throw new InvalidOperationException();	}

			ArrayList	     colInputParams  = new ArrayList();
			OracleDataReader oracleReader	 = null;
			OracleParameter prmName			 = null;
			OracleParameter prmOwner		 = null;

			try
			{
				prmName	    = new OracleParameter("name",OracleDbType.Varchar2,m_name,ParameterDirection.Input);
				prmOwner	= new OracleParameter("owner",OracleDbType.Varchar2,m_ownerSchema,ParameterDirection.Input);
				colInputParams.Add(prmName);
				colInputParams.Add(prmOwner);

				string strQuery = @"
SELECT  CREATED  
FROM    ALL_DB_LINKS  
WHERE   DB_LINK = :NAME 
AND     OWNER = :OWNER";
				oracleReader = Utils.Execute(m_conn, strQuery, colInputParams,true,false);

				if(oracleReader.Read())
				{
					// ALL_DB_LINKS offers only a creation time here, so the last-modified time
					// equals it and the status is always Valid.
					dtCreated		= (DateTime)oracleReader["CREATED"];
					dtLastModified	= dtCreated;
					status			= Status.Valid;	
				}
				else
				{
					throw new OmoException(ErrRes.OBJECT_DELETED, new string[]{Utils.GetQualifiedName(null,this.InternalOwnerSchemaName,this.InternalName,false,true)});
				}
			}
			catch (OracleException exp)
			{
				throw new OmoException(exp);
			}
			finally
			{
				if(null != oracleReader)
				{
					oracleReader.Dispose();			
				}
			}
		}

		/// <summary>
		/// Sets the instance state to not in database after a drop/re-initialize.
		/// So that the user can use the same inst to create a new db object.
		/// </summary>
		internal override void ReInitialize()
		{	
			// Name, owner and connection fields are kept, so Create can be called again on the
			// same instance.
			this.m_state = ObjectState.NotInDatabase;
			this.m_internalState = InternalObjectState.New;

			m_isInitialized = false;			  
		}

		/// <summary>
		///  Initializes all dblinks on the schema.
		/// </summary>
		/// <param name="dblinks">hashtable of the dblinks to refresh.</param>
		/// <exception cref='Oracle.Management.Omo.OmoException'>Failed to get information about the Ora Object</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
		internal static bool BatchInitialize(Hashtable  dblinks,
			Connection conn)
		{
			// The objects have all been initialized to the defaults, so initialize
			// only sets a flag.
			return DatabaseLink.BatchUpdate(dblinks, conn, false);
		}

        /// <summary>
        /// For 8i and 9i this is the same as BatchInitialize. 
        /// </summary>
        /// <param name="dblinks">hashtable of the dblinks to refresh.</param>
        /// <exception cref='Oracle.Management.Omo.OmoException'>Failed to get information about the Ora Object</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
		internal static bool BatchRefresh(Hashtable  dblinks,
			Connection conn)
		{
			return DatabaseLink.BatchUpdate(dblinks, conn, true);
		}

        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
        /// <exception cref='Oracle.Management.Omo.OmoException'>OMO internal error (1061)</exception>
		private static bool  BatchUpdate(Hashtable  dblinks,Connection con, bool refresh)
		{
			// If refresh == false then this should be an intialize and there is nothing to do.  The defaults of
			// the class function as the initial set above.
			if(refresh == false)
			{
				// Initializing needs no query: the objects already hold their defaults, so only
				// the flag is set. Always returns true.
				foreach(DictionaryEntry this_dblink in dblinks)
				{
					(this_dblink.Value as DatabaseLink).m_isInitialized = true;
				}
				return(true);  
			}
			else
			{ 
		
				Oracle.DataAccess.Client.OracleDataReader reader = null;
				string strSQL = string.Empty;
				DatabaseLink  nextdblink= null;				
				StringBuilder strWhere = new StringBuilder();
				// build the where clause
				// this function should only be called for refreshbatch
				bool isfirst = true;
			
				try
				{
					// Build the Query String
					strSQL = @"
SELECT  OWNER,
        USERNAME,
        HOST,
        DB_LINK
FROM    ALL_DB_LINKS
WHERE   <WHERECLAUSE>";							

					// Builds one OR branch per link, e.g. for two links ((OWNER = 'A' AND DB_LINK
					// = 'L1') OR (OWNER = 'PUBLIC' AND DB_LINK = 'L2')). Values go in as escaped
					// literals because the clause replaces a placeholder instead of using bind
					// parameters.
					strWhere.Append("(");
					foreach(DictionaryEntry this_dblink in dblinks)
					{
						nextdblink = this_dblink.Value as DatabaseLink;
						if ( !isfirst )
						{
							strWhere.Append(" OR ");
						}
						strWhere.Append( "(OWNER = '"
							+ Utils.EscapeSpecialStringLiteralCharacters(nextdblink.m_ownerSchema) + "'");
						strWhere.Append(
							" AND "
							+ "DB_LINK = '" + Utils.EscapeSpecialStringLiteralCharacters(nextdblink.m_name) + "')");
						isfirst = false;
					}

					strWhere.Append(")");

					strSQL = strSQL.Replace("<WHERECLAUSE>",strWhere.ToString());
					
					reader = Utils.Execute(con, strSQL,null, false, false);

					string	 attrName     
						= string.Empty;
					string	 attrOwner     
						= string.Empty;
					string   currentOwnerName
						= string.Empty;
					string   currentDBLinkName
						= string.Empty;
						

					// Go through selected objects NAME and OWNER and set
					// the properties to what was read from the database.
					while(reader.Read())
					{
						attrName     
							= string.Empty;
						attrOwner     
							= string.Empty;

						// Get the object name.
						attrName		= reader["DB_LINK"] as String;

						// Get the owner name.
						attrOwner		= reader["OWNER"]	 as String;
						
						// Use these to look up the appropriate object in the hashlist
						nextdblink = dblinks[attrOwner + "." + attrName] as DatabaseLink;

						// The hashtable is keyed by OWNER.DB_LINK as returned by the query. The
						// old name and owner are kept so the schema can re-key the entry through
						// NameOwnerChanged.
						currentOwnerName = nextdblink.m_ownerSchema;
						currentDBLinkName = nextdblink.m_name;

						// Initialize it
						nextdblink.InitAttributes();

						// Put in the object information as found in the database.
						nextdblink.m_name = attrName;
						nextdblink.m_ownerSchema = attrOwner;
						
						if(nextdblink.m_ownerSchema == "PUBLIC")
						{
							nextdblink.m_isPublic = true;
						}
							
						nextdblink.SetConnectionDetails(reader);

						((Schema) nextdblink.m_parent).NameOwnerChanged(nextdblink,
							currentOwnerName,currentDBLinkName,SchemaObjectType.DatabaseLink);
					}
					reader.Close();
					reader.Dispose();
				}
				catch (OracleException oraEx)
				{
					throw new OmoException(oraEx);
				}
				// Links with no matching row are left as they were; unlike DoRefresh, nothing is
				// removed here.
				return(true);
			}
		}		

		/// <summary>
		/// Resets only the connection fields; name, owner and state are untouched.
		/// </summary>
		protected internal void InitAttributes()
		{
			m_userName = string.Empty;
			m_password = string.Empty;
			m_host     = string.Empty;	
			m_isPublic = false;
			m_connectAs = ConnectAs.ConnectedUser;
		}

		protected internal void SetConnectionDetails(OracleDataReader reader)
		{
			object obj = null;

			//fill in the username field
			obj = reader["USERNAME"];
			// A null USERNAME means the connected user, the literal CURRENT_USER means the current
			// user, and any other value is a fixed-user login whose name is kept.
			if (!(obj is DBNull))
			{
				m_userName = obj as string;
				if (m_userName == "CURRENT_USER")
				{
					m_connectAs = ConnectAs.CurrentUser;
				}
				else
				{
					m_connectAs = ConnectAs.FixedUser;
				}
			}
			else
			{
				m_connectAs = ConnectAs.ConnectedUser;
			}
			 
			//fill in the host field
			obj = reader["HOST"];
			// A null HOST leaves the existing value in place, so callers run InitAttributes first
			// to avoid a stale host.
			if (!(obj is DBNull))
			{
				m_host = obj as String;
			}			
		}

		#region CodeGen
		/// <summary>
		/// generate the SQL Code for creating this object in the database
		/// </summary>
		/// <param name="appendSchemaName">whether to append the schemaname to the object name</param>
		/// <returns>the create SQL of the dblink</returns>
		public override string GenerateCreateSQLScript(bool appendSchemaName)
		{
			return GetCreateSQL();
		}
		#endregion
	}//end of class DatabaseLink
}
