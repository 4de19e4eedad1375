/*
 * Loads several kinds of schema objects into the connection's per-type caches: collection types,
 * queues, queue tables, transformations, ADDM and SQL tuning advisor tasks, XML schemas, Java
 * classes, database links and DDL or event triggers. Each helper follows the same outline. It
 * optionally resets the cached name list, asks GetSchemasToFetch which schemas still need objects,
 * and runs one query covering all of those schemas. For each row it either refreshes in place the
 * object FindDBObject returns, or creates a new one and adds it to the type's collection in
 * m_hashObjCollection. It then marks the DataFetchedInfo entry of each requested schema in
 * m_hashSchemas as having its objects, and some helpers go on to fetch dependencies and debug
 * flags. Oracle errors are rethrown as OmoException, and the command and reader are disposed in
 * finally whatever happens.
 */
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;
using System.Collections.Generic;
using Oracle.Management.Support;

namespace Oracle.Management.Omo
{
	public partial class Connection
	{
        #region get helpers

        /// <summary>
        /// Loads collection types for the schemas that still need them, then optionally their
        /// dependencies and debug flags. bRefresh is passed by reference, so when the object query
        /// runs the caller's variable becomes true, and the dependency and debug-flag requests
        /// below are made with refresh on.
        /// </summary>
        private void GetCollectionTypesHelper(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            // Holds every collection type read by this call, whether new or reused, so the
            // debug-flag step at the end can mark exactly those objects; 50 is only the starting
            // capacity and the list grows past it.
            ArrayList retArray = new ArrayList(50);

            // The reset runs before GetSchemasToFetch and before the loop, so the Add calls in the
            // loop below write into a name list that was reset first.
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.CollectionType);
            }

            ArrayList alSchemasForSources = GetSchemasToFetch(SchemaObjectType.CollectionType, DataToFetch.Objects, bRefresh); //make sure that even when they specify REFRESH=>1 on a particular schema, we do fetch the other schemas first time around
            // When GetSchemasToFetch returns no schemas, no query runs and the method goes
            // straight to the optional dependency and debug-flag steps with bRefresh unchanged.
            if (alSchemasForSources.Count > 0)
            {
                bRefresh = true; //Set bRefresh to true, so that even if other schemas are asked not to be refreshed, we do get re-fetch the collection for all schemas
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderObjects = null;
                try
                {
                    //THe change here is to build a single SQL with IN = (schema1, ...schema 2,...) etc
                    sqlCmd = new OracleCommand();
                    // The command borrows the database connection held by m_conn; only the command
                    // and the reader are disposed in finally, never that connection.
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // GetBasicSQL receives the command's own parameter collection, so the text and
                    // whatever parameters it needs are built together for all schemas in the list.
                    // For example, SCOTT and HR are read in one round trip rather than two.
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.CollectionType, alSchemasForSources, sqlCmd.Parameters);
                    dataReaderObjects = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    CollectionType collection = null;
                    bool bFound = false;
                    string currName = string.Empty;
                    string currOwner = string.Empty;
                    // Rows are handled one at a time while the reader is positioned on them. After
                    // the loop, every schema in alSchemasForSources is marked as having its
                    // objects fetched, including a schema that returned no rows.
                    while (dataReaderObjects.Read())
                    {
                        // The name column key comes from m_Privilegename and the owner from OWNER.
                        // The direct (string) casts throw InvalidCastException when a value is
                        // DBNull, and that exception is not an OracleException, so it passes the
                        // catch below unwrapped.
                        currName = (string)dataReaderObjects[m_Privilegename];
                        currOwner = (string)dataReaderObjects["OWNER"];
                        m_conn.ModifyObjectNameList(ObjectNamesListOperation.Add, currOwner, SchemaObjectType.CollectionType, currName, null); //do this always to make sure that schema always contains an entry in the cache
                        // A non-null result is updated in place, so any reference a caller already
                        // holds to that object sees the reloaded values. A null result leads to a
                        // new object bound to m_schObj.
                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.CollectionType);
                        if (basicSource == null)
                        {
                            bFound = false;
                            collection = new CollectionType(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            collection = basicSource as CollectionType;
                            // InitAttributes runs only on a cached object that was already
                            // initialized, before the new row is read into it. The object is then
                            // kept marked as uninitialized until the row has been read into it
                            // below.
                            if (collection.IsInitialized)
                            {
                                collection.InitAttributes();
                            }
                            collection.SetObjectStateInitialized(false);
                        }

                        // Name and owner are written straight into the fields before
                        // ExtractTypeInfo reads the rest of the row, so a newly created object
                        // carries the same owner and name that FindDBObject was searched with.
                        collection.m_name = currName;
                        collection.m_ownerSchema = currOwner;
                        collection.ExtractTypeInfo(dataReaderObjects, true);
                        collection.SetObjectStateInitialized(true);
                        // Runs only after the object is marked initialized again. It flags the
                        // object's child objects as not fetched, so they are not taken as loaded
                        // for the reloaded object.
                        collection.MarkChildObjectsAsNotFetched(true);

                        retArray.Add(collection); //need for dependencies and debugging flags
                        // Only newly created objects are added to the type collection; a reused
                        // object was found there already and is just updated in place.
                        if (!bFound)
                        {
                            ((m_hashObjCollection[SchemaObjectType.CollectionType] as CollectionTypeCollection)).AddOrReplace(collection);
                        }
                    } // end while(dataReaderObjects.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemasForSources)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.CollectionType])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Any OracleException raised while building, executing or reading is rethrown
                    // wrapped in OmoException, and the finally block still releases the command
                    // and reader.
                    throw new OmoException(e);
                }
                finally
                {
                    // Both disposals are null-guarded because an exception can occur before either
                    // object exists, for example when GetConnection or GetBasicSQL fails before
                    // the reader is created.
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                    if (dataReaderObjects != null)
                        dataReaderObjects.Dispose();
                }
            }

            // Dependencies are requested only after the object step. The refresh value passed here
            // is true whenever objects were loaded above, even if the caller asked for no refresh.
            if (bFetchDependencies)
            {
                alSchemasForSources = GetSchemasToFetch(SchemaObjectType.CollectionType, DataToFetch.Dependencies, bRefresh);
                if (alSchemasForSources.Count > 0)
                {
                    FetchDependenciesForCollection(SchemaObjectType.CollectionType, alSchemasForSources);
                }
            }

            // Debug flags are fetched per schema through FetchDebugFlag. After that,
            // SetDebugFlagToTrue is called only on the objects this call read; cached collection
            // types not returned by this call are left untouched.
            if (bFetchDebugFlags)
            {
                alSchemasForSources = GetSchemasToFetch(SchemaObjectType.CollectionType, DataToFetch.DebugFlags, bRefresh);
                if (alSchemasForSources.Count > 0)
                {
                    FetchDebugFlag(SchemaObjectType.CollectionType, alSchemasForSources);
                    if (retArray != null) //this must be not null here, if we do have schemas to fetch
                    {
                        // The foreach casts each element to SourceTypeBase. If the object query
                        // was skipped, retArray is empty, so FetchDebugFlag still runs but no
                        // object is marked.
                        foreach (SourceTypeBase sourceBase in retArray)
                        {
                            sourceBase.SetDebugFlagToTrue();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Loads queues with the same find-or-create pattern as the collection type helper, reading
        /// queue details through FillQueueData, then optionally fetches queue dependencies.
        /// bRefresh comes back true whenever the queue query ran.
        /// </summary>
        private void GetQueuesHelper(ref bool bRefresh, bool bFetchDependencies)
        {
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Queue);
            }
            // Only schemas that GetSchemasToFetch reports for queue objects are included; an empty
            // list skips straight to the dependency step.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.Queue, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                // Because the parameter is by reference, this assignment changes the caller's
                // variable at once. The dependency request below also sees true, so it covers the
                // schemas just reloaded.
                bRefresh = true;
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderQueues = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // GetBasicSQL builds one statement for every schema in alSchemas and receives
                    // sqlCmd.Parameters to set up whatever parameters it needs.
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.Queue, alSchemas, sqlCmd.Parameters);
                    dataReaderQueues = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    Queue queue = null;
                    bool bFound = false;
                    string name = string.Empty, owner = string.Empty;
                    while (dataReaderQueues.Read())
                    {
                        // The as casts yield null instead of throwing when a column is DBNull, so
                        // such a row still reaches the name-list Add and FindDBObject with a null
                        // value.
                        name = dataReaderQueues[m_Privilegename] as string;
                        owner = dataReaderQueues["OWNER"] as string;
                        // The name is added for every row, including queues already cached, so
                        // after a reset the name list again holds every queue returned.
                        ModifyObjectNameList(ObjectNamesListOperation.Add, owner, SchemaObjectType.Queue, name, null);
                        basicSource = FindDBObject(owner, name, SchemaObjectType.Queue);
                        if (basicSource == null)
                        {
                            bFound = false;
                            queue = new Queue(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            queue = basicSource as Queue;
                            // A queue that was already initialized has its attributes reset before
                            // the new row is read; it stays marked uninitialized until
                            // FillQueueData has run.
                            if (queue.IsInitialized)
                            {
                                queue.InitAttributes();
                            }
                            queue.SetObjectStateInitialized(false);
                        }

                        queue.m_name = name;
                        queue.m_ownerSchema = owner;
                        // FillQueueData reads the queue columns from the current row, so it has to
                        // run inside the loop while the reader is on that row.
                        queue.FillQueueData(dataReaderQueues);
                        queue.SetObjectStateInitialized(true);
                        // Child objects are marked as not fetched only after the queue itself is
                        // initialized again.
                        queue.MarkChildObjectsAsNotFetched(true);

                        // A reused queue is already in QueueCollection; only a new one is added.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.Queue] as QueueCollection).AddOrReplace(queue);
                        }
                    } // end while(dataReaderQueues.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.Queue])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Oracle errors from any step of the query are rethrown wrapped in
                    // OmoException; other exception types pass through unchanged.
                    throw new OmoException(e);
                }
                finally
                {
                    // The reader is closed and disposed before the command is disposed; each step
                    // is guarded against an earlier failure that left the object null.
                    if (dataReaderQueues != null)
                    {
                        dataReaderQueues.Close();
                        dataReaderQueues.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }
            // Queue dependencies are requested with the possibly updated bRefresh, and only when
            // GetSchemasToFetch reports schemas still lacking them.
            if (bFetchDependencies)
            {
                alSchemas = GetSchemasToFetch(SchemaObjectType.Queue, DataToFetch.Dependencies, bRefresh);
                if (alSchemas.Count > 0)
                {
                    FetchDependenciesForCollection(SchemaObjectType.Queue, alSchemas);
                }
            }
        }

		/// <summary>
		/// Loads queue tables with the same flow as the queue helper, reading queue table details
		/// through FillQueueTableData, then optionally fetches their dependencies.
		/// </summary>
		private void GetQueueTablesHelper(ref bool bRefresh, bool bFetchDependencies)		
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.QueueTable);
            }
            // Only schemas still needing queue table objects are queried; an empty list skips the
            // query and leaves bRefresh as it was.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.QueueTable, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                // Returns true to the caller through the ref parameter, and makes the dependency
                // request below use refresh as well.
                bRefresh = true;
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderQueueTables = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // One statement covers all schemas in alSchemas; GetBasicSQL fills
                    // sqlCmd.Parameters for it.
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.QueueTable, alSchemas, sqlCmd.Parameters);
                    dataReaderQueueTables = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    QueueTable queueTable = null;
                    bool bFound = false;
                    string name = string.Empty, owner = string.Empty;
                    while (dataReaderQueueTables.Read())
                    {
                        // The as casts give null for DBNull name or owner values rather than
                        // throwing.
                        name = dataReaderQueueTables[m_Privilegename] as string;
                        owner = dataReaderQueueTables["OWNER"] as string;
                        // The name is recorded in the owner's name list for every row, cached or
                        // not.
                        ModifyObjectNameList(ObjectNamesListOperation.Add, owner, SchemaObjectType.QueueTable, name, null);
                        basicSource = FindDBObject(owner, name, SchemaObjectType.QueueTable);
                        if (basicSource == null)
                        {
                            bFound = false;
                            queueTable = new QueueTable(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            queueTable = basicSource as QueueTable;
                            // InitAttributes resets a queue table that was already initialized
                            // before it is refilled from the current row.
                            if (queueTable.IsInitialized)
                            {
                                queueTable.InitAttributes();
                            }
                            queueTable.SetObjectStateInitialized(false);
                        }

                        queueTable.m_name = name;
                        queueTable.m_ownerSchema = owner;
                        // FillQueueTableData must run while the reader is positioned on this row.
                        queueTable.FillQueueTableData(dataReaderQueueTables);
                        queueTable.SetObjectStateInitialized(true);
                        // Child objects are flagged as not fetched after the table is marked
                        // initialized again.
                        queueTable.MarkChildObjectsAsNotFetched(true);

                        // Only new queue tables are added; reused ones already sit in
                        // QueueTableCollection.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.QueueTable] as QueueTableCollection).AddOrReplace(queueTable);
                        }
                    } // end while(dataReaderQueueTables.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.QueueTable])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // OracleException is rethrown as OmoException, and the finally block still
                    // runs.
                    throw new OmoException(e);
                }
                finally
                {
                    // Close then Dispose on the reader, and then the command is disposed; both are
                    // null-guarded.
                    if (dataReaderQueueTables != null)
                    {
                        dataReaderQueueTables.Close();
                        dataReaderQueueTables.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }
            // The dependency fetch uses the refresh value left by the object step above.
            if (bFetchDependencies)
            {
                alSchemas = GetSchemasToFetch(SchemaObjectType.QueueTable, DataToFetch.Dependencies, bRefresh);
                if (alSchemas.Count > 0)
                {
                    FetchDependenciesForCollection(SchemaObjectType.QueueTable, alSchemas);
                }
            }
		}

		/// <summary>
		/// Loads transformations for the schemas that still need them. The first attempt uses the
		/// DBA-level query, and if executing it fails with Oracle error number 942, a second
		/// attempt uses the non-DBA variant. bRefresh is taken by value, so the caller's flag is
		/// not changed by this load.
		/// </summary>
		private void GetTransformationsHelper(bool bRefresh, bool bFetchDependencies)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Transformation);
            }
            // The name list is reset on refresh before the query, but no names are added to it
            // while the rows are read below.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.Transformation, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderTransformation = null;
                bool isDBA = true; //We assume that user running OMO has a select privilege on dba_transformations.

                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // The first attempt builds the query with isDBA still true;
                    // GetTransformationSQL receives sqlCmd.Parameters to set up whatever the
                    // statement needs.
                    sqlCmd.CommandText = ConnectionSQLContainer.GetTransformationSQL(this.DBVersion, alSchemas, sqlCmd.Parameters, isDBA);

                    // This inner try covers only the first execution, so its error number can be
                    // checked before the outer catch would wrap it.
                    try
                    {
                        dataReaderTransformation = Utils.Execute(sqlCmd);
                    }
                    catch (OracleException e)
                    {
                        // A reader left from the failed attempt is disposed and cleared, so the
                        // retry starts without one and finally does not dispose it twice.
                        if (dataReaderTransformation != null)
                        {
                            dataReaderTransformation.Dispose();
                            dataReaderTransformation = null;
                        }
                        // Only error number 942 leads to the fallback. Any other Oracle error is
                        // rethrown here and then wrapped in OmoException by the outer catch.
                        if (e.Number == 942)
                        {
                            isDBA = false;
                        }
                        else
                        {
                            throw e;
                        }
                    }
                    // The retry reuses the same command, rebuilding its text for isDBA false with
                    // the same parameter collection. An error from this second execution is not
                    // caught here and goes to the outer catch.
                    if (isDBA == false)
                    {
                        sqlCmd.CommandText = ConnectionSQLContainer.GetTransformationSQL(DBVersion, alSchemas, sqlCmd.Parameters, isDBA);
                        dataReaderTransformation = Utils.Execute(sqlCmd);
                    }

                    OmoObject basicSource = null;
                    Transformation transformation = null;
                    bool bFound = false;
                    string name = string.Empty, owner = string.Empty;
                    // At this point the reader comes from whichever attempt succeeded, and isDBA
                    // tells which one that was.
                    while (dataReaderTransformation.Read())
                    {
                        name = dataReaderTransformation[m_Privilegename] as string;
                        owner = this.m_ownerSchema; //m_ownerSchema is USER schema when isDBA=false and is actual name when isDBA=true;

                        // The owner is not read from the row: every transformation is keyed under
                        // this.m_ownerSchema. For example, with SCOTT and HR requested, all rows
                        // are stored under that single owner, while both SCOTT and HR are marked
                        // as fetched after the loop.
                        basicSource = FindDBObject(owner, name, SchemaObjectType.Transformation);
                        if (basicSource == null)
                        {
                            bFound = false;
                            transformation = new Transformation(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            transformation = basicSource as Transformation;
                            // A reused transformation is not reset with InitAttributes; it is only
                            // marked uninitialized while its fields are overwritten from the row.
                            transformation.SetObjectStateInitialized(false);
                        }

                        transformation.m_name = name;
                        transformation.m_ownerSchema = owner;

                        // Set before FillTransformationData, so the object carries the same isDBA
                        // value as the query that produced the row it is filled from.
                        transformation.UseDBATable = isDBA;
                        transformation.FillTransformationData(dataReaderTransformation);

                        transformation.SetObjectStateInitialized(true);
                        // New transformations are added to TransformationCollection; found ones
                        // are already there.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.Transformation] as TransformationCollection).AddOrReplace(transformation);
                        }
                    } // end while(dataReaderTransformation.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.Transformation])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Errors from either execution or from reading rows are rethrown here as
                    // OmoException.
                    throw new OmoException(e);
                }
                finally
                {
                    // Reader first, then command, each guarded against being null after an early
                    // failure.
                    if (dataReaderTransformation != null)
                    {
                        dataReaderTransformation.Close();
                        dataReaderTransformation.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }
		}

		/// <summary>
		/// Loads ADDM advisor tasks. HasDBAViewPrivs on DBA_ADVISOR_TASKS chooses between the DBA
		/// and user-level queries, and the same choice decides where each task's owner comes from.
		/// No name-list entries are added here, and bRefresh returns true to the caller when the
		/// query runs.
		/// </summary>
		private void GetADDMTasksHelper(ref bool bRefresh, bool bFetchDependencies)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.ADDMTask);
            }
            // Only schemas still lacking ADDM task objects are queried; with none, the method ends
            // without touching bRefresh.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.ADDMTask, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                // Changes the caller's variable through the ref parameter before the query runs.
                bRefresh = true;
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderObjects = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // Checked once per call, before the query is built. Both the query choice and
                    // the owner logic in the loop read this one flag, so they always agree.
                    bool hasDBA = HasDBAViewPrivs("DBA_ADVISOR_TASKS");
                    if (hasDBA)
                    {
                        sqlCmd.CommandText = ConnectionSQLContainer.GetBasicDBASQL(this.DBVersion, SchemaObjectType.ADDMTask, alSchemas, sqlCmd.Parameters);
                    }
                    else
                    {
                        sqlCmd.CommandText = ConnectionSQLContainer.GetBasicUSERSQL(this.DBVersion, SchemaObjectType.ADDMTask, alSchemas, sqlCmd.Parameters);
                    }
                    dataReaderObjects = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    ADDMTask addmTask = null;
                    bool bFound = false;
                    while (dataReaderObjects.Read())
                    {
                        // Task names come from TASK_NAME, not from the m_Privilegename column used
                        // by the object helpers.
                        string currName = dataReaderObjects["TASK_NAME"] as string;
                        string currOwner;
                        // With the DBA query each row supplies its own OWNER. Otherwise every task
                        // is filed under OwnerSchemaName. For example, with hasDBA false and
                        // alSchemas holding SCOTT and HR, every returned task is keyed under
                        // OwnerSchemaName.
                        if (hasDBA)
                        {
                            currOwner = dataReaderObjects["OWNER"] as string;
                        }
                        else
                        {
                            currOwner = this.OwnerSchemaName;
                        }

                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.ADDMTask);
                        if (basicSource == null)
                        {
                            bFound = false;
                            addmTask = new ADDMTask(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            addmTask = basicSource as ADDMTask;
                            // A reused task is not reset with InitAttributes; it is marked
                            // uninitialized only while FillAdvisorTaskData overwrites it.
                            addmTask.SetObjectStateInitialized(false);
                        }

                        addmTask.m_name = currName;
                        addmTask.m_ownerSchema = currOwner;
                        // The same FillAdvisorTaskData call fills SQL tuning advisor tasks in the
                        // next helper, reading from the current row.
                        addmTask.FillAdvisorTaskData(dataReaderObjects);
                        addmTask.SetObjectStateInitialized(true);

                        // Only tasks not already in ADDMTaskCollection are added.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.ADDMTask] as ADDMTaskCollection).AddOrReplace(addmTask);
                        }
                    } // end while(dataReaderObjects.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.ADDMTask])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Wraps Oracle errors from the privilege check, the query or the reads in
                    // OmoException.
                    throw new OmoException(e);
                }
                finally
                {
                    // Reader closed and disposed before the command, each null-guarded.
                    if (dataReaderObjects != null)
                    {
                        dataReaderObjects.Close();
                        dataReaderObjects.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }
		}

		/// <summary>
		/// Same flow as the ADDM helper, for SQL tuning advisor tasks and with the same
		/// DBA_ADVISOR_TASKS privilege check. bRefresh is taken by value, so the caller's flag is
		/// left unchanged.
		/// </summary>
		private void GetSQLTuningAdvisorTasksHelper(bool bRefresh, bool bFetchDependencies)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.SQLTuningAdvisorTask);
            }
            // Only schemas still lacking these task objects are queried; with none, nothing else
            // happens in this method.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.SQLTuningAdvisorTask, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderObjects = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // One check decides both which query text is built and where each row's owner
                    // is taken from in the loop.
                    bool hasDBA = HasDBAViewPrivs("DBA_ADVISOR_TASKS");
                    if (hasDBA)
                    {
                        sqlCmd.CommandText = ConnectionSQLContainer.GetBasicDBASQL(this.DBVersion, SchemaObjectType.SQLTuningAdvisorTask, alSchemas, sqlCmd.Parameters);
                    }
                    else
                    {
                        sqlCmd.CommandText = ConnectionSQLContainer.GetBasicUSERSQL(this.DBVersion, SchemaObjectType.SQLTuningAdvisorTask, alSchemas, sqlCmd.Parameters);
                    }
                    dataReaderObjects = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    SQLTuningAdvisorTask sqlTuningAdvisorTask = null;
                    bool bFound = false;
                    while (dataReaderObjects.Read())
                    {
                        // Name from TASK_NAME; owner from OWNER only when the DBA query ran,
                        // otherwise from OwnerSchemaName.
                        string currName = dataReaderObjects["TASK_NAME"] as string;
                        string currOwner;
                        if (hasDBA)
                        {
                            currOwner = dataReaderObjects["OWNER"] as string;
                        }
                        else
                        {
                            currOwner = this.OwnerSchemaName;
                        }

                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.SQLTuningAdvisorTask);
                        if (basicSource == null)
                        {
                            bFound = false;
                            sqlTuningAdvisorTask = new SQLTuningAdvisorTask(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            sqlTuningAdvisorTask = basicSource as SQLTuningAdvisorTask;
                            // No InitAttributes call on reuse; the object is just marked
                            // uninitialized while it is refilled.
                            sqlTuningAdvisorTask.SetObjectStateInitialized(false);
                        }

                        sqlTuningAdvisorTask.m_name = currName;
                        sqlTuningAdvisorTask.m_ownerSchema = currOwner;
                        // FillAdvisorTaskData reads the current row, the same call the ADDM helper
                        // uses.
                        sqlTuningAdvisorTask.FillAdvisorTaskData(dataReaderObjects);
                        sqlTuningAdvisorTask.SetObjectStateInitialized(true);

                        // New tasks go into SQLTuningAdvisorTaskCollection; reused ones are
                        // already there.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.SQLTuningAdvisorTask] as SQLTuningAdvisorTaskCollection).AddOrReplace(sqlTuningAdvisorTask);
                        }
                    } // end while(dataReaderObjects.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.SQLTuningAdvisorTask])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // OracleException is wrapped in OmoException; finally still disposes the
                    // reader and command.
                    throw new OmoException(e);
                }
                finally
                {
                    // Reader closed and disposed first, then the command.
                    if (dataReaderObjects != null)
                    {
                        dataReaderObjects.Close();
                        dataReaderObjects.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }

		}

		/// <summary>
		/// Loads XML schemas with the common find-or-create flow, reading each row through
		/// ExtractSchemaInfo and returning bRefresh as true to the caller when the query ran. A
		/// reused, already initialized object is reset with Init rather than InitAttributes.
		/// </summary>
		private void GetXMLSchemasHelper(ref bool bRefresh, bool bFetchDependencies)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.XmlSchema);
            }
            // Only schemas still needing XML schema objects are queried.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.XmlSchema, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                // Sets the caller's refresh flag through the ref parameter.
                bRefresh = true;
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderObjects = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.XmlSchema, alSchemas, sqlCmd.Parameters);
                    dataReaderObjects = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    XMLSchema xmlSchema = null;
                    bool bFound = false;
                    while (dataReaderObjects.Read())
                    {
                        // Direct (string) casts throw InvalidCastException for DBNull values,
                        // which bypasses the OracleException catch.
                        string currName = (string)dataReaderObjects[m_Privilegename];
                        string currOwner = (string)dataReaderObjects["OWNER"];
                        ModifyObjectNameList(ObjectNamesListOperation.Add, currOwner, SchemaObjectType.XmlSchema, currName, null); //do this always to make sure that schema always contains an entry in the cache
                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.XmlSchema);
                        if (basicSource == null)
                        {
                            bFound = false;
                            xmlSchema = new XMLSchema(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            xmlSchema = basicSource as XMLSchema;
                            // An already initialized schema object is reset with Init before the
                            // new row is read into it.
                            if (xmlSchema.IsInitialized)
                            {
                                xmlSchema.Init();
                            }
                            xmlSchema.SetObjectStateInitialized(false);
                        }

                        xmlSchema.m_name = currName;
                        xmlSchema.m_ownerSchema = currOwner;
                        // The row is read while the reader is positioned on it; the two flags are
                        // passed as constants here.
                        xmlSchema.ExtractSchemaInfo(dataReaderObjects, false, true);
                        xmlSchema.SetObjectStateInitialized(true);

                        // Only new XML schemas are added to XMLSchemaCollection.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.XmlSchema] as XMLSchemaCollection).AddOrReplace(xmlSchema);
                        }
                    } // end while(dataReaderObjects.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.XmlSchema])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Oracle errors are rethrown wrapped in OmoException.
                    throw new OmoException(e);
                }
                finally
                {
                    // Here the command is disposed before the reader, and the reader is disposed
                    // without a separate Close call.
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                    if (dataReaderObjects != null)
                        dataReaderObjects.Dispose();
                }
            }
		}

		/// <summary>
		/// Loads Java classes, keyed by their long object name, with the common find-or-create
		/// flow, then optionally fetches their dependencies. bRefresh returns true to the caller
		/// when the class query ran.
		/// </summary>
		private void GetJavaClassesHelper(ref bool bRefresh, bool bFetchDependencies)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.JavaClass);
            }
            // Only schemas still lacking Java class objects are queried.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.JavaClass, DataToFetch.Objects, bRefresh);
            if (alSchemas.Count > 0)
            {
                // Sets the caller's flag and makes the dependency request below use refresh.
                bRefresh = true;
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderObjects = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.JavaClass, alSchemas, sqlCmd.Parameters);
                    dataReaderObjects = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    JavaClass javaClass = null;
                    bool bFound = false;
                    while (dataReaderObjects.Read())
                    {
                        // The long name from OBJECTLONGNAME is the key used by the name list and
                        // FindDBObject, so a class is matched in the cache by that name.
                        string currName = dataReaderObjects["OBJECTLONGNAME"] as string;
                        // The owner column key is taken from JavaClassSupport.OWNERINDICATOR
                        // rather than a literal OWNER.
                        string currOwner = dataReaderObjects[Support.JavaClassSupport.OWNERINDICATOR] as string;
                        m_conn.ModifyObjectNameList(ObjectNamesListOperation.Add, currOwner, SchemaObjectType.JavaClass, currName, null); //do this always to make sure that schema always contains an entry in the cache
                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.JavaClass);
                        if (basicSource == null)
                        {
                            bFound = false;
                            javaClass = new JavaClass(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            javaClass = basicSource as JavaClass;
                            if (javaClass.IsInitialized)
                            {
                                // InitAttributes resets a class that was already initialized
                                // before it is refilled.
                                javaClass.InitAttributes();
                            }
                            javaClass.SetObjectStateInitialized(false);
                        }

                        javaClass.m_name = currName;
                        javaClass.m_ownerSchema = currOwner;
                        // The short OBJECT_NAME is kept separately in m_shortNameSource, alongside
                        // the long name used as m_name.
                        javaClass.m_shortNameSource = dataReaderObjects["OBJECT_NAME"] as string;
                        // FillData reads the rest of the current row.
                        javaClass.FillData(dataReaderObjects);
                        javaClass.SetObjectStateInitialized(true);

                        // Only new classes are added to JavaClassCollection.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.JavaClass] as JavaClassCollection).AddOrReplace(javaClass);
                        }
                    } // end while(dataReaderObjects.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.JavaClass])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // OracleException is rethrown as OmoException.
                    throw new OmoException(e);
                }
                finally
                {
                    // Reader closed and disposed before the command.
                    if (dataReaderObjects != null)
                    {
                        dataReaderObjects.Close();
                        dataReaderObjects.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }
            // Dependencies are requested with the refresh value left by the object step.
            if (bFetchDependencies)
            {
                alSchemas = GetSchemasToFetch(SchemaObjectType.JavaClass, DataToFetch.Dependencies, bRefresh);
                if (alSchemas.Count > 0)
                {
                    FetchDependenciesForCollection(SchemaObjectType.JavaClass, alSchemas);
                }
            }
		}

		/// <summary>
		/// Loads database links, adding PUBLIC to the schema list so public links are read in the
		/// same query. bRefresh is taken by value. m_bPublicDBLinksFetched records whether public
		/// links have been read, so later calls without refresh leave PUBLIC out.
		/// </summary>
		private void GetDatabaseLinksHelper(bool bRefresh, bool bFetchDependencies)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.DatabaseLink);
            }
            // For example, a first call without refresh and GetSchemasToFetch returning SCOTT
            // queries SCOTT and PUBLIC together. A later call without refresh that returns nothing
            // queries no schema at all.
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.DatabaseLink, DataToFetch.Objects, bRefresh); 
            // PUBLIC is added even when GetSchemasToFetch returned no schemas, so the count check
            // below can be passed by PUBLIC alone.
            if (bRefresh || !m_bPublicDBLinksFetched)
            {
                alSchemas.Add("PUBLIC"); //always check PUBLIC for End DBlinks
            }
            if (alSchemas.Count > 0)
            {
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderObjects = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // GetBasicSQL builds one statement for every entry in alSchemas, including
                    // PUBLIC when it was added.
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.DatabaseLink, alSchemas, sqlCmd.Parameters); 
                    dataReaderObjects = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    DatabaseLink databaseLink = null;
                    bool bFound = false;
                    bool isPublic = false;
                    while (dataReaderObjects.Read())
                    {
                        string currName = dataReaderObjects["DB_LINK"] as string;
                        string currOwner = dataReaderObjects["OWNER"] as string;
                        // Exact, case-sensitive comparison with the uppercase PUBLIC owner.
                        isPublic = (currOwner == "PUBLIC");
                        ModifyObjectNameList(ObjectNamesListOperation.Add, currOwner, SchemaObjectType.DatabaseLink, 
                            currName, null); //do this always to make sure that schema always contains an entry in the cache
                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.DatabaseLink);
                        // New links are created for owner and name pairs not found by
                        // FindDBObject; found ones are reset with InitAttributes if already
                        // initialized.
                        if (basicSource == null)
                        {
                            bFound = false;
                            databaseLink = new DatabaseLink(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            databaseLink = basicSource as DatabaseLink;
                            if (databaseLink.IsInitialized)
                            {
                                databaseLink.InitAttributes();
                            }
                            databaseLink.SetObjectStateInitialized(false);
                        }

                        databaseLink.m_name = currName;
                        databaseLink.m_ownerSchema = currOwner;
                        // IsPublic is set before SetConnectionDetails reads the rest of the row.
                        databaseLink.IsPublic = isPublic;
                        databaseLink.SetConnectionDetails(dataReaderObjects);
                        databaseLink.SetObjectStateInitialized(true);

                        // Only new links are added to DatabaseLinkCollection.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.DatabaseLink] as DatabaseLinkCollection).AddOrReplace(databaseLink);
                        }
                    } // end while(dataReaderObjects.Read())
                    //update the schema hashtable to know that if that info
                    Hashtable dataFetched;
                    // Each queried owner is marked as fetched if m_hashSchemas holds an entry for
                    // it; owners without one are skipped rather than throwing.
                    foreach (string ownerName in alSchemas)
                    {
                        dataFetched = m_hashSchemas[ownerName] as Hashtable;
                        if (dataFetched != null) //This means that there is no schema for that client. This is true for PUBLIC.
                        { ((DataFetchedInfo)(dataFetched[SchemaObjectType.DatabaseLink])).Objects = true; }
                    }
                    m_bPublicDBLinksFetched = true; //separate it from the ones above as in above  may be some users may not be there.
                }
                catch (OracleException e)
                {
                    // Oracle errors are rethrown wrapped in OmoException.
                    throw new OmoException(e);
                }
                finally
                {
                    // Reader closed and disposed, then the command, each null-guarded.
                    if (dataReaderObjects != null)
                    {
                        dataReaderObjects.Close();
                        dataReaderObjects.Dispose();
                    }
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                }
            }
		}

		/// <summary>
		/// Loads DDL or event triggers with the common find-or-create flow, then optionally fetches
		/// dependencies and debug flags. bRefresh is taken by value and not changed, so those later
		/// requests use the caller's own refresh value. No name-list entries are added while the
		/// rows are read.
		/// </summary>
		private void GetDDLOrEventTriggersHelper(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
		{
            if (bRefresh)
            {
                ResetNamesListObjectType(SchemaObjectType.Trigger);
            }
            ArrayList alSchemas = GetSchemasToFetch(SchemaObjectType.Trigger, DataToFetch.Objects, bRefresh); //make sure that even when they specify REFRESH=>1 on a particular schema, we do fetch the other schemas first time around
            if (alSchemas.Count > 0)
            {
                OracleCommand sqlCmd = null;
                OracleDataReader dataReaderTriggers = null;
                try
                {
                    sqlCmd = new OracleCommand();
                    sqlCmd.Connection = m_conn.GetConnection();
                    sqlCmd.CommandType = CommandType.Text;
                    // One statement covers all schemas in alSchemas; GetBasicSQL receives
                    // sqlCmd.Parameters.
                    sqlCmd.CommandText = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, SchemaObjectType.Trigger, alSchemas, sqlCmd.Parameters); 
                    dataReaderTriggers = Utils.Execute(sqlCmd);
                    OmoObject basicSource = null;
                    DDLOrEventTrigger dEtrigger = null;
                    bool bFound = false;
                    while (dataReaderTriggers.Read())
                    {
                        // The (string) casts throw InvalidCastException for DBNull name or owner
                        // values.
                        string currName = (string)dataReaderTriggers[m_Privilegename];
                        string currOwner = (string)dataReaderTriggers["OWNER"];
                        // FindDBObject is searched under the Trigger type, and new objects are
                        // created as DDLOrEventTrigger.
                        basicSource = FindDBObject(currOwner, currName, SchemaObjectType.Trigger);
                        if (basicSource == null)
                        {
                            bFound = false;
                            dEtrigger = new DDLOrEventTrigger(m_schObj);
                        }
                        else
                        {
                            bFound = true;
                            dEtrigger = basicSource as DDLOrEventTrigger;
                            if (dEtrigger.IsInitialized)
                            {
                                // InitAttributes resets a trigger that was already initialized
                                // before it is refilled.
                                dEtrigger.InitAttributes();
                            }
                            dEtrigger.SetObjectStateInitialized(false);
                        }

                        dEtrigger.m_name = currName;
                        dEtrigger.m_ownerSchema = currOwner;
                        // ReadBasicProperties and then ReadTriggerProperties both read the current
                        // row before the trigger is marked initialized.
                        dEtrigger.ReadBasicProperties(dataReaderTriggers);
                        dEtrigger.ReadTriggerProperties(dataReaderTriggers, false);
                        dEtrigger.SetObjectStateInitialized(true);

                        // New triggers are added to DDLOrEventTriggerCollection; reused ones are
                        // already in it.
                        if (!bFound)
                        {
                            (m_hashObjCollection[SchemaObjectType.Trigger] as DDLOrEventTriggerCollection).AddOrReplace(dEtrigger);
                        }
                    } // end while(dataReaderTriggers.Read())
                    //update the schema hashtable to know that if that info
                    foreach (string ownerName in alSchemas)
                    {
                        ((DataFetchedInfo)((m_hashSchemas[ownerName] as Hashtable)[SchemaObjectType.Trigger])).Objects = true;
                    }
                }
                catch (OracleException e)
                {
                    // Oracle errors are rethrown as OmoException.
                    throw new OmoException(e);
                }
                finally
                {
                    // Command disposed before the reader here, both null-guarded.
                    if (sqlCmd != null)
                        sqlCmd.Dispose();
                    if (dataReaderTriggers != null)
                        dataReaderTriggers.Dispose();
                }
            }
            // Dependencies are fetched only for schemas GetSchemasToFetch still reports for the
            // Trigger type.
            if (bFetchDependencies)
            {
                alSchemas = GetSchemasToFetch(SchemaObjectType.Trigger, DataToFetch.Dependencies, bRefresh);
                if (alSchemas.Count > 0)
                {
                    FetchDependenciesForCollection(SchemaObjectType.Trigger, alSchemas);
                }
            }
            // FetchDebugFlag runs for the reported schemas; unlike the collection type helper, no
            // per-object SetDebugFlagToTrue loop follows.
            if (bFetchDebugFlags)
            {
                alSchemas = GetSchemasToFetch(SchemaObjectType.Trigger, DataToFetch.DebugFlags, bRefresh);
                if (alSchemas.Count > 0)
                {
                    FetchDebugFlag(SchemaObjectType.Trigger, alSchemas);
                }
            }
		}
		#endregion //get helpers

	}
}
