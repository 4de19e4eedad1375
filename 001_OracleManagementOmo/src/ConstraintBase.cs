using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using System.Text;



using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// base object for all constraints.
	/// </summary>
	public abstract class ConstraintBase : CachedOmoObject, IOracleDrop, IOracleSupportRename
	{
		protected ConstraintType m_type;
        protected SortedList m_columnNames;
		
		/// <summary>
		/// Attributes as currently edited. These are what the SQL generators and the property
		/// getters see.
		/// </summary>
		internal ConstraintBaseAttributes m_currAttributes;
		/// <summary>
		/// Copy of the attributes as they were in the database. Add, Alter and Refresh set it back
		/// to null once the database matches the current attributes.
		/// </summary>
		internal ConstraintBaseAttributes m_dbAttributes;

		internal static ConstraintSQLGenerator m_constSQLGenerator;

		/// <summary>
		/// Each concrete constraint supplies its own Clone and Copy so that its type-specific
		/// fields travel with the base data.
		/// </summary>
		internal abstract ConstraintBase Clone();

		internal abstract void Copy( ConstraintBase src);
        DataTableCache m_columnNamesDataTableCache;
        internal DataTableCache ColumnNamesDataTableCache
        {
            get
            {
                return m_columnNamesDataTableCache;
            }
        }

		internal class ConstraintBaseAttributes
		{
		    /// <summary>
		    /// Defaults for a table constraint. The constructor sets both flags to false for a
		    /// view.
		    /// </summary>
		    internal bool m_isEnabled = true;
			internal bool m_validated = true;
            internal string m_indexOwner = String.Empty;
            internal string m_indexName = String.Empty;
			internal string m_name = String.Empty;

			// Added in Orcl 8.1

			// move thru
			internal bool m_deferrable;
			internal ConstraintInitialState m_initialState;

			// Orcl 9i
			internal bool m_bKeepIndex;
			internal bool m_bGenerated;


			internal ConstraintBaseAttributes Clone()
			{
				ConstraintBaseAttributes attr = new ConstraintBaseAttributes();
				attr.m_isEnabled = m_isEnabled;
				attr.m_validated = m_validated;
				attr.m_deferrable = m_deferrable;
				attr.m_initialState = m_initialState;
				attr.m_indexOwner = m_indexOwner;
				attr.m_indexName = m_indexName;
				attr.m_name = m_name;
				attr.m_bKeepIndex = m_bKeepIndex;
				attr.m_bGenerated = m_bGenerated ;
				return attr;
			}

			internal void Copy(ConstraintBaseAttributes src)
			{
				m_isEnabled = src.m_isEnabled ;
				m_validated = src.m_validated ;
				m_deferrable = src.m_deferrable ;
				m_initialState = src.m_initialState ;
				m_indexOwner = src.m_indexOwner ;
				m_indexName = src.m_indexName ;
				m_name = src.m_name ;
				m_bKeepIndex = src.m_bKeepIndex ;
				m_bGenerated = src.m_bGenerated ;
			}
		
		}

		internal ConstraintBase(TableViewBase table, TypeOfDatabaseObject pdatabaseObjectType)
			: base(pdatabaseObjectType)
		{
			if(table == null)
			{
				throw new System.ArgumentNullException();
			}
			this.m_parent = table;
			// The connection and both schema fields come from the parent, so a constraint always
			// uses its table's connection.
			m_conn = m_parent.m_conn;
			bool bView = table is ViewBase;
			// Constraints on views are refused when DBVersion is 80 or below. Table constraints
			// are allowed on every version.
			if(m_conn.DBVersion <= DatabaseVersion.Ora8i)
			{
				if(bView)
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
				}
			}

            m_ownerSchema = m_parent.m_ownerSchema;
			m_schema	  = m_parent.m_schema;

			m_currAttributes = new ConstraintBaseAttributes();
			// A new view constraint starts disabled and not validated. These match the view
			// defaults FillCommonConstraintAttrs uses when the catalog gives null.
			if(bView)
			{
				m_currAttributes.m_isEnabled = false;
				m_currAttributes.m_validated = false;
			}


			m_columnNames = new System.Collections.SortedList();

			// A single generator is shared by every constraint. It is created on the first
			// construction or on the first GetSQLGenerator call.
			if ( m_constSQLGenerator == null )
                m_constSQLGenerator = new ConstraintSQLGenerator();

            m_columnNamesDataTableCache = new DataTableCache();
		}

		/// <summary>
		/// Gets/Sets Name of this constraint.
		/// </summary>
		public override string Name
		{
			get
			{
				return m_name;
			}
			set
			{
                // The name is fixed once the constraint exists in the database, and Rename must be
                // used instead. A null name is stored as an empty string.
                if(m_state == ObjectState.InDatabase)
				{
					// Can not call if instance is already in the database.
                    throw new System.InvalidOperationException();
				}
				if (value == null)
				{
					m_name = String.Empty;
					return;
				}
				// Formatted with the connection's PreserveCase setting, the same formatting Rename
				// uses, so names compare consistently.
				m_name = DBFormattedString(value, m_conn.PreserveCase);
			}
		}

		/// <summary>
		/// Property whether this constriaint is enabled/disabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return m_currAttributes.m_isEnabled;
			}
			set
			{
				if(m_state == ObjectState.InDatabase && !m_isInitialized)
				{
					// Can only set the property if instance either does
					// not exist in the database, or it is initialized.
					throw new System.InvalidOperationException();
				}
				// SaveDBAttributes runs before the new value is stored, so any snapshot it takes
				// still holds the old value. Setting the same value again leaves the change state
				// untouched. The setters for Validated, Generated, Deferrable and InitialState
				// below follow the same order.
				if(m_currAttributes.m_isEnabled != value)
				{
					// Need to save database state if this is a new property value.
                    SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_isEnabled = value;
				}
			}
		}

        /// <summary>
        /// Property that indiactes whether this constriaint is validated or not.
        /// </summary>
        public bool Validated
        {
            get
            {
                return m_currAttributes.m_validated;
            }
            set
            {
                if (m_state == ObjectState.InDatabase && !m_isInitialized)
                {
                    // Can ofnly set the property if instance either does
                    // not exist in the database, or it is initialized.
                    throw new System.InvalidOperationException();
                }
                if (m_currAttributes.m_validated != value)
                {
                    // Need to save database state if this is a new property value.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_validated = value;
                }
            }
        }

        /// <summary>
        /// Property that indiactes whether the constraint name is system-generated.
        /// </summary>
        public bool Generated
        {
            get
            {
                return m_currAttributes.m_bGenerated;
            }
            set
            {
                if (m_state == ObjectState.InDatabase && !m_isInitialized)
                {
                    // Can ofnly set the property if instance either does
                    // not exist in the database, or it is initialized.
                    throw new System.InvalidOperationException();
                }
                if (m_currAttributes.m_bGenerated != value)
                {
                    // Need to save database state if this is a new property value.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_bGenerated = value;
                }
            }
        }

        /// <summary>
        /// Property whether this constriaint is deferrable.
        /// </summary>
        public bool Deferrable
        {
            get
            {
                return m_currAttributes.m_deferrable;
            }
            set
            {
                if (m_state == ObjectState.InDatabase && !m_isInitialized)
                {
                    // Can only set the property if instance either does
                    // not exist in the database, or it is initialized.
                    throw new System.InvalidOperationException();
                }
                if (m_currAttributes.m_deferrable != value)
                {
                    // Need to save database state if this is a new property value.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_deferrable = value;
                }
            }
        }

        /// <summary>
        /// Property for specifying when checking of
        /// constraint will take place in a deferrable transaction.
        /// 
        /// can set this constriaint to be initially deferred or immediate,
        /// only if constraint is deferrable.
        /// </summary>
        public ConstraintInitialState InitialState
        {
            get
            {
                return m_currAttributes.m_initialState;
            }
            set
            {
                if (m_state == ObjectState.InDatabase && !m_isInitialized)
                {
                    // Can only set the property if instance either does
                    // not exist in the database, or it is initialized.
                    throw new System.InvalidOperationException();
                }
                if (m_currAttributes.m_initialState != value)
                {
                    // Need to save database state if this is a new property value.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_initialState = value;
                } // if
            }
        }

        /// <summary>
        /// List of the constrained column names.
        /// </summary>
        public SortedList ColumnNames
        {
            get
            {
                (this.m_parent as TableViewBase).FetchAndFillConstraintColumns();
                return m_columnNames;
            }
        }

        /// <summary>
        /// Constraint Type.
        /// </summary>
        public ConstraintType Type
        {
            get
            {
                return m_type;
            }
        }

        internal string InternalUsingIndexOwner
        {
            get
            {
                // An empty or null owner yields an empty string, never a pair of bare quotes. A
                // non-empty owner is wrapped in double quotes as stored, with no change of case.
                if (m_currAttributes.m_indexOwner == null || m_currAttributes.m_indexOwner.Length == 0)
                    return String.Empty;
                return "\"" + m_currAttributes.m_indexOwner + "\"";
            }
            set
            {
                m_currAttributes.m_indexOwner = value;
            }
        }

        internal string InternalUsingIndex
        {
            get
            {
                if (m_currAttributes.m_indexName == null || m_currAttributes.m_indexName.Length == 0)
                    return String.Empty;
                return "\"" + m_currAttributes.m_indexName + "\"";
            }
            set
            {
                m_currAttributes.m_indexName = value;
            }
        }

        internal bool InternalKeepIndex
        {
            get
            {
                return m_currAttributes.m_bKeepIndex;
            }
            set
            {
                
                    // KeepIndex is refused at version 80 or below. Unlike the other setters it
                    // does not call SaveDBAttributes, so changing it does not mark the constraint
                    // as modified. It only affects the DROP text and ReInitialize.
                    if (m_conn.DBVersion > DatabaseVersion.Ora8i)
                    {
                        if (m_state == ObjectState.InDatabase && !m_isInitialized)
                        {
                            // Can only set the property if instance either does
                            // not exist in the database, or it is initialized.
                            throw new System.InvalidOperationException();
                        }
                        m_currAttributes.m_bKeepIndex = value;
                    }
                    else
                    {
                        throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
                    }
            }
        }

        #region IOmoObject
        /// <summary>
        /// Only marks the object as initialized. A constraint that is not in the database cannot be
        /// initialized.
        /// </summary>
        public override void Initialize()
        {
            if (m_state == ObjectState.NotInDatabase)
            {
                throw new System.InvalidOperationException();
            }

            m_isInitialized = true;
        }

        /// <summary>
        /// The caches are invalidated before the state check, so a refresh that is rejected still
        /// clears them.
        /// </summary>
        protected override void DoRefresh()
        {
            // Invalidate caches
            this.DataTableCache.Invalidate();
            ColumnNamesDataTableCache.Invalidate();

            if ((m_state == ObjectState.NotInDatabase) || (m_isInitialized == false))
            {
                throw new System.InvalidOperationException();
            }
            try
            {
                ArrayList paramArray = new ArrayList();

                paramArray.Add(new OracleParameter("name", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
                paramArray.Add(new OracleParameter("tableName", OracleDbType.Varchar2, m_parent.m_name, ParameterDirection.Input));

                // Maps the constraint type to the catalog's one-letter CONSTRAINT_TYPE code. Only
                // these five types bind a consType value.
                switch (m_type)
                {
                    case ConstraintType.Check:
                        paramArray.Add(new OracleParameter("consType", OracleDbType.Varchar2, "C", ParameterDirection.Input));
                        break;
                    case ConstraintType.PrimaryKey:
                        paramArray.Add(new OracleParameter("consType", OracleDbType.Varchar2, "P", ParameterDirection.Input));
                        break;
                    case ConstraintType.Unique:
                        paramArray.Add(new OracleParameter("consType", OracleDbType.Varchar2, "U", ParameterDirection.Input));
                        break;
                    case ConstraintType.ForeignKey:
                        paramArray.Add(new OracleParameter("consType", OracleDbType.Varchar2, "R", ParameterDirection.Input));
                        break;
                    case ConstraintType.Ref:
                        paramArray.Add(new OracleParameter("consType", OracleDbType.Varchar2, "F", ParameterDirection.Input));
                        break;
                }


                // The parameters are added in the same order as the placeholders :NAME,
                // :TABLENAME, :CONSTYPE and :OWNERSCHEMA.
                paramArray.Add(new OracleParameter("ownerSchema",  OracleDbType.Varchar2, m_parent.m_ownerSchema, ParameterDirection.Input));

                OracleDataReader reader = null;

                string sqlStatement = null;
                // Above version 80 the query also returns the index owner and name, which
                // FillCommonConstraintAttrs reads only in that case.
                if ( m_conn.DBVersion > DatabaseVersion.Ora8i )
               {
                    sqlStatement =
                    #region Create SQL Query
 @"SELECT
                        CON.OWNER AS CONSTRAINT_OWNER,
                        CON.CONSTRAINT_NAME,
							STATUS,
							DEFERRABLE,
							DEFERRED,
							VALIDATED,
                        GENERATED,                        
                        INDEX_OWNER,
                        INDEX_NAME, 
                        SEARCH_CONDITION, 
                        DELETE_RULE,
                        R_OWNER,
                        R_CONSTRAINT_NAME,
                        DELETE_RULE
							FROM ALL_CONSTRAINTS CON
                            WHERE CON.CONSTRAINT_NAME = :NAME
							AND CON.TABLE_NAME = :TABLENAME
							AND CON.CONSTRAINT_TYPE= :CONSTYPE
							AND CON.OWNER = :OWNERSCHEMA";
                    #endregion                    
                }
                else
                {
                    sqlStatement =
                    #region Create SQL Query
 @"SELECT
                        CON.OWNER AS CONSTRAINT_OWNER,
                        CON.CONSTRAINT_NAME,
							STATUS,
							DEFERRABLE,
							DEFERRED,
							VALIDATED, 
                        GENERATED,
                        SEARCH_CONDITION, 
                        DELETE_RULE ,
                        R_OWNER,
                        R_CONSTRAINT_NAME,
                        DELETE_RULE
							FROM ALL_CONSTRAINTS CON
                            WHERE CON.CONSTRAINT_NAME = :NAME
							AND CON.TABLE_NAME = :TABLENAME
							AND CON.CONSTRAINT_TYPE= :CONSTYPE
							AND CON.OWNER = :OWNERSCHEMA";
                    #endregion
                }
                reader = Utils.Execute(m_conn, sqlStatement, paramArray, true, false, null);

                int rowsTraversed = 0;
                // Saved before FillCommonConstraintAttrs overwrites m_ownerSchema and m_name. The
                // parent's hash is then re-keyed from these old values, so a renamed constraint is
                // found under its new name.
                string savedSchema = m_ownerSchema;
                string savedName = m_name;
                while (reader.Read())
                {
                    rowsTraversed++;
                    // Only the first matching row is used. Any further rows are counted but do not
                    // change the object.
                    if (rowsTraversed == 1)
                    {
                        FillCommonConstraintAttrs(reader, true, rowsTraversed, false, false);
                    }
                } // while
                reader.Close();
                reader.Dispose();
                Utils.DisposeParamArray(paramArray);
                

                // Check if it is renamed.
                if (rowsTraversed == 0)
                {
            
                    ((TableBase)this.m_parent).Remove(this);
                    // No catalog row means the constraint no longer exists under this name. It has
                    // already been removed from the parent, is reset to a new object and then
                    // reported as deleted.
                    ReInitialize();
                    throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true));
                }

                // Ok , if we are here, we are all up to date.
                if (m_type == ConstraintType.Ref)
                {
                    (this.m_parent as TableViewBase).RefConstraints.ReplaceInHash(
                        savedSchema, savedName, this);
                }
                else
                {
                    (this.m_parent as TableViewBase).Constraints.ReplaceInHash(
                        savedSchema, savedName, this);
                }
                // After a refresh the current attributes are the database state, so no snapshot of
                // original values is kept.
                m_dbAttributes = null;
            } // try
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            } // Catch
        } // DoRefresh.


        /// <summary>
        /// Alters this constraint in the database with Enabled property
        /// corrsponding to the passed in parameter.
        /// </summary>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        public virtual void Alter(bool appendSchemaName)
        {
            if (m_state != ObjectState.InDatabase || !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            } // if

            if (!m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
                                       Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName,
                                                              m_parent.InternalName, false, true));
            }

            // name can be empty for a Primary Key constriaint
            if (m_name == null || m_name.Length == 0)
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            } // if

            // Nothing is sent unless a setter has marked the constraint modified.
            if (m_internalState != InternalObjectState.Modified)
            {
                // If not modified then do nothing
                return;
            } // if

            string sqlStatement;
            try
            {
                sqlStatement = GetAlterSQL(true, appendSchemaName);

                // An empty statement means no attribute differs. The method returns early and the
                // constraint keeps its Modified state.
                if (sqlStatement.Length == 0)
                {
                    return;
                } // if
                Utils.ExecuteNonQuery(m_conn, sqlStatement, null, false);
                // Only after the statement succeeds is the change tracking reset and the snapshot
                // dropped.
                m_state = ObjectState.InDatabase;
                m_internalState = InternalObjectState.Database;
                m_dbAttributes = null;

                // bug 10147141 - fix for enable/disable constr. affecting unique index being used
                if (!Enabled)
                {
                    // Once disabled, the cached index name and owner are cleared, so the in-memory
                    // state names no index for a disabled constraint.
                    m_currAttributes.m_indexName = string.Empty;
                    m_currAttributes.m_indexOwner = string.Empty;
                }
                  
                (this.m_parent as TableViewBase).CommitEdit();
            } // try
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            } // catch
        }

        /// <summary>
        /// Adds this constraint to the database.
        /// </summary>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        public virtual void Add(bool appendSchemaName)
        {
            if (m_state == ObjectState.InDatabase)
            {
                throw new System.InvalidOperationException();
            }

            if (!m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
                                       Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName,
                                                              m_parent.InternalName, false, true));
            }

            string sqlStatement;
            try
            {
                // checkRequired is true here, unlike the public GetCreateSQL, which passes false
                // when only printing.
                sqlStatement = GetCreateSQL(true, appendSchemaName);
                Utils.ExecuteNonQuery(m_conn, sqlStatement, null, false);
                // The object is marked as in the database before the parent adds it, so the parent
                // sees a live constraint.
                m_isInitialized = true;
                m_state = ObjectState.InDatabase;
                m_internalState = InternalObjectState.Database;
                m_dbAttributes = null;

                // now need to setup the name if automatically generated
                TableViewBase view = (TableViewBase)m_parent;
                view.Add(this);
                view.CommitEdit();
                // Runs last, after the parent has committed. When the database chose the name, it
                // is read back into this object.
                view.FillConstraintName(this);
            } // try
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            } // catch
        }

        /// <summary>
        /// Drops this constriaint from the database.
        /// </summary>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        public virtual void Drop(bool appendSchemaName)
        {
            if (m_state != ObjectState.InDatabase || !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            }
            if (!m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
                                       Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName,
                                                              m_parent.InternalName, false, true));
            }
            // A constraint already marked dropped counts as an internal error, not as a quiet
            // no-op.
            if (m_internalState == InternalObjectState.Dropped)
            {
                // Why did you call Drop if it is already dropped?
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            // name can be empty for a Primary Key constriaint
            if (m_name == null || m_name.Length == 0)
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }

            string sqlStatement;
            try
            {
                sqlStatement = GetDropSQL(appendSchemaName);

                Utils.ExecuteNonQuery(m_conn, sqlStatement, null, false);
                // ReInitialize runs before removal from the parent. With KEEP INDEX set, it also
                // clears the cached index name and owner.
                ReInitialize();
                m_dbAttributes = null;
                ((TableViewBase)m_parent).Remove(this);
                (this.m_parent as TableViewBase).CommitEdit();
            } // try
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            } // catch
        }

        /// <summary>
        /// Renames this constraint.
        /// </summary>
        /// <param name="newName">
        /// Specified the new name for this object.
        /// </param>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        public virtual void Rename(string newName, bool appendSchemaName)
        {
            if (m_state != ObjectState.InDatabase || !m_isInitialized
                || DatabaseObjectType == TypeOfDatabaseObject.RefConstraint)
            {
                throw new System.InvalidOperationException();
            }

            // Rename needs a version above 90, a stricter limit than the other operations. It is
            // also refused for ref constraints and for constraints on views.
            if (m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
            }
            if (!m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
                                       Utils.GetQualifiedName(null, m_parent.InternalOwnerSchemaName,
                                                              m_parent.InternalName, false, true));
            }
            if (m_parent as ViewBase != null)
            {
                throw new OmoException(ErrRes.CONSTR_RENAME_ON_VIEW, null);
            }
            if (newName == null || newName.Length == 0)
            {
                throw new System.ArgumentException();
            }

            // name can be empty for a Primary Key constriaint
            if (m_name == null || m_name.Length == 0)
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            // The old name is kept for two uses: the parent re-keys its entry from it, and it is
            // restored if the database rejects the rename.
            String oldName = m_name;

            string sqlStatement;
            try
            {
                sqlStatement = GetRenameSQL(newName, appendSchemaName);
                Utils.ExecuteNonQuery(m_conn, sqlStatement, null, false);

                // The name and the attribute copy get the same formatted value, so the two never
                // differ after a rename.
                m_name = DBFormattedString(newName, m_conn.PreserveCase);
                m_currAttributes.m_name = DBFormattedString(newName, m_conn.PreserveCase);  
                m_state = ObjectState.InDatabase;
                m_internalState = InternalObjectState.Database;
                ((TableViewBase)m_parent).ReplaceName(oldName, this);
                (this.m_parent as TableViewBase).CommitEdit();
            } // try
            catch (OracleException oe)
            {
                // Undo changes made.
                m_currAttributes.m_name = oldName;
                // Only an OracleException restores the old name. The database statement failed, so
                // the in-memory name must still match the catalog.
                m_name = oldName;

                throw new OmoException(oe);
            } // catch
        }

        #endregion IOmoObject

        #region Generic Methods
        /// <summary>
        /// This method provides a way to print the creation SQL string
        /// that will be executed, including all the modified properties
        /// of the object.
        /// </summary>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <returns>
        /// string containing SQL for creating OMO object with all modified properties.
        /// </returns>
        public String GetCreateSQL(bool appendSchemaName)
        {
            if (m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            }
            return GetCreateSQL( false, appendSchemaName);
        } // execute SQL

        /// <summary>
        /// This method provides a way to print the alteration SQL string
        /// that will be executed, including all the modified properties
        /// of the object.
        /// </summary>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <returns>
        /// string containing SQL to alter OMO object with all modified properties.
        /// </returns>
        public String GetAlterSQL(bool appendSchemaName)
        {
            if (m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            }
            return GetAlterSQL(false, appendSchemaName);
        }

        /// <summary>
        /// This method provides a way to print the drop SQL string
        /// that will be executed, including all the modified properties
        /// of the object.
        /// </summary>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <returns>
        /// string containing SQL for dropping OMO object with all modified properties.
        /// </returns>
        public String GetDropSQL(bool appendSchemaname)
        {
            if (m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            }

            // Create SQL object.
            String sql = "";
            // The generator returns a list, and its first element is the constraint reference
            // placed after DROP.
            sql = m_constSQLGenerator.GetDropSQLs(this, false, appendSchemaname)[0] as string;
            StringBuilder sqlFormat = new StringBuilder();

            if (this.m_parent as ViewBase != null)
            {
                sqlFormat.Append("ALTER VIEW ");
            }
            else
            {
                sqlFormat.Append("ALTER TABLE ");
            }
            sqlFormat.Append(Utils.GetQualifiedName(this.m_parent.m_conn, this.m_parent.InternalOwnerSchemaName,
                                                     this.m_parent.InternalName, false, appendSchemaname));

            sqlFormat.Append(" DROP ");
            sqlFormat.Append(sql);

            // CASCADE is always appended. For a primary key or unique constraint with KeepIndex
            // set above version 80, the text ends "... DROP <ref> CASCADE KEEP INDEX".
            sqlFormat.Append(" CASCADE");

            // Above Oracle 8i, we can keep or drop indexes after we drop constraints
            if (this.m_conn.DBVersion > DatabaseVersion.Ora8i)
            {
                if ((this as PrimaryKeyConstraint != null) || (this as UniqueConstraint != null))
                {
                    if (m_currAttributes.m_bKeepIndex)
                    {
                        sqlFormat.Append(" KEEP INDEX");
                    }
                }
            }

            return sqlFormat.ToString();
        } // GetDropSQL

        /// <summary>
        /// This method provides a way to print the rename SQL string
        /// that will be executed, including all the modified properties
        /// of the object.
        /// </summary>
        /// <param name="newName">
        /// Specified the new name for this object.
        /// </param>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <returns>
        /// string containing SQL for renaming OMO object with all modified properties.
        /// </returns>
        public String GetRenameSQL(String newName, bool appendSchemaName)
        {
            if ((m_state == ObjectState.InDatabase && !m_isInitialized)
                || DatabaseObjectType == TypeOfDatabaseObject.RefConstraint)
            {
                throw new System.InvalidOperationException();
            }
            Utils.CheckStringParam("New Name", newName);

            // Create SQL object.
            StringBuilder sqlFormat = new StringBuilder();
            if (this.m_parent as ViewBase  != null)
                sqlFormat.Append("ALTER VIEW ");
            else
                sqlFormat.Append("ALTER TABLE ");
            sqlFormat.Append(Utils.GetQualifiedName(this.m_parent.m_conn, this.m_parent.InternalOwnerSchemaName,
                                                     this.m_parent.InternalName, false, appendSchemaName));
            // The new name is formatted like Name and then double-quoted, so the database keeps it
            // exactly as formatted.
            sqlFormat.Append(" RENAME CONSTRAINT ")
                     .Append(this.InternalName)
                     .Append(" TO ")
                     .Append("\"")
                     .Append(DBFormattedString(newName, m_conn.PreserveCase))
                     .Append("\"");

            return sqlFormat.ToString();
        }
        #endregion Generic Methods

        #region internal Methods
        /// <summary>
        /// Generates create SQL for this object, possibly only if the attributes have been inited.
        /// </summary>
        /// <param name="checkRequired">
        /// Flag to indicate that check for attribute inited is required before SQL is generated.
        /// </param>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <returns> Returns a SQLStatement string.</returns>
        internal String GetCreateSQL(bool checkRequired, bool appendSchemaName)
        {
            return GetCreateSQL(checkRequired, appendSchemaName, false);
        }

        /// <summary>
        /// Generates create SQL for this object, possibly only if the attributes have been inited.
        /// </summary>
        /// <param name="checkRequired">
        /// Flag to indicate that check for attribute inited is required before SQL is generated.
        /// </param>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <param name="onlyConstraintClause">
        /// Specifies that only the constraint clause should be produced.
        /// </param>
        /// <returns> Returns a SQLStatement string.</returns>
        internal String GetCreateSQL(bool checkRequired, bool appendSchemaName, bool onlyConstraintClause)
        {
			// Only the first statement the generator produces is returned.
			return m_constSQLGenerator.GetCreateSQLs((OmoObject)this, checkRequired, appendSchemaName,onlyConstraintClause)[0] as string;
        }

        /// <summary>
        ///  Generates alter SQL for this object, possibly only if the attributes have been inited.
        /// </summary>
        /// <param name="checkRequired">
        /// Flag to indicate that check for attribute inited is required before SQL is generated.
        /// </param>
        /// <param name="appendSchemaName">
        /// Specifies whether schema name should be appended.
        /// </param>
        /// <returns> Returns a SQLStatement string.</returns>
        internal String GetAlterSQL(bool checkRequired, bool appendSchemaName)
        {
            // Only the first statement is returned. An empty string tells Alter there is nothing
            // to run.
            return m_constSQLGenerator.GetAlterSQLs(this, checkRequired, appendSchemaName)[0] as string;
        }

        internal static OmoSQLGenerator GetSQLGenerator()
        {
            if ( m_constSQLGenerator == null )
                m_constSQLGenerator = new ConstraintSQLGenerator();
            return m_constSQLGenerator;
        }

        internal ConstraintBaseAttributes GetCurrentConstraintAttributes()
        {
            return m_currAttributes;
        }

        internal ConstraintBaseAttributes GetOriginalConstraintAttributes()
        {
            return m_dbAttributes;
        }

        internal override void ReInitialize()
        {
            m_isInitialized = false;
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;

            // Index name and owner are cleared only for primary key or unique constraints above
            // version 80 that were dropped with KEEP INDEX set. The kept index then no longer
            // belongs to this object.
            if (this.m_conn.DBVersion > DatabaseVersion.Ora8i)
            {
                if ((this as PrimaryKeyConstraint != null) || (this as UniqueConstraint != null))
                {
                    // bug 3730923
                    if (m_currAttributes.m_bKeepIndex)
                    {
                        m_currAttributes.m_indexName = String.Empty;
                        m_currAttributes.m_indexOwner = String.Empty;
                    }
                } // if this unique
            } // if Above oracle 8i
        }

        protected internal virtual void FillCommonConstraintAttrs(OracleDataReader reader, bool bFillCommonProperties,
                                                      int nColumnNo, bool bFromTableView, bool bFillColumnInfo)
        {
            object dbVal = null;
            if (bFillCommonProperties)
            {
                // The state stays NotInDatabase until every field below has been read. If a read
                // throws, for example on an unrecognised DEFERRED value, the object is left marked
                // as not in the database.
                m_state = ObjectState.NotInDatabase;

                #region fill in fields from the constraints view
                dbVal = reader["CONSTRAINT_OWNER"];
                if (dbVal != System.DBNull.Value)
                {
                    m_ownerSchema = (string)dbVal;
                } // if

                dbVal = reader["CONSTRAINT_NAME"];
                if (dbVal != System.DBNull.Value)
                {
                    m_name = (string)dbVal;
                } // if

                dbVal = reader["STATUS"];
                if (dbVal != System.DBNull.Value)
                {
                    // Any STATUS text other than "ENABLED" counts as disabled. A null STATUS falls
                    // back to the constructor's defaults: disabled for a view, enabled for a
                    // table.
                    m_currAttributes.m_isEnabled = (((string)dbVal).Equals("ENABLED")) ? true : false;
                }
                else
                {
                    m_currAttributes.m_isEnabled = (this.m_parent as ViewBase != null) ? false : true;
                } // if


                #region Orcl 8.1.5
                dbVal = reader["DEFERRABLE"];
                if (dbVal != System.DBNull.Value)
                {
                    m_currAttributes.m_deferrable = (((string)dbVal).Equals("DEFERRABLE")) ? true : false;
                }
                else
                {
                    m_currAttributes.m_deferrable = false;
                }
                dbVal = reader["DEFERRED"];
                if (dbVal != System.DBNull.Value)
                {
                    // The DEFERRED text must map to a known initial state. Unknown text raises an
                    // internal error instead of being ignored, and a null value means Immediate.
                    ConstraintInitialState nFound = Utils.GetConstInit((string)dbVal);
                    if ((int)nFound != Utils.ENTRY_NOT_FOUND)
                    {
                        m_currAttributes.m_initialState = nFound;
                    }
                    else
                    {
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                    }
                }
                else
                {
                    m_currAttributes.m_initialState = ConstraintInitialState.Immediate;
                }

                dbVal = reader["VALIDATED"];

                if (dbVal != System.DBNull.Value)
                {
                    m_currAttributes.m_validated = (((string)dbVal).Equals("VALIDATED")) ? true : false;
                }
                else
                {
                    m_currAttributes.m_validated = (this.m_parent as ViewBase != null) ? false : true;
                }
                #endregion

                #region Orcl 9i
                dbVal = reader["GENERATED"];

                if (dbVal != System.DBNull.Value)
                {
                    // Only the exact text "GENERATED NAME" marks the name as system-generated.
                    // Anything else, or null, means a user-given name.
                    m_currAttributes.m_bGenerated = (((string)dbVal).Equals("GENERATED NAME")) ? true : false;
                }
                else
                {
                    m_currAttributes.m_bGenerated = false;
                }
                // INDEX_OWNER and INDEX_NAME are read only above version 80, matching DoRefresh,
                // whose query selects these columns only in that case. Asking the reader for a
                // column the query did not select would fail.
                if (m_conn.DBVersion > DatabaseVersion.Ora8i)
                {
                    if (m_type == ConstraintType.PrimaryKey || m_type == ConstraintType.Unique)
                    {
                        dbVal = reader["INDEX_OWNER"];

                        if (dbVal != System.DBNull.Value)
                        {
                            m_currAttributes.m_indexOwner = dbVal as string;
                        }
                        else
                        {
                            m_currAttributes.m_indexOwner = String.Empty;
                        }

                        dbVal = reader["INDEX_NAME"];

                        if (dbVal != System.DBNull.Value)
                        {
                            m_currAttributes.m_indexName = dbVal as string;
                            // When the catalog gives an index name but no owner, the owner falls
                            // back to the parent's schema. Owner and name are then both set or
                            // both empty.
                            if (m_currAttributes.m_indexOwner.Length == 0)
                            {
                                m_currAttributes.m_indexOwner = m_parent.m_ownerSchema;
                            }
                        }
                        else
                        {
                            m_currAttributes.m_indexName = String.Empty;
                        }
                    }
                }
                #endregion

                #region Check Constraint Specific Attributes.
                // The cast relies on m_type matching the concrete class, so a Check type must
                // always belong to a CheckConstraint.
                if (m_type == ConstraintType.Check)
                {
                    dbVal = reader["SEARCH_CONDITION"];
                    if (dbVal != System.DBNull.Value)
                    {
                        (this as CheckConstraint).m_checkCondition = dbVal as string;
                    } // if
                } // if Check Constraint

                #endregion Check Constraint Specific Attributes.
                if (m_type == ConstraintType.ForeignKey)
                {
                    dbVal = reader["DELETE_RULE"];
                    if (dbVal != System.DBNull.Value)
                    {
                        String temp = dbVal as string;
                        // Only "CASCADE" and "SET NULL" map to their own rules. Every other text,
                        // and null, becomes NoAction.
                        if (temp == "CASCADE")
                        {
                            (this as ForeignKeyConstraint).OnDelete = OnForeignKeyDelete.Cascade;
                        }
                        else
                            if (temp == "SET NULL")
                            {
                                (this as ForeignKeyConstraint).OnDelete = OnForeignKeyDelete.SetNull;
                            }
                            else
                            {
                                (this as ForeignKeyConstraint).OnDelete = OnForeignKeyDelete.NoAction;
                            }
                    }
                    else
                    {
                        (this as ForeignKeyConstraint).OnDelete = OnForeignKeyDelete.NoAction;
                    }
                }
                #endregion

                // Reached only after all common fields were filled without an exception.
                m_state = ObjectState.InDatabase;


            } // if m_bFillCommonProperties

            if (bFillColumnInfo)
            {
                #region Retrive columns

                dbVal = reader["COLUMN_NAME"];
                object dbValPos = reader["POSITION"];//for bug fix #3495586

                // A column is keyed by its position only when both the name and the position are
                // present. A row without a column name adds nothing.
                if ((dbVal != System.DBNull.Value) && (dbValPos != System.DBNull.Value)) //bug fix #3495586
                {
                    // Keyed by the catalog POSITION as text, so position 3 is stored under "3". A
                    // second row with the same position overwrites the first entry rather than
                    // adding one.
                    m_columnNames[((Decimal)dbValPos).ToString()] = (this.m_parent as TableViewBase).AddQuotesIfColumnName(
                                                                     (dbVal as String));
                    if (m_type == ConstraintType.PrimaryKey)
                    {
                        if (bFromTableView && (this.m_parent as RelationalTable != null))
                        {
                            (this.m_parent as TableViewBase).m_primaryKeyColumns[((Decimal)dbValPos).ToString()] = (dbVal as string);

                        }
                    }
                }
                else if ((dbVal != System.DBNull.Value))
                {
                    // With no POSITION, the caller's row counter nColumnNo is used as the key
                    // instead, so the order comes from the order in which rows were read.
                    m_columnNames[((Decimal)nColumnNo).ToString()] = (this.m_parent as TableViewBase).AddQuotesIfColumnName(
                                                                     (dbVal as string));
                    if (m_type == ConstraintType.PrimaryKey)
                    {
                        if (bFromTableView && (this.m_parent as RelationalTable != null))
                        {
                            (this.m_parent as TableViewBase).m_primaryKeyColumns[(Decimal)(nColumnNo)] = (dbVal as string);
                        }
                    }
                }
                #endregion Retrived Columns.
            } // if We need to fill in columns as well..
        } // FillFromReader

        // Protected Memebers

        protected override void CloneAttributes()
        {
            // Takes a snapshot of the current attributes as the database values before they are
            // edited.
            m_dbAttributes = m_currAttributes.Clone();
        }

        /// <summary>
        /// Nulls in the source are copied as nulls. Column names go through SortedList.Clone, which
        /// copies the list itself; the name strings are shared, but strings cannot change.
        /// Attribute objects are copied field by field, reusing this object's instance when it has
        /// one.
        /// </summary>
        protected void CopyData(ConstraintBase src)
        {
            this.CopyOmoObjData(src);
            m_type = src.m_type;
            if (src.m_columnNames != null)
            {
                m_columnNames = src.m_columnNames.Clone() as SortedList;
            }
            else
            {
                m_columnNames = null;
            }
            if (src.m_currAttributes != null)
            {
                if (m_currAttributes == null)
                {
                    m_currAttributes = new ConstraintBaseAttributes();
                }
                m_currAttributes.Copy(src.m_currAttributes);
            }
            else
            {
                m_currAttributes = null;
            }
            if (src.m_dbAttributes != null)
            {
                if (m_dbAttributes == null)
                {
                    m_dbAttributes = new ConstraintBaseAttributes();
                }
                m_dbAttributes.Copy(src.m_dbAttributes);
            }
            else
            {
                m_dbAttributes = null;
            }
        }

        /// <summary>
        /// Values are compared with exact string equality against names stored in their quoted
        /// form. A caller must pass the name in the same form, quotes included.
        /// </summary>
        internal bool BasedOnColumn(string columnName)
        {
            (this.m_parent as TableViewBase).FetchAndFillConstraintColumns();

            if (m_columnNames == null)
                return false;

            foreach (DictionaryEntry entry in m_columnNames)
            {
                if (entry.Value as string == columnName)
                    return true;
            }

            return false;
        }

        protected string AddQuotesIfColumnName(string refSchema, string refTable,
                                               string colName)
        {
            bool bName = false;
            // The referenced table is looked up in the connection's table collection by table name
            // only. refSchema is used only when that lookup fails.
            RelationalTable rt = m_conn.GetTables(ref bName, false, false)[refTable] as RelationalTable;
            if(rt != null)
            {
                // The table is initialized before its columns are read, so the column check sees
                // its loaded columns.
                rt.Initialize();
                if(rt.Columns[colName] != null)
                {
                    return Utils.AddQuotes(colName);
                }
                else
                {
                    return colName;
                }
            }
            else
            {
                ArrayList columnNames = TableViewBase.GetColumnNamesFromDB(m_conn, refSchema,
                                                                    refTable);
                return Utils.AddQuotesIfColumnName(columnNames, colName);
            }
        }

        internal virtual void ClearColumnList()
        {
            if (m_columnNames != null)
            {
                m_columnNames.Clear();
            }
        }

        /// <summary>
        /// Clearing the fetched flag and the stored columns makes the next ColumnNames or
        /// BasedOnColumn call fetch the columns again.
        /// </summary>
        protected override void DoPreRefresh()
        {
            (this.m_parent as TableViewBase).FetchedChildElemFlags.ConstraintColumns = false;
            ClearColumnList();
            base.DoPreRefresh();
        }
        #endregion internal Methods

    } // ConstraintBase
} // namespace Oracle.Management.Omo
