using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Class corresponding to an object type in the Oracle database.
	/// </summary>
    public class ObjectType : UserDefinedTypeBase, Oracle.Management.Omo.IOracleDrop,
                              Oracle.Management.Omo.IOracleDropForce
    {
        
        #region Properties

        /// <summary>
        /// Gets and sets the name of the supertype of this object in the database
        /// if the type extends a supertype.
        /// Subtyping is supported by Oracle 9i and above.
        /// </summary>
        public string SuperTypeName
        {
            get
            {
                // The getter also throws when the connection's version fails
                // CheckSupportInDBVersion, not only the setter.
                CheckSupportInDBVersion();
                return m_currAttributes.m_superTypeName;
            }
            set
            {
                CheckSupportInDBVersion();
                CheckInitializedIfInDB();
                string supertypeName;
                // Null and empty both mean no supertype and are stored as string.Empty, the same
                // as the default in ObjectTypeAttributes.
                if (value == null || value.Length == 0)
                {
                    supertypeName = string.Empty; //no supertype
                }
                else
                {
                    supertypeName = Utils.DBFormattedString(
                        value, m_conn.PreserveCase);
                }
                // The comparison uses the formatted value, so input that formats to the current
                // name marks nothing as modified.
                if (m_currAttributes.m_superTypeName != supertypeName)
                {
                    //no check for InComplete state here as it doesn't 
                    //apply for subtypes
                    SaveDBAttributes(InternalObjectState.Modified);
                    // The field changes only after SaveDBAttributes has been called with Modified,
                    // so that call still sees the previous value.
                    m_currAttributes.m_superTypeName = supertypeName;
                }
            }
        } //End of SuperTypeName


        /// <summary>
        /// Gets and sets the schema name of the superschema
        /// if the type extends a supertype.
        /// Subtyping is supported by Oracle 9i and above.
        /// </summary>
        public string SuperTypeSchema
        {
            get
            {
                CheckSupportInDBVersion();
                return m_currAttributes.m_superTypeOwner;
            }
            set
            {
                CheckSupportInDBVersion();
                CheckInitializedIfInDB();
                string superTypeSchema;
                // Null and empty both mean no supertype schema and are stored as string.Empty.
                if (value == null || value.Length == 0)
                {
                    superTypeSchema = string.Empty; //no supertypeschema
                }
                else
                {
                    superTypeSchema = Utils.DBFormattedString(
                        value, m_conn.PreserveCase);
                }
                if (m_currAttributes.m_superTypeOwner != superTypeSchema)
                {
                    //no check for InComplete state here as it doesn't 
                    //apply for subtypes
                    SaveDBAttributes(InternalObjectState.Modified);
                    // As with SuperTypeName, SaveDBAttributes runs before the field changes.
                    m_currAttributes.m_superTypeOwner = superTypeSchema;
                }
            }
        } //End of SuperTypeSchema


        /// <summary>
        /// Gets and sets a Boolean value indicating whether 
        /// an object exists at runtime form of an object type
        /// Instantiability is supported by Oracle 9i and above.
        /// </summary>
        public bool IsInstantiable
        {
            get
            {
                CheckSupportInDBVersion();
                return m_currAttributes.m_isInstantiable;
                
            }
            set
            {
                CheckSupportInDBVersion();
                CheckInitializedIfInDB();
                // Only a real change calls SaveDBAttributes, so setting the current value leaves
                // the type unmodified.
                if (m_currAttributes.m_isInstantiable != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_isInstantiable = value;
                }
            }
        } //End of IsInstantiable


        public bool IsPreDefined
        {
            get{return m_currAttributes.m_predefined;}
        } //End of IsPreDefined
        public bool IsInComplete
        {
            get{return m_currAttributes.m_inComplete;}
        } //End of IsInComplete

        
        /// <summary>
        /// Gets and sets a Boolean value indicating 
        /// whether subtypes can be derived from this object type
        /// Finality is supported by Oracle 9i and above.
        /// </summary>
        public bool IsFinal
        {
            get
            {
                CheckSupportInDBVersion();
                return m_currAttributes.m_isFinal;
                
            }
            set
            {
                CheckSupportInDBVersion();
                CheckInitializedIfInDB();
                // Only a real change calls SaveDBAttributes.
                if (m_currAttributes.m_isFinal != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_isFinal = value;
                }
            }
        } //End of IsFinal


        /// <summary>
        /// Collection of methods belonging to this ObjectType.
        /// </summary>
        public ObjectMethodCollection Methods
        {
            get
            {
                // Loads once from the database on first access and throws if the type is in the
                // database but not initialized. For a type not in the database, the local
                // collection is returned as is.
                if (!m_methodsFetched && m_state == ObjectState.InDatabase)
                {
                    if (!m_isInitialized)
                    {
                        throw new InvalidOperationException();
                    }
                    BuildMethodCollection();
                }
                return m_methodCollection;

            } //End of Methods
        } //End of Methods

	    /// <summary>
        /// Collection of attributes defined for the ObjectType in the database. 
        /// This will be populated only when accessed for efficient memory usage. 
        /// Any new attributes created should be added to this collection before 
        /// calling Alter, else they will not be created in database. 
	    /// </summary>
        public ObjectAttributeCollection Attributes
        {
            get
            {
                // Same rule as Methods: one load on first access for an initialized type in the
                // database.
                if (!m_attributesFetched && m_state == ObjectState.InDatabase)
                {
                    if (!m_isInitialized)
                    {
                        throw new InvalidOperationException();
                    }
                    BuildAttributeCollection();
                }
                return m_attributeCollection;
            }
        } //End of Attributes

        internal ObjectAttributeCollection AttributesForInternalUse
        {
            get{return m_attributeCollection;}
        }


        /// <summary>
        /// Returns the body corresponding to this ObjectType.
        /// </summary> 
        public ObjectTypeBody Body
        {
            get
            {
                // The result can be null: FetchObjectTypeBody sets the body to null when none
                // exists. The fetched flag then stops further queries until
                // MarkChildObjectsAsNotFetched clears it. For a type not in the database, whatever
                // body is held is returned without a fetch.
                if (m_state == ObjectState.InDatabase)
                {
                    if (!m_isInitialized)
                    {
                        throw new InvalidOperationException();
                    }
                    if (!m_bObjectTypeBodyFetched)
                    {
                        FetchObjectTypeBody();
                    } //End if (!m_bObjectTypeBodyFetched)
                } //End if (m_state == ObjectState.InDatabase)
                return m_objTypeBody;
            }
        } //End of Body
	

        /// <summary>
        /// Gets the number of methods for the Object Type
        /// </summary>
        public int NumberOfMethods
        {
            get
            {
                // Only a type not yet in the database counts its collection. Otherwise the value
                // comes from the METHODS column of the last read, so local edits to Methods do not
                // show until the type is reread.
                if (m_state == ObjectState.NotInDatabase) return m_methodCollection.Count;
                return m_currAttributes.m_methods;            
            }
        } //End of NumberOfMethods
        
        
        /// <summary>
        /// Gets the number of attributes for the Object Type
        /// </summary>
        public int NumberOfAttributes
        {
            get
            {
                // Only a type not yet in the database counts its collection. Otherwise the value
                // comes from the ATTRIBUTES column of the last read.
                if (m_state == ObjectState.NotInDatabase && m_attributeCollection != null)
                    return m_attributeCollection.Count;
                return m_currAttributes.m_attributes;       
            }
        } //End of NumberOfAttributes
        
        
        /// <summary>
        /// Gets the number of local methods for the Object Type.
        /// NumberOfLocalMethods is supported by Oracle 9i and above.
        /// </summary>
        public int NumberOfLocalMethods
        {
            get
            {
                CheckSupportInDBVersion();
                // For a type not in the database this is the same collection count as
                // NumberOfMethods.
                if (m_state == ObjectState.NotInDatabase)  return m_methodCollection.Count;
                return m_currAttributes.m_localMethods;                                  
            }
        } //End of NumberOfLocalMethods
        
        
        /// <summary>
        /// Gets the number of local attributes for the Object Type.
        /// NumberOfLocalAttributes is supported by Oracle 9i and above.
        /// </summary>
        public int NumberOfLocalAttributes
        {
            get
            {
                CheckSupportInDBVersion();
                // For a type not in the database this is the same collection count as
                // NumberOfAttributes.
                if (m_state == ObjectState.NotInDatabase && m_attributeCollection != null)
                    return m_attributeCollection.Count;
                return m_currAttributes.m_localAttributes;       
            }
        } //End of NumberOfLocalAttributes

        /// <summary>
        /// Gets and sets the AuthenticationID of an object type.
        /// By default, AuthenticationID is AuthID.Definer.
        /// AuthenticationID is supported by Oracle 11g and above.
        /// </summary>
        public AuthID AuthenticationID
        {
            get
            {
                CheckInitializedIfInDB();
                // FetchAuthIdInfo only sets m_isAuthIdFetched. The value returned is whatever
                // SetAuthID or the setter last stored.
                if (ObjectState.InDatabase == m_state && !m_isAuthIdFetched)
                {
                    FetchAuthIdInfo();
                }

                return m_currAttributes.m_authID;
            }
            set
            {
                CheckInitializedIfInDB();
                if (m_currAttributes.m_authID != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_authID = value;
                }
                // Set even when the value is unchanged, so the getter no longer calls
                // FetchAuthIdInfo.
                m_isAuthIdFetched = true;
            }
        }

        #endregion //Properties

        #region variables

        /// <summary>
        /// Holds the current, possibly edited, values. m_dbAttributes holds a copy made by
        /// CloneAttributes, and is null when no copy is held; ObjectExists and ReInitialize clear
        /// it.
        /// </summary>
        internal ObjectType.ObjectTypeAttributes m_currAttributes
                               = new ObjectType.ObjectTypeAttributes();
        internal ObjectTypeAttributes m_dbAttributes = null;

        //Local to the object in OMO
        private ObjectAttributeCollection m_attributeCollection = null;
        private ObjectMethodCollection m_methodCollection = null;

        //new name to old name
        System.Collections.ArrayList m_methodNames
                        = new System.Collections.ArrayList();
        System.Collections.ArrayList m_attributeNames
                        = new System.Collections.ArrayList();

        static ObjectTypeSQLGenerator m_sqlGenerator = null;
        
        //Whether the attributes and methods of this Object type have been fetched
        internal bool m_methodsFetched= false;
        /// <summary>
        /// These flags are set by AttributeMethodsFetched or the Build methods.
        /// MarkChildObjectsAsNotFetched and ReInitialize clear them so the next access rereads.
        /// </summary>
        internal bool m_attributesFetched= false;
        
        //Whether the Authenicatoin ID has been fetched from DB
        internal bool m_isAuthIdFetched = false;

        //This boolean is to check whether the Object type body has been 
        //fetched
        internal ObjectTypeBody m_objTypeBody = null;
        /// <summary>
        /// Stays true after a fetch that found no body, so a null m_objTypeBody then means there is
        /// no body.
        /// </summary>
        internal bool m_bObjectTypeBodyFetched = false;

        #endregion  //variables

        #region Constructor

        /// <summary>
        /// Default Constructor to create an ObjectType object.If the name and 
        /// schema is not passed, by default, 
        /// it will be current schema
        /// </summary>
        /// <param name="paramSchema">The schema to which 
        /// this object belongs to.</param>
        public ObjectType(Schema paramSchema)
            : base(paramSchema, SchemaObjectType.ObjectType, 
                   TypeOfDatabaseObject.ObjectType)
        {
            if (paramSchema == null)
            {
                throw new ArgumentNullException();
            }

            // One generator is shared by every ObjectType and is created by the first constructor
            // that runs.
            if (m_sqlGenerator == null)
            {
                m_sqlGenerator = new ObjectTypeSQLGenerator();
            }
            //ObjectType is a special case 
            m_methodCollection = new ObjectMethodCollection(m_conn.PreserveCase);
            // Both collections take the type's owner schema.
            m_methodCollection.OwnerSchemaName = m_ownerSchema;
            m_attributeCollection = new ObjectAttributeCollection(m_conn.PreserveCase);
            m_attributeCollection.OwnerSchemaName = m_ownerSchema;

            // EXECUTE is the only privilege on the older list. The newer list holds DEBUG, EXECUTE
            // and UNDER.
            m_availablePrivilegeList8i.Add("EXECUTE");
            m_availablePrivilegeList9iTo11g.Add("DEBUG");            
            m_availablePrivilegeList9iTo11g.Add("EXECUTE");
            m_availablePrivilegeList9iTo11g.Add("UNDER");
        }
        #endregion


        #region Public functions

        /// <summary>
        /// Initializes this ObjectType to fetch attributes and methods 
        /// and other things from the database. 
        /// This function need not be called before accessing the object type. 
        /// This has to be called only if the ObjectType has to be initialized 
        /// to fetch all attributes and methods before
        /// accessing those properties
        /// </summary>
        public override void Initialize()
        {
            if (m_state == ObjectState.NotInDatabase)
                throw new InvalidOperationException();	

            // Only sets the flag and reads nothing. Collections, body and counts load on first
            // access.
            m_isInitialized = true;

        } //End of Initialize()


        /// <summary>
        /// Refreshes this ObjectType from the database. The object type 
        /// must be initialized and present in the database.
        /// </summary>
        protected override void DoRefresh()
        {
            if (m_isInitialized)
            {
                if (m_state == ObjectState.NotInDatabase)
                    throw new InvalidOperationException();
                else
                {
                    //Object initialized and present in db. 
                    if (RefreshObjectTypeInfo())
                    {
                        // Child caches are marked not fetched only when RefreshObjectTypeInfo
                        // applied a row, so they reload on next access. When it returns false,
                        // they are kept.
                        MarkChildObjectsAsNotFetched(false); 
                    }
                }
            } 
            else
            {
                throw new InvalidOperationException();	
            }
        } //End of Refresh

        /// <summary>
        /// Drops this ObjectType in the database
        /// </summary>
        public void Drop(bool bAppendSchemaName)
        {
            Drop(bAppendSchemaName, false);                      
        } //End Drop

        public void DropForce(bool bAppendSchemaName)
        {
            Drop(bAppendSchemaName, true);                      
        }

        private void Drop(bool appendSchemaName, bool dropByForce)
        {
            InternalObjectState savedState = InternalObjectState.Database;
            try
            {
                if (!m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                CheckInitializedForParent();

                //Saved for restoring if the drop fails
                savedState = m_internalState;
                SaveDBAttributes(InternalObjectState.Dropped);
                ReInitErrorCollection();
                OracleCommand tmpCmd= null;
                tmpCmd = InitAndGetOracleCommand;
                // Only the first statement from GetDropSQLs is executed.
                tmpCmd.CommandText = (string)m_sqlGenerator.GetDropSQLs(
                    this, true, appendSchemaName, dropByForce)[0];
                tmpCmd.Parameters.Clear();
                Utils.ExecuteNonQuery(tmpCmd);
                m_status = Status.Invalid;
                // ObjectNotExists(false) reinitializes the type and removes it from the schema
                // cache without throwing.
                ObjectNotExists(false);
                // Dropping a type also drops its body in the database, so a loaded body is marked
                // as gone too.
                if (m_objTypeBody != null)
                {
                    m_objTypeBody.ObjectNotExists(false);
                }
            } //End try
            catch( OracleException exc) 
            {
                m_internalState = savedState;
                throw new OmoException(exc);
            } //End catch (OracleException exc)
        } //End of Drop


        /// <summary>
        /// Compiles this ObjectType in the database
        /// </summary>
        ///<param name= "pCompileOption"> Type of compilation</param>
        public bool Compile(TypeDDLOption pCompileOption, bool appendSchemaName)
        {
            try
            {
                if (m_state == ObjectState.NotInDatabase)
                {
                    throw new InvalidOperationException();
                }

                CheckInitializedIfInDB();
                CheckInitializedForParent();
                ReInitErrorCollection();
                
                OracleCommand tmpCmd= null;
                tmpCmd = InitAndGetOracleCommand;
                tmpCmd.CommandText = m_sqlGenerator.GetCompileSQL(this,
                                                                  InternalOwnerSchemaName,
                                                                  InternalName,
                                                                  pCompileOption,
                                                                  true, appendSchemaName);
                
                tmpCmd.Parameters.Clear();
                Utils.ExecuteNonQuery(tmpCmd);
                // When m_gotWarnings is set, the type is marked Invalid and false is returned, but
                // no exception is thrown.
                if (!m_gotWarnings)  m_status = Status.Valid;
                else m_status= Status.Invalid;
                return (m_gotWarnings?false:true);
            } //End try
            catch(OracleException exc)
            {
                throw new OmoException(exc);
            } //End catch
        } //End of Compile



        /// <summary>
        /// Alters this ObjectType in the database to reflect
        /// the properties set in this ObjectType.
        /// </summary>
        public bool Alter(bool appendSchemaName)
        {
            try
            {
                CheckSupportInDBVersion();
                CheckInitializedIfInDB();
                CheckInitializedForParent();
                
                // The version check above runs first, so on a version that CheckSupportInDBVersion
                // rejects, Alter throws NOT_SUPPORTED_IN_THIS_VERSION before this state check.
                if (m_state == ObjectState.NotInDatabase)
                {
                    throw new InvalidOperationException();
                }

                ReInitErrorCollection();
                OracleCommand tmpCmd = null;
                bool warn = false;

                tmpCmd= InitAndGetOracleCommand;
               
                //Alter attributes
                string tmpStr = m_sqlGenerator.GetAttributeDefinition(this, true, true, appendSchemaName);

                // A stage runs only when the generator returns non-blank text. An Alter with
                // nothing to change executes no statement and still marks the type Valid.
                if (tmpStr != null && tmpStr.Trim().Length != 0)
                {
                    // m_gotWarnings is reset before each of the three statements and copied into
                    // warn after it, so a warning from any stage makes Alter return false.
                    m_gotWarnings = false;
                    tmpCmd.CommandText = tmpStr;
                    tmpCmd.Parameters.Clear();
                    Utils.ExecuteNonQuery(tmpCmd);
                   
                    ArrayList attributesToRemove = new ArrayList (2);
                    if (m_attributeCollection != null)
                    {
                        //Now take care of the internal states for the attributes
                        foreach (ObjectAttribute attr in m_attributeCollection)
                        {
                            // Only attributes already in the database or modified are marked
                            // existing after the statement.
                            if (attr.m_internalState == InternalObjectState.Database ||
                                attr.m_internalState == InternalObjectState.Modified)
                            {
                                attr.ObjectExists();
                            }
                            // Attributes flagged MarkForDrop are collected here and handled after
                            // the loop. RemoveObjects below then takes out every attribute whose
                            // internal state is Dropped.
                            if (attr.MarkForDrop)
                            {
                                attributesToRemove.Add(attr);
                            }
                        }//End of foreach (ObjectAttribute attr in m_attributeCollection)
                        foreach (ObjectAttribute attr in
                                                attributesToRemove)
                        {
                            attr.ObjectNotExists(false);
                        }//End of foreach (ObjectAttribute attr in
                        m_attributeCollection.RemoveObjects(InternalObjectState.Dropped, true);
                    } //End if (m_attributeCollection != null)
                    
                    if (m_gotWarnings) warn = m_gotWarnings;
                } //End if (tmpStr != null && tmpStr.Trim() != String.Empty 

                //now take care the methods
                tmpStr = m_sqlGenerator.GetMethodDefinition(this, true, true, 
                                                            appendSchemaName);
                if (tmpStr != null && tmpStr.Trim().Length != 0)
                {
                    m_gotWarnings = false;
                    tmpCmd.CommandText = tmpStr;
                    tmpCmd.Parameters.Clear();
                    Utils.ExecuteNonQuery(tmpCmd);

                    // Setting the method numbers of the methods after 'alter' command//
                    SetOverloadNumbers(false);

                    ArrayList methodsToRemove = new ArrayList (2);
                    foreach (ObjectMethod method in m_methodCollection)
                    {
                        if (method.m_internalState == InternalObjectState.Database ||
                                method.m_internalState == InternalObjectState.Modified)
                        {
                            method.ObjectExists();
                            method.Parameters.ChangeInternalStateAllObjects(InternalObjectState.Database);
                        }
                        if (method.MarkForDrop)
                        {
                            methodsToRemove.Add(method);
                        }
                    }//End of foreach (ObjectMethod method in m_methodCollection)
                    foreach (ObjectMethod method in
                                            methodsToRemove)
                    {
                        method.ObjectNotExists(false);
                    }//End of foreach (ObjectMethod method in                                        methodsToRemove)
                    m_methodCollection.RemoveObjects(InternalObjectState.Dropped, true);
                    
                    //Not to cause any error in tracking down of errors
                    if (m_gotWarnings) warn = m_gotWarnings;
                } //End if (tmpStr != null && tmpStr.Trim() != String.Empty

                //now take care of the super type and instantiable
                tmpStr = m_sqlGenerator.GetAlteredInheritStatement(this, true, appendSchemaName);
                if (tmpStr != null && tmpStr.Trim().Length != 0)
                {
                    m_gotWarnings = false;
                    tmpCmd.CommandText = tmpStr;
                    tmpCmd.Parameters.Clear();
                    Utils.ExecuteNonQuery(tmpCmd);
                } //End if (tmpStr != null && tmpStr.Trim() != String.Empty)
                if (m_gotWarnings) warn = m_gotWarnings;

                // Only a clean Alter calls ObjectExists, which discards the saved m_dbAttributes
                // copy. After warnings that copy is kept.
                if (!warn) m_status = Status.Valid;
                else m_status= Status.Invalid;

                if (!warn)  ObjectExists();
                return (warn? false : true);
            } //End try
            catch(OracleException ex)
            {
                throw new OmoException(ex);
            } //End of catch(Exception exc)
        }// End of Alter


        public ArrayList GetAlterSQLs(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            // Builds the statements without executing them; the executing paths pass true as the
            // second argument.
            return m_sqlGenerator.GetAlterSQLs(this, false, appendSchemaName);
        }

        public string GetDropSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_sqlGenerator.GetDropSQLs(this, false, appendSchemaName, false)[0] as string;
        }

        public string GetDropForceSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_sqlGenerator.GetDropSQLs(this, false, appendSchemaName, true)[0] as string;
        }

        public string GetCompileSQL(TypeDDLOption compileOption, 
                                      bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return m_sqlGenerator.GetCompileSQL(this, InternalOwnerSchemaName, InternalName, compileOption, false, appendSchemaName);
        }

        protected override string GetCreateSQLInternal(bool useProperties,
            bool appendSchemaName)
        {
            string tmpStr = "";
            if (useProperties)
            {
                tmpStr = m_sqlGenerator.GetCreateSQL(this, false, false, 
                                                     appendSchemaName);
            }
            else
            {
                tmpStr = m_sqlGenerator.GetSpecificationStatement(this, false, false);            
            }
            return tmpStr;
        } //End of GetCreateSQLInternal

        protected override string GetCreateOrReplaceSQLInternal(
                                        bool useProperties, 
                                        bool appendSchemaName)
        {
            string tmpStr = string.Empty;
            if (useProperties)
            {
                // Loads every attribute and method of a type in the database first, so the script
                // holds all members and not only those already loaded.
                GetAttributeAndMethods();
                if (!m_isAuthIdFetched && ObjectState.InDatabase == m_state)
                {
                    FetchAuthIdInfo();
                }

                tmpStr= m_sqlGenerator.GetCreateSQL(this, true, false, 
                                                    appendSchemaName);          
            }
            else 
            {
                tmpStr = m_sqlGenerator.GetSpecificationStatement(this, 
                                                              true, false);
            }
            return tmpStr;
        }
         
        /// <summary>
        /// Essentially similar to Refresh called from Connection level. 
        /// Used for most properties except special ones like body
        /// </summary>
        public void RefreshAllProperties()
        {
            //Fetch creation date, last altered date, debug flags,
            //if any.
            SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB(this, 
                                        SchemaObjectType.ObjectType, false);
            
            // Checked after the basic properties are read, so the rest runs only while the type is
            // still in the database.
            if (m_state == ObjectState.InDatabase)
            {
                InitializeAll();
                FetchObjectTypeBody();
                if (m_objTypeBody != null)
                {
                    m_objTypeBody.FetchSource();
                }
                // Repeated after InitializeAll so that methods added while it read the rows are
                // marked too.
                MarkAllMethodParamsAsNotFetched();
            } //End if (m_state == ObjectState.InDatabase) 
        } //End of RefreshAllProperties

        #endregion //Public functions

        #region Internal functions

        internal override void ReInitialize()
        {
            base.ReInitialize();

            // Clearing these flags makes the next access to Methods or Attributes reread them.
            m_methodsFetched = false;
            m_attributesFetched = false;
            
            //for new stuff reinit here also
            m_attributeNames.Clear();
            m_methodNames.Clear();
            m_currAttributes.ReInitialize();
            m_dbAttributes = null;

            if(m_attributeCollection != null)
            {
                foreach(ObjectAttribute attr in m_attributeCollection)
                {
                    attr.ReInitialize();
                }
            }

            foreach(ObjectMethod method in m_methodCollection)
            {
                method.ReInitialize();
            }

            m_isAuthIdFetched = false;           
        } //End of ReInitialize

        
        internal void AddAttributeToListNotUse(ObjectAttribute pobjAttr)
        {
            m_attributeNames.Add(pobjAttr.Name);            
        }
        
        internal void AddMethodToListNotUse(ObjectMethod pobjMethod, 
                                            bool appendSchemaName)
        {
            m_methodNames.Add(new MethodSignature(pobjMethod.Name, 
                                                  pobjMethod.MethodNumber,
                                                  pobjMethod.GetDefinition(true, appendSchemaName)));
        }
        
        internal void RemoveAttributeFromListNotUse(ObjectAttribute pobjAttr)
        {
            if (pobjAttr != null && pobjAttr.m_name.Trim() != String.Empty)
            {
                m_attributeNames.Remove(pobjAttr.m_name);
            }
        }
        
        
        internal void RemoveMethodFromListNotUse(ObjectMethod pobjMeth)
        {
            object matchingMethod = null;
            foreach (MethodSignature method in m_methodNames)
            {
                if (method.Name == pobjMeth.Name &&
                     method.Number == pobjMeth.MethodNumber)
                {
                    matchingMethod = method;
                    break;
                }
            }
            
            if (matchingMethod != null)
            {
                m_methodNames.Remove(matchingMethod);
            }
        } //End of RemoveMethodFromList
        
        internal void AttributeMethodsFetched()
        {
            m_methodsFetched = true;
            m_attributesFetched = true;
        }

        internal void FetchAuthIdInfo()
        {
            m_isAuthIdFetched = true;
        }

        internal void SetAuthID(string authID)
        {
            // Only the exact text DEFINER maps to Definer. Any other value, including null or
            // lower case, gives Invoker.
            m_currAttributes.m_authID = (authID == "DEFINER")
                                                ? AuthID.Definer 
                                                : AuthID.CurrentUser;
        }

        // Fetches the errors from the database
        protected override void FetchErrorsFromDB()
        {
            m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_name, 
                SchemaObjectType.ObjectType, m_ownerSchema, true);
        }
        
        protected override void FetchSourceFromDB()
        {
            SrcTypeHelper.GetSourceFromDB(this, SchemaObjectType.ObjectType);
        }//End of FetchSource

        protected override void CloneAttributes()
        {
            m_dbAttributes = m_currAttributes.Clone();
        }
        
        protected internal override void InitAttributes()
        {
            m_isAuthIdFetched = false;
            base.InitAttributes();
        } //End of InitAttributes
        
        #endregion  Internal functions
        
        #region Private functions
        private void InitializeAll()
        {            
            string infoType;    
            int cnt= 0;
            OracleDataReader tmpDataReader = null;
            try
            {
                //All methods and attributes are in DB currently
                m_attributeCollection.ChangeStatesAllObjects(
                    ObjectState.NotInDatabase, InternalObjectState.Dropped);
                // Like the attributes above, every method is now marked not in the database and
                // Dropped. Each one met again in a row is revived by ObjectExists in the Extract
                // methods, and the rest are removed at the end.
                m_methodCollection.ChangeStatesAllObjects(
                    ObjectState.NotInDatabase, InternalObjectState.Dropped);
                MarkAllMethodParamsAsNotFetched();

                string tmpSQL = ObjectTypeSQLContainer.GetInitializeAllSQL(m_conn.DBVersion, true);
                tmpDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSQL,
                    m_name, m_ownerSchema, SchemaObjectType.ObjectType, m_conn, false, false); 
                
                string oldName= m_name, oldSchema= m_ownerSchema;
                System.Text.StringBuilder strBuilder = 
                    new System.Text.StringBuilder();

                // Rows of all four kinds come from one query and are told apart by INFOTYPE1.
                // Source rows are appended in the order they are read.
                while (tmpDataReader.Read())
                {
                    infoType = (string)tmpDataReader["INFOTYPE1"];
                    if (infoType == "1OBJECTINFO")
                    {
                        ExtractObjectInfo(tmpDataReader, false);
                    }
                    if (infoType == "2SOURCEINFO")
                    {
                        ExtractSourceInfo(tmpDataReader, strBuilder);
                    }
                    if (infoType == "3METHODINFO")
                    {
                        ExtractMethodInfo(tmpDataReader);
                    }
                    if (infoType == "4ATTRINFO")
                    {
                        ExtractAttributeInfo(tmpDataReader);
                    }
                    cnt++;

                } //End of while (tmpDataReader.Read())
                // No row at all means the type is gone. ObjectNotExists(true) removes it from the
                // schema and throws OBJECT_DELETED.
                if (cnt == 0)
                {
                    ObjectNotExists(true);
                }
                else
                {
                    //Update change of name if any
                    ((Schema)m_parent).NameOwnerChanged(this, oldSchema, oldName, SchemaObjectType.ObjectType);
                    ObjectExists();
                    // Source text is stored only if it had been fetched before. Otherwise the
                    // source rows read here are discarded.
                    if (SourceFetched)
                    {
                        SetSourceText(strBuilder.ToString());
                    }
                    // Attributes and methods not revived by a row are still Dropped and are
                    // removed now.
                    m_attributeCollection.RemoveObjects(InternalObjectState.Dropped, true);
                    m_methodCollection.RemoveObjects(InternalObjectState.Dropped, true);
                    AttributeMethodsFetched();
                }
            } //End try
            catch (OracleException exc)
            {
                throw new OmoException(exc);
            } //End catch
            finally
            {
                if (tmpDataReader != null)
                {
                    tmpDataReader.Close();
                    tmpDataReader.Dispose();
                }
            }
        }//End of InitializeAll

        // Build the entire attribute collection by fetching
        // from the database. This is called when this object
        // is initialized.
        // Attributes in the attribute collection to be created
        // should be marked with InternalObjectState.NewObject
        // so that they manager knows whether to create them
        private void BuildAttributeCollection()
        {
            OracleDataReader tmpDataReader = null;
            
            try
            {
                //Iterate through the list of members in the object type
                m_attributeCollection.ChangeInternalStateAllObjects(
                                            InternalObjectState.Dropped);
                // Every entry was marked Dropped just above. ExtractAttributeInfo revives those
                // the query returns, and RemoveObjects takes out the rest.
                string tmpSQL = ObjectTypeSQLContainer.GetAllAttributeQuery(
                                                        m_conn.DBVersion, false);

                tmpDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSQL,
                    m_name, m_ownerSchema, SchemaObjectType.ObjectType, m_conn, false, false);

                
                while (tmpDataReader.Read())
                {
                    ExtractAttributeInfo(tmpDataReader);
                } //End of while (tmpDataReader.Read())
                
                //This step only is actually removing the objects
                m_attributeCollection.RemoveObjects(InternalObjectState.Dropped, true);
                
                //Update list so that any alter or save can effect needed
                //changes, if any.
                m_attributesFetched = true;

            } //End try
            catch(OracleException exc)
            {
                throw new OmoException(exc);
            } //End catch
            finally
            {
                if (tmpDataReader != null)
                {
                    tmpDataReader.Close();
                    tmpDataReader.Dispose();
                }
            }
        }// End of BuildAttributeCollection
        
        
        //Should be called only when this object has been initialized.
        // Methods in the method collection to be created
        // should be marked with InternalObjectState.NewObject
        // so that Alter and Save know to create them
        private void BuildMethodCollection()
        {
            OracleDataReader tmpDataReader = null;
            
            try
            {
                //Iterate through the list of Methods in the object type
                m_methodCollection.ChangeInternalStateAllObjects(
                                                InternalObjectState.Dropped);
                // Parameters are marked not fetched so they reload along with the rebuilt methods.
                MarkAllMethodParamsAsNotFetched();

                string tmpSQL = ObjectTypeSQLContainer.GetAllMethodQuery(m_conn.DBVersion, false);

                tmpDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSQL, m_name,
                                          m_ownerSchema, SchemaObjectType.ObjectType, m_conn, false, false);

                while (tmpDataReader.Read())
                {
                    ExtractMethodInfo(tmpDataReader);
                } //End of while (tmpDataReader.Read())

                //This step only is actually removing the objects
                m_methodCollection.RemoveObjects(InternalObjectState.Dropped, true);
                
                //Update list so that any alter or save can effect
                //needed changes
                m_methodsFetched = true;
            } //End try
            catch(OracleException exc)
            {
                throw new OmoException(exc);
            }//End catch
            finally
            {
                if (tmpDataReader != null)
                {
                    tmpDataReader.Close();
                    tmpDataReader.Dispose();
                }
            }
        }// End of BuildMethodCollection

        //Internal because batch code re-uses this
        protected internal void ExtractObjectInfo(OracleDataReader tmpDataReader, bool pExtractDate)
        {
            object tmpObj = null;
            int index = 0;
            
            // Basic properties are read only when asked. InitializeAll and the batch refresh pass
            // false, and RefreshObjectTypeInfo passes true.
            if (pExtractDate)
            {
                ReadBasicProperties(tmpDataReader);
            }
            
            //Find whether the type is final or not
            if (m_conn.DBVersion > DatabaseVersion.Ora8i)
            {
                // These columns are read under the same version test that CheckSupportInDBVersion
                // applies. On versions it rejects, these fields keep their previous values.
                tmpObj = tmpDataReader["FINAL"];
                // DBNull leaves the field as it was. Any text other than YES gives false.
                if (tmpObj is DBNull == false)
                {
                    m_currAttributes.m_isFinal = ((string)tmpObj == "YES");
                }

                //Find whether the type is instantiable or not
                tmpObj = tmpDataReader["INSTANTIABLE"];
                if (tmpObj is DBNull == false)
                {
                    m_currAttributes.m_isInstantiable = ((string)tmpObj == "YES");
                }

                // The count is read as OracleDecimal, so a null count leaves the field unchanged.
                index = tmpDataReader.GetOrdinal("LOCAL_ATTRIBUTES");
                tmpObj = tmpDataReader.GetOracleValue(index);
                Oracle.DataAccess.Types.OracleDecimal numValue = 
                                    (Oracle.DataAccess.Types.OracleDecimal)tmpObj;
                if (!numValue.IsNull)
                {
                    m_currAttributes.m_localAttributes = numValue.ToInt32();
                }

                index = tmpDataReader.GetOrdinal("LOCAL_METHODS");
                tmpObj = tmpDataReader.GetOracleValue(index);
                numValue = (Oracle.DataAccess.Types.OracleDecimal)tmpObj;
                if (!numValue.IsNull)
                {
                    m_currAttributes.m_localMethods = numValue.ToInt32();
                }

                //Find supertype's schema name
                tmpObj = tmpDataReader["SUPERTYPE_OWNER"];
                if (tmpObj is DBNull == false)
                {
                    m_currAttributes.m_superTypeOwner = (string)tmpObj;
                }

                //Find supertype name
                tmpObj = tmpDataReader["SUPERTYPE_NAME"];
                if (tmpObj is DBNull == false)
                {
                    m_currAttributes.m_superTypeName = (string)tmpObj;
                }
            }
            
            //Find whether the type is incomplete or not
            tmpObj = tmpDataReader["INCOMPLETE"];
            if (tmpObj is DBNull == false)
            {
                m_currAttributes.m_inComplete = ((string)tmpObj=="YES");
            }

            //Find whether the type is predefined or not
            tmpObj = tmpDataReader["PREDEFINED"];
            if (tmpObj is DBNull == false)
            {
                m_currAttributes.m_predefined = ((string)tmpObj == "YES");
            }

            //Find the number of attributes
            index = tmpDataReader.GetOrdinal("ATTRIBUTES");
            tmpObj = tmpDataReader.GetOracleValue(index);
            Oracle.DataAccess.Types.OracleDecimal num2Value = 
                        (Oracle.DataAccess.Types.OracleDecimal) tmpObj;
            if (!num2Value.IsNull)
            {
                m_currAttributes.m_attributes = num2Value.ToInt32();
            }

            //Find the number of methods
            index = tmpDataReader.GetOrdinal("METHODS");
            tmpObj = tmpDataReader.GetOracleValue(index);
            num2Value = (Oracle.DataAccess.Types.OracleDecimal)tmpObj;
            if (!num2Value.IsNull)
            {
                m_currAttributes.m_methods = num2Value.ToInt32();
            }
         
        } // End of extractObjectInfo


        private static void ExtractSourceInfo(OracleDataReader tmpDataReader,
                                        System.Text.StringBuilder strBuilder)
        {
            object tmpObj= tmpDataReader["TEXT"];
            if (tmpObj is DBNull == false)
            {
                strBuilder.Append((string)tmpObj);
            }
        } //End of extractSrcText


        private void ExtractMethodInfo(OracleDataReader tmpDataReader)
        {
            object tmpObj = null;
            string tmpStr= null;
            int index = 0;
            int tmpInt= 0;
            bool bAddToCollection = false;

            ObjectMethod tmpMethod = null;
            tmpObj = tmpDataReader["METHOD_NAME"];
            tmpStr = (string)tmpObj;
            index = tmpDataReader.GetOrdinal("METHOD_NO");
            tmpObj = tmpDataReader.GetOracleValue(index);
            tmpInt = ((Oracle.DataAccess.Types.OracleDecimal)tmpObj).ToInt32();          
            
            // Methods are matched by name and METHOD_NO, so each overload is its own entry. A
            // match is reset with InitAttributes and refilled in place, keeping the same instance
            // for callers that hold it.
            tmpMethod = m_methodCollection.GetOverloadedMethod(tmpStr, tmpInt);
                
            if (tmpMethod != null)
            {
                tmpMethod.InitAttributes();
            }
            if (tmpMethod == null)
            {
                // A new method gets its name and number before the row is read, and joins the
                // collection only after that.
                tmpMethod = new ObjectMethod(this);
                bAddToCollection = true;
                tmpMethod.m_name = tmpStr;
                tmpMethod.SetMethodNumber(tmpInt);
            }
            tmpMethod.ExtractMethodInfo(tmpDataReader);
            if (bAddToCollection)
            {
                m_methodCollection.Add(tmpMethod);
            }
            // Marking it as existing lets it survive the later removal of Dropped entries.
            tmpMethod.ObjectExists();
        } //End of extractMethodInfo

        private void ExtractAttributeInfo(OracleDataReader tmpDataReader)
        {
            object tmpObj = null;
            string tmpStr = null;
            ObjectAttribute tmpAttribute = null;
            bool bAddToCollection = false;

            tmpObj = tmpDataReader["ATTR_NAME"];
            tmpStr = (string)tmpObj;
            // The lookup uses the quoted form of ATTR_NAME.
            tmpAttribute = 
                 m_attributeCollection[OmoObject.AddQuotes(tmpStr)];
            
            if (tmpAttribute != null)
            {
                tmpAttribute.InitAttributes();
            }
            if (tmpAttribute == null)
            {
                tmpAttribute = new ObjectAttribute(this);
                bAddToCollection = true;
                tmpAttribute.m_name = tmpStr;
            }
            if (bAddToCollection)
            {
                m_attributeCollection.Add(tmpAttribute);
            }
            
            tmpAttribute.ExtractAttributeInfo(tmpDataReader);
            // Marking it as existing lets it survive the later removal of Dropped entries.
            tmpAttribute.ObjectExists();
        } //End of extractAttributeInfo
        
        private void PopulateAttributeListNotUse()
        {
            m_attributeNames.Clear();
            if (m_attributeCollection != null)
            {
                foreach (ObjectAttribute attr in m_attributeCollection)
                {
                    m_attributeNames.Add(attr.Name); 
                } //End of foreach (ObjectAttribute attr in m_attributeCollection)
            } //End of if (m_attributeCollection != null)
        } //End of populateAttributeListNotUse
        
        private void PopulateMethodListNotUse()
        {
            m_methodNames.Clear();
            foreach (ObjectMethod method in m_methodCollection)
            {
                m_methodNames.Add(new MethodSignature(
                                            method.Name, 
                                            method.MethodNumber,
                                            method.GetDefinition(false, true)));
            } //End of foreach (ObjectMethod method in m_methodCollection)
        } //End of PopulateMethodListNotUse()

        internal override void ObjectExists()
        {
            // Discards the saved copy, so the current values now count as the database state.
            m_dbAttributes = null;
            base.ObjectExists();
        }

        internal override void ObjectNotExists(bool throwException)
        {
            ReInitialize();
            ((Schema)m_parent).RemoveDBObject(this, SchemaObjectType.ObjectType);
            // With true, the caller gets OBJECT_DELETED only after the type has been reinitialized
            // and removed from the schema.
            if (throwException)
            {
                throw new OmoException(ErrRes.OBJECT_DELETED, new string[] 
                { Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName,
                                         false, true) });                
            } //End if (throwException)
        } //End of NotExists

        private void GetAttributeAndMethods()
        {
            // Does nothing for a type not in the database, so local collections are left
            // untouched.
            if (m_state != ObjectState.InDatabase)
                return;
            if (!m_methodsFetched)
                this.BuildMethodCollection();
            if (!m_attributesFetched)
                this.BuildAttributeCollection();
        } //End of GetAttributesAndMethods

        private void CheckSupportInDBVersion()
        {
            // Throws NOT_SUPPORTED_IN_THIS_VERSION when DBVersion's value is 80 or less.
            if (m_conn.DBVersion <= DatabaseVersion.Ora8i)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION,
                    (string[])null);
            }
        } //End of CheckSupportInDBVersion()

        // Sets the overall number for the overloaded methods when save and alter is called
        private void SetOverloadNumbers(bool calledFromAlter)
        {
            if (!calledFromAlter)
            {
                // Renumbers from 1 in collection order, so an existing method's number shifts when
                // methods ahead of it were added or removed. Alter passes false, so it takes this
                // branch.
                int overallNumber = 1;
                foreach (ObjectMethod method in m_methodCollection)
                {
                    method.SetMethodNumber(overallNumber++);
                }
            } //End of if(!calledFromAlter)
            else
            {
                // New numbers follow the count of methods in the database, not the highest number
                // among them.
                int countExisting = 0;
                foreach (ObjectMethod method in m_methodCollection)
                {
                    if (method.State == ObjectState.InDatabase) 
                        ++countExisting;
                } //End of foreach(ObjectMethod method in m_methodCollection)

                foreach (ObjectMethod method in m_methodCollection)
                {
                    if (method.State == ObjectState.NotInDatabase)
                    {
                        ++countExisting;
                        method.SetMethodNumber(countExisting);
                    }
                }
            }//End of else
        }//End of SetAllOverloadNumbers(bool)

        #endregion Private functions

        #region Static functions former batch.cs code

        internal static bool BatchInitialize(Hashtable pObjList, 
                                             Connection pConn)
        {
            return BatchUpdate(pObjList, pConn, false, false, false, false);
        } //End of MethodName

        internal static bool BatchRefresh(Hashtable pObjList, 
                                          Connection pConn, bool useOnlySchemas)
        {
            return BatchUpdate(pObjList, pConn, true, true, false, useOnlySchemas);
        } //End of MethodName
        
        /// <summary>
        /// Refreshes every ObjectType in pObjList, keyed "OWNER.NAME", with one attribute query and
        /// one method query for all of them. It returns true whenever it returns normally.
        /// </summary>
        private static bool BatchUpdate(Hashtable pObjList, Connection pConn, 
            bool pRefresh, bool pFetchDebugFlags, bool pForGenCrtScr, bool useOnlySchemas)
        {

            // Initialize does no database work. It only marks each type as initialized, so its
            // data load lazily on later access.
            if(!pRefresh)            
            {
                //Don't do anything in initialize
                //All names are in uppercase so far
                foreach(DictionaryEntry entry in pObjList)
                {
                    (((ObjectType)(entry.Value))).m_isInitialized = true;
                } //End of foreach(DictionaryEntry entry in )
                return true;
            }//End of if(!pRefresh)

            OracleDataReader tmpDataReader= null;
            System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(256); //Meths
            System.Text.StringBuilder tmpStr2 = new System.Text.StringBuilder(256);  //Attrs
            ObjectType engClsObj = null;
            string infoType, objectOwnerName, objectName;
            //Hashes and arrays will be cleared before use 
            Hashtable objsLeftForRefresh =
                new Hashtable(30) ;  //owner --> [names]
            ArrayList namesForRef = new ArrayList(30);//name string list
            ArrayList paramListMeths= new ArrayList(30);
            //for methods

            //Take out previous results on all
            foreach(DictionaryEntry entry in pObjList)
            {
                // Each type's children are marked not in the database and Dropped. Rows read below
                // revive them, and the rest are removed after the queries.
                engClsObj = (ObjectType)entry.Value;
                
                //See if this is used anywhere else
                engClsObj.m_methodCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase,
                                                        InternalObjectState.Dropped);
                //See if this is used anywhere else
                engClsObj.m_attributeCollection.ChangeStatesAllObjects(ObjectState.NotInDatabase,
                                                        InternalObjectState.Dropped);
                //Mark child methods as initialized
                engClsObj.MarkChildObjectsAsNotFetched(true);
                
                //using the conn restrictions so as to not retrieve all.
                //add types to their resp. arrayLists in the hash.
                if (!objsLeftForRefresh.ContainsKey(engClsObj.m_ownerSchema))
                {
                    // Names are grouped by owner so the where clauses can limit each schema to its
                    // own types.
                    objsLeftForRefresh[engClsObj.m_ownerSchema] = 
                                     new ArrayList(20);
                }
                ((ArrayList)objsLeftForRefresh[engClsObj.m_ownerSchema]).Add(engClsObj.m_name);
            }//End of foreach(DictionaryEntry entry in pObjList)
            
            //Now we have a hash table consisting of the objects to be fetched
            //in each schema. Hence we iterate through it, 
            //for every scheema key, if we find a restriction for it, 
            //use the where clause with IN array, else use all.
            
            ArrayList seqOfCmdsList = new ArrayList(2);
            ArrayList seqOfParamLists= new ArrayList(2);           

            
            // Both callers pass false, so both queries always run.
            if (!pForGenCrtScr) 
            {
                //objsLeftForRefresh arrayLists have entries for all the objects
                //to be fetched. Now, build the where clause with those entries.
                Utils.completeBatchWhereClause(tmpStr, 
                                               "METHODS.OWNER", 
                                               "METHODS.TYPE_NAME", 
                                               objsLeftForRefresh,
                                               paramListMeths, useOnlySchemas);

                Utils.completeBatchWhereClause(tmpStr2, 
                                               "OWNER", 
                                               "TYPE_NAME",
                                               objsLeftForRefresh, 
                                               namesForRef, useOnlySchemas);

                //Now attributes
                //So attributes comes before methods
                string tmpSQL = ObjectTypeSQLContainer.GetAllAttributeQuery(pConn.DBVersion, true);
                // Each command is paired with its parameter list by position in the two lists. The
                // attribute query and namesForRef come first.
                seqOfCmdsList.Add(tmpSQL.Replace("<WHERECLAUSEATTRS>", tmpStr2.ToString()));
                seqOfParamLists.Add(namesForRef);

                //Now all methods
                tmpSQL = ObjectTypeSQLContainer.GetAllMethodQuery(pConn.DBVersion, true);
                seqOfCmdsList.Add(tmpSQL.Replace("<WHERECLAUSEMETHS>", tmpStr.ToString()));
                seqOfParamLists.Add(paramListMeths);
            } //End of if (!pForGenCrtScr)

            bool bSuccessful = true;
            int cnt= 0;

            try
            {
                for(cnt= 0; cnt < seqOfCmdsList.Count; cnt++)
                {
                    
                    tmpDataReader = Utils.Execute(pConn, 
                        seqOfCmdsList[cnt] as string, 
                        seqOfParamLists[cnt] as ArrayList,
                        true, false, null);
    
                    while(tmpDataReader.Read())
                    {
                        //All methods and attributes are already in the db currently
                    
                        objectOwnerName = 
                               (string)tmpDataReader["OWNER"];
                        objectName = 
                                (string)tmpDataReader["NAME"];

                        // The value is trimmed and uppercased before comparison. The values here
                        // are OBJECTINFO, ATTRINFO and METHODS, unlike the numbered INFOTYPE1
                        // values used by InitializeAll.
                        infoType = 
                            ((string)tmpDataReader["INFOTYPE"]).Trim().ToUpper();

                        // The key must match OWNER + "." + NAME exactly as the database returns
                        // them. Rows for types not in pObjList are skipped.
                        engClsObj = (ObjectType) pObjList[objectOwnerName + "." + objectName];

                        if (engClsObj != null)
                        {
                            if (infoType == "OBJECTINFO")
                            {
                                engClsObj.ExtractObjectInfo(tmpDataReader, false); 
                                engClsObj.ObjectExists();
                            }
                            else if (infoType == "ATTRINFO")
                            {
                                engClsObj.ExtractAttributeInfo(tmpDataReader);
                            }
                            else if (infoType == "METHODS")
                            {
                                engClsObj.ExtractMethodInfo(tmpDataReader);
                            }//End of else if (infoType == "METHODS")
                        } //End of if (engClsObj != null)
                    } //End of while(tmpDataReader.Read()
                }

                //Now find the objects left over and mark them as dropped 
                //and remove from the cache.

                foreach(DictionaryEntry entry in pObjList)
                {
                    engClsObj = (ObjectType)entry.Value;
                    // Types whose internal state is Dropped skip the sweep and are not marked as
                    // fetched.
                    if (engClsObj.m_internalState != InternalObjectState.Dropped)
                    {
                        engClsObj.m_methodCollection.RemoveObjects(InternalObjectState.Dropped, true);
                        engClsObj.m_attributeCollection.RemoveObjects(InternalObjectState.Dropped, true);
                        engClsObj.AttributeMethodsFetched();
                        engClsObj.MarkAllMethodParamsAsNotFetched();
                    } //End of if (engClsObj.m_internalState != InternalObjectState.Dropped)
                }//End of foreach(DictionaryEntry entry in pObjList)

                // Source text is refreshed in its own batch, after attributes and methods.
                SourceTypeBase.BatchRefreshAllSource(pObjList.Values, useOnlySchemas,
                    SchemaObjectType.ObjectType, pConn);
            } //End of try
            catch(OracleException exc)
            { 
                throw new OmoException(exc);
            }
            finally
            {
                if (tmpDataReader != null)
                {
                    tmpDataReader.Dispose();
                } //End of if (tmpDataReader != null)
            }
            return bSuccessful;
        } //End of BatchUpdate
        
        #endregion


        #region Internal functions override for base 

        protected override bool CreateOrReplace(bool useProperties, 
                bool replaceFlag, bool wrapped, bool appendSchemaName)
        {
            OracleCommand tmpCmd= null;
            string tmpStr= string.Empty;            
            try 
            {                
                ReInitErrorCollection();
                tmpCmd = null;
                tmpStr = string.Empty;
                
                tmpCmd = InitAndGetOracleCommand;
                tmpCmd.Parameters.Clear();

                if (!useProperties)
                {
                    tmpStr = m_sqlGenerator.GetSpecificationStatement(this, 
                        replaceFlag, true);
                }
                else
                {
                    if (!m_isAuthIdFetched && ObjectState.InDatabase == m_state)
                    {
                        FetchAuthIdInfo();
                    }
                    // Replacing loads every existing attribute and method first, so the statement
                    // is built from all members.
                    if (replaceFlag)
                    {
                        GetAttributeAndMethods();
                    }
                    // With true, methods already in the database keep their numbers and new ones
                    // are numbered after them: three stored methods plus two new ones give the new
                    // ones 4 and 5. With false, every method is renumbered 1, 2, 3 and so on in
                    // collection order.
                    SetOverloadNumbers(replaceFlag);
                    tmpStr = m_sqlGenerator.GetCreateSQL(
                        this, replaceFlag, true, appendSchemaName);
                }

                if (wrapped)
                {
                    // The wrapped text replaces the statement before it runs.
                    tmpStr = SrcTypeHelper.GetWrappedTextAndCreate(tmpStr,
                        m_conn);
                }//End of if (wrapped)
                tmpCmd.CommandText = tmpStr;
                tmpCmd.CommandType = CommandType.Text;
                
                Utils.ExecuteNonQuery(tmpCmd);
                
                // A new type is added to the schema cache only after the statement succeeds.
                if (m_state != ObjectState.InDatabase)
                {
                    ((Schema)m_parent).AddOrReplaceDBObject(this, 
                        SchemaObjectType.ObjectType); 
                }

                if (useProperties || wrapped)
                {
                    // The first 18 characters of the executed statement are dropped before it is
                    // kept as SourceText, and 7 for a plain create. The generator's leading text
                    // must keep those lengths, and a shorter statement makes Substring throw
                    // ArgumentOutOfRangeException. With wrapped set, the cut is taken from the
                    // wrapped text.
                    if (replaceFlag)
                    {
                        SourceText = tmpStr.Substring(18, tmpStr.Length - 18);
                    }
                    else
                    {
                        SourceText = tmpStr.Substring(7, tmpStr.Length - 7);
                    }
                    // Members are marked existing through the Attributes and Methods properties,
                    // which may load from the database if they were not yet fetched.
                    if (useProperties)
                    {
                        //Mark new attributes and methods as in db also
                        foreach(ObjectAttribute attr in Attributes)
                        {
                            attr.ObjectExists();
                        }
                        foreach (ObjectMethod method in Methods)
                        {
                            method.Parameters.ChangeInternalStateAllObjects(
                                InternalObjectState.Database);
                            method.ObjectExists();
                        }
                    } //End if (useProperties)
                } //End of if (useProperties)
                // Unlike Alter, this path calls ObjectExists even when warnings were raised. Only
                // the status and the return value show them.
                if (!m_gotWarnings)
                {
                    m_status = Status.Valid;
                }
                else
                {
                    m_status= Status.Invalid;                    
                }

                ObjectExists();
                return (m_gotWarnings ? false : true);
            } //End of try
            catch(OracleException exc) 
            {   
                throw new OmoException(exc);
            } //End of catch(OracleException exc)
            finally
            {
                // Parameters are cleared on every exit, including after an exception.
                InitAndGetOracleCommand.Parameters.Clear();
            }
        } //End of CreateOrReplace

        protected override SchemaObjectType GiveMyType()
        {
            return SchemaObjectType.ObjectType;
        } //End of GiveMyType

        private void MarkAllMethodParamsAsNotFetched()
        {
            //Iterate through methods of type and mark each as not fetched
            foreach (ObjectMethod method in m_methodCollection)
            {
                method.MarkChildObjectsAsNotFetched();
            }
        } //End of MarkAllMethodParamsAsNotFetched

        protected internal override void MarkChildObjectsAsNotFetched(
            bool fromConnection)
        {
            // Clearing these flags makes Methods, Attributes and Body reread on next access. The
            // body gets the same call.
            m_methodsFetched = false;
            m_attributesFetched = false;
            m_bObjectTypeBodyFetched = false;
            if (m_objTypeBody != null)
                m_objTypeBody.MarkChildObjectsAsNotFetched(fromConnection);
            
            base.MarkChildObjectsAsNotFetched(fromConnection);
        }//End of MarkAllMethodParamsAsNotFetched 

        #endregion //Internal functions override for base

        #region Methods dealing with Object Type Body

        /// <summary>
        /// Fetches a particular's object type body
        /// </summary>
        private void FetchObjectTypeBody()
        {
            // The body is created once with the type's name and owner and reused on later fetches.
            if (m_objTypeBody == null)
            {
                m_objTypeBody = new ObjectTypeBody(ParentSchema);
                m_objTypeBody.m_name = m_name;
                m_objTypeBody.m_ownerSchema = m_ownerSchema;
            }
            try
            {
                SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB(
                   m_objTypeBody, SchemaObjectType.ObjectTypeBody, true);
            }
            catch (OmoException e)
            {
                // OBJECT_DELETED means there is no body: m_objTypeBody becomes null and no error
                // is raised. Any other OmoException propagates.
                if (e.ErrorCode == ErrRes.OBJECT_DELETED)
                {
                    m_objTypeBody = null;
                }
                else
                    throw e;
            }
            m_bObjectTypeBodyFetched = true; 
        }//End of FetchObjectTypeBody

        #endregion Methods dealing with Object Type Body

        #region Methods related to initialize

        /// <summary>
        /// Rereads the type's own row. Returns true only when the row was applied, and false when
        /// ContinueWithRefresh declines.
        /// </summary>
        private bool RefreshObjectTypeInfo()
        {
            int cnt = 0;
            OracleDataReader tmpDataReader = null;            
            
            try
            {
                string tmpSQL = ObjectTypeSQLContainer.GetInitializeRefreshSQL(m_conn.DBVersion, true, false);
                tmpDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSQL, m_name,
                                                        m_ownerSchema, SchemaObjectType.ObjectType, m_conn, false, false);

                string oldName = m_name, oldSchema = m_ownerSchema;
                while (tmpDataReader.Read())
                {
                    // Only the first row is processed, and any later rows are read and ignored.
                    if (cnt == 0)
                    {
                        if (ContinueWithRefresh(tmpDataReader))
                        {
                            // InitAttributes also clears m_isAuthIdFetched before the row is read.
                            InitAttributes();
                            ExtractObjectInfo(tmpDataReader, true);
                            ++cnt;
                        } //End of if (ContinueWithRefresh(tmpDataReader))
                        else
                        {
                            // When ContinueWithRefresh declines, nothing is reread. The false
                            // result makes DoRefresh keep the child caches.
                            ObjectExists();
                            return false;
                        }
                    } //End if (cnt == 0)
                } //End of while (tmpDataReader.Read())

                // No row means the type is gone, and ObjectNotExists(true) throws OBJECT_DELETED.
                if (cnt == 0)
                {
                    ObjectNotExists(true);
                    return false;
                }
                else
                {
                    ObjectExists();
                    ((Schema)m_parent).NameOwnerChanged(this, oldSchema, oldName, SchemaObjectType.ObjectType);
                }
                return true;
            } //End try
            catch (OracleException exc)
            {
                throw new OmoException(exc);
            } //End catch
            finally
            {
                if (tmpDataReader != null)
                {
                    tmpDataReader.Close();
                    tmpDataReader.Dispose();
                }
            }
        }

        #endregion //Methods related to initialize

        #region SaveDBAttributes class

        /// <summary>
        /// Holds the type's own properties: once as current values, and once as the copy kept in
        /// m_dbAttributes.
        /// </summary>
        internal class ObjectTypeAttributes
        {
            internal int        m_attributes;
            internal int        m_methods;
            internal bool       m_predefined;
            internal bool       m_inComplete;
            internal int        m_localAttributes;
            internal int        m_localMethods;
            internal string     m_superTypeName = string.Empty;
            internal string     m_superTypeOwner = string.Empty;
            internal bool       m_isInstantiable;
            internal bool       m_isFinal;
            internal AuthID     m_authID;

            /// <summary>
            /// Every field is copied, and all are value types or strings, so later edits to the
            /// current set never reach the copy.
            /// </summary>
            internal ObjectTypeAttributes Clone()
            {
                ObjectTypeAttributes o = new ObjectTypeAttributes();
                o.m_attributes = m_attributes;
                o.m_predefined = m_predefined;
                o.m_inComplete = m_inComplete;
                o.m_superTypeName = m_superTypeName;
                o.m_superTypeOwner = m_superTypeOwner;
                o.m_isInstantiable = m_isInstantiable;
                o.m_isFinal = m_isFinal;
                o.m_methods = m_methods;
                o.m_localAttributes = m_localAttributes;
                o.m_localMethods = m_localMethods;
                o.m_authID = m_authID;
                return o;
            } //End of Clone

            internal ObjectTypeAttributes() {}
            
                
            internal void ReInitialize()
            {
            } //End of ReInitialize()

            /// <summary>
            /// Defaults are zero counts, no supertype, not instantiable, not final, and Definer.
            /// </summary>
            protected internal void InitAttributes()
            {
                m_attributes = 0;
                m_methods = 0;
                m_predefined = false;
                m_inComplete = false;
                m_localAttributes= 0;
                m_localMethods= 0;
                m_superTypeName = string.Empty;
                m_superTypeOwner = string.Empty;
                m_isInstantiable= false;
                m_isFinal= false;
                m_authID = AuthID.Definer;
            } //End of InitAttributes

        } //End of SaveDBAttributes

        #endregion //SaveDBAttributes class
    } //End of ObjectType class
}//End of namespace Oracle.Management.Omo
