/*
 * Loads stored program units from the Oracle data dictionary and runs them. The loaders cover
 * basic properties, debug flags, source text, compile errors and parameter default flags, and they
 * push each value into SourceTypeBase objects through ReadBasicProperties, SetSourceText,
 * ObjectExists and ObjectNotExists. Every Get*FromDB loader reads its query through a data reader
 * and closes that reader in a finally block. Execution runs from ExecuteMethod through SetDBType
 * and FillCommandWithParameters to Utils.ExecuteNonQuery, then AssignValue and FetchAndFillOutput
 * use GetValueFromMELTALINParam to turn provider values back into Parameter values. DBMS_OUTPUT is
 * enabled and then drained in rounds of 80 lines, and DBMS_DDL.WRAP is called on DDL text. Most
 * methods rethrow an OracleException wrapped in an OmoException.
 */
using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Collections.Generic;
using System.Text;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Helper class for handling sources used for storedprocedures and packages
    /// </summary>
	public abstract class SrcTypeHelper
	{
        /// <summary>
        /// Binds NAME and SCHEMA for single-object queries, and TYPE when bAddType is set, then
        /// runs the query and returns the open reader. The caller owns the reader and must close
        /// and dispose it, as every caller here does in its finally block. Batch queries (forBatch
        /// true) get no NAME or SCHEMA binds, so objName and objSchema are ignored and String.Empty
        /// is passed for them.
        /// </summary>
        static internal OracleDataReader ExecuteQueryForSrcTypes(String queryToExecute,
																   String objName,
																   String objSchema,
																   SchemaObjectType objType,
																   Connection conn,
																   bool forBatch,
																   bool bAddType)
        {
            // Collects the bind parameters in the order NAME, SCHEMA, TYPE. A batch query with
            // bAddType false executes with an empty list.
            ArrayList paramList = new ArrayList();

            OracleDataReader odr = null;
            OracleParameter nameParam = null;
            OracleParameter schemaParam = null;
            OracleParameter typeParam = null;

            if (!forBatch)
            {
                nameParam = new OracleParameter("NAME", OracleDbType.Varchar2, objName, ParameterDirection.Input);
                schemaParam = new OracleParameter("SCHEMA", OracleDbType.Varchar2, objSchema, ParameterDirection.Input);
                paramList.Add(nameParam);
                paramList.Add(schemaParam);
            }

            if (bAddType)
            {
                // The SchemaObjectType is turned into the dictionary type string by
                // Utils.GetSchemaObjectType before it is bound.
                String type = Utils.GetSchemaObjectType(objType);
                typeParam = new OracleParameter("TYPE", OracleDbType.Varchar2, type, ParameterDirection.Input);
                paramList.Add(typeParam);
            }

            odr = Utils.Execute(conn, queryToExecute, paramList, true, false, null, 2);
            
            // The bind parameters are disposed right after execution, so only the reader outlives
            // this method.
            if (!forBatch)
            {
                if (nameParam != null)
                    nameParam.Dispose();

                if (schemaParam != null)
                    schemaParam.Dispose();
            }

            if (bAddType && typeParam != null)
                typeParam.Dispose();

            if (paramList != null)
                paramList.Clear();
            paramList = null;

            return odr;
        }

        /// <summary>
        /// Convenience overload that always asks ContinueWithRefresh, so a declined refresh leaves
        /// the object as it is and returns false.
        /// </summary>
        static internal bool GetBasicPropertiesFromDB(SourceTypeBase obj, SchemaObjectType objType)
        {
            return GetBasicPropertiesFromDB(obj, objType, true);
        }

        /// <summary>
        /// Reads one result set that mixes property rows, where OWNER is non-null, with debug-flag
        /// rows, where OWNER is DBNull. It returns false without rereading properties when
        /// checkForModificationInDB is set and ContinueWithRefresh declines a property row.
        /// Otherwise it returns true after marking the object as existing or, when no row came back
        /// at all, as not existing.
        /// </summary>
        static internal bool GetBasicPropertiesAndDebugFlagsFromDB(SourceTypeBase obj, SchemaObjectType objType, bool checkForModificationInDB)
        {
            OracleDataReader odr = null;
            try
            {
                odr = ExecuteQueryForSrcTypes(SrcTypeSQLContainer.GetBasicPropertiesAndDebugFlagsSQL(obj.m_conn.DBVersion), obj.m_name, obj.m_ownerSchema, objType, obj.m_conn, false, true);
                int count = 0;
                // Name and owner are captured before any row is read, so NameOwnerChanged receives
                // the values the object had when the refresh started, even after
                // ReadBasicProperties replaces them.
                string tName = obj.m_name;
                string tOwner = obj.m_ownerSchema;
                while (odr.Read())
                {
                    // A DBNull OWNER marks a row that carries only compiler debug flags rather
                    // than object properties.
                    bool forDropped = odr["OWNER"] is DBNull;
                    if (!forDropped)
                    {
                        // With checking off, every property row is read. With checking on,
                        // ContinueWithRefresh decides from the current row whether to go on.
                        // InitAttributes resets an already initialized object before new values
                        // are read into it.
                        if (!checkForModificationInDB || obj.ContinueWithRefresh(odr))
                        {
                            if (obj.m_isInitialized)
                                obj.InitAttributes();
                        }
                        else
                        {
                            // When the refresh is declined, the object is marked existing and
                            // every remaining row is read as debug flags, so the flags are still
                            // fetched even though properties are not reread.
                            obj.ObjectExists();
                            while (odr.Read())
                            {
                                obj.m_compilerFlags.ReadDebugFlagsFromDB(odr, obj.m_conn.DBVersion);
                                obj.m_bDebugFlagFetched = true;
                            }
                            // False tells the caller that the properties were not reread.
                            return false;
                        }
                        
                        obj.ReadBasicProperties(odr);
                    }
                    else
                    {
                        obj.m_compilerFlags.ReadDebugFlagsFromDB(odr, obj.m_conn.DBVersion);
                        obj.m_bDebugFlagFetched = true;
                    }
                    // Runs for debug-flag rows too, each time with the owner and name captured
                    // before the loop.
                    obj.ParentSchema.NameOwnerChanged(obj, tOwner, tName, objType);
                    count++;
                }
                // count includes debug-flag rows, so a result holding only debug-flag rows still
                // marks the object as existing.
                if (count == 0)
                    obj.ObjectNotExists(true);
                else
                    obj.ObjectExists();
                return true;
            }
            catch (OracleException e)
            {
                // Database errors reach callers only as an OmoException.
                throw new OmoException(e);
            }
            finally
            {
                if (odr != null)
                {
                    odr.Close();
                    odr.Dispose();
                }
            }
        }

        
		/// <summary>
		/// Unlike the debug-flag variant, only the first row is tested with ContinueWithRefresh.
		/// Every row after it is still passed to ReadBasicProperties and NameOwnerChanged, with the
		/// owner and name captured before the loop.
		/// </summary>
		static internal bool GetBasicPropertiesFromDB(SourceTypeBase obj, SchemaObjectType objType, bool checkForModificationInDB)
		{
			OracleDataReader odr = null;
			try			
			{
				odr = ExecuteQueryForSrcTypes(SrcTypeSQLContainer.GetBasicPropertiesSQL(obj.m_conn.DBVersion, objType, false), obj.m_name, obj.m_ownerSchema, objType, obj.m_conn, false, true);
				int count = 0 ;
				string tName = obj.m_name;
				string tOwner = obj.m_ownerSchema ;
				while (odr.Read())
				{
					// count is 0 only for the first row, so the change check runs at most once per
					// call.
					if (count == 0 )
					{
						if (!checkForModificationInDB || obj.ContinueWithRefresh(odr))
						{
							if (obj.m_isInitialized)
								obj.InitAttributes();
						}
						else
						{
							count++ ;
							// The returned row shows the object is present, so it is marked
							// existing even though its properties stay as they were.
							obj.ObjectExists();
							return false;
						}
					}
					
					obj.ReadBasicProperties(odr);
					
					obj.ParentSchema.NameOwnerChanged(obj, tOwner, tName, objType);
					count++;
				}
				// Zero rows means the object was not found. ObjectNotExists gets true here, while
				// the batch path passes false.
				if (count == 0 )
					obj.ObjectNotExists(true);
				else
					obj.ObjectExists();
				return true;
			}
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				if ( odr != null )
				{
					odr.Close();
					odr.Dispose();
				}
			}
		} // GetBasicPropertiesFromDB()
        
		/// <summary>
		/// Refreshes many objects from one query whose rows carry OWNER and NAME. hashedObjs maps
		/// "OWNER.NAME" keys, built from the raw column values, to SourceTypeBase objects, and rows
		/// whose key is absent are skipped. Returns false when any object in the table is in the
		/// Dropped internal state after the pass.
		/// </summary>
		static internal bool GetBatchBasicPropertiesFromDB(Hashtable hashedObjs, 
															 String queryToExecute,
															 Connection conn,
															 bool readAuthIdInfo,
															 SchemaObjectType schemaObjType)
		{
			OracleDataReader odr = null;
			try			
			{
				odr = ExecuteQueryForSrcTypes(queryToExecute, String.Empty, String.Empty, schemaObjType, conn, true, true);
				// oldName and oldOwner hold the key of the group being read. Empty strings mean no
				// matched group has started yet.
				string oldName = string.Empty;
				string oldOwner = string.Empty;
				string newName, newOwner;
				string oldNameXQuote = string.Empty; // old name without quotes
				string oldOwnerXQuote = string.Empty;
                bool bReturnSuccess = true; // For dropped objects
                
				SourceTypeBase obj = null;
				while (odr.Read())
				{
					newOwner = (string) odr["OWNER"];
					newName = (string) odr["NAME"];
					
					// A new group starts on the first row, or whenever OWNER or NAME differs from
					// the last matched row, so the query must return each object's rows next to
					// each other. Example: rows A.P1, A.P1, A.P2 give two groups, and ObjectExists
					// for P1 fires when the A.P2 row arrives.
					if ( ( oldName.Length == 0 ) || ( oldOwner.Length == 0 ) || (!oldName.Equals(newName)) || (!oldOwner.Equals(newOwner)))
					{
						// Closes out the previous object before switching to the next one.
						if (obj != null)
							obj.ObjectExists();
						// The lookup key is owner and name joined by a dot, exactly as they come
						// from the reader. A miss leaves obj null, and that row is ignored.
						obj = (SourceTypeBase) hashedObjs[(newOwner + "." + newName)];
						if (obj != null)
						{
							// For the first row of a group, the previous name and owner are the
							// object's own stored values, taken before ReadBasicProperties can
							// change them.
							oldNameXQuote = obj.m_name;
							oldOwnerXQuote = obj.m_ownerSchema;
						}
					}
					else 
					{
						// For later rows of the same group, the row's own OWNER and NAME are
						// passed to NameOwnerChanged as the previous values.
						oldNameXQuote = newName;
						oldOwnerXQuote = newOwner;
					}
					if (obj != null)
					{
						// An initialized object is reset before each row of its group is read, so
						// values from an earlier row of the same group do not carry over.
						if (obj.m_isInitialized)
							obj.InitAttributes();
						
                        obj.ReadBasicProperties(odr);

						// Authid details are read from the same row, and only when the caller's
						// query selects them.
						if ( readAuthIdInfo )
							obj.ReadAuthIdInfo(odr);
						(obj.m_parent as Schema).NameOwnerChanged(obj, oldOwnerXQuote, oldNameXQuote, schemaObjType);
						// oldName and oldOwner advance only for matched rows. After an unmatched
						// row they still hold the last matched key, so every row of an unmatched
						// group repeats the hashtable lookup.
						oldName = newName ;
						oldOwner = newOwner;
					}
				}
				// The last group has no following row to close it, so it is marked existing here.
				if (obj != null)
					obj.ObjectExists();

                // Any object found in the Dropped state after the pass is reported as not
                // existing, with false passed to ObjectNotExists, and makes the method return
                // false.
                foreach (DictionaryEntry kvp in hashedObjs)
                {
                    SourceTypeBase src = (SourceTypeBase) kvp.Value;
                    if (src.m_internalState == InternalObjectState.Dropped)
                    {
                        src.ObjectNotExists(false);
                        bReturnSuccess = false;
                    }
                }
                return bReturnSuccess;
			}
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				if ( odr != null )
				{
					odr.Close();
					odr.Dispose();
				}
			}
		}
		/// <summary>
		/// Rebuilds source text for many objects from rows of OWNER, NAME and TEXT. The TEXT values
		/// of consecutive rows with the same owner and name are concatenated. The result is handed
		/// to SetSourceText when the next object starts and once more after the last row. Text is
		/// appended in reader order, so the query must return each object's lines grouped together
		/// and in sequence.
		/// </summary>
		static internal void GetBatchSourceFromDB(Hashtable hashedObjs, 
												   String queryToExecute,
												   Connection conn,
												   SchemaObjectType objType)
		{
			OracleDataReader odr = null;
			try           
			{
				odr = ExecuteQueryForSrcTypes(queryToExecute, String.Empty, String.Empty, objType, conn, true, true);
				string oldName = string.Empty;
				string oldOwner = string.Empty;
				string newName, newOwner;
				SourceTypeBase obj = null;
				System.Text.StringBuilder sbldr = new System.Text.StringBuilder();
				while (odr.Read())
				{
					newOwner = (string) odr["OWNER"];
					newName = (string) odr["NAME"];
					// Uses the same grouping rule as the batch properties load: the first matched
					// row, or a change in OWNER or NAME, starts a new object.
					if ( ( oldName.Length == 0 ) || ( oldOwner.Length == 0 ) || (oldName != newName) || (oldOwner != newOwner))
                    {
						if (obj != null)
						{
							// Flushes the collected text to the previous object and empties the
							// builder, so its lines do not spill into the next object.
							obj.SetSourceText(sbldr.ToString());
							sbldr.Remove(0,sbldr.Length);
						}
						obj = (SourceTypeBase) hashedObjs[(newOwner + "." + newName)];
                    }
                    if ( obj != null )
                    {
                        Object o = odr["TEXT"];
                        // A NULL TEXT row adds nothing but still belongs to the current object.
                        if ( ! ( o is System.DBNull ) )
                            sbldr.Append( (string) o );
                        oldName = newName;
                        oldOwner = newOwner;
					}
				}
				// Final flush for the last object. An empty reader sets no text on any object.
				if (obj != null)
					obj.SetSourceText(sbldr.ToString());
			}	
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				if ( odr != null )
				{
					odr.Close();
					odr.Dispose();
				}
			}
		}

        /// <summary>
        /// Uses the same grouping and concatenation as the overload above, but the caller supplies
        /// the bind list and the query runs through Utils.Execute directly, without the NAME,
        /// SCHEMA or TYPE binds from ExecuteQueryForSrcTypes. The hashtable value is taken with as,
        /// so an entry of another type counts as a miss instead of throwing.
        /// </summary>
        static internal void GetBatchSourceFromDB(Hashtable hashedObjs,
                                    String queryToExecute,
                                    Connection conn,
                                    SchemaObjectType objType,
                                    ArrayList paramList)
        {
            OracleDataReader odr = null;
            try
            {
                odr = Utils.Execute(conn, queryToExecute, paramList, true, false, string.Empty);
                string oldName = string.Empty;
                string oldOwner = string.Empty;
                string newName, newOwner;
                SourceTypeBase obj = null;
                System.Text.StringBuilder sbldr = new System.Text.StringBuilder();
                while (odr.Read())
                {
                    newOwner = (string)odr["OWNER"];
                    newName = (string)odr["NAME"];
                    if ((oldName.Length == 0) || (oldOwner.Length == 0) || (oldName != newName) || (oldOwner != newOwner))
                    {
                        if (obj != null)
                        {
                            obj.SetSourceText(sbldr.ToString());
                            sbldr.Remove(0, sbldr.Length);
                        }
                        obj = hashedObjs[(newOwner + "." + newName)] as SourceTypeBase;
                    }
                    if (obj != null)
                    {
                        Object o = odr["TEXT"];
                        if (!(o is System.DBNull))
                            sbldr.Append((string)o);
                        oldName = newName;
                        oldOwner = newOwner;
                    }
                }
                if (obj != null)
                    obj.SetSourceText(sbldr.ToString());
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (odr != null)
                {
                    odr.Close();
                    odr.Dispose();
                }
            }
        }

		/// <summary>
		/// Loads the full source text of one object by concatenating the TEXT column of every
		/// returned row. No rows marks the object as not existing and leaves its text untouched,
		/// while rows whose TEXT is all NULL give an empty string.
		/// </summary>
		static internal void GetSourceFromDB(SourceTypeBase obj, SchemaObjectType objType)
		{
			System.Text.StringBuilder	sbldr = new System.Text.StringBuilder();
			OracleDataReader			odr = null;
			try			
			{
				object txt = null;
				odr = ExecuteQueryForSrcTypes(SrcTypeSQLContainer.GetSourceSQL(obj.m_conn.DBVersion, objType, false), obj.m_name, obj.m_ownerSchema, objType, obj.m_conn, false, true);
				int count = 0 ;
				while(odr.Read())
				{
					// count counts rows rather than non-null texts, so presence is decided by row
					// count alone.
					count ++ ;
					txt = odr["TEXT"] ;
					if (!(txt is System.DBNull))
						sbldr.Append((string)txt) ;
				}				
				if (count == 0)
					obj.ObjectNotExists(true);
				else
					obj.SetSourceText(sbldr.ToString());
			}	
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				if ( odr != null )
				{
					odr.Close();
					odr.Dispose();
				}
                sbldr = null;
			}
		}

		/// <summary>
		/// Reads properties and source text from one combined query: the first row supplies the
		/// properties, and every row, the first included, adds its TEXT. Unlike
		/// GetBasicPropertiesFromDB, the ContinueWithRefresh check is always made. Returns false
		/// when the refresh is declined, otherwise true.
		/// </summary>
		static internal bool GetBasicPropertiesAndSourceFromDB(SourceTypeBase obj, SchemaObjectType objType)
		{
			OracleDataReader odr = null;
            System.Text.StringBuilder sbldr = new System.Text.StringBuilder();
			try			
			{
				odr = ExecuteQueryForSrcTypes(SrcTypeSQLContainer.GetSourceAndBasicSQL(obj.m_conn.DBVersion, objType), obj.m_name, obj.m_ownerSchema, objType, obj.m_conn, false, true);
				
                bool bReadBasicProp = false;
				object txt = null;
				int count = 0 ;
				string tName = obj.m_name;
				string tOwner = obj.m_ownerSchema ;
				while (odr.Read())
				{
					// bReadBasicProp turns true after the first row, so properties and
					// NameOwnerChanged are handled once and later rows only add text.
					if (!bReadBasicProp)
					{
						if (count == 0 )
						{
							// count is 0 here only on the first row. A declined refresh leaves
							// both the properties and the source text as they were.
							if (obj.ContinueWithRefresh(odr))
							{
								if (obj.m_isInitialized)
									obj.InitAttributes();
							}
							else
							{
								count ++ ;
								bReadBasicProp = true;
								obj.ObjectExists();
								return false;
							}
						}

						obj.ReadBasicProperties(odr);
						bReadBasicProp = true ;
						
						obj.ParentSchema.NameOwnerChanged(obj, tOwner, tName, objType);
					}
					txt = odr[ "TEXT" ] ;
					if (!(txt is System.DBNull))
						sbldr.Append((string)txt) ;
					count++;
				}
				// bReadBasicProp stays false only when the reader was empty, which marks the
				// object absent. Otherwise the collected text is set before ObjectExists is
				// called.
				if (!bReadBasicProp)
					obj.ObjectNotExists(true)	;
				else
				{
					obj.SetSourceText(sbldr.ToString());
					obj.ObjectExists();
				}
				return true;
			}
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				if ( odr != null )
				{
					odr.Close();
					odr.Dispose();
				}
				sbldr  = null;
			}
		}
		
		/// <summary>
		/// Generates OracleType for the OMO data types based on returnValue type and sets it on the orclParam. 
		/// </summary>
		/// <param name="orclParam">input-output param, assigned oracle type as ouput</param>
		/// <param name="returnValue">param whose type has to be set on orclParam</param>
		static internal void SetDBType(OracleParameter orclParam, Parameter returnValue)
		{
			int retIndex = Utils.ENTRY_NOT_FOUND;
            // The listed PL/SQL types get a provider-specific OracleDbType from
            // Utils.GetMELTALINTypeIndex, and all other types get a System.Data.DbType from
            // Utils.GetDbTypeIndex. If either lookup returns ENTRY_NOT_FOUND, an OmoException
            // naming the PL/SQL type as unsupported is thrown.
            switch (returnValue.DataType.PLSQLType)
            {
                case PLSQLType.NVARCHAR2:
                case PLSQLType.NCHAR:
                case PLSQLType.NUMBER:
                case PLSQLType.DEC:
                case PLSQLType.DECIMAL:
                case PLSQLType.DOUBLE_PRECISION:
                case PLSQLType.FLOAT:
                case PLSQLType.NUMERIC:
                case PLSQLType.REAL:
                case PLSQLType.DATE:
                case PLSQLType.TIME:
                case PLSQLType.TIME_WITH_TIME_ZONE:
                case PLSQLType.TIMESTAMP:
                case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
                case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                case PLSQLType.INTERVAL_YEAR_TO_MONTH:
                case PLSQLType.INTERVAL_DAY_TO_SECOND:
                case PLSQLType.CLOB:
                case PLSQLType.NCLOB:
                case PLSQLType.BLOB:
                case PLSQLType.BFILE:
                case PLSQLType.REF_CURSOR:
                case PLSQLType.TIMESTAMP_UNCONSTRAINED:
                case PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED:
                case PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED:
                case PLSQLType.YMINTERVAL_UNCONSTRAINED:
                case PLSQLType.DSINTERVAL_UNCONSTRAINED:
                case PLSQLType.XMLTYPE:
                case PLSQLType.SYS_REFCURSOR:
                    // use MELTALIN.NET types
                    retIndex = Utils.GetMELTALINTypeIndex(returnValue.DataType.PLSQLType);
                    if (Utils.ENTRY_NOT_FOUND != retIndex)
                    {
                        // The returned index is cast straight to OracleDbType, so the lookup must
                        // return OracleDbType values for these types.
                        orclParam.OracleDbType = (OracleDbType)retIndex;
                        break;
                    }
                    else
                        throw new OmoException(ErrRes.PARAMETER_TYPE_NOT_SUPPORTED, Utils.GetPLSQLType(returnValue.DataType.PLSQLType));
                default:
                    retIndex = Utils.GetDbTypeIndex(returnValue.DataType.PLSQLType);
                    if (Utils.ENTRY_NOT_FOUND != retIndex)
                    {
                        // The returned index is cast straight to DbType, so this lookup must
                        // return System.Data.DbType values.
                        orclParam.DbType = (DbType)retIndex;
                        break;
                    }
                    else
                        throw new OmoException(ErrRes.PARAMETER_TYPE_NOT_SUPPORTED, Utils.GetPLSQLType(returnValue.DataType.PLSQLType));
            } 
		}
		
        /// <summary>
        /// Overload that runs on the method's own connection by passing null for the connection.
        /// </summary>
        static public void ExecuteMethod(OmoObject methodToExec, ParameterCollection paramColl,  Parameter returnValue, bool isFunction, bool packageOrObjectMethod, bool enableDBMSOut)
        {
            ExecuteMethod(methodToExec, paramColl, returnValue, isFunction, packageOrObjectMethod, enableDBMSOut, null);
        }

        /// <summary>
        /// Runs DBMS_OUTPUT.ENABLE with no arguments, followed by a PUT of an empty string, with no
        /// bind parameters. DBMS_OUTPUT buffers per session, so the lines have to be read back
        /// through this same connection.
        /// </summary>
        static public void EnableDBMSOuts(OracleConnection connTouse)
        {
            ArrayList noParams = null;
            Utils.ExecuteNonQuery(connTouse, "BEGIN DBMS_OUTPUT.ENABLE(); DBMS_OUTPUT.PUT(''); END;", noParams, false);
        }

        /// <summary>
		/// Executes the procedure or function against the database
		/// For executing functions the statement should be called from the SqlPlusControl only
		/// </summary>
		/// <param name="methodToExec">procedure / function to be executed</param>
		/// <param name="paramColl">param collection of the procedure / function, or null</param>
		/// <param name="returnValue">if a function this is set with the return value</param>
        /// <param name="packageOrObjectMethod">true if execute method is on a package / obj type</param>
		static public void ExecuteMethod(OmoObject methodToExec, ParameterCollection paramColl,  Parameter returnValue, bool isFunction, bool packageOrObjectMethod, bool enableDBMSOut, OracleConnection connOnWhichToExecute)
        {
            OracleCommand cmd = null;
            OracleParameter retValParam = null;
            try
            {
                cmd = new OracleCommand();
                
                // Statement caching is turned off for this command.
                cmd.AddToStatementCache = false;
                OracleConnection conn;
                // A caller-supplied connection takes priority; otherwise the object's Connection
                // provides one. The connection is not closed here; only the command and the return
                // parameter are disposed.
                if (connOnWhichToExecute != null)
                {
                    conn = connOnWhichToExecute;
                }
                else
                {
                    conn = methodToExec.m_conn.GetConnection();
                }

                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                // Output is enabled before the call so that DBMS_OUTPUT lines written by the
                // method can be read afterwards with GetDBMSOutPut on the same connection.
                if ( enableDBMSOut )
                {
                    EnableDBMSOuts(conn);
                }
                
                // Builds a qualified name from internal names: owner.parent.method for package or
                // object-type members, owner.method otherwise. Example: owner HR, package EMP_PKG
                // and method RAISE give HR.EMP_PKG.RAISE.
                if ( packageOrObjectMethod )
                    cmd.CommandText = methodToExec.InternalOwnerSchemaName+"."+methodToExec.m_parent.InternalName+"."+methodToExec.InternalName  ;
                else
                    cmd.CommandText = methodToExec.InternalOwnerSchemaName+"."+methodToExec.InternalName  ;
                
                // Binding by name lets FillCommandWithParameters leave out defaulted input
                // parameters without shifting the positions of the others.
                cmd.BindByName = true;

                // The return-value parameter is added before any method parameter, so it sits at
                // index 0. AssignValue below and the skip of index 0 in FetchAndFillOutput both
                // depend on this.
                if (isFunction)
                {
                    if (returnValue != null)
                    {
                        retValParam = new OracleParameter();
                        SetDBType(retValParam, returnValue);
                        retValParam.Direction = ParameterDirection.ReturnValue;
                        // The size comes from the declared data type size. SetDBType has already
                        // thrown for an unsupported return type before the parameter is added.
                        retValParam.Size = (int) returnValue.DataType.Size ;
                        cmd.Parameters.Add(retValParam);
                    }
                }

                FillCommandWithParameters(paramColl, cmd)  ;
                
                Utils.ExecuteNonQuery(cmd, 2);
                
                if (isFunction)
                {
                    if (returnValue != null)
                    {
                        AssignValue(cmd.Parameters[0], returnValue);
                    }
                }
				
                // Output and in-out values are copied back after the return value, and isFunction
                // tells FetchAndFillOutput to start at index 1.
                FetchAndFillOutput(cmd, paramColl, isFunction);
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (cmd != null)
                cmd.Dispose();
                if (retValParam != null)
                retValParam.Dispose();
            }
        }

        /// <summary>
        /// Reads buffered DBMS_OUTPUT lines through the provider connection behind a Connection.
        /// </summary>
        static public void GetDBMSOutPut(ArrayList OutPutLines, Connection con)
        {
            GetDBMSOutPut(OutPutLines, con.GetConnection());
        }

        /// <summary>
        /// Drains DBMS_OUTPUT into OutPutLines, which is cleared first. Each round asks GET_LINES
        /// for up to 80 lines, and the loop goes on while a round returns a full 80, since fewer
        /// means the buffer is empty. Example: 200 buffered lines take three rounds of 80, 80 and
        /// 40, and exactly 80 lines take a second round that returns 0.
        /// </summary>
        static public void GetDBMSOutPut(ArrayList OutPutLines, OracleConnection con)
        {
            OutPutLines.Clear();
            int initialNumberOfLines = 80;
            int linestoread = 80;
            OracleCommand command = new OracleCommand()  ;
            try             
            {
                command.CommandType = CommandType.Text;
                command.Connection = con;
                command.BindByName = false;
                // The anonymous block binds by position: :1 is the number of lines asked for, :2
                // receives the line array, and :3 receives the number of lines GET_LINES actually
                // returned.
                command.CommandText =
                    "DECLARE \n"+
                    "  linesToRead INTEGER := :1; \n"+
                    "  linesToGet DBMS_OUTPUT.CHARARR; \n"+
                    "  linesRead NUMBER(38) := 0; \n"+
                    "BEGIN \n"+
                    "  linesRead := linesToRead;\n"+
                    "  DBMS_OUTPUT.GET_LINES(linesToGet, linesToRead);\n"+
                    "  linesRead := linesToRead; \n"+
                    "  :2 := linesToGet; \n"+
                    "  :3 := linesRead; \n"+
                    "END; ";
                
                // initialNumberOfLines stays 80 while linestoread becomes the count of the last
                // round, so the condition holds only after a full round.
                while (initialNumberOfLines <= linestoread)
                {
                    FillParametersOfDBMSOutput(initialNumberOfLines, command);
                    Utils.ExecuteNonQuery(command, 2);
                    
                    // The third parameter carries the returned line count, and its value is cast
                    // to int directly.
                    linestoread = (int)(command.Parameters[2] as OracleParameter).Value;
                    
                    // NULL entries in the returned array are skipped, and all other lines are
                    // appended in array order.
                    foreach (OracleString line in (command.Parameters[1] as OracleParameter).Value as Array)
                    {
                        if (!line.IsNull)
                        {
                            OutPutLines.Add(line.ToString());
                        }
                    }
                    
                }
                
            }catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the three positional parameters for one GET_LINES round: an input-output count,
        /// an associative array of linesToRead strings, and an output count. Clearing the
        /// collection first lets the same command be reused every round.
        /// </summary>
        static private void FillParametersOfDBMSOutput(int linesToRead, OracleCommand com)
        {
            com.Parameters.Clear();
            OracleParameter[] tempOrclParams = new OracleParameter[3];
            tempOrclParams[0] = new OracleParameter();
            tempOrclParams[0].Value = linesToRead;
            tempOrclParams[0].DbType = DbType.Int32;
            tempOrclParams[0].Direction = ParameterDirection.InputOutput;
            tempOrclParams[1] = new OracleParameter();
            tempOrclParams[1].OracleDbType = OracleDbType.Varchar2;
            tempOrclParams[1].Direction = ParameterDirection.Output;
            // Each round starts with a fresh array sized to the requested count, and each entry is
            // bound with room for 255 characters.
            tempOrclParams[1].Value = new string[linesToRead];
            tempOrclParams[1].ArrayBindSize = new int[linesToRead];
            for (int i = 0; i < linesToRead; i++)
                tempOrclParams[1].ArrayBindSize[i] = 255;
            tempOrclParams[1].Size = linesToRead;
            tempOrclParams[1].CollectionType = OracleCollectionType.PLSQLAssociativeArray;
            tempOrclParams[2] = new OracleParameter();
            tempOrclParams[2].Value = linesToRead;
            tempOrclParams[2].DbType = DbType.Int32;
            tempOrclParams[2].Direction = ParameterDirection.Output;
            for (int k = 0; k < 3; k++)
                com.Parameters.Add(tempOrclParams[k]);
        }

        /// <summary>
        /// Converts a method Parameter into a provider parameter named by its InternalName and
        /// typed through SetDBType. Input passes only the value, Output and ReturnValue pass only
        /// the declared size, and InputOutput passes both.
        /// </summary>
        static public OracleParameter GetMELTALINParamFromOmoParam(Parameter omoParam)
        {
            OracleParameter meltalinParam = new OracleParameter();
            SrcTypeHelper.SetDBType(meltalinParam, omoParam);
            meltalinParam.ParameterName = omoParam.InternalName;
            // Size is set only for directions that bring data back, which gives the provider a
            // buffer sized from the declared type.
            switch (omoParam.Direction)
            {
                case ParameterDirection.Input:
                    meltalinParam.Direction = ParameterDirection.Input;
                    meltalinParam.Value = omoParam.Value;
                    break;
                case ParameterDirection.Output:
                    meltalinParam.Direction = ParameterDirection.Output;
                    meltalinParam.Size = (int)omoParam.DataType.Size;
                    break;
                case ParameterDirection.InputOutput:
                    meltalinParam.Direction = ParameterDirection.InputOutput;
                    meltalinParam.Size = (int)omoParam.DataType.Size;
                    meltalinParam.Value = omoParam.Value;
                    break;
                case ParameterDirection.ReturnValue:
                    meltalinParam.Direction = ParameterDirection.ReturnValue;
                    meltalinParam.Size = (int)omoParam.DataType.Size;
                    break;
            }
            return meltalinParam;
        }

        /// <summary>
        /// Adds one provider parameter per method parameter, in collection order. A null collection
        /// adds none.
        /// </summary>
        static internal void FillCommandWithParameters(ParameterCollection paramColl, OracleCommand cmd)
        {
            int paramCount = 0 ;
            if (paramColl != null)
                paramCount = paramColl.Count ;
            for (int index = 0 ; index < paramCount ; index++)
            {
                // Output and in-out parameters are always bound, even when UseDefaultValue is set;
                // only input parameters can be left to their defaults.
                Parameter omoParam = paramColl[index];
                // Don't want to put a param that will use default value into MELTALIN.NET Command object
                if ( !omoParam.UseDefaultValue || (ParameterDirection.Input != omoParam.Direction) )
                    cmd.Parameters.Add(GetMELTALINParamFromOmoParam(omoParam));
            }
        }

        /// <summary>
        /// Copies the values of Output and InputOutput provider parameters back into the method
        /// parameters with the same name. Input and ReturnValue entries are passed over, and a
        /// provider parameter with no match in paramColl is left alone.
        /// </summary>
        static internal void FetchAndFillOutput(OracleCommand cmd, ParameterCollection paramColl, bool bCalledFromFunc)
        {
            OracleParameter tempOracleParameter = null ;
            Parameter omoParam = null ;
            int paramCount = cmd.Parameters.Count ;
            int indexMin = 0 ;
            // When called from a function, index 0 holds the function's return value, so the scan
            // starts at 1.
            if (bCalledFromFunc)
                indexMin = 1 ;
            for (int index = indexMin ; index < paramCount ; index++)
            {
                tempOracleParameter = cmd.Parameters[index];
                if (tempOracleParameter != null)
                {
                    if ((ParameterDirection.Output == tempOracleParameter.Direction) || (tempOracleParameter.Direction == ParameterDirection.InputOutput))
                    {
                        // MELTALIN parameters carry the method parameter's InternalName, so the
                        // collection lookup by that name finds the matching method parameter.
                        omoParam = paramColl[tempOracleParameter.ParameterName];
                        if (omoParam != null)
                        {
                            AssignValue(tempOracleParameter, omoParam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a provider parameter value into the value stored on a method Parameter, choosing
        /// the conversion by the method parameter's PL/SQL type. A DBNull value, and any provider
        /// structure that reports IsNull, become DBNull.Value, and types in the default branch
        /// return the raw Value.
        /// </summary>
        static public object GetValueFromMELTALINParam(PLSQLType omoType, OracleParameter meltalinParameter)
        {
            object output;
            if (meltalinParameter.Value is System.DBNull)
            {
                output = System.DBNull.Value;
                return output;
            }

            OracleString tempOrclString;
            OracleClob tempOrclClob ;
            OracleBlob tempOrclBlob ;
            OracleBFile tempOrclBFile ;
            OracleRefCursor tempOrclRefCursor;
            DataSet ds;
            OracleDataAdapter meltalinAdapter;
            string cName;
            OracleXmlType tempOrclXmlType;
            OracleIntervalDS tempIntervalDS;
            OracleIntervalYM tempIntervalYM;
            OracleTimeStampTZ tempTimeStampTZ;
            OracleTimeStampLTZ tempTimeStampLTZ;
            OracleTimeStamp tempTimeStamp;
            OracleDate tempDate;
            OracleDecimal tempDecimal;
            // Each cast below expects the provider structure that matches the OracleDbType
            // SetDBType chose for the same PL/SQL type.
            switch (omoType)
            {
                case PLSQLType.NVARCHAR2:
                case PLSQLType.NCHAR:
                    tempOrclString = (OracleString)meltalinParameter.Value;
                    if (tempOrclString.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempOrclString.Value;
                    }
                    break;
                case PLSQLType.CLOB:
                case PLSQLType.NCLOB:
                    tempOrclClob = (OracleClob)meltalinParameter.Value;
                    if (tempOrclClob.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempOrclClob.Value;
                    }
                    break;
                case PLSQLType.BLOB:
                    tempOrclBlob = (OracleBlob)meltalinParameter.Value;
                    if (tempOrclBlob.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempOrclBlob.Value;
                    }
                    break;
                case PLSQLType.BFILE:
                    tempOrclBFile = (OracleBFile)meltalinParameter.Value;
                    if (tempOrclBFile.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempOrclBFile.Value;
                    }
                    break;
                case PLSQLType.REF_CURSOR:
                case PLSQLType.SYS_REFCURSOR:
                    tempOrclRefCursor = (OracleRefCursor)meltalinParameter.Value;
                    if (tempOrclRefCursor.IsNull)
                    {
                        output =  System.DBNull.Value;
                    }
                    else
                    {
                        // A non-null cursor is read in full into a new case-sensitive DataSet,
                        // whose table is named after the parameter or "default" when the name is
                        // empty. The DataSet becomes the returned value.
                        ds = new DataSet();
                        ds.CaseSensitive = true;
                        meltalinAdapter = new OracleDataAdapter();
                        cName = meltalinParameter.ParameterName;
                        if (cName == null || cName.Length == 0)
                            cName = "default" ;
                        meltalinAdapter.Fill(ds, cName, tempOrclRefCursor);
                        output = ds;
                        meltalinAdapter.Dispose();
                    }
                    break;
                case PLSQLType.XMLTYPE:
                    tempOrclXmlType = (OracleXmlType)meltalinParameter.Value;
                    if (tempOrclXmlType.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempOrclXmlType.Value;
                    }
                    break;
                case PLSQLType.INTERVAL_DAY_TO_SECOND:
                case PLSQLType.DSINTERVAL_UNCONSTRAINED:
                    tempIntervalDS = (OracleIntervalDS)meltalinParameter.Value;
                    if (tempIntervalDS.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        // Interval, timestamp, date and number results are returned as the MELTALIN.NET
                        // structures themselves, not converted to .NET types. Strings, LOBs,
                        // BFILEs and XML are unwrapped to their Value.
                        output = tempIntervalDS;
                    }
                    break;
                case PLSQLType.INTERVAL_YEAR_TO_MONTH:
                case PLSQLType.YMINTERVAL_UNCONSTRAINED:
                    tempIntervalYM = (OracleIntervalYM)meltalinParameter.Value;
                    if (tempIntervalYM.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempIntervalYM;
                    }
                    break;
                case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
                case PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED:
                    tempTimeStampTZ = (OracleTimeStampTZ)meltalinParameter.Value;
                    if (tempTimeStampTZ.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempTimeStampTZ;
                    }
                    break;
                case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                case PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED:
                    tempTimeStampLTZ = (OracleTimeStampLTZ)meltalinParameter.Value;
                    if (tempTimeStampLTZ.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempTimeStampLTZ;
                    }
                    break;
                case PLSQLType.TIMESTAMP:
                case PLSQLType.TIMESTAMP_UNCONSTRAINED:
                    tempTimeStamp = (OracleTimeStamp)meltalinParameter.Value;
                    if (tempTimeStamp.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempTimeStamp;
                    }
                    break;
                case PLSQLType.DATE:
                case PLSQLType.TIME:
                case PLSQLType.TIME_WITH_TIME_ZONE:
                    tempDate = (OracleDate)meltalinParameter.Value;
                    if (tempDate.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempDate;
                    }
                    break;
                case PLSQLType.NUMBER:
                case PLSQLType.DEC:
                case PLSQLType.DECIMAL:
                case PLSQLType.DOUBLE_PRECISION:
                case PLSQLType.FLOAT:
                case PLSQLType.NUMERIC:
                case PLSQLType.REAL:
                    tempDecimal = (OracleDecimal)meltalinParameter.Value;
                    if (tempDecimal.IsNull)
                    {
                        output = System.DBNull.Value;
                    }
                    else
                    {
                        output = tempDecimal;
                    }
                    break;
                // Types outside the switch went through the DbType path in SetDBType, and their
                // value is returned as the provider left it.
                default:
                    output = meltalinParameter.Value;
                    break;
            }
            return output;
        }

        /// <summary>
        /// Writes the converted value into the method parameter, using that parameter's own PL/SQL
        /// type to choose the conversion.
        /// </summary>
        static internal void AssignValue(OracleParameter meltalinParameter, Parameter omoParameter)
        {
            omoParameter.Value = SrcTypeHelper.GetValueFromMELTALINParam(omoParameter.DataType.PLSQLType, meltalinParameter);
        }

        /// <summary>
        /// This is a generic function for fetching the errors for flavors : Procecdures, Functions, Packages
        /// and Package Bodies.
        /// </summary>
        /// <param name="objName">Name of the Procedure, Function, Package, Package Body</param>
        /// <param name="objectType">Flavor: Pkg, Pkg Body, Function, Procedure </param>
        /// <param name="objSchema">Owner of the above stated objects.</param>
        static internal ErrorCollection FetchErrors(Connection conn, string objName, SchemaObjectType objectType, string objSchema,
                                         bool bFetchAll)
        {
            OracleDataReader reader = null;
            OracleParameter paramName = null;
            OracleParameter paramType = null;
            OracleParameter paramOwner = null;
            OracleParameter paramType1 = null;
            
            ArrayList paramList = new ArrayList();
            
            try
            {
                // TYPE binds the dictionary type string. When bFetchAll is set, the same string
                // with " BODY" appended is also bound as TYPE1 for the bFetchAll form of the
                // query; for example, PACKAGE also binds PACKAGE BODY.
                string type = Utils.GetSchemaObjectType(objectType);
                paramName = new OracleParameter("NAME", OracleDbType.Varchar2, objName, ParameterDirection.Input);
                paramType = new OracleParameter("TYPE", OracleDbType.Varchar2, type, ParameterDirection.Input);
                paramOwner = new OracleParameter("SCHEMA", OracleDbType.Varchar2, objSchema, ParameterDirection.Input);

                paramList.Add(paramName);
                paramList.Add(paramType);
                paramList.Add(paramOwner);            

                if (bFetchAll)
                {
                    paramType1 = new OracleParameter("TYPE1", OracleDbType.Varchar2, type + " BODY", ParameterDirection.Input);
                    paramType1.SourceColumn = "TYPE";
                    paramList.Add(paramType1);
                }

                reader = Utils.Execute(conn, SrcTypeSQLContainer.GetErrorsSQL(conn.DBVersion, bFetchAll), paramList, true, false, null);
                // GetErrors returns null when the query finds no rows, so callers must expect null
                // rather than an empty collection.
                ErrorCollection theErrs = GetErrors(reader, conn);
                return theErrs;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                // The reader and every bound parameter are disposed whether or not the query
                // succeeded.
                paramList = null;

                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose(); 
                }

                if (paramName != null)
                    paramName.Dispose();

                if (paramType != null)
                    paramType.Dispose();

                if (paramOwner != null)
                    paramOwner.Dispose();

                if (paramType1 != null)
                    paramType1.Dispose();
            }
        }

        /// <summary>
        /// Builds an Error for each row of an error query, reading SEQUENCE, LINE and POSITION as
        /// decimals and TEXT as a string. The collection is created on the first row, so an empty
        /// reader returns null. The reader is left open for the caller to close.
        /// </summary>
        static internal ErrorCollection GetErrors(OracleDataReader reader, Connection conn)
        {
            try
            {
                ErrorCollection errLog = null;

                int rowCount = 0;
                while (reader.Read())
                {
                    rowCount++;
                    if (rowCount == 1)
                        errLog = new ErrorCollection();
                    decimal dlSeq = new decimal(0);
                    {
                        Object o = reader["SEQUENCE"];
                        dlSeq = (decimal)o;
                    }

                    decimal dlLine = new decimal(0);
                    {
                        Object o = reader["LINE"];
                        dlLine = (decimal)o;
                    }
                    decimal dlPosition = new decimal(0);
                    {
                        Object o = reader["POSITION"];
                        dlPosition = (decimal)o;
                    }
                    String txt = String.Empty;
                    {
                        Object o = reader["TEXT"];
                        txt = (string)o;
                    }
                    decimal dlMsgNum = new decimal(0);
                    ErrorType errType = ErrorType.Error;
                    // MESSAGE_NUMBER and ATTRIBUTE are read only from Ora10g on; before that,
                    // every entry has message number 0 and type Error. From Ora10g on, an
                    // ATTRIBUTE other than "ERROR" gives Warning, and a NULL one keeps Error.
                    if (conn.DBVersion >= DatabaseVersion.Ora10g)
                    {
                        // Message Number
                        Object o = reader["MESSAGE_NUMBER"];
                        if (!(o is System.DBNull))
                        {
                            dlMsgNum = (decimal) o;
                        }
                        
                        // Type
                        o = reader["ATTRIBUTE"];
                        if (!(o is System.DBNull))
                        {
                            string attribute = (string) o;
                            errType = ((attribute == "ERROR")?ErrorType.Error:ErrorType.Warning);
                        }
                    }

                    // subtype
                    String type = String.Empty;
                    // TYPE is kept as a free-text subtype and is empty when NULL.
                    Object oType = reader["TYPE"];
                    if (!(oType is System.DBNull))
                    {
                        type = (string) oType;
                    }
                    
                    Error error = new Error(dlSeq, dlLine, dlPosition, txt, dlMsgNum, errType, type);
                    errLog.Add(error);
                }
                return errLog;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

		/// <summary>
		/// Fills the procName inside of the first parameter object paramArray[0].
		/// Fills in the MAXPARAMS (at position 1 of paramArray).
		/// Fills count array and names array.
		/// </summary>
		/// <param name="paramArray">Array of orcl params that has to be created.</param>
		/// <param name="strProcname">Stored procedure/function to get the default param values.</param>
		/// <param name="nMaxParams">Number of OUT parameters.</param>
		static internal void FillParameterArray(OracleParameter[] paramArray, string strProcname, int nMaxParams)
		{
			paramArray[0] = new OracleParameter();
			paramArray[0].Value = strProcname;
			paramArray[0].OracleDbType = OracleDbType.Varchar2;
			paramArray[0].Direction = ParameterDirection.Input;

			// Position 1 is input-output: it sends the array capacity in and receives back the
			// total number of arguments described.
			paramArray[1] = new OracleParameter();
			paramArray[1].Value = nMaxParams;
			paramArray[1].DbType = DbType.Int32;
			paramArray[1].Direction = ParameterDirection.InputOutput;

			// Positions 2 to 4 are associative arrays of nMaxParams entries that receive overload
			// numbers, argument names and default-value flags, in that order.
			paramArray[2] = new OracleParameter();
			paramArray[2].DbType = DbType.Int32;
			paramArray[2].Value = new int[nMaxParams];
			paramArray[2].Direction = ParameterDirection.Output;
			paramArray[2].CollectionType = OracleCollectionType.PLSQLAssociativeArray;
			paramArray[2].Size = nMaxParams;

			paramArray[3] = new OracleParameter();
			paramArray[3].DbType = DbType.String;
			paramArray[3].Direction = ParameterDirection.Output;
			paramArray[3].Value = new string[nMaxParams];
			paramArray[3].ArrayBindSize = new int[ nMaxParams];
			
			// Each argument-name slot is bound with room for 30 characters.
			for (int i = 0; i < nMaxParams; i++)
				paramArray[3].ArrayBindSize.SetValue(30, i);
				
			paramArray[3].Size = nMaxParams;
			paramArray[3].CollectionType = OracleCollectionType.PLSQLAssociativeArray;

			paramArray[4] = new OracleParameter();
			paramArray[4].DbType = DbType.Int32;
			paramArray[4].Value = new int[nMaxParams];
			paramArray[4].Direction = ParameterDirection.Output;
			paramArray[4].CollectionType = OracleCollectionType.PLSQLAssociativeArray;
			paramArray[4].Size = nMaxParams;
		}
		
		/// <summary>
		/// Marks parameters that have default values, using DBMS_DESCRIBE.DESCRIBE_PROCEDURE on
		/// objTotalName. The block returns the full argument count in :2 and empties the three
		/// output arrays when that count exceeds the capacity passed in; the method then rebuilds
		/// the arrays with the real count and runs again. Example: nNumberofArgs 4 and 7 described
		/// arguments give a first run returning 7 with empty arrays, then a second run with
		/// capacity 7.
		/// </summary>
		static internal void GetParamDefaultInfo(String objTotalName, string objName, Connection conn, int nNumberofArgs,  
				ParameterCollection paramColl, PackageMethodCollection methodColl)
		{
			int NUM_ARGS  = nNumberofArgs;
			OracleParameter[] orclParams = new OracleParameter[5] ;
			OracleCommand cmd = new OracleCommand();
			// The block binds :1 to :5 by position, in the order FillParameterArray fills
			// orclParams.
			cmd.CommandText = " DECLARE                                                      Procname                VARCHAR2(512);                       Paramcountin            NUMBER;                              V_OverLoad              DBMS_DESCRIBE.NUMBER_TABLE;          V_OverLoad_dummy        DBMS_DESCRIBE.NUMBER_TABLE;          V_Position              DBMS_DESCRIBE.NUMBER_TABLE;          V_Level                 DBMS_DESCRIBE.NUMBER_TABLE;          V_Argument_Name         DBMS_DESCRIBE.VARCHAR2_TABLE;        V_Argument_Name_dummy   DBMS_DESCRIBE.VARCHAR2_TABLE;        V_DataType              DBMS_DESCRIBE.NUMBER_TABLE;          V_Default_Value         DBMS_DESCRIBE.NUMBER_TABLE;          V_Default_Value_dummy   DBMS_DESCRIBE.NUMBER_TABLE;          V_In_Out                DBMS_DESCRIBE.NUMBER_TABLE;          V_Length                DBMS_DESCRIBE.NUMBER_TABLE;          V_Precision             DBMS_DESCRIBE.NUMBER_TABLE;          V_Scale                 DBMS_DESCRIBE.NUMBER_TABLE;          V_Radix                 DBMS_DESCRIBE.NUMBER_TABLE;          V_Spare                 DBMS_DESCRIBE.NUMBER_TABLE;          BEGIN                                                        Procname := :1;                                              Paramcountin := :2;                                          DBMS_DESCRIBE.DESCRIBE_PROCEDURE (                             Procname,                                                    NULL,                                                        NULL,                                                        V_OverLoad,                                                  V_Position,                                                  V_Level,                                                     V_Argument_Name,                                             V_DataType,                                                  V_Default_Value,                                             V_In_Out,                                                    V_Length,                                                    V_Precision,                                                 V_Scale,                                                     V_Radix,                                                     V_Spare);                                                    :2 := V_Position.COUNT();                                   IF (V_Position.COUNT() > Paramcountin) THEN                       V_OverLoad := V_OverLoad_dummy;                              V_Argument_Name := V_Argument_Name_dummy;                    V_Default_Value := V_Default_Value_dummy;              END IF;                                                      :3 := V_OverLoad;                                            :4 := V_Argument_Name;                                       :5 := V_Default_Value;                                       END;";
			cmd.CommandType = CommandType.Text;
			cmd.Connection = conn.GetConnection();
			try
			{
				string procname = objTotalName;
				FillParameterArray(orclParams, procname, NUM_ARGS);
				int i;
				for (i = 0; i < 5; i++)
					cmd.Parameters.Add(orclParams[i]);
				Utils.ExecuteNonQuery(cmd,2);
				// The input-output count now holds the total number of arguments that
				// DBMS_DESCRIBE reported.
				int countOut = (int) (orclParams[1].Value);
				int j;
				// Runs a second time only when the capacity was too small; the old parameters are
				// disposed and replaced, and countOut keeps the count from the first run.
				if (countOut > NUM_ARGS)
				{
					cmd.Parameters.Clear();
					for (j = 0; j < 5; j++)
						orclParams[j].Dispose();

					FillParameterArray(orclParams, procname, countOut);
					for (int k = 0; k < 5; k++)
						cmd.Parameters.Add(orclParams[k]);
					Utils.ExecuteNonQuery(cmd,2);
				}
				OracleParameter nameParam = orclParams[3];
				OracleParameter defHasValueParam = orclParams[4];
				OracleParameter pkgMethodSeq = orclParams[2];
				
				// Walks every described argument, matching it to a method parameter by name.
				for (int outIndex = 0; outIndex < countOut; outIndex ++)
				{
					string paramName = "";
					// A slot without a value gives an empty name, and empty names and the text
					// "null" are skipped.
					if ((nameParam.Value as Array).GetValue(outIndex) != null)
						paramName = (nameParam.Value as Array).GetValue(outIndex).ToString();
					if (!(paramName.Length == 0 || paramName == "null"))
					{
						Parameter methodParam = null ;
						// For package members, the overload number picks the PackageMethod among
						// the overloads of objName, and that method is flagged as having fetched
						// its defaults. Otherwise paramColl is searched directly. Names are looked
						// up with quotes added by OmoObject.AddQuotes.
						if (methodColl != null )
						{
							// The overload number is read from the same slot index as the argument
							// name.
							int methSeqOut = (int) (pkgMethodSeq.Value as Array).GetValue(outIndex);
							PackageMethod pkgMethFound = null;
							pkgMethFound = methodColl.GetOverloadedMethod(objName, methSeqOut);  
							if(pkgMethFound != null)
							{
								pkgMethFound.m_bFetcheddefparams = true;
								methodParam = pkgMethFound.m_paramColl[ OmoObject.AddQuotes(paramName)];
							}
						}
						else if (paramColl != null)
							methodParam = paramColl[OmoObject.AddQuotes(paramName)]; 
						// Only a default-value flag of 1 sets HasDefaultValue; no flag is cleared
						// here.
						if ( ( methodParam != null ) && ( ((int) (defHasValueParam.Value as Array).GetValue(outIndex)) == 1 ) )
							methodParam.SetHasDefaultValue(true);
					}
				}
			}
			catch (OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}

        /// <summary>
        /// Sends DDL text to DBMS_DDL.WRAP and returns the wrapped text from an output parameter.
        /// The connection is detached from the command before the output value is read.
        /// </summary>
        static internal string GetWrappedTextAndCreate(string sqlToConvertCreate, Connection conn)
        {
            OracleCommand wrapCommand = new OracleCommand();
            string returnedOutput = null;
            try
            {
                // MELTALIN.NET binds by position unless BindByName is set. The output parameter is
                // therefore added first to match :1, and the DDL text second to match :2. The
                // parameter names do not take part in binding.
                wrapCommand.CommandText = "BEGIN :1 := DBMS_DDL.WRAP(:2) ; END;";
                wrapCommand.Connection = conn.GetConnection();
                wrapCommand.CommandType = CommandType.Text;

                OracleParameter orclParamForCreate = new OracleParameter();
                orclParamForCreate.ParameterName = "DDL";
                orclParamForCreate.Value = sqlToConvertCreate;
                orclParamForCreate.DbType = DbType.String;
                orclParamForCreate.Direction = ParameterDirection.Input;

                OracleParameter orclParamReturnVal = new OracleParameter();
                orclParamReturnVal.ParameterName = "OUTVAL";
                orclParamReturnVal.DbType = DbType.String;
                orclParamReturnVal.Direction = ParameterDirection.Output;
                // The wrapped text is received in an output buffer with a size of 16000.
                orclParamReturnVal.Size = 16000;
                
                wrapCommand.Parameters.Add(orclParamReturnVal);
                wrapCommand.Parameters.Add(orclParamForCreate);
                Utils.ExecuteNonQuery(wrapCommand, 2);
                wrapCommand.Connection = null;
                returnedOutput =  (string)orclParamReturnVal.Value;
            }
            catch (OracleException oraEx)
            {
                throw new OmoException(oraEx);
            }
            finally
            {
                // cleanup.
                if (wrapCommand != null)
                    wrapCommand.Dispose();
            }

            return returnedOutput;
        }
	}// class SrcTypeHelper
}// namespace
