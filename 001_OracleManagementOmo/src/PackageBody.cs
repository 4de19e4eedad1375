using System;
using System.Text;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client;
namespace Oracle.Management.Omo
{
	///<summary>
	/// PackageBody class contains all the properties for Oracle PackageBodys
	/// Allows the access of properties for those objects whose Status is any one of Valid, Invalid or NOT_LOADED
	/// Allows to create, alter or drop a package body
	/// All the exception free properties should be initialised by the user	
	/// If a package spec of a package body is modified and spec creates any compilation errors,it will invalidate the body
	/// and the body can not be fetched till the error is resolved by correcting the spec 
	/// </summary>
	public class PackageBody : SourceTypeBase, IOracleDrop
	{
		/// <summary>
		///Fetch the compilation errors into the ErrorCollection
		/// </summary>
		protected override void FetchErrorsFromDB()
		{
			m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_name, SchemaObjectType.PackageBody, m_ownerSchema, false);
		}

		///<Summary>Fetches the Source from the database.</Summary>	
		protected override void FetchSourceFromDB()
		{
			SrcTypeHelper.GetSourceFromDB(this, SchemaObjectType.PackageBody);
		}

        #region BatchUpdate
        /// <summary>
        /// Batch refreshes all the property values for an array of objects
        /// </summary>
        /// <param name="hPackageBodies">A list of PackageBodys whose properties ned to be refreshed</param>	
        /// <param name="conn">The connection object.</param>
        /// <param name="refresh">Flag to specify refresh or initialize</param>
        /// <param name="useOnlySchemas">Flag that determines if schema names alone should be put in the where clause</param>
        private static bool BatchUpdate(Hashtable hPackageBodies, Connection conn, bool refresh, bool useOnlySchemas)
        {
            // An empty table returns at once and sends no query.
            if (hPackageBodies.Count <= 0)
                return true;

            // Initialize only marks each body as initialized and its source as not yet fetched.
            // Nothing is read from the database on this path.
            if (refresh == false)
            {
                foreach(PackageBody pkg in hPackageBodies.Values)
                {
                    pkg.m_isInitialized=true;  
                    pkg.SourceFetched = false;
                }
                return true;
            }
            
            Hashtable schemaItemHash = new Hashtable(20);
            StringBuilder whereClauseSB = new StringBuilder(256);
		    ArrayList argList = new ArrayList(30);

            //Form a Hashtable for the passed Schema and Package Body names
            foreach (PackageBody pkgBdy in hPackageBodies.Values)
            {
                // Groups body names by owner schema. For example, bodies A.P1, A.P2 and B.P3
                // become {A: [P1, P2], B: [P3]}, which the where-clause builder turns into one
                // predicate per schema.
                if (!schemaItemHash.ContainsKey(pkgBdy.m_ownerSchema))
                    schemaItemHash[pkgBdy.m_ownerSchema] = new ArrayList(20);
                
                ((ArrayList)schemaItemHash[pkgBdy.m_ownerSchema]).Add(pkgBdy.m_name);            
            }

            //Form the where clause for the passed Schema and Package Body names
            Utils.completeBatchWhereClause(whereClauseSB, "OWNER", "NAME",schemaItemHash,argList, useOnlySchemas);

            //Add the Type parameter
		    argList.Add(new OracleParameter("TYPE",OracleDbType.Varchar2,Utils.GetSchemaObjectType(SchemaObjectType.PackageBody),ParameterDirection.Input));
            
            //Form the SQL with the where clause
            string sqlText = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, SchemaObjectType.PackageBody, true);
            // This query uses its own marker text, which differs from the synonym queries' marker.
            sqlText = sqlText.Replace("<WHERECLSMARKER>",whereClauseSB.ToString());
            
            //Call the BatchFetch with the sql text
            SrcTypeHelper.GetBatchSourceFromDB(hPackageBodies, sqlText, conn, SchemaObjectType.PackageBody, argList);
		    // Always true. Database failures surface from the batch fetch rather than through this
		    // return value.
		    return true;
        }
        #endregion

		/// <summary>
		/// To create/replace a package body
		/// </summary>
		/// <param name="pkg">The associated Package object of this PackageBody</param>
		/// <param name="replace">Flag to indicate create or replace</param>
		/// <returns>A bool value indicating whether the creation was successful or not.</returns>
		private bool CreateOrReplace(Package pkg, bool replace, bool wrapped, bool appendSchemaName)
		{
		    try
		    {
                // Cleared first so errors from an earlier compile do not carry over into this
                // result.
                ReInitErrorCollection();
                string strSQL = string.Empty;
                // Without a package, the body SQL is built without the header check. With one, the
                // header is passed so the syntax is validated against it.
                if (pkg == null)
                    //No Need to use the Package Header.
                    strSQL = m_srcBaseSQLGenerator.GetCreatePackageBodySQL(null, this, replace, true, false, appendSchemaName);
                else
                    //But if the header is passed, then validate the syntax with the header
                    strSQL = m_srcBaseSQLGenerator.GetCreatePackageBodySQL(pkg, this, replace, true, true, appendSchemaName);

                // wrap the SQL if required 
                if (wrapped)
                {
                    // Wrapping needs the connection, and the wrapped text replaces the plain SQL
                    // that is executed below.
                    strSQL = SrcTypeHelper.GetWrappedTextAndCreate(strSQL, m_conn);
                }

                InitAndGetOracleCommand.CommandText = strSQL;
                Utils.ExecuteNonQuery(InitAndGetOracleCommand);

                // SourceText is set only when a package was given or the text was wrapped. The
                // offsets strip a fixed leading prefix: 18 characters for replace (the length of
                // "CREATE OR REPLACE ") and 7 for create (the length of "CREATE ").
                if (pkg != null || wrapped)
                    if (replace)
                        SourceText = strSQL.Substring(18, strSQL.Length - 18);
                    else
                        SourceText = strSQL.Substring(7, strSQL.Length - 7);

                //Set the PackageBody properties of the associated Package to this and also set the flag
                Package parentPkg = this.Package;
                if (parentPkg != null)
                {
                    parentPkg.m_pkgBody = this;
                    parentPkg.m_bPkgBodyFetched = true;
                }
                //Set the status
                if (!m_gotWarnings)
                    m_status = Omo.Status.Valid;
                else
                    m_status = Omo.Status.Invalid;

                //Set the Omo properties
                ObjectExists();

                // False means the statement ran but produced warnings. A server error throws
                // OmoException instead.
                return !m_gotWarnings;
		    }
            catch(OracleException exp)
            {
                throw new OmoException(exp);
            }
		}

		protected override SchemaObjectType GiveMyType()
		{
			return SchemaObjectType.PackageBody;
		}

		///<Summary>To get the associated Package. Flags the object if the associated Package has been dropped.</Summary>
		///<exception cref="Oracle.Management.Omo.OmoException" caption="OmoException"></exception>
		public Package Package
		{
			get
			{
				CheckInitializedForParent();
				CheckInitializedIfInDB();

				// Finds the Package with the same owner and name as this body in the parent
				// Schema. Null when there is none.
				OmoObject packageObject =(m_parent as Schema).FindDBObject(m_ownerSchema, m_name,SchemaObjectType.Package);

				if (packageObject != null)
					return packageObject as Package;
				else
					return null;
			}
		}

		internal override void ObjectNotExists(bool throwException)
		{
			// Resets state first, then detaches this body from its Package if one is found. The
			// object is left Invalid.
			ReInitialize();
			//before calling this method be sure of mParentObj of type Schema
			Package mParPkg = this.Package;
			if(mParPkg != null)
				mParPkg.m_pkgBody=null;
			
			m_status=Omo.Status.Invalid;

			if (throwException)
			{
				// The message uses the owner-qualified name of the deleted body.
				string[] args = {(Utils.GetQualifiedName(null,this.InternalOwnerSchemaName,this.InternalName,false,true))};
				throw new OmoException(ErrRes.OBJECT_DELETED,args);
			}
		}

		///<Summary>Initialize all the properties.</Summary>	
		protected internal override void InitAttributes()
		{
			base.InitAttributes();
		}

		//this function actually revokes whatever operations have been done to members (safer things)
		internal override void ReInitialize()
		{
			base.ReInitialize();
		}

        #region Batch Methods
        /// <summary>
        /// Batch initializes all the property values for an array of objects
        /// </summary>
        /// <param name="hPackageBodies">A list of PackageBodys whose properties ned to be initialized</param>	
        /// <param name="conn">The connection object.</param>
        /// <param name="useOnlySchemas">Flag that determines if schema names alone should be put in the where clause</param>
        internal static bool BatchInitialize(Hashtable hPackageBodies, Connection conn, bool useOnlySchemas)
        {
            return PackageBody.BatchUpdate(hPackageBodies, conn, false, useOnlySchemas);
        }

        /// <summary>
        /// Batch refreshes all the property values for an array of objects
        /// </summary>
        /// <param name="hPackageBodies">A list of PackageBodys whose properties ned to be refreshed</param>	
        /// <param name="conn">The connection object.</param>
        /// <param name="useOnlySchemas">Flag that determines if schema names alone should be put in the where clause</param>
        internal static bool BatchRefresh(Hashtable hPackageBodies, Connection conn, bool useOnlySchemas)
        {
            return PackageBody.BatchUpdate(hPackageBodies, conn, true, useOnlySchemas);
        }
        #endregion

        #region IOracleDrop
        ///<Summary>Drops the PackageBody.</Summary>	
        ///<param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
		public void Drop(Boolean appendSchemaName)
		{
			// Dropping needs an initialized object, otherwise InvalidOperationException is thrown.
			if (m_isInitialized == false)
				throw new System.InvalidOperationException();

			CheckInitializedForParent();

			// The state is marked Dropped before the statement runs. On an OracleException the
			// earlier internal state is put back and the error is rethrown as OmoException.
			InternalObjectState savedState = m_internalState;
			SaveDBAttributes(Oracle.Management.Omo.InternalObjectState.Dropped);
			
            string sqlText = m_srcBaseSQLGenerator.GetDropSQL(SchemaObjectType.PackageBody, true, this, appendSchemaName);
			try
			{
				// On success the body is also detached from its Package through ObjectNotExists,
				// without throwing.
				Utils.ExecuteNonQuery(m_conn, sqlText, null,false);
				m_status = Status.Invalid;
				ObjectNotExists(false);
				return;
			}
			catch (OracleException exc)
			{			
				m_internalState =  savedState;
				throw new OmoException(exc);			
			}
		}

        ///<summary>
        ///Get the SQL statement for dropping this PackageBody.
        ///</summary>
        ///<param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        ///<returns> A string value with the SQL.</returns>
        public string GetDropSQL(Boolean appendSchemaName)
		{
			// Only builds the statement. Nothing is executed.
			CheckInitializedIfInDB();

            return m_srcBaseSQLGenerator.GetDropSQL(SchemaObjectType.PackageBody, false, this, appendSchemaName);
		}
        #endregion 

		///<Summary>Initialise all the 'Exception free' properties of a PackageBody.</Summary>	
		public override void Initialize()
		{
			// A NonPersistent object cannot be initialized. A second call returns without doing
			// anything.
			if (m_state == ObjectState.NotInDatabase)
				throw new System.InvalidOperationException();

			//if the object has already been initialised there is no need to repeat the process
			if (m_isInitialized == true)
				return;
	
			m_isInitialized = true;
		}

		///<Summary>Refresh all the 'Exception free' properties from the database.</Summary>	
		protected override void DoRefresh()
		{
			CheckInitializedOnly();

            // Child objects are marked as not fetched only when the basic properties were read
            // successfully.
            if (SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB(this, SchemaObjectType.PackageBody, true))
				MarkChildObjectsAsNotFetched(false);
		}

		///<Summary>Fetches the debug flags from the database.</Summary>	
		internal void FetchDebugFlags()
		{
			FetchDebugFlags(SchemaObjectType.PackageBody);
		}
		///<Summary>Fetches the Source , debuge flags and the compilation errors(if any)</Summary>	
		internal void FetchSource()
		{
			FetchSourceFromDB();
		}

		///<Summary>Refreshes all the properties from the database.</Summary>	
		public void RefreshAllProperties()
		{
			CheckInitializedOnly();

            // Order: basic properties, then debug flags, then source and compilation errors.
            SrcTypeHelper.GetBasicPropertiesFromDB((SourceTypeBase)this, SchemaObjectType.PackageBody);
           
            //Fetch the debug flags
            FetchDebugFlags(SchemaObjectType.PackageBody);

			//Fetch the Source , debug flags and the list of compilation errors.
			FetchSourceFromDB();
		}

		///<summary>
		/// Create/Replace the PackageBody using the properties assigned
		/// The function will use all the properties unless SourceText or SourceTypeBase.m_srcBaseSQLGenerator.GetCreateProcSQL() was called
		///</summary>
		/// <param name="useProperties">Flag to use the properties for replacement or not</param>
		/// <param name="replace">Indicates whether to create or to replace</param>	
		/// <param name="wrapped">Now create or replace the PackageBody in a wrapped format.</param>	
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
	    /// <returns> A bool value indicating whether the creation was successful or not.</returns>
		protected override Boolean CreateOrReplace(Boolean useProperties, Boolean replace, Boolean wrapped, Boolean appendSchemaName)
		{
			// useProperties is not passed on. This path always builds the SQL without the package
			// header.
			return CreateOrReplace(null,replace,wrapped, appendSchemaName);
		}

		///<summary>
		/// Create/Replace the PackageBody in a wrapped format using the properties assigned
		///</summary>
        /// <param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        /// <returns>Returns a bool value indicating whether the creation was successful or not.</returns>
        public bool CreateWrapped(Package pkg, bool appendSchemaName)
		{
            // Connections whose version is below 102 are refused before any other check is made.
            if (m_conn.DBVersion < DatabaseVersion.Ora10gR2)
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

            CheckInitializedForParent();

			// Create paths refuse an object that is already InDatabase. Use the CreateOrReplace
			// variants for those.
			if (m_state == ObjectState.InDatabase)
				throw new System.InvalidOperationException();

			if (pkg == null)
				throw new System.ArgumentNullException();

            // Create (not replace), wrapped, validated against the given package header.
            return CreateOrReplace(pkg, false, true, appendSchemaName);
		}

		///<summary>
		/// Create the PackageBody using the properties assigned
		///</summary>
		/// <param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        /// <returns>Returns a bool value indicating whether the creation was successful or not.</returns>
        public bool Create(Package pkg, bool appendSchemaName)
		{
			CheckInitializedForParent();

			if (m_state == ObjectState.InDatabase)
                throw new System.InvalidOperationException();

			if (pkg == null)
                throw new System.ArgumentNullException();

            return CreateOrReplace(pkg, false, false, appendSchemaName);
        }

		///<summary>
		/// Create or replace the PackageBody in a wrapped format using the properties assigned
		///</summary>
		/// <param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        /// <returns>Returns a bool value indicating whether the creation was successful or not.</returns>
        public bool CreateOrReplaceWrapped(Package pkg, bool appendSchemaName)
		{
            if (m_conn.DBVersion < DatabaseVersion.Ora10gR2)
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

            CheckInitializedForParent();
            // Replace paths accept an existing object, but it must be initialized if it is in the
            // database.
            CheckInitializedIfInDB();

			if (pkg == null)
				throw new System.ArgumentNullException();

            return CreateOrReplace(pkg, true, true, appendSchemaName);
		}

		///<Summary>Create or replace the PackageBody using the properties assigned.</Summary>
		///<param name="pkg">The associated Package object of this PackageBody</param>		
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        /// <returns>Returns a bool value indicating whether the creation was successful or not.</returns>
        public bool CreateOrReplace(Package pkg, bool appendSchemaName)
		{
			CheckInitializedForParent();
			CheckInitializedIfInDB();

			if (pkg == null)
                throw new System.ArgumentNullException();

            return CreateOrReplace(pkg, true, false, appendSchemaName);
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objSchema">The Schema object which is the parent of this object.</param>
		public PackageBody(Schema objSchema) : base(objSchema, SchemaObjectType.PackageBody, TypeOfDatabaseObject.PackageBody)
		{
			if (objSchema == null)
				throw new System.ArgumentNullException();
		}

        /// <summary>
        /// Actual function to create the PackageBody
        /// </summary>
        /// <param name="useProperties">Indicates whether to use the properties or not</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        /// <returns>Returns the syntax in SQL</returns>
        protected override String GetCreateSQLInternal(bool useProperties, bool appendSchemaName)
		{
			// No package header and no validation. Replace is false here and true in the method
			// below.
			return m_srcBaseSQLGenerator.GetCreatePackageBodySQL(null,this, false, false, false, appendSchemaName );
		}

        /// <summary>
        /// Actual function to create or replace the PackageBody
        /// </summary>
        /// <param name="useProperties">Indicates whether to use the properties or not</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        /// <returns>Returns the syntax in SQL</returns>
        protected override String GetCreateOrReplaceSQLInternal(bool useProperties, bool appendSchemaName)
		{
            return m_srcBaseSQLGenerator.GetCreatePackageBodySQL(null, this, true, false, false, appendSchemaName);
		}

        ///<Summary>
        ///Return the SQL statement for creating this PackageBody with the given Package header in a unwrapped format.
        ///</Summary>
        ///<param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        ///<returns>String, the SQL.</returns>
        public String GetCreateSQL(Package pkg, bool appendSchemaName)
		{
			CheckInitializedIfInDB();

			// A package is required. It is used to build the body against its header.
			if (pkg == null)
				throw new System.ArgumentNullException();

            return m_srcBaseSQLGenerator.GetCreatePackageBodySQL(pkg,this, false, false, true, appendSchemaName);
		}

        ///<Summary>
        ///Return the SQL statement for creating or replacing this PackageBody with the given Package header in a unwrapped format.
        ///</Summary>
        ///<param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        ///<returns>String, the SQL.</returns>
        public String GetCreateOrReplaceSQL(Package pkg, bool appendSchemaName)
		{
			CheckInitializedIfInDB();

			if (pkg == null)
				throw new System.ArgumentNullException();

            return m_srcBaseSQLGenerator.GetCreatePackageBodySQL(pkg,this, true, false, true, appendSchemaName);
		}

        ///<Summary>
        ///Return the SQL statement for creating this PackageBody with the given Package header in a wrapped format.
        ///</Summary>
        ///<param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        ///<returns>String, the SQL.</returns>
        public String GetCreateWrappedSQL(Package pkg, bool appendSchemaName)
		{
			CheckInitializedIfInDB();

            // Wrapping is refused for versions below 102.
            if (m_conn.DBVersion < DatabaseVersion.Ora10gR2)
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

            if (pkg == null)
                throw new System.ArgumentNullException();

            string packageBodySQL;
            packageBodySQL = m_srcBaseSQLGenerator.GetCreatePackageBodySQL(pkg, this, false, false, true, appendSchemaName);
            // Wrapping goes through m_conn, so this needs a live connection even though it only
            // returns SQL.
            packageBodySQL = SrcTypeHelper.GetWrappedTextAndCreate(packageBodySQL, m_conn);

            return packageBodySQL;
		}

        ///<Summary>
        ///Return the SQL statement for creating or replacing this PackageBody with the given Package header in a wrapped format.
        ///</Summary>
        ///<param name="pkg">The associated Package object of this PackageBody</param>
        /// <param name="appendSchemaName">Flag to indicate whether to use schema name while performing operation</param>
        ///<returns>String, the SQL.</returns>
        public String GetCreateOrReplaceWrappedSQL(Package pkg, bool appendSchemaName)
		{
			CheckInitializedIfInDB();

            if (m_conn.DBVersion < DatabaseVersion.Ora10gR2)
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

            if (pkg == null)
                throw new System.ArgumentNullException();

            string packageBodySQL;
            packageBodySQL = m_srcBaseSQLGenerator.GetCreatePackageBodySQL(pkg, this, true, false, true, appendSchemaName);
            packageBodySQL = SrcTypeHelper.GetWrappedTextAndCreate(packageBodySQL, m_conn);

            return packageBodySQL;
		}
	}
}
