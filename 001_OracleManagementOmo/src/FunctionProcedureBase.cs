using System;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class is used as the base class for those classes that correspond to DB objects. 
	/// </summary>
    public abstract class FunctionProcedureBase : SourceTypeBase, IOracleDrop
    {
        /// <summary>
        /// Invalidated before every compile and at the start of every refresh.
        /// </summary>
        DataTableCache m_dataTableCache = null;
        protected int m_paramCount;
        protected AuthID m_authID;
        protected bool m_isAuthIdFetched;
        internal bool m_isPipelined;
        protected Parameter m_retValue;
        protected ParameterCollection m_paramColl;
        protected ParameterCollection m_clonedParamColl;
        protected bool m_bFetcheddefparams;
        internal bool m_retrievedReturnValue;
        protected bool m_fetchingReturnValue;
        internal bool m_isParamFetched;
        internal DataTableCache DataTableCache { get { return m_dataTableCache; } }

        #region Constructors

        /// <summary>
        /// It's a constructor which initializes all the base class members.
        /// </summary>
        /// <param name="objSchema">The parent(Schema) object to which the object belongs.</param>
        /// <param name="objType">The type to which this object belongs</param>
        /// <param name="pdatabaseObjectType">The db object type of this object</param>
        protected FunctionProcedureBase(Schema objSchema, SchemaObjectType objType, TypeOfDatabaseObject pdatabaseObjectType)
            : base(objSchema, objType, pdatabaseObjectType)
        {
            // Only functions and stored procedures may use this base; any other type is an
            // internal error.
            if (objType != SchemaObjectType.Function && objType != SchemaObjectType.StoredProcedure)
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

            m_typeOfObject = objType;
            Init();
            // Servers up to 8i offer only EXECUTE; later servers also offer DEBUG.
            m_availablePrivilegeList8i.Add("EXECUTE");
            m_availablePrivilegeList9iTo11g.Add("DEBUG");
            m_availablePrivilegeList9iTo11g.Add("EXECUTE");
            m_dataTableCache = new DataTableCache();
        }

        #endregion
        #region Methods

        /// <summary>
        /// This method inits the member variables of the class
        /// </summary>
        private void Init()
        {
            m_paramCount = 0;
            m_authID = AuthID.Definer;

            m_isPipelined = false;
            m_bFetcheddefparams = false;
            m_isAuthIdFetched = false;
            m_paramColl = null;
            m_clonedParamColl = null;
        }

        /// <summary>
        /// This method is used to set the value of all boolean member variables to its default
        /// value. It also resets the "RetreivedReturnValue" member variable to false.
        /// </summary>
        internal protected override void InitAttributes()
        {
            base.InitAttributes();
            m_retrievedReturnValue = false;
            m_fetchingReturnValue = false;
        }

		private void CheckSupportInDB()
		{
			// Any connection whose DBVersion, taken as an int, is below 90 is rejected.
			// PipelineInfo relies on this check.
			if ( m_conn.DBVersion < DatabaseVersion.Ora9iR1 ) 
			{
				throw new OmoException( ErrRes.NOT_SUPPORTED_IN_THIS_VERSION );
			}
		}

		private void FetchParameterDetails()
		{
            OracleDataReader reader = null;
			try 
			{
                reader = SrcTypeHelper.ExecuteQueryForSrcTypes(SrcTypeSQLContainer.GetParameterDetailsSQL(m_conn.DBVersion, false), m_name, m_ownerSchema, m_typeOfObject, m_conn, false, false);

                // This call must come first because it creates m_paramColl when it is null. Every
                // existing parameter is then marked Dropped. Rows read below bring back the ones
                // still in the database, and the remaining Dropped ones are removed after the
                // loop.
                ParameterCollection coll = GetParameterCollection();
                m_paramColl.ChangeInternalStateAllObjects(InternalObjectState.Dropped);

				while ( reader.Read() )
				{
					// The flag is raised only while a single row is being read.
					StartFetchingParameters();
					
					MethodBase.ReadParameterDetails( reader, m_retValue, m_paramColl, m_conn, this );
					
					DoneFetchingParameters();
				}
                coll.RemoveObjects(InternalObjectState.Dropped, true);
                m_isParamFetched = true;

			}
			catch ( OracleException oraexp) 
			{
				// The reader is disposed in the finally block on both paths.
				throw new OmoException( oraexp ) ;
			}
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
		}

        protected override void FetchErrorsFromDB()
		{
			if ( m_typeOfObject == SchemaObjectType.StoredProcedure )
                m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_name, SchemaObjectType.StoredProcedure, m_ownerSchema, false);
			else if ( m_typeOfObject == SchemaObjectType.Function )
                m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_name, SchemaObjectType.Function, m_ownerSchema, false);
        }

		protected override void FetchSourceFromDB()
		{
	        SrcTypeHelper.GetSourceFromDB(this, m_typeOfObject);
		}

		/// <summary>
		/// This only marks the values as fetched. m_isPipelined and m_authID keep whatever
		/// ReadAuthIdInfo or a setter last stored.
		/// </summary>
		private void FetchPipeLineAndAuthId()
		{
			m_isAuthIdFetched = true;
		}

        private void Execute(bool enableDBMSOut)
        {
            // Execution needs an object that exists in the database and has been initialized.
            if (m_state == ObjectState.NotInDatabase || (!(IsInitialized)))
            {
                throw new InvalidOperationException();
            }
            // A function passes its return value and true; a procedure passes null and false.
            if (this.ObjectType == SchemaObjectType.Function)
                SrcTypeHelper.ExecuteMethod(this, m_paramColl, ((Function)this).ReturnValue, true, false, enableDBMSOut);
            else
                SrcTypeHelper.ExecuteMethod(this, m_paramColl, null, false, false, enableDBMSOut);
        }
		protected override  bool Compile(SchemaObjectType objType, TypeDDLOption compileOption,PLSQLCompilerFlags compilerFlagsInfo, bool appendSchemaName)
		{
            // The cache is cleared before compiling, so it is discarded even if the compile
            // throws.
            m_dataTableCache.Invalidate();
			return base.Compile(objType, compileOption, compilerFlagsInfo, appendSchemaName);
		}
        #endregion
        #region Internal Methods
        // This method will be called during call to rename a schema which will also rename
        // all the objects under it. This method signals the object of its change in 
        // the owner schema name.
        internal override void SignalOwnerSchemaChange()
        {
            ObjectDependencies.OwnerSchemaName = m_ownerSchema;
        }
        internal override void ReadAuthIdInfo(OracleDataReader reader)
        {
            // A DBNull column leaves the current value untouched.
            object pipelined = reader["PIPELINED"];
            object authid = reader["AUTHID"];

            if (!(pipelined is System.DBNull))
            {
                SetPipelined((string)pipelined);
            }

            if (!(authid is System.DBNull))
            {
                SetAuthID((string)authid);
            }
        }
        /// <summary>
        /// Clears the per-fetch flags so default parameter details are fetched again on next use.
        /// </summary>
        internal override void ReInitialize()
        {
            base.ReInitialize();
            // re - initialize parameters
            if (m_paramColl != null)
            {
                foreach (Parameter param in m_paramColl)
                {
                    param.ReInitialize();
                }
            }

            m_bFetcheddefparams = false;
            m_isAuthIdFetched = false;
        }
        internal void SetPipelined(string pipelined)
        {
            // Only the exact text "YES" counts as pipelined; anything else, including lowercase,
            // is false.
            m_isPipelined = (pipelined == "YES") ? true : false;
        }
        private void SetAuthID(string authID)
        {
            AuthID authid = Utils.GetAuthenticationID(authID);
            // AUTHID text that is not recognised throws instead of keeping the previous value.
            if ((int)authid == Utils.ENTRY_NOT_FOUND) { throw new OmoException(ErrRes.OMO_INTERNAL_ERR); }
            m_authID = authid;
        }
 
        /// <summary>
        /// Creates the collection lazily, honouring the connection's PreserveCase.
        /// </summary>
        internal ParameterCollection GetParameterCollection()
        {
            if (m_paramColl == null)
            {
                m_paramColl = new ParameterCollection(m_conn.PreserveCase);
            }
            return m_paramColl;
        }
        internal void SetParameterCount(int count)
        {
            m_paramCount = count;
        }

        /// <summary>
        /// This method will fetched the default details for all the parameters
        /// </summary>
        protected internal void GetParamDefaultDetails()
        {
            // Runs at most once per fetch, and only for an object in the database that has at
            // least one parameter.
            if (!m_bFetcheddefparams && State == ObjectState.InDatabase && m_paramColl != null && m_paramColl.Count > 0)
            {
                // An OmoException is ignored and the flag stays false, so the next call tries
                // again.
                try
                {
                    // A function reserves one extra slot for its return value. For example, 3
                    // parameters give 4.
                    int colMaxLen = m_typeOfObject == SchemaObjectType.Function ? m_paramColl.Count + 1 : m_paramColl.Count;
                    // The owner is omitted when it matches the connection's schema. Otherwise the
                    // name is quoted as "OWNER"."NAME".
                    string varQualifiedName = m_conn.OwnerSchemaName == OwnerSchemaName ?
                        OmoObject.AddQuotes(Name) : OmoObject.AddQuotes(OwnerSchemaName) + "." + OmoObject.AddQuotes(Name);

                    SrcTypeHelper.GetParamDefaultInfo(varQualifiedName, Name, m_conn, colMaxLen, m_paramColl, null);
                    m_bFetcheddefparams = true;
                }
                catch (OmoException)
                {
                }
            }
        }
        /// <summary>
        /// Loads the parameters of many functions or procedures with a single query. Keys of
        /// hFunctionProcedures must be "OWNER.NAME" as the query returns them. With refresh, source
        /// is also batch-loaded and default parameters are marked stale. Without refresh, source is
        /// marked unfetched and every object is set initialized.
        /// </summary>
        protected static bool BatchUpdate(Hashtable hFunctionProcedures, Connection conn, bool refresh,
                                            SchemaObjectType objType, bool useOnlySchemas)
        {
            OracleDataReader reader = null;

            try
            {
                // An empty table returns true without touching the database.
                if (hFunctionProcedures.Count <= 0)
                    return true;

                StringBuilder whereClause = new StringBuilder();
                ArrayList details = new ArrayList(30);
                ArrayList sourceDetails = new ArrayList(30);
                string sql = SrcTypeSQLContainer.GetParameterDetailsSQL(conn.DBVersion, true);

                StringBuilder sourceWhereClause = new StringBuilder(256);
                Hashtable hashOwnSchNames = new Hashtable(20);

                foreach (DictionaryEntry dictEntry in hFunctionProcedures)
                {
                    FunctionProcedureBase functionOrProcedure = (FunctionProcedureBase)dictEntry.Value;
                    if (functionOrProcedure.m_paramColl != null)
                        functionOrProcedure.m_paramColl.ChangeInternalStateAllObjects(InternalObjectState.Dropped);

                    if (refresh)
                        functionOrProcedure.m_bFetcheddefparams = false;
                    else
                        functionOrProcedure.SourceFetched = false;

                    // Names are grouped by owner so the where clause can be built per schema.
                    if (!hashOwnSchNames.ContainsKey(functionOrProcedure.m_ownerSchema))
                        hashOwnSchNames[functionOrProcedure.m_ownerSchema] = new ArrayList(20);

                    ((ArrayList)hashOwnSchNames[functionOrProcedure.m_ownerSchema]).Add(functionOrProcedure.m_name);
                }
                Utils.completeBatchWhereClause(whereClause, "AO.OWNER", "AO.OBJECT_NAME", hashOwnSchNames, details, useOnlySchemas);

                if (refresh)
                {
                    Utils.completeBatchWhereClause(sourceWhereClause, "OWNER", "NAME", hashOwnSchNames, sourceDetails, useOnlySchemas);
                }
                sql = sql.Replace("<WHERECLSMARKER>", whereClause.ToString());
                string objName = string.Empty, objSchemaName = string.Empty;
                {
                    string sourceSQL = string.Empty;
                    {
                        {
                            bool inDatabase = true;
                            {
                                FunctionProcedureBase currFuncProc = null;

                                if (refresh)
                                {
                                    inDatabase = true;
                                    sourceSQL = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, objType, true);
                                    sourceDetails.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(objType),
                                        ParameterDirection.Input));

                                    sourceSQL = sourceSQL.Replace("<WHERECLSMARKER>", sourceWhereClause.ToString());
                                    SrcTypeHelper.GetBatchSourceFromDB(hFunctionProcedures, sourceSQL, conn, objType, sourceDetails);
                                }
                                // The TYPE bind is appended after the binds that
                                // completeBatchWhereClause put into details.
                                details.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(objType),
                                    ParameterDirection.Input));
                                reader = Utils.Execute(conn, sql, details, true, false, null);

                                objName = string.Empty;
                                objSchemaName = string.Empty;
                                currFuncProc = null;
                                {
                                    int curSeqOrderId;
                                    OracleDataReader localReader = reader;
                                    while (localReader.Read())
                                    {
                                        int sequenceOrdinal = localReader.GetOrdinal("SEQUENCE");
                                        // A SEQUENCE of 1 starts a new object. The loop relies on
                                        // each object's rows arriving together and starting at 1.
                                        // A first row with any other value would leave
                                        // currFuncProc null.
                                        curSeqOrderId = ((OracleDecimal)localReader.GetOracleValue(sequenceOrdinal)).ToInt32();
                                        if (1 == curSeqOrderId)
                                        {
                                            if (currFuncProc != null)
                                            {
                                                // A procedure that received a return value is an
                                                // inconsistent result.
                                                if (currFuncProc.m_typeOfObject == SchemaObjectType.StoredProcedure &&
                                                    currFuncProc.m_retValue != null)
                                                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

                                                // The previous object is complete, so its parameters
                                                // still marked Dropped are removed.
                                                currFuncProc.m_paramColl.RemoveObjects(InternalObjectState.Dropped, true);

                                                if (!refresh)
                                                    currFuncProc.m_isInitialized = true;
                                            }

                                            objName = localReader["NAME"] as string;
                                            objSchemaName = localReader["OWNER"] as string;

                                            // Each object is found by "OWNER.NAME". A row for an
                                            // object that is not in the table is an internal
                                            // error.
                                            currFuncProc = (FunctionProcedureBase)hFunctionProcedures[objSchemaName + "." + objName];
                                            if (currFuncProc == null)
                                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

                                            currFuncProc.GetParameterCollection().ChangeInternalStateAllObjects(InternalObjectState.Dropped);
                                        }

                                        currFuncProc.StartFetchingParameters();
                                        MethodBase.ReadParameterDetails(localReader, currFuncProc.m_retValue, currFuncProc.m_paramColl, currFuncProc.m_conn, currFuncProc);
                                        currFuncProc.DoneFetchingParameters();
                                    }
                                }
                                if (reader != null)
                                {
                                    reader.Close();
                                    reader.Dispose();
                                    reader = null;
                                }
                                // The last object is never followed by a SEQUENCE of 1, so it is
                                // swept here.
                                if (currFuncProc != null)
                                    currFuncProc.m_paramColl.RemoveObjects(InternalObjectState.Dropped, true);

                                currFuncProc = null;

                                // Objects that returned no rows are also marked as fetched.
                                foreach (DictionaryEntry dictEntry in hFunctionProcedures)
                                {
                                    FunctionProcedureBase funcProc = dictEntry.Value as FunctionProcedureBase;
                                    funcProc.m_isParamFetched = true;
                                    if (funcProc.m_paramColl != null)
                                        funcProc.m_paramColl.RemoveObjects(InternalObjectState.Dropped, InternalObjectState.New);
                                }
                                if (!refresh)
                                {
                                    foreach (DictionaryEntry dictEntry in hFunctionProcedures)
                                    {
                                        (dictEntry.Value as FunctionProcedureBase).m_isInitialized = true;
                                    }
                                    return true;
                                }
                                else
                                    return inDatabase;
                            }
                        }
                    }
                }
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
            finally
            {
                // Closes the reader only if an exception left it open.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }
        }
        protected override bool CreateOrReplace(bool useProperties, bool replaceFlag, bool wrapped, bool appendSchemaName)
        {
            try
            {
                // When creating from source text, SourceText must pass CheckStringParam.
                if (!useProperties)
                    Utils.CheckStringParam("BodyText", SourceText);

                // Clears parameters left on the shared command by an earlier use.
                InitAndGetOracleCommand.Parameters.Clear();
                string sql = m_srcBaseSQLGenerator.GetCreateSQL(this, true, replaceFlag, useProperties, appendSchemaName);
                // Errors are reset before execution so errors from an earlier attempt do not carry
                // over.
                ReInitErrorCollection();

                // Use PL/SQL wrap utility if required.
                if (wrapped)
                {
                    sql = SrcTypeHelper.GetWrappedTextAndCreate(sql, m_conn);
                }

                InitAndGetOracleCommand.CommandType = CommandType.Text;
                InitAndGetOracleCommand.CommandText = sql;

                Utils.ExecuteNonQuery(InitAndGetOracleCommand);
                Schema objSchema = m_parent as Schema;
                // Only a new object is registered with its schema; a replaced one is already
                // there.
                if (m_state == ObjectState.NotInDatabase)
                    objSchema.AddOrReplaceDBObject(this, m_typeOfObject);


                // Warnings from the create mark the object Invalid and make this method return
                // false.
                if (!m_gotWarnings)
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status = Status.Invalid;
                }
                ObjectExists();
                m_bFetcheddefparams = false;

                // Sets the sourcetext and the properties of the object to what they are
                // currently in the object model after the object is created.
                if (useProperties || wrapped)
                {
                    // Strips the leading "CREATE " (7 characters), or "CREATE OR REPLACE " (18
                    // characters) when replacing.
                    if (!replaceFlag)
                        SourceText = sql.Substring(7, sql.Length - 7);
                    else
                        SourceText = sql.Substring(18, sql.Length - 18);

                    if (useProperties)
                    {
                        foreach (Parameter param in GetParameterCollection())
                        {
                            // The parameters now exist in the database, so they are marked as
                            // such.
                            param.SetInternalState(InternalObjectState.Database);
                        }

                        if (!m_gotWarnings)
                        {
                            RetrievedReturnValue = true;
                        }
                        m_isParamFetched = true;
                    }
                }
                return !(m_gotWarnings);
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
        }
        internal void StartFetchingParameters()
        {
            m_fetchingReturnValue = true;
        }
        internal void DoneFetchingParameters()
        {
            m_fetchingReturnValue = false;
        }
        protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
        {
            // Auth ID and pipeline are marked fetched, while parameters and defaults are marked
            // stale.
            m_isAuthIdFetched = true;
            m_bFetcheddefparams = false;
            m_isParamFetched = false;
            if (m_paramColl != null)
                m_paramColl.DataTableCache.Invalidate();
            base.MarkChildObjectsAsNotFetched(fromConnection);
        }
        #endregion
        #region Properties
        #region Public properties

        /// <summary>
        /// Gets the Dependency object of this Function.This object contains
        /// the collection of the objects on which this Function depends on.
        /// This object also defines the minimum privileges that are required 
        /// for a different account to compile this Function.If the function
        /// is in the database ,then this is initialized.
        /// </summary>
        /// <value>Gets the Dependency object of this Function.This object contains
        /// the collection of the objects on which this Function depends on.
        /// This object also defines the minimum privileges that are required 
        /// for a different account to compile this Function.If the function
        /// is in the database ,then this is initialized.</value>
        public DependencyCollection Dependencies
        {
            get
            {
                return ObjectDependencies;
            }
        }
		/// <summary>
        /// Number of parameters associated with the function. This property's 
        /// value is read-only.
		/// </summary>
        /// <value>Number of parameters associated with the function. This property's 
        /// value is read-only.</value>
        public int ParameterCount
        {
            get
            {
                // Parameters are fetched lazily for an object in the database. Otherwise the count
                // comes from the local collection, or the stored count when there is no
                // collection.
                if (m_state == ObjectState.InDatabase && !m_isParamFetched)
                    FetchParameterDetails();
                if (m_paramColl != null)
                    m_paramCount = m_paramColl.Count;
                return m_paramCount;
            }
        }

		/// <summary>
		/// ID to be used while executing the function. This property has AuthID.Definer 
        /// if the function is defined as authid definer(default), or has 
        /// AuthID.Current_User if the function is defined "authid current_user".
        /// This property is read-only, when the object is in the database and 
        /// is initialized; it can be set otherwise.
		/// </summary>
        /// <value>ID to be used while executing the function. This property has AuthID.Definer 
        /// if the function is defined as authid definer(default), or has 
        /// AuthID.Current_User if the function is defined "authid current_user".
        /// This property is read-only, when the object is in the database and 
        /// is initialized; it can be set otherwise.</value>
        public AuthID AuthenticationID
        {
            get
            {
                // An object in the database must be initialized before its Auth ID can be read.
                if (ObjectState.InDatabase == m_state)
                {
                    if (!m_isInitialized)
                        throw new InvalidOperationException();
                    if (!m_isAuthIdFetched)
                        FetchPipeLineAndAuthId();
                }
                return m_authID;
            }
            set
            {
                CheckInitializedIfInDB();
                m_authID = value;
                m_isAuthIdFetched = true;
            }
        }

        /// <summary>
        /// <see cref="Parameter object"/>
        /// </summary>
        /// <value><see cref="Parameter object"/></value>
		public ParameterCollection Parameters
		{
			get
			{
				// A fetch from the database needs an initialized object; a new object returns the
				// local collection.
				if (!m_isParamFetched && ObjectState.InDatabase == m_state)
				{
					if (!IsInitialized)
						throw new InvalidOperationException();
					FetchParameterDetails();
				}
				return GetParameterCollection();
			}
		}

        /// <summary>
        /// Collection of the cloned parameters of the function.
        /// </summary>
        /// <value>Collection of the cloned parameters of the function.</value>
        public ParameterCollection ClonedParameters
        {
            get
            {
                // Created lazily; it is kept separate from Parameters so execution inputs do not
                // alter the fetched parameters.
                if (m_clonedParamColl == null)
                {
                    m_clonedParamColl = new ParameterCollection(m_conn.PreserveCase);
                }
                return m_clonedParamColl;

            }
        }
        #endregion
        #region Internal Properties
        internal SchemaObjectType ObjectType
        {
            get
            {
                return m_typeOfObject;
            }
        }
		internal bool PipelineInfo
		{
			get
			{
				// The version check runs before the state checks, on both get and set.
				CheckSupportInDB();
				if (ObjectState.InDatabase == m_state)
				{
					if (!m_isInitialized)
						throw new InvalidOperationException();
					if (!m_isAuthIdFetched)
						FetchPipeLineAndAuthId();
				}
				return m_isPipelined;
			}
			set
			{
				CheckSupportInDB();
				CheckInitializedIfInDB();
				m_isPipelined = value;
				m_isAuthIdFetched = true;
			}
		}
        internal bool RetrievedReturnValue
        {
            get
            {
                return m_retrievedReturnValue;
            }
            set
            {
                m_retrievedReturnValue = value;
            }
        }
        #endregion
        #endregion

        #region Methods inherited from either OmoObject or from other interfaces

		public override void Initialize()
		{
            // A new object has nothing in the database to initialize from.
            if (m_state == ObjectState.NotInDatabase)
                throw new InvalidOperationException();

            m_isInitialized = true;
		}

        /// <summary>
        /// This method refereshes all the properties of the Function.
        /// </summary>
        public void RefreshAllProperties()
        {
            CheckInitializedOnly();
            try
            {
                // Basic properties are read first, then parameters, then source and debug flags.
                // Default parameter details are marked stale at the end.
                SrcTypeHelper.GetBasicPropertiesFromDB(this, m_typeOfObject);
                FetchPipeLineAndAuthId();
                FetchParameterDetails();
                if (m_paramColl != null)
                    m_paramCount = m_paramColl.Count;
                FetchSourceFromDB();
                FetchDebugFlags(m_typeOfObject);
                m_bFetcheddefparams = false;
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
        }

        /// <summary>
        /// This method refereshes the basic(non-collective) properties of the Function.
        /// </summary>
        protected override void DoRefresh()
		{
			// The cache is cleared before the initialization check, so it is cleared even when
			// that check throws.
			m_dataTableCache.Invalidate();
			CheckInitializedOnly();
			try
			{
				// Child objects are marked stale only when the basic-property fetch returns true.
				if (SrcTypeHelper.GetBasicPropertiesFromDB(this, m_typeOfObject, false))
					MarkChildObjectsAsNotFetched( false );
			}
			catch(OracleException oraexp)
			{
				throw new OmoException( oraexp );
			}
		}

        /// <summary>
        /// This method drops a Function object from the database.
        /// </summary>
        public void  Drop(bool appendSchemaName)
        {
            if (m_state == ObjectState.NotInDatabase || !(IsInitialized))
                throw new InvalidOperationException();

            try
            {
                string sql = m_srcBaseSQLGenerator.GetDropSQL(this.ObjectType, true, this, appendSchemaName);

                // After the drop succeeds, the object is marked Invalid, removed from its schema
                // and reset, so it can no longer be executed.
                Utils.ExecuteNonQuery(m_conn, sql, null, false);
                m_status = Status.Invalid;

                Schema objSchema = m_parent as Schema;
                objSchema.RemoveDBObject(this, m_typeOfObject);
                ReInitialize();
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
        }

        /// <summary>
        /// <code>
        /// This method executes the function. the method: "CloneParameters" 
        /// should be used for cloning the parameters of the function, before 
        /// this method is called to execute the function. This method takes 
        /// as input,the parameters cloned(previously) and the actual parameters
        /// corresponding to the function, from the database.The values from the 
        /// cloned parameters are used as the input values for the actual 
        /// parameters of the function.If the output value for the actual 
        /// function parameters is to be used, the cloned parameters should be
        /// referred. This method does not edit the actual parameters.Only, all
        /// the cloned parameters not corresponding to the actual parameters of 
        /// the function(not present in the database), need to be removed 
        /// manually i.e. only the parameters corresponding to the actual 
        /// function parameters is automatically removed. Wrong values for the 
        /// cloned parameters or missing cloned parameters will lead to error 
        /// in the execute process. 
        /// </code>
        /// </summary>
        public void Execute()
        {
            Execute(false);
        }
		public void Execute(ArrayList DBMSOutputStrings)
		{	
            Execute(true);
			// DBMS output is read on the same connection right after execution.
			SrcTypeHelper.GetDBMSOutPut(DBMSOutputStrings, m_conn);
		}
        /// <summary>
        /// Returns SQL to drop the Function 
        /// </summary>
        /// <returns>string SQL to drop the Function </returns>
        public string GetDropSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_srcBaseSQLGenerator.GetDropSQL(this.ObjectType, false, this, appendSchemaName);
        }
        /// <summary>
        /// This method clones the parameters of the function. This 
        /// method should be called before the "Execute" method is 
        /// called. The method: "CloneParameters" takes as input the 
        /// actual parameters of the object from the database.The parameters
        /// will be cloned with the same parameter names,ids, whether it 
        /// is an IN or OUT parameter, datatype of the parameter and the 
        /// corresponding precision and scale(if the datatype requires 
        /// such a precision and scale), all from the database side.These 
        /// values can be changed. This method returns true is when the 
        /// cloning is successful or a false. It makes a call to the static method Clone(parameter) in class Parameter which actually clones a single parameter. 
        /// </summary>
        /// <returns>Successfull or not</returns>
        public bool CloneParameters()
        {
            // Reading Parameters may fetch them from the database first.
            bool ret = Parameter.CloneParameters(Parameters, ClonedParameters);
            return ret;
        }
        #endregion
        #region Methods to generate the Create SQL

        protected override string GetCreateSQLInternal(bool useProperties, bool appendSchemaName)
        {
            return m_srcBaseSQLGenerator.GetCreateSQL(this, false, false, useProperties, appendSchemaName);
        }

        protected override string GetCreateOrReplaceSQLInternal(bool useProperties, bool appendSchemaName)
        {
            return m_srcBaseSQLGenerator.GetCreateSQL(this, false, true, useProperties, appendSchemaName);
        }

        #endregion
        #region Methods to generate the ReCreate SQL (Drop and Create)
        public override string GenerateCreateSQLScript(bool appendSchemaName)
        {
            // The script is built from the source text rather than the properties, and always uses
            // CREATE OR REPLACE.
            return GetCreateOrReplaceSQLInternal(false, appendSchemaName);
        }
        #endregion
    }
}
