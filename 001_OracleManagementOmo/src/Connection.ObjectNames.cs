namespace Oracle.Management.Omo
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Text;
	using Oracle.DataAccess.Client;

	/// <summary>
	/// Connection class is the entry point to the
	/// object hierarchy.
	/// </summary>
	public partial class Connection : OmoObject
	{
		/// <summary>
		/// Returns the DDLOrEventTriggerCollection for this connection object
		/// </summary>
		public DDLOrEventTriggerCollection GetDDLOrEventTriggers(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags)
		{
			return GetDDLOrEventTriggers(bRefresh, bFetchDependencies, bFetchDebugFlags, false);
		}

		/// <summary>
		/// Returns the AssemblyCollection for this connection object
		/// </summary>
		public AssemblyCollection GetAssemblies(bool bRefresh, bool bFetchDependencies)
		{
			// bRefresh is passed by ref, but only this method's local copy can change, so the
			// caller never sees the update.
			return GetAssemblies(ref bRefresh, bFetchDependencies, false);
		}

		internal void CopyCollection(CollectionBase collFrom, CollectionBase collTo)
		{
			// Items are appended by reference, and collTo is not cleared first, so any objects it
			// already holds remain.
			collTo.OwnerSchemaName = collFrom.OwnerSchemaName;
			foreach (OmoObject obj in collFrom)
			{
				collTo.Add(obj);
			}
		}

		internal void AddOrReplaceDBObject(OmoObject omoObj, SchemaObjectType objType)
		{
			if (m_isInitialized == false)
			{
				throw new InvalidOperationException();
			}
			if (omoObj == null)
			{
				throw new ArgumentException();
			}
			((CollectionBase)m_hashObjCollection[objType]).AddOrReplace(omoObj);
			ModifyObjectNameList(ObjectNamesListOperation.Add, omoObj.OwnerSchemaName, objType,
								 omoObj.Name, null);
		}

		internal void RemoveDBObject(OmoObject omoObj, SchemaObjectType objType)
		{
			if (m_isInitialized == false)
			{
				throw new InvalidOperationException();
			}
			if (omoObj == null)
			{
				throw new ArgumentException();
			}
			((CollectionBase)m_hashObjCollection[objType]).Remove(omoObj);
			ModifyObjectNameList(ObjectNamesListOperation.Drop, omoObj.OwnerSchemaName, objType,
								 omoObj.Name, null);
		}

		internal void NameChanged(OmoObject objWithNameChanged, string oldName, SchemaObjectType pObjectType)
		{
			if (m_isInitialized == false)
			{
				throw new InvalidOperationException();
			}
			if (objWithNameChanged == null || oldName == null || oldName.Length == 0)
			{
				throw new ArgumentException();
			}
			((CollectionBase)m_hashObjCollection[pObjectType]).NameChanged(oldName, objWithNameChanged);
			ModifyObjectNameList(ObjectNamesListOperation.Rename, objWithNameChanged.OwnerSchemaName, pObjectType,
								 oldName, objWithNameChanged.Name);
		}

		internal void NameOwnerChanged(OmoObject objWithNameChanged, string oldOwnerSchema,
									   string oldName, SchemaObjectType pObjectType)
		{
			if (m_isInitialized == false)
			{
				throw new InvalidOperationException();
			}
			if (objWithNameChanged == null || oldName == null || oldName.Length == 0)
			{
				throw new ArgumentException();
			}
			CollectionBase collection = (CollectionBase)m_hashObjCollection[pObjectType];
			// Only the old name is validated. oldOwnerSchema is passed through as given.
			collection.ReplaceInHash(oldOwnerSchema, oldName, objWithNameChanged);
			m_conn.ModifyNameOwnerInObjectList(oldOwnerSchema, oldName, pObjectType,
											   objWithNameChanged.OwnerSchemaName,
											   objWithNameChanged.Name);
		}

		private Hashtable ExecuteAndReadBasicProps(ArrayList arrSchemasToFetch, SchemaObjectType objType)
		{
			OracleCommand cmd = null;
			OracleDataReader reader = null;
			try
			{
				cmd = new OracleCommand();
				cmd.Connection = m_conn.GetConnection();
				cmd.CommandType = CommandType.Text;
				string sqlStr = ConnectionSQLContainer.GetBasicSQL(this.DBVersion, objType, arrSchemasToFetch, cmd.Parameters);
				cmd.CommandText = sqlStr;

				string strTypeToBind = Utils.GetSchemaObjectType(objType);
				// The type parameter must be added after the parameters from GetBasicSQL, so it
				// follows them in position.
				this.BindTypeIfRequired(sqlStr, cmd, strTypeToBind);

				reader = Utils.Execute(cmd);

				OmoObject obj = null;
				bool exists = false;
				string objName = String.Empty;
				string objOwnerName = String.Empty;
				Hashtable fetched = new Hashtable();
				while (reader.Read())
				{
					objName = (string)reader[Connection.m_Privilegename];
					objOwnerName = (string)reader["OWNER"];
					obj = FindDBObject(objOwnerName, objName, objType);
					if (obj == null)
					{
						exists = false;
						// Table and View rows build no object here. Only their name is recorded in
						// the names list.
						switch (objType)
						{
							case SchemaObjectType.Table:
								break;
							case SchemaObjectType.View:
								break;
							case SchemaObjectType.ObjectTypeBody:
								obj = new ObjectTypeBody(m_schObj);
								break;
							case SchemaObjectType.StoredProcedure:
								obj = new StoredProcedure(m_schObj);
								break;
							case SchemaObjectType.Function:
								obj = new Function(m_schObj);
								break;
							case SchemaObjectType.Package:
								obj = new Package(m_schObj);
								break;
						}
					}
					else
					{
						exists = true;
						// A cached object is marked uninitialized while its properties are reread,
						// and marked initialized again after the read.
						obj.SetObjectStateInitialized(false);
					}
					// The name is recorded for every row, even when no object is built for it.
					m_conn.ModifyObjectNameList(ObjectNamesListOperation.Add, objOwnerName, objType, objName, null);
					if (obj != null)
					{
						obj.m_name = objName;
						obj.m_ownerSchema = objOwnerName;
						((SourceTypeBase)obj).ReadBasicProperties(reader);
						if (!exists)
						{
							((CollectionBase)m_hashObjCollection[objType]).AddOrReplace(obj);
						}
						obj.SetObjectStateInitialized(true);
						// The key has the form OWNER.NAME, for example SCOTT.EMP_PKG.
						fetched[obj.OwnerSchemaName + "." + obj.Name] = obj;
						// Child objects are marked not fetched so they are reloaded on next
						// access.
						obj.MarkChildObjectsAsNotFetched(true);
					}
				}
				return fetched;
			}
			catch (OracleException e)
			{
				// Oracle errors reach callers only as OmoException.
				throw new OmoException(e);
			}
			finally
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (reader != null)
				{
					reader.Dispose();
				}
			}
		}

		private void FetchDebugFlag(SchemaObjectType objType, ArrayList arrSchemasToFetch)
		{
			// On 8i and earlier no flags are read, and DebugFlags is never set to true for these
			// schemas.
			if (this.DBVersion <= DatabaseVersion.Ora8i)
			{
				return;
			}
			OracleCommand cmd = null;
			OracleDataReader reader = null;
			try
			{
				string strTypeToBind = Utils.GetSchemaObjectType(objType);
				cmd = new OracleCommand();
				cmd.Connection = m_conn.GetConnection();
				cmd.CommandType = CommandType.Text;
				string sqlStr = ConnectionSQLContainer.GetCompilerFlagSQL(this.DBVersion, arrSchemasToFetch, cmd.Parameters);
				// The type parameter must be added after the parameters GetCompilerFlagSQL added,
				// so the positions stay in text order.
				BindTypeIfRequired(sqlStr, cmd, strTypeToBind);
				cmd.CommandText = sqlStr;
				reader = Utils.Execute(cmd);
				SchemaObjectType altObj = SchemaObjectType.Undefined;
				// Object and collection types come back from the same flag query. A row not found
				// under objType is tried under the other of the two.
				if (objType == SchemaObjectType.ObjectType)
				{
					altObj = SchemaObjectType.CollectionType;
				}
				else if (objType == SchemaObjectType.CollectionType)
				{
					altObj = SchemaObjectType.ObjectType;
				}
				SourceTypeBase obj;
				string objName = String.Empty;
				string objOwnerName = String.Empty;
				while (reader.Read())
				{
					objOwnerName = (string)reader["OWNER"];
					objName = (string)reader[Connection.m_Privilegename];
					obj = (SourceTypeBase)FindDBObject(objOwnerName, objName, objType);
					if (obj != null)
					{
						obj.SetDebugFlagInfo(reader);
					}
					else if (altObj == SchemaObjectType.ObjectType || SchemaObjectType.CollectionType == altObj)
					{
						obj = (SourceTypeBase)FindDBObject(objOwnerName, objName, altObj);
						if (obj != null)
						{
							obj.SetDebugFlagInfo(reader);
						}
					}
				}
				// m_hashSchemas must hold an entry for every schema in arrSchemasToFetch, with a
				// DataFetchedInfo for objType.
				foreach (string schemaname in arrSchemasToFetch)
				{
					((DataFetchedInfo)((Hashtable)m_hashSchemas[schemaname])[objType]).DebugFlags = true;
					if (altObj == SchemaObjectType.CollectionType || altObj == SchemaObjectType.ObjectType)
					{
						// The paired type's debug flags are marked fetched only when its objects
						// are already loaded. Otherwise the flag would cover objects that are not
						// in the cache.
						if (((DataFetchedInfo)((Hashtable)m_hashSchemas[schemaname])[altObj]).Objects)
						{
							((DataFetchedInfo)((Hashtable)m_hashSchemas[schemaname])[altObj]).DebugFlags = true;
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
				if (reader != null)
				{
					reader.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		private void BindTypeIfRequired(string query, OracleCommand cmd, string bindValue)
		{
			// Multiple places in the query require binding, but only bind once.
			int typeLocation = query.IndexOf(":OBJECTTYPE");
			if (typeLocation != -1)
			{
				OracleParameter pObject = new OracleParameter();
				pObject.DbType = DbType.String;
				pObject.Value = bindValue;
				pObject.Direction = ParameterDirection.Input;
				cmd.Parameters.Add(pObject);
			}
		}

		/// <summary>
		/// Populates souce for all the passed object types.
		/// </summary>
		/// <param name="objtype">object type</param>
		/// <param name="arrObjs">ArrayList of object passed as IDbObject</param>
		/// List will contain IDbProgram or ISupportsSourceCode.
		/// <returns>
		/// True on success, false if aborted
		/// </returns>
		public bool BatchRefresh(SchemaObjectType objtype, ArrayList arrObjs)
		{
			// The ArrayList is passed as ICollection to the private overload, which supports the
			// wider set of types.
			return BatchRefresh(objtype, (ICollection)arrObjs);
		}

		/// <summary>
		/// Populates souce for all the passed object types.
		/// </summary>
		/// <param name="objtype">object type</param>
		/// <param name="objColl">
		/// Collection of objects to refresh. It should contain IDbProgram or ISupportsSourceCode.
		/// </param>
		/// <returns>
		/// True on success, false if aborted
		/// </returns>
		public bool BatchRefreshAllProperties(SchemaObjectType objtype, ICollection objColl, bool useSchemasOnly)
		{
			if (m_isInitialized == false)
			{
				throw new InvalidOperationException();
			}
			if (objColl == null)
			{
				throw new ArgumentNullException();
			}
			if (objColl.Count <= 0)
			{
				return true;
			}
			bool bRetVal = false;

			Hashtable objectsTofetch = new Hashtable(11);

			foreach (OmoObject obj in objColl)
			{
				if (obj.IsInitialized)
				{
					objectsTofetch[obj.m_ownerSchema + "." + obj.m_name] = obj;
					// Initialize does fetch dependencies - just set to 
					// null so that dependencies are re-fetched.
					if (!this.IsDataFetchedForSchema
						(obj.OwnerSchemaName, objtype, DataToFetch.Dependencies))
					{
						obj.m_objectDependencies = null;
					}
				}
			}

			// If no object is initialized, this returns true without checking whether objtype is
			// supported.
			if (objectsTofetch.Count <= 0)
			{
				return true;
			}

			switch (objtype)
			{
				case SchemaObjectType.StoredProcedure:
					bRetVal = StoredProcedure.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.Function:
					bRetVal = Function.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.Table:
					bRetVal = TableBase.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.View:
					bRetVal = ViewBase.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.Sequence:
					bRetVal = Sequence.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.Synonym:
					bRetVal = Synonym.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.PackageBody:
					bRetVal = PackageBody.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.Package:
					bRetVal = Package.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.ObjectType:
					bRetVal = ObjectType.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.Queue:
					bRetVal = Queue.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				case SchemaObjectType.QueueTable:
					bRetVal = QueueTable.BatchRefresh(objectsTofetch, this, useSchemasOnly);
					break;
				// This method supports fewer types than BatchRefresh, and any other type throws
				// here.
				default:
					throw new NotSupportedException();
			}
			return bRetVal;

		}

		private bool BatchRefresh(SchemaObjectType objtype, ICollection objColl)
		{
			if (m_isInitialized == false)
			{
				throw new InvalidOperationException();
			}
			if (objColl == null)
			{
				throw new ArgumentNullException();
			}
			// An empty collection returns true before objtype is checked. An unsupported type
			// therefore throws only when at least one initialized object is passed.
			if (objColl.Count <= 0)
			{
				return true;
			}
			bool bRetVal = false;

			Hashtable objectsTofetch = new Hashtable(11);

			foreach (OmoObject obj in objColl)
			{
				// Objects that are not initialized are skipped. Objects that share OWNER.NAME
				// collapse into one entry, and the last one wins.
				if (obj.IsInitialized)
				{
					objectsTofetch[obj.m_ownerSchema + "." + obj.m_name] = obj;
					// Initialize does fetch dependencies - just set to 
					// null so that dependencies are re-fetched.
					if (!this.IsDataFetchedForSchema
						(obj.OwnerSchemaName, objtype, DataToFetch.Dependencies))
					{
						// Dependencies are cleared only when they were not fetched schema-wide, so
						// they are fetched again per object.
						obj.m_objectDependencies = null;
					}
				}
			}

			if (objectsTofetch.Count <= 0)
			{
				return true;
			}
			bool MassRefresh = false;
			// MassRefresh is true only when every passed object was initialized and none was
			// skipped, for example 5 of 5. If 4 of 5 were initialized, it is false.
			if (objectsTofetch.Count == objColl.Count)
			{
				MassRefresh = true;
			}

			switch (objtype)
			{
				case SchemaObjectType.StoredProcedure:
					bRetVal = StoredProcedure.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.Function:
					bRetVal = Function.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.Package:
					bRetVal = Package.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.PackageBody:
					bRetVal = PackageBody.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.Table:
					bRetVal = TableBase.BatchRefresh(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.View:
					bRetVal = ViewBase.BatchRefresh(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.Sequence:
					bRetVal = Sequence.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.Synonym:
					bRetVal = Synonym.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.JavaClass:
					bRetVal = JavaClass.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.ObjectType:
					bRetVal = ObjectType.BatchRefresh(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.ObjectTypeBody:
					bRetVal = ObjectTypeBody.BatchRefresh(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.CollectionType:
					bRetVal = CollectionType.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.XmlSchema:
					bRetVal = XMLSchema.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.Trigger:
					bRetVal = DDLOrEventTrigger.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.Assembly:
					bRetVal = Assembly.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.DatabaseLink:
					bRetVal = DatabaseLink.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.Queue:
					bRetVal = Queue.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.QueueTable:
					bRetVal = QueueTable.BatchInitialize(objectsTofetch, this, MassRefresh);
					break;
				case SchemaObjectType.Transformation:
					bRetVal = Transformation.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.ADDMTask:
					bRetVal = ADDMTask.BatchRefresh(objectsTofetch, this);
					break;
				case SchemaObjectType.SQLTuningAdvisorTask:
					bRetVal = SQLTuningAdvisorTask.BatchRefresh(objectsTofetch, this);
					break;
				default:
					throw new NotSupportedException();
			}
			return bRetVal;
		}

		/// <summary>
		/// This value is true when the schema owner is granted the SysAdmin Role.
		/// This value is used in the GetEditionSQLCondition function which builds the
		/// where clause for building package, object type and coll type collections. 
		/// We want to preclude the system packages and types in the list.
		/// </summary>
		public bool IsSysAdminRole
		{
			get { return m_SysAdminRole; }
			set { m_SysAdminRole = value; }
		}

		/// <summary>
		/// This value is true when the schema owner is the system schema.
		/// This value is used in the GetEditionSQLCondition function which builds the
		/// where clause for building package, object type and coll type collections. 
		/// We want to preclude the system packages and types in the list.
		/// </summary>
		public bool IsCurrSysSchema
		{
			get { return m_CurrSysSchema; }
			set { m_CurrSysSchema = value; }
		}

		/// <summary>
		/// Adds or deletes an object from the object names list
		/// Should be in sync with the object name list that we key off
		/// </summary>
		/// <param name="operation">This parameter specifies the operation to be performed</param>
		/// <param name="schemaname">This is the schema name for the object, against whose entry to performthe operation</param>
		/// <param name="objtype">This is the object type for the object, against whose entry to performthe operation</param>
		/// <param name="objname">This is the object name for the object, against whose entry to performthe operation</param>
		/// <param name="newobjname">This parameter is used if the operation that is being performed renames the existing entry of the object</param>
		internal void ModifyObjectNameList(ObjectNamesListOperation operation, string schemaname, SchemaObjectType objtype, string objname, string newobjname = null)
		{
			// if the Hash is not locked then check to see if the thread is still executing
			// i.e. if the state is Fetching in that case lock the object and find if this is the 
			// state of the thread, if it is not fetching any more then release the lock and continue
			// if it still shows up as fetching then put the operation in the queue for it to be handled
			// by the process in the Back thread.
			// if the Hash is locked then no need of checking anything just add the operation to the queue
			// we do not even need to check, the thread makes sure that after releasing the lock it would 
			// drain the queue with a lock held on the queue.
			if (StatusForObjectNamesList.Fetching == m_IsObjectListBeingFetched.ObjectListState)
			{
				lock (m_IsObjectListBeingFetched.m_syncNamesListStateUpd)
				{
					// The state is read once without the lock and checked again under it, because
					// the background fetch can finish in between. Only while it still reads
					// Fetching is the operation queued; otherwise it is applied directly below, so
					// no change is lost and none is applied twice.
					if (StatusForObjectNamesList.Fetching == m_IsObjectListBeingFetched.ObjectListState)
					{
						if (m_objectNamesListQueue == null)
						{
							// The queue is created lazily with capacity 25 and growth factor 1.0.
							m_objectNamesListQueue = new System.Collections.Queue(25, 1.0f);
						}
						// Queued operations are kept in FIFO order, so an Add followed by a Drop
						// of the same name is replayed in that order.
						m_objectNamesListQueue.Enqueue(new ObjectNamesListObject(operation, schemaname, objtype, objname, newobjname));
						return;
					}
				}
			}

			ModifyObjectNamesListActual(operation, schemaname, objtype, objname, newobjname);
		}

		// This function would add, drop or rename an existing entry in the Object Names List, when the processing thread was not executing
		private void ModifyObjectNamesListActual(ObjectNamesListOperation operation, string schemaname, SchemaObjectType objtype, string objname, string newobjname)
		{
			if (m_schemaNameHashtable != null)
			{
				//get the schema hashtable
				Hashtable schnamehash = (Hashtable)m_schemaNameHashtable[schemaname];
				//if the entry for the schemahash does not exist then...
				if (schnamehash == null)
				{
					//... do not try adding an object to the names list.
					if ((operation == ObjectNamesListOperation.Add && !IncludedSchemas.Contains(schemaname)) ||
						operation == ObjectNamesListOperation.Drop || operation == ObjectNamesListOperation.Rename)
					{
						return;
					}
					else
					{
						//Else just create a new entry for schemaname and continue
						schnamehash = new Hashtable();
						// Both sub-tables are always created together, so later lookups by GENERIC
						// or PACKAGE_TYPE_BODY never return null.
						schnamehash.Add(GENERIC, new Hashtable());
						schnamehash.Add(PACKAGE_TYPE_BODY, new Hashtable());
						m_schemaNameHashtable.Add(schemaname, schnamehash);
					}
				}
				string objtypehashode;
				// Entries are keyed by object name only. A package body or type body usually has
				// the same name as its spec, so bodies get their own table to avoid overwriting
				// the spec.
				if (objtype == SchemaObjectType.PackageBody || objtype == SchemaObjectType.ObjectTypeBody)
				{
					objtypehashode = PACKAGE_TYPE_BODY;
				}
				else
				{
					objtypehashode = GENERIC;
				}

				Hashtable objnamehash = (Hashtable)schnamehash[objtypehashode];

				switch (operation)
				{
					case ObjectNamesListOperation.Add:
						// The indexer overwrites, so adding a name that already exists replaces
						// its type instead of throwing.
						objnamehash[objname] = objtype;
						break;
					case ObjectNamesListOperation.Drop:
						objnamehash.Remove(objname);
						break;
					case ObjectNamesListOperation.Rename:
						// The new name is removed first so that Add cannot throw when an entry
						// under that name is already present.
						objnamehash.Remove(objname);
						objnamehash.Remove(newobjname);
						objnamehash.Add(newobjname, objtype);
						break;
						// since the default cannot happen, do not bother to take any action, not even remove
						// to reduce overhead
				}
			}
		}

		//Remove the Schemaname from the Hashtable, if the thread was running else just acto things, add to the queue
		private void RemoveSchemaFromObjectNameList(string /*in*/ strSchema)
		{
			if (StatusForObjectNamesList.Fetching == m_IsObjectListBeingFetched.ObjectListState)
			{
				lock (m_IsObjectListBeingFetched.m_syncNamesListStateUpd)
				{
					if (StatusForObjectNamesList.Fetching == m_IsObjectListBeingFetched.ObjectListState)
					{
						if (m_objectNamesRemSchemaQueue == null)
						{
							// Schema removals requested during a fetch are queued separately from
							// name operations.
							m_objectNamesRemSchemaQueue = new System.Collections.Queue(10, 1.0f);
						}
						m_objectNamesRemSchemaQueue.Enqueue(strSchema);
						return;
					}
				}
			}
			RemoveSchemaFromObjectNameListActual(strSchema);
		}

		//Remove the Schemaname from the Hashtable
		private void RemoveSchemaFromObjectNameListActual(string /*in*/ strSchema)
		{
			if (m_schemaNameHashtable != null)
			{
				m_schemaNameHashtable.Remove(strSchema);
			}
		}

		/// <summary>
		/// Move a DB object to a new schema name
		/// </summary>
		/// <param name="oldSchemaName">Old Schema Name (non-null, upper)</param>
		/// <param name="oldObjectName">Old Object Name (non-null)</param>
		/// <param name="objType">SchemaObjectType</param>
		/// <param name="newSchemaName">New Schema Name (non-null, upper)</param>
		/// <param name="newObjectName">New Object Name (non-null)</param>
		internal void ModifyNameOwnerInObjectList(string oldSchemaName, string oldObjectName,
												  SchemaObjectType objType, string newSchemaName,
												  string newObjectName)
		{
			// A move is done as a Drop under the old schema followed by an Add under the new one.
			// Each step may be queued separately while a fetch is running.
			ModifyObjectNameList(ObjectNamesListOperation.Drop,
								 oldSchemaName, objType, oldObjectName, string.Empty);

			ModifyObjectNameList(ObjectNamesListOperation.Add,
								 newSchemaName, objType, newObjectName, string.Empty);
		}

		//This method is the one that actually runs recalculates the object names list
		private void UpdateObjectNamesList(object parameters)
		{
			// this puts future ModifyObjectNamesList operations into the thread lock.
			// We need to get a new connection to be useable on a different thread.

			UpdateObjectNamesListThreadParameter param =
				(UpdateObjectNamesListThreadParameter)parameters;
			SchemaObjectType objType = param.m_objType;
			ArrayList arrSchemasToFetch = param.m_arrSchemasToFetch;
			OracleConnection newConn = param.m_connection;
			// Without a connection, or if it cannot open, the state records the failure and no
			// query is run. The connection is disposed on an open failure.
			if (newConn == null)
			{
				//store the state variable to reflect error
				m_IsObjectListBeingFetched.ObjectListState = StatusForObjectNamesList.ExceptionDuringFetch;
				return;
			}
			try
			{
				newConn.Open();
			}
			catch
			{
				m_IsObjectListBeingFetched.ObjectListState = StatusForObjectNamesList.ExceptionDuringFetch;
				newConn.Dispose();
				return;
			}

			string objectOwner = String.Empty;
			string objectName = String.Empty;
			string strObjectType = String.Empty;
			OracleDataReader reader = null;
			OracleCommand cmd = new OracleCommand();
			cmd.Connection = newConn;

			string commandString;
			if (objType == SchemaObjectType.ObjectType)
			{
				commandString = @"
SELECT  OWNER,
        TYPE_NAME AS OBJECT_NAME,
        'OBJECT TYPE' AS OBJECT_TYPE
FROM    ALL_TYPES SELTAB""<WHERECLAUSE>""""<AND>""TYPECODE = 'OBJECT'";
			}
			else if (objType == SchemaObjectType.CollectionType)
			{
				commandString = @"
SELECT  OWNER,
        TYPE_NAME AS OBJECT_NAME,
        'COLLECTION TYPE' AS OBJECT_TYPE
FROM    ALL_COLL_TYPES SELTAB""<WHERECLAUSE>""";
			}
			else
			{
				commandString = @"
SELECT  OWNER,
        OBJECT_NAME,
        OBJECT_TYPE
FROM    ALL_OBJECTS SELTAB""<WHERECLAUSE>""""<AND>""SUBOBJECT_NAME IS NULL
<TYPECONDITIONMARKER>";
			}

			// The schema parameters are added here, before the type parameters below. This matches
			// their textual order, because the WHERE clause comes before the type condition in the
			// SQL.
			commandString = ConnectionSQLContainer.CompleteSQLWithWhere(
				this.DBVersion, commandString, arrSchemasToFetch, cmd.Parameters);

			SchemaObjectType[] objectsToFetch = {SchemaObjectType.DatabaseLink, 
													SchemaObjectType.Function,
													SchemaObjectType.Sequence,
													SchemaObjectType.StoredProcedure,
													SchemaObjectType.Synonym, 
													SchemaObjectType.Table, 
													SchemaObjectType.View,
													SchemaObjectType.XmlSchema,
													SchemaObjectType.JavaClass,
													SchemaObjectType.Assembly, 
													SchemaObjectType.Package,
													SchemaObjectType.PackageBody,
													SchemaObjectType.ObjectTypeBody,
													SchemaObjectType.Queue};

			StringBuilder builder = new StringBuilder(10).Append("AND").Append("(");
			StringBuilder orBuilder = new StringBuilder(3).Append(" ").Append("OR").Append(" ");
			// Every comparison uses the same placeholder text, and one parameter is added per
			// comparison. Under MELTALIN.NET's default positional binding, each occurrence takes the
			// next parameter in order. With Undefined that is 14 comparisons and 14 parameters.
			StringBuilder comparison = new StringBuilder("OBJECT_TYPE = :1");

			if (objType == SchemaObjectType.Undefined)
			{
				for (int cnt = 0, len = objectsToFetch.GetLength(0); cnt < len; cnt++)
				{
					if (cnt > 0)
					{
						builder.Append(orBuilder);
					}
					builder.Append(comparison);
					cmd.Parameters.Add(new OracleParameter(String.Empty,
						OracleDbType.Varchar2,
						Utils.GetSchemaObjectType(objectsToFetch[cnt]),
						ParameterDirection.Input));
				}
			}
			else if (objType != SchemaObjectType.ObjectType && objType != SchemaObjectType.CollectionType)
			{
				builder.Append(comparison);
				cmd.Parameters.Add(new OracleParameter(String.Empty,
							   OracleDbType.Varchar2,
							   Utils.GetSchemaObjectType(objType),
							   ParameterDirection.Input));
			}
			builder.Append(")");

			commandString = commandString.Replace("<TYPECONDITIONMARKER>", builder.ToString());

			if (objType == SchemaObjectType.Undefined)
			{
				// Object and collection types are not read from ALL_OBJECTS. They come from
				// ALL_TYPES and ALL_COLL_TYPES with a literal OBJECT_TYPE label, joined by UNION
				// ALL. Each CompleteSQLWithWhere call appends its schema parameters after the
				// earlier ones, again matching text order.
				commandString = new StringBuilder(5).Append(commandString).
					Append("\r\n").Append("UNION ALL").
					Append(ConnectionSQLContainer.CompleteSQLWithWhere(this.DBVersion, @"
SELECT  OWNER,
        TYPE_NAME AS OBJECT_NAME,
        'OBJECT TYPE' AS OBJECT_TYPE
FROM    ALL_TYPES SELTAB""<WHERECLAUSE>""""<AND>""TYPECODE = 'OBJECT'",
														   arrSchemasToFetch, cmd.Parameters)).Append("\r\n").
					Append("UNION ALL").
					Append(ConnectionSQLContainer.CompleteSQLWithWhere(this.DBVersion, @"
SELECT  OWNER,
        TYPE_NAME AS OBJECT_NAME,
        'COLLECTION TYPE' AS OBJECT_TYPE
FROM    ALL_COLL_TYPES SELTAB""<WHERECLAUSE>""",
														   arrSchemasToFetch, cmd.Parameters)).ToString();
			}

			// Execute query
			cmd.CommandText = commandString;

			try
			{
				reader = Utils.Execute(cmd);

				string packageBody = Utils.GetSchemaObjectType(SchemaObjectType.PackageBody);
				string objectTypeBody = Utils.GetSchemaObjectType(SchemaObjectType.ObjectTypeBody);
				string objectType = "OBJECT TYPE";
				string collectionType = "COLLECTION TYPE";
				Hashtable schnamehash = null;
				Hashtable objhash = null;

				while (reader.Read())
				{
					//even if we can get the value of newobjname by calling reader["NEWOBJECTNAME"]
					//but we cannot use that when the query happens in the background, hence do not
					//bother to check if that is NULL
					objectOwner = (string)reader["OWNER"];
					objectName = (string)reader["OBJECT_NAME"];
					strObjectType = (string)reader["OBJECT_TYPE"];
					// A schema seen for the first time gets both sub-tables before any name is
					// added.
					schnamehash = (Hashtable)m_schemaNameHashtable[objectOwner];

					if (schnamehash == null)
					{
						schnamehash = new Hashtable();
						schnamehash.Add(GENERIC, new Hashtable());
						schnamehash.Add(PACKAGE_TYPE_BODY, new Hashtable());
						m_schemaNameHashtable.Add(objectOwner, schnamehash);
					}

					string objhashtype;
					if (strObjectType == packageBody || strObjectType == objectTypeBody)
					{
						objhashtype = PACKAGE_TYPE_BODY;
					}
					else
					{
						objhashtype = GENERIC;
					}
					objhash = (Hashtable)schnamehash[objhashtype];
					// Irrespective of the object type it should be added to the list
					// we will not do an outer join with all_plsql_object_settings and might cause
					// problems later on. Since we do add it to the list we get it in the next set
					// of poll. This was the case for vtables/kglob, where these are created sans 
					// wrapper and the PLSQL wrapper is added later
					objhash.Remove(objectName);
					// Now for a fun exercise find out if the SchemaObjectType is undefined 
					// i.e. all objects are being fetched. If it is the case, that means that
					// some catalog views are present otherwise it would not have gotten a strObject
					// whose type is "foo", to find out if the type is undefined or not translate "foo"
					// to SchemaObjectType, if it is undefined then do the following things 
					// get reader["OBJECT_TYPE"] if it is "OBJECT TYPE" then translate to ObjectType
					// OR get reader["OBJECT_TYPE"] if it is "COLLECTION TYPE" the translate to ColletionType
					// else insert the value what we get from translate table into the OmoTypeHash
					SchemaObjectType schemaObjectType = Utils.GetSchemaObjectType(strObjectType);
					// The literal labels 'OBJECT TYPE' and 'COLLECTION TYPE' are matched here only
					// when the translation table has no entry. Rows that match neither are left
					// out of the list.
					if ((int)schemaObjectType == Utils.ENTRY_NOT_FOUND)
					{
						if (strObjectType == objectType)
						{
							objhash.Add(objectName, SchemaObjectType.ObjectType);
						}
						else if (strObjectType == collectionType)
						{
							objhash.Add(objectName, SchemaObjectType.CollectionType);
						}
					}
					else
					{
						objhash.Add(objectName, schemaObjectType);
					}
				}
				// The state becomes Fetched only after every row has been read. Any exception
				// while reading leaves ExceptionDuringFetch instead, and the rows read so far stay
				// in the list.
				m_IsObjectListBeingFetched.ObjectListState = StatusForObjectNamesList.Fetched;
			}
			catch (Exception)
			{
				//store the state variable to reflect exception has occured
				m_IsObjectListBeingFetched.ObjectListState = StatusForObjectNamesList.ExceptionDuringFetch;
			}
			finally
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (newConn != null)
				{
					newConn.Close();
					newConn.Dispose();
				}
				// No other thread will be fetching, store so that ModifyObjectNamesList func will know this
				m_backgroundThreadForObjectNames = null;
			}
		}

		//Refresh the object names list from the database
		private void RefreshObjectNamesListFromDB(SchemaObjectType refreshObjectType)
		{
			// The list is cleared only when no background fetch is filling it. During a fetch the
			// old table is kept and GetObjectNames is still called.
			if (m_IsObjectListBeingFetched.ObjectListState != StatusForObjectNamesList.Fetching)
			{
				// If clearing the list while it is refreshing that could be problematic
				// better to make a check if the previous state is not Fetching
				m_schemaNameHashtable = null;
			}
			GetObjectNames(true, refreshObjectType);
		}

		internal void ResetNamesListObjectType(SchemaObjectType objtype)
		{
			// resets the object type for all occurences in the list. This in turn will
			// mark those objects as not fetched. To be triggered when pl/sql wrapper or
			// type changes
			if (this.m_IsObjectListBeingFetched.ObjectListState != StatusForObjectNamesList.Fetching)
			{
				switch (objtype)
				{
					case SchemaObjectType.Package:
					case SchemaObjectType.StoredProcedure:
					case SchemaObjectType.Function:
					case SchemaObjectType.ObjectType:
					case SchemaObjectType.CollectionType:
					case SchemaObjectType.Table:
					case SchemaObjectType.View:
					case SchemaObjectType.Sequence:
					case SchemaObjectType.Synonym:
					case SchemaObjectType.JavaClass:
					case SchemaObjectType.XmlSchema:
					case SchemaObjectType.Assembly:
					case SchemaObjectType.DatabaseLink:
					case SchemaObjectType.Queue:
						ResetNamesListObjectType(GENERIC, objtype);
						break;
					case SchemaObjectType.PackageBody:
					case SchemaObjectType.ObjectTypeBody:
						ResetNamesListObjectType(PACKAGE_TYPE_BODY, objtype);
						break;
					// Triggers, transformations and queue tables are never put in the names list,
					// because the fetch query has no rows for them. There is nothing to reset.
					case SchemaObjectType.Trigger://triggers on tables - instance 
					case SchemaObjectType.Transformation:
					case SchemaObjectType.QueueTable:
					default:
						break;
				}
			}
		}

		private void ResetNamesListObjectType(string hashType, SchemaObjectType type)
		{
			// Any exception is swallowed. The list may then be only partly reset for this type.
			try
			{
				if (this.m_schemaNameHashtable != null)
				{
					// Keys are collected first and removed afterwards, because removing from a
					// Hashtable while enumerating it throws InvalidOperationException.
					ArrayList removeList = new ArrayList();
					foreach (string schema in m_schemaNameHashtable.Keys)
					{
						Hashtable objnamehash =
							(Hashtable)((Hashtable)m_schemaNameHashtable[schema])[hashType];
						if (objnamehash != null)
						{
							removeList.Clear();
							foreach (DictionaryEntry entry in objnamehash)
							{
								if ((SchemaObjectType)entry.Value == type)
								{
									removeList.Add(entry.Key);
								}
							}
							foreach (string objName in removeList)
							{
								objnamehash.Remove(objName);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				//this function may be called by vs.net, in case the refresh of names list is in
				//process it may throw an exception, since we dont want vs.net to cleanup and bail we
				//catch the exception and igore it. Though the user may not see the changed label of
				// the object types, he would still have to refresh the node explicitly and see
				// a more accurate listing reflected.
			}
		}

		/// <summary>
		/// Get hashtable containing the names of all objects 
		/// visible to the current Proxy User.
		/// GetObjectNames(false)
		/// </summary>
		/// <returns>
		/// Will be null only in the duration that the DAB goes through the
		/// census.
		/// </returns>
		/// 
		public Hashtable GetObjectNames(bool bRefresh)
		{
			// Undefined requests names of every listed type, including object and collection
			// types.
			return CopyObjectNames(GetObjectNames(bRefresh, SchemaObjectType.Undefined));
		}
	}
}
