using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// This class defines a SQL Tuning Analyze advisor task
	/// </summary>
	public class SQLTuningAdvisorTask : AdvisorTask , IOracleDrop
	{

		#region Constants

		public const string COMPREHENSIVE = "COMPREHENSIVE";
		public const string LIMITED = "LIMITED";

		#endregion

		#region member variables
		
		/// <summary>
		/// Holds the SQL string or the SQLID
		/// </summary>
		private string m_SQLObject;

		/// <summary>
		/// Holds the schema of the SQLID
		/// </summary>
		private string m_SQLSchema;

		/// <summary>
		/// Holds the SQLID of the SQL statement
		/// </summary>
		private string m_SQLId;

		/// <summary>
		/// Indicates the SQL_text
		/// </summary>
		private bool m_IsSQLText;

		/// <summary>
		/// One generator is shared by every task. The first constructor call creates it.
		/// </summary>
		private static SQLTuningAdvisorTaskSQLGenerator m_SQLTuningAdvisorTaskSQLGenerator = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new SQL Tuning Advisor task in the given schema.
		/// </summary>
		/// <param name="paramSchema">The owning schema.</param>
		public SQLTuningAdvisorTask(Schema paramSchema):base(paramSchema,SchemaObjectType.SQLTuningAdvisorTask,TypeOfDatabaseObject.SQLTuningAdvisorTask)
		{
			if (paramSchema == null)
			{
				throw new System.ArgumentNullException();
			}

			m_SQLObject = string.Empty;
			m_SQLSchema = string.Empty;
			m_SQLId = string.Empty;
			m_IsSQLText = false;

			// m_conn is read here, so the base constructor must already have set it. The execution
			// collection follows the connection's case preservation.
			m_executions = new SQLTuningAdvisorTaskExecutionCollection(m_conn.PreserveCase);

			if (m_SQLTuningAdvisorTaskSQLGenerator == null)
			{
				m_SQLTuningAdvisorTaskSQLGenerator = new SQLTuningAdvisorTaskSQLGenerator();
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Property to retreive SQL object  
		/// </summary>
		public string SQLObject
		{
			get
			{
				// An object that exists in the database must be initialized before its properties
				// are read. A new object can be read at any time.
				if ( m_isInitialized == false && m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				return m_SQLObject;
			}
			set
			{
				// The statement can only be set before the task exists in the database. Afterwards
				// it is read back by FetchSQLObject.
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				m_SQLObject = value; 
			}
		}

		/// <summary>
		/// Property to retrieve SQL Schema
		/// </summary>
		public string SQLSchema
		{
			get
			{
				if ( m_isInitialized == false && m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				return m_SQLSchema;
			}
			set
			{
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				m_SQLSchema = value; 
			}
		}
		/// <summary>
		/// Property to retrieve SQL Id
		/// </summary>
		public string SQLId 
		{
			get
			{
				if ( m_isInitialized == false && m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				return m_SQLId;
			}
			set
			{
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				m_SQLId = value; 
			}
		}
		/// <summary>
		/// Property to indicate if the object is a SQL text.
		/// false indicates SQLId
		/// </summary>
		public bool IsSQLText 
		{
			get
			{
				if ( m_isInitialized == false && m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				return m_IsSQLText;
			}
			set
			{
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				m_IsSQLText = value; 
			}
		}
		/// <summary>
		/// Get all the execution instances of this task.
		/// </summary>
		public SQLTuningAdvisorTaskExecutionCollection Executions
		{
			get
			{
				if ( m_isInitialized == false && m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}

				return m_executions as SQLTuningAdvisorTaskExecutionCollection;
			}
		}
	
		#endregion
		#region Methods

		/// <summary>
		/// Creates the Task with the specified name in the database.
		/// </summary>
		public void Create(decimal begin_snapshot, decimal end_snapshot)
		{
			ArrayList preOperationSqls;
			string sqlCreate;
			ArrayList paramArray;

			// A task can be created only once, only under an initialized schema, and only in the
			// schema the connection is logged into.
			if (m_state == ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}

			
			if (m_ownerSchema.Equals(m_conn.OwnerSchemaName) == false)
			{
				throw new System.InvalidOperationException();
			}

			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetCreateSQLs(this, true,begin_snapshot, end_snapshot);

				sqlCreate = preOperationSqls[0] as string;
				paramArray = new ArrayList();
				
				// A CLOB bind is added only when IsSQLText is true and SQLId is empty. In every
				// other case the statement runs with an empty parameter list.
				if (this.IsSQLText == true)
				{
					if(this.SQLId ==  null || this.SQLId.Length == 0 )
					{
						OracleParameter param = new OracleParameter ("SQL_TEXT", OracleDbType.Clob, this.SQLObject, ParameterDirection.Input);
						paramArray.Add(param);
					}
				}

				Utils.ExecuteNonQuery(m_conn, sqlCreate,paramArray, true);

				((Schema)m_parent).AddOrReplaceDBObject(this, SchemaObjectType.SQLTuningAdvisorTask);
				m_conn.ModifyObjectNameList(ObjectNamesListOperation.Add,
					OwnerSchemaName,
					SchemaObjectType.SQLTuningAdvisorTask,
					Name,
					null);
				// The object is marked as in the database only after the statement and the cache
				// updates succeed. An OracleException leaves it a NewObject, so Create can be
				// retried.
				m_isInitialized = true;
				m_state =ObjectState.InDatabase;
				m_internalState = InternalObjectState.Database;
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}

		/// <summary>
		/// Returns the create SQL for this object
		/// </summary>
		public string GetCreateSQL(decimal begin_snapshot, decimal end_snapshot)
		{

			ArrayList	preOperationSqls;
			string		sqlCreate;

			// Unlike Create, this checks neither the owner schema nor whether the task already
			// exists. It works for new objects too.
			if (m_isInitialized == false && m_state == ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetCreateSQLs(this, true,begin_snapshot, end_snapshot);
			sqlCreate = preOperationSqls[0] as string;

			return sqlCreate;
		}

		/// <summary>
		/// This will throw a NotImplemented exception, as SQLTuningAdvisorTask cannot be altered.
		/// </summary>
		public override void Alter(bool appendSchemaName)
		{
			// This always throws, whatever appendSchemaName is.
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// This will throw a NotImplemented exception, as SQLTuningAdvisorTask cannot be altered.
		/// </summary>
		/// <param name="appendSchemaName"></param>
		/// <returns></returns>
		public override string GetAlterSQL(bool appendSchemaName)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Drops an instance of the object in the database
		/// The object now transforms to the DroppedFromDatabase state.
		/// </summary>
		public void Drop(bool bAppendSchemaName)
		{
			ArrayList preOperationSqls;
			string sqlDrop;

			if (m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}

			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetDropSQLs(this, true);
				sqlDrop = preOperationSqls[0] as string;

				// The schema cache entry is removed and ReInitialize runs only after the DROP
				// statement succeeds. A failed drop leaves the object untouched.
				Utils.ExecuteNonQuery(m_conn, sqlDrop,null, false);

				((Schema)m_parent).RemoveDBObject(this, SchemaObjectType.SQLTuningAdvisorTask);
				ReInitialize();

			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}	

		}

		/// <summary>
		/// Returns the SQL to drop the object
		/// </summary>
		/// <param name="bAppendSchemaName"></param>
		/// <returns></returns>
		public string GetDropSQL(bool bAppendSchemaName)
		{
			ArrayList preOperationSqls;
			string sqlDrop;

			if (m_isInitialized == false && m_state == ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			
			preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetDropSQLs(this, true);
			sqlDrop = preOperationSqls[0] as string;

			return sqlDrop;
		}

		/// <summary>
		/// Execute an object that already exists in the database
		/// </summary>
		/// <remarks>
		/// Execute the current Task.
		/// </remarks>
		public override void Execute(string execName, string execDesc)
		{
			ArrayList preOperationSqls;
			string sqlExec;

			// Execute and the pause, resume, cancel and reset methods below share the same
			// preconditions. None of them updates any local state. Errors the database raises
			// about the task's current status come back as OmoException.
			if (m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}

			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetExecuteSQLs(this, true,execName, execDesc);
				sqlExec = preOperationSqls[0] as string;

				Utils.ExecuteNonQuery(m_conn, sqlExec,null, false);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}

		/// <summary>
		/// Pause the advisor that currently in the EXECUTING state.
		/// </summary>
		public override void Pause()
		{
			ArrayList preOperationSqls;
			string sqlPause;

			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}

			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetPauseSQLs(this, true);

				sqlPause = preOperationSqls[0] as string;

				Utils.ExecuteNonQuery(m_conn, sqlPause,null, false);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}

		/// <summary>
		/// Resume the advisor that currently is in the INTERRUPTED state.
		/// The task can be resumed from the last execution state of the task.
		/// </summary>
		public override void Resume()
		{
			ArrayList preOperationSqls;
			string sqlResume;

			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}

			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetResumeSQLs(this, true);

				sqlResume = preOperationSqls[0] as string;

				Utils.ExecuteNonQuery(m_conn, sqlResume,null, false);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);

			}
		}

		/// <summary>
		/// Cancel an advisor that currently in the EXECUTING state.
		/// </summary>
		public override void Cancel()
		{
			ArrayList preOperationSqls;
			string sqlCancel;

			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}

			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetCancelSQLs(this, true);

				sqlCancel = preOperationSqls[0] as string;

				Utils.ExecuteNonQuery(m_conn, sqlCancel,null, false);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}

		/// <summary>
		/// Reset an advisor that currently in the INTERRUPTED state.
		/// </summary>
		public override void Reset()
		{
			ArrayList preOperationSqls;
			string sqlReset;

			if(m_state != ObjectState.InDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_parent.m_isInitialized == false)
			{
				throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
					Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName, m_parent.InternalName, false, true)
					);
			}
			
			try
			{
				preOperationSqls = m_SQLTuningAdvisorTaskSQLGenerator.GetResetSQLs(this, true);

				sqlReset = preOperationSqls[0] as string;

				Utils.ExecuteNonQuery(m_conn, sqlReset,null, false);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}

		/// <summary>
		/// Retrieves and initializes the properties of the current object from the database.
		/// </summary>
		public override void Initialize()
		{
			// A new object has nothing in the database to load. Repeated calls return at once.
			if (m_state == ObjectState.NotInDatabase)
			{
				throw new System.InvalidOperationException();
			}

			if (m_isInitialized == true)
			{
				return;
			}

			base.Initialize();

			// FetchSQLObject reads m_parameters and m_taskId, so it is called after
			// base.Initialize.
			FetchSQLObject();										   
			// The flag is set only if both loads succeed, so a failed Initialize is retried on the
			// next call.
			m_isInitialized = true;
		}

		/// <summary>
		/// Refreshes the current object from the database
		/// </summary>
		/// <remarks>
		/// This can come handy if the object is changed underneath in the database.
		/// </remarks>
		protected override void DoRefresh()
		{
			base.DoRefresh();
			// The statement fields are reloaded after the base refresh, so they match the
			// refreshed parameters.
			FetchSQLObject();
		}

		internal static bool BatchInitialize(Hashtable tasks, Connection conn)
		{
			try
			{
				return AdvisorTask.BatchUpdate(tasks, conn, false);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}
		internal static bool BatchRefresh(Hashtable tasks, Connection conn)
		{
			try
			{
				return BatchUpdate(tasks, conn, true);
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
		}
		#endregion

		#region Private and Protected Methods
		/// <summary>
		/// Creates a new execution instance of this task.
		/// </summary>
		protected override AdvisorTaskExecution NewExecution()
		{
			return new SQLTuningAdvisorTaskExecution(this);
		}

		/// <summary>
		/// Fetches SQL object
		/// </summary>
		protected void FetchSQLObject()
		{
			OracleDataReader reader= null;
			try
			{
				// USER_ views list only the connected user's objects, so a task owned by another
				// schema needs the DBA view.
				bool fUseDBAView = m_conn.OwnerSchemaName.Equals(this.m_ownerSchema)==false;
				string sql	= SQLTuningAdvisorTaskSQLContainer.GetSQLObjectSQL(m_conn.DBVersion,fUseDBAView);
				AdvisorTaskParameter param		= m_parameters["TARGET_OBJECTS"];
				// With no TARGET_OBJECTS value, the statement fields are cleared and no query is
				// run.
				if (param ==null || param.Value == null || param.Value.Length == 0)
				{
					m_IsSQLText = false;
					m_SQLObject	= string.Empty;
					m_SQLSchema = string.Empty;
					m_SQLId  = string.Empty;
					return ;
				}
				string strTargetObjs = param.Value;
				// TARGET_OBJECTS is read as a comma-separated list, and only the first id is used.
				// For example, "12, 15" gives objectID 12. A non-numeric value throws
				// FormatException, which is not wrapped in OmoException.
				string[] strIds = strTargetObjs.Split(new char[]{','});
				decimal objectID = decimal.Parse(strIds[0].Trim());

				ArrayList paramList = new ArrayList();
				OracleParameter objTaskIdParam 
					= new OracleParameter("TASK_ID",
					OracleDbType.Decimal,
					this.m_taskId,
					ParameterDirection.Input);
				paramList.Add(objTaskIdParam);

				OracleParameter objObjectIdParam 
					= new OracleParameter("OBJECT_ID",
					OracleDbType.Decimal,
					objectID,
					ParameterDirection.Input);
				paramList.Add(objObjectIdParam);

				reader = Utils.Execute(m_conn, sql, paramList, true, false);

				// If no row matches, the statement fields keep their previous values.
				if(reader.Read() == true)
				{

					
					decimal type_id  		= (decimal)reader["TYPE_ID"];
					 	object tempval			= reader["ATTR1"];
					string strATTR1		= tempval is System.DBNull ? string.Empty : (string)tempval;
						tempval				= reader["ATTR3"];
					string strATTR3		= tempval is System.DBNull ? string.Empty : (string)tempval;
						tempval			= reader["ATTR4"];
					string strATTR4		= tempval is System.DBNull ? string.Empty : (string)tempval;

					// For type 7, ATTR4 holds the text, ATTR3 the schema and ATTR1 the SQL id. For
					// type 8, ATTR1 becomes SQLObject and SQLId stays empty. Any other type clears
					// all four fields.
					if (type_id == 7) // SQL text
					{
						m_IsSQLText = true;
						m_SQLObject	= strATTR4;
						m_SQLSchema = strATTR3;
						m_SQLId  = strATTR1;
					}
					else if(type_id == 8) // SQL id
					{
						m_IsSQLText = false;
						m_SQLObject	= strATTR1;
						m_SQLSchema = strATTR3;
						m_SQLId  = string.Empty;
					}
					else
					{
						m_IsSQLText = false;
						m_SQLObject	= string.Empty;
						m_SQLSchema = string.Empty;
						m_SQLId  = string.Empty;
					}
				}
			}
			catch(OracleException oraex)
			{
				throw new OmoException(oraex);
			}
			finally
			{
				// The reader is closed even when parsing or a cast fails partway through.
				if(reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}
		#endregion
	}
}
