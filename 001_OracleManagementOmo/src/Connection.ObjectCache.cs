using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class contains information about the database connection of a given OMO session.
    /// Information about the connected database may be retrieved from this object. 
    /// </summary>
    /// <remarks>
    /// This class provides you with a facility to monitor the current user session
    /// </remarks>
    /// <example>Following code shows how to perform operations using <B>Connection</B> object.
    /// <code>
    /// using System;
    /// using Oracle.Management.Omo;
    /// 
    /// class Omo_Connection
    /// {
    ///     static void Main(string[] args)
    ///         {
    ///         try
    ///             {
    ///             // create a new OMO Connection object to retrieve information about the connection.
    ///             Connection conn = new Connection();
    ///             conn.DataSource = "OMODB";
    ///             conn.UserId = "test";
    ///             conn.Password = "test";
    ///             conn.Connect();
    ///             
    ///             // print the list of Users in this session
    ///             System.Collections.ICollection objTopLevels;
    ///             objTopLevels = conn.Users;
    ///             
    ///             if (objTopLevels != null)
    ///                 {
    ///                 Console.WriteLine("Retrieving users.");
    ///                 
    ///                 // Indempotent Fetch. 
    ///                 Connection.DummyBatchInitialize(objTopLevels);
    ///             
    ///                 int numberOfUsers = 0;
    ///             
    ///                 foreach (User topLevel in objTopLevels)
    ///                     {
    ///                     if (topLevel.State == ObjectState.InDatabase)
    ///                         {
    ///                         Console.WriteLine(topLevel.GetQualifiedName());
    ///                         ++numberOfUsers;
    ///                         }
    ///                     }
    ///                 Console.WriteLine("Number of users: " + numberOfUsers);
    ///                 }
    ///             else
    ///                 {
    ///                 Console.WriteLine("There are no users.");
    ///                 }
    ///             conn.Disconnect();
    ///             }
    ///         catch (OmoException exc)
    ///             {
    ///             Console.WriteLine("Oracle Error : {0}", exc.Message);
    ///             if (exc.HasInnerException)
    ///                 {
    ///                 Console.WriteLine("Inner Exception : {0}", exc.GetInnerException().Message);
    ///                 }
    ///             }
    ///         catch (System.Exception exc)
    ///             {
    ///             Console.WriteLine("Other Error : {0}", exc.Message);
    ///             }
    ///         }
    /// }
    /// </code>
    /// </example>
    /// 
    public partial class Connection : OmoObject
    {
        /// <summary>
        /// Cancels the transaction on this instance of the database connection.
        /// </summary>
        /// <remark>
        /// Cancels the transaction on this instance of the database connection. if the connection is being executed, the transaction will be cancelled
        /// </remark>        
        public void Cancel()
        {
            // Nothing happens when there is no connection or it is not open.
            if ( (m_Connection != null) && (m_Connection.State == System.Data.ConnectionState.Open))
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = m_Connection;
                cmd.Cancel();
                cmd.Dispose();

            }
        }

        /// <summary>
        /// Checks the Database if a specific Schema object exists in Database
        /// </summary>
        /// <remarks>
        /// Checks the Database if a specific <see cref="SchemaObject">Schema Object</see> exists in Database
        /// Note: This method may not apply to all the different type
        /// of Schema Objects.
        /// <para>
        /// This method hits the Database every time it is called.
        /// To get the latest status of object's existence in Database, refresh the Object State using
        /// <see cref="Refresh">OmoObject.Refresh</see> API of the Schema Object
        /// </para>        
         /// </remarks>
        /// <param name="objOwnerWithoutQuotes">
        /// Schema to which object belongs.
        /// Specify object owner without quotes.
        /// </param>
        /// <param name="objNameWithoutQuotes">
        /// Name of the Object
        /// Specify object name without quotes.
        /// </param>
        /// <param name="typeOfObject">
        /// One of the following values of <see cref="SchemaObjectType">SchemaObjectType</see> enum
        /// are expected in this Parameter
        /// <para>
        /// <see cref="SchemaObjectType.Table">SchemaObjectType.Table</see>
        /// </para>
        /// <para>
        /// <see cref="SchemaObjectType.View">SchemaObjectType.View</see>
        /// </para>
        /// <para>
        /// <see cref="SchemaObjectType.StoredProcedure">SchemaObjectType.StoredProcedure</see>
        /// </para>
        /// </param>
        /// <returns> True, if Object exists in Database </returns>
        /// <value></value>
        /// <example>
        /// This example demonstrates how to check if Object exists in Database.
        /// <code>
        /// Connection dbConn;
        /// ..
        /// ..
        /// ..
        /// bool result;
        /// // Check if Object x exists in Database
        /// result = dbConn.CheckObjectExistanceInDB( "HR", "TestTable", SchemaObjectType.Table );
        /// if ( result == true )
        ///     OR
        /// if ( dbConn.CheckObjectExistanceInDB( "HR", "SalesView", SchemaObjectType.View ))
        /// </code>
        /// </example>
        public bool CheckObjectExistanceInDB(string objOwnerWithoutQuotes, string objNameWithoutQuotes, SchemaObjectType typeOfObject)
        {
            // Existence can only be checked after the connection has been initialized.
            if(!m_isInitialized)
            {
                throw new InvalidOperationException();
            }

            String tmpSql = ConnectionSQLContainer.GetObjectExistenceSQL(m_dbVersion);
            OracleDataReader tmpReader = null;
            bool tmpResult = false;
            SchemaObjectType srcType;

            // Any exception while querying leaves the result false, so false covers both an absent
            // object and a query that did not complete.
            try
            {
                // The type is passed as Undefined, so every object with this owner and name comes
                // back. The requested type is compared row by row below.
                tmpReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSql, objNameWithoutQuotes, objOwnerWithoutQuotes,
                                                                    SchemaObjectType.Undefined, this, false, false);

                srcType = SchemaObjectType.Undefined;

                while (tmpReader.Read())
                {
                    srcType = Utils.GetSchemaObjectType((string)tmpReader["OBJECT_TYPE"]);

                    // Object types without a mapping count as Undefined. Passing Undefined as
                    // typeOfObject therefore matches those rows.
                    if ((int)srcType == Utils.ENTRY_NOT_FOUND)
                    {
                        srcType = SchemaObjectType.Undefined;
                    }


                    // True as soon as any returned row has the requested type. Later rows cannot
                    // reset the result.
                    if (typeOfObject == srcType) 
                    {
                        tmpResult = true;
                    } 
                }
            }
            catch
            {
            }
            finally
            {
                if (tmpReader != null)
                {
                    tmpReader.Dispose();
                }
            }
            return tmpResult;
        }



        /// <summary>
        /// Fetches Indempotent results for an OmoObject Collection.
        /// </summary>
        /// <remarks>
        /// Fetches Indempotent results for an OmoObject Collection already
        /// fetched in this Connection object..    
        /// </remarks>
        /// <param name="objColl">
        /// an OmoObject Collection which was fetched in this
        /// object.
        /// </param>
        /// <value></value>
        /// <example>
        /// This example demonstrates how to use DummyBatchInitialize method.
        /// <code>
        /// User tmpUser;
        /// Table tmpTable;
        /// Column tmpCol;
        /// OmoObject[] tmpArr = new OmoObject[2];
        /// 
        /// tmpArr[0] = tmpUser;
        /// tmpArr[1] = tmpTable;
        /// tmpArr[3] = tmpCol;   // ERROR: Column is not at this level. Collection should contain only User or Table.
        /// Connection.DummyBatchInitialize( tmpArr ); // Need not use the return value
        /// Console.WriteLine ( tmpUser.TotalSpace );
        /// Console.WriteLine( tmpUser.Privileges.Length );
        /// </code>
        /// </example>
        public static void DummyBatchInitialize( System.Collections.ICollection objColl)
        {
            // A null collection is ignored.
            if ( objColl == null )
            {
                return ;
            }

            // Each element is cast to OmoObject. An element of any other type throws
            // InvalidCastException partway through the loop.
            foreach ( OmoObject tmp in objColl )
            {
                // Only objects in the database are marked. No query runs here; this method only
                // sets the flag.
                if ( tmp.m_state == ObjectState.InDatabase )
                {
                    // this will work because all the Properties fetchers are
                    // kept together in the OmoObject hierarchy..
                    tmp.m_isInitialized = true;
                }
            }
            return;
        }

        /// <summary>
        /// Fetches Dependencies information in Batch for a given Collection.
        /// </summary>
        /// <param name="arrObjects">
        /// OmoObject Collection for which dependencies are to be Fetched.
        /// </param>
        /// <param name="objType">
        /// Collection's type.
        /// </param>
        /// <param name="conn">
        /// Connection object on which the Collection lies.
        /// </param>
        /// <param name="bRefresh">
        /// If true then refresh the property for all objects in the collection.
        /// </param>
        /// <param name="bUseOnlySchemas">
        /// If this variable is true then the use the Schema from the OmoObject
        /// to eliminate redundancy in the 'where clause' in the SQL query. If it is
        /// false then use the validated cached schemalist for eliminating redundancy
        /// in the where clause.
        /// </param>
        /// <returns>
        /// true if successful, otherwise false.
        /// </returns>
        public static bool FetchDependenciesInBatch(ICollection arrObjects, SchemaObjectType objType,
                                                      Connection conn, bool bRefresh, bool bUseOnlySchemas)
        {
            // arrObjects must not be null. An empty collection returns true without touching the
            // database.
            int objCount = arrObjects.Count;
            if (objCount <= 0)
            {
                return true;
            }

            // L1 Cache of Schema and Name of Objects.
            Hashtable hashTmp = new Hashtable(20);

            ArrayList arlTemp = new ArrayList(objCount);
            string strVal;
            bool bSchemaUse = bUseOnlySchemas;

            // Fill Data Requirement Cache and also an arraylist of Objects.
            foreach (OmoObject tmp in arrObjects)
            {
                if (bRefresh || (tmp.m_objectDependencies == null))
                {
                    // This groups names by owner schema. For example, HR.A, HR.B and SCOTT.C give
                    // {HR: [A, B], SCOTT: [C]}. Only objects that still need dependencies are
                    // added, both here and to arlTemp, so both hold the same set.
                    strVal = tmp.m_ownerSchema;
                    if (!hashTmp.ContainsKey(strVal))
                    {
                        hashTmp[strVal] = new ArrayList(20);
                    }

                    ((ArrayList)hashTmp[strVal]).Add(tmp.m_name);
                    arlTemp.Add(tmp);
                }
                else
                {
                    // If even one object already has its dependencies and no refresh is asked for,
                    // schema-only filtering is turned off for the whole batch, whatever the caller
                    // passed in.
                    bSchemaUse = false;
                }
            }


            // Every object already has its dependencies and no refresh was asked for, so no query
            // is run.
            if (hashTmp.Count <= 0)
            {
                return true; // Empty Data set. or  All are fetched.
            }


            StringBuilder sbBTemp = new StringBuilder(256);
            ArrayList arlOCmdParams = new ArrayList(30);
            Utils.completeBatchWhereClause(sbBTemp, "OWNER",
                                           "NAME",
                                           hashTmp,
                                           arlOCmdParams,
                                           bSchemaUse);

            OracleDataReader r = null;
            String strDependencySQLBatch = ConnectionSQLContainer.GetDependencySQLBatch(conn.DBVersion);

            // Replacing the WhereClause holder
            strDependencySQLBatch = strDependencySQLBatch.Replace( "\"<WHERECLAUSE>\"",
                sbBTemp.ToString());

            // Filling the Cmd Parameters
            arlOCmdParams.Add(new OracleParameter("TYPE",
                                                  OracleDbType.Varchar2,
                                                  Utils.GetSchemaObjectType(objType),
                                                  ParameterDirection.Input));

            try
            {
                r = Utils.Execute(conn, strDependencySQLBatch, 
                                  arlOCmdParams, 
                                  true, 
                                  false, 
                                  (string)null);

                // Rows from the reader are applied only to the objects that were put into the
                // where clause.
                OmoObject.FillObjectCollectionDependencies((OmoObject[])arlTemp.ToArray(typeof(OmoObject)), r);
            }
            catch (OracleException exc)
            {
                // Oracle errors are wrapped in OmoException. Other exceptions pass through
                // unchanged.
                throw new OmoException(exc);
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                    r.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Filter an Object Collection. Return a custom Object depending on the input type.
        /// </summary>
        /// <param name="collToFilter">Source Collection which needs to be filtered
        /// based on the Filter string and Owner.</param>
        /// <param name="ddexObjectType">Type of the output object to be returned.</param>
        /// <param name="strFilter">Filter String.</param>
        /// <param name="strActiveSchema">Owner of the objects which needs to be filtered.</param>
        /// <returns>Return a ICollection type of filtered Objects based on the Ddex Object Type.</returns>
        public System.Collections.ICollection GetFilterdObjects(CollectionBase collToFilter,
                                                                OracleDDEXObjectTypes ddexObjectType,
                                                                string strFilter,
                                                                string strActiveSchema)
        {
            // Only the user type is always filtered. A null filter for any other type returns the
            // caller's collection instance itself, not a copy.
            if ((ddexObjectType != OracleDDEXObjectTypes.OraDDEX_User) && (strFilter == null))
            {
                // if there is no Filtering based on objectType or schema then
                // return the complete collection..

                return collToFilter;
            }

            DataTable dtFilterResults = null;
            int Count = 0;
            if (strFilter != null)
            {
                int qryResults;                

                // Filtering is required base on Schema or objecttype..
                OracleDDEXRestriction[] aryFilterRestriction = null;
                // The owner restriction is added only when an active schema is given. Without it,
                // the category filter applies across all owners.
                if (strActiveSchema != null)
                {
                    aryFilterRestriction = new OracleDDEXRestriction[2];
                    aryFilterRestriction[0] = new
                        OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName,
                        strActiveSchema);
                    aryFilterRestriction[1] = new
                        OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter,
                        strFilter);
                }
                else
                {
                    aryFilterRestriction = new OracleDDEXRestriction[1];
                    aryFilterRestriction[0] = new
                        OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter,
                        strFilter);
                }

                // filter internally is done based on Owner name and Object type..
                this.GetObjects(ddexObjectType, aryFilterRestriction, null,  false, out dtFilterResults, out qryResults);
                Count = dtFilterResults.Rows.Count;
            }

            // The match is decided by count alone. When the filtered row count equals the
            // collection size, the input collection is returned as-is and no per-row lookup is
            // done.
            if ((ddexObjectType != OracleDDEXObjectTypes.OraDDEX_User) &&
                (collToFilter.Count == Count))
            {
                return collToFilter;
            }



            // typecast the return data to custom collection type based on the OracleDDEXObjectType input..
            System.Collections.ICollection retCol = null;


            // declaring variables statically to initlaize only once..
            string refstr = null;
            OmoObject foundObj = null;
            DataRow dtRow = null;

            switch (ddexObjectType)
            {
                case OracleDDEXObjectTypes.OraDDEX_Table:
                    TableCollection tmpTabCol = new TableCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        // The lookup key is the quoted owner and name. For example, OWNER HR and
                        // TABLE_NAME EMPLOYEES give "HR"."EMPLOYEES". Rows with no matching object
                        // in collToFilter are dropped, so the result only ever holds objects
                        // already in the input.
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["TABLE_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpTabCol.Add(foundObj);
                        }
                    }

                    retCol = tmpTabCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_View:
                    ViewCollection tmpViewCol = new ViewCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["VIEW_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpViewCol.Add(foundObj);
                        }
                    }

                    retCol = tmpViewCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Procedure:
                    StoredProcedureCollection tmpSPCol = new StoredProcedureCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["OBJECT_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpSPCol.Add(foundObj);
                        }
                    }

                    retCol = tmpSPCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Function:
                    FunctionCollection tmpFxCol = new FunctionCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["OBJECT_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpFxCol.Add(foundObj);
                        }
                    }

                    retCol = tmpFxCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_User:
                    UserCollection tmpUserCol = new UserCollection(m_preserveCase);

                    if (dtFilterResults != null)
                    {
                        for (int i = 0; i < Count; i++)
                        {
                            // Check if retrieved schema from the database is indeed validate
                            // Some schemas may look like regular schemas but don't have privileges to create anything,
                            // hence, shouldn't be displayed. The cached List only contains the valid schemas..

                            // convert the original string to a Qualified string sothat it can be search by name.
                            dtRow = dtFilterResults.Rows[i];
                            refstr = (string)dtRow["USER_NAME"];

                            // BinarySearch only works if m_includeSchemaList is sorted with the
                            // default string comparer. If the list is not sorted, valid schemas
                            // can be missed and silently left out of the result.
                            if (m_includeSchemaList.BinarySearch(refstr) >= 0)
                            {
                                // retreive the original objects from the out of collection..
                                refstr = string.Format("\"{0}\"", refstr);
                                foundObj = collToFilter.GetByName(refstr);

                                if (foundObj != null)
                                {
                                    tmpUserCol.Add(foundObj);
                                }
                            }
                        }
                    }
                    else
                    {
                        // This branch runs when no filter query was made, that is, when strFilter
                        // is null for users. In that case every user on the include list that also
                        // exists in collToFilter is returned.
                        foreach ( String strUser in m_includeSchemaList )
                        {
                            refstr = string.Format("\"{0}\"", strUser);
                            foundObj = collToFilter.GetByName(refstr);

                            if (foundObj != null)
                            {
                                tmpUserCol.Add(foundObj);
                            }

                        }
                    }

                    retCol = tmpUserCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Role:
                    RoleCollection tmpRoleCol = new RoleCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        // Roles have no owner, so the lookup uses the quoted name alone.
                        refstr = string.Format("\"{0}\"", dtRow["ROLE_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByName(refstr);
                        if (foundObj != null)
                        {
                            tmpRoleCol.Add(foundObj);
                        }
                    }

                    retCol = tmpRoleCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Package:
                    PackageCollection tmpPackageCol = new PackageCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["OBJECT_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpPackageCol.Add(foundObj);
                        }
                    }

                    retCol = tmpPackageCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Synonym:
                    SynonymCollection tmpSynonymCol = new SynonymCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["SYNONYM_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpSynonymCol.Add(foundObj);
                        }
                    }

                    retCol = tmpSynonymCol;
                    break;

                case OracleDDEXObjectTypes.OraDDEX_Sequence:
                    SequenceCollection tmpSeqCol = new SequenceCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["SEQUENCE_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpSeqCol.Add(foundObj);
                        }
                    }

                    retCol = tmpSeqCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_ObjectType:
                    ObjectTypeCollection tmpObjTypCol = new ObjectTypeCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["TYPE_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpObjTypCol.Add(foundObj);
                        }
                    }

                    retCol = tmpObjTypCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_CollectionType:
                    CollectionTypeCollection tmpCollectionTypCol = new CollectionTypeCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["TYPE_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpCollectionTypCol.Add(foundObj);
                        }
                    }

                    retCol = tmpCollectionTypCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_JavaClass:
                    JavaClassCollection tmpJavaClassCol = new JavaClassCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow[Connection.m_Privilegename]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpJavaClassCol.Add(foundObj);
                        }
                    }

                    retCol = tmpJavaClassCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Assembly:
                    AssemblyCollection tmpAssemblyCol = new AssemblyCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow["ASSEMBLY_NAME"]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpAssemblyCol.Add(foundObj);
                        }
                    }

                    retCol = tmpAssemblyCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_XMLSchema:
                    XMLSchemaCollection tmpXMLSchemaCol = new XMLSchemaCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow["OWNER"], dtRow[Connection.m_Privilegename]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpXMLSchemaCol.Add(foundObj);
                        }
                    }

                    retCol = tmpXMLSchemaCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_Queue:
                    QueueCollection tmpQueueCol = new QueueCollection( m_preserveCase );

                    for ( int i = 0; i < Count; i++ )
                    {
                        // Convert the original string to a qualified string so that it can be searched by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow[ "OWNER" ], dtRow[ "QUEUE_NAME" ]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpQueueCol.Add(foundObj);
                        }
                    }

                    retCol = tmpQueueCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_QueueTable:
                    QueueTableCollection tmpQueueTableCol = new QueueTableCollection( m_preserveCase );

                    for ( int i = 0; i < Count; i++ )
                    {
                        // Convert the original string to a qualified string so that it can be searched by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format( "\"{0}\".\"{1}\"", dtRow[ "OWNER" ], dtRow[ "QUEUETABLE_NAME" ] );

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpQueueTableCol.Add(foundObj);
                        }
                    }

                    retCol = tmpQueueTableCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_ADDMTask:
                    ADDMTaskCollection tmpADDMTaskCol = new ADDMTaskCollection( m_preserveCase );

                    for ( int i = 0; i < Count; i++ )
                    {
                        // Convert the original string to a qualified string so that it can be searched by name.
                        dtRow = dtFilterResults.Rows[i];
                        refstr = string.Format("\"{0}\".\"{1}\"", dtRow[ "OWNER" ], dtRow[ Connection.m_Privilegename ]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByNameAndOwnerSchema(refstr);
                        if (foundObj != null)
                        {
                            tmpADDMTaskCol.Add(foundObj);
                        }
                    }

                    retCol = tmpADDMTaskCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_AWRSnapshot:
                    AWRSnapshotCollection tmpAWRSnapshotCol = new AWRSnapshotCollection(m_preserveCase);

                    for (int i = 0; i < Count; i++)
                    {
                        // convert the original string to a Qualified string sothat it can be search by name.
                        dtRow = dtFilterResults.Rows[i];
                        // Snapshots are also matched by quoted name only, with no owner part.
                        refstr = string.Format("\"{0}\"", dtRow[ Connection.m_Privilegename ]);

                        // retreive the original objects from the out of collection..
                        foundObj = collToFilter.GetByName(refstr);
                        if (foundObj != null)
                        {
                            tmpAWRSnapshotCol.Add(foundObj);
                        }
                    }

                    retCol = tmpAWRSnapshotCol;
                    break;
                case OracleDDEXObjectTypes.OraDDEX_UserDataType:
                case OracleDDEXObjectTypes.OraDDEX_UDTAttribute:
                case OracleDDEXObjectTypes.OraDDEX_UDTMethod:
                case OracleDDEXObjectTypes.OraDDEX_UDTMethodParameter:
                case OracleDDEXObjectTypes.OraDDEX_UDTMethodResult:
                case OracleDDEXObjectTypes.OraDDEX_PackageMethod:
                case OracleDDEXObjectTypes.OraDDEX_UDTTypeBody:
                case OracleDDEXObjectTypes.OraDDEX_QueuePropagation:
                case OracleDDEXObjectTypes.OraDDEX_QueueSubscriber:
                // For these types and any unlisted type, no collection is built and the method
                // returns null.
                default:
                    // no implementation available for the above ddex object type..
                    break;
            }

            return retCol;
        }


        /// <summary>
        /// Get the connection object associated with this MetaDBConnection instance
        /// </summary>
        /// <returns>OracleConnection object associated with this instance</returns>
        /// <remarks>
        /// The usage of this method is restricted now, but the signature could be made public in due course of time.
        /// </remarks>
        internal OracleConnection GetConnection()
        {
            return m_Connection;
        }


        /// <summary>
        /// Removes the Profile specified by the input argument
        /// from interanl cache of Connection object.
        /// </summary>
        /// <param name="objToRemove">
        /// </param>
        internal void RemoveProfile(Profile objToRemove)
        {
            // All cache changes below require the initialized state and fail otherwise.
            CheckInitializedOnly();
            m_profileCollection.Remove( objToRemove );
        }
        
        /// <summary>
        /// Removes the role specified by the input argument
        /// from interanl cache of Connection object.
        /// </summary>
        /// <param name="objToRemove">
        /// Role object to be removed from Internal Cache.
        /// </param>
        /// <value></value>
        /// <example>
        /// <see cref="Role.Drop">Refer Drop example.</see>
        /// </example>
        internal void RemoveRole(Role objToRemove)
        {
            CheckInitializedOnly();
            m_roleCollection.Remove( objToRemove );
        }

        /// <summary>
        /// Removes the user specified by the input argument
        /// from interanl cache of Connection object.
        /// </summary>
        /// <param name="objToRemove">
        /// User object to be removed from Internal Cache.
        /// </param>
        internal void RemoveUser(User objToRemove)
        {
            CheckInitializedOnly();
            // The name is also removed from the user list and from the schema name table, so the
            // dropped schema's objects are not listed by name any more.
            m_userCollection.Remove(objToRemove);

            // schema cleanup..
            if (m_userList != null)
            {
                m_userList.Remove(objToRemove.Name);
            }

            if (m_schemaNameHashtable != null)
            {
                RemoveSchemaFromObjectNameList(objToRemove.Name);
            }
        }

        /// <summary>
        /// Adds the specified Profile object to this connection object
        /// </summary>
        /// <param name="objToAdd"> Profile object with which to update this collection </param>
        /// <returns>void</returns>
        /// <remarks>
        /// This method should be used only for OMO internal purposes, and hence made internal.
        /// </remarks>
        internal void AddProfile(Profile objToAdd)
        {
            CheckInitializedOnly();
            m_profileCollection.Add( objToAdd);
        }

        /// <summary>
        /// Adds the specified Role object to this connection object
        /// </summary>
        /// <param name="objToAdd"> Role object with which to update this collection </param>
        /// <returns>void</returns>
        /// <remarks>
        /// This method should be used only for OMO internal purposes, and hence made internal.
        /// </remarks>
        internal void AddRole(Role objToAdd)
        {
            CheckInitializedOnly();
            m_roleCollection.Add( objToAdd);
        }

        /// <summary>
        /// Adds the specified User object to this connection object
        /// </summary>
        /// <param name="objToAdd"> User object with which to update this collection </param>
        /// <returns>void</returns>
        /// <remarks>
        /// This method should be used only for OMO internal purposes, and hence made internal.
        /// </remarks>
        internal void AddUser(User objToAdd)
        {
            // We expect all the User operations to be done within
            // the initialized state only.. or as indicated in the
            // schema explorer's documentation..
            CheckInitializedOnly();

            // addorreplace is used because an user that has been deleted in the same session
            // should be "undroppable", as with oracle.
            m_userCollection.AddOrReplace(objToAdd);

            if (m_userList != null &&
                !m_userList.Contains(objToAdd.Name))
            {
                m_userList.Add(objToAdd.Name);
            }

            // schemaname is added to make sure one doesn't display objects from previously deleted schema
            if (m_schemaNameHashtable != null &&
                m_schemaNameHashtable.ContainsKey(objToAdd.Name))
            {
                RemoveSchemaFromObjectNameList(objToAdd.Name);
            }

            // this schema is added becuase of the sequence:
            // drop user "ABC";
            // create user "ABC";
            // without coming to "connection" object. This would result in
            // the later created user to be droppable. Because the schema is valid, but not in the connection.
            // Now, the user can only be dropped in the same OMO session after having created
            // the user.. :( :( Hoepfully, this should suffice...
            if (m_userList != null)
            {
                m_userList.Remove(objToAdd.Name);
            }

            // refreshing some of the SCHEMA LEVEL objects and 'DataFetchInfo'

            // Since the schema has been added i.e: user is added hence any assosiated objects 
            // does no longer contain the dependency information. Hence the dependency field needs to be updated..

            foreach (SchemaObjectType sCheckObj in System.Enum.GetValues(typeof(SchemaObjectType)))
            {
                // Undefined is skipped. m_hashObjCollection must hold a collection for every other
                // SchemaObjectType value, or this line fails with a null reference.
                if (SchemaObjectType.Undefined != sCheckObj)
                {
                    (m_hashObjCollection[sCheckObj] as CollectionBase).RemoveObjectsOfSchema(objToAdd.Name);
                }
            }

            // Dropping the schema's entry makes IsDataFetchedForSchema return false for every type
            // and kind of data, so the schema's objects are fetched again on the next request.
            m_hashSchemas.Remove(objToAdd.Name);
        }

        /// <summary>
        /// Indicates whether or not the connected user has access to the specified DBA view
        /// </summary>
        internal bool HasDBAViewPrivs(string viewName)
        {
            // The connection must be open. This is checked before the cache, so even cached
            // answers need an open connection.
            if (m_Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException() ;
            }

            // The privilege map is built once per Connection instance on first use. Later calls
            // answer from the cache and never query again.
            if (HasDBAViewPrivsMap == null)
            {
                HasDBAViewPrivsMap = new Hashtable();

                // Every known view starts as false. Only views returned by the query are set to
                // true, so a view the user cannot see stays false.
                HasDBAViewPrivsMap["DBA_ADVISOR_TASKS"] = false;
                HasDBAViewPrivsMap["DBA_ADVISOR_PARAMETERS"] = false;
                HasDBAViewPrivsMap["DBA_ADVISOR_EXECUTIONS"] = false;
                HasDBAViewPrivsMap["DBA_ADVISOR_FINDINGS"] = false;
                HasDBAViewPrivsMap["DBA_ADVISOR_RECOMMENDATIONS"] = false;
                HasDBAViewPrivsMap["DBA_ADVISOR_ACTIONS"] = false;
                HasDBAViewPrivsMap["DBA_ADVISOR_RATIONALE"] = false;
                HasDBAViewPrivsMap["DBA_HIST_SNAPSHOT"] = false;

                bool first = true;
                StringBuilder strWhereClause = new StringBuilder();

                // The clause is built from the fixed view names and m_SysUserLogin. It looks like
                // (OWNER = '<m_SysUserLogin>') AND (VIEW_NAME = 'DBA_HIST_SNAPSHOT' OR VIEW_NAME =
                // ...). Hashtable order decides the order of the OR terms, which does not change
                // the result.
                strWhereClause.Append("(");
                strWhereClause.Append("OWNER");
                strWhereClause.Append(" ");
                strWhereClause.Append("=");
                strWhereClause.Append(" ");
                strWhereClause.Append("'");
                strWhereClause.Append(Connection.m_SysUserLogin);
                strWhereClause.Append("'");
                strWhereClause.Append(")");
                strWhereClause.Append(" ");
                strWhereClause.Append("AND");
                strWhereClause.Append(" ");
                strWhereClause.Append("(");

                foreach (DictionaryEntry de in HasDBAViewPrivsMap)
                {
                    if (first == true) 
                    {
                        first = false;
                    }
                    else
                    {
                        strWhereClause.Append(" ");
                        strWhereClause.Append("OR");
                        strWhereClause.Append(" ");
                    }

                    strWhereClause.Append("VIEW_NAME");
                    strWhereClause.Append(" ");
                    strWhereClause.Append("=");
                    strWhereClause.Append(" ");
                    strWhereClause.Append("'");
                    strWhereClause.Append((string)de.Key);
                    strWhereClause.Append("'");
                }

                strWhereClause.Append(")");

                OracleCommand cmd = null;
                OracleDataReader reader = null;

                try
                {
                    string strSQL;
                    string strSQLNew;
                    string strViewName;

                    strSQL = ConnectionSQLList.GetQueryDBAViewPrivs();
                    // Here the placeholder is replaced without surrounding quotes, unlike the
                    // dependency batch SQL.
                    strSQLNew = strSQL.Replace("<WHERECLAUSE>", strWhereClause.ToString());
                    
                    cmd = new OracleCommand();
                    cmd.Connection = m_Connection;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = strSQLNew;
                    reader = Utils.Execute(cmd);
  
                    while ( reader.Read() ) 
                    {
                        strViewName = (string)reader["VIEW_NAME"];
                        HasDBAViewPrivsMap[strViewName] = true;
                    }
                }
                catch (OracleException exc)
                {
                    throw new OmoException(exc);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }

                    if ( cmd != null )
                    {
                        cmd.Dispose();
                    }
                }
             }
             
             // Any view name outside the eight listed above is treated as an internal error
             // instead of returning false.
             if (HasDBAViewPrivsMap.ContainsKey(viewName) == false)
             {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null) ;
             }
             
             return (bool)HasDBAViewPrivsMap[viewName];
        }

        internal void AddAWRSnapshot(AWRSnapshot objToAdd)
        {
            CheckInitializedOnly() ;
            // The snapshot cache is created lazily by both add and remove, so neither depends on
            // snapshots having been loaded.
            if ( m_AWRSnapshotCollection == null )
            {
                m_AWRSnapshotCollection = new AWRSnapshotCollection(m_preserveCase);
            }

            m_AWRSnapshotCollection.Add(objToAdd);
        }

        internal void RemoveAWRSnapshot(AWRSnapshot objToRemove)
        {
            CheckInitializedOnly();
            if (m_AWRSnapshotCollection == null) {
                m_AWRSnapshotCollection = new AWRSnapshotCollection(m_preserveCase);
            }
            m_AWRSnapshotCollection.Remove(objToRemove);
        }

        internal TypeUtilsBase GetTypeUtilsInst()
        {
            return m_typeUtilsInstance;
        }

        internal override void ReInitialize()
        {
            base.ReInitialize();
        }

        /// <summary>
        /// No initialization check is made here. Removing does nothing when table spaces were never
        /// loaded.
        /// </summary>
        internal void RemoveTableSpace(TableSpace objToRemove)
        {
            if (m_tableSpaceCollection != null)
            {
                m_tableSpaceCollection.Remove(objToRemove);
            }
        }

        /// <summary>
        /// Indicates whether or not a schema's name is present in the hashtable or not
        /// </summary>
        /// <remarks>
        /// Notes:
        ///   1. If a schema is valid, then we add its name to the hashtable with value "true"
        /// </remarks>
        internal bool IsDataFetchedForSchema(String strSchema, SchemaObjectType objType, DataToFetch dataToFetch)
        {
            // m_hashSchemas maps a schema name to a Hashtable keyed by SchemaObjectType. An
            // unknown schema means nothing has been fetched for it yet.
            Hashtable hSchema =  m_hashSchemas[strSchema] as Hashtable ;

            if (hSchema == null)
            {
                return false ;
            }

            DataFetchedInfo info = (DataFetchedInfo) hSchema[objType];

            bool bRes = false;

            // A DataToFetch value not listed here yields false.
            switch (dataToFetch)
            {
                case DataToFetch.Objects:
                    bRes = info.Objects;
                    break;
                case DataToFetch.ObjectNames:
                    bRes = info.ObjectNames;
                    break;
                case DataToFetch.Dependencies:
                    bRes = info.Dependencies;
                    break;
                case DataToFetch.DebugFlags:
                    bRes = info.DebugFlags;
                    break;
            }

            return bRes;
        }

        /// <summary>
        /// This returns the cached collection unless refresh is true. After the first successful
        /// fetch, new or dropped database users are only seen with an explicit refresh.
        /// </summary>
        private UserCollection GetUserCollection(ref bool refresh)
        {
            //if user has fetched back once - do not return the data from the database - should be refreshed explicitly
            if(m_userCollFetched && (!refresh))
                return m_userCollection;

            // Setting refresh tells the caller that the database was read in this call.
            refresh = true;

            if(m_userList == null)
                m_userList = new ArrayList();
            else
                m_userList.Clear();

            if(m_userCollection == null)
                m_userCollection = new UserCollection(this.m_preserveCase);

            bool bUseDBA = true;
            OracleDataReader reader = null;
            try
            {
                // This is a mark-and-sweep refresh. Every cached user is first marked dropped and
                // not in the database. Each row read below flips its user back to the database
                // state. Whatever is still marked dropped afterwards is removed, so existing User
                // instances keep their identity across refreshes.
                m_userCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.Dropped);
                foreach ( User usr in m_userCollection )
                {
                    usr.InitAttributes();
                }

                // using dba_users or all_users depending on user permissions
                string strUserProp = ConnectionSQLList.GetUserPropSQL(bUseDBA, false);
                try
                {
                    reader = Utils.Execute(this, strUserProp, null, true, true, (string)null);
                }
                catch (OracleException exc)
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader = null;
                    }

                    // Oracle error 942 means the table or view does not exist, which is also what
                    // a session without access to the DBA view sees. Only that error switches to
                    // the non-DBA query; any other Oracle error propagates.
                    if (exc.Number == 942)
                    {
                        // The below errorcode is thrown if no privileges for the query are present.
                        bUseDBA = false;
                    }
                    else
                    {
                        throw exc;
                    }
                }

                // This is the fallback query for sessions that cannot read the DBA view. Users
                // filled from it get FillAllUsersProp and InternalDbaUser false, so they carry
                // fewer properties than DBA-filled users.
                if (bUseDBA == false)
                {
                    strUserProp = ConnectionSQLList.GetUserPropSQL(bUseDBA, false);
                    reader = Utils.Execute( this, strUserProp, null, true, true, (string)null);
                }

                string refstr;
                User obj = null;
                while (reader.Read())
                {
                    // The same column value goes into the plain-name user list unquoted. The
                    // collection, however, is keyed by the quoted form, for example SCOTT becomes
                    // "SCOTT".
                    refstr = (string)reader[m_Schemaname];

                    m_userList.Add(refstr);

                    refstr = string.Format("\"{0}\"", refstr);
                    obj = (User) m_userCollection[refstr];
                    if (obj == null)
                    {
                        obj = new User(this);
                        obj.InternalName = (string)reader[m_Schemaname];
                        m_userCollection.Add(obj);
                    }

                    //refresh all the properties - including the default role
                    if (bUseDBA)
                    {
                        obj.FillDBAUsersProp(reader);
                    }
                    else
                    {
                        obj.FillAllUsersProp(reader);
                    }

                    // refresh for the connection User - which fetches additional properties  
                    if ((string)reader[m_Schemaname] == m_userId)
                    {
                        OracleDataReader srcCurUser = null;

                        obj.InternalLoggedOnUser = true;

                        if (!bUseDBA)
                        {
                            // using dba_users or all_users depending on user permissions
                            strUserProp = ConnectionSQLList.GetCurrentUserPropSQL();
                            srcCurUser = Utils.Execute(this, strUserProp, null, true, true, (string) null);

                            while (srcCurUser.Read())
                            {
                                obj.FillCurrentUserProp(srcCurUser);
                            }
                        }

                        if (srcCurUser != null)
                        {
                            srcCurUser.Dispose();
                            srcCurUser = null;
                        }
                    }

                    // The state is set after the properties are filled, which is what keeps this
                    // user from being swept out below.
                    obj.InternalDbaUser = bUseDBA;
                    obj.m_internalState = InternalObjectState.Database;
                    obj.m_state = ObjectState.InDatabase;
                }
                // Setting reader to null after disposing it keeps the finally block from disposing
                // it a second time.
                reader.Dispose();
                reader = null;
                m_usersFetched = true;

                // This sweeps out the users that were not returned by the query and are therefore
                // still marked dropped.
                m_userCollection.RemoveObjects( InternalObjectState.Dropped, true );
                m_userCollFetched = true;
            }
            catch (OracleException exc)
            {
                // Oracle errors from either query, including those rethrown above, are wrapped in
                // OmoException.
                throw new OmoException(exc);
            }
            finally
            {
                if ( reader != null )
                {
                    reader.Dispose();
                }
            }

            return m_userCollection;
        }

        /// <summary>
        /// Same caching rule as users: after one successful fetch, only an explicit refresh reads
        /// the database again.
        /// </summary>
        private RoleCollection GetRoleCollection(ref bool refresh)
        {
            //if user has fetched back once - do not return the data from the database - should be refreshed explicitly
            if(m_roleCollFetched && (!refresh))
                return m_roleCollection;

            refresh = true;

            if(m_roleCollection == null)
                m_roleCollection = new RoleCollection(this.m_preserveCase);
            OracleDataReader reader = null;

            Role obj = null;
            string strRoleName = null;
            bool bUseDBA = true;

            try
            {
                m_roleCollection.ChangeStatesAllObjects( ObjectState.NotInDatabase, InternalObjectState.Dropped );
                foreach ( Role tmp in m_roleCollection )
                {
                    tmp.InitAttributes();
                }

                // using dba_roles or all_roles depending on user permissions
                string strRoleProp = ConnectionSQLList.GetRolePropSQL(bUseDBA, false);
                try
                {
                    reader = Utils.Execute(this, strRoleProp, null, true, true, (string)null);
                }
                catch (OracleException exc)
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader = null;
                    }

                    // As with users, error 942 from the DBA roles view switches to the non-DBA
                    // query. Any other Oracle error propagates and is wrapped below.
                    if (exc.Number == 942)
                    {
                        // The below errorcode is thrown if no privileges for the query are present.
                        bUseDBA = false;
                    }
                    else
                    {
                        throw exc;
                    }
                }

                if (bUseDBA == false)
                {
                    strRoleProp = ConnectionSQLList.GetRolePropSQL(bUseDBA, false);
                    reader = Utils.Execute(this, strRoleProp, null, true, true, (string)null);
                }

                while (reader.Read())
                {
                    strRoleName = (string)reader["ROLE"];

                    // Roles are keyed by their quoted name only, with no owner. For example, the
                    // role DBA is looked up as "DBA".
                    obj = m_roleCollection[ "\"" + strRoleName + "\""] ;
                    if ( obj == null )
                    {
                        obj = new Role( this );
                        obj.InternalName =  strRoleName;
                        m_roleCollection.Add(obj);
                    }

                    obj.UseDBA = bUseDBA;
                    obj.FillRoleAttributes( reader, bUseDBA );
                    obj.m_internalState = InternalObjectState.Database;
                    obj.m_state = ObjectState.InDatabase;
                }
                reader.Dispose();
                reader = null;

                // Roles that are absent from the result are still marked dropped at this point and
                // are removed from the cache here.
                m_roleCollection.RemoveObjects(InternalObjectState.Dropped);
                m_roleCollFetched = true;
            }
            catch (OracleException exc)
            {
                throw new OmoException(exc);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            return m_roleCollection;
        }

        /// <summary>
        /// Grant/Revoke the specified roles from the specified grantees.
        /// </summary>
        /// <param name="Roles">
        /// Array of roles to grant/revoke.
        /// </param>
        /// <param name="Grantee">
        /// Array of grantees to whom the roles needs to be granted/revoked.
        /// </param>
        /// <param name="revoke"> 
        /// If true, specifies the roles need to be revoked. Otherwise, the 
        /// specified roles are granted. 
        /// </param>
        /// <value></value>
        /// <example>
        /// This example demonstrates how to grant roles.
        /// <code>
        /// Connection dbConn;
        /// 
        /// string[] roles = {"ROLE1", "ROLE2"};
        /// string[] user = {"USR1", "USR2"};
        /// 
        /// dbConn.GrantRoles( roles, grantee, false );
        /// 
        /// OR to revoke roles
        /// 
        /// dbConn.GrantRoles(roles, grantee, true);
        /// </code>
        /// </example>
        private void GrantRoles(string[] Roles, string[] Grantee, bool revoke)
        {
            // Grant and revoke require an initialized connection. Null arrays are rejected, but
            // empty arrays are not.
            if(!IsInitialized)
                throw new InvalidOperationException();

            if ( Roles == null || Grantee == null )
            {
                throw new ArgumentNullException();
            }

            string strCommand = string.Empty;

            // specifying the type of command..
            if(!revoke)
            {
                // These are templates. The <ROLES> and <GRANTEE> placeholders are filled in by
                // plain string replacement below. For example: GRANT "ROLE1", "ROLE2" TO "USR1",
                // "USR2".
                strCommand = "GRANT <ROLES> TO <GRANTEE>";
            }
            else
            {
                strCommand = "REVOKE <ROLES> FROM <GRANTEE>";
            }

            StringBuilder strBuilder = new StringBuilder();

            // specifying the list of roles that needs to be udpated...
            bool first = true;
            foreach (string tmpStr in Roles)
            {
                if ( first == false )
                {
                    strBuilder.Append(",");
                    strBuilder.Append(" ");
                }
                else
                {
                    first = false;
                }

                // Each name is wrapped in double quotes with any embedded double quote doubled, so
                // names keep their exact case and cannot end the identifier early. For example,
                // the role a"b becomes "a""b", and ROLE1 stays "ROLE1". Because quoted Oracle
                // identifiers are case-sensitive, "role1" and "ROLE1" name different roles here. A
                // null element becomes the quoted empty identifier "".
                strBuilder.Append("\"" + (tmpStr ?? string.Empty).Replace("\"", "\"\"") + "\"");
            }

            // Roles are substituted first. Grantees are only substituted, and the command only
            // run, when both lists have at least one entry. Otherwise the method returns without
            // executing anything.
            strCommand = strCommand.Replace("<ROLES>", strBuilder.ToString());

            // Number of Roles is defined
            // if there was atleast one role..
            if (first == false)
            {
                // specifying the grantees to whom the commands should be updated..
                strBuilder.Remove(0, strBuilder.Length);
                first = true;

                foreach (string tmpStr in Grantee)
                {
                    if (first == false)
                    {
                        strBuilder.Append(",");
                        strBuilder.Append(" ");
                    }
                    else
                    {
                        first = false;
                    }

                    strBuilder.Append("\"" + (tmpStr ?? string.Empty).Replace("\"", "\"\"") + "\"");
                }

                // updating the grantee at the target command
                if ( first == false )
                {
                    try
                    {
                        // perform the operation only if there is atleast one user/role assigned..
                        strCommand = strCommand.Replace("<GRANTEE>", strBuilder.ToString());

                        // GRANT and REVOKE are DDL statements, and Oracle commits them implicitly
                        // when they run.
                        Utils.ExecuteNonQuery(this, strCommand, null, true);
                    }
                    catch (OracleException exc)
                    {
                        throw new OmoException(exc);
                    }
                }
            }
        }
    }
}
