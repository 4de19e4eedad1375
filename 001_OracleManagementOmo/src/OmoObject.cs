/*
 * Abstract base for schema objects managed over an Oracle connection. It holds name, owner,
 * connection and two state fields, loads and caches dependency lists, orders sets of objects by
 * those dependencies, and reads basic catalog properties and granted privileges. Subclasses supply
 * Initialize and DoRefresh. Refresh runs DoPreRefresh, DoRefresh and DoPostRefresh in that order,
 * and DoPreRefresh drops the cached dependencies so the next ObjectDependencies read queries
 * again. m_state says whether the object exists in the database, while m_internalState tracks
 * pending work (New, Modified, Dropped, Database) and is changed through SaveDBAttributes. Several
 * members throw InvalidOperationException unless Initialize has run first.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;
using System.Collections.Generic;

namespace  Oracle.Management.Omo
{
    public abstract class OmoObject
    {
        protected internal OmoObject m_parent;
        protected internal string m_name;
        protected internal string m_schema;
        protected internal string m_ownerSchema;
        /// <summary>
        /// Whether the object exists in the database; starts as NotInDatabase and gates the Name
        /// and OwnerSchemaName setters.
        /// </summary>
        protected internal ObjectState m_state;
        /// <summary>
        /// Pending-change marker kept apart from m_state; SaveDBAttributes decides which moves
        /// between the two are allowed.
        /// </summary>
        internal InternalObjectState m_internalState;
        protected internal Connection m_conn;
        protected internal bool m_isInitialized;
        protected internal CollectionBase m_collectionReference;
        private TypeOfDatabaseObject m_databaseObjectType;
        /// <summary>
        /// Version-specific lists returned by GetAvailablePrivileges; InitDefaultValues creates
        /// them empty, and nothing in this class adds entries.
        /// </summary>
        protected System.Collections.ArrayList m_availablePrivilegeList8i;
        protected System.Collections.ArrayList m_availablePrivilegeList9iTo11g;

        /// <summary>
        /// Cached dependency list, where null means not loaded yet. ObjectDependencies and
        /// FillObjectCollectionDependencies fill it, and DoPreRefresh resets it to null.
        /// </summary>
        protected internal DependencyCollection m_objectDependencies;

        public abstract void Initialize();
        protected abstract void DoRefresh();
       

        #region internal members

        /// <summary>
        /// Only this constructor sets m_typeOfObject. Objects built with the other one keep
        /// Undefined, so their dependency fetches return the empty collection and
        /// GetBasicProperties throws NotSupportedException.
        /// </summary>
        internal OmoObject(SchemaObjectType pschemaObjectType, TypeOfDatabaseObject pdatabaseObjectType)
        {
            InitDefaultValues();

            m_typeOfObject = pschemaObjectType;
            m_databaseObjectType = pdatabaseObjectType;
        }


        internal OmoObject(TypeOfDatabaseObject pdatabaseObjectType)
        {
            InitDefaultValues();
            m_databaseObjectType = pdatabaseObjectType;
        }

        /// <summary>
        /// Starting point for a new object: empty names, not in the database, internal state New.
        /// </summary>
        private void InitDefaultValues()
        {
            m_name = "";
            m_schema = "";
            m_ownerSchema = "";
            
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;

            m_availablePrivilegeList9iTo11g = new ArrayList(12);
            m_availablePrivilegeList8i = new ArrayList(8);
        }

        /// <summary>
        /// Represents the collection of Dependencies. This propery would be hit when enumerating through the collection of the
        /// dependendent objects. The objects would, again, be enumerated only when the property is initialized
        /// </summary>
        public DependencyCollection ObjectDependencies
        {
            get
            {
                if (m_objectDependencies == null)
                {
                    DependencyCollection fetched = FetchObjectDependencies();
                    // The shared empty collection is handed back without being cached, so a later
                    // read queries again once the object exists in the database.
                    if (fetched == DependencyCollection.EmptyDependencyCollection)
                        return fetched;
                    m_objectDependencies = fetched;
                }
                return m_objectDependencies;
            }
        }

        /// <summary>
        /// Each dependency collection takes its case rule from the connection and its owner from
        /// this object, so m_conn must be set.
        /// </summary>
        protected DependencyCollection CreateDependenciesCollection()
        {
            DependencyCollection depCollection = new DependencyCollection(m_conn.PreserveCase);
            depCollection.OwnerSchemaName = m_ownerSchema;
            return depCollection;
        }

        /// <summary>
        /// this method return the dependency collection of the objects
        /// one can enumerate and get the dependent on objects using this API
        /// </summary>
        /// <returns></returns>
        protected virtual DependencyCollection FetchObjectDependencies()
        {
            // Objects with no known schema type, or not yet in the database, have nothing to query
            // and get the shared empty sentinel.
            if (m_typeOfObject == SchemaObjectType.Undefined || m_state == ObjectState.NotInDatabase)
            {
                return DependencyCollection.EmptyDependencyCollection;
            }
            DependencyCollection outputDependencyCollection;
            // An existing collection is cleared and refilled rather than replaced, so callers
            // holding the old reference see the new contents.
            if (m_objectDependencies == null)
            {
                outputDependencyCollection = CreateDependenciesCollection();
            }
            else
            {
                outputDependencyCollection = m_objectDependencies;
                outputDependencyCollection.Clear();
            }
            Dependency newDependency;
            // The query text depends on database version and object type; the using block disposes
            // the reader even if FillData throws.
            using (OracleDataReader outputDataReader = Oracle.Management.Omo.SrcTypeHelper.ExecuteQueryForSrcTypes(Oracle.Management.Omo.SrcTypeSQLContainer.GetDependencySQL(m_conn.DBVersion, m_typeOfObject, false), m_name, m_ownerSchema, m_typeOfObject, m_conn, false, true))
            {
                while (outputDataReader.Read())
                {
                    newDependency = new Dependency();
                    newDependency.FillData(outputDataReader);
                    outputDependencyCollection.Add(newDependency);
                }
            }
            return outputDependencyCollection;
        }

        /// <summary>
        /// This static API fills in the dependencies of all objects in the collection. An OracleDataReader
        /// of all dependency objects is passed to this API. The API iterates through the reader and populates
        /// the dependency collection for each Omo Object correspondingly.
        /// </summary>
        /// <param name="objectCollection"></param>
        /// <param name="reader"></param>
        public static void FillObjectCollectionDependencies(OmoObject[] objectCollection, OracleDataReader reader)
        {
            // Buffer for GetValues. Only columns 0 to 6 are read below: owner and name of the
            // dependent object, then referenced owner, name, type, DB link and dependency type.
            object[] allValues = new object[12];
            OmoObject oldOmoObject = null;
            OmoObject sourceObject = null;
            OmoObject outputOmoObject = new DependencyOmoObject();
            // Objects that had no collection get an empty one, so objects without rows in the
            // reader still end up non-null and later ObjectDependencies reads don't query for
            // them.
            foreach (OmoObject omoObject in objectCollection)
            {
                if (omoObject.m_objectDependencies == null)
                {
                    omoObject.m_objectDependencies = omoObject.CreateDependenciesCollection();
                }
            }
            DependencyCollection depCollection = null;
            {
                Dependency omoDependency;
                object nextObject;
                int index = 0;

                // Sorts the caller's array in place with the same owner-and-name comparer the
                // binary search below relies on, so the array's order is changed after this call.
                Array.Sort(objectCollection, OmoObjectOwnerNameComparer.Comparer);
                while (reader.Read())
                {
                    reader.GetValues(allValues);
                    // A reusable probe object carries only owner and name for the search.
                    outputOmoObject.m_ownerSchema = (String)allValues[0];
                    outputOmoObject.m_name = (String)allValues[1];

                    index = Array.BinarySearch(objectCollection, outputOmoObject, OmoObjectOwnerNameComparer.Comparer);
                    // Rows whose owner and name match no object in the array are skipped.
                    if (index >= 0)
                    {
                        sourceObject = objectCollection[index];
                        // A collection is cleared only when a row belongs to a different object
                        // than the previous matching row, so each object's rows are expected
                        // together. For example, rows A, A, B give A two entries and B one.
                        if (sourceObject != oldOmoObject)
                        {
                            depCollection = sourceObject.m_objectDependencies;
                            if (depCollection == null)
                            {
                                depCollection = sourceObject.CreateDependenciesCollection();
                                sourceObject.m_objectDependencies = depCollection;
                            }
                            else
                            {
                                depCollection.Clear();
                            }
                            oldOmoObject = sourceObject;
                        }

                        omoDependency = new Dependency();
                        nextObject = allValues[2];
                        // DBNull columns become null strings, and other values are cast to string.
                        omoDependency.RefrencedOwner = (nextObject == (object)DBNull.Value) ? null : (String)nextObject;
                        nextObject = allValues[3];
                        omoDependency.RefrencedName = (nextObject == (object)DBNull.Value) ? null : (String)nextObject;
                        nextObject = allValues[4];
                        omoDependency.RefrencedType = (nextObject == (object)DBNull.Value) ? null : (String)nextObject;
                        nextObject = allValues[5];
                        omoDependency.RefrencedDBLink = (nextObject == (object)DBNull.Value) ? null : (String)nextObject;
                        nextObject = allValues[6];
                        omoDependency.DependencyType = (nextObject == (object)DBNull.Value) ? null : (String)nextObject;
                        depCollection.Add(omoDependency);
                    }
                }
            }
        }

        /// <summary>
        /// Reorders the array in place so each object comes after those it depends on within the
        /// array. Example: with [A, B] and A depending on B, at i=0 A is nulled, AddDependencies
        /// finds B at index 1, nulls and adds it, then adds A, giving [B, A]; at i=1 the slot is
        /// already null. Null entries are skipped, so they end up at the tail.
        /// </summary>
        public static void SortObjectCollectionOnDependencies(OmoObject[] objectCollection)
        {
            OmoObject currentObject;
            int objectColLength = objectCollection.Length;
            System.Collections.ArrayList sortedObjects = new System.Collections.ArrayList(objectColLength);
            
            for (int i = 0; i < objectColLength; i++)
            {
                currentObject = objectCollection[i];
                if (currentObject != null)
                {
                    // Nulling the slot before recursing marks the object as taken, so it is
                    // emitted once and a dependency cycle cannot recurse forever.
                    objectCollection[i] = null;
                    currentObject.AddDependencies(objectCollection, i, sortedObjects);
                    sortedObjects.Add(currentObject);
                }
            }

            sortedObjects.CopyTo(objectCollection, 0);
        }

        /// <summary>
        /// Depth-first: each referenced object still in the array is removed, its own dependencies
        /// are placed first, then it is appended. Slots before startIndex are already null from the
        /// outer loop, so the search starts there. Reading ObjectDependencies may run a query for
        /// objects whose dependencies were not loaded beforehand, for example by
        /// FillObjectCollectionDependencies.
        /// </summary>
        private void AddDependencies(OmoObject[] objectCollection, int startIndex, System.Collections.ArrayList outputCollection)
        {
            OmoObject searchObject = new DependencyOmoObject();
            OmoObject objInCollection = null;
            int i;
            foreach (Dependency item in ObjectDependencies)
            {
                // The probe carries only the referenced name and owner; references to objects
                // outside the array find no match and are ignored.
                searchObject.m_name = item.RefrencedName;
                searchObject.m_ownerSchema = item.RefrencedOwner;
                for (i = startIndex; i < objectCollection.Length; ++i)
                {
                    objInCollection = objectCollection[i];
                    if (objInCollection != null &&
                        OmoObjectOwnerNameComparer.Comparer.Compare(searchObject, objInCollection) == 0)
                    {
                        objectCollection[i] = null;
                        objInCollection.AddDependencies(objectCollection, startIndex, outputCollection);
                        outputCollection.Add(objInCollection);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// this API sorts an Ienumerable collection on the dependencies among them. It returns a List of the sorted objects.
        /// </summary>
        /// <param name="omoSortCollection"></param>
        public static IEnumerable<IOracleDependencySortObject> SortObjectCollectionOnDependencies(IEnumerable<IOracleDependencySortObject> omoSortCollection)
        {
            OmoObject currentObject;
            List<IOracleDependencySortObject> sortedObjectCollection = new List<IOracleDependencySortObject>();
            
            // Same depth-first order as the array overload, but Visited flags mark taken items
            // instead of nulled slots. Items already Visited on entry are left out of the result,
            // flags stay set afterwards, and items without an OmoSortObject are still emitted in
            // their turn.
            foreach(IOracleDependencySortObject item in omoSortCollection)
            {
                if (!item.Visited)
                {
                    // Set before recursing so a cycle leading back to this item stops.
                    item.Visited = true;
                    currentObject = item.OmoSortObject;
                    if (currentObject != null)
                    {
                        currentObject.AddDependencies(omoSortCollection, sortedObjectCollection);
                    }
                    // we are adding the dependency sorted collection objects also to this collection
                    // so every operation can again use the same colelctions. This does mean that twice the memory
                    // is going to be used. Any optimization here would really make this algorithm very efficient
                    sortedObjectCollection.Add(item);
                }
            }
            return sortedObjectCollection;
        }

        /// <summary>
        /// Enumerates omoSortCollection afresh for every dependency, nested inside the caller's own
        /// enumeration, so the collection must allow repeated nested enumeration.
        /// </summary>
        private void AddDependencies(IEnumerable<IOracleDependencySortObject> omoSortCollection, List<IOracleDependencySortObject> sortedCollection)
        {
            OmoObject searchObject = new DependencyOmoObject();
            OmoObject objInCollection = null;
            foreach (Dependency item in ObjectDependencies)
            {
                searchObject.m_name = item.RefrencedName;
                searchObject.m_ownerSchema = item.RefrencedOwner;
                foreach (IOracleDependencySortObject sortObject in omoSortCollection)
                {
                    if (!sortObject.Visited)
                    {
                        objInCollection = sortObject.OmoSortObject;
                        if (objInCollection != null &&
                            OmoObjectOwnerNameComparer.Comparer.Compare(searchObject, objInCollection) == 0)
                        {
                            sortObject.Visited = true;
                            objInCollection.AddDependencies(omoSortCollection, sortedCollection);
                            sortedCollection.Add(sortObject);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Base objects produce no DDL and return an empty string unless a subclass overrides this.
        /// </summary>
        public virtual string GenerateCreateSQLScript(bool appendSchemaName)
        {
            return string.Empty;
        }


        #endregion

        #region public members

        public OmoObject Parent
        {
            get
            {
                return m_parent;
            }
        }

        public virtual string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // Names can only be set on objects not yet in the database. A null or empty value
                // throws ArgumentException, and the value is formatted with the connection's case
                // rule, so m_conn must be set.
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                if (value == null || value.Length == 0)
                    throw new ArgumentException();

                m_name = DBFormattedString(value, m_conn.PreserveCase);
            }
        }

        private string SchemaName
        {
            get
            {
                return m_schema;
            }
        }

        public virtual string OwnerSchemaName
        {
            get
            {
                return m_ownerSchema;
            }
            set
            {
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                if (value == null || value.Length == 0)
                    throw new ArgumentException();

                string newOwnerSchema = DBFormattedString(value, m_conn.PreserveCase);
                // The comparison uses the formatted value, so SignalOwnerSchemaChange runs only on
                // a real change; setting the same owner twice signals once.
                bool ownerChanged = m_ownerSchema != newOwnerSchema;
                m_ownerSchema = newOwnerSchema;
                if (ownerChanged)
                    SignalOwnerSchemaChange();
            }
        }

        public ObjectState State
        {
            get
            {
                return m_state;
            }
        }

        public bool IsInitialized
        {
            get
            {
                return m_isInitialized;
            }
        }

        internal string InternalName
        {
            get
            {
                // Quoted form for building SQL text, empty when no name is set. The setter stores
                // the value as given, with no formatting or checks.
                if (m_name == null || m_name.Length == 0)
                    return String.Empty;
                else
                    return "\"" + m_name + "\"";
            }
            set
            {
                m_name = value;
            }
        }

        public TypeOfDatabaseObject DatabaseObjectType
        {
            get
            {
                return m_databaseObjectType;
            }
        }

        public bool IsOwnerSchemaSameAsLogOnSchema
        {
            get
            {
                if (m_ownerSchema.CompareTo(m_conn.OwnerSchemaName) == 0)
                    return true;
                else
                    return false;
            }
        }

        internal string InternalOwnerSchemaName
        {
            get
            {
                if (m_ownerSchema == null || m_ownerSchema.Length == 0)
                    return string.Empty;
                else
                    return "\"" + m_ownerSchema + "\"";

            }
            set
            {
                m_ownerSchema = value;
            }
        }

        internal CollectionBase CollectionReference
        {
            get
            {
                return m_collectionReference;
            }
            set
            {
                m_collectionReference = value;
            }
        }

        public void Refresh()
        {
            DoPreRefresh();
            DoRefresh();
            DoPostRefresh();
        }

        protected virtual void DoPreRefresh()
        {
            // Dropping the cache makes the next ObjectDependencies read run a fresh query.
            m_objectDependencies = null;
        }

        protected virtual void DoPostRefresh()
        {
            
        }

        protected SchemaObjectType m_typeOfObject = SchemaObjectType.Undefined;

        // generic methods for DB objects
        public virtual void GetBasicProperties(out DateTime dtCreated, out DateTime dtLastModified, out Status status)
        {
            // Requires Initialize to have run and a known schema type.
            if (!m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            
            SchemaObjectType type = m_typeOfObject;

            if (type == SchemaObjectType.Undefined)
            {
                throw new NotSupportedException();
            }
            string strSQL = SrcTypeSQLContainer.GetPropertiesSQL(m_conn.DBVersion, type);
            OracleDataReader drTableOtherInfo = null;
            try
            {
                try
                {
                    // Queues and synonyms are queried with the final argument false. CREATED and
                    // LAST_DDL_TIME are not read for them, so both dates come back as
                    // DateTime.MinValue.
                    if (type == SchemaObjectType.Queue || type == SchemaObjectType.Synonym)
                    {
                        drTableOtherInfo = Oracle.Management.Omo.SrcTypeHelper.ExecuteQueryForSrcTypes(strSQL, m_name, m_ownerSchema, type, m_conn, false, false);
                    }
                    else
                    {
                        drTableOtherInfo = Oracle.Management.Omo.SrcTypeHelper.ExecuteQueryForSrcTypes(strSQL, m_name, m_ownerSchema, type, m_conn, false, true);
                    }
                    if (drTableOtherInfo.Read())
                    {
                        if (type != SchemaObjectType.Queue && type != SchemaObjectType.Synonym)
                        {
                            dtCreated = (DateTime)drTableOtherInfo["CREATED"];
                            dtLastModified = (DateTime)drTableOtherInfo["LAST_DDL_TIME"];
                        }
                        else
                        {
                            dtCreated = System.DateTime.MinValue;
                            dtLastModified = System.DateTime.MinValue;
                        }
                        // Status stays Invalid unless the STATUS column holds VALID in any letter
                        // case; a DBNull status also stays Invalid.
                        status = Status.Invalid;
                        Object objValue = drTableOtherInfo["STATUS"];
                        if (!(objValue is System.DBNull) && string.Compare((string)objValue, "VALID", true) == 0)
                            status = Status.Valid;
                    }
                    else // error: quering on an object that is deleted
                    {
                        // No row means the object is gone; the error names it by quoted owner and
                        // name.
                        string[] parameters = new String[1];
                        parameters[0] = Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true);
                        throw new OmoException(ErrRes.OBJECT_DELETED, parameters);
                    }
                }
                catch (OracleException ex)
                {
                    // Driver errors are wrapped in OmoException, and the finally block disposes
                    // the reader on every path.
                    throw new OmoException(ex);
                }
            }
            finally
            {
                if (drTableOtherInfo != null)
                    drTableOtherInfo.Dispose();
            }
        }

        public virtual ArrayList GetAvailablePrivileges()
        {
            // Servers older than 9i Release 1 get the 8i list. The stored list itself is returned,
            // so a caller's changes alter the object's list.
            if (m_conn.DBVersion < DatabaseVersion.Ora9iR1)
                return m_availablePrivilegeList8i;
            else
                return m_availablePrivilegeList9iTo11g;
        }

        public virtual ArrayList GetGrantedPrivileges(string granteeName, bool forUser, bool bRefresh)
        {
            if (!m_isInitialized)
                throw new InvalidOperationException();

            ArrayList privilegesList = new ArrayList();
            // Privileges are looked up under owner and name, each passed through Utils.AddQuotes
            // and joined by a dot.
            string objString = Utils.AddQuotes(m_ownerSchema) + "." + Utils.AddQuotes(m_name);

            if (forUser)
            {
                bool isRefreshed = false;
                // The grantee is looked up under its quoted name; an unknown grantee leaves the
                // result as an empty list.
                User principalUser = m_conn.GetUsers(ref isRefreshed)[Utils.AddQuotes(granteeName)];
                if (principalUser != null)
                {
                    if (!principalUser.IsInitialized)
                        principalUser.Initialize();

                    // bRefresh re-reads the grantee's object privileges before the lookup;
                    // otherwise whatever was loaded earlier is used.
                    if (bRefresh)
                        principalUser.FetchObjectPrivileges();
                    
                    privilegesList = principalUser.GetObjectPrivileges(objString);
                }
            }
            else
            {
                bool isRefreshed = false;
                Role principalRole = m_conn.GetRoles(ref isRefreshed)[Utils.AddQuotes(granteeName)];
                if (principalRole != null)
                {
                    if (!principalRole.IsInitialized)
                        principalRole.Initialize();

                    if (bRefresh)
                        principalRole.FetchObjectPrivileges();
                    
                    privilegesList = principalRole.GetObjectPrivileges(objString);
                }
            }

            privilegesList.Sort();

            return privilegesList;
        }

        #endregion

        /// <summary>
        /// Marks the object initialized only when it exists in the database; new objects are left
        /// unchanged.
        /// </summary>
        public void SetObjectStateToInitialized()
        {
            if (ObjectState.InDatabase == m_state)
            {
                m_isInitialized = true;
            }
        }

        /// <summary>
        /// Hook run by the OwnerSchemaName setter when the formatted owner changes; does nothing
        /// here.
        /// </summary>
        internal virtual void SignalOwnerSchemaChange()
        {
        }

        /// <summary>
        /// Returns the object to the new, uninitialized state; names and cached dependencies are
        /// left as they are.
        /// </summary>
        internal virtual void ReInitialize()
        {
            m_isInitialized = false;
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
        }

        /// <summary>
        /// Checks a requested internal state against the current pair of states, and Database is
        /// always accepted. From Database, in-database objects may become New or Dropped directly,
        /// or Modified after one CloneAttributes call, while objects not in the database throw
        /// OMO_INTERNAL_ERR for all three. From any other state, objects not in the database accept
        /// New, throw InvalidOperationException for Dropped and keep their state for Modified.
        /// In-database objects accept Modified and Dropped and throw for New.
        /// </summary>
        internal void SaveDBAttributes(InternalObjectState paramInternalState)
        {
            if (paramInternalState != InternalObjectState.Database)
            {
                if (m_internalState == InternalObjectState.Database)
                {
                    if (m_state == ObjectState.NotInDatabase)
                    {
                        switch (paramInternalState)
                        {
                            case InternalObjectState.New:
                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                            case InternalObjectState.Modified:
                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                            case InternalObjectState.Dropped:
                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                        }
                    }
                    if (m_state == ObjectState.InDatabase)
                    {
                        switch (paramInternalState)
                        {
                            case InternalObjectState.New:
                                m_internalState = paramInternalState;
                                break;
                            case InternalObjectState.Modified:
                                // In this branch m_internalState is Database, so CloneAttributes
                                // runs once on the first move to Modified, before the state
                                // changes.
                                if (m_internalState != InternalObjectState.Modified && m_internalState == InternalObjectState.Database)
                                    CloneAttributes();
                                m_internalState = paramInternalState;
                                break;
                            case InternalObjectState.Dropped:
                                m_internalState = paramInternalState;
                                break;
                        }
                    }
                }
                else
                {
                    if (m_state == ObjectState.NotInDatabase)
                    {
                        switch (paramInternalState)
                        {
                            case InternalObjectState.New:
                                m_internalState = paramInternalState;
                                break;
                            case InternalObjectState.Dropped:
                                throw new InvalidOperationException();
                        }
                    }
                    if (m_state == ObjectState.InDatabase)
                    {
                        switch (paramInternalState)
                        {
                            case InternalObjectState.New:
                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                            case InternalObjectState.Modified:
                            case InternalObjectState.Dropped:
                                m_internalState = paramInternalState;
                                break;
                        }
                    }
                }
            }
            else
            {
                m_internalState = paramInternalState;
            }
        }

        /// <summary>
        /// Hook called by SaveDBAttributes just before an in-database object first becomes
        /// Modified; does nothing here.
        /// </summary>
        protected virtual void CloneAttributes()
        {

        }

        protected static string DBFormattedString(string name, bool preserveCase)
        {
            return Utils.DBFormattedString(name, preserveCase);
        }

        /// <summary>
        /// Copies names, states, parent and connection only; type, dependency cache, collection
        /// reference and privilege lists keep their own values.
        /// </summary>
        internal void CopyOmoObjData(OmoObject src)
        {
            m_name = src.m_name;
            m_schema = src.m_schema;
            m_ownerSchema = src.m_ownerSchema;

            m_state = src.m_state;
            m_isInitialized = src.m_isInitialized;
            m_internalState = src.m_internalState;
            m_parent = src.m_parent;
            m_conn = src.m_conn;
        }

        /// <summary>
        /// Sets m_state and m_internalState together as a matching pair; m_isInitialized is not
        /// touched.
        /// </summary>
        internal void SetObjectStateInitialized(bool bSetStateInitialized)
        {
            if (bSetStateInitialized)
            {
                m_state = ObjectState.InDatabase;
                m_internalState = InternalObjectState.Database;
            }
            else
            {
                m_internalState = InternalObjectState.New;
                m_state = ObjectState.NotInDatabase;
            }
        }

        // The placeholder in the batch queries that the WHERE condition replaces.
        internal const string whereClsMarker = "<WHERECLSMARKER>";

        /// <summary>
        /// Wraps the name in double quotes without otherwise changing it; a null name gives just
        /// the two quote characters.
        /// </summary>
        internal static string AddQuotes(string objName)
        {
            string returnName = "\"" + objName + "\"";
            return returnName;
        }

        /// <summary>
        /// Both states are set before Initialize and Refresh, so both run against an object that
        /// counts as existing in the database.
        /// </summary>
        internal void FetchStateFromDB()
        {
            m_internalState = InternalObjectState.Database;
            m_state = ObjectState.InDatabase;
            Initialize();
            Refresh();
        }

        /// <summary>
        /// New objects pass; only objects in the database must be initialized.
        /// </summary>
        protected void CheckInitializedIfInDB()
        {
            if (!m_isInitialized && m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }
        }

        protected void CheckInitializedOnly()
        {
            if (!m_isInitialized)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// m_parent must be set. An uninitialized parent raises PARENT_NOT_INITIALIZED, naming the
        /// parent by quoted owner and name.
        /// </summary>
        protected void CheckInitializedForParent()
        {
            if (!m_parent.m_isInitialized)
            {
                string[] parameters = new String[1];
                parameters[0] = Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true);
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, parameters);
            }
        }

        /// <summary>
        /// Hook for subclasses that hold child objects; does nothing here.
        /// </summary>
        protected internal virtual void MarkChildObjectsAsNotFetched(bool fromConnection)
        {

        }
    }
}
