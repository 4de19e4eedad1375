using System;
using System.Collections;
using Oracle.DataAccess.Client;
using System.Data;
using System.Data.Common;

namespace Oracle.Management.Omo
{
  /// <summary desc="ADDMTask object represents an Automatic Database Diagnostic Monitor (ADDM) analysis task. Each time an analysis is done, a subobject representing the execution of the task is created, and can be seen in the Executions property.">Create an ADDMTask object and initialize it.</summary>
	public class ADDMTask : AdvisorTask, IOracleDrop
	{
		/// <summary>
		/// Shared by all ADDMTask instances and created by the first constructor call that finds it
		/// null.
		/// </summary>
		private static ADDMTaskSQLGenerator m_ADDMTaskSQLGenerator = null;
    public ADDMTask(Schema paramSchema) : base(paramSchema, SchemaObjectType.ADDMTask, TypeOfDatabaseObject.ADDMTask)
		{
			if(paramSchema == null)
			{
				throw new ArgumentNullException();
			}

			// The executions collection follows the connection's case-preservation setting.
			m_executions = new ADDMTaskExecutionCollection(m_conn.PreserveCase);

			if(m_ADDMTaskSQLGenerator == null)
				m_ADDMTaskSQLGenerator = new ADDMTaskSQLGenerator();
		}

		/// <summary>
		///The ADDMTask has at least one associated ADDMTaskExecution, which represent a time the task has been analyzed. Each ADDMTaskExecution represents one of these executions. 
		///You cannot copy or add an ADDMTaskExecution to an ADDMTask's Executions collection.
		/// </summary>
		public ADDMTaskExecutionCollection Executions
		{
			get
			{
				// An object that is in the database but not yet initialized has no executions
				// loaded, so reading them throws instead of returning an empty collection.
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}
				return m_executions as ADDMTaskExecutionCollection;
			}
		}

		/// <summary>
		/// The Analyze method runs the analysis and gathers information about the database from the beginning of the "begin_snapshot" to the end of "end_snapshot."
		/// </summary>
		/// <example>The following example runs an analysis on the ADDMTask object on a task called "CREATEADDM" in the schema "SYS." The ADDMTask is run for an hour period, from the start of snapshot 170 to the end of snapshot 180.
		/// <code>
		///Connection conn = new Connection("SELECT username, password, datasource from dummy"); 
		///<para>DataSourceModel dsm = new DataSourceModel(conn); </para>
		///<para>Schema src1 = dsm.Schemas["SYS"];</para>	 
		///<para>ADDMTask addmTask = new ADDMTask(src1);</para>
		///<para>addmTask.Name = "CREATEADDM";</para>
		///<para>addmTask.Analyze(170,180);</para>		
		///</code>
		/// </example>
		public void Analyze(decimal begin_snapshot, decimal end_snapshot)
		{
			// Analyze is what creates the task, so it is refused for an object that already exists
			// in the database.
			if(m_state == ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			// The parent schema must be initialized because the schema's object list is updated
			// below.
			if(!((Schema)m_parent).m_isInitialized)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, 
					m_parent.InternalName, false, true)});
			}

			// Only a task owned by the connection's own schema can be analyzed.
			if(!m_ownerSchema.Equals(m_conn.OwnerSchemaName))
			{
				throw new System.InvalidOperationException();
			}

			try
			{
				ArrayList sqlList = m_ADDMTaskSQLGenerator.GetAnalyzeSQLs(this, true, begin_snapshot, end_snapshot);
				string analyzeSQL = sqlList[0] as string;
				ArrayList oparams = new ArrayList();
				OracleParameter param = null;

      
				// From 11.0 the task name is an InputOutput parameter, so the name the database
				// ends up using is read back after the call. 10.x sends it as input only. Anything
				// older is rejected before any SQL runs.
				if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
				{
					param = new OracleParameter(
						"TASK_NAME",
						OracleDbType.Varchar2,
						m_name,
						System.Data.ParameterDirection.InputOutput
						);
					param.DbType = DbType.String;
				}
				else if (m_conn.DBVersion >= DatabaseVersion.Ora10g)
				{
					param = new OracleParameter(
						"TASK_NAME",
						OracleDbType.Varchar2,
						m_name,
						System.Data.ParameterDirection.Input
						);
				}
				else
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
				}

				oparams.Add(param);
				Utils.ExecuteNonQuery(m_conn, analyzeSQL, oparams, false);

				// With an input-only parameter Value still holds m_name, so the rename below keeps
				// the same name. Either way the schema re-keys the object from the old name before
				// re-registering it.
				string oldName = m_name;
				m_name = (string)param.Value;
				((Schema)m_parent).NameChanged(this, oldName, SchemaObjectType.ADDMTask);
				((Schema)m_parent).AddOrReplaceDBObject(this, SchemaObjectType.ADDMTask);
				m_conn.ModifyObjectNameList(ObjectNamesListOperation.Add, 
					OwnerSchemaName, SchemaObjectType.ADDMTask, Name, null);
				// The state flags are set only after the SQL and all bookkeeping succeed. If the
				// call throws, the object stays out of the database and Analyze can be called
				// again.
				m_isInitialized = true;
				m_state = ObjectState.InDatabase;
				m_internalState = InternalObjectState.Database;
			}
			catch(OracleException e1)
			{
				// Only OracleException is wrapped; any other exception propagates unchanged.
				throw new OmoException(e1);
			}
		}

		/// <summary>Drop clean up the subordinates as well as itself: the ADDMTask object and its subordinates
		/// will not exist either in the database or locally.
		/// </summary>
    public void Drop(bool bAppendSchemaName)
		{
			// Drop, Execute, Pause, Cancel and Reset all require an object already in the database
			// and an initialized parent schema.
			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if(!((Schema)m_parent).m_isInitialized)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, 
					m_parent.InternalName, false, true)});
			}

			try
			{
				ArrayList sqlList = m_ADDMTaskSQLGenerator.GetDropSQLs(this, true);
				string dropSQL = sqlList[0] as string;
				Utils.ExecuteNonQuery(m_conn, dropSQL, null, false);
				((Schema)m_parent).RemoveDBObject(this, SchemaObjectType.ADDMTask);
				// Local state is reset only after the DROP succeeds and the schema no longer lists
				// the object.
				ReInitialize();

			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
		
			}
		}

    /// <summary>
    /// Gets the SQL required to drop the current object.
    /// </summary>
    /// <param name="bAppendSchemaName">Adds the owner schema name when true.</param>
    /// <returns>The SQL that drops the current object.</returns>
    public string GetDropSQL(bool bAppendSchemaName)
    {
      // Only an uninitialized database object is refused, so a new local object still produces
      // DROP SQL.
      if (!m_isInitialized && m_state == ObjectState.InDatabase)
      {
        throw new System.InvalidOperationException();
      }
      ArrayList sqlList = m_ADDMTaskSQLGenerator.GetDropSQLs(this, true);
      string dropSQL = sqlList[0] as string;
      return dropSQL;
    }

		/// <summary>Execute the ADDMTask in the schema that is associated with the myConn connection.
		/// <para><i> Executing an ADDMTask must be consistent with its database state; that is, an ADDMTask object must already exist in
		/// the database. </i></para>
		/// </summary>
		public override void Execute(string execName, string execDesc)
		{
			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if(!((Schema)m_parent).m_isInitialized)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, 
					m_parent.InternalName, false, true)});
			}

			try
			{
				ArrayList sqlList = m_ADDMTaskSQLGenerator.GetExecuteSQLs(this, true, execName, execDesc);
				string executeSQL = sqlList[0] as string;
				Utils.ExecuteNonQuery(m_conn, executeSQL, null, false);
			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
		
			}
		}

		/// <summary>Pause the ADDMTask object of the task in the schema that is associated with myConn connection.
		/// <para><i> Pausing an ADDMTask must be consistent with its database state; that is, an ADDMTask object must already exist in
		/// the database. </i></para>
		/// </summary>
		public override void Pause()
		{
			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if(!((Schema)m_parent).m_isInitialized)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, 
					m_parent.InternalName, false, true)});
			}

			try
			{
				ArrayList sqlList = m_ADDMTaskSQLGenerator.GetPauseSQLs(this, true);
				string pauseSQL = sqlList[0] as string;
				Utils.ExecuteNonQuery(m_conn, pauseSQL, null, false);
			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
		
			}
		}


		/// <summary>Cancel the ADDMTask
		/// <para><i> Canceling an ADDMTask must be consistent with its database state; that is, an ADDMTask object must already exist in
		/// the database. </i></para>
		/// </summary>
		public override void Cancel()
		{
			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if(!((Schema)m_parent).m_isInitialized)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, 
					m_parent.InternalName, false, true)});
			}

			try
			{
				ArrayList sqlList = m_ADDMTaskSQLGenerator.GetCancelSQLs(this, true);
				string cancelSQL = sqlList[0] as string;
				Utils.ExecuteNonQuery(m_conn, cancelSQL, null, false);
			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
		
			}
		}

		/// <summary>Reset the ADDMTask
		/// <para><i> Resetting an ADDMTask must be consistent with its database state; that is, an ADDMTask object must already exist in
		/// the database. </i></para>
		/// </summary>
		public override void Reset()
		{
			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if(!((Schema)m_parent).m_isInitialized)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, 
					m_parent.InternalName, false, true)});
			}

			try
			{
				ArrayList sqlList = m_ADDMTaskSQLGenerator.GetResetSQLs(this, true);
				string resetSQL = sqlList[0] as string;
				Utils.ExecuteNonQuery(m_conn, resetSQL, null, false);
			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
		
			}
		}


		/// <summary>It will refresh all of the writable properties, including the properties of its subordinate objects. 
		///It will also add newly created subordinate objects into its collections.
		/// </summary>
		internal static bool BatchInitialize(Hashtable tasks, Connection conn)
		{
			bool fatalError = true;
			try
			{
				// false selects initialize mode, which also adds newly found subobjects.
				fatalError = AdvisorTask.BatchUpdate(tasks, conn, false);
			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
			}
			return fatalError;
		}
		
		/// <summary>It will refresh all of the writable properties, including the properties of its subordinate objects. 
		///It will update the properties of the subobject in the collection, and it will not add newly created subobjects
		///into the collections.
		/// </summary>
		internal static bool BatchRefresh(Hashtable tasks, Connection conn)
		{
			bool fatalError = true;
			try
			{
				// true selects refresh mode. The executions of each task are then refreshed in a
				// second batch.
				fatalError = AdvisorTask.BatchUpdate(tasks, conn, true);
				////////Bug 2775693:  need to refresh subordinate objects
				Hashtable batchExecutions = new Hashtable(11);
				foreach(DictionaryEntry entry in tasks)
				{
					// Every value must be an ADDMTask. Any other type gives null here and fails on
					// Executions.
					ADDMTask adt = entry.Value as ADDMTask;
					foreach(ADDMTaskExecution adte in adt.Executions)
					{
						if(adte.IsInitialized)
						{
							// Keyed by owner.name, so an execution reached twice is refreshed
							// once; a later entry overwrites an earlier one.
							string adte_qualifiedName = adte.OwnerSchemaName+"."+adte.Name;
							batchExecutions[adte_qualifiedName] = adte;
						}
					}
				}
				// Skips the database round trip when no initialized executions were found.
				if(batchExecutions.Count>0)
					ADDMTaskExecution.BatchRefresh(batchExecutions, conn);
			}
			catch(OracleException e1)
			{
				throw new OmoException(e1);
			}
			return fatalError;
		}

		/// <summary>
		/// Lets the base class create executions of the ADDM-specific type.
		/// </summary>
		protected override AdvisorTaskExecution NewExecution() {return new ADDMTaskExecution(this);}
	}
}
