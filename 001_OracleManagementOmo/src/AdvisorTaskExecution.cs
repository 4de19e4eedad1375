using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// One execution of an advisor task. Below DB100 most members throw NOT_SUPPORTED. Below DB11,
    /// status and times are read from the parent task rather than from per-execution data.
    /// </summary>
    public class AdvisorTaskExecution : OmoObject
    {
        private OracleDate m_modDateTime;
        private decimal    m_executionId;
        private string     m_description;
        private string     m_status;
        private OracleDate m_execStart;
        private OracleDate m_execEnd;

        #region "constructor(s)"
        /// <summary>
        /// Shares the parent's owner schema, schema and connection, so queries run on the task's
        /// connection. A null task throws ArgumentNullException.
        /// </summary>
        internal AdvisorTaskExecution(AdvisorTask task) : base(TypeOfDatabaseObject.AdvisorTaskExecution)
        {
            if (null == task)
            {
                throw new System.ArgumentNullException();
            }

            m_parent = task;
            m_ownerSchema = task.m_ownerSchema;
            m_schema = task.m_schema;
            m_conn = task.m_conn;
            InitAttributes();
        }
        #endregion

        #region "public properites"
        /// <summary>
        /// Gets the server generated time when the record is last altered
        /// 
        /// post:
        ///     The last update time when the object is refreshed is returned
        ///     If there is no information, DateTime.MinValue is returned.
        /// </summary>
        public System.DateTime ModifyDateTime
        {
            get
            {
                if (m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
                // Before DB11 the parent task's modify time is returned instead of this
                // execution's.
                if (m_conn.DBVersion < DatabaseVersion.Ora11g) 
                {
                    AdvisorTask taskParent = m_parent as AdvisorTask;
                    return taskParent.ModifyDateTime;
                }
                // DateTime.MinValue stands for not loaded: either the object is not in the
                // database or the column was null.
                if( m_state == ObjectState.InDatabase && false == m_modDateTime.IsNull )
                    return m_modDateTime.Value; 
                else
                    return System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// Unique identifier of the advisor's execution.
        /// </summary>
        public decimal ExecutionId
        {
            get
            {
                return m_executionId;
            }
        }

        /// <summary>
        /// Unique identifier of the advisor's task.
        /// </summary>
        public decimal TaskId
        {
            get
            {
                AdvisorTask taskParent = m_parent as AdvisorTask;
                return taskParent.TaskId;
            }
        }

        /// <summary>
        /// The name of the advisor's task.
        /// </summary>
        public string TaskName
        {
            get
            {
                AdvisorTask taskParent = m_parent as AdvisorTask;
                return taskParent.Name;
            }
        }

        /// <summary>
        /// The owner of the advisor's task.
        /// </summary>
        public string TaskOwner
        {
            get
            {
                AdvisorTask taskParent = m_parent as AdvisorTask;
                return taskParent.OwnerSchemaName;
            }
        }

        /// <summary>
        /// A user-customized description for this execution.
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }
        }

        /// <summary>
        /// Execution status: INITIAL, EXECUTING, INTERRUPTED, COMPLETED.
        /// </summary>
        public string Status
        {
            get
            {
                if (m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
                if( m_conn.DBVersion < DatabaseVersion.Ora11g )
                {
                    AdvisorTask taskParent = m_parent as AdvisorTask;
                    return taskParent.Status;
                }
                return m_status;
            }
        }

        /// <summary>
        /// The server time when the execution started for this task.
        /// 
        /// post:
        ///     The last update time is returned for the execution start time. 
        ///     If there is no information, DateTime.MinValue is returned.
        /// </summary>
        public System.DateTime ExecutionStart
        {
            get
            {
                if (m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
                if (m_conn.DBVersion < DatabaseVersion.Ora11g) 
                {
                    AdvisorTask taskParent = m_parent as AdvisorTask;
                    return taskParent.ExecutionStart;
                }
                if (m_state == ObjectState.InDatabase && false == m_execStart.IsNull)
                    return m_execStart.Value; 
                else
                    return System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// The server time when the execution ended for this task.
        /// 
        /// post:
        ///     The last update time is returned for the execution end time. 
        ///     If there is no information, DateTime.MinValue is returned.
        /// </summary>
        public System.DateTime ExecutionEnd
        {
            get
            {
                if (m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
                if( m_conn.DBVersion < DatabaseVersion.Ora11g ) 
                {
                    AdvisorTask taskParent = m_parent as AdvisorTask;
                    return taskParent.ExecutionEnd;
                }
                if (m_state == ObjectState.InDatabase && false == m_execEnd.IsNull)
                    return m_execEnd.Value; 
                else
                    return System.DateTime.MinValue;
            }
        }
        #endregion

        #region "public methods"
        #region .NET
        /// <summary>
        /// Performs the initialization once the MObject is created through new/by 
        /// constructor. This method must be called once after construction and 
        /// subsequent to setting the name through Name property. 
        /// Pre: Name property must be set. 
        /// </summary>
        public override void Initialize()
        {
            // Objects still in Creation state cannot be initialized. Calls after the first one are
            // no-ops.
            if (m_state == ObjectState.NotInDatabase)
                throw new System.InvalidOperationException();

            if (m_isInitialized)
                return;

            this.FetchSubObjects();

            m_isInitialized = true;
        }
        #endregion

        #endregion

        #region "protected methods"
        /// <summary>
        /// Performs the refreshing of the Name
        /// </summary>
        protected override void DoRefresh()
        {
            // Initialize must have run first.
            if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
                throw new System.InvalidOperationException();
            if (m_conn.DBVersion < DatabaseVersion.Ora10g)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
            else if (m_conn.DBVersion < DatabaseVersion.Ora11g) 
            {
                // Before DB11 no query is run. Fields are reset to defaults and the getters defer
                // to the parent task.
                InitAttributes();
                return;
            }

            OracleDataReader dataReader = null;

            try
            {
                string SQL = AdvisorTaskExecSQLContainer.GetRefreshSQL(m_conn.DBVersion, UseDBAView);
                dataReader = ExecuteSQLQuery(SQL, true, null);

                // No row means the execution is gone on the server. It is removed from the
                // parent's Executions and reinitialized before OBJECT_DELETED is thrown. That
                // OmoException is not caught below, but finally still closes the reader.
                if (dataReader.Read())
                {
                    FillAdvisorTaskExecutionData(dataReader);
                }
                else
                {
                    AdvisorTask taskParent = this.m_parent as AdvisorTask;
                    taskParent.Executions.Remove(this);
                    this.ReInitialize();
                    throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, null, this.InternalName, false, true));
                }
            }
            catch (OracleException e)
            {
                // Oracle errors surface as OmoException, so callers catch one exception type.
                throw new OmoException(e);
            }
            finally
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
            }

            // Fetch the sub-objects to be current with the parent object
            this.FetchSubObjects();
        }
        #endregion

        #region "internal methods"
        /// <summary>
        /// performs the batch updation of the detailed attributes from the queue
        /// </summary>
        internal static bool BatchUpdate(Hashtable executions, Connection conn, bool refresh)
        {
            // Always returns true.
            if (refresh)
            {
                BatchFetchExecutions(executions, conn);
            }

            // mark all these objects as initialized - briefly refreshed objects still need some attributes initialized
            if (!refresh)
            {
                AdvisorTaskExecution exec;
                foreach (DictionaryEntry de in executions)
                {
                    // Values in executions must be AdvisorTaskExecution. Any other value leaves
                    // exec null here.
                    exec = de.Value as AdvisorTaskExecution;
                    exec.m_isInitialized = true;
                }
            }

            return true;
        }
        #endregion

        #region "protected or internal methods"
        /// <summary>
        /// fetching all the subobjects required for the AdvisorTaskExecution Object
        /// intended to be overridden by the child classes
        /// </summary>
        protected virtual void FetchSubObjects()
        {
        }

        /// <summary>
        /// Initializes all the attributes to values returned by the
        /// server
        /// </summary>
        protected internal virtual void InitAttributes()
        {
            // Only id, description and status are reset. The date fields keep their values.
            m_executionId = (decimal)0;
            m_description = string.Empty;
            m_status = string.Empty;
        }

        protected static bool BatchFetchExecutions(Hashtable executions, Connection conn)
        {
            bool retval = true;
            return retval;
        }

        internal virtual void FillAdvisorTaskExecutionData(OracleDataReader dataReader)
        {
            // Column names must match the query from GetRefreshSQL, and GetOrdinal throws if one
            // is missing. Dates stay OracleDate so nulls survive, and the getters turn them into
            // DateTime.MinValue.
            m_modDateTime = dataReader.GetOracleDate(dataReader.GetOrdinal("EXECUTION_LAST_MODIFIED"));
            // EXECUTION_ID is cast without a DBNull check, so the query must return it non-null.
            m_executionId = (decimal)dataReader["EXECUTION_ID"];
            object val = dataReader["DESCRIPTION"];
            // A null description or status becomes an empty string, matching InitAttributes.
            m_description = (val is System.DBNull) ? string.Empty : (string)val;
            
            val = dataReader["STATUS"];
            m_status = (val is System.DBNull) ? string.Empty : (string)val;

            m_execStart = dataReader.GetOracleDate(dataReader.GetOrdinal("EXECUTION_START"));
            m_execEnd = dataReader.GetOracleDate(dataReader.GetOrdinal("EXECUTION_END"));
        }
        #endregion

        #region "private methods"
        internal bool UseDBAView
        {
            get
            {
                // True when the connected schema differs from this execution's owner, which
                // selects the DBA form of the refresh query. Equals here is a case-sensitive
                // ordinal comparison.
                bool retval = ( false == m_conn.OwnerSchemaName.Equals(m_ownerSchema) );
                return retval;
            }
        }

        internal OracleDataReader ExecuteSQLQuery(string SQLQuery, bool fUseExecName, ArrayList extraParamList)
        {
            ArrayList paramList = new ArrayList();
            // TASK_ID is always bound first. EXECUTION_NAME follows on DB11 and later when
            // fUseExecName is set, then any extras. The query must declare matching bind
            // variables.
            OracleParameter param = new OracleParameter( "TASK_ID", OracleDbType.Decimal, TaskId, ParameterDirection.Input);
            paramList.Add(param);
            if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
            {
                if (fUseExecName)
                {
                    // The execution is identified by this object's Name.
                    param = new OracleParameter("EXECUTION_NAME", OracleDbType.Varchar2, Name, ParameterDirection.Input);
                    paramList.Add(param);
                }
            }
            else if (m_conn.DBVersion < DatabaseVersion.Ora10g)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
            if (extraParamList != null)
            {
                paramList.AddRange(extraParamList);
            }
            
            // The caller owns the returned reader and must close it, as DoRefresh does in its
            // finally block.
            OracleDataReader dataReader = Utils.Execute(m_conn, SQLQuery, paramList, true, false, null); 
            return dataReader;
        }
        #endregion
    }
}
