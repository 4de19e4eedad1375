/*
 * Loads and caches database-wide information for a Connection, and fetches dependencies for schema
 * object collections. The cached information covers profiles, AWR snapshots, user defined types,
 * user names, tablespaces, privileges, the global database name, the owner schema and the RAC
 * status. Most loaders follow one pattern: a fetched flag guards the query, a refresh argument
 * forces it, the cached container is reused rather than replaced, and OracleException is wrapped
 * in OmoException. The collection loaders mark or reset their existing entries, refill them from
 * the query rows and remove those still marked dropped, so objects already handed out keep their
 * identity across refreshes. Init builds one collection per SchemaObjectType under m_ownerSchema,
 * which SetOwnerSchema assigns, so the owner schema has to be known before Init runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Text;
using Oracle.DataAccess.Client;
using OmoString = System.String;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Connection to a database instance.
    /// </summary>
    public partial class Connection : OmoObject
    {
        #region Enumerations
        /// <summary>
        /// Enumerates possible values for RAC cluster status cached in the object.
        /// </summary>
        public enum DBRacClusterStatus
        {
            /// <summary>
            /// RAC enabled
            /// </summary>
            RacCluster,
            /// <summary>
            /// RAC feature not available
            /// </summary>
            NoRacCluster,
            /// <summary>
            /// RAC status query did not run
            /// </summary>
            NotDefined
        }
        #endregion

        /// <summary>
        /// Get Profile collection
        /// </summary>
        /// <param name="refresh">when set to true refreshes the profiles list</param>
        /// <exception cref="OmoException">If database related exception is encountered.</exception>
        private ProfileCollection GetProfileCollection(bool refresh)
        {
            // Queries only on the first call or when refresh is true; otherwise the cached
            // collection is returned as is, even if the database has changed since.
            if ((m_profileCollFetched == false) || (refresh == true))
            {
                // The collection is created once and then kept, so Profile objects handed out
                // earlier are the same instances that a refresh updates.
                if (m_profileCollection == null)
                {
                    m_profileCollection = new ProfileCollection(m_preserveCase);
                }

                // Virtually mark those profiles that we know are existing
                // in the database before the query.
                foreach (Profile prof in m_profileCollection)
                {
                    prof.InitAtributes();
                }

                OracleDataReader reader = null;
                try
                {
                    string profStmt = ConnectionSQLList.GetProfileSQL(false);
                    bool bTableExists = true;
                    try
                    {
                        // Runs with no bind parameters; if the profile view is missing, the reader
                        // stays null and is never read.
                        reader = Utils.Execute(this, profStmt, null, true, true);
                    }
                    catch (OracleException e)
                    {
                        // Oracle error table or view does not exist since
                        // Agents might not be installed, we return empty collection
                        if (e.Number == 942)
                        {
                            // With bTableExists false the read loop is skipped, but stale removal
                            // and the fetched flag below still run.
                            bTableExists = false;
                        }
                        else
                        {
                            // Any other Oracle error is rethrown here and, still inside the outer
                            // try, is converted to OmoException by the catch below.
                            throw (e);
                        }
                    }
                    // prevProfileName starts empty, so the first row always opens a new group.
                    string prevProfileName = String.Empty;
                    Profile profCurr = null;
                    if (bTableExists == true)
                    {
                        while (reader.Read())
                        {
                            String prName = (string)reader["PROFILE"];
                            // Rows for one profile are expected as a run with the same PROFILE
                            // value, and a new group starts whenever the name differs from the
                            // previous row's name. Example: rows A, A, B give two groups, and the
                            // second A row only feeds ReadProfileInfo again.
                            if ((prevProfileName.Length == 0 )|| ((prevProfileName != null) && (prevProfileName != prName)))
                            {
                                // Before switching to the next group, the finished profile is
                                // marked as existing in the database.
                                if (profCurr != null)
                                {
                                    profCurr.m_state = ObjectState.InDatabase;
                                    profCurr.m_internalState = InternalObjectState.Database;
                                    profCurr.ObjectExistsInDB();
                                }

                                // IF profile object already exists, use it and reset it.
                                profCurr = m_profileCollection["\"" + prName + "\""] as Profile;
                                // The lookup key wraps the name in double quotes; a miss means the
                                // profile is not cached yet, so a new one is created and added.
                                if (profCurr == null)
                                {
                                    // Create a new object for the new profile group
                                    profCurr = new Profile(this);
                                    profCurr.InternalName = prName;
                                    // Add the current profile collection just created.
                                    m_profileCollection.Add(profCurr);
                                }
                            }

                            // Every row, including the first of a group, goes to the current
                            // profile, so one profile gathers the data of all its rows.
                            profCurr.ReadProfileInfo(reader);

                            prevProfileName = prName;
                        }
                        // Handle the last object in the collection
                        if (profCurr != null)
                        {
                            // The loop closes a group only when the next one starts, so the final
                            // group is marked here; with zero rows profCurr stays null and nothing
                            // is marked.
                            profCurr.m_state = ObjectState.InDatabase;
                            profCurr.m_internalState = InternalObjectState.Database;
                            profCurr.ObjectExistsInDB();
                        }
                    }

                    // Virtually mark those profiles that we know are dropped.
                    m_profileCollection.RemoveObjects(InternalObjectState.Dropped, true);

                    // Set even after the ORA-942 path, so later calls without refresh do not query
                    // again; an exception leaves it unchanged so the next call retries.
                    m_profileCollFetched = true;
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    // Disposing in finally releases the reader on success and on error, and the
                    // null check covers the 942 path where no reader was created.
                    if (reader != null) { reader.Dispose(); }
                }
            } 
             
            return m_profileCollection;
        } 

        /// <summary>
        /// Same load-once pattern as profiles, but refresh is passed by reference and is forced to
        /// true whenever a load happens, so the caller can tell that the collection was just
        /// rebuilt.
        /// </summary>
        private AWRSnapshotCollection GetAWRSnapshotCollection(ref bool refresh)
        {
            if ((m_AWRSnapshotCollFetched == false) || (refresh == true))
            {
                // Also set on the no-privilege path below, which empties the collection.
                refresh = true;

                if (m_AWRSnapshotCollection == null)
                {
                    m_AWRSnapshotCollection = new AWRSnapshotCollection(m_preserveCase);
                }

                // Check whether we have the privs to read DBA_HIST_SNAPSHOT. This view is used for fetching snapshot attributes.
                // If not, simply return an empty collection.
                if (this.HasDBAViewPrivs("DBA_HIST_SNAPSHOT") == false)
                {
                    // Without access the cache is emptied and flagged as fetched, so later calls
                    // without refresh return the empty collection without checking privileges
                    // again.
                    m_AWRSnapshotCollection.Clear();
                    m_AWRSnapshotCollFetched = true;
                    return m_AWRSnapshotCollection;
                }

                OracleDataReader rs = null;
                try
                {
                    // Virtually mark all snapshot objects as "dropped" in database.
                    // We will reset the dropped marker for those snapshots for
                    // which we find information of in the query below.
                    m_AWRSnapshotCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);

                    string InitConnectionMemoryStatement = ConnectionSQLList.GetAWRSnapshotPropSQL(false);
                    // The statement runs on this connection with no bind parameters.
                    rs = Utils.Execute(this, InitConnectionMemoryStatement, null, true, true);
                    

                    while (rs.Read())
                    {
                        // SNAP_ID is converted with the invariant culture so the name does not
                        // depend on the current locale, e.g. 1234 becomes "1234", which is then
                        // looked up in its OmoObject.AddQuotes form.
                        String AWRSnapshotName = Convert.ToString(rs["SNAP_ID"], System.Globalization.CultureInfo.InvariantCulture);
                        AWRSnapshot AWRSnapshotObj = m_AWRSnapshotCollection[OmoObject.AddQuotes(AWRSnapshotName)] as AWRSnapshot;
                        if (AWRSnapshotObj == null)
                        {
                            AWRSnapshotObj = new AWRSnapshot(this);
                            AWRSnapshotObj.m_name = AWRSnapshotName;
                            m_AWRSnapshotCollection.Add(AWRSnapshotObj);
                        }

                        // Existing and new snapshots are both refilled from the current row.
                        AWRSnapshotObj.FillAWRSnapshotData(rs);

                        // Note that the snapshot is valid and in DB.
                        AWRSnapshotObj.SetObjectStateInitialized(true);
                    }
                    // Snapshots the query did not return still carry the Dropped state set before
                    // the loop and are removed from the collection.
                    m_AWRSnapshotCollection.RemoveObjects(InternalObjectState.Dropped);

                    // Reached only after every row was read; an exception leaves the flag false so
                    // the next call tries again.
                    m_AWRSnapshotCollFetched = true;
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if (rs != null) { rs.Dispose(); }

                }

            }

            return m_AWRSnapshotCollection;
        }
        
        /// <summary>
        /// Get user defined type information from database.
        /// 
        /// This method reads the list of all types from the DB and populates the
        /// type cache for quick access during DDL generation.
        /// </summary>
        /// <param name="pConnectionObject">Connection object.</param>
        /// <param name="pFetchFromDB">when true, refresh the types from the database</param>
        /// <returns>Collection of user defined types.</returns>
        internal System.Collections.Hashtable GetUserDefinedTypes(Connection pConnectionObject,
          bool pFetchFromDB)
        {
            // Queries when the cache was never filled or pFetchFromDB is true; otherwise the same
            // Hashtable instance is returned, so callers also see later refills made in place.
            if (m_userTypesFetchedFromDB == false || pFetchFromDB)
            {
                GetTypeInfoFromDB(pConnectionObject);
            }
            return m_DBUserDefinedTypeList;
        }//GetUserDefinedTypes

        /// <summary>
        /// Get user defined type information from database.
        /// 
        /// This method reads the list of all types from the DB and populates the
        /// type cache for quick access during DDL generation.
        /// </summary>
        /// <param name="pConnObj">Connection object.</param>
        /// <remarks>
        /// We are using a system wide (non-owner schema specific) query against
        /// system views to get user defined types.  This is so because we need type
        /// information not only of user types in currently logged in schema, but also
        /// all schemas (tables, columns) as well as SYS objects (proxyqueryDB etc)
        /// </remarks>
        private void GetTypeInfoFromDB(Connection pConnObj)
        {
            OracleCommand ociStatement = null;
            OracleDataReader readerUDT = null;
            try
            {
                // The existing table is cleared rather than replaced, keeping references held
                // elsewhere valid; if the query then fails, the table stays empty and
                // m_userTypesFetchedFromDB keeps its previous value.
                if (m_DBUserDefinedTypeList == null)
                {
                    m_DBUserDefinedTypeList = new System.Collections.Hashtable();
                }
                else
                {
                    m_DBUserDefinedTypeList.Clear();
                }

                ociStatement = new OracleCommand();
                // Uses the connection of the passed object, which need not be this one.
                ociStatement.Connection = pConnObj.GetConnection();
                ociStatement.CommandType = System.Data.CommandType.Text;
                ociStatement.CommandText = m_getTypeInformationQuery;
                // The statement is kept out of the statement cache, and BindByName makes the two
                // parameters bind by their names PREDEFINED and TYPE instead of by position.
                ociStatement.AddToStatementCache = false;
                ociStatement.BindByName = true;
                OracleParameter ociParamGVNull = null;
                OracleParameter ociParamGVType = null;
                // PREDEFINED is bound to "NO" and TYPE to "COLLECTION"; how they filter is set by
                // m_getTypeInformationQuery.
                ociParamGVNull = new OracleParameter("PREDEFINED",
                    OracleDbType.Varchar2, "NO", ParameterDirection.Input);
                ociParamGVType = new OracleParameter("TYPE",
                    OracleDbType.Varchar2, "COLLECTION", ParameterDirection.Input);
                ociStatement.Parameters.Add(ociParamGVNull);
                ociStatement.Parameters.Add(ociParamGVType);

                int count = 0;
                readerUDT = Utils.Execute(ociStatement);

                // The parameters are detached and disposed right after execution, before any row
                // is read.
                ociStatement.Parameters.Clear();
                if (ociParamGVNull != null)
                {
                    ociParamGVNull.Dispose();
                }
                if (ociParamGVType != null)
                {
                    ociParamGVType.Dispose();
                }

                while (readerUDT.Read())
                {
                    string sCollType = string.Empty;
                    string sOwner = string.Empty;
                    string sDefKey;
                    string stype_name = (string)readerUDT["TYPE_NAME"];
                    string strippedTrailingSpace = stype_name.Trim();
                    // The name is trimmed and compared ignoring case, so "xmltype " and "XMLTYPE"
                    // are both skipped and never enter the table.
                    if (String.Compare(strippedTrailingSpace, "XMLTYPE", true) != 0)
                    {
                        sCollType = (string)readerUDT["COLL_TYPE"];
                        object objOwner = readerUDT["OWNER"];
                        // A NULL OWNER leaves sOwner empty, which gives a key that starts with the
                        // dot.
                        if (objOwner is System.DBNull == false)
                        {
                            sOwner = (string)objOwner;
                        }

                        UserDefinedTypes UDType = new UserDefinedTypes(stype_name, sCollType, sOwner);

                        // The key is owner and type name joined by a dot, e.g. owner HR and type
                        // ADDR_T give "HR.ADDR_T"; the untrimmed type name is used, and a later
                        // row with the same key replaces the earlier entry through the indexer.
                        sDefKey = sOwner + "." +  stype_name;

                        m_DBUserDefinedTypeList[sDefKey] = UDType;
                        count++;
                    }
                }

                // Set only after all rows were read without error.
                m_userTypesFetchedFromDB = true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                // The reader is closed and disposed before its command.
                if (readerUDT != null) { readerUDT.Close(); readerUDT.Dispose(); }
                if (ociStatement != null) { ociStatement.Dispose(); }
            }

        } //GetTypeInfoFromDB

        /// <summary>
        /// Initialize the collections of the connection object.
        /// </summary>
        private void Init()
        {
            // Every collection here is created empty; Init runs no query.
            m_includeSchemaList = new System.Collections.ArrayList(10);

            // Roles
            m_roleCollection = new RoleCollection(PreserveCase);

            // Users
            m_userCollection = new UserCollection(PreserveCase);

            // Profiles
            m_profileCollection = new ProfileCollection(PreserveCase);

            // Schemas
            m_hashSchemas = new System.Collections.Hashtable(5);

            // All Object Collection Supported By This Class
            m_hashObjCollection = new System.Collections.Hashtable(15);

            // Each schema object type gets one collection tagged with m_ownerSchema and stored
            // under its SchemaObjectType key; Hashtable.Add throws on a repeated key, so each type
            // can appear only once.
            TableCollection tblObjectCol = new TableCollection(m_preserveCase);
            tblObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Table, tblObjectCol);

            SynonymCollection synObjectCol = new SynonymCollection(m_preserveCase);
            synObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Synonym, synObjectCol);

            ViewCollection viewObjectCol = new ViewCollection(m_preserveCase);
            viewObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.View, viewObjectCol);

            SequenceCollection seqObjectCol = new SequenceCollection(m_preserveCase);
            seqObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Sequence, seqObjectCol);

            StoredProcedureCollection stProcObjectCol = new StoredProcedureCollection(m_preserveCase);
            stProcObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.StoredProcedure, stProcObjectCol);

            FunctionCollection funcObjectCol = new FunctionCollection(m_preserveCase);
            funcObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Function, funcObjectCol);

            PackageCollection pkgObjectCol = new PackageCollection(m_preserveCase);
            pkgObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Package, pkgObjectCol);

            PackageBodyCollection pkgBodyObjectCol = new PackageBodyCollection(m_preserveCase);
            pkgBodyObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.PackageBody, pkgBodyObjectCol);

            ObjectTypeCollection objTypeObjectCol = new ObjectTypeCollection(m_preserveCase);
            objTypeObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.ObjectType, objTypeObjectCol);

            ObjectTypeBodyCollection objTypeBodyObjectCol = new ObjectTypeBodyCollection(m_preserveCase);
            objTypeBodyObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.ObjectTypeBody, objTypeBodyObjectCol);

            CollectionTypeCollection collTypeObjectCol = new CollectionTypeCollection(m_preserveCase);
            collTypeObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.CollectionType, collTypeObjectCol);

            QueueCollection queueObjectCol = new QueueCollection(m_preserveCase);
            queueObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Queue, queueObjectCol);

            QueueTableCollection queueTableObjectCol = new QueueTableCollection(m_preserveCase);
            queueTableObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.QueueTable, queueTableObjectCol);

            TransformationCollection transformationObjectCol = new TransformationCollection(m_preserveCase);
            transformationObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Transformation, transformationObjectCol);

            ADDMTaskCollection addmTaskObjectCol = new ADDMTaskCollection(m_preserveCase);
            addmTaskObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.ADDMTask, addmTaskObjectCol);

            SQLTuningAdvisorTaskCollection sqlTuningAdvisorObjectCol = new SQLTuningAdvisorTaskCollection(m_preserveCase);
            sqlTuningAdvisorObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.SQLTuningAdvisorTask, sqlTuningAdvisorObjectCol);

            XMLSchemaCollection xmlSchemaObjectCol = new XMLSchemaCollection(m_preserveCase);
            xmlSchemaObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.XmlSchema, xmlSchemaObjectCol);

            JavaClassCollection javaClassObjectCol = new JavaClassCollection(m_preserveCase);
            javaClassObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.JavaClass, javaClassObjectCol);

            DatabaseLinkCollection databaseLinkObjectCol = new DatabaseLinkCollection(m_preserveCase);
            databaseLinkObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.DatabaseLink, databaseLinkObjectCol);

            DDLOrEventTriggerCollection ddlOrEventTriggerObjectCol = new DDLOrEventTriggerCollection(m_preserveCase);
            ddlOrEventTriggerObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Trigger, ddlOrEventTriggerObjectCol);

            AssemblyCollection assemblyObjectCol = new AssemblyCollection(m_preserveCase);
            assemblyObjectCol.OwnerSchemaName = m_ownerSchema;
            m_hashObjCollection.Add(SchemaObjectType.Assembly, assemblyObjectCol);

            // Configure the connection so that it will start refering to this set of objects.
            m_includeSchemaList.Add(m_ownerSchema);
            // UpdateIncludeSchemas runs after the owner schema has been added to
            // m_includeSchemaList, so it sees that entry.
            UpdateIncludeSchemas();
        }

        /// <summary>
        /// Replays queued name-list changes in first-in, first-out order: first every object
        /// modification in m_objectNamesListQueue, then every schema removal.
        /// </summary>
        private void OnObjectNamesListFetched()
        {
            // Any exception stops the replay and empties the object-modification queue; the
            // schema-removal queue keeps the entries not yet processed, and the exception is not
            // passed on.
            try
            {
                if (m_objectNamesListQueue != null)
                {
                    while (m_objectNamesListQueue.Count > 0)
                    {
                        // Null entries, and entries that are not ObjectNamesListObject, are
                        // dequeued and dropped with no effect.
                        ObjectNamesListObject o = m_objectNamesListQueue.Dequeue() as ObjectNamesListObject;
                        if (o != null)
                        {
                            // Each entry is applied with the operation, owner schema, type, name
                            // and new name stored when it was queued.
                            ModifyObjectNamesListActual(o.m_operation, o.m_objOwnerSchemaName, o.m_objType, o.m_objName, o.m_newObjName);
                        }
                    }
                }

                // Schema removals run only after all object modifications are done.
                if (m_objectNamesRemSchemaQueue != null)
                {
                    while (m_objectNamesRemSchemaQueue.Count > 0)
                    {
                        string schemaname = m_objectNamesRemSchemaQueue.Dequeue() as string;
                        if (schemaname != null)
                        {
                            RemoveSchemaFromObjectNameListActual(schemaname);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Zap the contents, in case there was a bad apple.
                m_objectNamesListQueue.Clear();
            }
        }

        /// <summary>
        /// Get the global database name from DB and assign global member variables for
        /// domain name etc.
        /// </summary>
        private void GetGlobalDBName()
        {
            // The global-name query runs on m_Connection outside the statement cache, and only its
            // first row is read.
            OracleCommand ociStatement = new OracleCommand();
            ociStatement.Connection = m_Connection;
            ociStatement.CommandType = System.Data.CommandType.Text;
            ociStatement.CommandText = ConnectionSQLList.QueryGlobalDBName;
            ociStatement.AddToStatementCache = false;
            OracleDataReader rqueryGlobalDBName = Utils.Execute(ociStatement);
            rqueryGlobalDBName.Read();
            int ordGlobalDBName = -1;
            string sGlobalDBname = "";

            ordGlobalDBName = -1;
            // The ordinal is looked up by column name inside the IsDBNull call; a NULL value
            // leaves sGlobalDBname empty.
            if (rqueryGlobalDBName.IsDBNull(ordGlobalDBName = rqueryGlobalDBName.GetOrdinal(m_ColumnGlobdbname)) == false)
            {
                sGlobalDBname = rqueryGlobalDBName.GetString(ordGlobalDBName);
            }
    
            if (sGlobalDBname.Length != 0)
            {
                // The domain is everything after the first dot. Example: "DB1.SALES.CORP" has its
                // first dot at 3, so Substring(4, 14 - 3 - 1 = 10) gives "SALES.CORP" and
                // m_bDomainexists becomes true.
                int pos = sGlobalDBname.IndexOf(".", 0);
                // A non-empty name with no dot leaves m_Domainname and m_bDomainexists at their
                // earlier values; only an empty name resets them.
                if (pos != -1)
                {
                    m_Domainname = sGlobalDBname.Substring(pos + 1, (sGlobalDBname.Length - pos - 1));
                    m_bDomainexists = true;
                }
            }
            else
            {
                m_Domainname = string.Empty;
                m_bDomainexists = false;
            }
            rqueryGlobalDBName.Dispose();
            ociStatement.Dispose();
        }

        /// <summary>
        /// Get all the schema (here user/owner, we use these terms
        /// interchangeably though the right term is owner) existing in the
        /// database.
        /// </summary>
        /// <exception cref="OmoException">If database related exception is
        /// encountered.</exception>
        private void GetUserNamesFromDB()
        {
            OracleCommand ociStatement = null;
            OracleDataReader ociReader = null;
            try
            {
                // The list is reused and cleared, so a reload replaces its contents in place.
                if (m_userList == null)
                {
                    m_userList = new System.Collections.ArrayList();
                }
                else
                {
                    m_userList.Clear();
                }

                ociStatement = new OracleCommand();
                ociStatement.Connection = m_Connection;
                ociStatement.CommandType = System.Data.CommandType.Text;
                ociStatement.CommandText = ConnectionSQLList.QueryAllUsers;

                ociReader = Utils.Execute(ociStatement);

                while (ociReader.Read())
                {
                    // Each row adds one name, in the order the query returns them.
                    string strUser =
                            (string)ociReader[m_Schemaname];
                    m_userList.Add(strUser);
                }

                // Set only after all rows were read without error.
                m_usersFetched = true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (ociReader != null) { ociReader.Dispose(); }
                if (ociStatement != null) { ociStatement.Dispose(); }
            }
        }

        /// <summary>
        /// Set owner schema based on the DBA Privilege of the connection.
        /// </summary>
        /// <param name="UserType"></param>
        /// <exception cref="OmoException">If database related exception is
        /// encountered.</exception>
        private void SetOwnerSchema(DBAPrivilegeType UserType)
        {
            string UserName = string.Empty;
            try
            {
                // CASE 1: Check if this is an OS authentication login or
                // proxy authentication login.
                if ((UserID == "/") ||
                    (string.IsNullOrEmpty(m_proxyUsername) == false))
                {
                    // The logged-in name is taken from the USER column of the query result rather
                    // than from UserID.
                    const string UserDetectColumnUser = "USER";
                    OracleCommand ociStatement = new OracleCommand(
                                                    ConnectionSQLList.QueryToGetLoggedInUserName,
                                                    m_Connection);
                    ociStatement.CommandType = System.Data.CommandType.Text;
                    OracleDataReader ociReader = Utils.Execute(ociStatement);
                    int UserCount = 0; // number of users we have already processed
                    // must be at most a single record
                    while (ociReader.Read())
                    {
                        if (UserCount > 1)
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                        object ssObj = ociReader[UserDetectColumnUser];
                        // A NULL USER value raises OMO_INTERNAL_ERR instead of leaving the schema
                        // name empty.
                        if (!(ssObj is System.DBNull))
                        {
                            UserName = ssObj as string;
                        }
                        else
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                        }
                        UserCount++;
                    }
                } // CASE 2: Check if we are logged in without an
                  // administrative role
                else if (m_Role == DBAPrivilegeType.Default)
                {
                    // Without an administrative role, the schema is the login user ID.
                    UserName = UserID;
                }// CASE 3 : Check if we are logged in as SYSDBA; then set schema SYS
                else if (m_Role == DBAPrivilegeType.SysDBA)
                {
                    // SYSDBA sessions use the name held in m_SysUserLogin, while SYSOPER sessions
                    // use PUBLIC.
                    UserName = m_SysUserLogin;
                }// CASE 4 : Check if we are logged in as SYSOPER; then set schema PUBLIC
                else if (m_Role == DBAPrivilegeType.SysOPER)
                {
                    UserName = "PUBLIC";
                }

                // m_ownerSchema is the value Init later copies into every object collection.
                m_ownerSchema = UserName;

                // A new Schema object is built for the owner and marked as already in the
                // database, with name, owner and schema all set to the same value.
                m_schObj = new Schema(this);
                m_schObj.m_name = m_ownerSchema;
                m_schObj.m_ownerSchema = m_ownerSchema;
                m_schObj.m_schema = m_ownerSchema;
                m_schObj.m_state = ObjectState.InDatabase;
                m_schObj.m_internalState = InternalObjectState.Database;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

        // Build the connection string
        // The connection string contains username, password, db
        /// <summary>
        /// Build a connection string based on all the connection parameters.
        /// </summary>
        /// <param name="bIncludePasswd">Indicates whether to include the
        /// password in the returned connection string</param>
        private void BuildConnectionString(bool bIncludePasswd)
        {
            // The builder starts with the fixed m_EnlistPoolingoff prefix, then appends each
            // non-empty part as its key text, the value and a ';'.
            StringBuilder sb = new System.Text.StringBuilder(m_EnlistPoolingoff);
            
            if (m_userId.Length != 0)
            {
                sb.Append(m_Username);
                // User id, password and the proxy credentials are wrapped by OmoObject.AddQuotes,
                // while the TNS alias is appended unchanged.
                sb.Append(OmoObject.AddQuotes(m_userId));
                sb.Append(";");
            }
            // Passwords are written only when bIncludePasswd is true, so the two cached strings
            // differ only in the password and proxy password parts.
            if (bIncludePasswd && m_passWord.Length != 0)
            {
                sb.Append(m_Userpasswd);
                sb.Append(OmoObject.AddQuotes(m_passWord));
                sb.Append(";");
            }
            if (m_tnsAlias.Length != 0)
            {
                sb.Append(m_Tnsalias);
                sb.Append(m_tnsAlias);
                sb.Append(";");
            }
            if (m_proxyUsername.Length != 0)
            {
                sb.Append(m_Prxyusername);
                sb.Append(OmoObject.AddQuotes(m_proxyUsername));
                sb.Append(";");
            }
            if (bIncludePasswd && m_proxyPasswd.Length != 0)
            {
                sb.Append(m_Prxyuserpasswd);
                sb.Append(OmoObject.AddQuotes(m_proxyPasswd));
                sb.Append(";");
            }

            // The DBA privilege part comes last and has no trailing ';'; Default adds nothing.
            switch (m_Role)
            {
                case DBAPrivilegeType.SysDBA:
                    sb.Append(m_Dbaprivilge);
                    sb.Append(m_Sysdba);
                    break;
                case DBAPrivilegeType.SysOPER:
                    sb.Append(m_Dbaprivilge);
                    sb.Append(m_Sysoper);
                    break;
                case DBAPrivilegeType.Default:
                    break;
            }

            // Update the Connection Strings as required
            if (bIncludePasswd)
            {
                // Each variant has its own cached string and dirty flag, and building one leaves
                // the other's flag untouched.
                m_ConnectionStringWithPasswd = sb.ToString();
                m_connStringWithPasswdDirty = false;
            }
            else
            {
                m_ConnectionStringWithoutPasswd = sb.ToString();
                m_connStringWithoutPasswdDirty = false;
            }
            
        }

        /// <summary>
        /// Get all privileges (system, role, etc.) and store privileges in class.
        /// </summary>
        private void GetSystemPrivileges()
        {
            // A new table is created on each call, so privileges read by an earlier call are
            // discarded.
            m_HashPrivileges = new System.Collections.Hashtable(101);

            OracleCommand ociStatement = new OracleCommand();
            ociStatement.Connection = m_Connection;
            ociStatement.CommandType = System.Data.CommandType.Text;
            ociStatement.CommandText = ConnectionSQLList.QueryAllSysPrivileges;

            OracleDataReader rprivilege = Utils.Execute(ociStatement);

            string sPrivilege = "";
            while (rprivilege.Read() == true)
            {
                sPrivilege = "";
                int ordName = rprivilege.GetOrdinal(m_Privilegename);
                // Each privilege name becomes a key with the value false; a name returned twice
                // overwrites its own entry through the indexer instead of throwing.
                sPrivilege = rprivilege.GetString(ordName);
                {
                    m_HashPrivileges[sPrivilege] = (bool)false;
                }
            }
            rprivilege.Dispose();
            ociStatement.Dispose();
        }

        private TableSpaceCollection GetTableSpacesHelper(bool bRefresh)
        {
            // Throws InvalidOperationException until the connection is initialized, before the
            // cache is touched.
            if (IsInitialized == false)
            {
                throw new System.InvalidOperationException();
            }

            if (m_tableSpaceCollection == null)
            {
                m_tableSpaceCollection = new TableSpaceCollection(m_preserveCase);
            }

            TableSpaceCollection tableSpaceCollection = m_tableSpaceCollection;
            // On a first load no entry is marked; on a refresh every cached tablespace is first
            // marked NotInDatabase/Dropped and reset through InitAttributes.
            if ((m_isTableSpaceFetched == false) || (bRefresh == true))
            {
                //Before we start fetching the data from the database mark all the objects as dropped.
                if(bRefresh == true)
                {
                    tableSpaceCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                    foreach (TableSpace obj in tableSpaceCollection)
                    {
                        obj.InitAttributes();
                    }
                }

                OracleCommand ociStatement = null;
                OracleDataReader rsGetOutlineProps = null;
                try
                {
                    // The SQL is chosen by m_conn.DBVersion and runs on m_conn's connection.
                    string strStatement = ConnectionSQLContainer.GetBasicTblSpcSQL(m_conn.DBVersion, false, false);
                    ociStatement = new OracleCommand(strStatement);
                    ociStatement.Connection = m_conn.GetConnection();
                    ociStatement.CommandType = System.Data.CommandType.Text;
                    rsGetOutlineProps = Utils.Execute(ociStatement);
                    OmoObject obj = null;
                    TableSpace ol = null;
                    bool bExistingEntry = false;
                    string sPlname = string.Empty;
                    while (rsGetOutlineProps.Read() == true)
                    {
                        // The name is read from the column keyed by m_Privilegename.
                        sPlname = (string)rsGetOutlineProps[m_Privilegename];
                        // Lookup by the quoted name. A hit reuses the object and clears its
                        // initialized state while it is refilled; a miss creates a new TableSpace
                        // that is added only after it has been filled.
                        obj = tableSpaceCollection.GetByName("\"" + sPlname + "\"");
                        if (obj == null)
                        {
                            bExistingEntry = false;
                            ol = new TableSpace(this);
                        }
                        else
                        {
                            bExistingEntry = true;
                            ol = obj as TableSpace;
                            ol.SetObjectStateInitialized(false);
                        }
                        ol.m_name = sPlname;
                        // Tablespaces are stored with an empty owner schema.
                        ol.m_ownerSchema = string.Empty;
                        ol.FillTableSpaceProperties(rsGetOutlineProps, true);
                        ol.SetObjectStateInitialized(true);
                        if (!bExistingEntry)
                        {
                            tableSpaceCollection.Add(ol);
                        }
                    }
                    // Unseen entries are removed only on refresh, because only a refresh marked
                    // entries Dropped.
                    if (bRefresh)
                    {
                        tableSpaceCollection.RemoveObjects(InternalObjectState.Dropped, true);
                    }
                    m_isTableSpaceFetched = true;
                }
                catch (OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if (ociStatement != null) { ociStatement.Dispose(); }
                    if (rsGetOutlineProps != null) { rsGetOutlineProps.Dispose(); }
                }
            }

            // The fetched flag is also set on the path that skips the query.
            m_isTableSpaceFetched = true;
            return tableSpaceCollection;
        }

        /// <summary>
        /// Helper method to fetch Cluster status from the database.
        /// </summary>
        /// <returns>DBRacClusterStatus status</returns>
        private DBRacClusterStatus GetRacClusterStatus()
        {
            OracleCommand ociStatement = null;
            OracleParameter ociParam1 = null;
            // NotDefined is only the starting value; a completed call returns RacCluster or
            // NoRacCluster, and failures throw.
            DBRacClusterStatus racStatus = DBRacClusterStatus.NotDefined;
            try 
            {
                ociStatement = new OracleCommand();
                ociStatement.Connection = m_Connection;
                ociStatement.CommandType = System.Data.CommandType.Text;
                ociStatement.CommandText = ConnectionSQLList.QueryRacClusterStatus;
                ociParam1 = new OracleParameter();
                ociParam1.ParameterName = "RAC_CLUSTER_STATUS";
                ociParam1.DbType = System.Data.DbType.Int32;
                // The statement returns its result through the RAC_CLUSTER_STATUS output parameter
                // rather than a result set.
                ociParam1.Direction = System.Data.ParameterDirection.Output;
                ociStatement.Parameters.Add(ociParam1);
                Utils.ExecuteNonQuery(ociStatement);
                // Only the value 1 means RAC; any other integer gives NoRacCluster.
                if ((int)ociParam1.Value == 1)
                {
                    racStatus = DBRacClusterStatus.RacCluster;
                }
                else
                {
                    racStatus = DBRacClusterStatus.NoRacCluster;
                }
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (ociStatement != null) { ociStatement.Dispose(); }
                if (ociParam1 != null) { ociParam1.Dispose(); }
            }
            return racStatus;
        } //GetRacClusterStatus

        /// <summary>
        /// Fills dependency data for every cached object of one type and records, per schema, that
        /// dependencies were fetched. Object types and collection types are handled together, and
        /// the array passed on holds both collections.
        /// </summary>
        internal void FetchDependenciesForCollection(
            SchemaObjectType objType, System.Collections.ArrayList arrSchemasToFetch)
        {
            CollectionBase col = m_hashObjCollection[objType] as CollectionBase;
            // count starts with the size of the requested collection, or 0 if none is stored for
            // the type.
            int count = col == null ? 0 : col.Count;
            SchemaObjectType relatedObjType = SchemaObjectType.Undefined;
            CollectionBase relatedObjCol = null;
            switch (objType)
            {
                case SchemaObjectType.CollectionType:
                    relatedObjType = SchemaObjectType.ObjectType;
                    relatedObjCol = m_hashObjCollection[relatedObjType] as CollectionBase;
                    // For collection or object types, the size of the other collection of the pair
                    // is added. Example: 3 collection types and 2 object types give count 5; the
                    // requested type fills slots 0 to 2 and the related type slots 3 to 4.
                    count = relatedObjCol == null ? count : relatedObjCol.Count + count;
                    break;
                case SchemaObjectType.ObjectType:
                    relatedObjType = SchemaObjectType.CollectionType;
                    relatedObjCol = m_hashObjCollection[relatedObjType] as CollectionBase;
                    count = relatedObjCol == null ? count : relatedObjCol.Count + count;
                    break;
          }

    // With no objects the query is skipped, but the schemas are still marked as having their
    // dependencies fetched.
    if (count > 0)
    {
       OmoObject[] objs = new OmoObject[count];
       col.CopyTo(objs, 0);
       if (relatedObjCol != null && relatedObjCol.Count > 0)
       {
         relatedObjCol.CopyTo(objs, col.Count);
       }
       // The reader from FetchObjectDependenciesForType is disposed by the using block once
       // FillObjectCollectionDependencies has consumed it.
       using (OracleDataReader reader = FetchObjectDependenciesForType(objType, arrSchemasToFetch))
       {
         OmoObject.FillObjectCollectionDependencies(objs, reader);
       }
     }

     // Each schema in arrSchemasToFetch is expected to have an entry in m_hashSchemas holding a
     // DataFetchedInfo for objType.
     foreach (string schemaName in arrSchemasToFetch)
     {
       ((m_hashSchemas[schemaName] as Hashtable)[objType] as DataFetchedInfo).Dependencies = true;
       // The related type's Dependencies flag is set only where its objects were already loaded
       // for that schema.
       if (relatedObjType == SchemaObjectType.CollectionType || relatedObjType == SchemaObjectType.ObjectType)
       {
         if (((m_hashSchemas[schemaName] as Hashtable)[relatedObjType] as DataFetchedInfo).Objects)
         {
           ((m_hashSchemas[schemaName] as Hashtable)[relatedObjType] as DataFetchedInfo).Dependencies = true;
         }
       }
     }
    }

    /// <summary>
    /// Fetches dependencies for the given type.
    /// </summary>
    /// <param name="objType">Type whose dependencies need to be fetched.</param>
    /// <param name="schemasToFetch">Schemas to fetch dependencies for.</param>
    /// <returns>datareader containing that dependencies.</returns>
    internal OracleDataReader FetchObjectDependenciesForType(SchemaObjectType objType, System.Collections.ArrayList schemasToFetch)
    {
      // Undefined has no dependency query, so it is rejected with an internal error.
      if (objType == SchemaObjectType.Undefined)
      {
        throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
      }

      OracleCommand ociStatement = new OracleCommand();
      ociStatement.Connection = GetConnection();
      ociStatement.CommandType = System.Data.CommandType.Text;
      // GetDependencySQL builds the text for the database version and schemas, and adds its bind
      // parameters directly to the command's collection.
      string strStatement = ConnectionSQLContainer.GetDependencySQL(DBVersion, schemasToFetch, ociStatement.Parameters);
      ociStatement.CommandText = strStatement;

      // Binds the object-type value when the statement text needs it.
      Utils.BindTypeIfRequired(strStatement, ociStatement, Utils.GetSchemaObjectType(objType));

      // The caller owns the returned reader and must dispose it, as FetchDependenciesForCollection
      // does.
      return Utils.Execute(ociStatement);
    }
  }
}
