using System;
using System.Text;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
	#region AdvisorTask
	/// <summary>
	/// Class that defines the properties and metadata functionality
	/// for an Advisor Task. All advisor task types inherit from this class.
	/// This class defines the properties common to all advisor tasks.
	/// </summary>
	public class AdvisorTask : OmoObject
	{	
		#region Inner Classes
		/// <summary>
		/// Inner class to maintain AdvisorTask attributes that are common
		/// regardless of the type of AdvisorTask.
		/// </summary>
		internal class AdvisorTaskAttributes 
		{
			#region members
			/// <summary>
			/// This must stay non-null, because the Description setter calls Equals on it.
			/// FillAdvisorTaskData maps a database NULL to an empty string for the same reason.
			/// </summary>
			internal String m_description = String.Empty;	// Task description
			#endregion

			#region constructors
			internal AdvisorTaskAttributes() {}
			#endregion
	
			#region methods
			/// <summary>
			/// Internal helper method to clone an AdvisorTaskAttributes object
			/// </summary>
			/// <returns>Returns a clone of the AdvisorTaskAttributes object</returns>					
			internal AdvisorTaskAttributes Clone()
			{
				// The description is the only attribute, so copying it gives a complete snapshot.
				AdvisorTaskAttributes returnAttr = new AdvisorTaskAttributes();
				returnAttr.m_description = this.m_description;
				return returnAttr;
			}

			/// <summary>
			/// Helper method to reset the attributes to their defaults
			/// </summary>
			protected internal void InitAttributes()
			{
				m_description = String.Empty;
			}
			#endregion
		}
		#endregion

		#region members
		/// <summary>
		/// m_currAttributes holds the values as the caller sees them. m_dbAttributes stays null
		/// until CloneAttributes copies the current values into it, and a batch fetch resets it to
		/// null.
		/// </summary>
		internal AdvisorTaskAttributes m_currAttributes;
		internal AdvisorTaskAttributes m_dbAttributes;

		/// <summary>
		/// OracleDate fields can be null. The DateTime properties map that case to
		/// DateTime.MinValue.
		/// </summary>
		protected OracleDate m_crtDateTime; 
		protected OracleDate m_modDateTime; 
		protected decimal m_taskId;					// Task id for the advisor task
		protected string m_status; 				// Current status of the advisor task
		protected OracleDate m_execStart; 			// Timestamp of execution start of task
		protected OracleDate m_execEnd; 			// Timestamp of execution end of task
		protected bool m_readOnly;					// Is task in read-only mode
		protected AdvisorTaskParameterCollection m_parameters;		// Parameters for this task
		protected AdvisorTaskExecutionCollection m_executions;		// Executions for this task
		#endregion

		#region constructors
		#region PROTECTED
		#region AdvisorTask
		/// <summary>
		/// Protected constructor for an AdvisorTask.
		/// </summary>		
		protected AdvisorTask(
			OmoObject objSchema, 
			SchemaObjectType objType,
			TypeOfDatabaseObject pdatabaseObjectType) 
			: base(objType, pdatabaseObjectType)
		{
			// The parent is checked before its schema, owner and connection are copied, so a null
			// parent fails here and not partway through.
			if(objSchema == null)
			{
				throw new ArgumentNullException();
			}
			// The task shares the parent's connection, and it is filed under the parent's owner
			// and schema.
			m_parent = objSchema;
			m_ownerSchema = objSchema.m_ownerSchema;
			m_schema = objSchema.m_schema;
			m_conn = objSchema.m_conn;
		    m_currAttributes = new AdvisorTaskAttributes();
			m_dbAttributes = null;
			m_taskId = 0;
			m_status = String.Empty;
			m_readOnly = false;
			// Parameter lookups follow the connection's case setting.
			m_parameters = 
				new AdvisorTaskParameterCollection(m_conn.PreserveCase);
		}
		#endregion
		#endregion
		#endregion

		#region properties

		#region PUBLIC 
		#region CreateDateTime
		/// <summary>
		/// Public property to get the creation date time for this object
		/// </summary>
		/// <value>The creation date time</value>
		public DateTime CreateDateTime
		{
			get
			{
				// Returns DateTime.MinValue for an object that is not in the database, and also
				// when the column was NULL. The same rule applies to ModifyDateTime,
				// ExecutionStart and ExecutionEnd.
				if(m_state == ObjectState.InDatabase && !m_crtDateTime.IsNull)
				{
					return m_crtDateTime.Value;
				}
				return DateTime.MinValue;
			}
		}
		#endregion

		#region ModifyDateTime
		/// <summary>
		/// Public property to get the last modification date time for this object
		/// </summary>
		/// <value>The last modification date time</value>
		public DateTime ModifyDateTime
		{
			get
			{
				if(m_state == ObjectState.InDatabase && !m_modDateTime.IsNull)
				{
					return m_modDateTime.Value;
				}
				return DateTime.MinValue;
			}
		}
		#endregion

		#region TaskId
		/// <summary>
		/// Read-only property for access to the Task Id of the advisor task.
		/// </summary>
		/// <value>The ID of the advisor task.</value>
		public decimal TaskId
		{
			get { return m_taskId; }
		}
		#endregion

		#region Description
		/// <summary>
		/// Public property to get/set the description of the advisor task.
		/// </summary>
		/// <value>String value of the description of the task.</value>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown when attempt to set a property before object is initialized
		/// </exception>
		/// <exception cref="OracleException">
		/// An error occurred while setting the description.
		/// </exception>
		/// <exception cref="OmoException">
		/// An internal error occurred while setting the description.
		/// </exception>
		public string Description
		{
			get { return m_currAttributes.m_description; }
			set 
			{
				// Only a task that exists in the database but is not yet initialized is rejected.
				// A new task can be edited before it is ever created.
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				// Only a real change marks the object Modified. Assigning the same value leaves
				// its state alone.
				if(! m_currAttributes.m_description.Equals(value))
				{
					// The current values are saved before they are overwritten, so the pre-change
					// value is kept.
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_description = value;
				}
			}
		}
		#endregion

		#region TimeLimit
		/// <summary>
		/// Public property to get/set the time limit of this task. A task will
		/// run as long as the specified time limit. When the time limit is
		/// reached, execution of the task will stop at a safe stopping point
		/// instead of being aborted.
		/// </summary>
		/// <value>
		/// String value of the time limit. Must be a number of seconds
		/// or 'UNLIMITED'.
		/// </value>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown when attempt to get a property before object is initialized
		/// </exception>
		/// <exception cref="OracleException">
		/// An error occurred while setting the time limit.
		/// </exception>
		/// <exception cref="OmoException">
		/// An internal error occurred while setting the time limit.
		/// </exception>
		public string TimeLimit
		{
			get
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				// A missing TIME_LIMIT parameter reads as an empty string, not null.
				AdvisorTaskParameter param = m_parameters["TIME_LIMIT"];

				if(param != null)
				{
					return param.Value;
				}
				return String.Empty;
			}
			set
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				// If the parameter is absent, the setter creates it and adds it to the collection,
				// so later reads find it. Initialize runs on both new and existing parameters
				// before Value is written.
				AdvisorTaskParameter param = m_parameters["TIME_LIMIT"];

				if(param == null)
				{
					param = new AdvisorTaskParameter(this);
					param.m_name = "TIME_LIMIT";
					m_parameters.Add(param);
				}
				param.Initialize();
				param.Value = value;
			}
		}
		#endregion

		#region DaysToExpire
		/// <summary>
		/// Public property to get/set the number of days to expire this task
		/// </summary>
		/// <value>
		/// String value of the number of days to expire this task. Must be
		/// a positive integer or the value for an unlimited number of days.
		/// </value>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown when attempt to get a property before object is initialized
		/// </exception>
		/// <exception cref="OracleException">
		/// An error occurred while setting the days to expire.
		/// </exception>
		/// <exception cref="OmoException">
		/// An internal error occurred while setting the days to expire.
		/// </exception>
		public string DaysToExpire
		{
			get
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				AdvisorTaskParameter param = m_parameters["DAYS_TO_EXPIRE"];

				if(param != null)
				{
					return param.Value;
				}
				return String.Empty;
			}
			set
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				AdvisorTaskParameter param = m_parameters["DAYS_TO_EXPIRE"];

				if(param == null)
				{
					param = new AdvisorTaskParameter(this);
					param.m_name = "DAYS_TO_EXPIRE";
					m_parameters.Add(param);
				}
				param.Initialize();
				param.Value = value;
			}
		}
		#endregion

		#region Scope
		/// <summary>
		/// Public property to get/set the scope of analysis to perform.
		/// </summary>
		/// <value>
		/// String value of the scope of the analysis.
		/// </value>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown when attempt to get a property before object is initialized
		/// </exception>
		/// <exception cref="OracleException">
		/// An error occurred while setting the scope value.
		/// </exception>
		/// <exception cref="OmoException">
		/// An internal error occurred while setting the scope value.
		/// </exception>
		public string Scope
		{
			get
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				// Scope reads and writes the parameter named MODE, not one named SCOPE.
				AdvisorTaskParameter param = m_parameters["MODE"];

				if(param != null)
				{
					return param.Value;
				}
				return String.Empty;
			}
			set
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				AdvisorTaskParameter param = m_parameters["MODE"];

				if(param == null)
				{
					param = new AdvisorTaskParameter(this);
					param.m_name = "MODE";
					m_parameters.Add(param);
				}
				param.Initialize();
				param.Value = value;
			}
		}
		#endregion

		#region Status
		/// <summary>
		/// Read-only property for access to the current status of an advisor
		/// task.
		/// </summary>
		/// <value>The status of the advisor task</value>
		public string Status { get { return m_status; } }
		#endregion

		#region ExecutionStart
		/// <summary>
		/// Public property to get the date/time that the last execution of the
		/// associated advisor task began.
		/// </summary>
		/// <value>The execution start datetime</value>
		public DateTime ExecutionStart 
		{
			get
			{
				if(m_state == ObjectState.InDatabase && !m_execStart.IsNull)
				{
					return m_execStart.Value;
				}
				return DateTime.MinValue;			
			}
		}
		#endregion

		#region ExecutionEnd
		/// <summary>
		/// Public property to get the date/time that the last execution of the
		/// associated advisor task ended.
		/// </summary>
		/// <value>The execution end datetime</value>
		public DateTime ExecutionEnd 
		{
			get 
			{ 
				if(m_state == ObjectState.InDatabase && !m_execEnd.IsNull)
				{
					return m_execEnd.Value;
				}
				return DateTime.MinValue;			
			}
		}
		#endregion

		#region ReadOnly
		/// <summary>
		/// Read-only property. Returns true if the task is in read-only mode. An
		/// advisor cannot perform an analysis and generate recommendations if
		/// its task is in read-only mode. A task is in read-only mode if
		/// 'conflicting executions' of the advisor are in progress.
		/// </summary>
		/// <value>true if the advisor task is in read-only mode</value>
		public bool ReadOnly 
		{ 
			get { return m_readOnly;}
		}
		#endregion				

		#region Template
		/// <summary>
		/// Public property to get the template name of the task. Always
		/// returns null.
		/// </summary>
		/// <value>
		/// String value of the template name.
		/// </value>
		public String Template
		{
			get
			{
				// This always returns null, whatever the task's contents.
				return null;
			}
		}
		#endregion

		#region Parameters
		/// <summary>
		/// Read-only collection property for the advisor task's parameters.
		/// Use this property to define the behavior of an advisor task and its
		/// executions. Not all tasks and parameters are used to create an
		/// advisor task. The set of adjustable parameters is dependent on the
		/// type of advisor.
		/// </summary>
		/// <value>Collection of parameters for the advisor task.</value>
		public AdvisorTaskParameterCollection Parameters
		{ 
			get 
			{
				// The parameter and execution collections are only guarded for database objects
				// that are not yet initialized.
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				return m_parameters;
			}
		}
		#endregion

		#region Executions
		/// <summary>
		/// Read-only collection property for access to the executions of the
		/// advisor task. Executions are additional processing units that can be
		/// associated with a task. Typically, although not necessarily, 
		/// executions are created and run before recommendations are made to
		/// generate and evaluate alternatives. 
		/// </summary>
		/// <value>Collection of executions for the advisor task.</value>
		public AdvisorTaskExecutionCollection Executions
		{ 
			get
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}
				return m_executions;
			}
		}
		#endregion
		#endregion
		#endregion

		#region PROTECTED
		#region methods
		#region Initialize
		/// <summary>
		/// This method fetches the parameters and executions of the object
		/// if it has not been initialized yet.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown if object is not in the database
		/// </exception>
		/// <exception cref="OmoException">
		/// An error occurred while fetching from the database.
		/// </exception>
		public override void Initialize()
		{
			// A new object has nothing to fetch, so Initialize throws. A second call returns at
			// once. Parameters are fetched first, then executions, chosen by server version: 11g
			// and later read them from the database, 10g builds a single local execution, and
			// anything older throws. m_isInitialized is set only after every fetch succeeds, so a
			// failure leaves it false and a later call retries.
			if(m_state == ObjectState.NotInDatabase)
			{
				throw new InvalidOperationException();
			}
			if(m_isInitialized)
			{
				return;
			}
			FetchParameters();
			if(m_conn.DBVersion >= DatabaseVersion.Ora11g)
			{
				FetchExecutions();
			}
			else if(m_conn.DBVersion >= DatabaseVersion.Ora10g)
			{
				FetchExecutions10g();
			}
			else
			{
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
			}
			m_isInitialized = true;
		}
		#endregion

		#region DoRefresh
		/// <summary>
		/// This method hits the database to fetch everything for the object. 
		/// Internal method.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown if object is not in the database or not initialized
		/// </exception>
		/// <exception cref="OracleException">An error occurred while
		/// fetching from the database.
		/// </exception>
		/// <exception cref="OmoException">Thrown if object is dropped in database and this method has
		/// been called on its reference
		/// </exception>
		protected override void DoRefresh()
		{
			// Refresh is only valid on a task that has been initialized and exists in the
			// database.
			if(m_state == ObjectState.NotInDatabase || !m_isInitialized)
			{
				throw new InvalidOperationException();
			}

			OracleDataReader dataReader = null;
			try
			{
				// The DBA view is used when the task's owner differs from the connection's schema.
				// In that case OWNER is bound after TASK_NAME, and this order has to match the SQL
				// that GetRefreshSQL returns.
				bool bDBAView = (!m_conn.OwnerSchemaName.Equals(m_ownerSchema));

				String strSQL = 
					AdvisorTaskSQLContainer.GetRefreshSQL(m_conn.DBVersion, 
						bDBAView, false);

				ArrayList alParams = new ArrayList();

				OracleParameter paramTaskName = new OracleParameter(
					"TASK_NAME", OracleDbType.Varchar2, m_name,
					ParameterDirection.Input);

				alParams.Add(paramTaskName);

				if(bDBAView)
				{
					OracleParameter paramOwnerName = new OracleParameter(
						"OWNER", OracleDbType.Varchar2,
						m_ownerSchema, ParameterDirection.Input);

					alParams.Add(paramOwnerName);
				}
				dataReader = Utils.Execute(m_conn, strSQL, alParams, true);
				// No row means the task was dropped. It is removed from its parent schema and
				// reinitialized, then OBJECT_DELETED is thrown. That exception is not an
				// OracleException, so the catch lets it through, and finally still closes the
				// reader.
				if (dataReader.Read())
				{
					FillAdvisorTaskData(dataReader);
				}
				else
				{
					((Schema)m_parent).RemoveDBObject(this,
						this.m_typeOfObject);
					ReInitialize();
					throw new OmoException(ErrRes.OBJECT_DELETED,
						Utils.GetQualifiedName(null, null,
						InternalName, false, true));
				}
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
			// Parameters and executions are re-read only after the task row was found and its
			// reader closed.
			FetchParameters();
			if(m_conn.DBVersion >= DatabaseVersion.Ora11g)
			{
				FetchExecutions();
			}
			else if(m_conn.DBVersion >= DatabaseVersion.Ora10g)
			{
				FetchExecutions10g();
			}
			else
			{
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
			}
		}
		#endregion

		#region BatchUpdate
		/// <summary>
		/// Internal method to batch update all the given AdvisorTasks. This is
		/// used when initializing or refreshing objects of type AdvisorTask.
		/// </summary>		
		/// <param name="tasks">The hashtable of AdvisorTasks that need to be
		/// updated.</param>
		/// <param name="conn">Connection on which the objects are to be
		/// updated.</param>
		/// <param name="refresh">
		/// True: Refreshes the objects, i.e. fetches the latest information 
		/// from the database
		/// False: Initialized the objects, i.e. fetches information from the
		/// database only if the object has not been initialized before.
		/// </param>
		/// <returns>True if all the objects were found successfully. False if
		/// one or more objects were not found.</returns>
		/// <exception cref="OracleException">
		/// An error occurred while batch updating the objects.
		/// </exception>
		internal static bool BatchUpdate(Hashtable tasks, Connection conn,
			bool refresh)
		{
			// In refresh mode, task rows are fetched first: tasks no longer in the database are
			// dropped, and TaskId is reloaded before the parameter and execution queries filter on
			// it. In initialize mode, the TaskId already held is used.
			bool bAllFound = true;

			if(refresh)
			{
				bAllFound = BatchFetchTasks(tasks, conn); 
			}
			BatchFetchParameters(tasks, conn);
			if(conn.DBVersion >= DatabaseVersion.Ora11g)
			{
				BatchFetchExecutions(tasks, conn);
			}
			else if(conn.DBVersion >= DatabaseVersion.Ora10g)
			{
				BatchFetchExecutions10g(tasks, conn);
			}
			else
			{
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
			}
			if(!refresh)
			{
				// Only initialize mode sets the flag here. Every value in the hashtable must be an
				// AdvisorTask, or the dereference below throws.
				foreach (DictionaryEntry de in tasks)
				{
					AdvisorTask oTask = de.Value as AdvisorTask;
					oTask.m_isInitialized = true;
				}
			}
			return bAllFound;
		}
		#endregion

		#region FetchParameters
		/// <summary>
		/// This method hits the database to fetch and fill the 
		/// parameters collection for the AdvisorTask object. Internal method.
		/// 
		/// </summary>
		/// <exception cref="OracleException">An error occurred while fetching 
		/// from the database.</exception>
		/// <exception cref="OmoException">
		/// An internal error occurred while fetching the parameters.</exception>
		protected void FetchParameters()
		{
			OracleDataReader dataReader = null;
			try
			{
				// The query binds only TASK_ID, so the task id alone selects the rows.
				bool bDBAView = (!m_conn.OwnerSchemaName.Equals(m_ownerSchema));

				String strSQL = 
					AdvisorTaskSQLContainer.GetParametersSQL(m_conn.DBVersion,
						bDBAView, false);

				ArrayList alParams = new ArrayList();

				OracleParameter paramTaskId = new OracleParameter(
					"TASK_ID", OracleDbType.Decimal, m_taskId,
					ParameterDirection.Input);

				alParams.Add(paramTaskId);

				dataReader = Utils.Execute(m_conn, strSQL, alParams, true);
				// Every parameter is marked Dropped. Each returned row clears that mark, and the
				// sweep after the loop removes the rest. For example, if the collection holds A
				// and B and the query returns B and C, then A is removed, B is updated and C is
				// added.
				m_parameters.ChangeInternalStateAllObjects(
					InternalObjectState.Dropped);
				while (dataReader.Read())
				{
					String parameterName =
						(String)dataReader["PARAMETER_NAME"];
					// The lookup uses the quoted name, while a new parameter stores the name
					// exactly as returned.
					AdvisorTaskParameter param =	
						m_parameters[OmoObject.AddQuotes(parameterName)];
					
					if(param == null)
					{
						param = new AdvisorTaskParameter(this);
						param.m_name = parameterName;
						m_parameters.Add(param);
					}
					param.FillAdvisorTaskParameterData(dataReader);
					param.SetObjectStateInitialized(true);						
				}
				m_parameters.RemoveObjects(InternalObjectState.Dropped, true);
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
		}
		#endregion

		#region FetchExecutions
		/// <summary>
		/// This method hits the database to fetch and fill the 
		/// executions collection for the AdvisorTask object. Corresponds to 
		/// Oracle 11g.
		/// </summary>		
		/// <exception cref="OracleException">An error occurred while
		/// fetching from the database.
		/// </exception>
		/// <exception cref="OmoException">
		/// An internal error occurred while fetching the executions.
		/// </exception>
		protected void FetchExecutions()
		{
			OracleDataReader dataReader = null;
			try
			{
				bool bDBAView = (!m_conn.OwnerSchemaName.Equals(m_ownerSchema));

				String strSQL = 
					AdvisorTaskSQLContainer.GetExecutionsSQL(m_conn.DBVersion,
					bDBAView, false);

				ArrayList alParams = new ArrayList();

				OracleParameter paramTaskId = new OracleParameter(
					"TASK_ID", OracleDbType.Decimal, m_taskId,
					ParameterDirection.Input);

				alParams.Add(paramTaskId);

				dataReader = Utils.Execute(m_conn, strSQL, alParams, true);
				m_executions.ChangeInternalStateAllObjects(
					InternalObjectState.Dropped);
				while (dataReader.Read())
				{
					String executionName =
						 (String)dataReader["EXECUTION_NAME"];
					// Executions are keyed as "owner"."name", with both parts quoted.
					String completeExecutionName =
						OmoObject.AddQuotes(m_ownerSchema) + "." +
						OmoObject.AddQuotes(executionName);
					AdvisorTaskExecution execution =
						m_executions[completeExecutionName];

					if (execution == null)
					{
						// The derived task type supplies the execution object. The fields set
						// below assume it is non-null.
						execution = NewExecution();
						execution.m_name = executionName;
					    execution.m_ownerSchema = m_ownerSchema;
						m_executions.Add(execution);
					}
					execution.FillAdvisorTaskExecutionData(dataReader);
					execution.SetObjectStateInitialized(true);						
				}
				m_executions.RemoveObjects(InternalObjectState.Dropped, true);
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
		}
		#endregion

		#region FetchExecutions10g
		/// <summary>
		/// This method creates an execution for the AdvisorTask object.
		/// Corresponds to Oracle 10g where the underlying implementation class
		/// does not have the executions feature.
		/// </summary>		
		/// <exception cref="OmoException">
		/// An internal error occurred while fetching the executions.
		/// </exception>
		protected void FetchExecutions10g()
		{
			m_executions.ChangeInternalStateAllObjects(InternalObjectState.Dropped);

			// On 10g, the task always ends up with exactly one execution, EXECUTION1. An existing
			// one has its attributes reset, and any other executions are swept away.
			String executionName = "EXECUTION1";
			String completeExecutionName =
				OmoObject.AddQuotes(m_ownerSchema) + "." +
				OmoObject.AddQuotes(executionName);
			AdvisorTaskExecution execution =
				m_executions[completeExecutionName];

			if (execution == null)
			{
				execution = NewExecution();
				execution.m_name = executionName;
			    execution.m_ownerSchema = m_ownerSchema;
				m_executions.Add(execution);
			}
			else
			{
				execution.InitAttributes();
			}
			execution.SetObjectStateInitialized(true);						
			m_executions.RemoveObjects(InternalObjectState.Dropped, true);
		}
		#endregion

		#region BatchFetchTasks
		/// <summary>
		/// Internal method to batch fetch the given AdvisorTasks.
		/// </summary>		
		/// <param name="tasks">The hashtable of AdvisorTasks that need to be fetched.</param>
		/// <param name="conn">Connection from which the objects are to be fetched.</param>
		/// <returns>True if all the objects were found successfully. False if one or
		/// more objects were not found.</returns>
		/// <exception cref="OracleException">An error occurred while batch fetching the objects.</exception>
		protected static bool BatchFetchTasks(Hashtable tasks, Connection conn)
		{
			bool found = true;
			OracleDataReader dataReader = null;
			// An empty set returns true at once, so no query with an empty WHERE clause is built.
			if(tasks.Count == 0)
			{
				return found;
			}
			try
			{
				// Unlike the single-task fetch, the view here is chosen by privilege. Without DBA
				// privileges, every row's owner is taken to be the connection's schema.
				bool bDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_TASKS");
				StringBuilder whereClause = new StringBuilder();
				bool bFirst = true;
				// The names are inlined as escaped literals, not bound. Two tasks give (TASK_NAME
				// = 'T1' AND OWNER = 'S') OR (TASK_NAME = 'T2' AND OWNER = 'S').
				foreach(DictionaryEntry de in tasks)
				{
					AdvisorTask task = de.Value as AdvisorTask;
					if(!bFirst)
					{
						whereClause.Append(' ');
						whereClause.Append("OR");
						whereClause.Append(' ');
					}
					bFirst = false;
					whereClause.Append('(');
					whereClause.Append("TASK_NAME");
					whereClause.Append(' ');
					whereClause.Append('=');
					whereClause.Append(' ');
					whereClause.Append('\'');
					whereClause.Append(Utils.EscapeSpecialStringLiteralCharacters(task.Name));
					whereClause.Append('\'');
					if(bDBAView)
					{
						whereClause.Append(' ');
						whereClause.Append("AND");
						whereClause.Append(' ');
						whereClause.Append("OWNER");								   
						whereClause.Append(' ');
						whereClause.Append('=');
						whereClause.Append(' ');
						whereClause.Append('\'');
						whereClause.Append(Utils.EscapeSpecialStringLiteralCharacters(task.OwnerSchemaName));
						whereClause.Append('\'');
					}
					whereClause.Append(')');
					// Each task is first marked Dropped and not in the database. A returned row
					// sets it back to initialized, and any task still Dropped after the loop is
					// treated as deleted.
					task.m_internalState = InternalObjectState.Dropped;
					task.m_state = ObjectState.NotInDatabase;
				}
				String strSQL = 
					AdvisorTaskSQLContainer.GetRefreshSQL(conn.DBVersion, 
					bDBAView, true);
				strSQL = strSQL.Replace(
					"<WHERECLAUSE>", whereClause.ToString());
				ArrayList alParams = new ArrayList();
				dataReader = Utils.Execute(conn, strSQL, alParams, true);
				while (dataReader.Read())
				{
					String taskName = String.Empty;
					String ownerSchema = String.Empty;
					Object taskNameData;
					taskNameData = dataReader["TASK_NAME"];
					taskName = taskNameData as String;
					if(bDBAView)
					{
						taskNameData = dataReader["OWNER"];
						ownerSchema = taskNameData as String;
					}
					else
					{
						ownerSchema = conn.OwnerSchemaName;
					}
					// The hashtable key is the unquoted owner and name joined by a dot, for
					// example SCOTT.TASK1. A row with no matching entry throws OMO_INTERNAL_ERR.
					AdvisorTask task = tasks[ownerSchema + '.' + taskName] as AdvisorTask;
					if (task == null)
					{
						throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
					}
					task.FillAdvisorTaskData(dataReader);
					task.SetObjectStateInitialized(true);
					// The task was just filled from the database, so no saved snapshot is kept.
					task.m_dbAttributes = null;
				}
				// Deleted tasks are removed only after the reader loop ends. This keeps the
				// hashtable unchanged while rows are matched, and it makes the method return
				// false.
				foreach(DictionaryEntry de in tasks)
				{
					AdvisorTask task = de.Value as AdvisorTask;
					if(task.m_internalState == InternalObjectState.Dropped)
					{
						((Schema)(task.Parent)).RemoveDBObject(task,
							task.m_typeOfObject);
						task.ReInitialize();
						found = false;
					}
				}
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
			return found;
		}
		#endregion

		#region BatchFetchParameters
		/// <summary>
		/// Internal method to batch fetch parameters the given AdvisorTasks.
		/// </summary>		
		/// <param name="tasks">The hashtable of AdvisorTasks that need to be fetched.</param>
		/// <param name="conn">Connection from which the objects are to be fetched.</param>
		/// <exception cref="OracleException">An error occurred while batch fetching the objects.</exception>
		protected static void BatchFetchParameters(Hashtable tasks, Connection conn)
		{
			OracleDataReader dataReader = null;
			AdvisorTask task = null;
			if(tasks.Count == 0)
			{
				return;
			}
			try
			{
				// Each batch query checks the privilege on its own view, so tasks, parameters and
				// executions may be read from different views.
				bool bDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_PARAMETERS");
				StringBuilder whereClause = new StringBuilder();
				bool bFirst = true;
				foreach(DictionaryEntry de in tasks)
				{
					task = de.Value as AdvisorTask;
					if(!bFirst)
					{
						whereClause.Append(' ');
						whereClause.Append("OR");
						whereClause.Append(' ');
					}
					bFirst = false;
					whereClause.Append("TASK_ID");
					whereClause.Append(' ');
					whereClause.Append('=');
					whereClause.Append(' ');
					// Task ids are inlined as numbers. TaskId must already be loaded, either by an
					// earlier fetch or by BatchFetchTasks in refresh mode.
					whereClause.Append(task.TaskId.ToString());
					task.m_parameters.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				}
				String strSQL = 
					AdvisorTaskSQLContainer.GetParametersSQL(conn.DBVersion, bDBAView, true);
				strSQL = strSQL.Replace(
					"<WHERECLAUSE>", whereClause.ToString());
				ArrayList alParams = new ArrayList();
				dataReader = Utils.Execute(conn, strSQL, alParams, true);
				// The task from the last row is reused while consecutive rows share its name and
				// owner. Starting from null forces a lookup on the first row. Rows that are not
				// grouped by task only cost extra lookups.
				task = null;
				while (dataReader.Read())
				{
					String taskName = String.Empty;
					String ownerSchema = String.Empty;
					Object taskNameData;
					taskNameData = dataReader["TASK_NAME"];
					taskName = taskNameData as String;
					if(bDBAView)
					{
						taskNameData = dataReader["OWNER"];
						ownerSchema = taskNameData as String;
					}
					else
					{
						ownerSchema = conn.OwnerSchemaName;
					}
					if(task == null ||
						!task.Name.Equals(taskName) ||
						!task.OwnerSchemaName.Equals(ownerSchema))
					{
						task = tasks[ownerSchema + '.' + taskName] as AdvisorTask;
					}
					String parameterName =
						(String)dataReader["PARAMETER_NAME"];
					AdvisorTaskParameter param =	
						task.m_parameters[OmoObject.AddQuotes(parameterName)];
	
					if (param == null)
					{
						param = new AdvisorTaskParameter(task);
						param.m_name = parameterName;
						task.m_parameters.Add(param);
					}
					param.FillAdvisorTaskParameterData(dataReader);
					param.SetObjectStateInitialized(true);
				}
				// The sweep runs per task only after every row is read, because rows for one task
				// may arrive anywhere in the result.
				foreach(DictionaryEntry de in tasks)
				{
					task = de.Value as AdvisorTask;
					task.m_parameters.RemoveObjects(InternalObjectState.Dropped,
						true);
				}
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
			return;
		}
		#endregion

		#region BatchFetchExecutions
		/// <summary>
		/// Internal method to batch fetch executions the given AdvisorTasks.
		/// </summary>		
		/// <param name="tasks">The hashtable of AdvisorTasks that need to be fetched.</param>
		/// <param name="conn">Connection from which the objects are to be fetched.</param>
		/// <exception cref="OracleException">An error occurred while batch fetching the objects.</exception>
		protected static void BatchFetchExecutions(Hashtable tasks, Connection conn)
		{
			OracleDataReader dataReader = null;
			AdvisorTask task = null;
			if(tasks.Count == 0)
			{
				return;
			}
			try
			{
				bool bDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_EXECUTIONS");
				StringBuilder whereClause = new StringBuilder();
				bool bFirst = true;
				foreach(DictionaryEntry de in tasks)
				{
					task = de.Value as AdvisorTask;
					if(!bFirst)
					{
						whereClause.Append(' ');
						whereClause.Append("OR");
						whereClause.Append(' ');
					}
					bFirst = false;
					whereClause.Append("TASK_ID");
					whereClause.Append(' ');
					whereClause.Append('=');
					whereClause.Append(' ');
					whereClause.Append(task.TaskId.ToString());
					task.m_executions.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				}
				String strSQL = 
					AdvisorTaskSQLContainer.GetExecutionsSQL(conn.DBVersion, bDBAView, true);
				strSQL = strSQL.Replace(
					"<WHERECLAUSE>", whereClause.ToString());
				ArrayList alParams = new ArrayList();
				dataReader = Utils.Execute(conn, strSQL, alParams, true);
				task = null;
				while (dataReader.Read())
				{
					String taskName = String.Empty;
					String ownerSchema = String.Empty;
					Object taskNameData;
					taskNameData = dataReader["TASK_NAME"];
					taskName = taskNameData as String;
					if(bDBAView)
					{
						taskNameData = dataReader["OWNER"];
						ownerSchema = taskNameData as String;
					}
					else
					{
						ownerSchema = conn.OwnerSchemaName;
					}
					if(task == null ||
						!task.Name.Equals(taskName) ||
						!task.OwnerSchemaName.Equals(ownerSchema))
					{
						task = tasks[ownerSchema + '.' + taskName] as AdvisorTask;
					}
					String executionName =
						 (String)dataReader["EXECUTION_NAME"];
					// The key uses the task's owner, matching the key built in FetchExecutions.
					String completeExecutionName =
						OmoObject.AddQuotes(task.OwnerSchemaName) + "." +
						OmoObject.AddQuotes(executionName);
					AdvisorTaskExecution execution =
						task.m_executions[completeExecutionName];

					if (execution == null)
					{
						execution = task.NewExecution();
						execution.m_name = executionName;
					    execution.m_ownerSchema = task.OwnerSchemaName;
						task.m_executions.Add(execution);
					}
					execution.FillAdvisorTaskExecutionData(dataReader);
					execution.SetObjectStateInitialized(true);
				}
				foreach(DictionaryEntry de in tasks)
				{
					task = de.Value as AdvisorTask;
					task.m_executions.RemoveObjects(InternalObjectState.Dropped,
						true);
				}
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
			return;
		}
		#endregion

		#region BatchFetchExecutions10g
		/// <summary>
		/// Internal method to batch fetch executions for the given AdvisorTasks.
		/// </summary>		
		/// <param name="tasks">The hashtable of AdvisorTasks that need to be fetched.</param>
		/// <param name="conn">Connection from which the objects are to be fetched.</param>
		protected static void BatchFetchExecutions10g(Hashtable tasks, Connection conn)
		{
			AdvisorTask task = null;
			if(tasks.Count == 0)
			{
				return;
			}
			// No query is issued on 10g. Each task gets the same single EXECUTION1 treatment as
			// FetchExecutions10g.
			foreach(DictionaryEntry de in tasks)
			{
				task = de.Value as AdvisorTask;
				task.m_executions.ChangeInternalStateAllObjects(
					InternalObjectState.Dropped);

				String executionName = "EXECUTION1";
				String completeExecutionName =
					OmoObject.AddQuotes(task.OwnerSchemaName) + "." +
					OmoObject.AddQuotes(executionName);
				AdvisorTaskExecution execution =
					task.m_executions[completeExecutionName];

				if (execution == null)
				{
					execution = task.NewExecution();
					execution.m_name = executionName;
				    execution.m_ownerSchema = task.OwnerSchemaName;
					task.m_executions.Add(execution);
				}
				else
				{
					execution.InitAttributes();
				}
				execution.SetObjectStateInitialized(true);						
				task.m_executions.RemoveObjects(InternalObjectState.Dropped, true);
			}
		}
		#endregion

		#region GetBasicProperties
		/// <summary>
		/// Internal method to get the basic properties of this object.
		/// Better to call this method than call Refresh for retrieving 
		/// the basic properties as this method gets one row from the database
		/// while Refresh() will get many more.
		/// </summary>
		/// <param name="dtCreated">Output param : Contains the date on which object was
		/// created</param>		
		/// <param name="dtLastModified">Output param : Contains the date on which object was
		/// last modified</param>
		/// <param name="status">Output param : Validity status of the object</param>
		/// <exception cref="System.InvalidOperationException">
		/// Thrown if object is not in the database or not initialized
		/// </exception>
		/// <exception cref="OracleException">An error occurred while
		/// fetching basic properties from the database.
		/// </exception>
		public override void GetBasicProperties(out DateTime dtCreated, 
			out DateTime dtLastModified, out Status status)
		{
			// This reads one row, unlike DoRefresh. When the row is found, status is always Valid.
			// When it is missing, OBJECT_DELETED is thrown, but the task is not removed from its
			// parent.
			if(m_state == ObjectState.NotInDatabase || !m_isInitialized)
			{
				throw new InvalidOperationException();
			}

			OracleDataReader dataReader = null;
			try
			{
				bool bDBAView = (!m_conn.OwnerSchemaName.Equals(m_ownerSchema));

				String strSQL = 
					AdvisorTaskSQLContainer.GetBasicPropertiesSQL(
						m_conn.DBVersion, bDBAView);

				ArrayList alParams = new ArrayList();

				OracleParameter paramTaskName = new OracleParameter(
					"TASK_NAME", OracleDbType.Varchar2, m_name,
					ParameterDirection.Input);

				alParams.Add(paramTaskName);

				if(bDBAView)
				{
					OracleParameter paramOwnerName = new OracleParameter(
						"OWNER", OracleDbType.Varchar2,
						m_ownerSchema, ParameterDirection.Input);

					alParams.Add(paramOwnerName);
				}
				dataReader = Utils.Execute(m_conn, strSQL, alParams, true);
				if (dataReader.Read())
				{
					OracleDate rdr_dtCreated = dataReader.GetOracleDate(dataReader.GetOrdinal("CREATED"));
					// A NULL date becomes DateTime.MinValue, matching the date properties.
					dtCreated = rdr_dtCreated.IsNull ? DateTime.MinValue : rdr_dtCreated.Value;
					OracleDate rdr_dtLastModified = dataReader.GetOracleDate(dataReader.GetOrdinal("LAST_MODIFIED"));
					dtLastModified = rdr_dtLastModified.IsNull ? DateTime.MinValue : rdr_dtLastModified.Value;
					status = Oracle.Management.Omo.Status.Valid;
				}
				else
				{
					throw new OmoException(ErrRes.OBJECT_DELETED,
						Utils.GetQualifiedName(
						null, InternalOwnerSchemaName, InternalName, false, true));
				}
			}
			catch(OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if(dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
		}
		#endregion
		#endregion
		#endregion

		#region INTERNAL
		#region methods
		#region FillAdvisorTaskData
		/// <summary>
		/// This method fills the data for the properties of this object
		/// given a OracleDataReader.
		/// </summary>
		/// <param name="dataReader">
		/// OracleDataReader that is ready to read (at the right position).
		/// </param>
		/// <exception cref="OmoException">An error occurred while reading the 
		/// property values.</exception>
		internal void FillAdvisorTaskData(OracleDataReader dataReader)
		{
			// The reader must supply the columns CREATED, LAST_MODIFIED, TASK_ID, DESCRIPTION,
			// STATUS, EXECUTION_START, EXECUTION_END and READ_ONLY. TASK_ID is unboxed as decimal,
			// so it must be a non-null number.
			m_crtDateTime = dataReader.GetOracleDate(dataReader.GetOrdinal("CREATED"));
			m_modDateTime = dataReader.GetOracleDate(dataReader.GetOrdinal("LAST_MODIFIED"));
			m_taskId = (decimal)dataReader["TASK_ID"];

			Object nullableData = dataReader["DESCRIPTION"];
			m_currAttributes.m_description =
				(nullableData is System.DBNull) ?
				String.Empty :
				(String)nullableData;

			nullableData = dataReader["STATUS"];
			m_status =
				(nullableData is System.DBNull) ?
				String.Empty :
				(String)nullableData;

			m_execStart = dataReader.GetOracleDate(dataReader.GetOrdinal("EXECUTION_START"));
			m_execEnd = dataReader.GetOracleDate(dataReader.GetOrdinal("EXECUTION_END"));

			// NULL reads as not read-only. Only the exact string "TRUE" sets the flag, so "true"
			// or "YES" give false.
			nullableData = dataReader["READ_ONLY"];
			String readOnly =
				(nullableData is System.DBNull) ?
					"FALSE" :
					(String)nullableData;
			m_readOnly = readOnly.Equals("TRUE");
			return;
		}
		#endregion
		#endregion

		#region task operations
		/// <summary>
		/// Task operations of the advisor types. A task type that does not support an operation
		/// keeps this base version, which refuses it.
		/// </summary>
		public virtual void Execute(string execName, string execDesc)
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}

		public virtual void Pause()
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}

		public virtual void Resume()
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}

		public virtual void Cancel()
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}

		public virtual void Reset()
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}

		public virtual void Alter(bool appendSchemaName)
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}

		public virtual string GetAlterSQL(bool appendSchemaName)
		{
			throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED);
		}
		#endregion

		#region creation and cloning
		#region NewExecution
		/// <summary>
		/// This method enables the derived classes to create an
		/// instance of the executions class associated with the task.
		/// </summary>
		/// <returns>An instance of an execution</returns>
		protected virtual AdvisorTaskExecution NewExecution()
		{
			// The base type has no execution class and returns null. The fetch code writes to the
			// returned object, so any task type whose executions are fetched needs a non-null
			// result.
			return null;
		}
		#endregion

		#region CloneAttributes
		/// <summary>
		/// This method clones the current attributes of this object
		/// into the database attributes
		/// </summary>
		protected override void CloneAttributes()
		{
			// This replaces any earlier snapshot with a copy of the current values.
			m_dbAttributes = m_currAttributes.Clone();
		}
		#endregion
		#endregion
		#endregion
	}
	#endregion
}
