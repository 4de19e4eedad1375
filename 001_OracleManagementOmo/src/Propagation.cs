namespace Oracle.Management.Omo
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;
	using Oracle.DataAccess.Client;
	using Oracle.DataAccess.Types;

	/// <summary>
	/// <para>
	///   The class for <i>propagation</i>:
	///   In an advanced queuing system with 'persistent' queues, it is possible to
	///   propagate messages from one queue to another. This similates interaction
	///   between 'brokers' on which the queues exist.
	///   Note that instanciation of this object does not result in a record inserted into
	///   the database. To create the object, persistent data must be saved by calling
	///   <see cref="Queue.Alter"/>
	///   on the parent Queue object. This also results in the record being committed to the database.
	///   The object is only fetched from the database, once requested.
	/// </para>
	/// </summary>  
	public class Propagation : OmoObject
	{
		/// <summary>
		/// <para>
		/// Gets or sets the start time of the propagation.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// A starting time at which propagation should commence.
		/// This may only be set when instanciating a new object in the
		/// Database
		/// </para>
		/// </value>
		public DateTime? StartTime
		{
			get 
			{
				return m_startTime; 
			}
			// The start time is fixed once the schedule exists in the database. It can only be
			// given before creation.
			set 
			{
				// setting of the start time is possible only when
				// a new object is being created in the database.
				if (m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				m_startTime = value;
			}
		}
		/// <summary>
		/// The destination queue for the propagation object
		/// </summary>
		public string DestinationQueue
		{
			get
			{
				// the queue will be available only when the object
				// is fetched from the database or has been saved
				// into the database.
				return m_currAttributes.m_destinationQueue;
			}
			set
			{
				CheckInitializedIfInDB();

				// Assigning the same value does not go through SaveDBAttributes, so the object is
				// not marked Modified. SaveDBAttributes runs before the assignment so that it
				// still sees the old value.
				if (m_currAttributes.m_destinationQueue != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_destinationQueue = value;
				}
			}
		}

		/// <summary>
		/// The destination DB for the <i>new</i> propagation object
		/// The database is the database where the queue lives.
		/// </summary>
		public string DestinationDB
		{
			get
			{
				// the queue will be available only when the object
				// is fetched from the database or is created new and
				// has not been saved into the database.
				// this differs from the Source object in that
				// this attribute may not be set when the propagation
				// object is created in the database
				return m_destinationDb;
			}
			// The destination database cannot be changed on an object already in the database, and
			// null is always rejected.
			set
			{
				// object is saved in the database as a new object
				// it must be refreshed to get the latest destination
				// queue name and name of its database
				if (value == null || m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				m_destinationDb = value;
			}
		}


		/// <summary>
		/// The duration for the propagation object
		/// </summary>
		public int Duration
		{
			get
			{
				return m_currAttributes.m_duration;
			}
			// Unlike DestinationQueue, this setter marks the object Modified even when the new
			// value equals the old one. NextTime and Latency do the same.
			set
			{
				CheckInitializedIfInDB();
				SaveDBAttributes(InternalObjectState.Modified);
				m_currAttributes.m_duration = value;
			}
		}
		/// <summary>
		/// The next time for the propagation object
		/// </summary>
		public string NextTime
		{
			get
			{
				return m_currAttributes.m_nextTime;
			}
			set
			{
				CheckInitializedIfInDB();
				SaveDBAttributes(InternalObjectState.Modified);
				m_currAttributes.m_nextTime = value;
			}
		}
		/// <summary>
		/// The latency for the propagation object
		/// </summary>
		public int Latency
		{
			get
			{
				return m_currAttributes.m_latency;
			}
			set
			{
				CheckInitializedIfInDB();
				SaveDBAttributes(InternalObjectState.Modified);
				m_currAttributes.m_latency = value;
			}
		}

		/// <summary>
		/// The enabled state of the propagation object. The value is true
		/// for the propagation object that has been enabled and is false if the
		/// object has been disabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return m_isEnabled;
			}
		}

		/// <summary>
		/// Overridden method from base class
		/// </summary>
		internal override void ReInitialize()
		{
			// Dropping the snapshot means GetAlterSQLs emits no parameters until attributes are
			// saved again.
			base.ReInitialize();
			m_dbAttributes = null;
		}

		/// <summary>
		/// Extract child attributes from the given dataReader.
		/// </summary>
		/// <param name="dataRead">
		/// The dataReader that is to be extracted from
		/// </param>
		/// <param name="bDbaTable"></param>
		internal void FillPropagationData(OracleDataReader dataRead, bool bDbaTable)
		{
			// Each column is read from one row of a queue schedules view. A DBNull column leaves
			// the field's previous value in place.
			string qname = string.Empty;
			string destination = string.Empty;

			// extract name of queue
			object val = dataRead["QNAME"];
			if (! (val is DBNull) )
			{
				qname = (string) val;
			}

			// extract destination. The following is the destination
			// from type all_queue_schedules:
			// "A" "B"@"DB_LINK"
			val = dataRead["DESTINATION"];
			if (! (val is DBNull))
			{
				// separate out dest queue and dest DB
				destination = (string) val;
				FillDestQAndDestDB(destination);
			}
			
			// The object's name is the source queue plus '@' plus the raw destination. For
			// example, QNAME Q1 with DESTINATION "A"."B"@"DB_LINK" gives Q1@"A"."B"@"DB_LINK". A
			// null destination leaves the name ending in '@'.
			m_name = qname + '@' + destination;

			// extract the starting time.
			val = dataRead["START_DATE"];
			if (! (val is DBNull) )
			{
				DateTime? oraDateTime;
				// For connections newer than v102, START_DATE is read as TIMESTAMP WITH TIME ZONE,
				// otherwise as DATE. In both cases only whole seconds are kept, and the zone
				// offset is dropped.
				if (m_conn.DBVersion > DatabaseVersion.Ora10gR2)
				{
					OracleTimeStampTZ dt = dataRead.GetOracleTimeStampTZ(dataRead.GetOrdinal("START_DATE"));
					oraDateTime = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
				}
				else
				{
					OracleDate dt = dataRead.GetOracleDate(dataRead.GetOrdinal("START_DATE"));
					oraDateTime = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
				}


				if (oraDateTime.HasValue)
				{
					m_startTime = oraDateTime;
				}
			}

			// extract the propagation window.
			val = dataRead["PROPAGATION_WINDOW"];
			if (! (val is DBNull) )
			{
				m_currAttributes.m_duration = Convert.ToInt32(val);
			}

			// extract the latency value.
			val = dataRead["LATENCY"];
			if (! (val is DBNull) )
			{
				m_currAttributes.m_latency = Convert.ToInt32(val);
			}
			// extract the next_time attribute.
			val = dataRead["NEXT_TIME"];
			if (! (val is DBNull) )
			{
				m_currAttributes.m_nextTime = (string) val;
			}

			// extract the disabled flag for the schedule.
			val = dataRead["SCHEDULE_DISABLED"];
			if (! ( val is DBNull) )
			{
				// Only "Y" means the schedule is disabled. Any other non-null value counts as
				// enabled.
				if ((string)val == "Y")
				{
					m_isEnabled = false;
				}
				else
				{
					m_isEnabled = true;
				}
			}

			// extract the owner schema of the schedule.
			if (bDbaTable)
			{
				// Only the DBA view query selects a SCHEMA column. For the ALL view the owner is
				// taken from the parent queue instead.
				val = dataRead["SCHEMA"];
				if (! ( val is DBNull) )
				{
					m_ownerSchema = (string)val;
				}
			}
			else
			{
				m_ownerSchema = m_parent.m_ownerSchema;
			}
		}

		/// <summary>
		/// A private method that extracts the dest queue and the
		/// dest DB name from the DESTINATION attribute in ALL_QUEUE_SCHEDULES
		/// </summary>
		/// <param name="destination">
		/// The destination value extracted from ALL_QUEUE_SCHEDULES table.
		/// </param>
		private void FillDestQAndDestDB(string destination)
		{
			// The pattern expects a quoted owner and queue name joined by '.', then '@' and the
			// link. For example, "A"."B"@"DB_LINK" gives QNAME "A"."B" and DBLINK "DB_LINK". A
			// value without that shape is taken as the database name only, and the destination
			// queue is left unchanged.
			string unquotedQName = "(?<QNAME>\\\".*\\\"[.]\\\".*\\\")@(?<DBLINK>.*)"; 
			Match mat = Regex.Match(destination, unquotedQName);

			// if destination is for remote queue
			if (mat.Success)
			{
				m_destinationDb = mat.Groups["DBLINK"].Value;
				m_currAttributes.m_destinationQueue = mat.Groups["QNAME"].Value;
			}

				// else destination is for local queue
			else
			{
				// destination value is simply DB name
				m_destinationDb = destination;
			}
		}
		#region CONSTRUCTORS
		/// <summary>
		/// The connection, schema and owner schema are copied from the parent queue, so every
		/// propagation belongs to the same owner as its source queue.
		/// </summary>
		public Propagation(Queue q) : base(TypeOfDatabaseObject.Propagation)
		{
			if (q == null)
			{
				throw new ArgumentNullException();
			}

			m_parent = q;
			m_conn = q.m_conn;
			m_schema = q.m_schema;
			m_ownerSchema = q.OwnerSchemaName;

			// Initialize the SQL generator
			if (m_propagationSqlGenerator == null)
			{
				// The generator is static and created on first construction, so all Propagation
				// instances share one builder.
				m_propagationSqlGenerator = new PropagationSqlGenerator();
			}

			// Initialize the Propagation Attributes
			m_currAttributes = new PropagationAttributes();
		}
		#endregion
		/// <summary>
		/// Overridden function called from parent class to Initialize this instance
		/// </summary>
		public override void Initialize()
		{
			//	Propagation objects may only be initialized if 
			//  they are an object in database
			if (m_state == ObjectState.InDatabase)
			{
				// A propagation that has not yet been saved stays uninitialized, so
				// CheckInitializedIfInDB does not demand a fetch for it.
				m_isInitialized = true;
			}
		}

		#region BASE CLASS PROTECTED MEMBERS

		/// <summary>
		/// Overridden function to perform refresh of the propagation child object
		/// The object is refreshed by calling the refresh method on the Queue object
		/// </summary>
		protected override void DoRefresh()
		{
			CheckInitializedOnly();


			// since a refresh is done on the 
			// Queue objects' child, we reset the
			// refresh child state on the Queue object
			// so that a refresh will result in the child
			// object being refreshed
			((Queue)m_parent).m_bPropagationsFetched = false;
			// Clearing the fetched flag first makes the Propagations indexer reload from the
			// database. The lookup key is the name passed through Utils.AddQuotes. If no schedule
			// is found, the object is reinitialized and OBJECT_DELETED is thrown.
			if (((Queue)m_parent).Propagations[Utils.AddQuotes(m_name)] == null)
			{
				ObjectNotExists(true);
			}
		}
		#endregion

		#region SQL GENERATION METHODS
		/// <summary>
		/// Returns the SQL for creation of the object.
		/// </summary>
		/// <param name="checkRequired">
		/// Whether to check for required members for this method, not supported for Propagation class.
		/// </param>
		/// <param name="appendSchemaName">
		/// Boolean variable to indicate whether owner name to be appended to object identifier
		/// </param>
		/// <returns>SQL string for object creation</returns>
		public string GetCreateSQL(bool checkRequired, bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_propagationSqlGenerator.GetCreateSQLs(
				this,
				checkRequired, appendSchemaName);
		}

		/// <summary>
		/// Returns the SQL for altering the object.
		/// </summary>
		/// <param name="checkRequired">
		/// Whether to check for required members for this method, not used here.
		/// </param>
		/// <param name="appendSchemaName">
		/// Boolean variable to indicate whether owner name to be appended to object identifier
		/// </param>
		/// <returns>
		/// SQL for object altering if the object has been modified
		/// </returns>
		public string GetAlterSQL(bool checkRequired, bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_propagationSqlGenerator.GetAlterSQLs(this, checkRequired, appendSchemaName);
		}

		/// <summary>
		/// Returns the SQL for dropping the object.
		/// </summary>
		/// <param name="checkRequired">
		/// Whether to check for required members for this method.
		/// </param>
		/// <param name="appendSchemaName">
		/// Boolean variable to indicate whether owner name to be appended to object identifier
		/// </param>
		/// <returns>SQL string for object dropping</returns>
		public string GetDropSQL(bool checkRequired, bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_propagationSqlGenerator.GetDropSQLs(this, checkRequired, appendSchemaName);
		}

		/// <summary>
		/// Returns the SQL for enabling the propagaiton object. The object should have been
		/// created in database by now
		/// </summary>
		/// <param name="checkRequired">
		/// Whether to perform a check on required parameters (not supported in Propagation).
		/// </param>
		/// <param name="appendSchemaName">
		/// Boolean variable to indicate whether owner name to be appended to object identifier
		/// </param>
		/// <returns>
		/// SQL for enabling the object
		/// </returns>
		public string GetEnableSQL(bool checkRequired, bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_propagationSqlGenerator.GetEnableSQLs(this,checkRequired, appendSchemaName);
		}

		/// <summary>
		/// Returns the SQL for disabling the propagaiton object, after  the object has been
		/// created in database.
		/// </summary>
		/// <param name="checkRequired">
		/// Whether to perform a check on required parameters (not supported in Propagation).
		/// </param>
		/// <param name="appendSchemaName">
		/// Boolean variable to indicate whether owner name to be appended to object identifier
		/// </param>
		/// <returns>
		/// SQL for disabling the object
		/// </returns>
		public string GetDisableSQL(bool checkRequired, bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_propagationSqlGenerator.GetDisableSQLs(this,checkRequired, appendSchemaName);
		}
		#endregion


		#region INTERNAL METHODS
		/// <summary>
		/// Method to reinitialize the object.
		/// </summary>
		protected internal void ObjectNotExists(bool throwException)
		{
			// The object is reset before the throw, so it is left without a database snapshot even
			// when the exception propagates.
			ReInitialize();

			if (throwException)
			{
				string[] prms = new string[]{Utils.GetQualifiedName(null, InternalOwnerSchemaName,
					InternalName, false,true)};
				throw new OmoException(ErrRes.OBJECT_DELETED,prms);
			}
		}

		internal virtual void ObjectExists()
		{
			m_isInitialized = true;
			m_state = ObjectState.InDatabase;
			m_internalState = InternalObjectState.Database;
		}

		protected internal void InitAttributes()
		{
			m_currAttributes.InitAttributes();
		}

		protected override void CloneAttributes()
		{
			m_dbAttributes = m_currAttributes.Clone();
		}

		/// <summary>
		/// This sets exactly the same three states as ObjectExists.
		/// </summary>
		protected void SetStates()
		{
			m_isInitialized = true;
			m_state = ObjectState.InDatabase;
			m_internalState = InternalObjectState.Database;
		}
		#endregion

		#region INTERNAL PROPERTIES

		internal class PropagationAttributes
		{
			internal PropagationAttributes()
			{
				// set the default values for this class members
				this.InitAttributes();
			}
			/// <summary>
			/// Clone copies only the alterable attributes. Start time, destination database and the
			/// enabled flag live on the Propagation itself and are not part of the snapshot.
			/// </summary>
			internal PropagationAttributes Clone()
			{
				PropagationAttributes newPropAttribs = new PropagationAttributes();
				newPropAttribs.m_destinationQueue = m_destinationQueue;
				newPropAttribs.m_duration = m_duration;
				newPropAttribs.m_nextTime = m_nextTime;
				newPropAttribs.m_latency = m_latency;
				return newPropAttribs;
			}

			internal string m_destinationQueue;
			/// <summary>
			/// -1 means "not set". The generator leaves duration and latency out of
			/// SCHEDULE_PROPAGATION when they hold -1.
			/// </summary>
			internal int m_duration = -1;
			internal string m_nextTime;
			internal int m_latency = -1;

			protected internal void InitAttributes()
			{
				m_duration = -1;
				m_nextTime = null;
				m_latency = -1;
				m_destinationQueue = null;
			}
		}

		/// <summary>
		/// The current propagation attributes
		/// </summary>
		internal PropagationAttributes m_currAttributes;

		/// <summary>
		/// The propagation attributes of a saved propagation
		/// </summary>
		internal  PropagationAttributes m_dbAttributes;
		#endregion

		#region INTERNAL VARIABLES
		private string m_destinationDb;
		private bool m_isEnabled;
		private DateTime? m_startTime = null;

		internal static PropagationSqlGenerator m_propagationSqlGenerator = null;
		#endregion
	}
}
