using System;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Package class represents object of the type PACKAGE
    /// </summary>
	public class Package:SourceTypeBase, IOracleDrop
	{		
        private int m_methodCount;
        private AuthID m_authID;
        private PackageMethodCollection m_methodCollection;
        internal bool m_isMethodsFetched;
        internal PackageBody m_pkgBody;        
        internal bool m_bPkgBodyFetched;

        public Package(Schema objSchema)
            :base(objSchema,SchemaObjectType.Package, TypeOfDatabaseObject.Package)
        {
            if(objSchema == null)
                throw new ArgumentNullException();

            Init();
            // Privilege lists by server version: EXECUTE only for 8i, and DEBUG plus EXECUTE for
            // 9i to 11g.
            m_availablePrivilegeList8i.Add("EXECUTE");
            m_availablePrivilegeList9iTo11g.Add("DEBUG");
            m_availablePrivilegeList9iTo11g.Add("EXECUTE");
        }

        protected override void DoRefresh()
        {
            CheckInitializedOnly();
            try
            {
                // Child fetch flags are reset only when the helper returns true.
                if(SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB(this, SchemaObjectType.Package, false))
                    MarkChildObjectsAsNotFetched(false);
            }
            catch(OracleException dbexcp)
            {
                throw new OmoException(dbexcp);
            }
            //If it was there in cache, this is where we are
            //invalidating it
            m_methodCollection.DataTableCache.Invalidate();
        }
        
        /// <summary>
        /// Loads the body that belongs to this package, using the same name and owner.
        /// </summary>
        private void FetchPackageBody()
        {
            if(m_pkgBody == null)
            {
                m_pkgBody = new PackageBody(ParentSchema);
                m_pkgBody.m_name = m_name;
                m_pkgBody.m_ownerSchema = m_ownerSchema;
            }
            try
            {
                SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB(m_pkgBody, SchemaObjectType.PackageBody, true);
            }
            catch(OmoException ex)
            {
                // OBJECT_DELETED here means the package has no body, so Body reports null rather
                // than an error.
                if(ex.ErrorCode == ErrRes.OBJECT_DELETED)
                   m_pkgBody = null;
                else
                    throw ex;
            }

            // Set even when there is no body, so the Body getter does not query again. If any
            // other error is rethrown, this line is skipped and the flag stays false.
            m_bPkgBodyFetched = true;
        }

        /// <summary>
        ///Refresh all properties of a package
        ///
        ///Refreshes the properties of the package and all its methods and method parameters.  Refreshes
        ///the properties of the package body if it exists.
        /// </summary>
        ///<exception cref="InvalidOperationException">Occurs if property Name of its Schema in unknown.</exception>
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. 
        ///All exceptions will have 
        /// errCode as follows:
        ///ErrorCodes.PACKAGE_OPTION_INVALID                   PackageOption was invalid<br></br>
        ///ErrorCodes.OBJECT_DELETED                        Oracle object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///</exception >
        public void RefreshAllProperties()
        {
            CheckInitializedOnly();

            try
            {
                SrcTypeHelper.GetBasicPropertiesFromDB(this, SchemaObjectType.Package);

                // The body is refreshed along with its source, but only if a body exists.
                FetchPackageBody();
                if(m_pkgBody != null)
                {
                    m_pkgBody.FetchSource();
                }

                // Loads methods together with their parameters. The count is then taken from the
                // collection just loaded.
                GetAllMethodDetails();

                m_methodCount = m_methodCollection.Count;

                FetchDebugFlags(SchemaObjectType.Package);
                FetchSourceFromDB();
            }
            catch(OracleException dbexcp)
            {
                throw new OmoException(dbexcp);
            }
        }

        /// <summary>
        ///Drop a Package
        ///
        ///Drops a Package.
        /// </summary>
        ///<param name="appendSchemaName">Indicates whether schemaname should be appended over the SQL query or not</param>
        ///<exception cref="InvalidOperationException">Occurs if property Name of its Schema in unknown.</exception>
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. 
        ///All exceptions will have 
        /// errCode as follows:
        ///ErrorCodes.OBJECT_DELETED                        Oracle object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///ErrorCodes.USER_ID_HAS_BEEN_DELETED              User id has been deleted<br></br>
        ///</exception >
        public void Drop( bool appendSchemaName)
        {
            if(!m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            CheckInitializedForParent();

            // Keep the prior internal state so it can be restored if the DROP fails.
            InternalObjectState state  = m_internalState;
            // The object is marked Dropped before the statement runs.
            SaveDBAttributes(InternalObjectState.Dropped);
            String szSql = m_srcBaseSQLGenerator.GetDropSQL(SchemaObjectType.Package, true, this, appendSchemaName);
            
            try
            { 
                Utils.ExecuteNonQuery(m_conn, szSql, null,false);
                // After a successful DROP, the package is detached from its schema without
                // throwing, and so is its body if one was loaded.
                m_status = Status.Invalid;
                ObjectNotExists(false);
                if(m_pkgBody != null)
                    m_pkgBody.ObjectNotExists(false);

            }
            catch(OracleException dbexcp)
            {
                // The statement failed, so the state saved before the DROP is put back.
                m_internalState = state;
                throw new OmoException(dbexcp);
            }
        }
        
        ///<summary>
        ///Return baseSQL part of generated SQL
        ///</summary>
        ///<param name="eCompileOpt">Option defines Package or Package body</param>
        ///<param name="appendSchemaName">Indicates whether schemaname should be appended over the SQL query or not</param>
        ///<returns>A string containing the procedural SQL to be executed for a Compile action.
        ///When executed, the SQL is the equivalent of IntelliSense" ddl for this object, with 
        ///optional modifications based on the parameters to this method.</returns>
        ///<exception cref="InvalidOperationException">Occurs if property Name of its Schema in unknown.</exception>
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. 
        ///All exceptions will have 
        /// errCode as follows:
        ///ErrorCodes.PACKAGE_OPTION_INVALID                   PackageOption was invalid<br></br>
        ///ErrorCodes.OBJECT_DELETED                        Oracle object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///ErrorCodes.OMO_INTERNAL_ERR                      Oracle internal error<br></br>
        ///</exception >
        public string GetCompileSQL(PackageOption eCompileOpt, bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            // PackageOption.Package maps to TypeDDLOption.Type. Any other value is treated as an
            // internal error.
            switch(eCompileOpt)
            {
                case PackageOption.Body:
                    return m_srcBaseSQLGenerator.GetCompileSQL(SchemaObjectType.Package, TypeDDLOption.Body, false, 
                            this, null, appendSchemaName);
                case PackageOption.Specification:
                    return m_srcBaseSQLGenerator.GetCompileSQL(SchemaObjectType.Package, TypeDDLOption.Specification, false, 
                            this, null, appendSchemaName);
                case PackageOption.Package:
                    return m_srcBaseSQLGenerator.GetCompileSQL(SchemaObjectType.Package, TypeDDLOption.Type, false, 
                                this, null, appendSchemaName);
                default:
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);				
            }

        }        

        ///<summary>
        ///Return baseSQL part of generated SQL
        ///</summary>
        ///<param name="appendSchemaName">Indicates whether schemaname should be appended over the SQL query or not</param>
        ///<returns>A string containing the procedural SQL to be executed for a Drop action.
        ///When executed, the SQL is the equivalent of IntelliSense" ddl for this object, with 
        ///optional modifications based on the parameters to this method.</returns>
        ///<exception cref="InvalidOperationException">Occurs if property Name of its Schema in unknown.</exception>
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. 
        ///All exceptions will have 
        /// errCode as follows:
        ///ErrorCodes.OBJECT_DELETED                        Oracle object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///</exception >
        public string GetDropSQL( bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_srcBaseSQLGenerator.GetDropSQL(SchemaObjectType.Package, false, this, appendSchemaName);
        }

        public override void Initialize()
        {
            // A New object has nothing in the database to initialize from.
            if(m_state == ObjectState.NotInDatabase)
            {
                throw new InvalidOperationException();
            }
            // Repeated calls do nothing.
            if(m_isInitialized == true)
            {
                return;
            }
            m_isInitialized = true;            
        }
    
        protected override String GetCreateSQLInternal(bool useProperties, bool appendSchemaName)
        {
            return m_srcBaseSQLGenerator.GetCreatePackageSpecSQL(this, false, false, useProperties, appendSchemaName);
        }

        protected override String GetCreateOrReplaceSQLInternal(bool useProperties, bool appendSchemaName)
        {
            // When an existing package is regenerated from its properties, its methods are loaded
            // first so the SQL is built from the full method list.
            if(useProperties && !m_isMethodsFetched && ObjectState.InDatabase == m_state)
            {
                GetAllMethodDetails();
            }
            return m_srcBaseSQLGenerator.GetCreatePackageSpecSQL(this, true, false, useProperties, appendSchemaName);
        }


        /// <summary>
        ///Create or replace a Package
        ///
        ///Creates a new Package, or replaces an existing Package.
        /// </summary>
        ///<param name="useProperties">Indicates whether user wants to use properties of this object in the SQL</param>
        ///<param name="replace">Indicates whether the add operation should do a replace(CREATE OR REPLACE) or not</param>
        ///<param name="wrapped">Indicates whether the object is to be wrapped or not</param>
        ///<param name="appendSchemaName">Indicates whether schemaname should be appended over the SQL query or not</param>
        ///<exception cref="InvalidOperationException">Occurs if property Name of its Schema in unknown.</exception>
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. 
        ///All exceptions will have 
        /// errCode as follows:
        ///ErrorCodes.OBJECT_DELETED                        Oracle object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///ErrorCodes.USER_ID_HAS_BEEN_DELETED              User id has been deleted<br></br>
        ///ErrorCodes.OMO_INTERNAL_ERR                   exec of procedure failed<br></br>
        ///</exception >
        protected override bool CreateOrReplace(bool useProperties, bool replace, bool wrapped, bool appendSchemaName)
        {
            try
            {
                ReInitErrorCollection();  
                // Overload numbers must be assigned before the SQL is generated, because the SQL
                // is built from the method collection.
                SetOverloadNumbers();
                
                // Same rule as GetCreateOrReplaceSQLInternal: for a replace of an existing package
                // that uses properties, methods are loaded first.
                if(replace && useProperties && !m_isMethodsFetched && ObjectState.InDatabase == m_state)
                {
                    GetAllMethodDetails();
                }

                String sql = m_srcBaseSQLGenerator.GetCreatePackageSpecSQL(this, replace, true, useProperties, appendSchemaName);
                // In the wrapped case, the text passed on below and stored in SourceText is the
                // wrapped text.
                if(wrapped)
                    sql = SrcTypeHelper.GetWrappedTextAndCreate(sql, m_conn);
                InitAndGetOracleCommand.CommandText = sql;
                Utils.ExecuteNonQuery(InitAndGetOracleCommand);

                if(replace && (useProperties || wrapped))
                    SourceText = sql.Substring("CREATE OR REPLACE ".Length, sql.Length - "CREATE OR REPLACE ".Length);
                else if(useProperties || wrapped)
                    SourceText = sql.Substring("CREATE ".Length, sql.Length - "CREATE ".Length);
               
                // The parent is expected to be a Schema. The package is registered or replaced
                // there once the statement has succeeded.
                Schema owner = m_parent as Schema;
                owner.AddOrReplaceDBObject(this, SchemaObjectType.Package);
                // Compilation warnings leave the package Invalid. The method returns false in that
                // case.
                if(!m_gotWarnings )
                    m_status = Status.Valid;
                else
                    m_status = Status.Invalid;
                ObjectExists();
                // The methods in the collection are the ones just created, so they are marked
                // existing. Their return value and parameters count as fetched only when the
                // compile was clean.
                if(useProperties)
                {
                    foreach(PackageMethod method in m_methodCollection)
                    {
                        method.ObjectExists(true);
                        if (!m_gotWarnings)
                        {
                            method.RetrievedReturnValue = true;
                            method.m_bParametersFetched = true;
                        }
                    }
                    m_isMethodsFetched = true;
                }
                return !m_gotWarnings;
            }
            catch(OracleException dbe)
            {
                throw new OmoException(dbe);
            }
            
        }

        private void ExtractMethodInformation(OracleDataReader reader, bool bFillMethodParams)
        {
            string methodName = String.Empty;
            object nameValue = reader["OBJECT_NAME"];
            // A row without a method name cannot be attached to anything, so it is treated as an
            // internal error.
            if(!(nameValue is DBNull))
                methodName = (string) nameValue;
            else
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            object overloadValue = reader["OVERLOAD"];
            // A NULL overload becomes the empty string, which is what a method that is not
            // overloaded matches on.
            string overload = overloadValue is DBNull ? String.Empty : overloadValue as string;

            // Matching is by exact name and overload. A row with no match creates a method that is
            // added only after it has been filled in.
            PackageMethod method = FindMethodInCollection(methodName, overload);
            bool isNewMethod = false;
            if(method == null)
            {
                method = new PackageMethod(this);
                method.Name = OmoObject.AddQuotes(methodName);
                method.Overload = overload;
                isNewMethod = true;
            }

            // One reader row is read per argument, so the same method arrives several times and is
            // found again by name and overload. SEQUENCE 0 means a procedure. SEQUENCE 1 with
            // POSITION 0 means a function, because position 0 is the return slot. Rows with any
            // other sequence leave MethodType as already set.
            decimal sequence = (decimal) reader["SEQUENCE"];
            if(sequence == 0)
                method.MethodType = MethodType.Procedure;
            else if(sequence == 1)
                method.MethodType = ((decimal) reader["POSITION"] == 0) ? MethodType.Function : MethodType.Procedure;

            if(bFillMethodParams)
            {
                method.StartFetchingParameters();
                MethodBase.ReadParameterDetails(reader, method.m_retValue, method.m_paramColl, m_conn, method);
                method.DoneFetchingParameters();
            }
            // Marking the method as existing takes it out of the Dropped state set before the
            // read. Methods that are never marked here are the ones RemoveObjects discards
            // afterwards.
            method.ObjectExists(false);
            if(isNewMethod)
                m_methodCollection.Add(method);
        }


        /// <summary>
        /// Loads methods for many packages at once, without their parameters.
        /// </summary>
        static internal bool BatchInitialize(Hashtable hPackages, Connection conn, bool useOnlySchemas)
        {
            return BatchUpdate(hPackages, conn, false/*Initialize*/, useOnlySchemas);
        }

        /// <summary>
        /// Reloads methods with their parameters, the spec source, and the body with its source,
        /// for many packages at once.
        /// </summary>
        static internal bool BatchRefresh(Hashtable hPackages, Connection conn, bool useOnlySchemas)
        {
            return BatchUpdate(hPackages, conn, true/*Refresh*/, useOnlySchemas);
        }


        private static bool BatchUpdate(Hashtable hPackages, Connection conn, 
                                     bool refresh, bool useOnlySchemas)
        {
            // An empty batch returns at once and runs no query.
            if(hPackages.Count <= 0)
                return true;

            OracleDataReader reader = null;
            try
            {
                //***********************************************
                // Step 1 : De-attach all objects from collections
                //***********************************************
                Hashtable               schemaTableMap = new Hashtable(20);
                Package                 pkg            = null;
                
                foreach(Package pkg1 in hPackages.Values)   
                {
                    pkg = pkg1;
                    // Step 1 marks every method as Dropped so that only methods seen again in the
                    // result set survive the removal step. Parameters are marked only on refresh,
                    // because the initialize query does not read parameters.
                    pkg.m_methodCollection.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
                    if(refresh)
                    {
                        foreach(PackageMethod mtd in pkg.m_methodCollection)
                           mtd.m_paramColl.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
                    }
                    
                    // Groups package names by owner schema. completeBatchWhereClause builds the
                    // filter and bind values from this map.
                    if(!schemaTableMap.ContainsKey(pkg.m_ownerSchema))
                        schemaTableMap[pkg.m_ownerSchema] = new ArrayList(20);
                    ((ArrayList)schemaTableMap[pkg.m_ownerSchema]).Add(pkg.m_name);
                }

                string       pkgSchemaName     = String.Empty;
                string       pkgName           = String.Empty;                    
                pkg                            = null;

                //************************************************
                // Step 2 : Get Method details
                //************************************************
                if(!refresh)    // Initialize
                {                    
                    StringBuilder    whereCls = new StringBuilder(256);                    
                    ArrayList        bindVariableList = new ArrayList(30);

                    // Each query names owner and object columns differently, so a separate where
                    // clause and bind list are built for each of them.
                    Utils.completeBatchWhereClause(whereCls, "AA.OWNER", "PACKAGE_NAME",
                                    schemaTableMap, bindVariableList, useOnlySchemas);
                    string sqlIds = SrcTypeSQLContainer.GetAllPkgMethodBasicDetailsSQL(conn.DBVersion,true);
                    // The generated clause replaces the placeholder, and the names themselves
                    // travel as bind values.
                    sqlIds = sqlIds.Replace("<WHERECLSMARKER>" ,whereCls.ToString());
                    reader = Utils.Execute(conn,sqlIds,bindVariableList,true);
                    
                    while(reader.Read())
                    {
                        pkgSchemaName = (string) reader["OWNER"];
                        pkgName = (string) reader["NAME"];
                        // hPackages is looked up by "OWNER.NAME", so callers must key it that way.
                        // Rows for packages that are not in the batch are skipped.
                        pkg = hPackages[pkgSchemaName + "." + pkgName] as Package;
                        if(pkg != null)
                            pkg.ExtractMethodInformation(reader, false);
                    }
                }
                else            // Refresh
                {
                    StringBuilder    whereClause_1 = new StringBuilder(256);                    
                    ArrayList        bindVaraibleList_1 = new ArrayList(30);
                    Utils.completeBatchWhereClause(whereClause_1, "AA.OWNER", "PACKAGE_NAME",
                        schemaTableMap, bindVaraibleList_1, useOnlySchemas);

                    // Uses the OWNER/NAME columns of the package source query.
                    StringBuilder   whereClause_3 = new StringBuilder(256);
                    ArrayList       bindVaraibleList_3 = new ArrayList(30);
                    Utils.completeBatchWhereClause(whereClause_3, "OWNER", "NAME",
                        schemaTableMap, bindVaraibleList_3, useOnlySchemas);

                    // Uses the AO.OWNER/AO.OBJECT_NAME columns of the body properties query.
                    StringBuilder   whereClause_4 = new StringBuilder(256);
                    ArrayList       bindVaraibleList_4 = new ArrayList(30);
                    Utils.completeBatchWhereClause(whereClause_4, "AO.OWNER", "AO.OBJECT_NAME",
                        schemaTableMap, bindVaraibleList_4, useOnlySchemas);
            
                    // Get the package and its method details
                    string sqlIds = SrcTypeSQLContainer.GetAllPkgMethodDetailsSQL(conn.DBVersion,true);
                    sqlIds = sqlIds.Replace("<WHERECLSMARKER>" ,whereClause_1.ToString());
                    
                    reader = Utils.Execute(conn
                    ,sqlIds
                    ,bindVaraibleList_1 ,true);

                    while(reader.Read())
                    {
                        pkgSchemaName = (string) reader["OWNER"];
                        pkgName = (string) reader["NAME"];
                        pkg = hPackages[pkgSchemaName + "." + pkgName] as Package;                        
                        if(pkg != null)
                            pkg.ExtractMethodInformation(reader, true);
                    }
                    // close the data reader that was opened to Get Method Info
                    if(reader != null) {reader.Dispose();reader = null;}

                    //*****************************************
                    // Get the source of the package
                    //*****************************************
                    string   pkgOrDbtSourceSelectSQL = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, 
                                                            SchemaObjectType.Package, true);
                    pkgOrDbtSourceSelectSQL =pkgOrDbtSourceSelectSQL.Replace("<WHERECLSMARKER>" , 
                                                                whereClause_3.ToString());
                    
                    // The TYPE bind is appended after the name binds, which selects source rows of
                    // type Package.
                    bindVaraibleList_3.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, 
                                                Utils.GetSchemaObjectType(SchemaObjectType.Package),
                                                ParameterDirection.Input));
                    SrcTypeHelper.GetBatchSourceFromDB(hPackages, pkgOrDbtSourceSelectSQL, conn, 
                                        SchemaObjectType.Package, bindVaraibleList_3);
                    //*****************************************
                    // Get package body information if it exists
                    //*****************************************                    
                    string pbodyBasicDetailsSQL = SrcTypeSQLContainer.
                                    GetBasicPropertiesSQL(conn.DBVersion, SchemaObjectType.PackageBody, true);
                    pbodyBasicDetailsSQL = pbodyBasicDetailsSQL.Replace("<WHERECLSMARKER>" , whereClause_4.ToString());

                    bindVaraibleList_4.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, 
                                                    Utils.GetSchemaObjectType(SchemaObjectType.PackageBody),
                                                    ParameterDirection.Input));
                    // Each earlier reader is disposed and set to null before the next one is
                    // opened, so the finally block only ever closes the current reader.
                    reader = Utils.Execute(conn,pbodyBasicDetailsSQL,bindVaraibleList_4,true);							

                    // Collects only the bodies found in the database, keyed "OWNER.NAME", so that
                    // body source is fetched just for those.
                    Hashtable hptmp = new Hashtable(hPackages.Count);
                    Package pkg2 = null; 
                    PackageBody pbody = null;

                    while(reader.Read())
                    {
                        pkgSchemaName = (string) reader["OWNER"];
                        pkgName = (string) reader["NAME"];
                        pkg2 = hPackages[String.Format("{0}.{1}",pkgSchemaName,pkgName)] as Package;
                        if(pkg2 != null)
                        {
                            // An existing body object is reused so that references callers already
                            // hold stay current.
                            if(pkg2.m_pkgBody == null)
                            {
                                pbody = new PackageBody(pkg2.ParentSchema);
                                pbody.m_ownerSchema = pkgSchemaName;
                                pbody.m_name = pkgName;
                                pkg2.m_pkgBody = pbody;
                            }
                            else
                                pbody = pkg2.m_pkgBody;
                            
                            pbody.ReadBasicProperties(reader);
                            pbody.ObjectExists();
                            hptmp[String.Format("{0}.{1}",pbody.m_ownerSchema,pbody.m_name)] = pbody;
                        }
                    }
                    // Get the source of the package Body if it exists
                    if(reader != null) {reader.Dispose(); reader = null;}
                    foreach(Package pkg3 in hPackages.Values)
                    {
                        if(pkg3.m_pkgBody != null && !hptmp.ContainsValue(pkg3.m_pkgBody))
                            pkg3.m_pkgBody = null;
                    }
                    // bindVaraibleList_3 already ends with the Package TYPE bind, so a fresh
                    // clause and list are built before the PackageBody TYPE bind is appended.
                    whereClause_3 = new StringBuilder(256);
                    bindVaraibleList_3 = new ArrayList(30);
                    Utils.completeBatchWhereClause(whereClause_3, "OWNER", "NAME",
                        schemaTableMap, bindVaraibleList_3, useOnlySchemas);
                    pkgOrDbtSourceSelectSQL = SrcTypeSQLContainer.GetSourceSQL(conn.DBVersion, 
                                                            SchemaObjectType.PackageBody, true);
                    pkgOrDbtSourceSelectSQL =pkgOrDbtSourceSelectSQL.Replace("<WHERECLSMARKER>" , 
                                                                whereClause_3.ToString());
                    
                    bindVaraibleList_3.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, 
                                                Utils.GetSchemaObjectType(SchemaObjectType.PackageBody),
                                                ParameterDirection.Input));
                    
                    SrcTypeHelper.GetBatchSourceFromDB(hptmp, pkgOrDbtSourceSelectSQL, conn, 
                                            SchemaObjectType.PackageBody, bindVaraibleList_3);
                }                
                
                //************************************************
                // Step : Remove all objects that are in the dropped collection.
                // Update state of it's child objects
                //************************************************                
                pkg = null;
                
                foreach(Package pkg2 in hPackages.Values)
                {
                    pkg = pkg2;
                    // Removes every method that no row re-attached, that is, methods no longer in
                    // the database.
                    pkg.m_methodCollection.RemoveObjects(InternalObjectState.Dropped);
                    if(refresh)
                    {
                        foreach(PackageMethod mtd in pkg.m_methodCollection)
                        {
                           mtd.m_paramColl.RemoveObjects(InternalObjectState.Dropped,true);
                           // On refresh, parameters came in with the methods, so they count as
                           // fetched.
                           mtd.m_bParametersFetched = true;
                        }
                        // The body lookup has run for every package in the batch, whether or not a
                        // body row came back.
                        pkg.m_bPkgBodyFetched = true;
                    }
                    else
                    {
                        foreach(PackageMethod mtd in pkg.m_methodCollection)
                        {
                            // Initialize reads no parameters, so the flag is cleared and
                            // parameters load lazily on first access.
                            mtd.m_bParametersFetched = false;
                        }
                    }
                    // Every package in the batch is marked initialized and fetched, including one
                    // that returned no rows. Such a package ends with an empty method collection
                    // and a count of 0.
                    pkg.m_isInitialized = true;   
                    pkg.m_methodCount = pkg.m_methodCollection.Count;
                    pkg.m_isMethodsFetched = true;
                }
                return true;
            }
            catch(OracleException dboe)
            {
                throw new OmoException(dboe);
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        protected override void FetchErrorsFromDB()
        {
            m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_name, SchemaObjectType.Package,
                                                           m_ownerSchema, true/*caching*/);
        }
        protected override void FetchSourceFromDB()
        {
            SrcTypeHelper.GetSourceFromDB(this, SchemaObjectType.Package);            
        }

        private void GetAllMethodBasicDetails()
        {
            OracleDataReader reader = null;
            try
            {
                reader =  SrcTypeHelper.ExecuteQueryForSrcTypes(
                                SrcTypeSQLContainer.GetAllPkgMethodBasicDetailsSQL(m_conn.DBVersion, false) , 
                                m_name , m_ownerSchema, SchemaObjectType.Package, m_conn, false, false);
                
                // Attach only if the method is found in the DB.  We want to get rid of the dropped
                // ones.
                m_methodCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                while(reader.Read())
                {
                    ExtractMethodInformation(reader, false);
                }                
                // Discards methods that no longer exist in the database.
                m_methodCollection.RemoveObjects(InternalObjectState.Dropped);
                m_methodCount = m_methodCollection.Count;
                m_isMethodsFetched = true;
            }
            catch(OracleException dbexcp)
            {
                throw new OmoException(dbexcp);
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }
        
        // This method gets method information along with their type, overload and parameter
        // details.
        private void GetAllMethodDetails()
        {
            OracleDataReader reader = null;
            try
            {
                reader =  SrcTypeHelper.ExecuteQueryForSrcTypes(
                    SrcTypeSQLContainer.GetAllPkgMethodDetailsSQL(m_conn.DBVersion, false) , 
                    m_name , m_ownerSchema, SchemaObjectType.Package, m_conn, false, false);

                // Attach only if the method is found in the DB.  We want to get rid of the dropped
                // ones.
                m_methodCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                while(reader.Read())
                {
                    ExtractMethodInformation(reader, true);
                }                
                // Discards methods that no longer exist in the database. Their parameters were
                // read row by row in ExtractMethodInformation.
                m_methodCollection.RemoveObjects(InternalObjectState.Dropped);
                m_methodCount = m_methodCollection.Count;
                m_isMethodsFetched = true;
            }
            catch(OracleException dbexcp)
            {
                throw new OmoException(dbexcp);
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        private void Init()
        {        
            m_authID = AuthID.Definer;   
			m_methodCount = 0;
            m_isMethodsFetched = false;
            // The method collection follows the connection's case setting.
            m_methodCollection = new PackageMethodCollection(m_conn.PreserveCase);
            m_pkgBody = null;
            m_bPkgBodyFetched = false;
        }
        protected internal override void InitAttributes()
        {
            base.InitAttributes();
        }
        ///<summary>
        ///Method count
        ///
        ///Retrieves the number of methods that this package exposes.
        ///Just a count of the methods - no other information about the methods is obtained.
        ///</summary>
        ///<exception cref="InvalidOperationException">Occurs if object is uninitialized and database is unavailable</exception> 
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. All exceptions will have errCode as follows<br></br>
        ///ErrorCodes.OBJECT_DELETED                        Object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///ErrorCodes.OBJECTTYPE_ERROR                      Millennium error - Wrong type<br></br>
        ///ErrorCodes.OSQL_ERROR                            Millennium error - SQL operation failed<br></br>
        ///</exception >
        public int MethodCount
        {
            get
            {
                // Lazy loading applies only to objects that are in the database. For a new object,
                // the locally held count is returned unchanged.
                if(ObjectState.InDatabase == m_state)
                {
                    if(!m_isInitialized)
                        throw new InvalidOperationException();

                    if(!m_isMethodsFetched)
                    {
                        // The count needs only the basic method rows, not the parameters.
                        GetAllMethodBasicDetails();
                    }
                }
                return m_methodCount;
            }
        }

        ///<summary>
        ///Access rights of calling user (whether user or definer of package)
        ///</summary>
        public AuthID AuthenticationID
        {
            get
            {
                CheckInitializedIfInDB();
                return m_authID;
            }
            set
            {
                CheckInitializedIfInDB();
                m_authID = value;
            }
        }
        ///<summary>
        ///Returns the package body to this Package object
        ///</summary>
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. All exceptions will have errCode as follows<br></br>
        ///ErrorCodes.OBJECT_DELETED                        Object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///ErrorCodes.OBJECTTYPE_ERROR                      Millennium error - Wrong type<br></br>
        ///ErrorCodes.OSQL_ERROR                            Millennium error - SQL operation failed<br></br>
        ///</exception >
        ///<exception cref="InvalidOperationException">Occurs if object is uninitialized and database is unavailable</exception> 
        public PackageBody Body
        {
            get
            {
                // For an object in the database, the body is fetched once. The result can be null
                // when no body exists.
                if(ObjectState.InDatabase == m_state)
                {
                    if(!m_isInitialized)
                        throw new InvalidOperationException();

                    if(!m_bPkgBodyFetched)
                    {
                        FetchPackageBody();
                    }
                }
                return m_pkgBody;
            }
        }

        ///<summary>Gets the PackageMethodCollection object</summary>
        ///<exception cref="InvalidOperationException">Occurs if object is uninitialized and database is unavailable</exception> 
        ///<exception cref="OmoException">Thrown when an Oracle error occurs. All exceptions will have errCode as follows<br></br>
        ///ErrorCodes.OBJECT_DELETED                        Object was deleted<br></br>
        ///ErrorCodes.DB_ERROR                              Underlying provider threw error<br></br>
        ///ErrorCodes.OBJECTTYPE_ERROR                      Millennium error - Wrong type<br></br>
        ///ErrorCodes.OSQL_ERROR                            Millennium error - SQL operation failed<br></br>
        ///</exception >
        ///<seealso cref="Oracle.Management.Omo.PackageMethodCollection">PackageMethodCollection</seealso>
        public PackageMethodCollection Methods
        {
            get
            {
                // Methods are loaded without parameters here. Parameters load separately, per
                // method.
                if(ObjectState.InDatabase == m_state)
                {
                    if(!m_isInitialized)
                        throw new InvalidOperationException();

                    if(!m_isMethodsFetched)
                    {
                        GetAllMethodBasicDetails();
                    }
                }
                return m_methodCollection;
            }
        }

        internal override void ObjectNotExists(bool throwException)
        {
            // Clears cached state first, then detaches from the schema. Throwing is optional, so
            // Drop can detach quietly.
            ReInitialize();
            ((Schema)m_parent).RemoveDBObject(this, SchemaObjectType.Package);
            if(throwException)
            {
                // The error carries the qualified owner.name of the missing package.
                string[] args = new string[]{Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true)};
                throw new OmoException(ErrRes.OBJECT_DELETED, args);
            }
        }

        
        private void SetMethodCount(int count)
        {
            m_methodCount = count;
        }

        /// <summary>
        /// Linear search with an exact string comparison. Returns the first match, or null if there
        /// is none.
        /// </summary>
        internal PackageMethod FindMethodInCollection(string methodName, string overload)
        {
            PackageMethod method=null;
            foreach(PackageMethod pm in m_methodCollection)
            {
                if(pm.Name == methodName && pm.Overload == overload)
                {
                    method = pm;
                    break;
                }
            }
            return method;
        }

        internal override void ReInitialize()
        {
            base.ReInitialize();
            // Forces methods to be reloaded on next access. Each method also resets its own state.
            m_isMethodsFetched = false;
            foreach(PackageMethod m in m_methodCollection)
            {
                m.ReInitialize();
            }
        }

        /// <summary>
        /// Numbers methods that share a name before the spec SQL is generated. The first method
        /// seen with a name counts as 1. Each later New method with that name gets the next number.
        /// Later methods that are not New keep their overload and do not advance the count. For
        /// example, three New methods named P with an empty overload end up as "1", "2" and "3".
        /// </summary>
        private void SetOverloadNumbers()
        {
            Hashtable  names = new Hashtable();
            int overloadnum;
            foreach(PackageMethod pm in m_methodCollection)
            {
                if(names.ContainsKey(pm.Name))
                {
                    if(pm.m_internalState == InternalObjectState.New)
                    {
                        overloadnum = (int)names[pm.Name] + 1;
                        pm.Overload = overloadnum.ToString();
                        names[pm.Name] = overloadnum;
                    }
                }
                else
                    names[pm.Name] = 1;
            }
            
            // For any name used more than once, the method still carrying an empty overload is the
            // first one, and it becomes "1". If no method with that name has an empty overload,
            // the lookup returns null and OMO_INTERNAL_ERR is thrown.
            foreach(DictionaryEntry pm in names)
            {
                if((int)pm.Value > 1)
                {
                    PackageMethod m = FindMethodInCollection((string)pm.Key,"");
                    if(m != null)
                        m.Overload = "1";
                    else
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR,null);
                }
            }
            
        }
        protected override SchemaObjectType GiveMyType()
        {
            return SchemaObjectType.Package;
        }
        protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
        {
            // Clears every fetched flag, down to methods and the body, so that the next access
            // queries again.
            m_isMethodsFetched = false;
            foreach(PackageMethod m in m_methodCollection)
            {
                m.MarkChildObjectsAsNotFetched(fromConnection);
            }
            m_bPkgBodyFetched = false;
            if (m_pkgBody != null)
                m_pkgBody.MarkChildObjectsAsNotFetched(fromConnection);
            base.MarkChildObjectsAsNotFetched(fromConnection);
        }
    }
}
