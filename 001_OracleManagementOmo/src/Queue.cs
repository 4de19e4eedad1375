using System;
using System.Data;
using System.Text;
using Oracle.DataAccess.Client;
using System.Collections;

namespace Oracle.Management.Omo
{
    public partial class Queue : OmoObject, IOracleDrop
    {
        #region Private Members ---------------------------------------------------------

        // Type of queue
        private QType         m_queueType  = QType.Default;

        // Queue Table name
        private string         m_queueTableName;   // No Default

        // The attributes collection
        internal QueueAttributes m_currAttributes;
        internal QueueAttributes m_dbAttributes;

        // The associated child objects
        private PropagationCollection	 m_propagations;
        private SubscriberCollection	 m_subscribers;

        // enqueue_enabled
        private bool m_enqueueEnabled;
        // dequeue_enabled
        private bool m_dequeueEnabled;

        // Whether the child objects have been fetched from the DB
        internal bool m_bPropagationsFetched;
        internal bool m_bSubscribersFetched;
        internal bool m_bSubscriberRulesFetched;

        // Keeps track of whether to return subscriber rule information 
        // when the permissions are granted
        private bool m_fetchRuleInfo = true;

        // instance of the QueueSQLGenerator.
        internal static QueueSQLGenerator m_queueSqlGenerator;

        #endregion

        #region Public Properties -------------------------------------------------------

        public bool EnqueueEnabled
        {
            get
            {
                return m_enqueueEnabled;
            }
        }

        public bool DequeueEnabled
        {
            get
            {
                return m_dequeueEnabled;
            }
        }

        // Gets and sets the queue type
        public QType QueueType
        {
            get
            {
                return m_queueType;
            }

            set
            {
                // The queue type can only be set before the queue exists in the database.
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                m_queueType = value;
            }
        }

        // Gets and sets the queue table name for the queue
        public string QueueTableName
        {
            get
            {
                return m_queueTableName;
            }
            set
            {
                // A null or empty name throws ArgumentNullException. The name is stored in the
                // form required by the connection's PreserveCase setting.
                if (value == null || value.Length == 0)
                    throw new ArgumentNullException();

                // The queue table cannot be changed once the queue exists in the database.
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                m_queueTableName = Utils.DBFormattedString(value, m_conn.PreserveCase);
            }
        }

        // Gets and sets the max number of retries
        public double MaxRetries
        {
            get
            {
                return m_currAttributes.m_maxRetries;
            }
            set
            {
                // -1 is the unset default from InitAttributes. Negative values are rejected, so a
                // property cannot be returned to unset through this setter.
                if (value < 0)
                    throw new InvalidOperationException();

                CheckInitializedIfInDB();

                if (m_currAttributes.m_maxRetries != value)
                {
                    // The snapshot is saved before the assignment, so m_dbAttributes keeps the
                    // pre-change value. This runs only when the value actually differs.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_maxRetries = value;
                }
            }
        }

        // Gets and sets the retention time
        public double RetentionTime
        {
            get
            {
                return m_currAttributes.m_retentionTime;
            }
            set
            {
                // Positive infinity is accepted and corresponds to FOREVER retention.
                if (value < 0)
                    throw new InvalidOperationException();

                CheckInitializedIfInDB();

                if (m_currAttributes.m_retentionTime != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_retentionTime = value;
                }
            }
        }

        // Gets and sets the retry delay
        public double RetryDelay
        {
            get
            {
                return m_currAttributes.m_retryDelay;
            }
            set
            {
                if (value < 0)
                    throw new InvalidOperationException();

                CheckInitializedIfInDB();

                if (m_currAttributes.m_retryDelay != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_retryDelay = value;
                }
            }
        }

        // Gets and sets the comment
        public string Comment
        {
            get
            {
                return m_currAttributes.m_comments;
            }

            set
            {
                CheckInitializedIfInDB();

                if (m_currAttributes.m_comments != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_comments = value;
                }
            }
        }

        // Gets the propagation object
        public PropagationCollection Propagations
        {
            get
            {
                // For a queue in the database, the collection is loaded lazily on first access. A
                // new queue returns the local collection without querying.
                if (m_state == ObjectState.InDatabase)
                {
                    if (m_isInitialized == false)
                        throw new InvalidOperationException();

                    // fetch the propagations from the DB
                    if (m_bPropagationsFetched == false)
                            BuildPropagationCollection();
                }

                return m_propagations;
            }
        }

        // Gets the subscriber object
        public SubscriberCollection Subscribers
        {
            get
            {
                // The subscriber collection is loaded lazily in the same way as propagations.
                if (m_state == ObjectState.InDatabase)
                {
                    if (m_isInitialized == false)
                        throw new InvalidOperationException();

                    // fetch the subscribers from the DB
                    if (m_bSubscribersFetched == false)
                        BuildSubscribersCollection();
                }

                return m_subscribers;
            }
        }

        #endregion

        #region Constructors ------------------------------------------------------------

        public Queue(Schema paramSchema) : base(SchemaObjectType.Queue, TypeOfDatabaseObject.Queue)
        {
	        if (paramSchema == null)
		        throw new ArgumentNullException();

            m_parent = paramSchema;
	        m_conn = m_parent.m_conn;
            m_schema = m_parent.m_schema;
            m_ownerSchema = m_parent.OwnerSchemaName;

            // create new instance of the Queue SQL Generator once
            if (m_queueSqlGenerator == null)
                m_queueSqlGenerator = new QueueSQLGenerator();

            m_currAttributes = new QueueAttributes();

            // initializing the available privileges.
            // to see what privileges are available on queue. Add here. 
            m_availablePrivilegeList8i.Add("ENQUEUE");
            m_availablePrivilegeList8i.Add("DEQUEUE");
            m_availablePrivilegeList9iTo11g.Add("ENQUEUE");
            m_availablePrivilegeList9iTo11g.Add("DEQUEUE");

            // create new collection of the Propagation and Subscriber object type.
            m_propagations = new PropagationCollection(m_conn.PreserveCase);
            m_subscribers = new SubscriberCollection(m_conn.PreserveCase);
        }
        #endregion
        #region Public Methods ----------------------------------------------------------

        // marks the object as initialized if it exists in the database
        public override void Initialize()
        {
            if (m_state == ObjectState.InDatabase)
                m_isInitialized = true;
        }

        // Refresh the existing OmoObject
        protected override void DoRefresh()
        {
            // Attributes are reset to their unset defaults (-1, Default type, null table name)
            // before reloading, so null columns do not keep stale values.
            if ((m_state == ObjectState.NotInDatabase) || (m_isInitialized == false))
                throw new InvalidOperationException();

            InitAttributes();

            // Get the database object
            GetDataFromDB();
            // Child collections are marked unfetched, so the next access to Propagations or
            // Subscribers queries them again.
            MarkChildObjectsAsNotFetched(false);
        }

        // Refresh all the Properties of the object 
        public void RefreshAllProperties()
        {
            CheckInitializedIfInDB();

            // Get the database object
            GetDataFromDB();

            // Get the child collections
            BuildPropagationCollection();
            BuildSubscribersCollection();

            // Rules are attached to loaded subscribers, so there is nothing to fetch when none
            // exist.
            if (m_subscribers.Count > 0)
                FetchSubscriberRules();
        }

        // Create the queue in the DB, with the information in the 
        // current object
        public void Create(bool appendSchemaName)
        {
            if (m_state == ObjectState.InDatabase)
                throw new InvalidOperationException();

            CheckInitializedForParent();

            try
            {
                // create the queue in the DB and update the current object's status
                string strSqlCommands = m_queueSqlGenerator.GetCreateSQLs(this, true, appendSchemaName);
                Utils.ExecuteNonQuery(m_conn, strSqlCommands);

                // If not done so far, set the parent to the schema object with name as the one assigned in the DDL script 
                // otherwise just change the name of the queue
                (m_parent as Schema).AddOrReplaceDBObject(this, SchemaObjectType.Queue);

                ObjectExists();
                // since this object is being created in the database, none of its properties , child objects, etc
                // are available in the DB
                m_bPropagationsFetched = true;
                m_bSubscribersFetched = true;
                m_bSubscriberRulesFetched = true;
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void Alter(bool appendSchemaName)
        {
            CheckInitializedOnly();
            CheckInitializedForParent();

            try
            {
                // Only the setters mark the object Modified. Without a change, no SQL is executed.
                if (m_internalState != InternalObjectState.Modified)
                    return;

                // Generate the SQL statement for the alter command,
                // This code does not set the parent for this object, because the previous and the new objects are supposed to be the same object
                string strSqlCommands = m_queueSqlGenerator.GetAlterSQLs(this, true, appendSchemaName);
                Utils.ExecuteNonQuery(m_conn, strSqlCommands);

                // Mark the current object as existing in the database
                ObjectExists();
                // re-init the DB attributes so that any changes before the next save tracks the database values again
	            m_dbAttributes = null;
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void Start(bool appendSchemaName, bool enqueue, bool dequeue)
        {
            CheckInitializedOnly();
            CheckInitializedForParent();

            try
            {
                string strSqlCommands = m_queueSqlGenerator.GetStartSQLs(this, true, appendSchemaName, enqueue, dequeue);
                Utils.ExecuteNonQuery(m_conn, strSqlCommands);
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void Stop(bool appendSchemaName, bool enqueue, bool dequeue, bool wait)
        {
            CheckInitializedOnly();
            CheckInitializedForParent();

            try
            {
                string strSqlCommands = m_queueSqlGenerator.GetStopSQLs(this, true, appendSchemaName, enqueue, dequeue, wait);
                Utils.ExecuteNonQuery(m_conn, strSqlCommands);
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void Drop(bool appendSchemaName)
        {
            CheckInitializedOnly();
            CheckInitializedForParent();

            try
            {
                // Drop this Queue
                string strSqlCommands = m_queueSqlGenerator.GetDropSQLs(this, true, appendSchemaName);
                // The queue is detached from its schema and reset only after the drop succeeds.
                Utils.ExecuteNonQuery(m_conn, strSqlCommands);

                // Remove the backward Link
                (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Queue);

                // Make sure this object is not being used now by the App, however the GC
                // can only free up this object at a later time, whenever it is free to do so
                ReInitialize();
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public string GetCreateSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return m_queueSqlGenerator.GetCreateSQLs(this, false, appendSchemaName);
        }

        public string GetAlterSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_queueSqlGenerator.GetAlterSQLs(this, false, appendSchemaName);
        }

        public string GetDropSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_queueSqlGenerator.GetDropSQLs(this, false, appendSchemaName);
        }

        public string GetStartSQL(bool appendSchemaName, bool enqueue, bool dequeue)
        {
            CheckInitializedIfInDB();
            return m_queueSqlGenerator.GetStartSQLs(this, false, appendSchemaName, enqueue, dequeue);
        }

        public string GetStopSQL(bool appendSchemaName, bool enqueue, bool dequeue, bool wait)
        {
            CheckInitializedIfInDB();
            return m_queueSqlGenerator.GetStopSQLs(this, false, appendSchemaName, enqueue, dequeue, wait);
        }

        // Refresh the propagations
        public void RefreshPropagations()
        {
            CheckInitializedIfInDB();

            BuildPropagationCollection();
        }

        #region Oracle 8i --------------------------
        public void AddPropagation(Propagation p, bool appendSchemaName)
        {
            try
            {
                // The DDL runs first. If it fails, the propagation is neither marked initialized
                // nor added.
                Utils.ExecuteNonQuery(m_conn, p.GetCreateSQL(true, appendSchemaName));

                // mark if as already initialized, so that it can be added to the 
                // Propagations Collection
                p.m_isInitialized = true;
                p.SetObjectStateInitialized(true);
                // Going through the Propagations property may load the collection from the
                // database before the add.
                Propagations.Add(p);
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void RemovePropagation(Propagation p, bool appendSchemaName)
        {
            CheckInitializedOnly();

            try
            {
                // The propagation is dropped in the database before it is reset and removed from
                // the collection.
                Utils.ExecuteNonQuery(m_conn, p.GetDropSQL(true, appendSchemaName));

                // reset the propagation and remove it from the 
                // Propagations Collection
                p.ReInitialize();
                Propagations.Remove(p);
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void EnablePropagation(Propagation p, bool appendSchemaName)
        {
            CheckInitializedOnly();

            try
            {
                Utils.ExecuteNonQuery(m_conn, p.GetEnableSQL(true, appendSchemaName));
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void DisablePropagation(Propagation p, bool appendSchemaName)
        {
            CheckInitializedOnly();

            try
            {
                Utils.ExecuteNonQuery(m_conn, p.GetDisableSQL(true, appendSchemaName));
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void AlterPropagation(Propagation p, bool appendSchemaName)
        {
            try
            {
                Utils.ExecuteNonQuery(m_conn, p.GetAlterSQL(true, appendSchemaName));

                // At this point the object are quite usable, so mark them as initialized
                p.SetObjectStateInitialized(true);

                // re-init the DB attributes so that any changes before the next save tracks the database values again
                p.m_dbAttributes = null;
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }
        #endregion --------------------------------
        #region Oracle 10/11g ---------------------

        // Refresh the subscribers
        public void RefreshSubscribers()
        {
            CheckInitializedOnly();

            BuildSubscribersCollection();
        }

        public void AddSubscriber(Subscriber s, bool appendSchemaName)
        {
            try
            {
                Utils.ExecuteNonQuery(m_conn, s.GetCreateSQL(true, appendSchemaName));

                // mark if as already initialized, so that it can be added to the 
                // Subscribers Collection
                s.m_isInitialized = true;
                s.SetObjectStateInitialized(true);
                Subscribers.Add(s);
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void RemoveSubscriber(Subscriber s, bool appendSchemaName)
        {
            // Removing a subscriber requires the queue to exist in the database.
            if (m_state != ObjectState.InDatabase)
                throw new InvalidOperationException();

            try
            {
                Utils.ExecuteNonQuery(m_conn, s.GetDropSQL(true, appendSchemaName));

                // reset the subscriber and remove it from the 
                // Subscribers Collection
                s.ReInitialize();

                Subscribers.Remove(s);
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }

        public void AlterSubscriber(Subscriber s, bool appendSchemaName)
        {
            try
            {
                Utils.ExecuteNonQuery(m_conn, s.GetAlterSQL(true, appendSchemaName));

                // At this point the object are quite usable, so mark them as initialized
                s.SetObjectStateInitialized(true);

                // re-init the DB attributes so that any changes before the next save tracks the database values again
                s.m_dbAttributes = null;
            }
            catch (OracleException Ex)
            {
                throw new OmoException(Ex);
            }
        }
        #endregion --------------------------------
        #endregion

        #region Internal / Private Methods ----------------------------------------------

        internal override void ReInitialize()
        {
            base.ReInitialize();
            m_dbAttributes = null;
        }

        protected internal void InitAttributes()
        {
            m_currAttributes.InitAttributes();
            m_queueType			= QType.Default;
            m_queueTableName        = null;
        }

        /// <summary>
        /// Columns that come back null leave the current values untouched. DoRefresh resets them
        /// first, so those values then fall back to the defaults.
        /// </summary>
        internal void FillQueueData(OracleDataReader dataRead)
        {
            object tempObj;

            // The queue type field
            tempObj = dataRead["QUEUE_TYPE"];
            if (!(tempObj is System.DBNull))
            {
                // Any value other than NORMAL_QUEUE is taken as an exception queue.
                if ((string)tempObj == "NORMAL_QUEUE")
                    m_queueType = QType.Normal;
                else
                    m_queueType = QType.Exception;
            }

            // The queue table field
            tempObj = dataRead["QUEUE_TABLE"];
            if (!(tempObj is System.DBNull))
				m_queueTableName = (string)tempObj;

            tempObj = dataRead["MAX_RETRIES"];
            if (!(tempObj is System.DBNull))
                m_currAttributes.m_maxRetries = Convert.ToDouble(tempObj.ToString().Trim());

            tempObj = dataRead["RETENTION"];
            if (!(tempObj is System.DBNull))
            {
                // The catalog reports unlimited retention as FOREVER, which is stored as positive
                // infinity.
                if (tempObj.ToString().Trim() == "FOREVER")
                    m_currAttributes.m_retentionTime = System.Double.PositiveInfinity;
                else
                    m_currAttributes.m_retentionTime = Convert.ToDouble(tempObj.ToString().Trim());
            }

            tempObj = dataRead["RETRY_DELAY"];
            if (!(tempObj is System.DBNull))
                m_currAttributes.m_retryDelay = Convert.ToDouble(tempObj.ToString().Trim());

            string tempStr = System.String.Empty;

            tempObj = dataRead["ENQUEUE_ENABLED"];
            if (!(tempObj is System.DBNull))
            {
                tempStr = ((string)tempObj).Trim();
                // Any value other than YES, after trimming, counts as disabled.
                if (tempStr == "YES")
                    m_enqueueEnabled = true;
                else
                    m_enqueueEnabled = false;
            }

            tempObj = dataRead["DEQUEUE_ENABLED"];
            if (!(tempObj is System.DBNull))
            {
                tempStr = ((string)tempObj).Trim();
                if (tempStr == "YES")
                    m_dequeueEnabled= true;
                else
                    m_dequeueEnabled = false;
            }

            // Unlike the other columns, a null comment clears the previous value instead of
            // leaving it.
            tempObj = dataRead["USER_COMMENT"];
            if (!(tempObj is System.DBNull))
                m_currAttributes.m_comments = (string)tempObj;
            else
                m_currAttributes.m_comments = null;

            //  update the queue name with what it is in the database 
            m_name = (string)dataRead["NAME"];

            // update the schema also
            m_ownerSchema = (string)dataRead["OWNER"];
        }

		internal static bool BatchInitialize(Hashtable hashQueues, Connection conn, bool useOnlySchemas)
		{
			return BatchRefresh(hashQueues, conn, false, useOnlySchemas);
		}

		internal static bool BatchRefresh(Hashtable hashQueues, Connection conn, bool useOnlySchemas)
		{
			return BatchRefresh(hashQueues, conn, true, useOnlySchemas);
		}

		/// <summary>
		/// hashQueues maps "OWNER.NAME" to Queue objects. The children of all of them are reloaded
		/// with one propagation query and one subscriber query.
		/// </summary>
		internal static bool BatchRefresh(Hashtable hashQueues, Connection conn, bool refresh, 
			bool useOnlySchemas)
		{
			// BatchInitialize passes refresh as false, so it returns true here without querying or
			// changing any queue. Otherwise the method returns true or throws an OmoException.
			if((refresh == false) || (hashQueues.Count <= 0))
				return true;

			OracleDataReader	dataRead = null;
            Hashtable ownerHashQueues;
		
			try
			{
				// mark the subscribers and propagations 'dropped', data will be refreshed from the database

				foreach (Queue q in hashQueues.Values)
				{
					q.m_subscribers.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
					q.m_propagations.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				}

                // decide the where clause
                StringBuilder whereClause = new StringBuilder(256);
                ArrayList commonParameters = new ArrayList(30);

                // get the where clause depending upon the database objects found
                ownerHashQueues = new Hashtable(20);
                // Queue names are grouped by owner schema so the where clause can filter each
                // owner's queues together.
                foreach (Queue q in hashQueues.Values)
                {
                    if (ownerHashQueues.ContainsKey(q.m_ownerSchema) == false)
                        ownerHashQueues[q.m_ownerSchema] = new ArrayList(20);
                    ((ArrayList)(ownerHashQueues[q.m_ownerSchema])).Add(q.m_name);
                }
                Utils.completeBatchWhereClause(whereClause, "SCHEMA", "QNAME", ownerHashQueues, commonParameters, useOnlySchemas);

				// FIRST GET ALL THE PROPAGATION INFORMATION
				string strPropagationQuery;

				if (conn.UseDBATableForQueues)
				{
					strPropagationQuery = PropagationSqlList.GetPropagationRefreshQuery(true, true);

					// replace the where clause depending upon the database objects found in hashQueues
					strPropagationQuery = strPropagationQuery.Replace("<WHERECLAUSE>", whereClause.ToString());
					
					try
					{
						// Get all the propagation information
						dataRead = Utils.Execute(conn, strPropagationQuery, commonParameters);
					}
					catch(OracleException Ex)
					{
						// if DBA_QUEUES table is not accessible, we will continue with ALL_QUEUES
						if (dataRead != null)
						{
							dataRead.Close();
							dataRead.Dispose();
						}
						// ORA-00942 means the admin view cannot be read. The flag is cleared on
						// the connection, so every later load on that connection goes straight to
						// the user-level views.
						if (Ex.Number == 942)	// cannot access table or view
						{	
							conn.UseDBATableForQueues = false;

							// we most probably used OracleParameter wrongly above and the error is 
							// "the paramater is already contained by another collection", so in that case
							// make a copy of all the parameters by creating a new object for all the parameters
							int parameterCount = commonParameters.Count;
							// The cloned parameters are bound to the fallback query below. The
							// same clones also serve the subscriber where clause only if it is
							// rebuilt, which it is at 843.
							for (int paramIndex = 0; paramIndex < parameterCount; paramIndex++)
								commonParameters[paramIndex] = ((OracleParameter)commonParameters[paramIndex]).Clone();
						}
						else
							throw new OmoException(Ex);
					}
				}
				
				string strPropagationToSearch = String.Empty;
				string strQueueSchemaName = String.Empty;
				string strQueueName = String.Empty;
				Queue seachQueue = null;

				try
				{
					// If the admin query succeeded, dataRead is already open on its rows.
					// Otherwise the user-level query is run here with the same where clause.
					if (!conn.UseDBATableForQueues)
					{
						strPropagationQuery = PropagationSqlList.GetPropagationRefreshQuery(false, true);

						// replace the where clause depending upon the database objects found in hashQueues
						strPropagationQuery = strPropagationQuery.Replace("<WHERECLAUSE>", whereClause.ToString());			

						// Get all the propagation information
						dataRead = Utils.Execute(conn, strPropagationQuery, commonParameters);
					}
					
					Propagation key = null;

					while(dataRead.Read())
					{
						strQueueSchemaName	=	(string)dataRead["SCHEMA"];
						strQueueName		=	(string)dataRead["QNAME"];

						// Query of the ALL_PROPAGATION has OWNER as the DM Schema of the queue, and not the possibly different OWNER
						// of the DB Queue object
						seachQueue = hashQueues[strQueueSchemaName + "." + strQueueName] as Queue;

						if (seachQueue != null)
						{
							strPropagationToSearch = GetPropagationName(dataRead);
							// The collection is keyed by the quoted form of the name built from
							// the row.
							key = (Propagation)seachQueue.m_propagations[Utils.AddQuotes(strPropagationToSearch)];

							if (key == null)
							{
								key = new Propagation(seachQueue);
								seachQueue.m_propagations.Add(key);
							}

							// Initialize the data for the propagation
							key.FillPropagationData(dataRead, conn.UseDBATableForQueues);
							key.ObjectExists();
						}
					}
				}
				catch(OracleException Ex)
				{
					// the propagation view is skipped if it is not accessible
	                if (Ex.Number != 942)
						throw new OmoException(Ex);
				}

				// The reader is closed here because dataRead is reused for the subscriber query.
				if (dataRead != null)
				{
					dataRead.Close();
					dataRead.Dispose();
				}

				try
				{

					// SECOND GET THE SUBSCRIBER INFORAMTION 

					if (conn.DBVersion >= DatabaseVersion.Ora10gR2)
					{
						// decide the where clause
	                    StringBuilder subscriberWhereClause = new StringBuilder(256);
	                    ArrayList subscriberParameters = new ArrayList(30);

						// Fill up the where clause in the query
	                    Utils.completeBatchWhereClause(subscriberWhereClause, "OWNER", "QUEUE_NAME", ownerHashQueues, subscriberParameters, useOnlySchemas);

						// replace the where clause depending upon the database objects found in hashQueues
						string strSubscriberQuery;

						if (conn.UseDBATableForQueues)
						{
							strSubscriberQuery = SubscriberSqlList.GetSubscriberRefreshQuery(true, true);
							strSubscriberQuery = strSubscriberQuery.Replace("<WHERECLAUSE>", subscriberWhereClause.ToString());
							
							try
							{
								// Get all the Subscribers information
								dataRead = Utils.Execute(conn, strSubscriberQuery, subscriberParameters);
							}
							catch(OracleException Ex)
							{
								// if DBA_QUEUES table is not accessible, we will continue with ALL_QUEUES
								if (dataRead != null)
								{
									dataRead.Close();
									dataRead.Dispose();
								}
								if (Ex.Number == 942)	// cannot access table or view
								{	
									conn.UseDBATableForQueues = false;

									// we most probably used OracleParameter wrongly above and the error is 
									// "the paramater is already contained by another collection", so in that case
									// make a copy of all the parameters by creating a new object for all the parameters
									int parameterCount = subscriberParameters.Count;
									for (int paramIndex = 0; paramIndex < parameterCount; paramIndex++)
										subscriberParameters[paramIndex] = ((OracleParameter)subscriberParameters[paramIndex]).Clone();
								}
								else
									throw new OmoException(Ex);
							}
						}

						if (!conn.UseDBATableForQueues)
						{
							strSubscriberQuery = SubscriberSqlList.GetSubscriberRefreshQuery(false, true);
							strSubscriberQuery = strSubscriberQuery.Replace("<WHERECLAUSE>", subscriberWhereClause.ToString());
							dataRead = Utils.Execute(conn, strSubscriberQuery, subscriberParameters);	 	
						}
					}
					else
					{
						// the subscriber query takes three values for each queue,
						// so combine them in a single query
	                    ArrayList queueNames = new ArrayList(20);
						
						foreach(Queue tempQ in hashQueues.Values)
						{
							// the queue names needed to get the subscriber information are schema name, qname and qtablename
							queueNames.Add(new string[]{tempQ.m_ownerSchema, tempQ.m_name, tempQ.m_queueTableName});
						}

						// Get the Subscriber Information
						string strSubscriberQuery = SubscriberSqlList.GetSubscriberQueryFor10gR1DbBatch(queueNames);
						
						// no bound params for this query
						dataRead = Utils.Execute(conn, strSubscriberQuery, null);
					}
					
					Subscriber childkey = null;

					while(dataRead.Read())
					{
						strQueueSchemaName = (string)dataRead["OWNER"];
						strQueueName = (string)dataRead["QUEUE_NAME"];

						seachQueue = hashQueues[strQueueSchemaName + "." + strQueueName] as Queue;

						if (seachQueue != null)
						{
							// Check if the subscriber object exists in the HashTable of the seachQueue object, if it is not there
							// then create a new one

							childkey = (Subscriber)seachQueue.m_subscribers[Utils.AddQuotes(GetSubscriberame(dataRead))];

							if (childkey == null)
							{
								childkey = new Subscriber(seachQueue);
								seachQueue.m_subscribers.Add(childkey);
							}

							// fill up the data in the new or existing object
							childkey.FillSubscribersData(dataRead);
							childkey.ObjectExists();
						}
					}

					dataRead.Close();
					dataRead.Dispose();
				}
				catch(OracleException Ex)
				{
					// the subscriber view is skipped if it is not accessible
	                if (Ex.Number != 942)
						throw new OmoException(Ex);
				}

				// now remove the dropped objects from the collections of each queue object
				foreach (Queue q in hashQueues.Values)
				{
					q.m_propagations.RemoveObjects(InternalObjectState.Dropped, true);
					q.m_subscribers.RemoveObjects(InternalObjectState.Dropped, true);

					q.m_bPropagationsFetched = true;
					q.m_bSubscribersFetched = true;
					q.m_bSubscriberRulesFetched  = false;

					// Only child objects are loaded in this method. The queue's own attributes are
					// not read, yet the queue is marked initialized.
					q.m_isInitialized = true;
				}
			}
			catch(OracleException Ex)
			{
				throw new OmoException(Ex);
			}
			finally
			{
				if (dataRead != null)
				{
					dataRead.Close();
					dataRead.Dispose();
				}
			}

			return true;
		}

		/// <summary>
		/// Clears the fetched flags so that child collections and rules are queried again on next
		/// use.
		/// </summary>
		protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
		{
			m_bPropagationsFetched = false;
			m_bSubscribersFetched = false;
			m_bSubscriberRulesFetched = false;
			base.MarkChildObjectsAsNotFetched(fromConnection);
		}

		/// <summary>
		/// Loads this queue's propagations, trying the admin view first and falling back to the
		/// user-level view on ORA-00942.
		/// </summary>
		private void BuildPropagationCollection()
		{
			OracleDataReader	dataRead = null;
			string				propagationSql;
		
			try
			{
				// only when it is allowed we need to query the DBA_QUEUES table
				// another reason for this flag to be false would be that the user does not have privileges
				// to DBA_QUEUES table
				
                if (m_conn.UseDBATableForQueues)
				{
					propagationSql = PropagationSqlList.GetPropagationRefreshQuery(true, false);

					// the bind parameters for the query
                    ArrayList bindParameters = new ArrayList();	
					bindParameters.Add(new OracleParameter("SCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
					bindParameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));

					try
					{
						// GET ALL THE PROPAGATION INFORMATION
						dataRead = Utils.Execute(m_conn, propagationSql, bindParameters);
					}
					catch(OracleException Ex)
					{
						// if DBA_QUEUES table is not accessible, we will continue with ALL_QUEUES
						if (dataRead != null)
							dataRead.Dispose();
						// Fresh OracleParameter objects are built for the fallback query below, so
						// nothing bound to the failed command is reused.
						if (Ex.Number == 942)	// cannot access table or view
							m_conn.UseDBATableForQueues = false;
						else
							throw new OmoException(Ex);
					}
				}

				// go for another query if the queue information could not be read from the above dataread
				// either because the row was not available or permission was insufficient
				if (!m_conn.UseDBATableForQueues)
				{
					propagationSql = PropagationSqlList.GetPropagationRefreshQuery(false, false);

					// This should have a where condition to fetch the rows correspoding to this queue. Create the bind parameters list for OwnerSchemaName
					// and Name of the Queue object
					ArrayList bindParameters = new ArrayList();
					bindParameters.Add(new OracleParameter("SCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
					bindParameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
					
					dataRead = Utils.Execute(m_conn, propagationSql, bindParameters);
				}

				// Mark the objects as state not in the database.
				m_propagations.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				
				// now fetch the propagations from what is available in table
				
				string strPropagationQuerySearch = String.Empty;

				Propagation key = null;

				while(dataRead.Read())
				{
					strPropagationQuerySearch = GetPropagationName(dataRead);
					key = (Propagation)m_propagations[Utils.AddQuotes(strPropagationQuerySearch)];

					if (key == null)
					{
						// If the database object is not in the parent's collection, it must be a new one so 
						// create a new one and add to the parent collection
						key = new Propagation(this);
						m_propagations.Add(key);
					}

					// In any case, existing or new, initialize the data in the Propagation Object
					key.FillPropagationData(dataRead, m_conn.UseDBATableForQueues);
					key.ObjectExists();
				}

				// remove all the objects with state = dropped, including any "children-objects" 
				// that may be not avaiable in the database
				m_propagations.RemoveObjects(InternalObjectState.Dropped);
				m_bPropagationsFetched = true;
			}
			catch(OracleException Ex)
			{
				// the propagation view is skipped if it is not accessible
				if (Ex.Number != 942)
					throw new OmoException(Ex);
			}
			finally
			{
				if (dataRead != null)
					dataRead.Dispose();
			}
		
		}

		/// <summary>
		/// Builds the key QNAME@DESTINATION, for example Q1@DBLINK. A null column leaves its side
		/// empty, so a null destination gives Q1@.
		/// </summary>
		private static string GetPropagationName(OracleDataReader dataRead)
		{
			// Create the Key from the Queue and Destination i.e. QNAME@DESTINATION
			StringBuilder searchKey = new StringBuilder(3);

			object tempObj = dataRead["QNAME"];
			if (!(tempObj is System.DBNull))
				searchKey.Append((string)tempObj);
			searchKey.Append("@");

			tempObj = dataRead["DESTINATION"];
			if (!(tempObj is System.DBNull))
				searchKey.Append((string)tempObj);

			return searchKey.ToString();
		}

		private static string GetSubscriberame(OracleDataReader dataRead)
		{
			// Create the Key from the CONSUMER_NAME, ADDRESS and PROTOCOL
			StringBuilder searchKey = new StringBuilder(3);	// three fields to concatenate
			
			object tempObj = dataRead["CONSUMER_NAME"];
			if (!(tempObj is System.DBNull))
				searchKey.Append((string)tempObj);
			searchKey.Append("@");

			tempObj = dataRead["ADDRESS"];
			if (!(tempObj is System.DBNull))
				searchKey.Append((string)tempObj);
			searchKey.Append("@");

			tempObj = dataRead["PROTOCOL"];
			if (!(tempObj is System.DBNull))
				searchKey.Append(Convert.ToInt32(tempObj).ToString());

			return searchKey.ToString();
		}

		/// <summary>
		/// Loads this queue's subscribers. The query used depends on the database version and on
		/// view access.
		/// </summary>
		private void BuildSubscribersCollection()
		{
			OracleDataReader	dataRead = null;
			string				subscriberSql;
		
			try
			{
                ArrayList nameparm = new ArrayList(2);

				if (m_conn.DBVersion >= DatabaseVersion.Ora10gR2)		// database is 10g or above
				{
					// only when it is allowed we need to query the DBA_QUEUES table
					// another reason for this flag to be false would be that the user does not have privileges
					// to DBA_QUEUES table
					
					if (m_conn.UseDBATableForQueues)
					{
						subscriberSql = SubscriberSqlList.GetSubscriberRefreshQuery(true, false);

						nameparm.Add(new OracleParameter("OWNER", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
						nameparm.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));

						try
						{
							// GET ALL THE SUBSCRIBER INFORMATION
							dataRead = Utils.Execute(m_conn, subscriberSql, nameparm);
						}
						catch(OracleException Ex)
						{
							// if DBA_QUEUES table is not accessible, we will continue with ALL_QUEUES
							if (dataRead != null)
								dataRead.Dispose();
							if (Ex.Number == 942)	// cannot access table or view
								m_conn.UseDBATableForQueues = false;
							else
								throw new OmoException(Ex);
						}
					}

					// go for another query if the queue information could not be read from the above dataread
					// either because the row was not available or permission was insufficient
					if (!m_conn.UseDBATableForQueues)
					{
						subscriberSql = SubscriberSqlList.GetSubscriberRefreshQuery(false, false);

						// This should have a where condition to fetch the rows correspoding to this queue.
						nameparm.Clear();
						nameparm.Add(new OracleParameter("OWNER", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
						nameparm.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
					
						dataRead = Utils.Execute(m_conn, subscriberSql, nameparm);
					}	

				}
				else
				{
					// Before 10.2, the query text is built from the owner and queue table. Only
					// the queue name is bound.
					subscriberSql = SubscriberSqlList.GetSubscriberQueryFor10gR1Db(m_ownerSchema, m_queueTableName);

					// This should have a where condition to fetch the rows correspoding to this queue.
					nameparm.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
					
					dataRead = Utils.Execute(m_conn, subscriberSql, nameparm);
				}
						
				// Mark the objects as state not in the database.
				m_subscribers.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				
				string strSubscriberQuerySearch = String.Empty;
				Subscriber key = null;

				while(dataRead.Read())
				{
					strSubscriberQuerySearch = GetSubscriberame(dataRead);
					key = (Subscriber)m_subscribers[Utils.AddQuotes(strSubscriberQuerySearch)];

					if (key == null)
					{
						// If the database object is not in the parent's collection, it must be a new one so 
						// create a new one and add to the parent collection
						key = new Subscriber(this);
						m_subscribers.Add(key);
					}

					// In any case, existing or new, initialize the data in the Subscriber Object
					key.FillSubscribersData(dataRead);
					key.ObjectExists();
				}

				// remove all the objects with state = dropped, including any "children-objects" 
				// that may be not avaiable in the database
				m_subscribers.RemoveObjects(InternalObjectState.Dropped);
				m_bSubscribersFetched = true;
				// A reloaded subscriber set invalidates any rules fetched before.
				m_bSubscriberRulesFetched = false;
			}
			catch(OracleException Ex)
			{
				// the subscriber view is skipped if it is not accessible
				if (Ex.Number != 942)
					throw new OmoException(Ex);
			}
			finally
			{
				if (dataRead != null)
					dataRead.Dispose();
			}
		}

		/// <summary>
		/// Attaches rule text to loaded subscribers. An ORA-00942 switches rule loading off for
		/// this instance instead of throwing.
		/// </summary>
		internal void FetchSubscriberRules()
		{
			// Once the rule view has failed with ORA-00942, rules are never queried again for this
			// Queue instance.
			if (!m_fetchRuleInfo)
				return;

			OracleDataReader		dataRead = null;
            OracleCommand           command = null;

			try
			{
				string queryRuleExternal=
					SubscriberSqlList.GetSubscriberRuleQuery(m_ownerSchema, m_queueTableName);

				string name = String.Empty,
					address = String.Empty; 
				int protocol = -1;
				string keyName = String.Empty;

				Subscriber candidate = null;
                command = new OracleCommand(queryRuleExternal, m_conn.GetConnection());
                command.Parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
                // Up to 4096 bytes or characters of LOB data per column are fetched with each row.
                // The RULE column is read with GetString.
                command.InitialLOBFetchSize = 4096;
                dataRead = Utils.Execute(command); 

				// The ordinal is looked up once, outside the row loop.
				int ruleExtOrdinal = dataRead.GetOrdinal("RULE");

				while(dataRead.Read())
				{
					// These values are reset for every row, so a null column does not carry over
					// the previous row's value.
					name = String.Empty;
					address = String.Empty;
					protocol = -1;

					object tempObj;

					tempObj = dataRead["NAME"];
					if (!(tempObj is System.DBNull))
						name = (string)tempObj;

					tempObj = dataRead["ADDRESS"];
					if (!(tempObj is System.DBNull))
						address = (string)tempObj;

					tempObj = dataRead["PROTOCOL"];
					if (!(tempObj is System.DBNull))
						protocol = Convert.ToInt32(tempObj);
					
					// The key has the form name@address@protocol, for example C1@HOST@0, with -1
					// in the protocol position when PROTOCOL is null.
					keyName = String.Format("{0}@{1}@{2}", name, address, protocol.ToString());
					candidate = (Subscriber)m_subscribers[Utils.AddQuotes(keyName)];

					// Rules are attached only to subscribers already in the collection, and other
					// rows are skipped. The subscribers must therefore be loaded first.
					if (candidate != null)
					{
						candidate.Initialize();
						candidate.Rule = dataRead.GetString(ruleExtOrdinal);
					}
				}

				m_bSubscriberRulesFetched = true;

			}
			catch(OracleException Ex)
			{
                if (Ex.Number == 942)
					m_fetchRuleInfo = false;
				else 
					throw new OmoException(Ex);
			}
			finally
			{
                if (command != null)
                    command.Dispose();
				if (dataRead != null)
					dataRead.Dispose();
			}
		}

		/// <summary>
		/// Reloads the queue's own attributes for its current owner and name.
		/// </summary>
		private void GetDataFromDB()
		{
			OracleDataReader	dataRead = null;
		
			try
			{
				int rows = 0;

                string sQueueRefreshQuery = QueueSqlList.GetQueueRefreshQuery(false);
                ArrayList namepar = new ArrayList();

                namepar.Add(new OracleParameter("OWNER", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
                namepar.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));

                dataRead = Utils.Execute(m_conn, sQueueRefreshQuery, namepar);

                // save the old schema name and queue name
				string strOldSchemaName = m_ownerSchema;
				string strOldQueueName = m_name;

                while(dataRead.Read())
                {
					FillQueueData(dataRead);
					rows ++;
                }

				// No row means the queue is gone. It is detached from its schema, and an
				// OBJECT_DELETED OmoException is thrown.
				if(rows == 0)
					this.ObjectNotExists(true);
				else
				{
					// Notify the parent of the change of Name or Owner
					(m_parent as Schema).NameOwnerChanged(this, strOldSchemaName, strOldQueueName, SchemaObjectType.Queue);
					ObjectExists();
				}

				// re-init the DB attributes so that any changes before the next save tracks the database values again
				m_dbAttributes = null;
			}
			catch(OracleException Ex)
			{
				throw new OmoException(Ex);
			}
			finally
			{
				if (dataRead != null)
					dataRead.Dispose();
			}
		}

		// This function gets called if there is no rows in the database corresponding to the 
		// QUEUE that the current object represents
		protected internal void ObjectNotExists(bool throwException)
		{
			// re-init this object in case it is no longer needed in the App
			ReInitialize();

			// remove the entry of this database object from the parents collection now
			(m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Queue);

			// throw the exception if required
			if (throwException)
			{
				string[] messageParams = { Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true) };
				throw new OmoException(ErrRes.OBJECT_DELETED, messageParams);
			}
		}

		/// <summary>
		/// Marks the object as initialized and present in the database.
		/// </summary>
		internal virtual void ObjectExists()
		{
			m_isInitialized			= true;
			m_state					= ObjectState.InDatabase;
			m_internalState			= InternalObjectState.Database;
		}

		protected override void CloneAttributes()
		{
			// The string comment is shared by both copies, which is harmless since strings are
			// immutable.
			m_dbAttributes = m_currAttributes.Clone();
		}

        #endregion Internal / Private Methods -------------------------------------------
        #region Nested Types ------------------------------------------------------------

        /// <summary>
        /// The alterable attributes, kept in two copies: the current values and a snapshot of the
        /// database values. Here -1 and null mean unset.
        /// </summary>
        internal class QueueAttributes
        {
            internal double m_maxRetries;
            internal double m_retentionTime;
            internal double m_retryDelay;
            internal string m_comments;

            internal QueueAttributes()
            {
                InitAttributes();
            }
            internal QueueAttributes Clone()
            {
                QueueAttributes attrs = new QueueAttributes();

                attrs.m_maxRetries = this.m_maxRetries;
                attrs.m_retentionTime = this.m_retentionTime;
                attrs.m_retryDelay = this.m_retryDelay;
                attrs.m_comments = this.m_comments;

                return attrs;
            }
            protected internal void InitAttributes()
            {
                m_maxRetries = -1;
                m_retentionTime = -1;
                m_retryDelay = -1;
                m_comments = null;
            }
        }

        #endregion Nested Types ---------------------------------------------------------
    }
}
