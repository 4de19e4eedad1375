/*
 * Models one procedure or function inside a package, identified by owner schema, package name,
 * method name and overload number. A loaded method fetches its details lazily. FetchMethodDetails
 * reads the method type and overload. FetchMethodParameters reads the argument rows through
 * ReadParameterDetails into m_paramColl and the shared m_retValue. Parameters, ParameterCount and
 * ReturnValue trigger that fetch until m_bParametersFetched is set, and InitAttributes or
 * MarkChildObjectsAsNotFetched clear the flag to force a fresh read. Execution is handed to
 * SrcTypeHelper, with the return value passed only for functions.
 */
using Oracle.DataAccess.Client;
using System;
using System.Collections;
using System.Data;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class represents a stored Package Procedure or Function in the Oracle Database.
    /// </summary>
    public class PackageMethod : MethodBase
    {
        #region Variables
        /// <summary>
        /// Overload text taken from the metadata query. When it is empty, both queries bind '1'
        /// instead.
        /// </summary>
        private string m_overloadNumber;
        /// <summary>
        /// Single return-value Parameter kept for the object's life; ReadParameterDetails fills it
        /// from the position-zero row instead of replacing it.
        /// </summary>
        internal Parameter m_retValue;
        internal bool m_isPipelined;
        /// <summary>
        /// Created on first use of ClonedParameters, not by the constructor.
        /// </summary>
        protected ParameterCollection m_clonedParamColl;
        /// <summary>
        /// While false, a loaded method rereads its parameters on the next access to Parameters,
        /// ParameterCount or ReturnValue.
        /// </summary>
        protected internal bool m_bParametersFetched;
        private DataTableCache m_dataTableCache;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts as a procedure with an empty overload and a fresh return-value parameter; each
        /// method gets its own DataTableCache.
        /// </summary>
        public PackageMethod(Package objPackage)
            : base(objPackage, TypeOfDatabaseObject.PackageMethod)
        {
            if (objPackage == null)
            {
                throw new ArgumentNullException();
            }

            Init();

            m_dataTableCache = new DataTableCache();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Procedures always get null. For a function whose package is in the database, m_retValue
        /// is returned only while rows are being read or after a position-zero row was seen;
        /// otherwise the result is null. If the package is not yet in the database, the object is
        /// returned as it stands.
        /// </summary>
        public Parameter ReturnValue
        {
            get
            {
                // Fetching first sets the return-value flags before they are checked below.
                if (ObjectState.InDatabase == m_state && !m_bParametersFetched)
                {
                    FetchMethodParameters();
                }
                Package objPackage = Parent as Package;
                if (MethodType.Function == this.MethodType)
                {
                    if (ObjectState.InDatabase == objPackage.State)
                    {
                        if (m_fetchingReturnValue ||
                            m_retrievedReturnValue)
                            return m_retValue;
                        else
                            return null;
                    }
                    else
                    {
                        return m_retValue;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public int OverLoadNumber
        {
            get
            {
                // Example: overload text '2' gives 2, and empty text gives 0.
                if (m_overloadNumber.Length > 0)
                    return (Convert.ToInt32(m_overloadNumber));
                else
                    return 0;
            }
        }

        public override ParameterCollection Parameters
        {
            get
            {
                // The first access on a loaded method reads its arguments; later calls return the
                // cached collection until the fetched flag is cleared.
                if (ObjectState.InDatabase == m_state && !m_bParametersFetched)
                {
                    FetchMethodParameters();
                }
                return m_paramColl;
            }
        }

        public ParameterCollection ClonedParameters
        {
            get
            {
                // Separate from m_paramColl and filled only by CloneParameters; fetches do not
                // touch it.
                if (m_clonedParamColl == null)
                    m_clonedParamColl = new ParameterCollection(m_conn.PreserveCase);
                return m_clonedParamColl;
            }
        }

        public int ParameterCount
        {
            get
            {
                if (ObjectState.InDatabase == m_state && !m_bParametersFetched)
                {
                    FetchMethodParameters();
                }
                return m_paramColl == null ? 0 : m_paramColl.Count;
            }
        }

        public bool Pipelined
        {
            get
            {
                // Getter and setter both need Ora9iR1 or later; older versions raise
                // NOT_SUPPORTED_IN_THIS_VERSION.
                if (m_conn.DBVersion < DatabaseVersion.Ora9iR1)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
                }
                return m_isPipelined;
            }
            set
            {
                if (m_conn.DBVersion < DatabaseVersion.Ora9iR1)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
                }
                // A loaded method must be initialized before this can be changed.
                if (ObjectState.InDatabase == m_state && false == m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                m_isPipelined = value;
            }
        }

        internal DataTableCache DataTableCache
        {
            get
            {
                return m_dataTableCache;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Only sets the initialized flag. No query runs here; details come from DoRefresh and the
        /// lazy accessors.
        /// </summary>
        public override void Initialize()
        {
            if (ObjectState.NotInDatabase == m_state)
            {
                throw new InvalidOperationException();
            }
            if (true == IsInitialized)
            {
                return;
            }
            m_isInitialized = true;
        }

        /// <summary>
        /// Resets attributes, which also marks parameters unfetched, then reloads type and
        /// overload. Parameters are reread lazily on the next access.
        /// </summary>
        protected override void DoRefresh()
        {
            if (m_state == ObjectState.NotInDatabase || false == m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            InitAttributes();
            FetchMethodDetails();
        }

        public bool CloneParameters()
        {
            // Reading Parameters here can trigger a fetch, so for a loaded method the clone is
            // taken from freshly read parameters.
            bool bSuccess = (Parameter.CloneParameters(Parameters, ClonedParameters));
            return bSuccess;
        }
        #endregion

        #region Private Methods
        private void Init()
        {
            m_methodType = MethodType.Procedure;
            m_overloadNumber = String.Empty;
            m_retValue = new Parameter(this);
            m_retValue.Direction = ParameterDirection.ReturnValue;
            m_clonedParamColl = null;
        }

        /// <summary>
        /// Looks the method up by schema, package, name and overload. Every returned row rewrites
        /// the method type and overload, so the last row decides them. A row with SEQUENCE 0 gives
        /// Procedure; otherwise POSITION 0 gives Function. With no rows, the object is
        /// reinitialized and OBJECT_DELETED is thrown.
        /// </summary>
        private void FetchMethodDetails()
        {
            ArrayList arrParams = new ArrayList();
            OracleParameter schemaParam = new OracleParameter();
            OracleParameter packageParam = new OracleParameter();
            OracleParameter objectNameParam = new OracleParameter();
            OracleParameter overloadParam = null;
            OracleDataReader reader = null;
            try
            {
                schemaParam.OracleDbType = OracleDbType.Varchar2;
                schemaParam.Direction = ParameterDirection.Input;
                schemaParam.ParameterName = "SCHEMA";
                schemaParam.Value = m_ownerSchema;

                packageParam.OracleDbType = OracleDbType.Varchar2;
                packageParam.Direction = ParameterDirection.Input;
                packageParam.ParameterName = "PACKAGENAME";
                packageParam.Value = m_parent.Name;

                objectNameParam.OracleDbType = OracleDbType.Varchar2;
                objectNameParam.Direction = ParameterDirection.Input;
                objectNameParam.ParameterName = "NAME";
                objectNameParam.Value = m_name;

                arrParams.Add(schemaParam);
                arrParams.Add(packageParam);
                arrParams.Add(objectNameParam);

                overloadParam = new OracleParameter();
                overloadParam.OracleDbType = OracleDbType.Varchar2;
                overloadParam.Direction = ParameterDirection.Input;
                overloadParam.ParameterName = "OVERLOAD";
                arrParams.Add(overloadParam);

                if (m_overloadNumber.Length > 0)
                    overloadParam.Value = m_overloadNumber;
                else
                    overloadParam.Value = "1";

                reader = Utils.Execute(m_conn,
                    SrcTypeSQLContainer.GetPkgMethodDetailsSQL(m_conn.DBVersion),
                    arrParams, true, false, null);
                bool bItemFound = false;
                while (reader.Read())
                {
                    bItemFound = true;

                    decimal iSeq = (Decimal)reader["SEQUENCE"];
                    if (System.Decimal.Zero == iSeq)
                    {
                        m_methodType = MethodType.Procedure;
                    }
                    else
                    {
                        m_methodType = ((decimal)reader["POSITION"] == System.Decimal.Zero)
                            ? MethodType.Function : MethodType.Procedure;
                    }
                    Object objTemp = reader["OVERLOAD"];
                    m_overloadNumber = (objTemp is DBNull) ? String.Empty : (objTemp as String);
                }

                if (!bItemFound)
                {
                    ObjectNotExists(true);
                }
                else
                {
                    ObjectExists(false);
                }
            }
            catch (OracleException dbex)
            {
                // Database errors reach callers as OmoException, and the finally block still
                // disposes the parameters and the reader.
                throw new OmoException(dbex);
            }
            finally
            {
                if (arrParams != null) { arrParams.Clear(); }
                if (schemaParam != null) { schemaParam.Dispose(); }
                if (packageParam != null) { packageParam.Dispose(); }
                if (objectNameParam != null) { objectNameParam.Dispose(); }
                if (overloadParam != null) { overloadParam.Dispose(); }
                if (reader != null) { reader.Dispose(); }
            }
        }

        /// <summary>
        /// Rereads every argument row. Existing parameters are first marked Dropped, and each one a
        /// row matches is set back to Database by ReadParameterDetails. Those still Dropped are
        /// removed afterward, so parameters that still exist keep the same objects.
        /// </summary>
        private void FetchMethodParameters()
        {
            ArrayList arrParams = new ArrayList();
            OracleParameter schemaParam = new OracleParameter();
            OracleParameter packageParam = new OracleParameter();
            OracleParameter objectParam = new OracleParameter();
            OracleParameter overloadParam = null;
            OracleDataReader reader = null;

            try
            {
                schemaParam.OracleDbType = OracleDbType.Varchar2;
                schemaParam.Direction = ParameterDirection.Input;
                schemaParam.ParameterName = "SCHEMA";
                schemaParam.Value = m_ownerSchema;

                packageParam.OracleDbType = OracleDbType.Varchar2;
                packageParam.Direction = ParameterDirection.Input;
                packageParam.ParameterName = "PACKAGENAME";
                packageParam.Value = m_parent.Name;

                objectParam.OracleDbType = OracleDbType.Varchar2;
                objectParam.Direction = ParameterDirection.Input;
                objectParam.ParameterName = "NAME";
                objectParam.Value = m_name;

                arrParams.Add(schemaParam);
                arrParams.Add(packageParam);
                arrParams.Add(objectParam);

                overloadParam = new OracleParameter();
                overloadParam.OracleDbType = OracleDbType.Varchar2;
                overloadParam.Direction = ParameterDirection.Input;
                overloadParam.ParameterName = "OVERLOAD";
                arrParams.Add(overloadParam);

                if (m_overloadNumber.Length > 0)
                    overloadParam.Value = m_overloadNumber;
                else
                    overloadParam.Value = "1";

                reader = Utils.Execute(m_conn,
                    SrcTypeSQLContainer.GetPkgMethodParameterDetailsSQL(m_conn.DBVersion),
                    arrParams, true, false, null);

                this.m_paramColl.ChangeInternalStateAllObjects(InternalObjectState.Dropped);

                int iCount = 0;
                while (reader.Read())
                {
                    iCount++;
                    // While this flag is set, ReturnValue hands out m_retValue even before a
                    // position-zero row has been seen.
                    this.StartFetchingParameters();
                    ReadParameterDetails(
                        reader,
                        this.m_retValue,
                        this.GetParameterCollection(),
                        m_conn,
                        this
                        );
                    this.DoneFetchingParameters();
                }
                // Default details fetched earlier may no longer match the new parameter data, so
                // they are marked for refetch.
                m_bFetcheddefparams = false;

                // No rows reinitializes the method and throws before m_bParametersFetched is set,
                // so the next access tries again.
                if (iCount < 1)
                {
                    ObjectNotExists(true);
                }
                else
                {
                    ObjectExists(false);
                    m_paramColl.RemoveObjects(InternalObjectState.Dropped, true);
                }
                m_bParametersFetched = true;
            }
            catch (OracleException dbex)
            {
                throw new OmoException(dbex);
            }
            finally
            {
                if (arrParams != null) { arrParams.Clear(); }
                if (schemaParam != null) { schemaParam.Dispose(); }
                if (packageParam != null) { packageParam.Dispose(); }
                if (objectParam != null) { objectParam.Dispose(); }
                if (overloadParam != null) { overloadParam.Dispose(); }
                if (reader != null) { reader.Dispose(); }
            }
        }
        #endregion

        #region protected methods
        protected override void Execute(bool enableDBMSOut)
        {
            // Requires a loaded, initialized method. Functions pass ReturnValue, which may itself
            // trigger a parameter fetch, along with true for the return-value flag; procedures
            // pass null and false.
            if (ObjectState.NotInDatabase == m_state || false == IsInitialized)
            {
                throw new InvalidOperationException();
            }
            if (MethodType.Function == this.MethodType)
            {
                SrcTypeHelper.ExecuteMethod(this, this.m_paramColl,
                    this.ReturnValue, true, true, enableDBMSOut);
            }
            else
            {
                SrcTypeHelper.ExecuteMethod(this, this.m_paramColl,
                    null, false, true, enableDBMSOut);
            }
        }

        private void ObjectNotExists(bool throwException)
        {
            // Resets the method and its parameters before the error is raised; the message carries
            // the qualified owner and method name.
            ReInitialize();
            if (throwException)
            {
                String[] aryArgs;
                aryArgs = new string[] {
                    Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true) };
                throw new OmoException(ErrRes.OBJECT_DELETED, aryArgs);
            }
        }

        /// <summary>
        /// Returns the method to its unfetched defaults. m_retValue's direction is set again after
        /// its reset so it stays the return value.
        /// </summary>
        protected internal void InitAttributes()
        {
            m_methodType = MethodType.Procedure;
            m_bFetcheddefparams = false;
            m_retrievedReturnValue = false;
            m_fetchingReturnValue = false;
            if (m_retValue != null)
            {
                m_retValue.InitAttributes();
                m_retValue.Direction = ParameterDirection.ReturnValue;
            }
            m_bParametersFetched = false;
            if (m_paramColl != null)
            {
                foreach (Parameter param in m_paramColl)
                {
                    param.InitAttributes();
                }
            }
        }

        /// <summary>
        /// For a loaded method with parameters, runs once until the flag is cleared. The argument
        /// count includes the return value for functions: a function with 3 parameters passes 4.
        /// The quoted schema.package.method name and the package's Methods collection are passed to
        /// SrcTypeHelper.
        /// </summary>
        protected internal override void GetParamDefaultDetails()
        {
            if (!m_bFetcheddefparams && ObjectState.InDatabase == State
                && m_paramColl != null && m_paramColl.Count > 0)
            {
                int iArgCount = (MethodType == MethodType.Function) ?
                    m_paramColl.Count + 1 : m_paramColl.Count;
                string schemaPkgMethod = AddQuotes(OwnerSchemaName)
                    + "." + AddQuotes((m_parent as Package).Name) + "." + AddQuotes(Name);
                SrcTypeHelper.GetParamDefaultInfo(schemaPkgMethod, this.Name, m_conn,
                    iArgCount, null, (m_parent as Package).Methods);
                m_bFetcheddefparams = true;
            }
        }

        /// <summary>
        /// Replaces the collection reference with the one passed in, which is used as is.
        /// </summary>
        internal void SetParameters(ParameterCollection paramColl)
        {
            m_paramColl = paramColl;
        }

        internal String Overload
        {
            get { return m_overloadNumber; }
            set { m_overloadNumber = value; }
        }

        /// <summary>
        /// Marks the method loaded and initialized; with changeParamStates, each parameter is also
        /// set to Database. Both fetch methods pass false because ReadParameterDetails already sets
        /// the state of each parameter it reads.
        /// </summary>
        internal void ObjectExists(bool changeParamStates)
        {
            m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
            m_bFetcheddefparams = false;
            if (changeParamStates)
            {
                foreach (Parameter param in m_paramColl)
                {
                    param.SetInternalState(InternalObjectState.Database);
                }
            }
        }

        /// <summary>
        /// Clears both fetch flags so the next access rereads parameters and default details, then
        /// lets the base class continue.
        /// </summary>
        protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
        {
            m_bParametersFetched = false;
            m_bFetcheddefparams = false;
            base.MarkChildObjectsAsNotFetched(fromConnection);
        }
        #endregion
    }
}
