using System;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Diagnostics;

namespace Oracle.Management.Omo
{
    /// <include file='APIRef/Omo.xml' path='//APITopic[@subject="SourceTypeBase"]/class/*'/>
    public abstract partial class SourceTypeBase : OmoObject
    {
        protected string m_bodyText;
        protected OracleDate m_modifyDateTime;
        protected OracleDate m_createDateTime;
        protected Status m_status = Status.Invalid;
        protected bool m_gotWarnings;
        bool m_isSourceFetched;
        protected ErrorCollection m_errorCollection;
        bool m_isSourceWrapped;
        OracleCommand m_command = null;

        // New member variables introduced for version 10
        internal protected PLSQLCompilerFlags m_compilerFlags;
        // Shared info; changes in subclasses should be reflected in all objects' code
        internal static SrcTypeSQLGenerator m_srcBaseSQLGenerator;  // Generator for batch extension
        internal bool m_bDebugFlagFetched;

        /// <summary>
        /// Fetches the object's source from db.
        /// </summary>
        protected abstract void FetchSourceFromDB();

        /// <summary>
        /// Fetches the source errors from the database and caches them for the object.
        /// </summary>
        protected abstract void FetchErrorsFromDB();

        /// <summary>
        /// Gives an enum indicating object type.
        /// </summary>
        protected abstract SchemaObjectType GiveMyType();

        /// <summary>
        /// This method should be called if the OmoObject knows that
        /// it no longer exists in database. This method throws an Exception if
        /// throwException is true, else the OmoObject is marked as notexists.
        /// </summary>
        /// <param name="throwException"></param>
        internal abstract void ObjectNotExists(bool throwException);

        /// <summary>
        /// Creates the object in the database; replace writes CREATE OR REPLACE, wrapped sends the
        /// wrapped source. Create, CreateWrapped, CreateOrReplace and CreateOrReplaceWrapped call it.
        /// </summary>
        protected abstract bool CreateOrReplace(bool useProperties, bool replace, bool wrapped, bool appendSchemaName);

        /// <summary>
        /// The CREATE script of the object, for GetCreateSQL.
        /// </summary>
        protected abstract string GetCreateSQLInternal(bool useProperties, bool appendSchemaName);

        /// <summary>
        /// The CREATE OR REPLACE script of the object, for GetCreateOrReplaceSQL.
        /// </summary>
        protected abstract string GetCreateOrReplaceSQLInternal(bool useProperties, bool appendSchemaName);

        /// <summary>
        /// Event handler that decides whether a compilation produced 
        /// a warning. We use this later to decide whether to display
        /// "compilation successful" or "compilation with warning" message.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="args"></param>
        private void WarningHandler(object src, OracleInfoMessageEventArgs args)
        {
            // The warning flag is raised only when the sender is the connection that this
            // object's own command uses.
            if (m_command != null && src.Equals(m_command.Connection))
            {
                m_gotWarnings = true;
            }
        }

        /// <summary>
        /// This method would init the oracle command if it not inited
        /// this was introduced to avoid so many oracle commands per field
        /// </summary>
        protected OracleCommand InitAndGetOracleCommand
        {
            get
            {
                // The command is created on first use and then reused for every statement this
                // object runs. Each call must reset CommandText and Parameters before executing.
                if (m_command == null)
                {
                    // Initialize DB related fields
                    m_command = new OracleCommand();
                    m_command.Connection = m_conn.GetConnection();
                    m_command.CommandType = CommandType.Text;

                    //setting add handler
                    m_command.Connection.InfoMessage += new OracleInfoMessageEventHandler(WarningHandler);
                }
                return m_command;
            }
        }

        protected SourceTypeBase(OmoObject objSchema, SchemaObjectType objType, TypeOfDatabaseObject pdatabaseObjectType)
            : base(objType, pdatabaseObjectType)
        {
            // Owner, schema and connection are all taken from the parent, so a parent is required.
            if (objSchema == null)
            {
                throw new ArgumentNullException();
            }

            // Save a reference to the parent
            m_parent = objSchema;
            m_ownerSchema = objSchema.m_ownerSchema;
            m_schema = objSchema.m_schema;
            m_conn = objSchema.m_conn;
            m_typeOfObject = objType;
            // Init new member variables
            m_compilerFlags = new PLSQLCompilerFlags();

            // Init runs after the compiler flags exist, and it resets the status to Invalid and
            // the text to empty.
            Init();
        }

        private void Init()
        {
            m_bodyText = String.Empty;
            m_status = Status.Invalid;
            m_gotWarnings = false;
            m_isSourceFetched = false;
            m_errorCollection = null;
            m_isSourceWrapped = false;

            // Initializing static variables once; these are common across all types
            if (m_srcBaseSQLGenerator == null)
            {
                m_srcBaseSQLGenerator = new SrcTypeSQLGenerator();
            }
        }

        /// <summary>
        /// Initialize all attributes except the name. This method is expected to be called by 
        /// - all the constructors in a derived class (if it has any) after setting the m_ownerSchema to an appropriate value. Name is usually set in
        /// the Initialize method
        /// - Initialize once a name has been set
        /// </summary>
        protected internal virtual void InitAttributes()
        {
            // Clears any cached errors and the pending-warning flag.
            ReInitErrorCollection();
        }

        protected void CopyAttributes(SourceTypeBase sourceObject)
        {
            // Compiler flags and m_bDebugFlagFetched are not copied by this method.
            m_bodyText = sourceObject.m_bodyText;
            m_modifyDateTime = sourceObject.m_modifyDateTime;
            m_createDateTime = sourceObject.m_createDateTime;
            m_status = sourceObject.m_status;
            m_gotWarnings = sourceObject.m_gotWarnings;
            m_isSourceFetched = sourceObject.m_isSourceFetched;
            // Errors are cloned one by one so the two objects never share Error instances. A null
            // source collection makes this one null too.
            if (sourceObject.m_errorCollection != null)
            {
                // Empty the previous m_errorCollection
                if (this.m_errorCollection == null)
                {
                    this.m_errorCollection = new ErrorCollection();
                }
                else
                {
                    this.m_errorCollection.Clear();
                }

                foreach (Error error in sourceObject.m_errorCollection)
                {
                    this.m_errorCollection.Add(error.Clone());
                }
            }
            else
            {
                m_errorCollection = null;
            }
            m_isSourceWrapped = sourceObject.m_isSourceWrapped;

            // Omoobject data
            CopyOmoObjData(sourceObject);
        }

        /// <summary>
        /// Makes a call to database to fetch a lsit of flags that are part of the object's metadata and fills those in
        /// </summary>
        /// <param name="objType">The type name</param>
        protected void FetchCompilerFlags(SchemaObjectType objType)
        {
            // This is a no-op below 9i or when no flags object exists. In that case
            // m_bDebugFlagFetched is left unchanged.
            if (m_compilerFlags == null || m_conn.DBVersion < DatabaseVersion.Ora9iR1)
                return;

            String sql = String.Empty;
            OracleDataReader reader = null;
            try
            {
                sql = SrcTypeSQLContainer.GetCompilerFlagSQL(m_conn.DBVersion, false, false);
                reader = SrcTypeHelper.ExecuteQueryForSrcTypes(sql, m_name, m_ownerSchema, objType, m_conn, false, true);

                // There may not be anything for the current source text
                while (reader.Read())
                {
                    m_compilerFlags.ReadFlagsFromDB(reader, m_conn.DBVersion);
                }
                // The flag is set even when no rows came back, so an object without stored flags
                // is not queried again.
                m_bDebugFlagFetched = true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Makes a call to database to fetch a list of flags that are part of the object's metadata and fills those in
        /// </summary>
        /// <param name="objType">The type name</param>
        protected void FetchDebugFlags(SchemaObjectType objType)
        {
            // Below 9i this returns without setting m_bDebugFlagFetched. The callers then keep
            // calling it, but it never queries.
            if (m_conn.DBVersion < DatabaseVersion.Ora9iR1)
                return;

            String sql = String.Empty;
            OracleDataReader reader = null;
            try
            {
                sql = SrcTypeSQLContainer.GetCompilerFlagSQL(m_conn.DBVersion, false, true);
                reader = SrcTypeHelper.ExecuteQueryForSrcTypes(sql, m_name, m_ownerSchema, objType, m_conn, false, true);

                // There may not be anything for the current source text
                while (reader.Read())
                {
                    m_compilerFlags.ReadDebugFlagsFromDB(reader, m_conn.DBVersion);
                }
                // The flags count as fetched even if the query returned no rows.
                m_bDebugFlagFetched = true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Indicates whether the debug flags have been fetched
        /// </summary>
        internal bool DebugFlagsFetched
        {
            get { return m_bDebugFlagFetched; }
        }

        /// <summary>
        /// This function is used to fill out the CompilerFlags struct in batch for all flags and debug flags
        /// </summary>
        /// <param name="hash">A hash containing object names and they're object references</param>
        /// <param name="objType">The type</param>
        /// <param name="conn">An omo connection object</param>
        /// <param name="useOnlySchemas">True if only whole schemas are getting refreshed</param>
        internal static void FillDebugFlagsInBatch(Hashtable hash, SchemaObjectType objType, Connection conn, bool useOnlySchemas)
        {
            if (conn.DBVersion < DatabaseVersion.Ora9iR1)
                return;

            // An empty hash returns without querying, so no where clause with zero terms is ever
            // built.
            if (hash.Count <= 0)
                return;

            string NAME;
            if (conn.DBVersion > DatabaseVersion.Ora9iR2) 
                NAME = "NAME";
            else
                NAME = "OBJECT_NAME";

            OracleDataReader reader = null;
            try
            {
                Hashtable sets = new Hashtable(20);
                // Objects are grouped by owner, so the where clause can list names per schema. The
                // lookup key built later must match the "owner.name" keys of the caller's hash.
                foreach (SourceTypeBase srcObj in hash.Values)
                {
                    if (!sets.ContainsKey(srcObj.m_ownerSchema))
                    {
                        sets[srcObj.m_ownerSchema] = new ArrayList(20);
                    }
                    ((ArrayList)sets[srcObj.m_ownerSchema]).Add(srcObj.m_name);
                }

                StringBuilder builder = new StringBuilder(256);
                ArrayList paramList = new ArrayList(30);
                Utils.completeBatchWhereClause(builder, "OWNER", NAME, sets, paramList, useOnlySchemas);

                string sql = SrcTypeSQLContainer.GetCompilerFlagSQL(conn.DBVersion, true, true);
                sql = sql.Replace("<WHERECLSMARKER>", builder.ToString());
                // The object-type bind goes after all owner and name binds that the where clause
                // added.
                paramList.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(objType), ParameterDirection.Input));

                reader = Utils.Execute(conn, sql, paramList, true, false, null);

                string previousOwner = String.Empty;
                string previousName = String.Empty;
                string name; string owner;
                SourceTypeBase obj = null;
                while (reader.Read())
                {
                    // If the current owner and name is different from the previous ones, then we need a new obj
                    name = (string)reader["NAME"];
                    owner = (string)reader["OWNER"];
                    // The hash is consulted only when the owner or name changes from the previous
                    // row. Consecutive rows for the same object reuse the earlier lookup result,
                    // including a null.
                    if (previousOwner != owner ||
                        previousOwner.Length == 0 ||
                        previousName != name ||
                        previousName.Length == 0
                        )
                    {
                        // Look up the object
                        obj = hash[owner + "." + name] as SourceTypeBase;
                    }
                    // Rows for objects that are not in the hash are skipped.
                    if (obj != null)
                    {
                        obj.SetDebugFlagInfo(reader);
                    }
                    previousOwner = owner;
                    previousName = name;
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
            }
        }

        /// <summary>
        /// This actually sets some of the debug flags having to do with debug flags from the connection
        /// </summary>
        /// <param name="reader"></param>
        protected internal void SetDebugFlagInfo(OracleDataReader reader)
        {
            m_compilerFlags.ReadDebugFlagsFromDB(reader, m_conn.DBVersion);
            m_bDebugFlagFetched = true;
        }

        /// <summary>
        /// This sets debugflagfetched - this is used by packageBody wrt packages to set the input compiler flag info onto the body
        /// </summary>
        protected internal void SetDebugFlagToTrue()
        {
            m_bDebugFlagFetched = true;
        }

        /// <summary>
        ///  Compiles the object in database. 
        ///  This function with the compilerflags parameter is invoked from
        ///  - compile with compilerflags and all the methods that internally call this
        ///     - create, create replace, createwrapped, createreplacewrapped
        /// </summary>
        /// <param name="objType">Type of the object - because some subclasses can have the same type</param>
        /// <param name="compileOption">options like brief, ve and what have you</param>
        /// <param name="compilerFlagsInfo">flags that have to be appended to the alter ... compile command</param>
        /// <param name="appendSchemaName">Flag that says whether to use a fully qualified name in packages</param>
        /// <returns>true if compilation is successful</returns>
        protected virtual bool Compile(SchemaObjectType objType, TypeDDLOption compileOption, PLSQLCompilerFlags compilerFlagsInfo,
            bool appendSchemaName)
        {
            // Compile the object; we don't explicitly analyze the return value
            // because we always fetch new source when there are warnings
            try
            {
                // Incase a parent ddl is executed marking children as not initialized then we need
                // to actually mark the child - cleaner to throw exceptions on top level
                if (!m_isInitialized)
                {
                    // Objects whose parent DDL reset them to uninitialized are rejected here, so
                    // the caller sees the exception at the top level.
                    throw new InvalidOperationException();
                }

                // For new objects we should make sure the parent is also created
                if (!m_parent.IsInitialized && m_parent.m_state == ObjectState.InDatabase)
                {
                    throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED);
                }

                // Clear errors
                ReInitErrorCollection();

                OracleCommand comm = null;
                //initialize oracle command
                comm = this.InitAndGetOracleCommand;
                comm.CommandText = m_srcBaseSQLGenerator.GetCompileSQL(m_typeOfObject, compileOption,
                    true, this, compilerFlagsInfo, appendSchemaName);
                comm.Parameters.Clear();
                Utils.ExecuteNonQuery(comm);

                // The status comes only from whether the info-message handler fired during this
                // compile. The return value of the statement is not consulted.
                if (!m_gotWarnings)
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status = Status.Invalid;
                }

                // Save the new compiler flags if any
                if (compilerFlagsInfo != null)
                {
                    PLSQLCompilerFlags.CopyObjectProperties(compilerFlagsInfo, this.m_compilerFlags);
                }

                // Returns false whenever any warning arrived, even though the statement itself did
                // not fail.
                return m_gotWarnings ? false : true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

        /// <summary>
        /// This private method returns the string for the compile command; child methods call this to construct the command
        /// </summary>
        /// <param name="objType">SchemaObjectType for the type, just to be safe!</param>
        /// <param name="compileOption">CompileOptions for things like compile debug</param>
        /// <param name="compilerFlagsInfo">Changed flags</param>
        /// <param name="appendSchemaName">Flag indicating whether to append owner name</param>
        /// <returns>SQL for the compile command</returns>
        protected string GetCompileSQL(SchemaObjectType objType, TypeDDLOption compileOption, PLSQLCompilerFlags compilerFlagsInfo,
            bool appendSchemaName)
        {
            // New objects may build compile SQL without being initialized. Objects that exist in
            // the database must be initialized first.
            if (m_state == ObjectState.InDatabase && !this.m_isInitialized)
                throw new InvalidOperationException();

            return m_srcBaseSQLGenerator.GetCompileSQL(objType, compileOption, false, this, compilerFlagsInfo, appendSchemaName);
        }

        /// <summary>
        /// This method reads created, last_ddl_time and status
        /// </summary>
        /// <returns>
        /// This method would not jump the internal pointer of the argument reader
        /// </returns>
        /// <param name="reader"></param>
        protected void ReadStatusAndDates(OracleDataReader reader)
        {
            m_createDateTime = reader.GetOracleDate(reader.GetOrdinal("CREATED"));

            m_modifyDateTime = reader.GetOracleDate(reader.GetOrdinal("LAST_DDL_TIME"));

            Object dbfield = reader["STATUS"];

            // A null STATUS and any value other than the exact string "VALID" both count as
            // Invalid. The comparison is case-sensitive.
            if (dbfield is DBNull)
            {
                m_status = Status.Invalid;
            }
            else
            {
                if (((string)dbfield).Equals("VALID"))
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status = Status.Invalid;
                }
            }
        }

        /// <summary>
        /// This method is needed by refresh() and DBSchemaObject.Refresh().
        /// This becomes false when there is a refresh after compilation.
        /// As detailed in the documentation the method might not always refresh
        /// everything if there was no DDL. To disable it the user has to call
        /// Refresh(true). This is an internal member and is not documented.
        /// </summary>
        /// <param name="reader">reader corr. to the last_ddl_time query result</param>
        /// <returns></returns>
        protected internal bool ContinueWithRefresh(OracleDataReader reader)
        {
            // Dont refresh if not asked to in the refresh
            // mb = not always fetching last_ddl_time and created columns
            if (!(this.m_modifyDateTime.IsNull))
            {
                OracleDate temp = reader.GetOracleDate(reader.GetOrdinal("LAST_DDL_TIME"));
                // The refresh is skipped only when LAST_DDL_TIME matches the cached value exactly.
                // Any DDL since the last read forces a refresh.
                if (m_modifyDateTime != temp)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Represents the errors of this source object.Make a refresh call
        /// on the object to obtain the most
        /// current information for the object. This property is a read-only property.
        /// </summary>
        /// <value/>
        /// <output>
        /// An System.Collections.ICollection containing instances of Error objects.
        /// </output>
        /// <exceptions>
        /// <exception cref="InvalidOperationException">
        /// <cond>The object is not initialized OR the object does not exist</cond>
        /// </exception>
        /// </exceptions>
        public ErrorCollection Errors
        {
            get
            {
                // Fetch if not fetched, else just return
                if (ObjectState.InDatabase != m_state)
                {
                    // If there is nothing in the database, there can be no errors
                    throw new InvalidOperationException();
                }
                if (ObjectState.InDatabase == m_state && !m_isInitialized)
                {
                    throw new InvalidOperationException();
                }


                // Fetch from database only if the flag shows true, i.e.,
                // the parent worries about ensuring this flag is set correctly
                if (m_gotWarnings)
                {
                    FetchErrorsFromDB();
                }
                m_gotWarnings = false;  // Reset this since we just fetched the latest info from db
                // Return the desired info
                // Since App might call SourceText = or
                // Errors = we just return the cached data and
                // set the cache to null
                // Done to both prevent a new user from using the same object
                // to get old stuff
                ErrorCollection result = this.m_errorCollection;
                this.m_errorCollection = null;
                return result;
            }
        }

        /// <summary>
        /// Returns timestamp as a C# .NET DateTime object.
        /// This property is read-only. Make a refresh call on the object to get the most
        /// up-to-date values.
        /// </summary>
        /// <value/>
        /// <output>
        /// A C# System.DateTime object
        /// </output>
        /// <exceptions>
        /// <exception cref="InvalidOperationException">
        /// <cond>The parent object is not initialized OR</cond>
        /// <cond>This object does not exist in database</cond>
        /// </exception>
        /// </exceptions>
        public DateTime CreateDateTime
        {
            get
            {
                // This throws when the object is not in the database or CREATED was never read. It
                // never returns a default date.
                if ((m_state != ObjectState.InDatabase) ||
                    (m_createDateTime.IsNull))
                {
                    throw new InvalidOperationException();
                }
                return m_createDateTime.Value;
            }
        }

        /// <summary>
        /// This is the last time when this object was modified, and should be useful
        /// in a cached environment.
        /// This property is read only. A programmer can always make a 
        /// Refresh() call to force an update on the property.
        /// </summary>
        /// <value/>
        /// <output>
        /// A C# System.DateTime object
        /// </output>
        /// <exceptions>
        /// <exception cref="InvalidOperationException">
        /// <cond>The parent object is not initialized OR</cond>
        /// <cond>This object does not exist in database </cond>
        /// </exception>
        /// </exceptions>
        public DateTime ModifyDateTime
        {
            get
            {
                // This throws when the object is not in the database or LAST_DDL_TIME was never
                // read.
                if ((m_state != ObjectState.InDatabase) ||
                    (m_modifyDateTime.IsNull))
                {
                    throw new InvalidOperationException();
                }
                return this.m_modifyDateTime.Value;
            }
        }

        /// <summary>
        /// Returns the plsql compiler flags (read/write)
        /// </summary>
        public PLSQLCompilerFlags CompilerFlags
        {
            get
            {
                // This property is disabled for versions below 9i
                if (m_conn.DBVersion < DatabaseVersion.Ora9iR1)
                {
                    // Below 9i the flags are never available, so the property throws instead of
                    // returning an empty set.
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
                // The debug flags are fetched lazily on first access. They stay cached until
                // MarkChildObjectsAsNotFetched(false) clears the flag.
                if (!m_bDebugFlagFetched)
                {
                    this.FetchDebugFlags(m_typeOfObject);
                }

                return m_compilerFlags;
            }
        }


        /// <summary>
        /// Returns the Oracle created timestamp for this object, and hence
        /// can be used for comparisons with other Dates (in Oracle) on this object.
        /// This property is read-only.
        /// </summary>
        /// <value/>
        /// <output>
        /// Returns a string containing the Oracle created timestamp.
        /// </output>
        /// <exceptions>
        /// <exception cref="InvalidOperationException">
        /// <cond>The object the property is called on does not exist in database</cond>
        /// </exception>
        /// </exceptions>
        public string OracleCreateDateTime
        {
            get
            {
                // Same precondition as CreateDateTime. The text form comes from
                // OracleDate.ToString.
                if ((m_state != ObjectState.InDatabase) ||
                    (m_createDateTime.IsNull))
                {
                    throw new InvalidOperationException();
                }
                return m_createDateTime.ToString();
            }
        }

        /// <summary>
        /// This is the last time (in Oracle) when this object was modified, and should be useful
        /// in a multi-user environment. Make a refresh call on the object to obtain the most
        /// current information for the object. This property is a read-only property.
        /// </summary>
        /// <value/>
        /// <output>
        /// Returns the modify time from Oracle as a string so it can be used in WHERE clauses in a query.
        /// </output>
        /// <exceptions>
        /// <exception cref="InvalidOperationException">
        /// <cond>The object the property is called on does not exist in database OR</cond>
        /// <cond>The object is not initialized</cond>
        /// </exception>
        /// </exceptions>
        public string OracleModifyDateTime
        {
            get
            {
                // Same precondition as ModifyDateTime.
                if ((m_state != ObjectState.InDatabase) ||
                    (m_modifyDateTime.IsNull))
                {
                    throw new InvalidOperationException();
                }
                return m_modifyDateTime.ToString();
            }
        }

        /// <summary>
        /// Value of the status of the source object(Eg. Package) in the RDBMS. 
        /// This property is read-only
        /// </summary>
        /// <value/>
        /// <output>
        /// Returns the Status enum value (Valid or Invalid)
        /// </output>
        public Status Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Return an indicator to know if the source text is fetched from the
        /// database
        /// </summary>
        public bool IsSourceFetched
        {
            get { return m_isSourceFetched; }
        }

        /// <summary>
        /// At times there might be no distinction between whether we have
        /// source or no source. In such cases using this method is useful
        /// to indicate that the object has been fetched from database
        /// andis in sync with the database
        /// (m_isSourceFetched = false) indicates the object has been fetched from 
        /// database else object is out of sync.
        /// </summary>
        /// <value/>
        /// <output>
        /// Returns true if the source has been fetched from the database.
        /// </output>
        protected bool SourceFetched
        {
            get { return m_isSourceFetched; }
            set { m_isSourceFetched = false; }
        }

        /// <summary>
        /// Represents the source code for the Type. This is always
        /// returned as a string. If the source text is not fetched from the database,
        /// the text would be retrieved as the object is accessed.
        /// The most current information for the object can be obtained by making a refresh call.
        /// </summary>
        /// <value/>
        /// <output>
        /// Source code for the type in a string. 
        /// </output>
        /// <exceptions>
        /// <exception cref="InvalidOperationException">
        /// <cond>This object is not initialized OR</cond>
        /// <cond>This object does not exist in database </cond>
        /// </exception>
        /// </exceptions>
        public string SourceText
        {
            get
            {
                // Only objects that exist in the database load source lazily. A new object returns
                // whatever was set, which is an empty string if nothing was.
                if (ObjectState.InDatabase == m_state)
                {
                    //first of all you cant fetch source for it
                    // without being initialized
                    if (!this.IsInitialized)
                    {
                        throw new InvalidOperationException();
                    }
                    // Fetch from database only if the flag shows false, i.e.,
                    // the parent worries about ensuring this flag is set correctly
                    if (m_isSourceFetched == false)
                    {
                        // The fetched flag is set after the fetch returns. If FetchSourceFromDB
                        // throws, the next read tries again.
                        this.FetchSourceFromDB();
                        m_isSourceFetched = true;
                    }
                }
                // Else the m_isSourceFetched must be true, so just return the result
                return m_bodyText;
            }
            set
            {
                if ((m_state == ObjectState.InDatabase) && (!this.m_isInitialized))
                {
                    // Note that you can not set the source text without initializing the object
                    // If your object is an object in Database
                    throw new InvalidOperationException();
                }
                // A null value is stored as an empty string, so SourceText never returns null.
                if (value == null)
                {
                    m_bodyText = String.Empty;
                }
                else
                {
                    m_bodyText = value;
                }

                // The following call fills out the wrapped flag as a side effect
                int currLineNum = 0;
                // The wrapped flag is recomputed from the new text, so IsWrapped tracks what was
                // last assigned.
                m_isSourceWrapped = Utils.CheckPLSQLWrapped(m_bodyText, out currLineNum);

                //set it so we dont fetch from the database later
                m_isSourceFetched = true;
            }
        }

        /// <summary>
        /// This property returns whether the source is wrapped or not
        /// </summary>
        public bool IsWrapped
        {
            get { return m_isSourceWrapped; }
        }

        /// <summary>
        /// This is the property that is affected in refresh and or
        /// after compile. Return a bool indicating whether the compilation
        /// of the object had resulted in a warning 
        /// </summary>
        /// <value/>
        /// <output>
        /// True if it has otherwise false.
        /// </output>
        internal bool HasWarnings
        {
            get { return m_gotWarnings; }
            set { m_gotWarnings = value; }
        }

        /// <summary>
        /// This property used to retrieved the compile as debug flag setting
        /// from either the connection object's property setting from dbms_debug 2 step session
        /// in Oracle +9i OR from the stored compile command from the 10 it compiler parameter 
        /// flag or the debug flag
        /// </summary>
        public bool IsCompiledWithDebug
        {
            get
            {
                //ensuring debug flag has both from db and from the connection object
                if (!m_bDebugFlagFetched && m_state == ObjectState.InDatabase)
                {
                    FetchDebugFlags(this.GiveMyType());
                }

                PLSQLCompilerFlags comfl = this.m_compilerFlags;

                // For backward compatibility in V9 
                if (comfl.Debug == true ||
                    (  //db version 11 onwards so checks the optimization level as well
                       m_conn.DBVersion >= DatabaseVersion.Ora11g &&
                       (
                           comfl.OptimizationLevel == PLSQLOptimizationLevelEnum.Zero ||
                           comfl.OptimizationLevel == PLSQLOptimizationLevelEnum.One
                       )
                    )
                )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// This is used to access the schema holding this source text.
        /// </summary>
        /// <value/>
        /// <output>
        /// The Schema to which this object belongs to.
        /// </output>
        /// <exceptions>
        /// <exception cref="OmoException">
        /// <cond>The source object does not belong to any schema(internal Omo error OR</cond>
        /// <cond>The parent object is not a Schema Object type Omo internal error</cond>
        /// </exception>
        /// </exceptions>
        public virtual Schema ParentSchema
        {
            get
            {
                // The parent must be a Schema. Any other parent type is reported as an internal
                // error.
                Schema retObj = m_parent as Schema;
                if (retObj == null)
                {
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                }
                return retObj;
            }
        }

        /// <summary>
        /// This sets some flags in the object and then calls the basic init method
        /// </summary>
        internal override void ReInitialize()
        {
            // The base state is reset first. Then cached errors and source are dropped, so the
            // next access reads fresh data.
            base.ReInitialize();

            // Object management and compilation
            ReInitErrorCollection();
            m_isSourceFetched = false;
        }

        /// <summary>
        /// Function to handle error issues; this is used by both compile and any refreshes that then get errors
        /// </summary>
        internal void ReInitErrorCollection()
        {
            m_gotWarnings = false;
            // The collection is cleared before it is released, so any caller still holding the old
            // reference sees it empty.
            if (m_errorCollection != null)
            {
                m_errorCollection.Clear();
                m_errorCollection = null;
            }
        }

        /// <summary>
        /// Reads object specific info from the object.
        /// This is a method that child objects can override; This is to read info like objid, authid etc specific
        /// to those objects.
        /// </summary>
        /// <param name="reader"></param>
        internal virtual void ReadAuthIdInfo(OracleDataReader reader)
        {
            // Child objects that have an authid override this function
        }

        /// <summary>
        /// This method reads the created and the last DDL time 
        /// and sets it on the object corresponding to the param.
        /// An object which has status and other things should call
        /// ReadStatusAndDates or call this function and ReadStatusAndDates separately
        /// Some like Java source and the series of TypeBody objects dont have status.
        /// </summary>
        /// <param name="reader">reader corr. to the query result</param>
        /// <returns></returns>
        internal virtual void ReadBasicProperties(OracleDataReader reader)
        {
            // We read in createdate field in the same order in SrcTypeSQLGenerator.GetRefreshSQL
            //  and IN SrcTypeHelper.FillClause!
            m_createDateTime = reader.GetOracleDate(reader.GetOrdinal("CREATED"));

            // We read in modifydate field in the same order in SrcTypeSQLGenerator.GetRefreshSQL
            //  and IN SrcTypeHelper.FillClause!
            m_modifyDateTime = reader.GetOracleDate(reader.GetOrdinal("LAST_DDL_TIME"));
            // This overwrites name and owner from the row, so the object takes on the database's
            // spelling.
            m_name = (String)reader["NAME"];
            m_ownerSchema = (String)reader["OWNER"];

            // Set the status based on the status received from the DB
            Object dbfield = reader["STATUS"];

            // The status mapping is the same as in ReadStatusAndDates: null or anything but
            // "VALID" gives Invalid.
            if (dbfield is DBNull)
            {
                m_status = Status.Invalid;
            }
            else
            {
                if (((String)dbfield).Equals("VALID"))
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status = Status.Invalid;
                }
            }
        }

        /// <summary>
        /// Convenience method that sets isInitialized, state and internal state for the
        /// object
        /// </summary>
        internal virtual void ObjectExists()
        {
            // All three state fields are set together, so the object counts as initialized and
            // existing in the database.
            m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

        /// <summary>
        /// Improved version of the old set source, where we steal the create or replace
        /// off and add quotes around the schema name if its not us.
        /// </summary>
        /// <param name="sourceText">The full source text</param>
        internal virtual void SetSourceText(String sourceText)
        {
            // Trigger text is stored exactly as given. It skips the wrapped check, so
            // m_isSourceWrapped keeps whatever value it had before.
            if (this is TriggerBase)
            {
                this.m_bodyText = sourceText;
            }
            else
            {
                int currLinePos = 0;

                // not messing with wrapped objects!
                m_isSourceWrapped = Utils.CheckPLSQLWrapped(sourceText, out currLinePos);

                // Wrapped source is stored untouched, because inserting a schema qualifier would
                // corrupt the encoded body.
                if (!m_isSourceWrapped)
                {
                    /*
                     * Understanding this code -
                     * if we get the following source - 
                     * 
                     * 0: create or replace procedure 
                     * 1: "b" 
                     * 2: as begin null; end;
                     * 
                     * This if identifies the ln no as 1 and this in effect means
                     * That I find " b" and the modified string will have "myschema"."b"
                     */
                    if (currLinePos > 0)
                    {
                        // currLinePos is used as a character offset into sourceText, not a line
                        // number. Everything before it is the header ("create or replace
                        // procedure"), and everything from it on starts at the object name. Both
                        // halves lose leading and trailing spaces and tabs before they are joined
                        // again.
                        String temp1 = sourceText.Substring(0, currLinePos);
                        String firstLine = temp1.Trim(new char[] { ' ', '\t' });
                        String temp2 = sourceText.Substring(currLinePos, (sourceText.Length - currLinePos));
                        String secondLine = temp2.Trim(new char[] { ' ', '\t' });
                        // When the object's owner differs from the connection's schema, the quoted
                        // owner and a dot go right before the name. For owner SCOTT logged in as
                        // HR, header "create or replace procedure" and rest "b as ..." give header
                        // + " " + AddQuotes("SCOTT") + ".b as ...". When the owners match, the two
                        // halves are rejoined with no qualifier.
                        if (m_ownerSchema.CompareTo(m_conn.OwnerSchemaName) != 0)
                        {
                            // Not the same owner, so change the name
                            if (firstLine.EndsWith("\n"))
                            {
                                // ^([\n])$
                                m_bodyText = firstLine + OmoObject.AddQuotes(m_ownerSchema) + "." + secondLine;
                            }
                            else
                            {
                                //([^\n])$
                                m_bodyText = firstLine + " " + OmoObject.AddQuotes(m_ownerSchema) + "." + secondLine;
                            }
                        }
                        else
                        {
                            // Same owner, so it works as before
                            if (firstLine.EndsWith("\n"))
                            {
                                // ^([\n])$
                                m_bodyText = firstLine + secondLine;
                            }
                            else
                            {
                                //([^\n])$
                                m_bodyText = firstLine + " " + secondLine;
                            }
                        }
                    }
                    else
                    {
                        m_bodyText = sourceText;
                    }
                }
                else
                {
                    m_bodyText = sourceText;
                }
            }

            // Flag
            m_isSourceFetched = true;
        }

        #region Miscellaneous methods

        // This impl is here to not separate it from the debugflag stuff
        /// <summary>
        /// This method is used to mark contained child objects a not fetched.
        /// This is a method that source objects use to mark their contained 
        /// children as not fetched. If fromconnection is false, it would 
        /// mark debug flag also as not fetched.
        /// </summary>
        /// <param name="fromConnection"></param>
        protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
        {
            m_isSourceFetched = false;
            m_isSourceWrapped = false;

            // For versions 9 onwards we need to check this as well
            if (!fromConnection)
            {
                m_bDebugFlagFetched = false;
            }
        }

        #endregion

        #region Compile related methods

        /// <summary>
        /// This method is used to compile a database object.
        /// Compiler flags are settable. Pass in a PLSQLCompilerFlags object with just the parameters
        /// you want changed, or try the array version. From 80 to 9i you can use this to alterCompile 
        /// the debug flag.
        /// This method recompiles the object with the same parameters that were used to compile it earlier,
        /// except for the ones you get to specify using the PLSQLCompilerFlags parameter. From 8i to 9i
        /// you can only change the DEBUG parameter.
        /// Empty set for flags/null flags means just recompile with whatever connection setting existed
        /// </summary>
        /// <param name="compilerFlags">PL/SQL compiler flags for 10i. Can set only
        /// debug for versions below 10</param>
        /// <param name="appendSchemaName">If set to true asks CREA not to search path before choosing </param>
        /// which version of the object is used for compilation
        /// <returns></returns>
        /// <returns>bool true on success</returns>
        public bool Compile(PLSQLCompilerFlags compilerFlags, bool appendSchemaName)
        {
            // Compiles with no extra DDL option. A null flags object keeps the flags already
            // cached on the object.
            return Compile(this.m_typeOfObject, TypeDDLOption.Type, compilerFlags, appendSchemaName);
        }

        /// <summary>
        /// This method is used to compile a database object.
        /// Compiler flags are settable. Pass in a PLSQLCompilerFlags object with just the parameters
        /// you want changed, or try the array version. From 80 to 9i you can use this to alterCompile 
        /// the debug flag.
        /// This method recompiles the object with the same parameters that were used to compile it earlier,
        /// except for the ones you get to specify using the PLSQLParameter object array. From 8i to 9i
        /// you can only change the DEBUG parameter. Null/Empty array for change flags means you want
        /// the object compiled with whatever connection setting is there now
        /// </summary>
        /// <param name="appendSchemaName">If set to true asks CREA not to search path before choosing 
        /// which version of the object is used for compilation</param>	
        /// <returns></returns>
        /// <returns>bool true on success</returns>
        public bool Compile(bool appendSchemaName)
        {
            // A null flags argument means the cached compiler flags are left as they are.
            return Compile(this.m_typeOfObject, TypeDDLOption.Type, null, appendSchemaName);
        }

        /// <summary>
        /// This method returns the compile SQL without actually going to the database. The SQL generated
        /// may not be actually right in case the object has been modified after it has been fetched.
        /// This method basically returns the object specific compile command for the Type for this instance.
        /// This method is useful if the user wants compile SQL after determining stuff about the object but 
        /// with different compile options
        /// </summary>
        /// <param name="compilerFlags">PL/SQL compiler flags for 10i. Can set only
        /// debug for versions below 10</param>
        /// <param name="appendSchemaName">A flag to add schemaname for Create package working with multiple schemas</param>
        /// <returns>SQL required to compile the object</returns>
        public string GetCompileSQL(PLSQLCompilerFlags compilerFlags, bool appendSchemaName)
        {
            return GetCompileSQL(this.m_typeOfObject, TypeDDLOption.Type, compilerFlags, appendSchemaName);
        }

        /// <summary>
        /// This method returns the compile SQL without actually going to the database. The SQL generated
        /// may not be actually right in case the object has been modified after it has been fetched.
        /// This method basically returns the object specific compile command for the Type for this instance.
        /// This method is useful if the user wants compile SQL after determining stuff about the object but 
        /// with different compile options.
        /// </summary>
        /// <param name="appendSchemaName">A flag to add schemaname for Create package working with multiple schemas</param>
        /// <returns>SQL required to compile the object</returns>
        public string GetCompileSQL(bool appendSchemaName)
        {
            return GetCompileSQL(this.m_typeOfObject, TypeDDLOption.Type, null, appendSchemaName);
        }
        #endregion

        #region Create

        #region Actual Create

        private void CheckInDatabase()
        {
            if (m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// This method creates the object in the database. The existing can be overwritten using
        /// the CreateOrReplace method. DDLOptions and CreateOptions can be set to affect the creation
        /// to a slight degree
        /// </summary>
        /// <param name="useProperties"></param>
        /// <param name="appendSchemaName"></param>
        /// <returns></returns>
        public virtual bool Create(bool useProperties, bool appendSchemaName)
        {
            // Create fails for an object that is already in the database. Use CreateOrReplace to
            // overwrite it.
            CheckInDatabase();
            CheckInitializedForParent();

            return CreateOrReplace(useProperties, false, false, appendSchemaName);
        }

        public virtual bool CreateWrapped(bool useProperties, bool appendSchemaName)
        {
            // Wrapped creation needs 10g or later. The version is checked before any state checks.
            if (m_conn.DBVersion < DatabaseVersion.Ora10g)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }

            CheckInDatabase();
            CheckInitializedForParent();

            return CreateOrReplace(useProperties, false, true, appendSchemaName);
        }

        public virtual bool CreateOrReplace(bool useProperties, bool appendSchemaName)
        {
            // For existing objects we should make sure object is initialized
            CheckInitializedIfInDB();
            // For new objects we should make sure the parent is also created
            CheckInitializedForParent();

            return CreateOrReplace(useProperties, true, false, appendSchemaName);
        }

        public virtual bool CreateOrReplaceWrapped(bool useProperties, bool appendSchemaName)
        {
            // Wrapped replace needs 10g or later.
            if (m_conn.DBVersion < DatabaseVersion.Ora10g)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }

            // For existing objects we should make sure object is initialized
            CheckInitializedIfInDB();
            // For new objects we should make sure the parent is also created
            CheckInitializedForParent();

            return CreateOrReplace(useProperties, true, true, appendSchemaName);
        }

        #endregion

        #region GetCreateSQL methods

        public virtual string GetCreateSQL(bool useProperties, bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return GetCreateSQLInternal(useProperties, appendSchemaName);
        }

        public virtual string GetCreateWrappedSQL(bool useProperties, bool appendSchemaName)
        {
            // The plain create script is built first and then passed, together with the
            // connection, to be wrapped.
            if (m_conn.DBVersion < DatabaseVersion.Ora10g)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
            String sourceText = GetCreateSQL(useProperties, appendSchemaName);
            return SrcTypeHelper.GetWrappedTextAndCreate(sourceText, m_conn);
        }

        public virtual string GetCreateOrReplaceSQL(bool useProperties, bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return GetCreateOrReplaceSQLInternal(useProperties, appendSchemaName);
        }

        public virtual string GetCreateOrReplaceWrappedSQL(bool useProperties, bool appendSchemaName)
        {
            // The wrapped script is built from the plain create-or-replace text.
            if (m_conn.DBVersion < DatabaseVersion.Ora10g)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
            String sourceText = GetCreateOrReplaceSQL(useProperties, appendSchemaName);
            return SrcTypeHelper.GetWrappedTextAndCreate(sourceText, m_conn);
        }

        #endregion

        #endregion

        #region DataScripter methods

        /// <summary>
        /// DataScripter method to generate a create (or replace) script for this object.
        /// </summary>
        /// <param name="appendSchemaName">To get a fully qualified name</param>
        /// <returns></returns>
        public override string GenerateCreateSQLScript(bool appendSchemaName)
        {
            // Scripts always use create-or-replace with useProperties set to false.
            return GetCreateOrReplaceSQL(false, appendSchemaName);
        }
        #endregion

        #region Batch Refresh extension

        /// <summary>
        /// This method takes a collection of source type objects of the same type, and fills them in
        /// at once with the same call to the database. The objects that are in a single batch call need to
        /// have the same this.m_customInfo.option in the case of types that have this var. This version of the
        /// function supports refreshing the entire source and all basic properties, just for packages, object types,
        /// libraries and java sources - see the 4.0.0 design doc for the exact list
        /// </summary>
        /// <param name="collobjs">A collection of the objects to be refreshed</param>
        /// <param name="useOnlySchemas">The bool parameter saying to go with only schemas</param>
        /// <param name="objType">The type of the objects - being here we dont need to call PropertyToken.TypeToTypeName in the object</param>
        /// <param name="conn">The connection object; some other methods also take this</param>
        /// <returns>A bool indicating whether everything was successful, not really used</returns>
        public static bool BatchRefreshAllSource(ICollection collobjs, bool useOnlySchemas, SchemaObjectType objType, Connection conn)
        {
            // A null or empty collection reports success without touching the database.
            if (collobjs == null || collobjs.Count <= 0) return true;
            OracleDataReader reader = null;

            // This is used to maintain the mapping between schemaName.objectname to <SourceTypeBase> object
            Hashtable hash = new Hashtable(20);
            Hashtable objtypehash = new Hashtable(20);
            try
            {
                Hashtable sets = new Hashtable(20);
                foreach (SourceTypeBase obj in collobjs)
                {
                    if (!sets.ContainsKey(obj.m_ownerSchema))
                    {
                        sets[obj.m_ownerSchema] = new ArrayList(20);
                    }
                    ((ArrayList)sets[obj.m_ownerSchema]).Add(obj.m_name);
                    // Only object types are recorded here, so step 3 can match type bodies to
                    // their specs and ignore other objects.
                    if (obj.m_typeOfObject == SchemaObjectType.ObjectType)
                    {
                        objtypehash.Add(string.Format("{0}.{1}", obj.m_ownerSchema, obj.m_name), obj);
                    }
                    // Duplicate owner.name pairs in collobjs make Hashtable.Add throw
                    // ArgumentException. Only OracleException is wrapped below, so that exception
                    // escapes as is.
                    hash.Add(string.Format("{0}.{1}", obj.m_ownerSchema, obj.m_name), obj);
                }

                StringBuilder builder = new StringBuilder(256);
                ArrayList paramList = new ArrayList(30);
                Utils.completeBatchWhereClause(builder, "OWNER", "NAME", sets, paramList, useOnlySchemas);

                // Finish the main query with "AND (.. IN (?,?,?,?))
                // For fetch size filter to work we need to have
                // the first bind to be type; the rest of the binds can be anything
                string sql = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, objType, true);
                sql = sql.Replace("<WHERECLSMARKER>", builder.ToString());
                paramList.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
                    Utils.GetSchemaObjectType(objType), ParameterDirection.Input));

                SrcTypeHelper.GetBatchSourceFromDB(hash, sql, conn, objType, paramList);


                // Step 2- if objType is a package, fetch all the pkg bodies, null it out even if one exists
                if (objType == SchemaObjectType.Package)
                {
                    builder = new StringBuilder(256);
                    paramList = new ArrayList(30);
                    Utils.completeBatchWhereClause(builder, "AO.OWNER", "AO.OBJECT_NAME", sets, paramList, useOnlySchemas);

                    String basicsql = SrcTypeSQLContainer.GetBasicPropertiesSQL(conn.DBVersion, SchemaObjectType.PackageBody, true);
                    basicsql = basicsql.Replace("<WHERECLSMARKER>", builder.ToString());

                    paramList.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
                        Utils.GetSchemaObjectType(SchemaObjectType.PackageBody), ParameterDirection.Input));

                    reader = Utils.Execute(conn, basicsql, paramList, true, false, null);

                    Hashtable bodies = new Hashtable(hash.Count);
                    Package pkg = null;
                    PackageBody pkgbody = null;
                    string owner = string.Empty; string name = string.Empty;
                    while (reader.Read())
                    {
                        owner = (string)reader["OWNER"];
                        name = (string)reader["NAME"];
                        // A body row is matched to its package by owner.name. An existing body
                        // object is reused so that references already held to it stay valid, and a
                        // missing one is created under the package's schema.
                        pkg = hash[owner + "." + name] as Package;
                        if (pkg != null)
                        {
                            // Fetch the body and insert it into the meta-objs hash
                            if (pkg.m_pkgBody == null)
                            {
                                pkgbody = new PackageBody(pkg.ParentSchema);
                                pkgbody.m_ownerSchema = owner;
                                pkgbody.m_name = name;
                                pkg.m_pkgBody = pkgbody;
                            }
                            else
                            {
                                pkgbody = pkg.m_pkgBody;
                            }
                            pkgbody.ReadBasicProperties(reader);
                            pkgbody.ObjectExists();
                            bodies[String.Format("{0}.{1}", pkgbody.m_ownerSchema, pkgbody.m_name)] = pkgbody;
                        }
                    }

                    // The reader is disposed and nulled here so the finally block does not dispose
                    // it a second time. The same variable is reused for the next query.
                    if (reader != null)
                    {
                        reader.Dispose(); reader = null;
                    }

                    // Tell all the packages that they have the body fetched if it so exists
                    // else mark the body as not exists

                    foreach (Package pkgobj in collobjs)
                    {
                        pkgobj.m_bPkgBodyFetched = true;
                    }

                    // Reset the builders and parameter lists
                    builder = new StringBuilder(256);
                    paramList = new ArrayList(30);
                    Utils.completeBatchWhereClause(builder, "OWNER", "NAME", sets, paramList, useOnlySchemas);

                    // Finish the main query with "AND (.. IN (?,?,?,?))
                    // For fetch size filter to work we need to have
                    // the first bind to be type; the rest of the binds can be anything
                    sql = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, SchemaObjectType.PackageBody, true);
                    sql = sql.Replace("<WHERECLSMARKER>", builder.ToString());

                    paramList.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
                        Utils.GetSchemaObjectType(SchemaObjectType.PackageBody), ParameterDirection.Input));
                    // Only bodies that actually matched a row in the query above are passed on, so
                    // source is fetched only for bodies known to exist.
                    SrcTypeHelper.GetBatchSourceFromDB(bodies, sql, conn, SchemaObjectType.PackageBody, paramList);
                }

                // Step 3 - if objType is an objecttype, fetch all the objtypebodies, null it out even if one exists
                if (objType == SchemaObjectType.ObjectType && objtypehash.Count > 0)
                {
                    builder = new StringBuilder(256);
                    paramList = new ArrayList(30);
                    Utils.completeBatchWhereClause(builder, "AO.OWNER", "AO.OBJECT_NAME", sets, paramList, useOnlySchemas);

                    String basicsql = SrcTypeSQLContainer.GetBasicPropertiesSQL(conn.DBVersion, SchemaObjectType.ObjectTypeBody, true);
                    basicsql = basicsql.Replace("<WHERECLSMARKER>", builder.ToString());

                    paramList.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
                        Utils.GetSchemaObjectType(SchemaObjectType.ObjectTypeBody), ParameterDirection.Input));

                    reader = Utils.Execute(conn, basicsql, paramList, true, false, null);

                    Hashtable objTypeBodies = new Hashtable(hash.Count);
                    ObjectType objType2 = null;
                    string owner = string.Empty; string name = string.Empty;
                    ObjectTypeBody objTypebody = null;
                    while (reader.Read())
                    {
                        owner = (string)reader["OWNER"];
                        name = (string)reader["NAME"];
                        objType2 = objtypehash[String.Format("{0}.{1}", owner, name)] as ObjectType;
                        if (objType2 != null)
                        {
                            // Fetch the body and insert it into the meta-objs hash
                            if (objType2.m_objTypeBody == null)
                            {
                                objTypebody = new ObjectTypeBody(objType2.ParentSchema);
                                objTypebody.m_ownerSchema = owner;
                                objTypebody.m_name = name;
                                objType2.m_objTypeBody = objTypebody;
                            }
                            else
                            {
                                objTypebody = (ObjectTypeBody)objType2.m_objTypeBody;
                            }
                            objTypebody.ReadBasicProperties(reader);
                            objTypebody.ObjectExists();
                            objTypeBodies[String.Format("{0}.{1}", objTypebody.m_ownerSchema, objTypebody.m_name)] = objTypebody;
                        }
                    }

                    if (reader != null)
                    {
                        reader.Dispose(); reader = null;
                    }

                    // Tell all the ObjTypes that they have the body fetched if it so exists
                    // else mark the body as not exists

                    foreach (ObjectType ot in objtypehash.Values)
                    {
                        ot.m_bObjectTypeBodyFetched = true;
                    }

                    // Reset the builders and parameter lists
                    builder = new StringBuilder(256);
                    paramList = new ArrayList(30);
                    Utils.completeBatchWhereClause(builder, "OWNER", "NAME", sets, paramList, useOnlySchemas);

                    // Finish the main query with "AND (.. IN (?,?,?,?))
                    // For fetch size filter to work we need to have
                    // the first bind to be type; the rest of the binds can be anything
                    sql = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, SchemaObjectType.ObjectTypeBody, true);
                    sql = sql.Replace("<WHERECLSMARKER>", builder.ToString());

                    paramList.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
                        Utils.GetSchemaObjectType(SchemaObjectType.ObjectTypeBody), ParameterDirection.Input));
                    // Source is fetched only for type bodies that matched a row in the properties
                    // query.
                    SrcTypeHelper.GetBatchSourceFromDB(objTypeBodies, sql, conn, SchemaObjectType.ObjectTypeBody, paramList);
                }

                return true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }
        #endregion
    }
}
