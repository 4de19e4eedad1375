using System;
using System.Text;
using System.Data;

using Oracle.DataAccess.Client;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Represents a database synonym.
	/// </summary>
	public partial class Synonym : OmoObject, IOracleDrop, IOracleDropForce, IOracleSupportRename
	{
        #region constructor
        /// <summary>
        /// Throws ArgumentNullException when the schema is null. Connection, schema and owner are
        /// copied from the parent, so a synonym always acts on its schema's connection.
        /// </summary>
        public Synonym( Schema paramSchema ): 
            base( SchemaObjectType.Synonym, TypeOfDatabaseObject.Synonym )
        {
			if ( paramSchema == null )
			{

				throw new ArgumentNullException();
			}

			m_objectType          = String.Empty;
			m_synonymObjectOwner  = String.Empty;
			m_synonymObjectName   = String.Empty;
			m_dbLink              = String.Empty;
			m_parent              = paramSchema;
			m_conn                = m_parent.m_conn;
			m_schema              = m_parent.m_schema;
			m_ownerSchema         = m_parent.OwnerSchemaName;
			
			// The generator is static and shared by every Synonym. The first constructed instance
			// creates it.
			if ( null == m_synonymSQLGenerator )
			{
				m_synonymSQLGenerator = new SynonymSQLGenerator();
			}
        
        }

        #endregion constructor help object.
        #region public properties

        public string ObjectType
        {
            get
            {
                return m_objectType;
            }
        }

		public string ObjectName
        {
            get
            {
                return m_synonymObjectName;
            }
            set
            {							
				CheckInitializedIfInDB();
				if ( value == null )
				{
					m_synonymObjectName = String.Empty;
				}
				else
				{
					// Null is stored as an empty string. Otherwise the case is adjusted to the
					// connection's PreserveCase setting, as for ObjectOwner and DBLink.
					m_synonymObjectName = Utils.DBFormattedString(value, m_conn.PreserveCase);
				}
            }
        }

        public bool IsPublic
        {
            get
            {
                return m_isPublic;
            }
            set
            {
				CheckInitializedIfInDB();
                m_isPublic = value;
            }
        }

		public string ObjectOwner
		{
			get
			{
				return m_synonymObjectOwner;
			}
			set
			{							
				CheckInitializedIfInDB();
				if ( value == null )
				{
					m_synonymObjectOwner = String.Empty;
				}
				else
				{
					m_synonymObjectOwner = Utils.DBFormattedString(value, m_conn.PreserveCase);
				}
			}

		}

		public string DBLink
		{
			get
			{
				return m_dbLink;
			}
			set
			{												
				CheckInitializedIfInDB();
				if ( null == value )
				{
					m_dbLink = String.Empty;
				}
				else
				{
					m_dbLink = Utils.DBFormattedString(value, m_conn.PreserveCase);
				}

				// Forced to uppercase because db links are treated as case insensitive.
				m_dbLink = m_dbLink.ToUpper();					
			}

		}

		#endregion public properties

        #region data members
		// Indicates whether the attributes of the object have been initialized.           
        internal bool      m_bInitAttributesDone = true;
        internal string    m_objectType;
        private  string    m_synonymObjectName;
        internal bool      m_isPublic;
        private  string    m_synonymObjectOwner;
        private  string    m_dbLink;
        private  static SynonymSQLGenerator m_synonymSQLGenerator;
        #endregion data members

        #region public methods
        /// <summary>
        /// Only for a synonym not yet in the database; otherwise InvalidOperationException. Oracle
        /// errors are rethrown wrapped in OmoException.
        /// </summary>
        public void Create( bool appendSchemaName )
        {

            if (m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }

			CheckInitializedForParent();
			
			try 
			{
                String strCreate = m_synonymSQLGenerator.GetCreateSQLs(this, true, false, appendSchemaName);
                
                Utils.ExecuteNonQuery(m_conn, strCreate, null, false);
                
                // The owner becomes PUBLIC before the synonym goes into the schema cache. The
                // cached object then carries the owner the database reports for public synonyms,
                // which is the owner FillSynonymData tests to set IsPublic.
                if (IsPublic)
                {
                    m_ownerSchema = "PUBLIC";
                  }
                
                // Add this synonym in the collection of all the cached synonym in schema.
                (m_parent as Schema).AddOrReplaceDBObject(this, SchemaObjectType.Synonym);
            
                // Finally, set the state of this synonym object
                SetStates();
			}
			catch ( OracleException e ) 
			{
				throw new OmoException( e );
			}
        }

        public void CreateOrReplace( bool appendSchemaName )
        {

			CheckInitializedForParent();
			
			try 
			{
				// This OmoException is not an OracleException, so it passes the catch below
				// unchanged.
				if (m_conn.DBVersion <= DatabaseVersion.Ora8i )
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
				}
				
                String strCreate = m_synonymSQLGenerator.GetCreateSQLs(this, true, true, appendSchemaName);
                
                Utils.ExecuteNonQuery(m_conn, strCreate, null, false);
                
                if (IsPublic)
                {
                    m_ownerSchema = "PUBLIC";
                  }
                
                // Add this synonym in the collection of all the cached synonym in schema.
				if (m_state != ObjectState.InDatabase)
				{
					(m_parent as Schema).AddOrReplaceDBObject(this, SchemaObjectType.Synonym);
				}
            
                // Finally, set the state of this synonym object
                SetStates();
			}
			catch ( OracleException e ) 
			{
				throw new OmoException( e );
			}
        }


        public void Drop( bool bAppendSchemaName )
        {
            RemoveObjectFromDB(false, bAppendSchemaName);
        }

        public void DropForce( bool bAppendSchemaName )
        {
            RemoveObjectFromDB(true, bAppendSchemaName);
        }
       

        /// <summary>
        /// Dropping requires the synonym to be in the database. The generator returns a list, but
        /// only its first statement is executed. The cache removal and reset run only after the
        /// statement succeeds, so a failed drop leaves the object as it was.
        /// </summary>
        private void RemoveObjectFromDB( bool bForceDrop, bool appendSchemaName )
        {
            try 
			{		
				if ( m_state != ObjectState.InDatabase )
				{

					throw new InvalidOperationException();
				}	

				CheckInitializedForParent();					

                ArrayList dropSQLs = m_synonymSQLGenerator.GetDropSQLs(this, bForceDrop, true, appendSchemaName);

                String strDrop = dropSQLs[0] as String;
                
                Utils.ExecuteNonQuery(m_conn, strDrop, null, false);
            
                // remove this synonm from the collection of all the cached synonyms in Schema.
                (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Synonym);
                
                // Finally, re-initialize this synonym object
                ReInitialize();
            }
			catch ( OracleException e ) 
			{
				throw new OmoException( e );
			}
        }

        public void Rename(String newSynonymName, bool bAppendSchemaName)
        {
			CheckInitializedForParent();			
			
			try 
			{				
				// Public synonyms are rejected before any SQL runs.
				if ( m_state == ObjectState.NotInDatabase )
				{

					throw new InvalidOperationException();				
				}

				if ( newSynonymName == null )
				{

					throw new ArgumentNullException();				
				}

				//Note:  Public synonym can not be renamed.				
				if ( m_isPublic )
				{

					throw new OmoException( ErrRes.INVALID_OPR_IN_SYNONYM);
				}

				// The old name is captured before m_name changes, so the schema can re-key its
				// name map from old to new.
				String oldName        = Name;
				// Despite the variable name, this holds the rename statement that is executed
				// next.
				String newName        = m_synonymSQLGenerator.GetRenameSQLs(this, true, newSynonymName);
					
				Utils.ExecuteNonQuery(m_conn, newName, null, false);
					
				// Format the new name for OMO					
				m_name = Utils.DBFormattedString(newSynonymName, m_conn.PreserveCase);
			
				// Also finally, refresh the name map in schema...
				(m_parent as Schema).NameChanged( this, oldName, SchemaObjectType.Synonym);			
			}
			catch ( OracleException e ) 
			{
				throw new OmoException( e );
			}
        }
        public override void Initialize()
        {

            if (m_state == ObjectState.InDatabase) 
            {            
                m_isInitialized = true;
            }
        }

		protected override  void DoRefresh()
		{
            CheckInitializedOnly();			
		    GetDataFromDB();			
		}

		public void RefreshAllProperties()
		{
			DoRefresh();
		}

		public string GetCreateSQL(bool appendSchemaName)
		{
			CheckInitializedIfInDB();			
			return m_synonymSQLGenerator.GetCreateSQLs(this, false, false, appendSchemaName);
		}

		public string GetCreateOrReplaceSQL(bool appendSchemaName)
		{
			CheckInitializedIfInDB();			
			return m_synonymSQLGenerator.GetCreateSQLs(this, false, true, appendSchemaName);
		}
		public string GetRenameSQL(String newName, bool bAppendSchemaName)       
		{
			
			CheckInitializedIfInDB();			
			return m_synonymSQLGenerator.GetRenameSQLs(this, false, newName);
		}
		
		public string GetDropSQL(bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			// Only the first generated statement is returned, matching what RemoveObjectFromDB
			// executes.
			return (m_synonymSQLGenerator.GetDropSQLs(this, false, false, appendSchemaName))[0] as String;
		}

		public string GetDropForceSQL(bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return (m_synonymSQLGenerator.GetDropSQLs(this, true, false, appendSchemaName))[0] as String;
		}

		public override string GenerateCreateSQLScript(bool appendSchemaName)
		{
			return GetCreateSQL(appendSchemaName);
		}

        #endregion public methods.

		#region internal/private methods.

        internal override void ReInitialize()
        {
            base.ReInitialize();
        }

		
		/// <summary>
		/// Initializes list of synonyms by setting all of their properties
		/// that can be retrieved in one round trip to database
		/// </summary>        
		internal static bool BatchInitialize(Hashtable synonyms, Connection con, bool useOnlySchemas)
		{	
			// Note: all attributes are already initialized            
            foreach (DictionaryEntry syns in synonyms)
            {
                // Attributes are already filled when the synonym is built, so only the flag is
                // set. Always returns true.
                Synonym curSynonym = syns.Value as Synonym;
                curSynonym.m_isInitialized = true;    
            }
            
            return true;
		}//BatchInitialize

		/// <summary>
		/// Refresh list of Synonyms
		/// </summary>        
	    internal static bool BatchRefresh(Hashtable synonyms, Connection con, bool useOnlySchemas)
		{
			return true;
		}//BatchRefresh

		internal static void FillPublicSynonymInBatch(Hashtable synonyms, ArrayList tmpList, Connection con)
		{
		    	OracleDataReader dataRead = null;
			try 
			{
				//-->For PUBLIC SYNONYMS
				if ( tmpList.Count > 0 )
				{
					Hashtable filter = new Hashtable(20);
					// Names are grouped by owner schema to build one WHERE clause for the whole
					// batch.
					foreach ( Synonym syn in tmpList )
					{
						if (!filter.ContainsKey(syn.m_ownerSchema))
						filter[syn.m_ownerSchema] = new ArrayList(20);

						((ArrayList)filter[syn.m_ownerSchema]).Add(syn.m_name);
					}
					// The attributes of the query...
					ArrayList attrs = new ArrayList(30);
					// Build the attribute req. and where clause...
					StringBuilder whereClause = new StringBuilder( 256 );
					Utils.completeBatchWhereClause(whereClause, "SN.OWNER", "SN.SYNONYM_NAME", filter, attrs, false);					
					// Build the batch query and run it...
                                        
					String batchQuery = SynonymSqlContainer.GetSynonymOnPublicSynonymQuery(con.DBVersion, true).Replace ("<WHERECLAUSE>", whereClause.ToString());
					dataRead = Utils.Execute( con, batchQuery, attrs, true);
					while( dataRead.Read() == true )
					{
					    string synOwner = string.Empty;
					    string synName =  string.Empty;
					    object attrValue = dataRead[ "SYNONYM_NAME" ];
					    if ( !( attrValue is System.DBNull ) )
					    {
						synName = attrValue as string;
					    }
					    attrValue = dataRead[ "OWNER" ];
					    if ( !( attrValue is System.DBNull ) )
					    {
						synOwner = attrValue as string;
					    }

					    // Rows are matched by an "OWNER.NAME" key, for example "SCOTT" and "EMP"
					    // give "SCOTT.EMP". A null column contributes an empty part. Rows with no
					    // matching entry are skipped, because the Hashtable returns null for a
					    // missing key.
					    Synonym curSyn = (Synonym) synonyms[String.Format( "{0}.{1}", synOwner, synName)];
					    if (null != curSyn)
					    {
						curSyn.FillSynonymData(dataRead, true, false);
					    }	

					    // The target owner is set to PUBLIC only when a row yielded an object
					    // type.
					    if ((null != curSyn) && (curSyn.m_objectType != null) && (curSyn.m_objectType != String.Empty))
					    {
						curSyn.m_synonymObjectOwner  = "PUBLIC";
					    }
					}                 
				}
			}
			catch (OracleException e)
			{
				throw new OmoException(e);
			} 
			finally
			{
				if ( null != dataRead )
				{
					dataRead.Dispose();
				}
			}
		}

		

		/// <summary>
		/// Runs the query to retrieve all the data from the database for this
		/// synonym.
		/// </summary>
		private void GetDataFromDB( )
		{
			// Runs up to two queries. The first returns the synonym's own row plus rows giving the
			// target's type. If no type was found, the second looks it up through the public
			// synonym query. Only rows from the first query count toward existence.
			OracleDataReader	dataRead	= null;	
			ArrayList			attributes	= null;
			OracleParameter		oraParamName	= null;
			OracleParameter		oraParamSchema	= null;
	
			try 
			{				
				attributes = new ArrayList(2);
	
				// Bind parameters to protect against SQL injection.
				oraParamName = new OracleParameter("NAME", OracleDbType.Varchar2, m_name,  ParameterDirection.Input);
				oraParamSchema = new OracleParameter("SCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input);
				attributes.Add (oraParamName);
				attributes.Add (oraParamSchema);
				
				dataRead = Utils.Execute(m_conn, SynonymSqlContainer.GetRefreshQuery(m_conn.DBVersion, false), attributes, true);

				//The schema and Name to refresh the object at the end (if we have to),
				string curSchemaOwner = m_ownerSchema;
				string curName = m_name;                    
		
				// Counts rows of the first query only. Zero means the synonym no longer exists.
				int cnt = 0;

                while (dataRead.Read())
                {

					// Attributes are reset only once a row arrives. When none arrives, old values
					// stay until HandleBackendObjectDeletion reinitializes the object.
					if ( cnt == 0 )
					{

						// Initialize the attributes before the first row is read.
						InitAttributes();
					}

					FillSynonymData(dataRead, false, false, true);
                    
					// Finally, set the state of this synonym object
					SetStates();
                    cnt++;
                }

                if ((m_objectType == null) || (m_objectType == String.Empty))
                {
					if ( null != dataRead )
					{
						// Closing connection to enable DML/DDL
						dataRead.Dispose();
					}

                    // No object type found yet: look it up through the public synonym query.
					dataRead = Utils.Execute(m_conn, SynonymSqlContainer.GetSynonymOnPublicSynonymQuery(m_conn.DBVersion, false), attributes, true);
					// Reuses the same NAME and SCHEMA bind parameters as the first query.
					while ( dataRead.Read() )
					{
						FillSynonymData(dataRead, true, false);
					}

					if ((m_objectType != null) && (m_objectType != String.Empty))
					{
						m_synonymObjectOwner  = "PUBLIC";
					}
                }
                
               // HandleBackendObjectDeletion throws an OmoException. The catch below does not
               // intercept it, but the finally block still disposes the reader and parameters.
               if (cnt == 0)
               {
                   // object was dropped         
                   HandleBackendObjectDeletion(true);
               }
               else
               {
                   // name or owner may have changed.            
                   (m_parent as Schema).NameOwnerChanged(this, curSchemaOwner, curName, SchemaObjectType.Synonym);
               }
		}
		catch ( OracleException e ) 
		{
			throw new OmoException( e );
		}
		finally
		{
			if ( null != dataRead )
			{
				// Closing connection to enable DML/DDL
				dataRead.Dispose();
			}

			if ( null != attributes )
			{
				attributes.Clear();
			}

			if ( null != oraParamName )
			{
				oraParamName.Dispose();
			}
			if ( null != oraParamSchema )
			{
				oraParamSchema.Dispose();
			}
		}
	}
        
	protected internal void FillSynonymData(OracleDataReader dataRead, 
                                bool readObjectTypeOnly, bool readAllAttributes, bool readBasedOnInfoType)
            {
                object attrValue = null;
		// When readBasedOnInfoType is set, the INFOTYPE column overrides both flags passed in.
		if (readBasedOnInfoType)
		{
			// Several rows may be fetched for the synonym's name and owner. The row with
			// INFOTYPE = 'SYNOBJ' holds the synonym's own attributes; any other row
			// provides the type of the underlying schema object.
			if ((string) dataRead["INFOTYPE"] == "SYNOBJ")
			{			
				readObjectTypeOnly  = false;
				readAllAttributes   = true;
			}
			else
			{				
				readAllAttributes   = false;
				readObjectTypeOnly  = true;				
			}		
		}
		
		if (readObjectTypeOnly)
		{			
			attrValue = dataRead ["OBJECT_TYPE"];
			
			// These object types are ignored.
			if (!(System.DBNull.Value == attrValue))
			{
				string objType = (string)attrValue;
				// A row with one of these types leaves m_objectType unchanged. Otherwise the last
				// remaining row read decides the type.
				if (objType == "JAVA SOURCE" || objType == "PACKAGE BODY" ||
					objType == "TYPE BODY" || objType == "JAVA RESOURCE" )
				return;

				m_objectType   = (string) attrValue;		

			}		
		}
		else
		{						
			// IsPublic is true only when the owner column is exactly "PUBLIC".
			attrValue = dataRead ["OWNER"];			
			m_isPublic  = ((string) attrValue == "PUBLIC")? true : false;

			attrValue = dataRead ["TABLE_OWNER"];			
			if (!(System.DBNull.Value == attrValue))
			{
				m_synonymObjectOwner  = (string) attrValue;						
			}		

			attrValue = dataRead ["TABLE_NAME"];			
			if (!(System.DBNull.Value == attrValue))
			{
				m_synonymObjectName   = (string) attrValue;						
			}		
							
			attrValue = dataRead ["DB_LINK"];			
			if (!(System.DBNull.Value == attrValue))
			{
				
				m_dbLink   = (string) attrValue;						
			}		
		}

		// Name and owner are overwritten last, so GetDataFromDB must capture the old values before
		// filling.
		if (readAllAttributes)
		{
			// Synonym's name and owner can not be null in this case..
			m_name          = (string) dataRead ["SYNONYM_NAME"];
			m_ownerSchema   = (string) dataRead ["OWNER"];
		}
            }
            
		/// <summary>
		/// Fills Synonym object's attributes from given OracleDataReader.
		/// </summary>
		/// <param name="dataRead">input OracleDataReader</param>
		/// <param name="readObjectTypeOnly">true indicates only "ObjectType" attribute needs
		///								 to be read from OracleDataReader </param>
		/// <param name="readAllAttributes">true indicates all Synonym's data should be read from given OracleDataReader</param>
      protected internal void FillSynonymData(OracleDataReader dataRead, 
                                bool readObjectTypeOnly, bool readAllAttributes)
        {
            FillSynonymData(dataRead, readObjectTypeOnly, readAllAttributes, false);
        }
		
		/// <summary>
		/// Handles deletion of underlying database object...
		/// </summary>
		protected void HandleBackendObjectDeletion(bool throwException)
		{
			(m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Synonym);
            // The cache removal and reset happen before the throw, so a caller that catches the
            // exception sees the object already uncached and reset.
            ReInitialize();
            if (throwException)
            {
                throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true));
            }
		}

		/// <summary>
		/// Sets synonym's state variables to InDatabase.
		/// </summary>
		protected void SetStates()
		{
			m_isInitialized   = true;
			m_state           = ObjectState.InDatabase;
			m_internalState   = InternalObjectState.Database;
		}
		/// <summary>
		/// Initializes the synonym objects all attributes
		/// </summary>
		protected internal void InitAttributes()
		{
			// Fields reset to empty, not null. Checks elsewhere test for both null and empty.
			m_objectType          = String.Empty;
			m_synonymObjectOwner  = String.Empty;
			m_synonymObjectName   = String.Empty;
			m_dbLink              = String.Empty;
			m_isPublic            = false;
			
			m_bInitAttributesDone = true;
		}

		#endregion internal/private methods.

	}

}
