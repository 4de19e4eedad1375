/*
 * Loads Oracle schema objects and caches them per connection, with one collection per
 * SchemaObjectType in m_hashObjCollection. m_hashSchemas records, for each included schema and
 * object type, whether its objects and dependencies have been fetched, and UpdateIncludeSchemas
 * must bring it in line with m_includeSchemaList because GetSchemasToFetch reads one
 * DataFetchedInfo per schema and type from it. On a plain call, each Get method fetches only the
 * schemas still pending. On refresh, it marks every cached object Dropped, refetches through its
 * helper, then removes whatever is still marked Dropped. GetAssembliesHelper shows the helper
 * pattern: it runs a query, merges each row into the cached object found by quoted name through
 * FindDBObject or a new one, then sets the fetched flags. The public overloads never copy, so they
 * return the cached collection itself.
 */
using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;
namespace Oracle.Management.Omo
{
    public partial class Connection : OmoObject
    {
        /// <summary>
        /// Fills the cached Assembly collection for the schemas that need it, then optionally
        /// fetches their dependencies. bRefresh is passed by ref and is set to true whenever any
        /// schema was queried, so the caller can see that a fetch ran. Forcing it also makes the
        /// dependency step at the end work on every included schema.
        /// </summary>
        private void GetAssembliesHelper(ref bool bRefresh, bool bFetchDependencies)
        {
            if (bRefresh)
            {
                // On refresh the assembly name list is reset first, and the read loop below adds
                // back each name found. Names of assemblies no longer returned by the query
                // therefore disappear.
                ResetNamesListObjectType(SchemaObjectType.Assembly);
            }
            // On refresh this is a copy of every included schema; otherwise it holds only the
            // schemas whose Assembly objects are not marked fetched. A second plain call with
            // nothing pending therefore runs no query at all.
            ArrayList schemasToFetch = GetSchemasToFetch(SchemaObjectType.Assembly, DataToFetch.Objects, bRefresh);
            if (schemasToFetch.Count > 0)
            {
                // Setting the flag here makes the later GetSchemasToFetch call for dependencies
                // take its refresh branch. Dependencies are then fetched for all included schemas,
                // not just those whose dependency flag is unset.
                bRefresh = true;
                OracleCommand cmd = null;
                OracleDataReader reader = null;
                try
                {
                    cmd = new OracleCommand();
                    cmd.Connection = m_conn.GetConnection();
                    cmd.CommandType = CommandType.Text;
                    // The SQL text depends on DBVersion and is limited to schemasToFetch.
                    // GetBasicSQL also adds its bind parameters to cmd.Parameters, so it has to
                    // run after the command is created.
                    cmd.CommandText = ConnectionSQLContainer.GetBasicSQL(DBVersion, SchemaObjectType.Assembly, schemasToFetch, cmd.Parameters);
                    // The reader streams rows one at a time, so it must stay open for the whole
                    // loop and is only closed in the finally block.
                    reader = Utils.Execute(cmd);
                    OmoObject sdk = null;
                    Assembly assembly = null;
                    bool isItemAlreadyPresent = false;
                    // Each row is one assembly keyed by OWNER and OBJECT_NAME. A cached object
                    // with that key is updated in place, so references already handed out stay
                    // valid; only keys not yet cached produce a new object.
                    while (reader.Read())
                    {
                        string schemaObjName = (reader["OBJECT_NAME"] as string);
                        string schemaObjSchema = (reader["OWNER"] as string);
                        // The name goes into the per-schema name list whether the object was
                        // cached before or not, so the list matches the query result.
                        ModifyObjectNameList(ObjectNamesListOperation.Add, schemaObjSchema, SchemaObjectType.Assembly, schemaObjName, null);
                        // FindDBObject builds a quoted key from owner and name, for example OWNER
                        // HR and OBJECT_NAME LIB1 give "HR"."LIB1", and returns null when nothing
                        // is cached under it.
                        sdk = FindDBObject(schemaObjSchema, schemaObjName, SchemaObjectType.Assembly);
                        if (sdk == null)
                        {
                            isItemAlreadyPresent = false;
                            // A new object gets m_schObj as its constructor argument and stays out
                            // of the collection until it is filled.
                            assembly = new Assembly(m_schObj);
                        }
                        else
                        {
                            isItemAlreadyPresent = true;
                            assembly = (sdk as Assembly);
                            // An object that was already loaded in full has its attributes reset
                            // with InitAttributes, so values from the earlier fetch don't mix with
                            // the new row. It is then marked uninitialized while FillData runs.
                            if (assembly.IsInitialized)
                            {
                                assembly.InitAttributes();
                            }
                            assembly.SetObjectStateInitialized(false);
                        }
                        // Name and owner are set before FillData reads the rest of the current
                        // row. The object is marked initialized only when FillData returns without
                        // throwing.
                        assembly.m_name = schemaObjName;
                        assembly.m_ownerSchema = schemaObjSchema;
                        assembly.FillData(reader);
                        assembly.SetObjectStateInitialized(true);
                        // Only newly created objects are added. An object returned by FindDBObject
                        // is already in the collection and is not added twice.
                        if (!isItemAlreadyPresent)
                        {
                            (m_hashObjCollection[SchemaObjectType.Assembly] as AssemblyCollection).AddOrReplace(assembly);
                        }
                    }
                    // The Objects flag is set only after every row was read without error. A
                    // failed query leaves these schemas pending, so the next plain call queries
                    // them again.
                    foreach (string item in schemasToFetch)
                    {
                        ((DataFetchedInfo)(m_hashSchemas[item] as Hashtable)[SchemaObjectType.Assembly]).Objects = true;
                    }
                }
                catch (OracleException exception)
                {
                    // Oracle errors reach callers wrapped in OmoException. Other exception types
                    // are not caught and pass through unchanged.
                    throw new OmoException(exception);
                }
                finally
                {
                    // The reader and command are released on every path, including the rethrow
                    // above. Either may still be null if the failure came before it was created.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                    if (cmd != null)
                    {
                        cmd.Dispose();
                    }
                }
            }
            // Dependencies are handled after the objects and only when requested. When a query ran
            // above, bRefresh is true here and all included schemas are passed on.
            if (bFetchDependencies)
            {
                schemasToFetch = GetSchemasToFetch(SchemaObjectType.Assembly, DataToFetch.Dependencies, bRefresh);
                if (schemasToFetch.Count > 0)
                {
                    FetchDependenciesForCollection(SchemaObjectType.Assembly, schemasToFetch);
                }
            }
        }

        /// <summary>
        /// Brings the per-schema bookkeeping in line with m_includeSchemaList: schemas no longer
        /// included lose their cached objects and names, and newly included ones get fresh
        /// DataFetchedInfo entries. For example, with include list A and B and tracked schemas A
        /// and C, C is removed, B is added, and A keeps its fetched flags.
        /// </summary>
        public void UpdateIncludeSchemas()
        {
            // The keys are copied into an array first because entries are removed from
            // m_hashSchemas inside the loop. Removing from a Hashtable while enumerating its Keys
            // would throw.
            string[] schemaNames = new string[m_hashSchemas.Count];
            m_hashSchemas.Keys.CopyTo(schemaNames, 0);
            foreach (string schemaName in schemaNames)
            {
                if (!m_includeSchemaList.Contains(schemaName))
                {
                    m_hashSchemas.Remove(schemaName);
                    // The objects of the removed schema are cleared from the collection of every
                    // object type.
                    Array values = Enum.GetValues(typeof(SchemaObjectType));
                    foreach (SchemaObjectType schemaObjectType in values)
                    {
                        // Undefined is skipped; every other enum value must have a collection in
                        // m_hashObjCollection, or the call below fails on a null reference.
                        if (SchemaObjectType.Undefined != schemaObjectType)
                        {
                            (m_hashObjCollection[schemaObjectType] as CollectionBase).RemoveObjectsOfSchema(schemaName);
                        }
                    }
                    // The schema's entries are cleared from the name list too, so name lookups
                    // agree with the cached objects.
                    RemoveSchemaFromObjectNameList(schemaName);
                }
            }
            // The enum values are read once, outside the loop, and reused for each new schema
            // entry.
            Array objectTypes = Enum.GetValues(typeof(SchemaObjectType));
            foreach (string includedSchema in m_includeSchemaList)
            {
                Hashtable hashtable = m_hashSchemas[includedSchema] as Hashtable;
                // Schemas that are already tracked are left alone, which keeps their fetched flags
                // and avoids fetching them again.
                if (hashtable == null)
                {
                    // An entry is made for every SchemaObjectType, Undefined included, so
                    // GetSchemasToFetch can index any type without a null check. The capacity
                    // equals the number of enum members.
                    hashtable = new Hashtable(objectTypes.GetLength(0));
                    foreach (SchemaObjectType key in objectTypes)
                    {
                        hashtable.Add(key, new DataFetchedInfo());
                    }
                    m_hashSchemas.Add(includedSchema, hashtable);
                }
            }
        }

        /// <summary>
        /// Returns the schemas a fetch of objType should query. On refresh this is a shallow copy
        /// of IncludedSchemas, whatever has been fetched before. Otherwise it is each tracked
        /// schema whose DataFetchedInfo for objType reports dataToFetch as not fetched. An empty
        /// result tells callers there is nothing to query.
        /// </summary>
        private ArrayList GetSchemasToFetch(SchemaObjectType objType, DataToFetch dataToFetch, bool bRefresh)
        {
            if (bRefresh)
            {
                return IncludedSchemas.Clone() as ArrayList;
            }
            // The capacity is the number of tracked schemas, which is the most this list can hold.
            ArrayList arrayList = new ArrayList(m_hashSchemas.Count);
            foreach (string key in m_hashSchemas.Keys)
            {
                // The cast relies on every tracked schema holding a Hashtable with a
                // DataFetchedInfo for objType, as UpdateIncludeSchemas builds it.
                if (!((DataFetchedInfo)(m_hashSchemas[key] as Hashtable)[objType]).IsFetched(dataToFetch))
                {
                    arrayList.Add(key);
                }
            }
            return arrayList;
        }

        /// <summary>
        /// Looks up a cached object of objType by schema and name, returning null when none is
        /// cached; nothing is fetched from the database. The connection must be initialized, and
        /// neither name may be null.
        /// </summary>
        internal OmoObject FindDBObject(string schemaName, string objectName, SchemaObjectType objType)
        {
            if (!m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            // Null names are rejected before any key is built.
            if (schemaName == null || objectName == null)
            {
                throw new ArgumentException();
            }
            OmoObject result = null;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(64);
            // Keys use the quoted form held by the collections: schema HR and object EMP give
            // "HR"."EMP", which is looked up with GetByNameAndOwnerSchema. Names are wrapped
            // exactly as given, with no change of case.
            if (schemaName.Length != 0)
            {
                (stringBuilder.Append("\"")).Append(schemaName)
                    .Append("\"")
                    .Append('.')
                    .Append("\"")
                    .Append(objectName)
                    .Append("\"");
                string nameAndOwnerSchema = stringBuilder.ToString();
                result = (m_hashObjCollection[objType] as CollectionBase).GetByNameAndOwnerSchema(nameAndOwnerSchema);
            }
            else
            {
                (stringBuilder.Append("\"")).Append(objectName)
                    .Append("\"");
                string name = stringBuilder.ToString();
                // With an empty schemaName only the quoted object name is used, for example "EMP",
                // and it is looked up with GetByName.
                result = (m_hashObjCollection[objType] as CollectionBase).GetByName(name);
            }
            return result;
        }

        /// <summary>
        /// Returns the table collection, filling it first as needed. On refresh, the collection's
        /// DataTableCache is invalidated and every cached table is marked NotInDatabase and
        /// Dropped. The helper then runs, and tables still marked Dropped afterwards are removed.
        /// With bCopyColl a separate collection is returned; otherwise the cached collection
        /// itself.
        /// </summary>
        internal TableCollection GetTables(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                TableCollection tableCollection = m_hashObjCollection[SchemaObjectType.Table] as TableCollection;
                tableCollection.DataTableCache.Invalidate();
                // The order matters: marking after the helper would drop every table, and sweeping
                // before it would empty the cache.
                tableCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetTablesHelper(ref bRefresh, bFetchDependencies);
                tableCollection.RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetTablesHelper(ref bRefresh, bFetchDependencies);
            }
            // The copy is a new TableCollection with the same m_preserveCase setting, filled by
            // CopyCollection. Adding to it or removing from it does not change the cached
            // collection.
            if (bCopyColl)
            {
                TableCollection tableCollection2 = new TableCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Table] as CollectionBase, tableCollection2);
                return tableCollection2;
            }
            return m_hashObjCollection[SchemaObjectType.Table] as TableCollection;
        }

        /// <summary>
        /// Same mark, refetch and sweep as GetTables, but with no DataTableCache to invalidate. The
        /// helper takes bRefresh by value, so a literal true or false is passed instead of a ref
        /// flag.
        /// </summary>
        private SynonymCollection GetSynonyms(bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.Synonym] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetSynonymsHelper(true, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.Synonym] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetSynonymsHelper(false, bFetchDependencies);
            }
            if (bCopyColl)
            {
                SynonymCollection synonymCollection = new SynonymCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Synonym] as CollectionBase, synonymCollection);
                return synonymCollection;
            }
            return m_hashObjCollection[SchemaObjectType.Synonym] as SynonymCollection;
        }

        /// <summary>
        /// Views follow the GetTables steps, including invalidating the view collection's
        /// DataTableCache on refresh.
        /// </summary>
        private ViewCollection GetViews(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                ViewCollection viewCollection = m_hashObjCollection[SchemaObjectType.View] as ViewCollection;
                viewCollection.DataTableCache.Invalidate();
                viewCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetViewsHelper(ref bRefresh, bFetchDependencies);
                viewCollection.RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetViewsHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                ViewCollection viewCollection2 = new ViewCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.View] as CollectionBase, viewCollection2);
                return viewCollection2;
            }
            return m_hashObjCollection[SchemaObjectType.View] as ViewCollection;
        }

        /// <summary>
        /// Sequences follow the GetSynonyms form: bRefresh is taken by value, a literal flag goes
        /// to the helper, and there is no cache to invalidate.
        /// </summary>
        private SequenceCollection GetSequences(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.Sequence] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetSequencesHelper(true, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.Sequence] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetSequencesHelper(false, bFetchDependencies);
            }
            if (bCopyColl)
            {
                SequenceCollection sequenceCollection = new SequenceCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Sequence] as CollectionBase, sequenceCollection);
                return sequenceCollection;
            }
            return m_hashObjCollection[SchemaObjectType.Sequence] as SequenceCollection;
        }

        /// <summary>
        /// Stored procedures follow the GetTables steps with DataTableCache invalidation.
        /// bFetchDebugFlags is passed straight to the helper.
        /// </summary>
        private StoredProcedureCollection GetStoredProcedures(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                StoredProcedureCollection storedProcedureCollection = m_hashObjCollection[SchemaObjectType.StoredProcedure] as StoredProcedureCollection;
                storedProcedureCollection.DataTableCache.Invalidate();
                storedProcedureCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetStoredProceduresHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
                storedProcedureCollection.RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetStoredProceduresHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                StoredProcedureCollection storedProcedureCollection2 = new StoredProcedureCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.StoredProcedure] as CollectionBase, storedProcedureCollection2);
                return storedProcedureCollection2;
            }
            return m_hashObjCollection[SchemaObjectType.StoredProcedure] as StoredProcedureCollection;
        }

        /// <summary>
        /// Functions follow the same steps as stored procedures, with DataTableCache invalidation
        /// and debug flags passed through.
        /// </summary>
        private FunctionCollection GetFunctions(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                FunctionCollection functionCollection = m_hashObjCollection[SchemaObjectType.Function] as FunctionCollection;
                functionCollection.DataTableCache.Invalidate();
                functionCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetFunctionsHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
                functionCollection.RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetFunctionsHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                FunctionCollection functionCollection2 = new FunctionCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Function] as CollectionBase, functionCollection2);
                return functionCollection2;
            }
            return m_hashObjCollection[SchemaObjectType.Function] as FunctionCollection;
        }

        /// <summary>
        /// Packages follow the same steps as stored procedures, with DataTableCache invalidation
        /// and debug flags passed through.
        /// </summary>
        private PackageCollection GetPackages(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                PackageCollection packageCollection = m_hashObjCollection[SchemaObjectType.Package] as PackageCollection;
                packageCollection.DataTableCache.Invalidate();
                packageCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetPackagesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
                packageCollection.RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetPackagesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                PackageCollection packageCollection2 = new PackageCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Package] as CollectionBase, packageCollection2);
                return packageCollection2;
            }
            return m_hashObjCollection[SchemaObjectType.Package] as PackageCollection;
        }

        /// <summary>
        /// Object types are marked, refetched and swept like the others, but with no DataTableCache
        /// invalidation, unlike procedures, functions and packages.
        /// </summary>
        private ObjectTypeCollection GetObjectTypes(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.ObjectType] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetObjectTypesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
                (m_hashObjCollection[SchemaObjectType.ObjectType] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetObjectTypesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                ObjectTypeCollection objectTypeCollection = new ObjectTypeCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.ObjectType] as CollectionBase, objectTypeCollection);
                return objectTypeCollection;
            }
            return m_hashObjCollection[SchemaObjectType.ObjectType] as ObjectTypeCollection;
        }

        /// <summary>
        /// Object type bodies add a BatchRefresh on the collection after the sweep, so it only sees
        /// bodies that survived the refresh. Plain calls skip BatchRefresh.
        /// </summary>
        private ObjectTypeBodyCollection GetObjectTypeBodies(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.ObjectTypeBody] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetObjectTypeBodiesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
                (m_hashObjCollection[SchemaObjectType.ObjectTypeBody] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.ObjectTypeBody, m_hashObjCollection[SchemaObjectType.ObjectTypeBody] as CollectionBase);
            }
            else
            {
                GetObjectTypeBodiesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                ObjectTypeBodyCollection objectTypeBodyCollection = new ObjectTypeBodyCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.ObjectTypeBody] as CollectionBase, objectTypeBodyCollection);
                return objectTypeBodyCollection;
            }
            return m_hashObjCollection[SchemaObjectType.ObjectTypeBody] as ObjectTypeBodyCollection;
        }

        /// <summary>
        /// Collection types use the plain mark, refetch and sweep, with debug flags passed through
        /// to the helper.
        /// </summary>
        private CollectionTypeCollection GetCollectionTypes(ref bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.CollectionType] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetCollectionTypesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
                (m_hashObjCollection[SchemaObjectType.CollectionType] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetCollectionTypesHelper(ref bRefresh, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                CollectionTypeCollection collectionTypeCollection = new CollectionTypeCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.CollectionType] as CollectionBase, collectionTypeCollection);
                return collectionTypeCollection;
            }
            return m_hashObjCollection[SchemaObjectType.CollectionType] as CollectionTypeCollection;
        }

        /// <summary>
        /// Queues use the plain mark, refetch and sweep, with bRefresh passed by ref to the helper.
        /// </summary>
        private QueueCollection GetQueues(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.Queue] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetQueuesHelper(ref bRefresh, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.Queue] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetQueuesHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                QueueCollection queueCollection = new QueueCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Queue] as CollectionBase, queueCollection);
                return queueCollection;
            }
            return m_hashObjCollection[SchemaObjectType.Queue] as QueueCollection;
        }

        /// <summary>
        /// Queue tables use the plain mark, refetch and sweep, with bRefresh passed by ref to the
        /// helper.
        /// </summary>
        private QueueTableCollection GetQueueTables(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.QueueTable] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetQueueTablesHelper(ref bRefresh, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.QueueTable] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
            }
            else
            {
                GetQueueTablesHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                QueueTableCollection queueTableCollection = new QueueTableCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.QueueTable] as CollectionBase, queueTableCollection);
                return queueTableCollection;
            }
            return m_hashObjCollection[SchemaObjectType.QueueTable] as QueueTableCollection;
        }

        /// <summary>
        /// Transformations take bRefresh by value, pass a literal flag to the helper, and run
        /// BatchRefresh after the sweep on refresh.
        /// </summary>
        private TransformationCollection GetTransformations(bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.Transformation] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetTransformationsHelper(true, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.Transformation] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.Transformation, m_hashObjCollection[SchemaObjectType.Transformation] as CollectionBase);
            }
            else
            {
                GetTransformationsHelper(false, bFetchDependencies);
            }
            if (bCopyColl)
            {
                TransformationCollection transformationCollection = new TransformationCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Transformation] as CollectionBase, transformationCollection);
                return transformationCollection;
            }
            return m_hashObjCollection[SchemaObjectType.Transformation] as TransformationCollection;
        }

        /// <summary>
        /// ADDM tasks run BatchRefresh on the remaining tasks after the refresh sweep.
        /// </summary>
        private ADDMTaskCollection GetADDMTasks(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.ADDMTask] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetADDMTasksHelper(ref bRefresh, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.ADDMTask] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.ADDMTask, m_hashObjCollection[SchemaObjectType.ADDMTask] as CollectionBase);
            }
            else
            {
                GetADDMTasksHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                ADDMTaskCollection aDDMTaskCollection = new ADDMTaskCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.ADDMTask] as CollectionBase, aDDMTaskCollection);
                return aDDMTaskCollection;
            }
            return m_hashObjCollection[SchemaObjectType.ADDMTask] as ADDMTaskCollection;
        }

        /// <summary>
        /// SQL Tuning Advisor tasks take bRefresh by value and run BatchRefresh after the refresh
        /// sweep.
        /// </summary>
        private SQLTuningAdvisorTaskCollection GetSQLTuningAdvisorTasks(bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.SQLTuningAdvisorTask] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetSQLTuningAdvisorTasksHelper(true, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.SQLTuningAdvisorTask] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.SQLTuningAdvisorTask, m_hashObjCollection[SchemaObjectType.SQLTuningAdvisorTask] as CollectionBase);
            }
            else
            {
                GetSQLTuningAdvisorTasksHelper(false, bFetchDependencies);
            }
            if (bCopyColl)
            {
                SQLTuningAdvisorTaskCollection sQLTuningAdvisorTaskCollection = new SQLTuningAdvisorTaskCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.SQLTuningAdvisorTask] as CollectionBase, sQLTuningAdvisorTaskCollection);
                return sQLTuningAdvisorTaskCollection;
            }
            return m_hashObjCollection[SchemaObjectType.SQLTuningAdvisorTask] as SQLTuningAdvisorTaskCollection;
        }

        /// <summary>
        /// XML schemas run BatchRefresh on the remaining schemas after the refresh sweep.
        /// </summary>
        private XMLSchemaCollection GetXMLSchemas(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.XmlSchema] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetXMLSchemasHelper(ref bRefresh, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.XmlSchema] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.XmlSchema, m_hashObjCollection[SchemaObjectType.XmlSchema] as CollectionBase);
            }
            else
            {
                GetXMLSchemasHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                XMLSchemaCollection xMLSchemaCollection = new XMLSchemaCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.XmlSchema] as CollectionBase, xMLSchemaCollection);
                return xMLSchemaCollection;
            }
            return m_hashObjCollection[SchemaObjectType.XmlSchema] as XMLSchemaCollection;
        }

        /// <summary>
        /// Java classes run BatchRefresh on the remaining classes after the refresh sweep.
        /// </summary>
        private JavaClassCollection GetJavaClasses(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.JavaClass] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetJavaClassesHelper(ref bRefresh, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.JavaClass] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.JavaClass, m_hashObjCollection[SchemaObjectType.JavaClass] as CollectionBase);
            }
            else
            {
                GetJavaClassesHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                JavaClassCollection javaClassCollection = new JavaClassCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.JavaClass] as CollectionBase, javaClassCollection);
                return javaClassCollection;
            }
            return m_hashObjCollection[SchemaObjectType.JavaClass] as JavaClassCollection;
        }

        /// <summary>
        /// Database links take bRefresh by value and run BatchRefresh after the refresh sweep.
        /// </summary>
        private DatabaseLinkCollection GetDatabaseLinks(bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.DatabaseLink] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetDatabaseLinksHelper(true, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.DatabaseLink] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.DatabaseLink, m_hashObjCollection[SchemaObjectType.DatabaseLink] as CollectionBase);
            }
            else
            {
                GetDatabaseLinksHelper(false, bFetchDependencies);
            }
            if (bCopyColl)
            {
                DatabaseLinkCollection databaseLinkCollection = new DatabaseLinkCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.DatabaseLink] as CollectionBase, databaseLinkCollection);
                return databaseLinkCollection;
            }
            return m_hashObjCollection[SchemaObjectType.DatabaseLink] as DatabaseLinkCollection;
        }

        /// <summary>
        /// These triggers are stored under SchemaObjectType.Trigger, so that key is used for
        /// marking, sweeping, BatchRefresh and the returned collection.
        /// </summary>
        private DDLOrEventTriggerCollection GetDDLOrEventTriggers(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.Trigger] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetDDLOrEventTriggersHelper(true, bFetchDependencies, bFetchDebugFlags);
                (m_hashObjCollection[SchemaObjectType.Trigger] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.Trigger, m_hashObjCollection[SchemaObjectType.Trigger] as CollectionBase);
            }
            else
            {
                GetDDLOrEventTriggersHelper(false, bFetchDependencies, bFetchDebugFlags);
            }
            if (bCopyColl)
            {
                DDLOrEventTriggerCollection dDLOrEventTriggerCollection = new DDLOrEventTriggerCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Trigger] as CollectionBase, dDLOrEventTriggerCollection);
                return dDLOrEventTriggerCollection;
            }
            return m_hashObjCollection[SchemaObjectType.Trigger] as DDLOrEventTriggerCollection;
        }

        /// <summary>
        /// Drives GetAssembliesHelper with the same mark, refetch, sweep and BatchRefresh steps.
        /// Because bRefresh is ref, a plain call that queries pending schemas sets the caller's
        /// flag to true, although nothing here reads it afterwards.
        /// </summary>
        private AssemblyCollection GetAssemblies(ref bool bRefresh, bool bFetchDependencies, bool bCopyColl)
        {
            if (bRefresh)
            {
                (m_hashObjCollection[SchemaObjectType.Assembly] as CollectionBase).ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                GetAssembliesHelper(ref bRefresh, bFetchDependencies);
                (m_hashObjCollection[SchemaObjectType.Assembly] as CollectionBase).RemoveObjects(InternalObjectState.Dropped);
                BatchRefresh(SchemaObjectType.Assembly, m_hashObjCollection[SchemaObjectType.Assembly] as CollectionBase);
            }
            else
            {
                GetAssembliesHelper(ref bRefresh, bFetchDependencies);
            }
            if (bCopyColl)
            {
                AssemblyCollection assemblyCollection = new AssemblyCollection(m_preserveCase);
                CopyCollection(m_hashObjCollection[SchemaObjectType.Assembly] as CollectionBase, assemblyCollection);
                return assemblyCollection;
            }
            return m_hashObjCollection[SchemaObjectType.Assembly] as AssemblyCollection;
        }

        /// <summary>
        /// The public overloads pass bCopyColl as false, so callers get the cached collection that
        /// later fetches update in place. The ref overloads receive this method's own parameter, so
        /// a helper setting bRefresh never changes anything the public caller holds.
        /// </summary>
        public TableCollection GetTables(bool bRefresh, bool bFetchDependencies)
        {
            return GetTables(ref bRefresh, bFetchDependencies, false);
        }

        public SynonymCollection GetSynonyms(bool bRefresh, bool bFetchDependencies)
        {
            return GetSynonyms(bRefresh, bFetchDependencies, false);
        }

        public ViewCollection GetViews(bool bRefresh, bool bFetchDependencies)
        {
            return GetViews(ref bRefresh, bFetchDependencies, false);
        }

        public SequenceCollection GetSequences(bool bRefresh, bool bFetchDependencies)
        {
            return GetSequences(ref bRefresh, bFetchDependencies, false);
        }

        public StoredProcedureCollection GetStoredProcedures(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            return GetStoredProcedures(ref bRefresh, bFetchDependencies, bFetchDebugFlags, false);
        }

        public FunctionCollection GetFunctions(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            return GetFunctions(ref bRefresh, bFetchDependencies, bFetchDebugFlags, false);
        }

        public PackageCollection GetPackages(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            return GetPackages(ref bRefresh, bFetchDependencies, bFetchDebugFlags, false);
        }

        public ObjectTypeCollection GetObjectTypes(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            return GetObjectTypes(ref bRefresh, bFetchDependencies, bFetchDebugFlags, false);
        }

        /// <summary>
        /// Unlike the other overloads in this group, this one is private, so object type bodies are
        /// only reachable from inside the class.
        /// </summary>
        private ObjectTypeBodyCollection GetObjectTypeBodies(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            return GetObjectTypeBodies(ref bRefresh, bFetchDependencies, bFetchDebugFlags, false);
        }

        public CollectionTypeCollection GetCollectionTypes(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
        {
            return GetCollectionTypes(ref bRefresh, bFetchDependencies, bFetchDebugFlags, false);
        }

        public QueueCollection GetQueues(bool bRefresh, bool bFetchDependencies)
        {
            return GetQueues(ref bRefresh, bFetchDependencies, false);
        }

        public QueueTableCollection GetQueueTables(bool bRefresh, bool bFetchDependencies)
        {
            return GetQueueTables(ref bRefresh, bFetchDependencies, false);
        }

        public TransformationCollection GetTransformations(bool bRefresh, bool bFetchDependencies)
        {
            return GetTransformations(bRefresh, bFetchDependencies, false);
        }

        public ADDMTaskCollection GetADDMTasks(bool bRefresh, bool bFetchDependencies)
        {
            return GetADDMTasks(ref bRefresh, bFetchDependencies, false);
        }

        public SQLTuningAdvisorTaskCollection GetSQLTuningAdvisorTasks(bool bRefresh, bool bFetchDependencies)
        {
            return GetSQLTuningAdvisorTasks(bRefresh, bFetchDependencies, false);
        }

        public XMLSchemaCollection GetXMLSchemas(bool bRefresh, bool bFetchDependencies)
        {
            return GetXMLSchemas(ref bRefresh, bFetchDependencies, false);
        }

        public JavaClassCollection GetJavaClasses(bool bRefresh, bool bFetchDependencies)
        {
            return GetJavaClasses(ref bRefresh, bFetchDependencies, false);
        }

        public DatabaseLinkCollection GetDatabaseLinks(bool bRefresh, bool bFetchDependencies)
        {
            return GetDatabaseLinks(bRefresh, bFetchDependencies, false);
        }
    }
}
