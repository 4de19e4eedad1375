namespace Oracle.Management.Omo
{
    using System;
    using System.Text;
    using System.Data;
    using System.Collections;
    using Oracle.DataAccess.Client;
    using Oracle.DataAccess.Types;

    /// <summary>
    /// Specification for the CollectionType class. This class is used to Update, Create, Drop the Collection.
    /// </summary>
    /// <preliminary/>
    public class CollectionType : Oracle.Management.Omo.UserDefinedTypeBase,
                                  Oracle.Management.Omo.IOracleDrop,
                                  Oracle.Management.Omo.IOracleDropForce
    {
        #region CollAttributes
        /// <summary>
        /// Holds one copy of the collection's element type, kind and VArray bound, so the object
        /// can keep a current set and a separate database snapshot.
        /// </summary>
        internal class CollAttributes
        {
            internal CollAttributes(
                bool preserveCase)
            {
                // The element type is created with the same case setting, which Clone passes on so
                // a copy behaves like the original.
                this.m_type = new OracleDataType(preserveCase, true);
                this.m_preserveCase = preserveCase;
            }

            /// <summary>
            /// Defaults are a nested table with a bound of 1, the same values the field
            /// initializers give.
            /// </summary>
            protected internal void InitAttributes()
            {
                this.m_type.Init();
                this.m_collectionType = CollType.NestedTable;
                this.m_varrayBound = 1;
            }

            internal void ReInitialize()
            {
                this.m_type.ReInitialize();
            }

            /// <summary>
            /// The element type is cloned rather than shared, so later edits to the current
            /// attributes leave a snapshot unchanged.
            /// </summary>
            internal CollAttributes Clone()
            {
                CollAttributes attr = new CollAttributes(this.m_preserveCase);
                attr.m_type = (OracleDataType)this.m_type.Clone();
                attr.m_collectionType = this.m_collectionType;
                attr.m_varrayBound = this.m_varrayBound;
                return attr;
            }

            internal OracleDataType m_type;
            internal CollType m_collectionType = CollType.NestedTable;
            internal int m_varrayBound = 1;
            internal bool m_preserveCase;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// A public constructor. All Collection Types need to belong to a schema. So, a object of a valid schema should be passed to the
        /// collection type in this constructor.
        ///
        /// </summary>
        /// <param name="parmSchema">A valid schema object.</param>
        public CollectionType(Schema parmSchema)
                : base(parmSchema, SchemaObjectType.CollectionType, TypeOfDatabaseObject.CollectionType)
        {
            // Check for Null object.
            if (parmSchema == null)
            {
                // The base constructor has already been given the schema when this check runs.
                throw new ArgumentNullException();
            }
            // Create Current Attributes.
            this.m_currAttributes = new CollAttributes(m_conn.PreserveCase);

            // Create the SQL Generator object.
            if (m_sqlGenerator == null)
            {
                // The generator is static, so the first instance creates it and every later
                // CollectionType uses the same one.
                m_sqlGenerator = new CollectionTypeSQLGenerator();
            }
            // Register for the AttributesAltered callback.
            this.m_currAttributes.m_type.RegisterDelegate(
                new ObjectAltered(this.ContainedObjectAltered)
                );

            // The privilege names that can be granted on a collection type depend on the database
            // version: EXECUTE only in the 8i list, DEBUG and EXECUTE in the 9i to 11g list.
            this.m_availablePrivilegeList8i.Add("EXECUTE");
            this.m_availablePrivilegeList9iTo11g.Add("DEBUG");
            this.m_availablePrivilegeList9iTo11g.Add("EXECUTE");
        }
        #endregion

        #region Properties.
        /// <summary>
        /// Returns the type of the Element. This cannot be altered here. Use OracleDatatype's object methods to alter it.
        /// </summary>
        public OracleDataType ElementType
        {
            // This is the live object, not a copy. Edits made through it call
            // ContainedObjectAltered and mark this type as modified.
            get
            {
                return this.m_currAttributes.m_type;
            }
        }

        /// <summary>
        /// Returns the size of the VArray. Returns Zero if the object is not a VArray.
        /// </summary>
        public int VArrayBound
        {
            get
            {
                return this.m_currAttributes.m_varrayBound;
            }
            // The value must be positive; zero or less throws ArgumentException. Setting the
            // current value again does nothing, so the object is not marked modified.
            set
            {
                CheckInitializedIfInDB();
                if (value <= 0)
                {
                    throw new ArgumentException();
                }
                if (value != this.m_currAttributes.m_varrayBound)
                {
                    // SaveDBAttributes runs before the assignment, so any snapshot it takes still
                    // holds the old bound.
                    this.SaveDBAttributes(InternalObjectState.Modified);
                    this.m_currAttributes.m_varrayBound = value;
                }
            }
        }

        /// <summary>
        /// Type of the Collection: Varray or Nested Table.
        /// </summary>
        public CollType CollectionsType
        {
            get
            {
                return this.m_currAttributes.m_collectionType;
            }
            // A value equal to the current one is ignored. Otherwise the old attributes are saved
            // before the new kind is stored.
            set
            {
                CheckInitializedIfInDB();
                if (value != this.m_currAttributes.m_collectionType)
                {
                    this.SaveDBAttributes(InternalObjectState.Modified);
                    this.m_currAttributes.m_collectionType = value;
                }
            }
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Initializes all fetched properties in an OmoCollection Type with either the
        /// default values or the values from the database.
        /// </summary>
        public override void Initialize()
        {
            // Only sets the initialized flag. Nothing is read from the database here.
            if (this.m_state == ObjectState.NotInDatabase)
            {
                throw new System.InvalidOperationException();
            }
            this.m_isInitialized = true;
        }
        #endregion
        #region Refresh
        /// <summary>
        /// Refreshes the attributes of an OmoCollection Type from the database.
        /// The OmoCollection Type object is first initialized and the attributes are
        /// refreshed from the data dictionary tables. The errors and the source code are
        /// not refreshed.
        /// </summary>
        protected override void DoRefresh()
        {
            // Needs an initialized object that is in the database; otherwise
            // InvalidOperationException.
            if (this.m_isInitialized && this.m_state == ObjectState.InDatabase)
            {
                if (GetDataFromDB())
                {
                    // Child objects are marked as not fetched only when GetDataFromDB reports that
                    // it read the attributes.
                    this.MarkChildObjectsAsNotFetched(false);
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        }


        /// <summary>
        /// Refreshes all attributes of an OmoCollection Type from the database.
        /// </summary>
        public void RefreshAllProperties()
        {
            // Unlike DoRefresh, this also reloads the source text and the debug flags.
            if (this.m_isInitialized && this.m_state == ObjectState.InDatabase)
            {
                this.GetDataFromDB();
                this.FetchSourceFromDB();
                FetchDebugFlags(SchemaObjectType.CollectionType);
            }

            else
            {
                throw new InvalidOperationException();
            }
        }//RefreshAllProperties()
        #endregion

        #region CreateWrapped and CreateOrReplaceWrapped
        /// <summary>
        /// Create Wrapped is not supported by this release. Overloads the base class virtual function
        /// </summary>
        /// <param name="useProperties">Uses Property's to generate create wrapped.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>Returns true on success.</returns>
        public override bool CreateWrapped(bool useProperties, bool appendSchemaName)
        {
            throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
        }

        /// <summary>
        /// Create Wrapped is not supported by this release. Overloads the base class virtual function
        /// </summary>
        /// <param name="useProperties">Uses Property's to generate create wrapped.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>Returns true on success.</returns>
        public override bool CreateOrReplaceWrapped(bool useProperties, bool appendSchemaName)
        {
            throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
        }
        #endregion

        #region Drop
        /// <summary>
        /// Drops the Collection Type from the database, using drop type
        /// </summary>
        /// <param name="bAppendSchemaName">Indicates wether the schema name has to be appended or not.</param>
        public void Drop(bool bAppendSchemaName)
        {
            this.RemoveObjectInDB(bAppendSchemaName, false);
        } //Drop from DB
        /// <summary>
        /// Drops the current collection object from the database, using drop type force
        /// </summary>
        /// <param name="bAppendSchemaName">Indicates wether the schema name has to be appended or not.</param>
        public void DropForce(bool bAppendSchemaName)
        {
            this.RemoveObjectInDB(bAppendSchemaName, true);
        } //Drops Forcefully
        /// <summary>
        /// Actual method in which the drop statement is generated and executed.  
        /// </summary>
        /// <param name="appendSchemaName">Indicates wether the schema name has to be appended or not.</param>
        /// <param name="dropByForce">Indicates whether force should be used or not.</param>
        private void RemoveObjectInDB(bool appendSchemaName, bool dropByForce)
        {
            // Holds the state to restore if the drop fails. It is overwritten with the real state
            // once the checks pass.
            InternalObjectState tempState = InternalObjectState.Database;

            try
            {
                if (!this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }

                this.CheckInitializedForParent();
                this.ReInitErrorCollection();

                OracleCommand objCommand = null;
                tempState = this.m_internalState;

                // Update the local properties with the values in the database.
                this.SaveDBAttributes(InternalObjectState.Dropped);

                // retrieves an InitializedOracleCommmand and returns the sql generated.
                objCommand = this.InitAndGetOracleCommand;
                // The generator returns a list, and only its first statement is executed.
                objCommand.CommandText =
                        (String)m_sqlGenerator.GetDropSQLs(this, true, appendSchemaName, dropByForce)[0];

                objCommand.Parameters.Clear();
                Utils.ExecuteNonQuery(objCommand);

                // Reset the status to Invalid.
                this.m_status = Status.Invalid;
                // False means the object is removed from its schema without the OBJECT_DELETED
                // exception.
                this.ObjectNotExists(false);
            }
            catch (OracleException e)
            {
                this.m_internalState = tempState;
                throw new OmoException(e);
            }
        }//RemoveObjectInDB()

        /// <summary>
        /// Alters the Collection Type in the database with the current attributes.
        /// </summary>
        /// <param name="appendSchemaName">Indicates wether the schema name has to be appended or not.</param>
        /// <returns>Returns true on success. Raises an exception on failure.</returns>
        public bool Alter(bool appendSchemaName)
        {
            try
            {
                // Versions at or below OracleMin throw before any other check.
                this.CheckSupportInDBVersion();

                if (this.m_state != ObjectState.InDatabase)
                {
                    throw new InvalidOperationException();
                }

                this.CheckInitializedIfInDB();
                this.CheckInitializedForParent();
                this.ReInitErrorCollection();

                OracleCommand objCommand = null;

                // retrieves an InitializedOracleCommmand and returns the sql generated.
                objCommand = this.InitAndGetOracleCommand;

                int i = 0;
                ArrayList sqls = m_sqlGenerator.GetAlterSQLs(this, true, appendSchemaName);

                // If the generator returns no statements, the method returns true and leaves the
                // status and state unchanged.
                if (sqls.Count > 0)
                {
                    for (i = 0; i < sqls.Count; i++)
                    {
                        string sql = String.Empty;
                        // Null, empty and whitespace-only entries are skipped, not sent to the
                        // server.
                        if (sqls[i] != null)
                        {
                            sql = (String)sqls[i];
                        }
                        if (sql.Trim().Length != 0)
                        {
                            objCommand.CommandText = sql;
                            objCommand.Parameters.Clear();
                            Utils.ExecuteNonQuery(objCommand);
                        }
                    }

                    // Setting the status.
                    if (this.m_gotWarnings == false)
                    {
                        this.m_status = Status.Valid;
                    }
                    else
                    {
                        this.m_status = Status.Invalid;
                    }

                    // Change the states.
                    this.ObjectExists();

                    // Return the result.
                    return !this.m_gotWarnings;
                }
                return true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

        /// <summary>
        /// Returns the SQL string that would be used to modify the Collection Type.
        /// </summary>
        /// <param name="appendSchemaName">Indicates wether the schema name has to be appended or not.</param>
        /// <returns></returns>
        public System.Collections.ArrayList GetAlterSQLs(bool appendSchemaName)
        {
            this.CheckInitializedIfInDB();
            return m_sqlGenerator.GetAlterSQLs(this, false, appendSchemaName);
        }
        /// <summary>
        /// Returns the drop type statement for the current collection object
        /// </summary>
        /// <param name="bappendSchemaName">Indicates whether to append schema name or not.</param>
        /// <returns>Drop type statement</returns>
        public string GetDropSQL(bool bappendSchemaName)
        {
            this.CheckInitializedIfInDB();
            // The first generated statement is returned, or null if it is not a string.
            return m_sqlGenerator.GetDropSQLs(this, false, bappendSchemaName, false)[0] as string;
        }
        /// <summary>
        /// Returns the drop Force type statement for the current collection object
        /// </summary>
        /// <param name="bappendSchemaName">Indicates whether to append schema name or not.</param>
        /// <returns>Drop Force type statement</returns>
        public string GetDropForceSQL(bool bappendSchemaName)
        {
            this.CheckInitializedIfInDB();
            return m_sqlGenerator.GetDropSQLs(this, false, bappendSchemaName, true)[0] as string;
        }
        #endregion
        #region GetCreateSQL
        /// <summary>
        /// Returns the Create SQL String. If <paramref name="useProperties"/> is set to false then the source code to create this object is returned.
        /// </summary>
        /// <param name="useProperties">Indicates if the SQL String is to be based on the properties defined by you or on the stored source code.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>The Create SQL String.</returns>
        protected override string GetCreateSQLInternal(bool useProperties, bool appendSchemaName)
        {
            // False builds the statement from the stored source text. True builds it from the
            // current properties.
            if (!useProperties)
            {
                return m_sqlGenerator.GetSpecificationStatement(this, false, false);
            }
            else
            {
                return m_sqlGenerator.GetCreateSQL(this, false, false, appendSchemaName);
            }
        }

        /// <summary>
        /// CreateWrapped is not supported by this release. Overloads the base class virtual function
        /// </summary>
        /// <param name="useProperties">Indicates if the SQL String is to be based on the properties defined by you or on the stored source code.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>Returns an empty String.</returns>
        public override string GetCreateWrappedSQL(bool useProperties, bool appendSchemaName)
        {
            throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
        }

        /// <summary>
        /// Returns the Create or Replace SQL String. If <paramref name="useProperties"/> is set to false, then the source code to 
        /// create this object is returned.
        /// </summary>
        /// <param name="useProperties">Indicates if the SQL String is to be based on the properties defined by you or on the stored source code.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>The Create SQL String.</returns>
        protected override string GetCreateOrReplaceSQLInternal(bool useProperties, bool appendSchemaName)
        {
            if (!useProperties)
            {
                return m_sqlGenerator.GetSpecificationStatement(this, true, false);
            }
            else
            {
                return m_sqlGenerator.GetCreateSQL(this, true, false, appendSchemaName);
            }
        }

        /// <summary>
        /// CreateOrReplaceWrapped is not supported by this release. Overloads the base class virtual function
        /// </summary>
        /// <param name="useProperties">Indicates if the SQL String is to be based on the properties defined by you or on the stored source code.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>Returns an empty String.</returns>
        public override string GetCreateOrReplaceWrappedSQL(bool useProperties, bool appendSchemaName)
        {
            throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Changes the object state to NotExists.
        /// </summary>
        /// <param name="throwException">Indicates weather an exception has to be thrown or not.</param>
        internal override void ObjectNotExists(bool throwException)
        {
            // state changes
            this.ReInitialize();
            (this.m_parent as Schema).RemoveDBObject(this, SchemaObjectType.CollectionType);
            // The object has already been reset and removed from its schema before the exception
            // is thrown, so a caller catching it gets an object that is gone.
            if (throwException)
            {
                // Throw an exception
                string[] newarr;
                string[] dummyarr = new string[1];
                dummyarr[0] = Utils.GetQualifiedName(null, this.InternalOwnerSchemaName, this.InternalName, false, true);
                newarr = dummyarr;
                throw new OmoException(ErrRes.OBJECT_DELETED, newarr);
            }
        }
        //ObjectNotExists


        /// <summary>
        /// Resets the attributes of the object to the default values. This resets the OPF errors and also
        /// the generic errors.
        /// </summary>
        internal override void ReInitialize()
        {
            // The snapshot is dropped before the base reset. The next change takes a fresh one.
            this.m_dbAttributes = null;
            this.m_currAttributes.ReInitialize();
            base.ReInitialize();
        }

        /// <summary>
        /// returns the type of the current collection object
        /// </summary>
        /// <param name="pThrowException">Whether an exception has to be thrown in case of an error. </param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>The type of the specified attributes.</returns>
        internal string GetDataTypeString(bool pThrowException, bool appendSchemaName)
        {
            return DataTypeSQLGenerator.GetDataTypeStatement(this.m_currAttributes.m_type,
                                                                this.m_conn.GetTypeUtilsInst(), pThrowException, this.m_conn.DBVersion, this.m_conn, appendSchemaName);
        }

        /// <summary>
        /// Initializes the object list provided and saves all the attributes as the db state attributes.
        /// The Data dictionary is not consulted.
        /// </summary>
        /// <param name="pObjectList">A hashtable of objects that are to be initialized.</param>
        /// <param name="pConnection">A valid valid Connection object.</param>
        /// <returns>returns true on success otherwise false.</returns>
        internal static bool BatchInitialize(Hashtable pObjectList, Connection pConnection)
        {
            // Only marks each object as initialized. The data dictionary is not queried.
            return BatchUpdate(pObjectList, pConnection, false /* refreshNotInit */, false /* OnlySchema */);
        } //Initialize

        /// <summary>
        /// Refreshes the object list provided and refreshes all the attributes.
        /// </summary>
        /// <param name="pObjectList">A hashtable of objects that are to be refreshed.</param>
        /// <param name="pConnection">A valid valid Connection object.</param>
        /// <returns>returns true on success otherwise false.</returns>
        internal static bool BatchRefresh(Hashtable pObjectList, Connection pConnection)
        {
            return BatchUpdate(pObjectList, pConnection, true /* refreshNotInit */, false /* OnlySchema */);
        } //Refresh
        #endregion

        #region Private and protected methods.

        /// <summary>
        /// extracts the type and attributes of the type from the specified oracledata reader 
        /// </summary>
        /// <param name="tmpDataReader">Oracle DataReader</param>
        /// <param name="pExtractDateInfo">whether to extract date or not </param>
        protected internal void ExtractTypeInfo(OracleDataReader tmpDataReader, bool pExtractDateInfo)
        {

            // COLL_TYPE is cast straight to string, so a null value throws InvalidCastException.
            // An unrecognised value throws OMO_INTERNAL_ERR.
            object objTmpColVal = tmpDataReader["COLL_TYPE"];
            CollType collType = Utils.GetColltype(((string)objTmpColVal).Trim());
            if ((int)collType != Utils.ENTRY_NOT_FOUND)
            {
                this.m_currAttributes.m_collectionType = collType;
            }
            else
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
            }//if(collType != Utils.ENTRY_NOT_FOUND)

            if (pExtractDateInfo)
            {
                this.ReadBasicProperties(tmpDataReader);
            }

            // Runs before the length, precision and scale columns are read, so those values are
            // applied on top of what it sets.
            this.m_currAttributes.m_type.SetDataTypeAttributes(tmpDataReader["ELEM_TYPE_NAME"], tmpDataReader["ELEM_TYPE_MOD"]);


            //Upper
            int ordinal = tmpDataReader.GetOrdinal("UPPER_BOUND");
            objTmpColVal = tmpDataReader.GetOracleValue(ordinal);
            OracleDecimal oraNumber = (OracleDecimal)objTmpColVal;
            // A null UPPER_BOUND leaves the bound it had before.
            if (!oraNumber.IsNull)
            {
                this.m_currAttributes.m_varrayBound = oraNumber.ToInt32();
            }

            //Schema
            objTmpColVal = tmpDataReader["ELEM_TYPE_OWNER"];
            // A null owner leaves TypeSchema unchanged.
            if (!(objTmpColVal is System.DBNull))
            {
                this.m_currAttributes.m_type.TypeSchema = ((string)objTmpColVal);
            }

            //Length
            ordinal = tmpDataReader.GetOrdinal("LENGTH");
            objTmpColVal = tmpDataReader.GetOracleValue(ordinal);
            oraNumber = (OracleDecimal)objTmpColVal;
            if (!oraNumber.IsNull)
            {
                this.m_currAttributes.m_type.Size = oraNumber.ToInt32();
            }

            //precision
            ordinal = tmpDataReader.GetOrdinal("PRECISION");
            objTmpColVal = tmpDataReader.GetOracleValue(ordinal);
            oraNumber = (OracleDecimal)objTmpColVal;
            // A null precision sets the default flag and leaves Precision untouched. Scale is
            // handled the same way below.
            if (!oraNumber.IsNull)
            {
                this.m_currAttributes.m_type.IsDefaultPrecision = false;
                this.m_currAttributes.m_type.Precision = oraNumber.ToInt32();
            }
            else
            {
                this.m_currAttributes.m_type.IsDefaultPrecision = true;
            }

            //scale
            ordinal = tmpDataReader.GetOrdinal("SCALE");
            objTmpColVal = tmpDataReader.GetOracleValue(ordinal);
            oraNumber = (OracleDecimal)objTmpColVal;

            if (!oraNumber.IsNull)
            {
                this.m_currAttributes.m_type.IsDefaultScale = false;
                this.m_currAttributes.m_type.Scale = oraNumber.ToInt32();
            }
            else
            {
                this.m_currAttributes.m_type.IsDefaultScale = true;
            }
        } // ExtractTypeInfo()


        /// <summary>
        /// Protected method called when the object is verified to be in the database.
        /// This method is useful to override in the derived class.
        /// This method is called from ObjectExists method after setting the database state.
        /// </summary>
        internal override void ObjectExists()
        {
            // The snapshot is cleared after the base call, so edits from now on are measured
            // against a fresh copy.
            base.ObjectExists();
            // Clear the db state if view or type.
            this.m_dbAttributes = null;

        }

        /// <summary>
        /// Initializes Collection Type specific attributes to the default values.
        /// </summary>
        protected internal override void InitAttributes()
        {
            base.InitAttributes();
        }
        #endregion

        #region private methods.
        /// <summary>
        /// places the source code in the oracledatareader into the string builder
        /// </summary>
        /// <param name="tmpDataReader">Oracle Data Reader</param>
        /// <param name="tmpBuilder">String Builder</param>
        private static void ExtractSourceInfo(OracleDataReader tmpDataReader, StringBuilder tmpBuilder)
        {
            object objTmpColVal = tmpDataReader["TEXT"];
            if (!(objTmpColVal is System.DBNull))
            {
                tmpBuilder.Append((string)objTmpColVal);
            }
        }//ExtractSourceInfo()

        /// <summary>
        /// Called when an attribute of the Collection Type or any contained object is altered
        /// </summary>
        private void ContainedObjectAltered()
        {
            // Changes made before the object is initialized do not mark it as modified.
            if (this.m_state != ObjectState.NotInDatabase)
            {
                this.SaveDBAttributes(InternalObjectState.Modified);
            }
        }//ObjectAltered

        /// <summary>
        /// Fetches the errors from the database.
        /// </summary>
        protected override void FetchErrorsFromDB()
        {
            this.m_errorCollection = SrcTypeHelper.FetchErrors(this.m_conn,
                                     this.m_name,
                                     SchemaObjectType.CollectionType,
                                     this.m_ownerSchema,
                                     false /* used by generic compile */);
        }//FetchErrors

        /// <summary>
        /// Fetches the Source Code from the database. The Source code is not
        /// fetched when the Collection Type is created or a refresh all is done.
        /// </summary>
        protected override void FetchSourceFromDB()
        {
            SrcTypeHelper.GetSourceFromDB(this, SchemaObjectType.CollectionType);
        } //FetchSourceFromDB()

        /// <summary>
        /// This function fetches the type attributes from the dba_collType and gets the source code of the type
        /// for the specific collection type from dba_source.
        /// </summary>
        /// <returns>True on success.</returns>
        private bool GetDataFromDB()
        {
            OracleDataReader objDataReader = null;

            try
            {
                objDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(
                                    CollectionTypeSQLContainer.GetRefreshSQL(this.m_conn.DBVersion, false), //Select name/type from type system 
                                    this.m_name,
                                    this.m_ownerSchema,
                                    SchemaObjectType.CollectionType, //Throw exception based on object type
                                    m_conn,
                                    false,
                                    false
                );

                int i = 0;
                // Captured before any row is read, so the schema can move the object from its old
                // name and owner to the new ones.
                String oldOwner = m_ownerSchema, oldName = m_name;

                while (objDataReader.Read())
                {
                    // If a row says the refresh should stop, the object is still marked as
                    // existing, and false tells DoRefresh to keep its child objects.
                    if (this.ContinueWithRefresh(objDataReader))
                    {
                        this.ExtractTypeInfo(objDataReader, true /* Basic properties */);
                    }
                    else
                    {
                        this.ObjectExists();
                        return false;
                    }
                    i++;
                }

                // No rows means the type is gone. ObjectNotExists(true) always throws, so the
                // return below is reached only after at least one row was read.
                if (i == 0)
                {
                    this.ObjectNotExists(true);

                }
                else
                {
                    (this.m_parent as Schema).NameOwnerChanged(this, oldOwner, oldName, SchemaObjectType.CollectionType);

                    // Change state to InDatabase
                    this.ObjectExists();
                }
                return true;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                // The reader is disposed on every path, including the early return and any
                // exception.
                if (objDataReader != null)
                {
                    objDataReader.Dispose();
                }
            }
        } //GetDataFromDB

        /// <summary>
        /// Clones the current state attributes to the db state attributes.
        /// </summary>
        protected override void CloneAttributes()
        {
            this.m_dbAttributes = this.m_currAttributes.Clone();
        }

        /// <summary>
        /// initializes or refreshes the collection types in the list
        /// </summary>
        /// <param name="pObjList">A hashtable of objects</param>
        /// <param name="pConn">Connection object</param>
        /// <param name="pRefresh">refresh flag</param>
        /// <param name="useOnlySchemas">initialize or refreh just the schema</param>
        /// <returns>returns true on success</returns>
        private static bool BatchUpdate(Hashtable pObjList, Connection pConn, bool pRefresh, bool useOnlySchemas)
        {
            if (!pRefresh)
            {
                // Every value must be a CollectionType, otherwise the cast throws
                // InvalidCastException.
                IDictionaryEnumerator enumerator = pObjList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ((CollectionType)((DictionaryEntry)enumerator.Current).Value).m_isInitialized = true;
                }//while
                return true;
            }
            else
            {
                // Both callers pass false for useOnlySchemas.
                return SourceTypeBase.BatchRefreshAllSource(pObjList.Values, useOnlySchemas, SchemaObjectType.CollectionType, pConn);
            }
        } //BatchUpdate



        private void CheckSupportInDBVersion()
        {
            if (this.m_conn.DBVersion <= DatabaseVersion.Ora8i)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
        }

        /// <summary>
        /// Creates or Replaces the collection type in the database with the current attributes.
        /// </summary>
        /// <param name="useProperties">A boolean on whether or not to use properties.</param>
        /// <param name="replaceFlag">A boolean on whether or not to replace the original code with the code we generate.</param>
        /// <param name="wrapped">A boolean on whether the generated code should be wrapped.</param>
        /// <param name="appendSchemaName">append the schema name</param>
        /// <returns>True for success.</returns>
        protected override bool CreateOrReplace(bool useProperties, bool replaceFlag, bool wrapped, bool appendSchemaName)
        {
            try
            {
                this.ReInitErrorCollection();
                OracleCommand objCommand = null;

                // retrieves an InitializedOracleCommmand and returns the sql generated.
                objCommand = this.InitAndGetOracleCommand;

                objCommand.CommandType = CommandType.Text;
                string sql = string.Empty;
                if (!useProperties)
                {
                    sql = m_sqlGenerator.GetSpecificationStatement(this, replaceFlag, true);
                }
                else
                {
                    sql = m_sqlGenerator.GetCreateSQL(this, replaceFlag, true, appendSchemaName);
                }
                objCommand.CommandText = sql;

                objCommand.Parameters.Clear();
                Utils.ExecuteNonQuery(objCommand);

                // An object that is already in the database is not added to its schema again when
                // it is replaced.
                if (this.m_state != ObjectState.InDatabase)
                {
                    (this.m_parent as Schema).AddOrReplaceDBObject(this, SchemaObjectType.CollectionType);
                }

                // Setting the status.
                if (this.m_gotWarnings == false)
                {
                    this.m_status = Status.Valid;
                }
                else
                {
                    this.m_status = Status.Invalid;
                }

                if (useProperties)
                {
                    // Update the sourceText.
                    if (replaceFlag)
                    {
                        // The offsets assume the statement starts with a fixed-length prefix: 18
                        // characters with replace, as in "CREATE OR REPLACE ", and 7 without, as
                        // in "CREATE ". A statement shorter than that throws
                        // ArgumentOutOfRangeException.
                        SourceText = sql.Substring(18, sql.Length - 18);
                    }
                    else
                    {
                        SourceText = sql.Substring(7, sql.Length - 7);
                    }
                }

                // Change the states.
                this.ObjectExists();

                // Return the result.
                return !this.m_gotWarnings;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        } //CreateOrReplace

        /// <summary>
        /// Gives the type of the current schema object
        /// </summary>
        /// <returns>Returns the current schema object type: Collection type.</returns>
        protected override SchemaObjectType GiveMyType()
        {
            return SchemaObjectType.CollectionType;
        }
        #endregion

        #region Fields
        internal CollAttributes m_dbAttributes;
        internal CollAttributes m_currAttributes;
        /// <summary>
        /// Static and shared by all instances; it is set once, in the first constructor call.
        /// </summary>
        internal static CollectionTypeSQLGenerator m_sqlGenerator;
        #endregion
    }
}
