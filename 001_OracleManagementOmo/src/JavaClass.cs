using System;
using System.Data;
using System.Collections;
using System.Text;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    // Represents a JavaClass in the database
    /// <summary> A logical representation of a database JavaClass.
    /// </summary>
    /// 
    public  class JavaClass : OmoObject
    {
        /// <summary>This is the DateTime this object was created</summary>
        /// <exception cref="InvalidOperationException"> gets thrown if this object is not "in database" state, or if the
        /// field is null in the database.
        /// </exception>
        /// 
        public DateTime CreateDateTime
        {
            // Dates exist only after a row from ALL_OBJECTS was read, so a New or removed object
            // throws here, and so does a NULL CREATED column.
            get
            {
                if (m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                return m_crtDateTime.Value;
            }
        }

        /// <summary>This is the DateTime this object was last modified.</summary>
        /// <exception cref="InvalidOperationException"> gets thrown if this object is not "in database" state, or if the
        /// field is null in the database.
        /// </exception>
        /// 
        public DateTime ModifyDateTime
        {
            // Same rule as CreateDateTime, applied to the LAST_DDL_TIME column.
            get
            {
                if (m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                return m_modDateTime.Value;
            }
        }

        /// <summary>This is the Oracle formatted string representation of 
        /// the datetime this object was created.</summary>
        /// <exception cref="InvalidOperationException"> gets thrown if this object is not "in database" state, or if the
        /// field is null in the database.
        /// </exception>
        /// 
        public string OracleCreateDateTime
        {
            get
            {
                if (m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                // The text comes from OracleDate.ToString, not from DateTime formatting.
                return m_crtDateTime.ToString();
            }
        }

        /// <summary>This is the Oracle formatted string representation of the datetime this object was last modified.</summary>
        /// <exception cref="InvalidOperationException"> gets thrown if this object is not "in database" state, or if the
        /// field is null in the database.
        /// </exception>
        /// 
        public string OracleModifyDateTime
        {
            get
            {
                if (m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                return m_modDateTime.ToString();
            }
        }

        /// <summary>This is the Status of this object.</summary>
        public Status Status
        {
            get
            {
                return m_status;
            }
        }

        // fields of the JavaClass record structure in database 
        private OracleDate m_crtDateTime;  // the datetime this object was created
        private OracleDate m_modDateTime;  // the datetime this object was last modified
        /// <summary>
        /// Stays Invalid unless FillData reads exactly "VALID"; InitAttributes resets it to this
        /// value before each batch fill.
        /// </summary>
        private Status m_status = Status.Invalid;           // Status of this object

        /// <summary>This is the name for this JavaClass in the Schema.</summary>
        public string ShortName  
        { 
            get { return m_shortNameSource;} 
        }  

        /// <summary>
        /// Used as is in the OWNER/OBJECT_NAME and OWNER/NAME filters, while cached objects are
        /// matched by OWNER plus the long name that DBMS_JAVA.LONGNAME returns.
        /// </summary>
        internal string m_shortNameSource;    // the object's simple name in the leading schema
        
        /// <summary>This is the text for this Java Source.</summary>
        public string SourceText
        { 
            // Reading this can run a query: the source is fetched on first access and cached
            // afterwards.
            get { return GetSource(); }
        }

        string m_sourceText;
        /// <summary>
        /// Set only by GetSourceText after all rows were read; BatchRefresh re-reads source only
        /// for objects with this flag set.
        /// </summary>
        bool m_isSourceFetched = false;

        #region Public Methods
        /// <summary> Instantiate a <c>JavaClass</c> with the <c>Schema</c>.</summary>
        /// <param name="paramSchema">The schema object this JavaClass belongs to.</param>
        /// <exception cref="ArgumentNullException">If paramSchema is null.</exception>
        /// 
        public JavaClass(Schema paramSchema) 
            :base(SchemaObjectType.JavaClass,TypeOfDatabaseObject.JavaClass)
        {
            if (paramSchema == null)
            {
                throw new ArgumentNullException();
            }

            // Connection, schema and owner come from the parent schema, so this object queries
            // through the schema's connection.
            m_parent = paramSchema;
            m_status = Status.Invalid;
            // Starts empty, not null, so the += appends that build the text always have a string
            // to extend.
            m_sourceText = string.Empty;
            m_conn = paramSchema.m_conn;
            m_schema = paramSchema.m_schema;
            m_ownerSchema = paramSchema.OwnerSchemaName;
            m_shortNameSource = string.Empty;
        }

        /// <summary>
        /// Load a Java Class given a connection.
        /// </summary>
        /// <param name="options">Options values for loading a Java Class. For more details, please refer to Developers Guide.</param>
        /// <param name="conn">The connection to load a Java Class with.</param>
        /// <exception cref="ArgumentNullException">If options is null.</exception>
        /// <exception cref="OmoException">If there is an exception from the database.</exception>
        /// 
        public static void LoadJava(string options, Connection conn)
        {
            try 
            {
                // Thrown inside the try, but only OracleException is caught, so this escapes
                // unwrapped.
                if (options == null)
                {
                    throw new ArgumentNullException();
                }

                // Create the Loadjava statement, passing the options as a bind variable
                string Sqlstr = "CALL DBMS_JAVA.LOADJAVA(:OPTIONS)";
                ArrayList paramCollection = new ArrayList();
                OracleParameter paramOptions = new OracleParameter("OPTIONS", OracleDbType.Varchar2, options, ParameterDirection.Input);
                paramCollection.Add(paramOptions);

                // Load the Java Class

                Utils.ExecuteNonQuery(conn, Sqlstr, paramCollection, false);
                paramOptions.Dispose();
            }
            catch (OracleException e)
            {
                // Database errors surface as OmoException wrapping the OracleException.
                throw new OmoException(e);
            }
        }

         /// <summary>
        /// Drop a Java Class
        /// </summary>
        /// <param name="options">Options values for dropping a Java. For more details, please refer to Developers Guide.</param>
        /// <param name="conn">The connection to drop a Java Class with.</param>
        /// <exception cref="ArgumentNullException">If options is null.</exception>
        /// <exception cref="OmoException">If there is an exception from the database.</exception>
        /// 
        public static void DropJava(string options, Connection conn)
        {     
            try 
            {
                if (options == null)
                {
                    throw new ArgumentNullException();
                }

                // Create the dropjava statement, passing the options as a bind variable
                string Sqlstr = "CALL DBMS_JAVA.DROPJAVA(:OPTIONS)";
                ArrayList paramCollection = new ArrayList();
                OracleParameter paramOptions = new OracleParameter("OPTIONS", OracleDbType.Varchar2, options, ParameterDirection.Input);
                paramCollection.Add(paramOptions);

                // Drop the Java Class

                Utils.ExecuteNonQuery(conn, Sqlstr, paramCollection, false);
                paramOptions.Dispose();
            }
            catch (OracleException e)
            {
                // Same wrapping as LoadJava.
                throw new OmoException(e);
            }
        }
        #endregion //Public Methods

        #region Internal methods and overridden Internal methods
        /// <exclude />
        /// 
        public override void Initialize()
        {
            // Only objects already in the database become initialized; a New object stays
            // uninitialized, which DoRefresh rejects.
            if (m_state == ObjectState.InDatabase)
            {
                m_isInitialized = true;
            }
        }

        /// <exclude />
        /// 
        protected override void DoRefresh()
        {
            //if the state is new or not initialized, throw exception
            if (m_state == ObjectState.NotInDatabase || m_isInitialized == false)
            {
                // A refresh needs a database row to read, so New objects and objects never
                // initialized are refused.
                throw new InvalidOperationException();
            }

            GetDataFromDB();
        }

        /// <exclude />
        /// 
        internal override void ReInitialize()
        {
            base.ReInitialize();
        }

         // <exclude />
        /// 
        // marks all JavaClass objs in the leading schema which are cached in hashedObjs table
        // as initialized, without any sql call

        internal static bool BatchInitialize(Hashtable javaClass, Connection con)
        {
            // No database call. Every value in the table must be a JavaClass: a value of another
            // type becomes null and the assignment below throws. Always returns true.
            JavaClass javaClassObj;

            foreach (DictionaryEntry de in javaClass)
            {
                javaClassObj = de.Value as JavaClass;
                javaClassObj.m_isInitialized = true;
            }
            return true;
        }


        /// <exclude />
        /// 
        // for all JavaClass objs in the leading schema which are cached in hashedObjs table,
        // 1) get all their data from DB by :
        //              two sql calls via only one DB connection
        // 2) and refresh them

        internal static bool BatchRefresh(Hashtable javaClass, Connection con)
        {
            // Turns false if any cached class had no row in ALL_OBJECTS; those objects are removed
            // from their schema.
            bool classRecognized = true;

            OracleDataReader dataRead = null;
            try
            {
                /*
                    The sql command selects OWNER, OBJECT_NAME, the long name of the object,
                    CREATED, LAST_DDL_TIME and STATUS from ALL_OBJECTS
                    WHERE OBJECT_TYPE = :TYPE AND ( <clause> )

                    Example <clause> -    ( (owner = 'SCOTT' AND OBJECT_NAME = 'BOB') OR (owner = 'SCOTT' AND OBJECT_NAME = 'FRED') OR (owner = 'SCOTT' AND OBJECT_NAME = 'GUS'))

                 Every javaclass in the hashtable is marked dropped before the statement is executed,
                 every row read marks its JavaClass as found, and at the end all still
                 dropped JavaClass objects are removed.
                */
                
                StringBuilder clauseBuilder = new StringBuilder(256);
                // The outer parentheses keep the OR chain together behind the OBJECT_TYPE
                // condition, since AND binds tighter than OR. The table must not be empty, or the
                // clause is just ().
                clauseBuilder.Append("(");

                bool first = true;
                JavaClass javaClassObj;

                foreach (DictionaryEntry de in javaClass)
                {
                    javaClassObj = de.Value as JavaClass;
                    if (!first)
                    {
                        clauseBuilder.Append(" OR ");
                    }
                    first = false;

                    // Owner and short name are spliced into quoted literals, so each passes
                    // through EscapeSpecialStringLiteralCharacters first.
                    clauseBuilder.Append("(OWNER = '")
                        .Append(Utils.EscapeSpecialStringLiteralCharacters(javaClassObj.m_ownerSchema))
                        .Append("' AND ");

                    clauseBuilder.Append("OBJECT_NAME = '")
                        .Append(Utils.EscapeSpecialStringLiteralCharacters(javaClassObj.m_shortNameSource))
                        .Append("')");

                    //set state
                    javaClassObj.m_internalState = InternalObjectState.Dropped;
                    // Both states are reset before the query; SetStates restores them for every
                    // row found, so anything still marked afterwards had no row.
                    javaClassObj.m_state = ObjectState.NotInDatabase;
                }

                clauseBuilder.Append(")");

                string stmt = 
@"
SELECT  OWNER,
        OBJECT_NAME,
        DBMS_JAVA.LONGNAME (OBJECT_NAME) AS OBJECT_LONG_NAME,
        CREATED,
        LAST_DDL_TIME,
        STATUS 
FROM    ALL_OBJECTS 
WHERE   OBJECT_TYPE = :TYPE 
AND     <WHERECLAUSE> ";
                // Substitute where clause
                string sqlStmt = stmt.Replace("<WHERECLAUSE>", clauseBuilder.ToString());
                
                // Initialize parameters
                ArrayList paramCollection = new ArrayList();
                OracleParameter paramType = null;
                // The object type is bound as :TYPE rather than written into the statement text.
                paramType = new OracleParameter("TYPE", OracleDbType.Varchar2, "JAVA CLASS", ParameterDirection.Input);
                paramCollection.Add(paramType);
                
                // finally execute the statement.
                dataRead = Utils.Execute(con, sqlStmt, paramCollection, true, false, null);

                // Remove all param objects from the array list  & delete each paramater.
                paramType.Dispose();
                if (paramCollection != null)
                {
                    paramCollection.Clear();
                }
                //
                // set dropped to false/dropped to true and builder update state where appropriate
                string owner;
                string javaClassName;
                while (dataRead.Read())
                {
                    owner = String.Empty;
                    javaClassName = String.Empty;
                    object objFromDB;
                    objFromDB = dataRead["OWNER"];
                    owner = objFromDB as string;

                    objFromDB = dataRead["OBJECT_LONG_NAME"];
                    javaClassName = objFromDB as string;
                    
                    // key in form of OWNER.CLASSNAME
                    javaClassObj = javaClass[owner+"."+javaClassName] as JavaClass;
                    // A row whose key is absent from the table raises an internal error, so table
                    // keys must be OWNER plus the long name, not the short name.
                    if (javaClassObj == null)
                    {
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                    }
                    
                    // Order matters: clear, fill from the row, then SetStates, which lifts the
                    // Dropped mark set above.
                    javaClassObj.InitAttributes();
                    javaClassObj.FillData(dataRead);
                    javaClassObj.SetStates(); 
                }
                // The first reader is released before the variable is reused for the source query;
                // the finally block covers the second one.
                if (dataRead != null)
                {
                    dataRead.Dispose();
                }

                //get JavaClasssource
                StringBuilder clauseBuilderE = new StringBuilder(256);
                clauseBuilderE.Append("(");

                first = true;
                bool foundJava = false;

                // Only classes whose source was already loaded are queried again, so their cached
                // text is refreshed; the others keep loading lazily through GetSource.
                foreach (DictionaryEntry de in javaClass)
                {
                    javaClassObj = de.Value as JavaClass;
                    if (javaClassObj.m_isSourceFetched)
                    {
                        if (!first)
                        {
                            clauseBuilderE.Append(" OR ");
                        }
                        first = false;

                        clauseBuilderE.Append("(OWNER = '")
                            .Append(Utils.EscapeSpecialStringLiteralCharacters(javaClassObj.m_ownerSchema))
                            .Append("' AND ");

                        clauseBuilderE.Append("NAME = '")
                            .Append(Utils.EscapeSpecialStringLiteralCharacters(javaClassObj.m_shortNameSource))
                            .Append("')");

                        //set foundJava flag, if a single java class is found.
                        foundJava = true;
                    }
                }
                clauseBuilderE.Append(")");
                //managing for classes getting no source
                
                stmt = 
@"
SELECT  OWNER,
        NAME,
        DBMS_JAVA.LONGNAME (NAME) AS OBJECT_LONG_NAME,
        TEXT 
        FROM ALL_SOURCE
WHERE   TYPE = :TYPE
AND     <WHERECLAUSE> 
ORDER BY LINE";
                // Substitute where clause
                sqlStmt = stmt.Replace("<WHERECLAUSE>", clauseBuilderE.ToString());

                // Skipped when no class qualified, since the clause would then be just ().
                if (foundJava)
                {
                    paramType = new OracleParameter("TYPE", OracleDbType.Varchar2, "JAVA SOURCE", ParameterDirection.Input);
                    // paramCollection was cleared after the first query, so it holds only this new
                    // TYPE parameter.
                    paramCollection.Add(paramType);
                    
                    // finally execute the statement.
                    dataRead = Utils.Execute(con, sqlStmt, paramCollection, true, false, null);
                    paramType.Dispose();

                    int tmpCheck = 0;
                    // append the source text read to the matching JavaClass
                    while (dataRead.Read())
                    {
                        owner = String.Empty;
                        javaClassName = String.Empty;
                        object objFromDB;
                        // get the owner.
                        objFromDB = dataRead["OWNER"];
                        // A NULL OWNER or name leaves an empty part, which yields a key not in the
                        // table and the internal error below.
                        if (!(objFromDB is DBNull))
                        {
                            owner = objFromDB as string;
                        }

                        // get the NAME.
                        objFromDB = dataRead["OBJECT_LONG_NAME"];
                        if (!(objFromDB is DBNull))
                        {
                            javaClassName = objFromDB as string;
                        }

                        // key in form of OWNER.CLASSNAME
                        javaClassObj = javaClass[owner+"."+javaClassName] as JavaClass;
                        if (javaClassObj == null)
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                        }
                        if (tmpCheck == 0)
                        {
                            javaClassObj.m_sourceText = string.Empty ;
                        }
                        tmpCheck++;
                        // NULL TEXT rows add nothing; the others are appended in the order the
                        // rows arrive, which the query sorts by LINE.
                        objFromDB = dataRead["TEXT"];
                        if (!(objFromDB is DBNull))
                        {
                            javaClassObj.m_sourceText += (string)objFromDB;
                        }
                        
                    }
                 }
                //now remove all JavaClass objects not found in the database
                foreach (DictionaryEntry de in javaClass)
                {
                    javaClassObj = de.Value as JavaClass;
                    // Still Dropped means no ALL_OBJECTS row matched this class: it leaves its
                    // parent schema and is reset.
                    if(javaClassObj.m_internalState == InternalObjectState.Dropped)
                    {
                        ((javaClassObj.Parent as Schema)).RemoveDBObject(javaClassObj, SchemaObjectType.JavaClass);
                        
                        javaClassObj.ReInitialize();
                        // to indicate that some class was not found in the backend.
                        classRecognized = false; 
                    }
                }

            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (dataRead != null)
                {
                    dataRead.Dispose();
                }
            }

            return classRecognized;
        }


         // <summary> Called internally </summary>
        //
        // Function that issue a Select command to the database for all the information on the 
        // javaClass specified by this object's owner schema and name.
        //
        // The only excaption that it handles is the OracleException.
        // This Exception is wrapped into an OmoException.

        private void GetDataFromDB()
        {

            // Single-object version of the first BatchRefresh query. If the row is gone,
            // HandleBackendObjectDeletion throws OBJECT_DELETED, so neither SetStates nor the
            // source fetch runs.
            OracleDataReader dataRead = null;

            try
            {
                StringBuilder clauseBuilder = new StringBuilder( 256 );
                clauseBuilder.Append("(OWNER = '")
                    .Append(Utils.EscapeSpecialStringLiteralCharacters(m_ownerSchema))
                    .Append("' AND ");
                clauseBuilder.Append("OBJECT_NAME = '")
                    .Append(Utils.EscapeSpecialStringLiteralCharacters(m_shortNameSource))
                    .Append("')");

                string stmt = 
@"
SELECT  OWNER,
        OBJECT_NAME,
        DBMS_JAVA.LONGNAME (OBJECT_NAME) AS OBJECT_LONG_NAME,
        CREATED,
        LAST_DDL_TIME,
        STATUS 
FROM    ALL_OBJECTS 
WHERE   OBJECT_TYPE = :TYPE 
AND     <WHERECLAUSE> ";
                // Substitute where clause
                string sqlStmt = stmt.Replace("<WHERECLAUSE>", clauseBuilder.ToString());
                
                // Initialize parameters
                ArrayList paramCollection = new ArrayList();
                OracleParameter paramType = null;
                paramType = new OracleParameter("TYPE", OracleDbType.Varchar2, "JAVA CLASS", ParameterDirection.Input);
                paramCollection.Add(paramType);
                
                // finally execute the statement.
                dataRead = Utils.Execute(m_conn, sqlStmt, paramCollection, true, false, null);

                // delete the paramater.
                paramType.Dispose();
                //
                // if it exists
                if (dataRead.Read())
                {
                    // A first load has nothing to clear; only an initialized object resets its
                    // status and source first.
                    if (m_isInitialized)
                    {
                        // Clear all attributes of this object.
                        InitAttributes();
                    }
                    // fill with data read
                    FillData(dataRead);
                }
                else
                {
                    HandleBackendObjectDeletion(true);
                }

                // State flags are set before the source fetch, which runs on every refresh.
                SetStates();

                // Get the Java class source text from the database.
                m_sourceText = GetSourceText();
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (dataRead != null)
                {
                    dataRead.Dispose();
                }
            }
        }

        private string GetSource()
        {
            // An object in the database must be initialized before its source is read; a New
            // object passes and queries by its current owner and name.
            if (m_state == ObjectState.InDatabase  && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }

            // Cached after the first successful fetch; later reads make no database call.
            if (!m_isSourceFetched)
            {
                m_sourceText = GetSourceText();
            }
            
            return m_sourceText;
        }

        private string GetSourceText()
        {
            OracleDataReader dataRead = null;

            try
            {
                // Cleared first so a repeated fetch replaces rather than extends the text.
                m_sourceText = string.Empty;
                StringBuilder clauseBuilder = new StringBuilder( 256 );
                clauseBuilder.Append("(OWNER = '")
                    .Append(Utils.EscapeSpecialStringLiteralCharacters(m_ownerSchema))
                    .Append("' AND ");
                clauseBuilder.Append("NAME = '")
                    .Append(Utils.EscapeSpecialStringLiteralCharacters(m_shortNameSource))
                    .Append("')");
                
                string stmt = 
@"
SELECT  OWNER,
        NAME,
        DBMS_JAVA.LONGNAME (NAME) AS OBJECT_LONG_NAME,
        TEXT 
        FROM ALL_SOURCE
WHERE   TYPE = :TYPE
AND     <WHERECLAUSE> 
ORDER BY LINE";
                // Substitute where clause
                string sqlStmt = stmt.Replace("<WHERECLAUSE>", clauseBuilder.ToString());
                
                // Initialize parameters
                ArrayList paramCollection = new ArrayList();
                OracleParameter paramType = null;
                paramType = new OracleParameter("TYPE", OracleDbType.Varchar2, "JAVA SOURCE", ParameterDirection.Input);
                paramCollection.Add(paramType);
                
                // finally execute the statement.
                dataRead = Utils.Execute(m_conn , sqlStmt, paramCollection, true, false, null);

                // Remove all param objects from the array list  & delete each paramater.
                paramType.Dispose();
                // if exists

                while (dataRead.Read())
                {
                    object objFromDB = dataRead["TEXT"];

                    if (!(objFromDB is DBNull))
                    {
                        m_sourceText += (string)objFromDB;
                    }
                 }
                // Set only after every row was appended, so a failed read leaves the flag as it
                // was and the next read queries again.
                m_isSourceFetched = true;
                
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (dataRead != null)
                {
                    dataRead.Dispose();
                }
            }
            
            return m_sourceText;
        }

        // Fills the data from OracleDataReader into internal attribute and variables
        internal protected void FillData(OracleDataReader dataRead)
        {
            // fill all simple attributes
            m_crtDateTime = dataRead.GetOracleDate(
                            dataRead.GetOrdinal("CREATED"));

            // Both dates stay OracleDate so a NULL column remains visible through IsNull; the date
            // properties throw in that case.
            m_modDateTime = dataRead.GetOracleDate(
                            dataRead.GetOrdinal("LAST_DDL_TIME"));

            // fill the status
            object objFromDB = dataRead["STATUS"];
            // A NULL STATUS leaves m_status as it was; any text other than exactly "VALID" counts
            // as Invalid.
            if (!(objFromDB is DBNull))
            {
                // this property is string but is an enum object in the database
                if ((string) objFromDB == "VALID")
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status = Status.Invalid;
                }
            }
        }

        // Handles the exceptional situation that the corresponding data object was deleted at 
        // the backend, by removing the it self from its parent collection and 
        // reinitializing itself
        // involveing:
        //      ORA-04043 (object foo does not exist)
        private void HandleBackendObjectDeletion(bool throwException)
        {
            Schema tmpSchema = (m_parent as Schema);
            // The object leaves its schema's collection before it is reset.
            tmpSchema.RemoveDBObject(this, SchemaObjectType.JavaClass);
            ReInitialize();
            if(throwException)
            {
                throw new OmoException(
                    ErrRes.OBJECT_DELETED, 
                    new string[] { Utils.GetQualifiedName(null ,InternalOwnerSchemaName, InternalName, false, true) });
            }
        }

        /// <summary>
        /// These three flags together mark a loaded object; BatchRefresh relies on m_internalState
        /// leaving Dropped here to keep the object.
        /// </summary>
        protected void SetStates()
        {
            m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

        /// <summary>
        /// Clears only status and source text; the dates and m_isSourceFetched are untouched, and
        /// FillData overwrites the dates.
        /// </summary>
        protected internal void InitAttributes()
        {
            m_sourceText = string.Empty;
            m_status = Status.Invalid;
        }

        #endregion // Internal methods  and overridden Internal methods
    }
}
