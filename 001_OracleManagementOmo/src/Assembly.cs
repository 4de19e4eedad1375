using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Oracle Assembly class. Allows users to manipulate Assemblies.
    /// </summary>
    public class Assembly : OmoObject, IOracleDrop
    {
        /// <summary>
        /// create time 
        /// </summary>
        private OracleDate m_crtDateTime;
        /// <summary>
        /// ddl modify time
        /// </summary>
        private OracleDate m_modDateTime;

        /// <summary>
        /// Assembly status
        /// </summary>
        private Status m_status = Status.Invalid;
        // path of DLL
        private string m_strAssemblyPath;

        // For schema generation
        static AssemblySQLGenerator m_assemblySQLGenerator = null;

        /// <summary>
        /// Create DateTime.
        /// </summary>
        public DateTime CreateDateTime
        {
            // The date properties are available only for objects in the database with a non-null
            // value; otherwise they throw InvalidOperationException.
            get
            {
                if (this.m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return m_crtDateTime.Value;
                }
            }
        }

        /// <summary>
        /// Modify DateTime.
        /// </summary>
        public DateTime ModifyDateTime
        {
            get
            {
                if (this.m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return m_modDateTime.Value;
                }
            }
        }

        /// <summary>
        /// Returns a string representation of Create DateTime to maintain
        /// accuracy. The string returned should be converted appropriately
        /// if it has to be used in a sql string
        /// </summary>
        public String OracleCreateDateTime
        {
            get
            {
                if (this.m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return m_crtDateTime.ToString();
                }
            }
        }

        /// <summary>
        /// Returns a string representation of Modify DateTime to maintain
        /// accuracy. The string returned should be converted appropriately
        /// if it has to be used in a sql string        
        /// </summary>
        public String OracleModifyDateTime
        {
            get
            {
                if (this.m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return m_modDateTime.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the status of the assembly.
        /// </summary>
        /// <returns>Whether or not assembly is valid.
        /// </returns> 
        public Status Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// Gets or sets the path of the assembly.
        /// </summary>
        /// A <see cref="System.String"/> denoting the Dll path of the assembly
        public string AssemblyPath
        {
            get
            {
                return m_strAssemblyPath;
            }

            // The object is marked Modified only when the path actually changes, and
            // SaveDBAttributes runs before the field is overwritten. Null is stored as an empty
            // string, so the getter never returns null after a set.
            set
            {
                CheckInitializedIfInDB(); 

                if (m_strAssemblyPath != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);

                    if (value == null)
                    {
                        m_strAssemblyPath = string.Empty;
                    }
                    else
                    {
                        m_strAssemblyPath = value;
                    }
                }

            }

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramSchema"></param>
        public Assembly(Schema paramSchema)
            : base(SchemaObjectType.Assembly, TypeOfDatabaseObject.Assembly)
        {
            if (paramSchema == null)
            {
                throw new ArgumentNullException();
            }
            m_parent = paramSchema;

            m_status = Status.Invalid;

            m_conn = paramSchema.m_conn;

            m_schema = paramSchema.m_schema;
            m_ownerSchema = paramSchema.OwnerSchemaName;

            // The generator is static, created by the first Assembly constructed and shared by all
            // later instances.
            if (m_assemblySQLGenerator == null)
            {
                m_assemblySQLGenerator = new AssemblySQLGenerator();
            }

            // init variables
            m_strAssemblyPath = String.Empty;
        }

        /// <summary>
        /// Only sets the flag; no data is loaded here.
        /// </summary>
        public override void Initialize()
        {

            if (m_state == ObjectState.InDatabase)
            {
                m_isInitialized = true;
            }
           
        }

        // Internal Refresh call
        protected override void DoRefresh()
        {

            CheckInitializedIfInDB();

            GetDataFromDB();
        } //Refresh



        /// <summary>
        /// Get assembly creation script
        /// </summary>
        /// <returns>The assembly creation Sql string</returns>
        public string GetCreateSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            // The arguments are no exception and no replace; CreateOrReplace passes true for
            // replace. Only the first generated statement is returned.
            return (String)m_assemblySQLGenerator.GetCreateSQLs(this,
                                                                false,
                                                                false, appendSchemaName)[0];
        }


        public string GetCreateOrReplaceSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return (String)m_assemblySQLGenerator.GetCreateSQLs(this,
                                                                false,
                                                                true, appendSchemaName)[0];
        }


        /// <summary>
        /// Get assembly drop script.
        /// </summary>
        /// <returns>The assembly drop script</returns>
        public string GetDropSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return (String)m_assemblySQLGenerator.GetDropSQLs(this, false, appendSchemaName)[0];
        }


        /// <summary>
        /// Create the assembly
        /// </summary>
        /// 
        public void Create(bool appendSchemaName)
        {
            // Create refuses an object already in the database. CreateOrReplace has no such check,
            // so it can also target an existing assembly.
            if (this.m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }

            CreateAssembly(false, appendSchemaName);
        } //Create


        /// <summary>
        /// Create or replace the assembly
        /// </summary>
        /// 
        public void CreateOrReplace(bool appendSchemaName)
        {
            // If assembly is in DB only then allow CREATE OR REPLACE
            CheckInitializedIfInDB();

            CreateAssembly(true, appendSchemaName);
        } //CreateOrReplace


        /// <param name="bReplace"></param>
        private void CreateAssembly(bool bReplace, bool appendSchemaName)
        {
            // If parent is not initialized then throw
            CheckInitializedForParent();

            try
            {

                // Generation here throws on bad input, unlike the script getters, so no half-built
                // statement reaches the database.
                ArrayList pArrayList = m_assemblySQLGenerator.GetCreateSQLs(this, true, bReplace, appendSchemaName);
                string tempstrSQL = pArrayList[0] as string;

               // The statement runs before the schema list and states change. An OracleException
               // therefore leaves the object untouched and surfaces as OmoException.
               Utils.ExecuteNonQuery(m_conn, tempstrSQL, null, false);

                //Create the database object here and add it to the schema list.
                //and then Set the State
                (m_parent as Schema).AddOrReplaceDBObject(this,
                                                SchemaObjectType.Assembly);

                this.m_status = Status.Valid;

                SetStates();

            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }


        } //CreateAssembly


        //Drop Assembly
        public void Drop(bool appendSchemaName)
        {

            try
            {
                // This InvalidOperationException is not an OracleException, so it passes through
                // the catch unwrapped.
                if (this.m_state != ObjectState.InDatabase)
                {
                    throw new InvalidOperationException();
                }

                // If parent is not initialized then throw
                CheckInitializedForParent();

                ArrayList pArrayList = m_assemblySQLGenerator.GetDropSQLs(this, true, appendSchemaName);
                string tempstrSQL = pArrayList[0] as string;

                Utils.ExecuteNonQuery(m_conn, tempstrSQL, null, false);

                m_status = Status.Invalid;

                (m_parent as Schema).RemoveDBObject(this,
                                                SchemaObjectType.Assembly);

                // Reset the object here.
                this.ReInitialize();
                
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }

        } //Drop


        // For batch Operations.
        // This entry point doesnt open or close the Connection.

        /// <param name="Assemblys"></param>
        internal static bool BatchInitialize(Hashtable Assemblys, Connection con)
        {
            // Only flags each assembly as initialized; no query is run.
            Assembly tempAssembly;

            foreach (DictionaryEntry pAssemblyEnum in Assemblys)
            {
                tempAssembly = pAssemblyEnum.Value as Assembly;
                tempAssembly.m_isInitialized = true;
            }

            return true;
        }

        // For batch Operations.
        // This entry point doesnt open or close the Connection.
        /// <param name="Assemblies"></param>
        internal static bool BatchRefresh(Hashtable Assemblies, Connection con)
        {
            OracleDataReader reader = null;
            bool ret = true;


            try
            {
                // Builds one OR'd predicate for all assemblies, with owner and name escaped as
                // string literals. For two assemblies: "((SELTAB.OWNER = 'S' AND
                // SELTAB.OBJECT_NAME = 'A') OR (SELTAB.OWNER = 'S' AND SELTAB.OBJECT_NAME =
                // 'B'))".
                StringBuilder whereClause = new StringBuilder();
                whereClause.Append("(");
                bool first = true;

                foreach (DictionaryEntry assemblyEnum in Assemblies)
                {
                    Assembly assembly = (assemblyEnum.Value as Assembly);
                    if (!first)
                    {
                        whereClause.Append(" OR ");
                    }

                    first = false;
                    whereClause.Append("(SELTAB.OWNER = '").Append(Utils.EscapeSpecialStringLiteralCharacters(assembly.m_ownerSchema)).Append("' AND ");
                    whereClause.Append("SELTAB.OBJECT_NAME = '").Append(Utils.EscapeSpecialStringLiteralCharacters(assembly.m_name)).Append("')");

                    // Mark all the objects as dropped first. Now existing ones, will be marked
                    // as Database again when we time refresh through the result set. This will
                    // leave the dropped marked objects, which have to be removed from schema.
                    assembly.m_internalState = InternalObjectState.Dropped;
                    // Again for consitancy mark all objects NotInDatabase before we do (if do) init 
                    assembly.m_state = ObjectState.NotInDatabase;
                } //for-each
                whereClause.Append(")");

                string sqlStmt = AssemblySqlList.GetRefreshQuery(true);
                // The predicate is spliced into the query text at the <WHERECLAUSE> marker; only
                // TYPE and CLRDIR are bound.
                sqlStmt = sqlStmt.Replace("<WHERECLAUSE>", whereClause.ToString());

                ArrayList parameters = new ArrayList();
                OracleParameter type_parm  = null;
                OracleParameter clrdir_parm = null;
                type_parm   = new OracleParameter("TYPE", OracleDbType.Varchar2, "LIBRARY", System.Data.ParameterDirection.Input);
                clrdir_parm = new OracleParameter("CLRDIR", OracleDbType.Varchar2, "%\\BIN\\CLR\\%", System.Data.ParameterDirection.Input);
                parameters.Add(type_parm);
                parameters.Add( clrdir_parm);

                reader = Utils.Execute(con, sqlStmt, parameters, true, false, null);
                // The bind parameters are disposed once the reader exists, before any rows are
                // read.
                if (type_parm != null)
                    type_parm.Dispose();
                if (clrdir_parm != null)
                    clrdir_parm.Dispose();

                while (reader.Read())
                {
                    string assemblyName = string.Empty;
                    string schemaName = string.Empty;

                    Object temp = reader["OBJECT_NAME"];
                    assemblyName = (temp as String);

                    temp = reader["OWNER"];
                    schemaName = (temp as String);

                    // The hashtable must be keyed as "OWNER.NAME". A returned row with no matching
                    // entry is an internal error.
                    Assembly foundAssembly = (Assembly)Assemblies[schemaName + "." + assemblyName];

                    if (foundAssembly == null)
                    {
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                    }

                    // Objects that were already initialized have their attributes reset, so a NULL
                    // column cannot keep a stale value.
                    if (foundAssembly.m_isInitialized)
                    {
                        // initialize because we have new assembly
                        foundAssembly.InitAttributes();
                    }
                    foundAssembly.FillData(reader);
                    foundAssembly.SetStates();
                } //while-read

                // Any assembly still marked Dropped had no row. It is removed from its schema and
                // reset, and false tells the caller at least one assembly vanished.
                foreach (DictionaryEntry assemblyEnum in Assemblies)
                {
                    Assembly assembly = (assemblyEnum.Value as Assembly);
                    if (assembly.m_internalState == InternalObjectState.Dropped)
                    {

                        (assembly.Parent as Schema).RemoveDBObject(assembly,
                                                        SchemaObjectType.Assembly);

                        assembly.ReInitialize();

                        ret = false;
                    }
                } //foreach

            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }

            return ret;
        } //BatchRefresh


        internal override void ReInitialize()
        {

            base.ReInitialize();
        }


        /// <summary>
        /// Marks the object as loaded and matching the database; call it only after the row has
        /// been applied or the statement has succeeded.
        /// </summary>
        protected void SetStates()
        {
            this.m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

        // get the assembly data from the DB
        private void GetDataFromDB()
        {
            OracleDataReader dataRead = null;

            try
            {
                string sqlStmt = AssemblySqlList.GetRefreshQuery(false);
                ArrayList parameters = new ArrayList();
                OracleParameter owner_parm   = null;
                OracleParameter name_parm    = null;
                OracleParameter type_parm    = null;
                OracleParameter clrdir_parm  = null;
                owner_parm   = new OracleParameter("OWNER", OracleDbType.Varchar2, m_ownerSchema, System.Data.ParameterDirection.Input);
                name_parm    = new OracleParameter("NAME", OracleDbType.Varchar2, m_name, System.Data.ParameterDirection.Input);
                type_parm    = new OracleParameter("TYPE", OracleDbType.Varchar2, "LIBRARY", System.Data.ParameterDirection.Input);
                clrdir_parm  = new OracleParameter("CLRDIR", OracleDbType.Varchar2, "%\\BIN\\CLR\\%", System.Data.ParameterDirection.Input);
                parameters.Add(owner_parm);
                parameters.Add(name_parm);
                parameters.Add(type_parm);
                parameters.Add(clrdir_parm);

                dataRead = Utils.Execute(m_conn, sqlStmt, parameters, true, false, null);

                if (owner_parm != null)
                    owner_parm.Dispose();
                if (name_parm != null)
                    name_parm.Dispose();
                if (type_parm != null)
                    type_parm.Dispose();
                if (clrdir_parm != null)
                    clrdir_parm.Dispose();

                // Only the first row is used.
                if (dataRead.Read())
                {
                    if (this.m_isInitialized)
                    {
                        InitAttributes();
                    }

                    // now fill in the object
                    FillData(dataRead);
                    SetStates();
                }
                else
                {
                    // register the deletion of assembly.
                    HandleBackendObjectDeletion(true);
                }

            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
            finally
            {
                if (dataRead != null)
                    dataRead.Dispose();
            } 
        } //GetDataFromDB

        // fill the data from data reader expects to get the values from the above SQl
        // cursor
        /// <param name="dataRead"></param>
        protected internal void FillData(OracleDataReader dataRead)
        {
            // get the create date-time
            m_crtDateTime = dataRead.GetOracleDate(dataRead.GetOrdinal("CREATED"));
            // get the modified date-time
            m_modDateTime = dataRead.GetOracleDate(dataRead.GetOrdinal("LAST_DDL_TIME"));


            // get its status
            Object temp = dataRead["STATUS"];

            // Any status other than exactly "VALID" counts as Invalid. A NULL status leaves the
            // previous value.
            if (!(temp is DBNull))
            {
                if ((temp as String) == "VALID")
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status = Status.Invalid;
                }
            } //if

            // get path of dll
            temp = dataRead["FILE_SPEC"];

            // A NULL FILE_SPEC leaves the previous path.
            if (!(temp is DBNull))
            {
                m_strAssemblyPath = (temp as String);
            } //if

        } //FILLDATA


        /// <param name="throwException"></param>
        private void HandleBackendObjectDeletion(bool throwException)
        {
            (m_parent as Schema).RemoveDBObject(this,
                                            SchemaObjectType.Assembly);

            //Reset the object here.
            this.ReInitialize();

            // Since we want the user to know that the object has been deleted,
            // so throw here without saving.
            if (throwException)
            {
                throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, this.InternalOwnerSchemaName, this.InternalName, false, true));
            }
        } //HandleBackendObjectDeletion

        /// <summary>
        /// Resets status and path only; the dates are always overwritten by FillData.
        /// </summary>
        protected internal void InitAttributes()
        {

            m_status = Status.Invalid;
            m_strAssemblyPath = String.Empty;
        } //InitAttributes
		/// <summary>
		/// This is the method which uniformly defines the functionality across
		/// all omo objects to make the schema from the object's perspective, independently
		/// getting the Create SQL at the individual object level. 
		/// For now, its only called from the OmoObject's GetCreateSchemaScript() method.
		/// </summary>
		/// <returns>The SQL Create Script to recreate the Assembly</returns>
		public override string GenerateCreateSQLScript(bool appendSchemaName)
		{
			// Uses the plain CREATE form, not CREATE OR REPLACE.
			return GetCreateSQL(appendSchemaName);
		}
    }//Assembly
}
