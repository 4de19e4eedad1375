using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Defines a class that represents a queue table defined in a schema.
	/// </summary>
	/// <remarks>
	/// This class allows users to create new queue tables and alter and drop existing queue tables.
	/// </remarks>
   	public partial class QueueTable : OmoObject, IOracleDrop, IOracleDropForce
   	{

		#region Constructors

		/// <summary>
		/// Constructs a new instance of the QueueTable class where the parent <see cref="Schema"/> is specified. 
		/// </summary>
		/// <param name="paramSchema">The <see cref="Schema"/> which will be the parent schema of this queue table</param>
		/// <remarks>This constructor initializes an instance of the QueueTable class in memory. No 
		/// interaction is made with the Oracle database. In order to create a queue table 
		/// in an Oracle database a <c>QueueTable</c> object must be instantiated using
		/// this constructor, its properties set and the <see cref="QueueTable.Create"/> 
		/// method called.
		/// </remarks>
		public QueueTable( Schema paramSchema )
			:
			base( SchemaObjectType.QueueTable, TypeOfDatabaseObject.QueueTable )
		{
			// This check must come before m_parent is dereferenced for the connection and schema.
			if ( paramSchema == null )
			{
				throw new ArgumentNullException();
			}

            // Set the Connection property in base class
            m_parent = paramSchema;

			// Keep the reference to connection for faster access
			m_conn = m_parent.m_conn;

			// Assign the m_schema variable
			m_schema = m_parent.m_schema;
			// Assign name of owner schema
			m_ownerSchema = m_parent.OwnerSchemaName;

			// Create a static SQL generator, if not already done
			if ( m_queueTableSqlGenerator == null )
			{
				// The generators are static and shared by all instances. Only the first
				// constructed instance creates them.
				m_queueTableSqlGenerator = new QueueTableSQLGenerator();
			}

			// Get an instance of Storage Clause SQL generator
			if ( m_storageClauseSqlGenerator == null )
			{
				m_storageClauseSqlGenerator = new StorageClauseSQLGenerator();
			}

			// initialize the storage clause
			m_storageClause = new StorageClause();

            // Instantiate the currAttributes and dbAttributes objects
            m_currAttributes = new QueueTableAttributes();

   			// Create the lists of available privileges
   			m_availablePrivilegeList8i.Add( "ALTER" );
   			m_availablePrivilegeList8i.Add( "DELETE" );
   			m_availablePrivilegeList8i.Add( "INDEX" );
   			m_availablePrivilegeList8i.Add( "INSERT" );
   			m_availablePrivilegeList8i.Add( "REFERENCES" );
   			m_availablePrivilegeList8i.Add( "SELECT" );
   			m_availablePrivilegeList8i.Add( "UPDATE" );

   			// This list is the 8i list plus DEBUG, FLASHBACK, ON COMMIT REFRESH and QUERY REWRITE.
   			m_availablePrivilegeList9iTo11g.Add( "ALTER" );
   			m_availablePrivilegeList9iTo11g.Add( "DELETE" );
   			m_availablePrivilegeList9iTo11g.Add( "DEBUG" );
			m_availablePrivilegeList9iTo11g.Add( "FLASHBACK" );
   			m_availablePrivilegeList9iTo11g.Add( "INDEX" );
   			m_availablePrivilegeList9iTo11g.Add( "INSERT" );
   			m_availablePrivilegeList9iTo11g.Add( "ON COMMIT REFRESH" );
   			m_availablePrivilegeList9iTo11g.Add( "QUERY REWRITE" );
   			m_availablePrivilegeList9iTo11g.Add( "REFERENCES" );
   			m_availablePrivilegeList9iTo11g.Add( "SELECT" );
   			m_availablePrivilegeList9iTo11g.Add( "UPDATE" );
        }
		#endregion

		#region Internal Members

		/// <summary>
		/// This object stores the attributes of queue table stored in memory
		/// </summary>
		internal QueueTableAttributes m_currAttributes;

		/// <summary>
		/// This object stores the attributes of queue table in database. This is used
		/// to get the SQL needed to modify the object in disk
		/// </summary>
		internal QueueTableAttributes m_dbAttributes;

		// The payload type of the queue table
		internal QueuePayloadType m_payloadType = QueuePayloadType.RAW;

		// If payload type is UDT, then this member stores the UDT type
		// Should be fully qualified UDT (for example: MYSCHEMA.MYUDT)
		internal string m_payloadUDTType = null;

		// Whether multiconsumer
		internal bool m_multiConsumer = false;

		// Whether secure
		internal bool m_secure = false;

		internal QTMessageGrouping m_messageGrouping = QTMessageGrouping.Default;

		internal QTSortList m_sortList = QTSortList.Default;

		internal QTCompatible m_compatible = QTCompatible.Default;

		#endregion

		#region Private Members

		/// <summary>
		/// The tablespace name. This will be set only if tablespace is set
		/// explicitly by the user and the object is not physically created yet.
		/// <see cref="QueueTable.TableSpaceName"/>.
		/// </summary>
		private string m_tableSpaceName = string.Empty;

		/// <summary>
		/// The storage clause
		/// Use the StorageClause property for external access
		/// </summary>
		private StorageClause m_storageClause;

		/// <summary>
		/// Whether storage clause is set explicitly by the user
		/// </summary>
		internal bool m_isStorageClauseSet = false;

		/// <summary>
		/// Datetime when object is created
		/// </summary>
		private OracleDate m_crtDateTime;

		/// <summary>
		/// Date time when object is last modified
		/// </summary>
		private OracleDate m_modDateTime;

		/// <summary>
		/// Static object that generates SQL for Queue Table object - for internal use
		/// only
		/// </summary>
		internal static QueueTableSQLGenerator m_queueTableSqlGenerator;

		/// <summary>
		/// Static object that generates SQL for queue table storage clause - for internal use
		/// only
		/// </summary>
		internal static StorageClauseSQLGenerator m_storageClauseSqlGenerator;

		/// <summary>
		/// Whether storage parameters are initialized
		/// </summary>
		private bool m_bStorageParamsFetched = false;

		#endregion

		#region Public Properties

		/// <summary>
		///Gets/Sets the tablespace name where the queue table is to be created.
		///</summary>
		/// <value>
		/// Set the tablespace name where you want to create this queue table. This
		/// must be a pre-existing tablespace. If this is not set or set to <c>null</c>
		/// or empty string, then this queue table is created on default tablespace.
		/// This can not be set after the queue table is created.
		/// </value>
        /// <seealso cref="SchemaObject.OwnerSchemaName"/>
        /// <seealso cref="QueueTable.Create"/>
        /// <seealso cref="QueueTable.Alter"/>
        public string TableSpaceName
		{
			get { return m_tableSpaceName; }
			set
			{
                // TSName can be null or empty. This implies we should create the
                // table on the default tablespace
				if ( m_state == ObjectState.InDatabase )
				{
					// The tablespace is fixed once the table exists, and only a new table takes it
					// from here.
					throw new InvalidOperationException();
				}

				if ( value == null || value.Length == 0 )
				{
					m_tableSpaceName = string.Empty;
					return;
				}


                // Get the corresponding TableSpace class object and check if it is valid name
                TableSpace ts = FindTableSpace(OmoObject.DBFormattedString(value, m_conn.PreserveCase));
                if (ts == null)
				{
					// The name must match a tablespace already known to the connection.
					throw new ArgumentException();
				}

				// Get the tablespace object matching and call its initialize, if 
				// it is not initialized already. We need this because user may
				// request change in storage clause and we need to ration the request based on tablespace
				// attributes
				if ( !ts.IsInitialized )
				{
					// Initializing here lets later storage clause settings be checked against this
					// tablespace's attributes.
					ts.Initialize();
				}

				// All is well, so set the name in local member
				m_tableSpaceName = ts.Name;
			}
		}

		/// <summary>
		/// Tries to retrieve a tablespace whose name is specified as a parameter from
		/// the tablespaces collection of the connection object
		/// </summary>
		/// <param name="tableSpaceName">Name of tablespace</param>
		/// <returns>Valid tablespace object or null</returns>
		internal TableSpace FindTableSpace( string tableSpaceName )
		{
			// Get tablespaces of the connection
			Connection conn = m_parent.m_parent as Connection;
			// This requires the schema's parent to be a Connection, otherwise conn is null.
			TableSpaceCollection tabSpaces = conn.GetTableSpaces( false );
			foreach ( TableSpace ts in tabSpaces )
			{
				// The comparison is exact and case-sensitive, so the name is formatted with the
				// connection's PreserveCase setting first.
				if ( ts.Name == Utils.DBFormattedString(tableSpaceName, m_conn.PreserveCase) )
				{
					return ts;
				}
			}

			// null tells the caller that no tablespace of that name exists.
			return null;
		}

		/// <summary>
		/// This returns a reference to StorageClause object of this queue table
		/// </summary>
		///<remarks>Use this object to set the storage clause of a new queue table.
		///Refer to the Description property of the <see cref="StorageClause"/> class
		///for more details about setting storage clause when the queue table is being
		///created.
		///<para>
		/// You can directly set individual properties of the StorageClause belonging to this queue table.
		/// </para>
	    /// </remarks>
		public StorageClause StorageClause
	    {
	        get
	        {
                // If storage parameters are not yet fetched from database, get it
                // so that until this point, user can set/get this property
                if (!m_bStorageParamsFetched )
	            {
	                // For an object in the database, the first read queries the database once.
	                // Later reads reuse the values until a refresh clears the flag.
	                FetchStorageParameters();
	            }

	            return m_storageClause;
	        }

	        set
	        {
				// Value should not be null
				if ( value == null )
				{
					throw new ArgumentNullException();
				}

				// If object is in database return exception
				if ( m_state == ObjectState.InDatabase )
				{
					throw new InvalidOperationException();
				}

                // Copy the values from incoming object to the member object
                m_storageClause.Copy( value );
                // The existing member object is kept rather than replaced, so delegates registered
                // on it stay attached.
                m_isStorageClauseSet = true;
	        }
	    }

		/// <summary>
		/// Payload type of the queue table
		/// </summary>
		public QueuePayloadType PayloadType
		{
			get { return m_payloadType; }
			set { 
				if ( m_state == ObjectState.InDatabase )
				{
					throw new InvalidOperationException();
				}

				m_payloadType = value;
			}
		}

		/// <summary>
		/// If payload type is UDT, then this contains the UDT type
		/// </summary>
		/// <remarks>This should contain fully qualified name of the UDT and be
		/// owned by same schema as the new payload type. SQL to UDT type is
		/// not validated for errors by OMO and it is simply pass-through to
		/// Oracle server. So the user should exercise caution when specifying this 
		/// value.
		///</remarks>
		public string PayloadUDTType
		{
			get { return m_payloadUDTType; }
			set
			{
				// This value can not be set for an object inside database 
				if ( value == null || value.Length == 0 )
				{
					// The empty-value check comes before the state check. An empty value on a
					// created table therefore raises ArgumentNullException, not
					// InvalidOperationException.
					throw new ArgumentNullException();
				}

				if ( m_state == ObjectState.InDatabase )
				{
					throw new InvalidOperationException();
				}

				m_payloadUDTType = value;
			}
		}

		/// <summary>
		/// Zero or more messages can belong to a group. This property specifies whether
		/// this queue table supports such groups and is transactional or non-transactional
		/// </summary>
		public QTMessageGrouping MessageGrouping 
		{ 
			get { return m_messageGrouping; } 
			set { 
				if ( m_state == ObjectState.InDatabase )
				{
					throw new InvalidOperationException();
				}
				m_messageGrouping = value; 
			}
		}

		/// <summary>
		/// Sort order of the messages in the queue table
		/// </summary>
		public QTSortList SortList
		{
			get { return m_sortList; }
			set 
			{ 
				if ( m_state == ObjectState.InDatabase )
				{
					throw new InvalidOperationException();
				}
				m_sortList = value; 
			}
		}

		/// <summary>
		/// Version of database with which this queue table is supposed to be 
		/// compatible
		/// </summary>
		public QTCompatible Compatible
		{
			get { return m_compatible; } 
			set
			{
				if ( m_state == ObjectState.InDatabase )
				{
					throw new InvalidOperationException();
				}

				m_compatible = value;
			}
		}
		

		/// <summary>
		/// Whether this queue table supports mutiple consumers, valid only after
		/// the queue table is read from database
		/// </summary>
		public bool IsMultiConsumer
		{
			// Create does not store its multiConsumer argument here, so this stays false until the
			// attributes are read from the database.
			get { return m_multiConsumer; }
		}


		/// <summary>
		/// Whether the queue table is secure queue table. Only valid after Refresh
		/// </summary>
		public bool IsSecure
		{
			// Like IsMultiConsumer, Create does not set this. It only reflects a value read from
			// the database.
			get { return m_secure; }
		}


		/// <summary>
		/// Gets or sets the primary database instance for the queue table
		/// </summary>
		/// <value>
		/// One of the instances of the Oracle database in a clustered database 
		/// system is designated as the primary instance and 
		/// the others are designated as secondary instances.
		/// This property sets the instance number	of the primary instance. This
		/// is valid only when <see cref="Database.IsClustered"/> method returns
		/// true.
		/// </value>
		/// <remarks>You can change this value anytime and make the changes effective
		/// by calling the <see cref="Alter"/> method.
		/// </remarks>
		public Decimal PrimaryDBInstanceID
		{
			get { return m_currAttributes.m_primaryInstance; }
			set 
			{ 
				if ( value < 0 )
				{
					// -1 is the "not set" value from InitAttributes, and negatives are rejected
					// here. So once a real instance number is assigned, it cannot be put back to
					// -1 through this property.
					throw new InvalidOperationException();
				}

				// Verify the object is initialized when it is already an Oracle object since we need to 
				// set the dbAttributes
				CheckInitializedIfInDB();

				// The snapshot must be taken before the assignment, so that m_dbAttributes holds
				// the old value that Alter compares against. Assigning an unchanged value does not
				// mark the object modified.
				if ( m_currAttributes.m_primaryInstance != value )
				{
					// Save the database attributes and mark the object as modified
					SaveDBAttributes( InternalObjectState.Modified );
					m_currAttributes.m_primaryInstance = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the secondary database instance for the queue table
		/// </summary>
		/// <value>
		/// One of the instances of the Oracle database in a clustered database 
		/// system is designated as the primary instance and 
		/// the others are designated as secondary instances.
		/// This property sets the instance number	of the secondary instance. This
		/// is valid only when <see cref="Database.IsClustered"/> method returns
		/// true.
		/// </value>
		/// <remarks>You can change this value anytime and make the changes effective
		/// by calling the <see cref="Alter"/> method.
		/// </remarks>
		public Decimal SecondaryDBInstanceID
		{
			get { return m_currAttributes.m_secondaryInstance; }
			set 
			{ 
				if ( value < 0 )
				{
					// Same rule as the primary instance: negatives, including the -1 "not set"
					// value, are rejected.
					throw new InvalidOperationException();
				}

				// Verify the object is initialized when it is already an Oracle object since we need to 
				// set the dbAttributes
				CheckInitializedIfInDB();

				// Snapshot first, then assign, so Alter sees the old value. Equal values leave the
				// state untouched.
				if ( m_currAttributes.m_secondaryInstance != value )
				{
					// Save the database attributes and mark the object as modified
					SaveDBAttributes( InternalObjectState.Modified );
					m_currAttributes.m_secondaryInstance = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the comment for this queue table
		/// </summary>
		/// <value>
		/// Any text with 256 characters is accepted as comment for this queue table
		/// </value>
		/// <remarks>New value takes effect after an object is created or 
		/// after you call <see cref="Alter"/> method
		/// </remarks>
		public string Comment
		{
			get { return m_currAttributes.m_comments; }
			set 
			{ 
				// Verify the object is initialized when it is already in database since we need to 
				// set the dbAttributes
				CheckInitializedIfInDB();

				// A null and an empty comment compare as different, so switching between them
				// counts as a change.
				if ( m_currAttributes.m_comments != value )
				{
					// Save the database attributes and mark the object as modified
					SaveDBAttributes( InternalObjectState.Modified );
					m_currAttributes.m_comments = value;
				}
			}
		}

		/// <summary>
		/// Creation date of a queue table object
		/// </summary>
        /// <value>DateTime representing creation date time of queue table</value>
		/// <remarks>This is valid only when object is in the database</remarks>
		public DateTime CreateDateTime
		{
			get
			{
				// The date must have been read, not merely the object created, for this to
				// succeed.
				if ( m_state != ObjectState.InDatabase || m_crtDateTime.IsNull )
				{
					throw new InvalidOperationException();
				}

				return m_crtDateTime.Value;
			}
		}

		/// <summary>
		/// Last modification date of a queue table object
		/// </summary>
        /// <value>DateTime representing last modify date time of queue table</value>
		/// <remarks>This is valid only when object is in the database</remarks>
		public DateTime ModifyDateTime
		{
			get
			{
				if ( m_state != ObjectState.InDatabase || m_modDateTime.IsNull )
				{
					throw new InvalidOperationException();
				}

				return m_modDateTime.Value;
			}
		}

		/// <summary>
		/// Returns a string which represents the creation 
		/// date and time of the queue table in database
		/// </summary>
		public string OracleCreateDateTime
		{
		      get
		      {
		        if (m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                    {
		          throw new InvalidOperationException();
		        }
                return m_crtDateTime.ToString();
		      }
		}

        /// <summary>
        /// Returns a string which represents the last modified 
        /// date and time of the queue table in database
        /// </summary>
        public string OracleModifyDateTime
		{
		      get
		      {
		        if (m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                    {
		          throw new InvalidOperationException();
		        }
                return m_modDateTime.ToString();
		      }
		}

		#endregion

		#region Public Methods and Properties

		/// <summary>
		/// This method marks the current instance of QueueTable object as
		/// initialized. This method is valid only when the
		/// queue table object is inside Oracle database
		/// </summary>
		/// <remarks>This method does not fetch data from database. It only sets
		/// the state of the object and registers for change notifications of
		/// the contained objects.
		/// </remarks>
        public override void Initialize()
        {
            // This method is valid only if the queue table object is already
            // in database
            if ( m_state == ObjectState.InDatabase )
            {
                // object is now initialized. But note that this method does not
                // refresh the data from database. Initialize only sets the state
                // of object and it's visible data member are valid but not refreshed
                m_isInitialized = true;
                // The delegates make edits to the storage clause or its physical attributes mark
                // this queue table as modified.
                RegisterForChanges();
            }
        }

        /// <summary>
        /// Implements the abstract method from OmoObject class
        /// </summary>
        protected override void DoRefresh()
        {
            // Refresh is rejected for objects never created or not yet initialized, because both
            // queries rely on the stored owner and name.
            if ( m_state == ObjectState.NotInDatabase || m_isInitialized == false )
            {
                throw new InvalidOperationException();
            }

            // Latest attributes must be retrieved from disk
            InitAttributes();

            // Get the latest information from database
            GetDataFromDB();

            // Mark the child objects as unknown so that they will be fetched when
            // they are accessed
            MarkChildObjectsAsNotFetched( false );
        }

		/// <summary>
		/// Create a queue table 
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <param name="multiConsumer">Whether queue table is multiconsumer or single consumer</param>
		/// <param name="secure">Whether queue table is secure</param>
		/// <remarks>
		///	Before calling this method, you should already set all the properties of this queue table object.
		///
		///  If the object is already in database, then <see cref="InvalidOperationException" /> is thrown. User
		///  must first drop the object prior to create it.
		/// </remarks>
        public void Create( bool appendSchemaName, bool multiConsumer, bool secure )
        {
            // Can only create if the object is not created in the database
            if ( m_state == ObjectState.InDatabase )
            {
                throw new InvalidOperationException();
            }

            // Parent should be initialized before this object can be created
            CheckInitializedForParent();

            try
            {
                // The SQL runs before the object is added to the schema and marked as existing. A
                // failed statement therefore leaves the object NotInDatabase and outside the
                // schema collection.
                Utils.ExecuteNonQuery( m_conn, m_queueTableSqlGenerator.GetCreateSQLs( this,  true, appendSchemaName, multiConsumer, secure ), null , false );

                // This has already been checked to make sure that this parent is a Schema object
                Schema parentSchema = m_parent as Schema;

                // Object is created now. So add the object to schema
                // This will add this object to schema's m_dbObjectList collection and set the object
                // state to Initialized
                parentSchema.AddOrReplaceDBObject( this, SchemaObjectType.QueueTable );

                // Set the state of object and set some data members
                ObjectExists();
            }
            catch ( OracleException oe )
            {
                // Only OracleException is wrapped. Other exceptions from SQL generation or the
                // schema update propagate unchanged.
                throw new OmoException( oe );
            }
        }

		/// <summary>
		/// Alter the current queue table to a new set of attributes
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <remarks>
		///	Every time you need to change attributes of an existing QueueTable object, you have to
		///	call this method after you set all the new attributes. In fact if you don't
		///	call this method, new attributes are not applied effectively.
		///
		///	If the object is not already in database, then
		///	this method throws <see cref="InvalidOperationException" />. 
		/// </remarks>
		public void Alter( bool appendSchemaName)
		{
            CheckInitializedOnly();

            // This object should have already been initialized to do alter
            CheckInitializedForParent();

            // An object with no recorded change returns before any SQL is generated or run.
            try
            {
                // See if there is any need for alter
                // Are mandatory elements of table altered
                if ( m_internalState != InternalObjectState.Modified  )
                {
                    // No need to alter
                    return;
                }

                // After success, ObjectExists resets the internal state to Database. The snapshot
                // is then cleared so the next change starts a fresh comparison.
                Utils.ExecuteNonQuery( m_conn, m_queueTableSqlGenerator.GetAlterSQLs( this, true,  appendSchemaName ), null , false );

                // Set the state of object and set some data members since this object is a new instance
                ObjectExists();

                // Set dbAttributes to null since we want to fetch the latest data
                m_dbAttributes = null;
            }
            catch ( OracleException oe )
            {
                throw new OmoException( oe );
            }
        }

        /// <summary>
        /// This method drops a queue table currently held by this instance from the Oracle database. This can throw exception
        /// if the database table is referenced
        /// </summary>
        /// <param name="bappendSchemaName">Whether to append schema name while generating SQLs</param>
        /// <remarks>The
        /// Oracle Server will only drop the queue table if it is not being referenced. After this method
        /// is called, all the attributes of a queue table is discarded and this object's
        /// state is reset to <see cref="ObjectState.NotInDatabase" />. All the properties
        /// are unset. To use the object to create a new queue table using the same or some
        /// other name, you must reset all the properties.
        /// </remarks>
        public void Drop( bool bappendSchemaName)
        {
            RemoveObjectFromDb(bappendSchemaName , false);
        }


        /// <summary>
        /// This method drops a queue table currently held by this instance from the Oracle database even if it is being referenced
        /// </summary>
        /// <param name="bappendSchemaName">Whether to append schema name while generating SQLs</param>
        /// <remarks>After this method
        /// is called, all the attributes of a queue table is discarded and this object's
        /// state is reset to <see cref="ObjectState.NotInDatabase" />. All the properties
        /// are unset. To use the object to create a new queue table using the same or some
        /// other name, you must reset all the properties.
        /// </remarks>
        public void DropForce(bool bappendSchemaName)
        {
            RemoveObjectFromDb(bappendSchemaName, true);
        }

        /// <summary>
        /// Removes the queue table object from database
        /// </summary>
        /// <param name="appendSchemaName">Whether to append schema name while generating SQLs</param>
        /// <param name="force">Whether to drop queue table forcefully</param>
        private void RemoveObjectFromDb( bool appendSchemaName, bool force )
        {
            CheckInitializedIfInDB();

            // This object should be initialized before this can be dropped
            CheckInitializedForParent();

            try
            {
                Utils.ExecuteNonQuery( m_conn, m_queueTableSqlGenerator.GetDropSQLs( this, true, appendSchemaName, force ), null , false );
                // This has already been checked to make sure that this parent is a Schema object
                Schema parentSchema = m_parent as Schema;
                // The object leaves the schema collection only after the drop statement succeeded.
                // ReInitialize then clears the snapshot and detaches the storage clause delegates.
                parentSchema.RemoveDBObject( this, SchemaObjectType.QueueTable );

                // Reinitialize the state of object
                ReInitialize();
            }
            catch ( OracleException oe )
            {
                throw new OmoException( oe );
            }
        }

        /// <summary>
        /// Purges the queue table
        /// </summary>
        /// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
        /// <param name="purgeCondition">Condition to use while purging the table</param>
        /// <param name="block">Whether to block while purging table</param>
        public void Purge( bool appendSchemaName, string purgeCondition, bool block )
        {
            CheckInitializedIfInDB();

            // This object should be initialized before this can be purged
            CheckInitializedForParent();

            try
            {
                // purgeCondition is handed to the generator as given. Nothing here checks it.
                Utils.ExecuteNonQuery( m_conn, m_queueTableSqlGenerator.GetPurgeSQLs( this, true, appendSchemaName, purgeCondition, block ), null , false );
            }
            catch ( OracleException oe )
            {
                throw new OmoException( oe );
            }
      }

		/// <summary>
		/// Get complete SQL for creating this queue table.
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <param name="multiConsumer">Whether queue table is multiconsumer or single consumer</param>
		/// <param name="secure">Whether queue table is secure</param>
		/// <returns>The create SQL statement</returns>
		/// <remarks>
		/// This method does not actually create the queue table. It only generates SQL
		/// statements necessary to create it.
		/// </remarks>
		public string GetCreateSQL( bool appendSchemaName, bool multiConsumer, bool secure)
		{
			CheckInitializedIfInDB();
			return m_queueTableSqlGenerator.GetCreateSQLs( this, false, appendSchemaName, multiConsumer, secure );
		}

		/// <summary>
		/// Get complete SQL for altering this queue table.
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <returns>The alter SQL statement</returns>
		/// <remarks>
		/// This method does not actually alter the queue table. It only generates SQL
		/// statements necessary to alter it.
		/// </remarks>
		public string GetAlterSQL( bool appendSchemaName)
		{
			CheckInitializedIfInDB();
            return m_queueTableSqlGenerator.GetAlterSQLs( this, false,  appendSchemaName );
		}

		/// <summary>
		/// Get complete SQL for dropping this queue table.
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <returns>The drop SQL statement</returns>
		/// <remarks>
		/// This method does not actually drop the queue table. It only generates SQL
		/// statements necessary to drop it.
		/// </remarks>
		public string GetDropSQL( bool appendSchemaName)
		{
			CheckInitializedIfInDB();
            return m_queueTableSqlGenerator.GetDropSQLs( this, false, appendSchemaName, false );
		}

		/// <summary>
		/// Get complete SQL for dropping this queue table forcefully.
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <returns>The drop force SQL statement</returns>
		/// <remarks>
		/// This method does not actually drop the queue table. It only generates SQL
		/// statements necessary to drop it.
		/// </remarks>
		public string GetDropForceSQL( bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_queueTableSqlGenerator.GetDropSQLs( this, false, appendSchemaName, true );
		}

		/// <summary>
		/// Get complete SQL for purging this queue table.
		/// </summary>
		/// <param name="appendSchemaName">Whether to append schema name to names of objects while generating SQL</param>
		/// <returns>The purge SQL statement</returns>
		/// <param name="purgeCondition">Condition to use while purging the table</param>
		/// <param name="block">Whether to block while purging table</param>
		/// <remarks>
		/// This method does not actually purge the queue table. It only generates SQL
		/// statements necessary to purge it.
		/// </remarks>
		public string GetPurgeSQL( bool appendSchemaName, string purgeCondition, bool block )
		{
			CheckInitializedIfInDB();

			return m_queueTableSqlGenerator.GetPurgeSQLs( this, false, appendSchemaName, purgeCondition, block );
		}

		/// <summary>
		/// Refresh all the properties of current QueueTable
		/// </summary>
		public void RefreshAllProperties()
		{
			// This can be done only if queue table is already in database
			CheckInitializedIfInDB();

			// Get data
			GetDataFromDB();

			// Fetch Tablespace name and storage parameters
			FetchStorageParameters();
		}

		/// <summary>
		/// Resets the current attributes to their default values
		/// </summary>
		protected internal void InitAttributes()
		{
            // Reset the current attributes to default values
            m_currAttributes.InitAttributes();
		}

		/// <summary>
		/// Fills attributes of queue table object from the recordset from database
		/// </summary>
		/// <param name="dataRead">
		/// Oracle data reader of ALL_QUEUE_TABLES, USER_QUEUE_TABLES, or
        /// DBA_QUEUE_TABLES</param>
        internal void FillQueueTableData( OracleDataReader dataRead )
        {
            // Column order from ALL_QUEUE_TABLES or USER_QUEUE_TABLES
            //     0  OWNER
            //     1  QUEUE_TABLE
            //     2  TYPE
            //     3  OBJECT_TYPE
            //     4  SORT_ORDER
            //     5  RECIPIENTS
            //     6  MESSAGE_GROUPING
            //     7  COMPATIBLE
            //     8  PRIMARY_INSTANCE
            //     9  SECONDARY_INSTANCE
            //    10  OWNER_INSTANCE
            //    11  USER_COMMENT
            //    12  SECURE  


            // Set the payload type
            object val = dataRead["TYPE"];
            if ( !( val is System.DBNull ) )
            {
                // An unrecognized TYPE leaves m_payloadType at its previous value.
                if ( (string)val == "OBJECT" )
                {
                    m_payloadType = QueuePayloadType.UDT;
                }
                else if ( (string)val == "VARIANT" )
                {
                    m_payloadType = QueuePayloadType.VARIANT;
                }
                else if ( (string)val == "RAW" )
                {
                    m_payloadType = QueuePayloadType.RAW;
                }
            }

            val = dataRead["OBJECT_TYPE"];
            if ( !( val is System.DBNull ) )
            {
                // It may be XML TYPE
                if ( (string)val == "SYS.XMLTYPE" )
                {
                    // This check must stay after the TYPE check. An XMLTYPE payload is reported
                    // with TYPE "OBJECT", and only this step turns the UDT set above into XML.
                    m_payloadType = QueuePayloadType.XML;
                }
                // The object type name is stored for XML payloads too, so m_payloadUDTType is not
                // null for them after a refresh.
                m_payloadUDTType = (string)val;
            }

            val = dataRead["SORT_ORDER"];
            if ( !( val is System.DBNull ) )
            {
                // A sort order not listed here leaves m_sortList unchanged.
                switch ( (string)val )
                {
                    case "PRIORITY":
                        m_sortList = QTSortList.Priority;
                        break;
                    case "ENQUEUE_TIME":
                        m_sortList = QTSortList.EnqueueTime;
                        break;
                    case "COMMIT_TIME":
                        m_sortList = QTSortList.CommitTime;
                        break;
                    case "ENQUEUE_TIME, PRIORITY":
						m_sortList = QTSortList.EP;
                        break;
                    case "PRIORITY, ENQUEUE_TIME":
						m_sortList = QTSortList.PE;
                        break;
                    case "PRIORITY, COMMIT_TIME":
                        m_sortList = QTSortList.PC;
                        break;
                }
            }

            val = dataRead["RECIPIENTS"];
            if ( !( val is System.DBNull ) )
            {
                // Any RECIPIENTS value other than "SINGLE" is taken as multiconsumer.
                if ( (string)val == "SINGLE" )
                {
                    m_multiConsumer = false;
                }
                else
                {
                    m_multiConsumer = true;
                }
            }

			val = dataRead["SECURE"];
			if ( !( val is System.DBNull ) )
			{
				// Only the exact text "YES" marks the table secure.
				if ( (string) val =="YES")
				{
					m_secure = true;
				}
				else
				{
					m_secure = false;
				}
			}

            val = dataRead["MESSAGE_GROUPING"];
            if ( !( val is System.DBNull ) )
            {
                // Any grouping other than "NONE" is taken as transactional.
                if ( (string)val == "NONE" )
                {
                    m_messageGrouping = QTMessageGrouping.None;
                }
                else
                {
                    m_messageGrouping = QTMessageGrouping.Transactional;
                }
            }

            val = dataRead["COMPATIBLE"];
            if ( !( val is System.DBNull ) )
            {
                m_compatible = GetCompatibility( val as string );
            }

            // Get Instance numbers if it is clustered database system
            val = dataRead["PRIMARY_INSTANCE"];
            if ( !( val is System.DBNull ) )
            {
                // Values are written straight into m_currAttributes without SaveDBAttributes, so
                // reading from the database never marks the object modified.
                m_currAttributes.m_primaryInstance = (Decimal)val;
            }

            val = dataRead["SECONDARY_INSTANCE"];
            if ( !( val is System.DBNull ) )
            {
                m_currAttributes.m_secondaryInstance = (Decimal)val;
            }

            val = dataRead["USER_COMMENT"];
            if ( val is System.DBNull )
            {
                // DBNull becomes a null comment, the same as the InitAttributes default.
                m_currAttributes.m_comments = null;
            }
            else
            {
                m_currAttributes.m_comments = (string)val;
            }

            // The dates come from the queue table's row in ALL_OBJECTS.
            m_crtDateTime = dataRead.GetOracleDate(dataRead.GetOrdinal("CREATED"));
            m_modDateTime = dataRead.GetOracleDate(dataRead.GetOrdinal("LAST_DDL_TIME"));
        }

		/// <summary>
		/// Sets all the member variables to their default values
		/// </summary>
		internal override void ReInitialize()
		{
			// Derived class must reset its member variables
			base.ReInitialize();

			// Set privateDBAttributes to null in case it is set
			m_dbAttributes = null;

			// Unregister from child objects
			UnregisterForChanges();
		}

		/// <summary>
		/// Batch initializes all queue tables in the given hash table
		/// </summary>
		/// <param name="hashQueueTables">Hash table of queue tables to refresh</param>
		/// <param name="conn">Connection object</param>
		internal static bool BatchInitialize( Hashtable hashQueueTables, Connection conn, bool useOnlySchemas )
		{
			return QueueTable.BatchRefresh( hashQueueTables, conn, false, useOnlySchemas );
		}

		/// <summary>
		/// Batch refreshes all queue tables in the given hash table
		/// </summary>
		/// <param name="hashQueueTables">Hash table of queue tables to refresh</param>
		/// <param name="conn">Connection object</param>
		internal static bool BatchRefresh( Hashtable hashQueueTables, Connection conn, bool useOnlySchemas )
		{
			return QueueTable.BatchRefresh( hashQueueTables, conn, true, useOnlySchemas );
		}

		/// <summary>
		/// Batch refreshes all queue tables in the given hash table
		/// </summary>
		/// <param name="hashQueueTables">Hash table of queue tables to refresh</param>
		/// <param name="conn">Connection object</param>
		/// <param name="bRefresh">If true, refreshes the queue tables else initializes</param>
		internal static bool BatchRefresh( Hashtable hashQueueTables, Connection conn, bool bRefresh, bool useOnlySchemas )
		{
            // The BatchInitialize path always returns here without querying or setting any flag,
            // so it leaves every queue table unchanged. An empty hash also returns true with no
            // query.
            if ( bRefresh == false || hashQueueTables.Count <= 0 )
            {
                return true;
            }

            OracleDataReader dataRead = null;
			try
			{
				// Build a hash of schemas and a list of names for each schema
				// This is done so that the query will have less number of OR'ed conditions in
				// WHERE clause
				Hashtable hashSchemas = new Hashtable(20);
				// Names are grouped per owner so the WHERE clause tests each owner once with an IN
				// list, instead of OR-ing one owner/name pair per table.
				foreach ( QueueTable qt in hashQueueTables.Values )
				{
					if ( !hashSchemas.ContainsKey( qt.m_ownerSchema ) )
					{
						hashSchemas[qt.m_ownerSchema] = new System.Collections.ArrayList(20);
					}
					
					ArrayList nameArray = hashSchemas[qt.m_ownerSchema] as ArrayList;
					nameArray.Add( qt.m_name );
				}

				// Prepare SQL
				StringBuilder sbWhereClause = new StringBuilder(256);
				ArrayList paramsList = new ArrayList(30);

				// WHERE ( ( OWNER = :OWNER1 ) AND ( NAME IN ( :NAME11, :NAME12, :NAME13, ) ) )
				// OR ( ( OWNER = :OWNER2 ) AND ( NAME IN ( :NAME21 ) ) )

				Utils.completeBatchWhereClause( sbWhereClause, "AAT.OWNER", "AAT.NAME", hashSchemas, paramsList, useOnlySchemas );

				// Get the query
				string query = QueueTableSqlList.GetQueueTableStorageParamsQuery( true, useOnlySchemas );

				// Replace WHERE clause
				query = query.Replace( "<WHERECLAUSE>", sbWhereClause.ToString() );

				// Get the attributes from cursor
				dataRead = Utils.Execute( conn, query, paramsList, true , false , null);

				// Loop thru and get all attributes
				string schName = string.Empty;
				string name = string.Empty;
				QueueTable qt_temp = null;
				// If a table comes back in more than one row, the last row wins because each row
				// overwrites the same fields.
				while ( dataRead.Read() )
				{
					schName = (string)dataRead["OWNER"];
					name = (string)dataRead["NAME"];

					// Rows are matched back by the key "OWNER.NAME", so the caller's hash must use
					// exactly that key format. Rows that match no entry are skipped.
					qt_temp = hashQueueTables[schName + "." + name] as QueueTable;
					if ( qt_temp != null )
					{
						qt_temp.FillStorageParameters( dataRead );
					}
				}

				// Every table is marked fetched and initialized, including tables for which the
				// query returned no row. Those tables keep their previous storage values and will
				// not be queried again by the StorageClause getter.
				foreach ( QueueTable qt in hashQueueTables.Values )
				{
					// Set the flag that storage params were fetched and set "init" to true
					qt.m_bStorageParamsFetched = true;
					qt.m_isInitialized = true;
				}

				return true;
			}
			catch ( OracleException oe )
			{
				throw new OmoException( oe );
			}
			finally
			{
				if ( dataRead != null )
				{
					((System.Data.Common.DbDataReader)dataRead).Close();
					// The reader is closed before disposal, as in FetchStorageParameters.
					dataRead.Dispose();
				}
			}
		}

		/// <summary>
		/// All child objects that belongs to this queue table object are marked
		/// to indicate that they are unknown. 
		/// <para>
		/// If the parameter
		/// fromconnection is true, then meta data of Oracle objects cached in 
		/// cached in MetaData object is removed. Next time that object is instantiated, 
		/// the new data from Oracle Database will be obtained.
		/// </para>
		/// </summary>
		/// <param name="fromConnection">After marking the objects as unknown, should MetaData also be removed from connection level cache</param>
		protected internal override void MarkChildObjectsAsNotFetched( bool fromConnection )
		{
			// Clearing the flag makes the next StorageClause read query the database again.
			m_bStorageParamsFetched = false;

			// Call base class method
			base.MarkChildObjectsAsNotFetched( fromConnection );
		}
	
		/// <summary>
		/// Called when backend object does not exist for this OMO object
		/// </summary>
		/// <param name="throwException">Throws exception if true</param>
		protected internal void ObjectNotExists( bool throwException )
		{
			// Tell OMO that it no longer exists inside database
			ReInitialize();

			// Now that object does not exist anymore, remove the object from Schema's
			// object container for this type
			Schema schema = m_parent as Schema;
			schema.RemoveDBObject( this, SchemaObjectType.QueueTable );

			if ( throwException )
			{
				// The qualified owner.name is the only argument of the OBJECT_DELETED message.
				string [] names = new string[]{Utils.GetQualifiedName( null, this.InternalOwnerSchemaName, this.InternalName, false, true )};
				throw new OmoException( ErrRes.OBJECT_DELETED, names );
			}
		}

		/// <summary>
		/// QueueTable exists
		/// </summary>
		internal virtual void ObjectExists()
		{
			// Tell OMO that it already exists inside database
			m_isInitialized = true;

			// Change the state to indicate that it is in database
			m_state = ObjectState.InDatabase;
			// Database as the internal state means "no pending changes", so Alter does nothing
			// until another property change marks the object Modified.
			m_internalState = InternalObjectState.Database; 
		}

		/// <summary>
		/// Reads the storage parameters of a queue table in database
		/// </summary>
		private void FillStorageParameters( OracleDataReader reader )
		{
		    #region ColumnNames
/*
0 TABLESPACE_NAME
1 BUFFER_POOL
2 LOGGING
3 PCT_FREE
4 PCT_USED
5 INI_TRANS
6 MAX_TRANS
7 FREELISTS
8 FREELIST_GROUPS
9 INITIAL_EXTENT
10 NEXT_EXTENT
11 MIN_EXTENTS
12 MAX_EXTENTS
13 PCT_INCREASE
 */
			#endregion

		    // Following order of columns is assumed
		    // So check for DBNull
			object val = reader["TABLESPACE_NAME"];
			// Columns are looked up by name, so the column-order list above does not constrain the
			// query. A missing column makes GetOrdinal or the indexer throw.
			if ( !( val is DBNull ) )
			{
				m_tableSpaceName = val as string;
			}
			else
			{
				// A NULL tablespace is stored as an empty string, which this class uses to mean
				// the default tablespace.
				m_tableSpaceName = string.Empty;
			}

			val = reader["BUFFER_POOL"];
			if ( !( val is DBNull ) )
			{
				m_storageClause.m_bufferPool = Utils.GetBufferPool( val as string );
				// A buffer pool name that Utils.GetBufferPool does not know is treated as an
				// internal error rather than being ignored.
				if ( (int)m_storageClause.m_bufferPool == Utils.ENTRY_NOT_FOUND )
				{
					throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );
				}
			}

			val = reader["LOGGING"];
			if ( !( val is DBNull ) )
			{
				string temp = val as string;
				if ( temp == "YES" )
				{
					m_storageClause.m_physicalAttrs.Logging = true;
				}
				else if ( temp == "NO" )
				{
					m_storageClause.m_physicalAttrs.Logging = false;
				}
				else
				{
					// Only "YES" and "NO" are expected for LOGGING. Any other text raises an
					// internal error.
					throw new OmoException( ErrRes.OMO_INTERNAL_ERR, null );
				}
			}

            // Get ordinal of the column and fetch the Oracle value
		    int index = reader.GetOrdinal( "PCT_FREE" );
            val = reader.GetOracleValue( index );

            // GetOracleValue is used rather than the indexer so that a NULL column arrives as an
            // OracleDecimal with IsNull set, instead of DBNull. The cast assumes the column is
            // NUMBER.
            OracleDecimal dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_percentFree = dec;
            }
            else
            {
                // -1 marks a column that is NULL in the database. The same convention is used for
                // every numeric storage parameter below.
                m_storageClause.m_percentFree = -1;
            }


		    index = reader.GetOrdinal( "PCT_USED" );
            val = reader.GetOracleValue( index );

            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_percentUsed = dec;
            }
            else
            {
                m_storageClause.m_percentUsed = -1;
            }

            index = reader.GetOrdinal( "INI_TRANS" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_initialTransactions = dec;
            }
            else
            {
                m_storageClause.m_initialTransactions = -1;
            }


            index = reader.GetOrdinal( "MAX_TRANS" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_maxTransactions = dec;
            }
            else
            {
                m_storageClause.m_maxTransactions = -1;
            }

            index = reader.GetOrdinal( "FREELISTS" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_freeLists = dec;
            }
            else
            {
                m_storageClause.m_freeLists = -1;
            }

            index = reader.GetOrdinal( "FREELIST_GROUPS" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_freeListGroups = dec;
            }
            else
            {
                m_storageClause.m_freeListGroups = -1;
            }

            index = reader.GetOrdinal( "INITIAL_EXTENT" );
            val = reader.GetOracleValue( index );
            // DB always gives bytes
            m_storageClause.m_physicalAttrs.InitialExtentUnit = MemoryUnit.Bytes;
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_physicalAttrs.InitialExtent = dec;
            }
            else
            {
                m_storageClause.m_physicalAttrs.InitialExtent = -1;
            }

            index = reader.GetOrdinal( "NEXT_EXTENT" );
            val = reader.GetOracleValue( index );
            // DB always gives bytes
            m_storageClause.m_physicalAttrs.NextExtentUnit = MemoryUnit.Bytes;
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_physicalAttrs.NextExtent = dec;
            }
            else
            {
                m_storageClause.m_physicalAttrs.NextExtent = -1;
            }


            index = reader.GetOrdinal( "MIN_EXTENTS" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_physicalAttrs.MinimumExtents = dec;
            }
            else
            {
                m_storageClause.m_physicalAttrs.MinimumExtents = -1;
            }


            index = reader.GetOrdinal( "MAX_EXTENTS" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_physicalAttrs.MaximumExtents = dec;
            }
            else
            {
                m_storageClause.m_physicalAttrs.MaximumExtents = -1;
            }

            index = reader.GetOrdinal( "PCT_INCREASE" );
            val = reader.GetOracleValue( index );
            dec = (OracleDecimal)val;
            if ( !dec.IsNull )
            {
                m_storageClause.m_physicalAttrs.PercentIncrease = dec;
            }
            else
            {
                m_storageClause.m_physicalAttrs.PercentIncrease = -1;
            }
		}

		/// <summary>
		/// OMO starts maintaining two copies of a database object as soon as
		/// user does an operation to set of properties. This is needed since
		/// Oracle does not chane some of the default values to NULL when user 
		/// resets an attribute to its default value. For example, Minimum extents
		/// with value of 1 is showed as DEFAULT. If user sets it to DEFAULT,
		/// then alter statement should have it as NULL otherwise it would assume
		/// '1' as a numerical value and that would not be appropriate.
		/// Called by internal object when the object has first member data set of the second
		/// version object.
		/// </summary>
		protected override void CloneAttributes()
		{
			// The snapshot holds only primary instance, secondary instance and comment. Storage
			// clause changes are tracked by the delegates instead.
			m_dbAttributes = m_currAttributes.Clone();
		}

		/// <summary>
		/// Handles the deletion of the queue table in the database
		/// </summary>
		/// <param name="throwException">Whether to throw exception</param>
		protected void HandleBackendObjectDeletion( bool throwException )
		{
            // Remove this queue table from Schema
            Schema schema = m_parent as Schema;
            schema.RemoveDBObject( this, SchemaObjectType.QueueTable );

            // Reinitialize the state of object
            ReInitialize();

            if ( throwException )
            {
                // An exception must be thrown
                int [] values = new int[]{ErrRes.OBJECT_DELETED};
                // Same OBJECT_DELETED message as ObjectNotExists, but the object is removed from
                // the schema before it is reinitialized.
                string [] names = new string[]{Utils.GetQualifiedName( null, this.InternalOwnerSchemaName, this.InternalName, false, true )};
                throw new OmoException( values[0], names );
            }
        }

		/// <summary>
		/// Get the data from database
		/// </summary>
		private void GetDataFromDB()
		{
			OracleDataReader	dataRead = null;
			try
			{
				// User may change the name of the queue table and in that case, we will not be able 
				// to fetch the data. So update member values with data from Oracle
				int cnt = 0;

				// Get the data from all_queue_tables
				string query = QueueTableSqlList.GetQueueTableRefreshQuery();

				// Assign parameters
				ArrayList paramsList = new ArrayList();
                paramsList.Add( new OracleParameter( "OWNER", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input ) );
                paramsList.Add( new OracleParameter( "NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input ) );

				dataRead = Utils.Execute( m_conn, query, paramsList, true, false , null);
				string oldSchemaName = m_ownerSchema;
				string oldQueueTableName = m_name;

				// Get the attributes from cursor
				while ( dataRead.Read() )
				{
					// Each row overwrites the previous one. cnt only serves to detect the
					// not-found case.
					FillQueueTableData( dataRead );
					cnt++;
				}

				// ObjectNotExists(true) always throws, so the steps after this if/else run only
				// when at least one row was found.
				if ( cnt == 0 )
				{
					// Queue table not found in database
					ObjectNotExists( true );
				}
				else
				{
					// Queue table found in database. Tell schema and internal that it exists
					// This call will remove and re-enter the queue table into schema's collection
					// if the names/owner are changed in database after refresh
					Schema schema = m_parent as Schema;
					// The schema is given the names captured before the read so it can re-key its
					// collection if owner or name differ.
					schema.NameOwnerChanged( this, oldSchemaName, oldQueueTableName, SchemaObjectType.QueueTable );
					ObjectExists();
				}

				// Clearing the snapshot makes the values just read the new baseline. The next
				// property change clones them again.
				m_dbAttributes = null;

				// Register for change notifications
				RegisterForChanges();
			}
			catch( OracleException oe )
			{
				throw new OmoException( oe );
			}
			finally
			{
				if ( dataRead != null )
				{
					// Only Dispose is called here, unlike the storage queries, which close the
					// reader first.
					dataRead.Dispose();
				}
			}
		}

        // Gets the compatibility from the version string
        private QTCompatible GetCompatibility( string version )
        {
            // EightZero is the result whenever the trimmed version matches none of the three known
            // compatibility strings.
            QTCompatible compat = QTCompatible.EightZero;

            // Remove last '.'
            string str = version.Substring( 0, version.LastIndexOfAny( ".".ToCharArray() ) );

            // Everything after the last '.' is cut off before comparing, so "8.1.3" is compared as
            // "8.1". A version with no '.' makes LastIndexOfAny return -1, and Substring then
            // throws ArgumentOutOfRangeException, so callers must pass a dotted version.
            if ( str.CompareTo( Utils.GetQTCompatible( QTCompatible.EightZero ) ) == 0 )
            {
                compat = QTCompatible.EightZero;
            }
            else if ( str.CompareTo( Utils.GetQTCompatible( QTCompatible.EightOne ) ) == 0 )
            {
                compat = QTCompatible.EightOne;
            }
            else if ( str.CompareTo( Utils.GetQTCompatible( QTCompatible.TenZero ) ) == 0 )
            {
                compat = QTCompatible.TenZero;
            }

            // Return it
            return compat;
        }

		/// <summary>
		/// Registers for change notifications from objects contained in this queue table
		/// </summary>
		private void RegisterForChanges()
		{
			// Storage clause
			m_storageClause.RegisterDelegate( new ObjectAltered(this.ContainedObjectAltered) );
			m_storageClause.m_physicalAttrs.RegisterDelegate( new ObjectAltered(this.ContainedObjectAltered) );
		}
		
		/// <summary>
		/// Unregister for change notifications from objects contained in this queue table
		/// </summary>
		private void UnregisterForChanges()
		{
			// Storage clause
			m_storageClause.UnRegisterDelegate();
			m_storageClause.m_physicalAttrs.UnRegisterDelegate();
		}

		#region Delegates

		/// <summary>
		/// This method gets invoked whenever a contained object is modified. It is 
		/// responsible to change the state of this parent object to modified.
		/// This tells the object to save its persistent properties to database so that
		/// subsequest alter will show change correctly
		/// </summary>
		private void ContainedObjectAltered()
		{
            // If this object is in database, then only we should save the data
            if ( m_state == ObjectState.InDatabase )
			{
				// Changes to a not-yet-created object are ignored here, because Create sends every
				// property anyway.
				this.SaveDBAttributes( InternalObjectState.Modified );
			}
		}

		#endregion
		
		/// <summary>
		/// Get the storage parameters for this queue table.
		/// </summary>
		internal void FetchStorageParameters()
		{
			// This can be done only if queue table object is in database
			if ( m_state == ObjectState.NotInDatabase )
			{
				// No query is made for an object not yet created, and the fetched flag stays
				// false. The storage clause therefore keeps whatever the user set before Create.
				return;
			}

			OracleDataReader dataRead = null;
			try
			{
				ArrayList cmdPars = new ArrayList(2);

				// Prepare Parameters
				cmdPars.Add( new OracleParameter( "NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input ) );
                // NAME is added before OWNER here, while GetDataFromDB adds OWNER first. If the
                // command binds by position, each list must follow its own query's placeholder
                // order.
                cmdPars.Add( new OracleParameter( "OWNER", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input ) );

				// Get the query
				string query = QueueTableSqlList.GetQueueTableStorageParamsQuery(false, false);

				dataRead = Utils.Execute( m_conn, query, cmdPars, true , false , null);

				// Loop thru and get the storage parameters
				while ( dataRead.Read() )
				{
					// Get the storage parameters
					FillStorageParameters( dataRead );
				}

				// This is set even when no row was read, in which case the storage clause keeps
				// its previous contents.
				m_bStorageParamsFetched = true;
			}
			catch ( OracleException oe )
			{
				throw new OmoException( oe );
			}
			finally
			{
				if ( dataRead != null )
				{
					((System.Data.Common.DbDataReader)dataRead).Close();
					dataRead.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// Defines the set of attributes of queue table and their values at any given point of time.
		/// </summary>
		internal class QueueTableAttributes
		{
			/// <summary>
			/// The primary instance
			/// </summary>
			internal Decimal m_primaryInstance;

			/// <summary>
			/// The secondary instance
			/// </summary>
			internal Decimal m_secondaryInstance;

			/// <summary>
			/// Comment
			/// </summary>
			internal string m_comments;

			internal QueueTableAttributes()
			{
				// Set default values
				InitAttributes();
			}

			/// <summary>
			/// Create a copy of the current set of attributes
			/// </summary>
			/// <returns>QueueTableAttributes object with current set of attributes</returns>
			internal QueueTableAttributes Clone()
			{
				// The constructor sets defaults that the three copies below overwrite, so the
				// clone matches the source field for field.
				QueueTableAttributes attr = new QueueTableAttributes();
				attr.m_primaryInstance = this.m_primaryInstance;
				attr.m_secondaryInstance = this.m_secondaryInstance;
				attr.m_comments = this.m_comments;
				return attr;
			}

            /// <summary>
            /// Set all the attributes to their default values
            /// </summary>
            protected internal void InitAttributes()
            {
                // -1 marks an instance number that was never set, the same marker used for NULL
                // storage values.
                m_primaryInstance = -1;
                m_secondaryInstance = -1;
                m_comments = null;
            }
        }
    }
}
