/*
 * Column models one column of an Oracle table or view, and can read its definition back from the
 * data dictionary or change it with ALTER TABLE statements. GetFromDB loads the column's core
 * definition from ALL_TAB_COLUMNS, then the type-specific details, then the nested-table and
 * varray details through FillExtendedProperties. Setters record edits in m_currentAttribs; the
 * first edit makes SaveDBAttributes run while the old values are still in place, and
 * CloneAttributes snapshots them into m_originalAttribs. Alter, Add, Drop and Rename build their
 * statements through the shared ColumnSQLGenerator, run them, call the parent's CommitEdit, and
 * then reset the snapshot and state flags. Only columns whose parent is a RelationalTable are
 * mutable.
 */
using System;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    public partial class Column : CachedOmoObject, IOracleDrop ,IOracleSupportRename
	{

        #region internal constructors
        /// <summary>
        /// Casting the table to TableViewBase sends table columns through the same internal
        /// constructor that view columns use.
        /// </summary>
        public Column(TableBase table)
            : this((TableViewBase)table) { }
        /// <summary>
        /// Every column starts out with ordinal 0 and fresh attributes, and it takes its
        /// connection, schema and owner schema from the parent object, so the column always runs
        /// its SQL on the parent's connection.
        /// </summary>
        internal Column(TableViewBase table) : base (TypeOfDatabaseObject.Column)
        {
			// A null table is rejected before any field is read from it.
			if(table == null)
				throw new ArgumentNullException();

            // Mutability is fixed here by the parent's runtime type: only RelationalTable parents
            // allow edits, and every other TableViewBase, such as a view, gives a read-only
            // column.
            if (table is RelationalTable)
                m_mutable = true;
            else
                m_mutable = false;

			m_parent = table;
			m_conn = table.m_conn;
			m_schema = table.m_schema;
			m_ownerSchema = table.m_ownerSchema;

            // The attributes are created with the connection's PreserveCase setting and the
            // mutability flag, so that name formatting and edit permission match the parent.
            m_currentAttribs = new ColumnAttributes(m_conn.PreserveCase, m_mutable);

            m_ordinal = 0;
        }
		#endregion

        #region public non-virtual omo specific properties
        /// <summary>
        /// Returns the object to a never-loaded state. Drop calls it after the column is removed,
        /// and GetFromDB calls it when the dictionary row has vanished.
        /// </summary>
        internal override void ReInitialize()
        {
            // Throws away any pending change snapshot, so a reused object does not carry old
            // originals into a later NullableChanged check.
            this.SetOriginalAttribToCurrent();

            // Detaches from the data type's change notifications; otherwise later edits to
            // DataType would still mark this column Modified.
            this.UnregisterForChanges();

            m_ordinal = 0;
            m_inPrimaryKey = false;
            m_inUniqueKey = false;
            m_isInitialized = false;
            // After this point Alter, Drop, Rename and Initialize all throw
            // InvalidOperationException until the column is added or loaded again.
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
        }


        /// <summary>
        /// Only sets the initialized flag and performs no query. Calling it a second time does
        /// nothing, and calling it on a column not yet in the database throws.
        /// </summary>
        public override void Initialize()
        {
			if(m_state == ObjectState.NotInDatabase)
				throw new System.InvalidOperationException();

			try
			{
				if(!m_isInitialized)
				{

					m_isInitialized = true;
				}
				// else we have already been initialized
			}
			catch(Oracle.DataAccess.Client.OracleException exp)
			{
				throw new OmoException(exp);
			}
		}


        /// <summary>
        /// Reloads the column from the dictionary after the cached data table has been invalidated.
        /// </summary>
        protected override void DoRefresh()
        {
            // The cache is invalidated before the state check, so it is cleared even when the call
            // then throws.
            this.DataTableCache.Invalidate();
            if ((m_state == ObjectState.NotInDatabase) || !m_isInitialized)
                throw new System.InvalidOperationException();

            try
            {
                // Any OracleException raised while loading is wrapped in OmoException, which is
                // how every database call in this class reports failure.
                GetFromDB();
            }
            catch (Oracle.DataAccess.Client.OracleException exp)
            {
                throw new OmoException(exp);
            }
        }
        #endregion

        #region public non-virtual SQL related methods
        /// <summary>
        /// Sends pending attribute edits to the database. Nothing is run unless the column is in
        /// the database and marked Modified, so calling Alter on an unchanged column does nothing.
        /// </summary>
        public void Alter(bool appendSchemaName)
        {
			if((m_state == ObjectState.NotInDatabase) || !m_isInitialized)
				throw new System.InvalidOperationException();

            // Columns of non-relational parents, such as views, cannot be altered, and they fail
            // here rather than while the SQL is being built.
            if (!m_mutable)
                throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

            // The parent's name is passed as the message argument so that the error says which
            // table needs initializing.
            if (!m_parent.m_isInitialized)
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{ m_parent.InternalName});

			bool isAltered = false;
			
			if((m_state == ObjectState.InDatabase) && 
				(m_internalState == InternalObjectState.Modified))
				isAltered = true;
				
			try
			{
				if(isAltered)
				{
					string sql = GetAlterSQL(true , appendSchemaName);
					// An empty statement means the generator found nothing to change. The method
					// returns early, so the state stays Modified and the snapshot is kept.
					if (sql.Length == 0)
						return;

					// The internal overload is called with checkRequired true here, while the
					// public GetAlterSQL passes false; that flag goes on to GetQualifiedName and
					// to the generator.
					Utils.ExecuteNonQuery(m_conn, sql, null, false);
                    ((TableViewBase)m_parent).CommitEdit();
					// The state is reset only after the statement and CommitEdit have both
					// succeeded. If either throws, the edits stay pending and Alter can be called
					// again.
					SetOriginalAttribToCurrent();

					m_state = ObjectState.InDatabase;

					m_internalState = InternalObjectState.Database;
				}
			}
			catch(Oracle.DataAccess.Client.OracleException exp)
			{
				throw new OmoException(exp);
			}
		}

        /// <summary>
        /// Public preview of the ALTER statement, built with checkRequired false; nothing is
        /// executed.
        /// </summary>
        public string GetAlterSQL(bool appendSchemaName)
        {
            return GetAlterSQL(false, appendSchemaName);
        }

        /// <summary>
        /// Builds "ALTER TABLE Q MODIFY (E)", where Q is the parent's qualified name and E is the
        /// first entry the generator returns. For example, Q = T and E = C1 NUMBER(10) give ALTER
        /// TABLE T MODIFY (C1 NUMBER(10)).
        /// </summary>
        internal string GetAlterSQL(bool checkRequired, bool appendSchemaName)
        {
            if (!m_mutable)
                return String.Empty;

            string sql = String.Empty;

            // Columns that are not in the database, and dropped ones, give an empty string, which
            // callers read as "nothing to do".
            if ((m_state == ObjectState.InDatabase) &&
                (m_internalState != InternalObjectState.Dropped))
            {
                sql = "ALTER TABLE " + Utils.GetQualifiedName(this.m_parent.m_conn, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, checkRequired, appendSchemaName) + " MODIFY (";

                ArrayList arr = m_columnSQLGenerator.GetAlterSQLs(this, checkRequired, appendSchemaName);
                // No generator entries means no attribute differs, so the MODIFY clause is left
                // out altogether.
                if (arr.Count == 0)
                    return String.Empty;
                // Only the first generator entry is used, so the whole change has to be in that
                // one string.
                sql += arr[0] as string;
                sql += ")";
                return sql;
            }
           else
               return String.Empty;
        }
        
		/// <summary>
		/// Creates the column on the parent table with ALTER TABLE ... ADD. It is refused once the
		/// column is already in the database.
		/// </summary>
		public void Add(bool appendSchemaName)
		{
			if(m_state == ObjectState.InDatabase)
				throw new System.InvalidOperationException();

            if (!m_mutable)
                throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

			if(!m_parent.m_isInitialized)
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { m_parent.InternalName});
				
			try
			{
				// An empty statement, which here means the generator returned nothing, makes Add
				// return without changing state.
				string sql = GetCreateSQL(true, appendSchemaName);
				if (sql.Length == 0)
					return;

				Utils.ExecuteNonQuery(m_conn, sql, null, false);

                ((TableViewBase)m_parent).CommitEdit();

				// From here on the object counts as loaded, so Alter, Drop and Rename can be used
				// on it without calling Initialize.
				m_state = ObjectState.InDatabase;

				m_internalState = InternalObjectState.Database;
				m_isInitialized = true;
				// The current attributes become the new baseline, and RegisterForChanges then
				// sends later DataType edits to ContainedObjectAltered.
				SetOriginalAttribToCurrent();
                // The column is added to the parent's collection last, only after the database has
                // accepted the ADD.
                RegisterForChanges();
                ((TableBase)m_parent).Add(this);
			}
			catch(Oracle.DataAccess.Client.OracleException exp)
			{
				throw new OmoException(exp);
			}
		}

        /// <summary>
        /// Public preview of the ADD statement, built with checkRequired false.
        /// </summary>
        public string GetCreateSQL(bool appendSchemaName)
        {
            return GetCreateSQL(false, appendSchemaName);
        }

        /// <summary>
        /// Builds "ALTER TABLE Q ADD (E)" from the first generator entry E. It does not check the
        /// column's state, so it can give SQL for a column that already exists.
        /// </summary>
        internal string GetCreateSQL(bool checkRequired, bool appendSchemaName)
        {
            if (!m_mutable)
                return String.Empty;

            string sql = "ALTER TABLE " + Utils.GetQualifiedName(this.m_parent.m_conn, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, checkRequired, appendSchemaName) + " ADD (";

            ArrayList arr = m_columnSQLGenerator.GetCreateSQLs(this, checkRequired, appendSchemaName);
            if (arr.Count == 0)
                return String.Empty;
            sql += arr[0] as string;
            sql += ")";
            return sql;
        }

        /// <summary>
        /// Drops the column from the parent table, then resets this object and removes it from the
        /// parent's column collection.
        /// </summary>
        public void Drop(bool appendSchemaName)
        {
			if((m_state == ObjectState.NotInDatabase) || !m_isInitialized)
				throw new System.InvalidOperationException();

            if (!m_mutable)
                throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

			if(!m_parent.m_isInitialized)
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { m_parent.InternalName});
				
            try
            {
                // Unlike Alter and Add, this runs the statement without first checking whether it
                // is empty.
                string sql = GetDropSQL(true, appendSchemaName);

                Utils.ExecuteNonQuery(m_conn, sql, null, false);

                ((TableViewBase)m_parent).CommitEdit();

                // ReInitialize runs before Remove. The parent collection is updated only after the
                // database drop and CommitEdit have both succeeded.
                ReInitialize();

                ((TableBase)m_parent).Remove(this);
            }
            catch (Oracle.DataAccess.Client.OracleException exp)
            {
                throw new OmoException(exp);
            }
		}

        /// <summary>
        /// Public preview of the drop statement, built with checkRequired false.
        /// </summary>
        public string GetDropSQL(bool appendSchemaName)
        {
            return GetDropSQL(false, appendSchemaName);
        }

        /// <summary>
        /// Builds "ALTER TABLE Q" followed directly by the first generator entry. No space or
        /// parentheses are added, so any separator has to be part of the entry itself.
        /// </summary>
        internal string GetDropSQL(bool checkRequired, bool appendSchemaName)
        {
            if (!m_mutable)
                return String.Empty;

            string sql = "ALTER TABLE " + Utils.GetQualifiedName(this.m_parent.m_conn, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, checkRequired, appendSchemaName);

            ArrayList arr = m_columnSQLGenerator.GetDropSQLs(this, checkRequired, appendSchemaName);
            if (arr.Count == 0)
                return String.Empty;
            sql += arr[0] as string;
            return sql;
        }

        /// <summary>
        /// Renames the column with ALTER TABLE. The database version is checked before the object
        /// state, so on version Ora9iR1 or older this always throws NOT_SUPPORTED_IN_THIS_VERSION.
        /// </summary>
        public void Rename(string newName, bool appendSchemaName)
        {
            if (m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);

            if ((m_state == ObjectState.NotInDatabase) || !m_isInitialized)
                throw new System.InvalidOperationException();

            if (!m_mutable)
                throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);
            // Null and empty names are rejected, while whitespace-only names are passed on to the
            // generator.
            if ((newName == null) || (newName.Length == 0))
                throw new System.ArgumentException();
            try
            {
                string sql = GetRenameSQL(newName ,true, appendSchemaName);
                if (sql.Length == 0)
                    return;

                Utils.ExecuteNonQuery(m_conn, sql, null, false);

                ((TableViewBase)m_parent).CommitEdit();
                
		        // The old name is saved first, because the parent's ReplaceName needs it to find
		        // and re-key this column.
		        string oldName = m_name;
                // The stored name is formatted with the connection's PreserveCase rule, so it may
                // differ in case from what the caller passed.
                m_name = OmoObject.DBFormattedString(newName, m_conn.PreserveCase);
                ((TableBase)m_parent).ReplaceName(oldName, this);
            }
            catch (Oracle.DataAccess.Client.OracleException exp)
            {
                throw new OmoException(exp);
            }
        }

        /// <summary>
        /// Public preview of the rename statement, built with checkRequired false.
        /// </summary>
        public string GetRenameSQL(string newName, bool appendSchemaName)
        {
            return GetRenameSQL(newName, false, appendSchemaName);
        }

        /// <summary>
        /// The generator is given the new name and checkRequired but not appendSchemaName. That
        /// flag only affects the table prefix, which is added here when the generator returned an
        /// entry.
        /// </summary>
        internal string GetRenameSQL(string newName, bool checkRequired, bool appendSchemaName)
        {
            if (!m_mutable)
                return String.Empty;

            string sql = String.Empty;

            ArrayList arr = m_columnSQLGenerator.GetRenameSQLs(this, newName, checkRequired);

            if (arr.Count != 0)
                sql = "ALTER TABLE " + Utils.GetQualifiedName(this.m_parent.m_conn, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, checkRequired, appendSchemaName) + (arr[0] as string);

            return sql;
        }

        #endregion

        #region public om specific properties
        /// <summary>
        /// The COLUMN_ID read from the dictionary, or 0 for a column that has not been loaded or
        /// added yet.
        /// </summary>
        public decimal Ordinal
		{
            get { return m_ordinal; }
        }
   		
        /// <summary>
        /// Returns the live data type object. Edits made to it reach ContainedObjectAltered once
        /// RegisterForChanges has been called.
        /// </summary>
        public OracleDataType DataType
		{
			get{
                return m_currentAttribs.m_dataTyp;
            }
        }

        public bool IsNullable
		{
			get{
                return m_currentAttribs.m_isNullable;
			}
			// This is allowed before the column is created, and after it is loaded. Setting the
			// same value does nothing, so it neither marks the column Modified nor creates a
			// snapshot.
			set{
				if(m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new System.InvalidOperationException();

                if (!m_mutable)
                    throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

				if(m_currentAttribs.m_isNullable != value)
				{
					// SaveDBAttributes runs before the new value is stored, so that anything it
					// captures still holds the value from the database.
					SaveDBAttributes(InternalObjectState.Modified);

					m_currentAttribs.m_isNullable = value;
				}
			}
        }
        #endregion omo specific properties

        #region public non-relational/OM specific properties
		/// <summary>
		/// True only when the column's data type is LONG.
		/// </summary>
		public bool IsLong
		{
			get{
                return(m_currentAttribs.m_dataTyp.OracleType == DataBaseType.LONG);
            }
        }

		public string DefaultValue
		{
			get{
                return m_currentAttribs.m_defaultValue;
            }
			set{
				if(m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new System.InvalidOperationException();

                if (!m_mutable)
                    throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

				// Null is changed to the empty string, so a cleared default compares equal to a
				// loaded default that was NULL in the dictionary.
				if(value == null)
					value = string.Empty;

				if(m_currentAttribs.m_defaultValue != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);

					m_currentAttribs.m_defaultValue = value;
				}
				        
			}
		}
        /// <summary>
        /// Its value comes from GetFromDB or the extended readers. Reading it on version Ora9iR1 or
        /// older throws instead of returning the stored flag.
        /// </summary>
        public bool SubstituteAtAllLevels
        {
            get
            {
                // The version check matches the one in FillExtendedProperties, which on older
                // versions selects NULL for the substitutable column.
                if (m_conn.DBVersion > DatabaseVersion.Ora9iR1)
                    return m_substituteAtAllLevels;
                else
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
            }
        }

        /// <summary>
        /// Read-only here; it is set from RETURN_TYPE by FillColumnPropertiesExtended, where
        /// "VALUE" maps to Value and any other non-null code maps to Locator.
        /// </summary>
        public NestedReturnAs NestedReturnAs
        {
            get { return m_nestedReturnAs; }
        }
        
		public SpecialTypeStoreAs StoreSpecialAs
		{
			get
			{
                return m_currentAttribs.m_storeSpecialAs;
			}
			set{
				// This setter, like the XML ones below, throws whenever the column is in the
				// database, so storage settings can only be chosen before Add.
				if(m_state == ObjectState.InDatabase)
					throw new System.InvalidOperationException();

                if (!m_mutable)
                    throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

				if(m_currentAttribs.m_storeSpecialAs != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);

                    m_currentAttribs.m_storeSpecialAs = value;
				}
				        
			}
		}

		public string XMLSchema
		{
			get
			{
                return m_currentAttribs.m_XMLSchema;
			}
			set{
				if(m_state == ObjectState.InDatabase)
					throw new System.InvalidOperationException();

                if (!m_mutable)
                    throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

				if(value == null)
					value = string.Empty;

				if(m_currentAttribs.m_XMLSchema != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
                    // Quotes are removed before the schema is stored, but the change check above
                    // compares the raw value.
                    m_currentAttribs.m_XMLSchema = Utils.RemoveQuotes(value);
				}
			}
        }

		public string XMLRootElement
		{
			get
			{
                return m_currentAttribs.m_XMLRootElement;
			}
			set{
				if(m_state == ObjectState.InDatabase)
					throw new System.InvalidOperationException();

                if (!m_mutable)
                    throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

				if(value == null)
					value = string.Empty;

				if(m_currentAttribs.m_XMLRootElement != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
                    // The root element is stored in the connection's PreserveCase format.
                    m_currentAttribs.m_XMLRootElement = Utils.DBFormattedString(value , m_conn.PreserveCase);
				}
			}
        }

        /// <summary>
        /// Read-only; it is filled from the dictionary's SCHEMA_OWNER, and is empty when none was
        /// returned.
        /// </summary>
        public string XMLSchemaOwner
        {
            get { return m_XMLSchemaOwner; }
		}
        #endregion om specific properties

        /// <summary>
        /// Private accessors for the flags that SetInPrimaryKey, SetInUniqueKey and the PRIMUNIQ
        /// rows set.
        /// </summary>
        private bool InPrimaryKey { get { return m_inPrimaryKey; } }
        private bool InUniqueKey { get { return m_inUniqueKey; } }

        #region protected methods
        /// <summary>
        /// Loads the column from ALL_TAB_COLUMNS, then the user-defined-type or XMLTYPE details,
        /// then the nested and varray details. The same three-parameter list is used for every
        /// query and is disposed at the end.
        /// </summary>
        protected void GetFromDB()
        {
            ArrayList param = new ArrayList();
            // The table bind value is the parent's Name, while error messages elsewhere use
            // InternalName.
            param.Add(new OracleParameter("tableName", OracleDbType.Varchar2, this.m_parent.Name, ParameterDirection.Input));
            param.Add(new OracleParameter("name", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
            param.Add(new OracleParameter("ownerSchema", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));

            Oracle.DataAccess.Client.OracleDataReader reader = null;

            // The name and owner are saved before FillColumnProperties can overwrite m_name, so
            // that ReplaceInHash can still find the entry under its old key.
            string tName = m_name;
            string owner = m_ownerSchema;
            // Newer than Ora8i, the query also reads CHAR_USED and CHAR_LENGTH. The older query
            // selects NULL for both, which makes FillColumnProperties choose Default length
            // semantics and size 0.
            if (m_conn.DBVersion > DatabaseVersion.Ora8i)
            {
                reader = Utils.Execute(m_conn,
                    @"SELECT 
        COLS.COLUMN_NAME AS TCCOLUMNNAME,
        COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
        COLS.DATA_TYPE AS TCDATATYPE, 
        COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
        COLS.DATA_LENGTH AS TCDATALENGTH,
        COLS.DATA_PRECISION AS TCDATAPRECISION, 
        COLS.DATA_SCALE AS TCDATASCALE, 
        COLS.NULLABLE AS TCISNULLABLE, 
        COLS.DATA_DEFAULT AS TCDEFAULTVALUE, 
        COLS.CHAR_USED AS TCCHARUSED, 
        COLS.CHAR_LENGTH AS TCCHARLENGTH, 
        COLS.COLUMN_ID AS TCCOLUMNID 
        FROM ALL_TAB_COLUMNS COLS
        WHERE COLS.TABLE_NAME = :TABLENAME
        AND COLS.COLUMN_NAME = :NAME
        AND COLS.OWNER = :OWNERSCHEMA",
                    param, true);
            }
            else
            {
                reader = Utils.Execute(m_conn,
                    @"SELECT  
        COLS.COLUMN_NAME AS TCCOLUMNNAME,
        COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
        COLS.DATA_TYPE AS TCDATATYPE, 
        COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
        COLS.DATA_LENGTH AS TCDATALENGTH,
        COLS.DATA_PRECISION AS TCDATAPRECISION, 
        COLS.DATA_SCALE AS TCDATASCALE, 
        COLS.NULLABLE AS TCISNULLABLE, 
        COLS.DATA_DEFAULT AS TCDEFAULTVALUE, 
        NULL AS TCCHARUSED, 
        NULL AS TCCHARLENGTH, 
        COLS.COLUMN_ID AS TCCOLUMNID 
        FROM ALL_TAB_COLUMNS COLS
        WHERE COLS.TABLE_NAME = :TABLENAME
        AND COLS.COLUMN_NAME = :NAME
        AND COLS.OWNER = :OWNERSCHEMA",
                    param, true);
            }

            // Only the first row is read. A counter of zero after reading means the column no
            // longer exists in the dictionary.
            int counter = 0;
            if (reader.Read())
            {
                ++counter;
                FillColumnProperties(reader);
            }
            reader.Dispose();

            // For a vanished column, the object is first taken out of the parent and reset, and
            // then OBJECT_DELETED is thrown naming parent.column.
            if (counter == 0)
            {
                (this.m_parent as TableBase).Remove(this);
                this.ReInitialize();
                throw new OmoException(ErrRes.OBJECT_DELETED, new string[] { Utils.GetQualifiedName(null, m_parent.InternalName, this.Name, false, true) });
            }
            (this.m_parent as TableViewBase).Columns.ReplaceInHash(owner, tName, this);

            // User-defined types read the SUBSTITUTABLE flag only on versions newer than Ora8i; on
            // older versions the flag keeps its previous value.
            if (m_currentAttribs.m_dataTyp.OracleType == DataBaseType.USERDEFINEDTYPE &&
                (m_conn.DBVersion > DatabaseVersion.Ora8i))
            {
                reader = Utils.Execute(m_conn,
                     @"SELECT TRIM(ATTR.SUBSTITUTABLE) AS CSUBSTITUTABLE 
        FROM ALL_OBJ_COLATTRS ATTR 
        WHERE ATTR.TABLE_NAME = :TABLENAME
        AND ATTR.COLUMN_NAME = :NAME
        AND ATTR.OWNER = :OWNERSCHEMA", param, true);
                if (reader.Read())
                {
                    // The trimmed code "Y" gives true, and any other value, NULL included, gives
                    // false. If no row is returned, the previous value is kept.
                    Object substitutableAtAllLevels = reader["CSUBSTITUTABLE"];
                    if (!(substitutableAtAllLevels is DBNull))
                        m_substituteAtAllLevels = ((substitutableAtAllLevels as string) == "Y" ? true : false);
                    else
                        m_substituteAtAllLevels = false;
                }
                reader.Dispose();
            }
            else if (m_currentAttribs.m_dataTyp.OracleType == DataBaseType.XMLTYPE)
            {
                // XMLTYPE columns are treated as impossible on version Ora8i or older and throw an
                // internal error.
                if (m_conn.DBVersion <= DatabaseVersion.Ora8i)
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                else
                {
                    #region column extension
                    reader = Utils.Execute(m_conn,
                       @"SELECT XTTR.XMLSCHEMA AS CCOLXMLSCHEMA, 
        XTTR.SCHEMA_OWNER AS CCOLSCHEMAOWNER, 
        XTTR.ELEMENT_NAME AS CCOLELEMENTNAME, 
        XTTR.STORAGE_TYPE AS CCOLSTORAGETYPE
        FROM ALL_XML_TAB_COLS XTTR 
        WHERE XTTR.TABLE_NAME = :TABLENAME
        AND XTTR.COLUMN_NAME = :NAME
        AND XTTR.OWNER = :OWNERSCHEMA",
                       param, true);
                    // If the XML query returns no row, the XML schema, owner, root element and
                    // storage settings from earlier loads are left unchanged.
                    if (reader.Read())
                    {
                        object xmlSchema = reader["cColXmlSchema"];
                        if (!(xmlSchema is DBNull))
                            m_currentAttribs.m_XMLSchema = xmlSchema as string;
                        else
                            m_currentAttribs.m_XMLSchema = string.Empty;

                        object schemaOwner = reader["CCOLSCHEMAOWNER"];
                        if (!(schemaOwner is DBNull))
                            m_XMLSchemaOwner = schemaOwner as string;
                        else
                            m_XMLSchemaOwner = string.Empty;

                        object rootElement = reader["CCOLELEMENTNAME"];
                        if (!(rootElement is DBNull))
                            m_currentAttribs.m_XMLRootElement = rootElement as string;
                        else
                            m_currentAttribs.m_XMLRootElement = string.Empty;

                        object storageType = reader["CCOLSTORAGETYPE"];
                        if (!(storageType is DBNull))
                        {
                            // The storage code is mapped to SpecialTypeStoreAs; an unrecognised
                            // code gives ENTRY_NOT_FOUND and becomes an internal error rather than
                            // a default.
                            SpecialTypeStoreAs sptype = Utils.GetSpecialType(storageType as string);
                            if ((int)sptype != Utils.ENTRY_NOT_FOUND)
                                m_currentAttribs.m_storeSpecialAs = sptype;
                            else
                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                        }
                        else
                            m_currentAttribs.m_storeSpecialAs = SpecialTypeStoreAs.Default;
                    }
                    if (reader != null)
                        reader.Dispose();
                    #endregion
                }
            }
            // The nested-table and varray queries run after the type-specific ones, so their
            // substitutable flag overrides the user-defined-type result when both return rows.
            FillExtendedProperties(param);

            // The freshly loaded values become the baseline, and the object is registered for
            // DataType change notifications, before it is marked as matching the database.
            this.SetOriginalAttribToCurrent();

            RegisterForChanges();
            Utils.DisposeParamArray(param);
            m_internalState = InternalObjectState.Database;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// These only set the key flags. PRIMUNIQ rows in FillColumnPropertiesExtended clear both
        /// flags and set them again.
        /// </summary>
        internal void SetInPrimaryKey()
        {
            m_inPrimaryKey = true;
        }
        internal void SetInUniqueKey()
        {
            m_inUniqueKey = true;
        }
        /// <summary>
        /// Setting the snapshot to null makes the current attributes the baseline: NullableChanged
        /// then returns false, and the next CloneAttributes takes a new copy.
        /// </summary>
        internal void SetOriginalAttribToCurrent()
        {
            m_originalAttribs = null;
        }

        internal Oracle.Management.Omo.Connection Conn()
        {
            return this.m_conn;
        }

        /// <summary>
        /// A single static generator is shared by every Column instance.
        /// </summary>
        internal static ColumnSQLGenerator GetSQLGenerator()
        {
            return m_columnSQLGenerator;
        }

        private static ColumnSQLGenerator m_columnSQLGenerator = new ColumnSQLGenerator();

        /// <summary>
        /// Reads one ALL_TAB_COLUMNS row in the TC-named column layout used by both queries in
        /// GetFromDB.
        /// </summary>
        internal void FillColumnProperties(Oracle.DataAccess.Client.OracleDataReader reader)
        {
            object currentColumnName = reader["TCCOLUMNNAME"];
            if (!(currentColumnName is DBNull))
                this.m_name = (string)currentColumnName;

            Object datTypMod = reader["TCDATATYPEMOD"];
            Object datTyp = reader["TCDATATYPE"];

            // The data type's mutability is turned on temporarily so that columns of read-only
            // parents can still have their loaded values stored. The old setting is restored at
            // the end.
            bool oldMutable = m_currentAttribs.m_dataTyp.Mutable;
            this.m_currentAttribs.m_dataTyp.Mutable = true;
            m_currentAttribs.m_dataTyp.SetDataTypeAttributes(datTyp, datTypMod);

            // A non-null type owner is stored with quotes added; NULL becomes the empty string.
            Object datTypOwn = reader["TCDATATYPEOWNER"];
            if (!(datTypOwn is DBNull))
                m_currentAttribs.m_dataTyp.TypeSchema = Utils.AddQuotes(datTypOwn as string);
            else
                m_currentAttribs.m_dataTyp.TypeSchema = string.Empty;

            // A NULL precision or scale is stored as 0 with the matching IsDefault flag set, so it
            // is not confused with an explicit zero.
            object precision = reader["TCDATAPRECISION"];
            if (!(precision is DBNull))
            {
                m_currentAttribs.m_dataTyp.Precision = (decimal)precision;
                m_currentAttribs.m_dataTyp.IsDefaultPrecision = false;
            }
            else
            {
                m_currentAttribs.m_dataTyp.Precision = 0;
                m_currentAttribs.m_dataTyp.IsDefaultPrecision = true;
            }

            Object dscale = reader["TCDATASCALE"];
            if (!(dscale is DBNull))
            {
                m_currentAttribs.m_dataTyp.Scale = (decimal)dscale;
                m_currentAttribs.m_dataTyp.IsDefaultScale = false;
            }
            else
            {
                m_currentAttribs.m_dataTyp.Scale = 0;
                m_currentAttribs.m_dataTyp.IsDefaultScale = true;
            }

            // NULLABLE "Y" gives true and "N" gives false, and a NULL value defaults to nullable.
            Object isNullable = reader["TCISNULLABLE"];
            if (!(isNullable is DBNull))
                m_currentAttribs.m_isNullable = ((isNullable as string) == "Y");
            else
                m_currentAttribs.m_isNullable = true;

            // The default value is read only when the parent is not a ViewBase; for views the
            // existing m_defaultValue is kept.
            if (!(this.m_parent is ViewBase))
            {
                Object defVal = reader["TCDEFAULTVALUE"];
                if (!(defVal is DBNull))
                    m_currentAttribs.m_defaultValue = (defVal as string).Trim();
                else
                    m_currentAttribs.m_defaultValue = string.Empty;
            }

            // CHAR_USED "C" means character semantics, any other non-null code means byte
            // semantics, and NULL, which the Ora8i query always returns, means Default.
            Object charUsed = reader["TCCHARUSED"];
            if (!(charUsed is DBNull))
                m_currentAttribs.m_dataTyp.LengthSemantics = (((charUsed as string) == "C") ? LengthSemantics.Char : LengthSemantics.Byte);
            else
                m_currentAttribs.m_dataTyp.LengthSemantics = LengthSemantics.Default;

            // The size source follows the semantics. Default gives 0, Byte uses DATA_LENGTH, and
            // Char uses CHAR_LENGTH; for example VARCHAR2(20 CHAR) has CHAR_USED C and CHAR_LENGTH
            // 20, giving size 20.
            if (m_currentAttribs.m_dataTyp.LengthSemantics == LengthSemantics.Default)
                m_currentAttribs.m_dataTyp.Size = 0;
            else if (m_currentAttribs.m_dataTyp.LengthSemantics == LengthSemantics.Byte)
            {
                Object bytes = reader["TCDATALENGTH"];
                m_currentAttribs.m_dataTyp.Size = (decimal)bytes;
            }
            else if (m_currentAttribs.m_dataTyp.LengthSemantics == LengthSemantics.Char)
            {
                object chars = reader["TCCHARLENGTH"];
                if (!(chars is DBNull))
                    m_currentAttribs.m_dataTyp.Size = (decimal)chars;
                else
                    m_currentAttribs.m_dataTyp.Size = 0;
            }
            else
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            // COLUMN_ID becomes the ordinal, and NULL gives 0.
            Object ordinal = reader["TCCOLUMNID"];
            if (!(ordinal is DBNull))
                this.m_ordinal = (decimal)ordinal;
            else
                this.m_ordinal = 0;

            this.m_currentAttribs.m_dataTyp.Mutable = oldMutable;
        }

        /// <summary>
        /// Handles one row from an extended query, choosing its meaning by INFOTYPE. A NULL or
        /// unknown type is an internal error. The queries in FillExtendedProperties yield only
        /// NESTEDSUB rows.
        /// </summary>
        internal void FillColumnPropertiesExtended(Oracle.DataAccess.Client.OracleDataReader reader)
        {
            Object infoType = reader["INFOTYPE"];
            if (infoType is DBNull)
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            string infoTypeString = infoType as string;
            if (infoTypeString == "NESTEDSUB")
            {
                Object nestedReturnAs = reader["TCCOLNESTEDRETAS"];
                // A NULL return type or substitutable flag leaves the current value as it is,
                // rather than resetting it.
                if (!(nestedReturnAs is DBNull))
                    m_nestedReturnAs = ((nestedReturnAs as string) == "VALUE" ? NestedReturnAs.Value : NestedReturnAs.Locator);
                Object substitutableAtAllLevels = reader["TCCOLSUBSTITUTABLE"];
                if (!(substitutableAtAllLevels is DBNull))
                    m_substituteAtAllLevels = ((substitutableAtAllLevels as string) == "Y" ? true : false);
            }
            else if (infoTypeString == "PRIMUNIQ")
            {
                // PRIMUNIQ rows use the TCCOLNESTEDRETAS column to carry a constraint code: "P"
                // sets the primary-key flag and "U" sets the unique-key flag.
                Object primUnique = reader["TCCOLNESTEDRETAS"];
                // Both flags are cleared first, so each PRIMUNIQ row replaces the earlier result;
                // a NULL or other code leaves the column in neither key.
                m_inUniqueKey = false;
                m_inPrimaryKey = false;
                if (!(primUnique is DBNull))
                {
                    string code = primUnique as string;
                    if (code == "P")
                        m_inPrimaryKey = true;
                    else if (code == "U")
                        m_inUniqueKey = true;
                }
            }
            else
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
        }
        #endregion

        #region protected overriden methods
        /// <summary>
        /// The snapshot is taken only when none exists, so after several edits the originals still
        /// hold the values from before the first edit.
        /// </summary>
        protected override void CloneAttributes()
        {
            if (m_originalAttribs == null)
            {
                m_originalAttribs = new ColumnAttributes(m_conn.PreserveCase, m_mutable);
                m_originalAttribs.Copy(m_currentAttribs);
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Connects the data type's change callback to this column, so that an edit to DataType,
        /// such as its size, marks the column Modified through SaveDBAttributes.
        /// </summary>
        internal void RegisterForChanges()
        {
            m_currentAttribs.m_dataTyp.RegisterDelegate(new ObjectAltered(ContainedObjectAltered));
        }

        internal void UnregisterForChanges()
        {
            m_currentAttribs.m_dataTyp.UnRegisterDelegate();
        }

        /// <summary>
        /// Compares the snapshot with the current nullability. With no snapshot, meaning no edit
        /// since the last load or commit, it returns false.
        /// </summary>
        internal bool NullableChanged()
        {
            if (m_originalAttribs == null)
                return false;
            if (m_originalAttribs.m_isNullable != m_currentAttribs.m_isNullable)
                return true;
            return false;
        }
        #endregion

        #region private methods
        private void ContainedObjectAltered()
        {
            SaveDBAttributes(InternalObjectState.Modified);
        }

        /// <summary>
        /// Reads the nested-table and varray rows for this column with a UNION ALL query. Each row
        /// goes through FillColumnPropertiesExtended, and later rows overwrite earlier ones.
        /// </summary>
        private void FillExtendedProperties(ArrayList paramlist)
        {
            Oracle.DataAccess.Client.OracleDataReader reader = null;
            #region column extension
            // Newer than Ora9iR1, ELEMENT_SUBSTITUTABLE is selected. The older query returns NULL
            // for it, which leaves m_substituteAtAllLevels unchanged.
            if (m_conn.DBVersion > DatabaseVersion.Ora9iR1)
            {
                reader = Utils.Execute(m_conn,
                    @"SELECT 'NESTEDSUB' AS INFOTYPE,
        TRIM(NST.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        TRIM(NST.ELEMENT_SUBSTITUTABLE) AS TCCOLSUBSTITUTABLE
        FROM ALL_NESTED_TABLES NST
        WHERE NST.OWNER = :OWNERSCHEMA AND 
        NST.PARENT_TABLE_NAME = :TABLENAME AND
        NST.PARENT_TABLE_COLUMN = :NAME
        UNION ALL
        SELECT 'NESTEDSUB' AS INFOTYPE,
        TRIM(AVR.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        TRIM(AVR.ELEMENT_SUBSTITUTABLE) AS TCCOLSUBSTITUTABLE
        FROM ALL_VARRAYS AVR
        WHERE AVR.OWNER = :OWNERSCHEMA AND 
        AVR.PARENT_TABLE_NAME = :TABLENAME AND
        AVR.PARENT_TABLE_COLUMN = :NAME",
                    paramlist, true);
            }
            else
            {
                reader = Utils.Execute(m_conn,
                    @"SELECT 'NESTEDSUB' AS INFOTYPE,
        TRIM(NST.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        NULL AS TCCOLSUBSTITUTABLE
        FROM ALL_NESTED_TABLES NST
        WHERE NST.OWNER = :OWNERSCHEMA AND 
        NST.PARENT_TABLE_NAME = :TABLENAME AND
        NST.PARENT_TABLE_COLUMN = :NAME
        UNION ALL
        SELECT 'NESTEDSUB' AS INFOTYPE,
        TRIM(AVR.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        NULL AS TCCOLSUBSTITUTABLE
        FROM ALL_VARRAYS AVR
        WHERE AVR.OWNER = :OWNERSCHEMA AND 
        AVR.PARENT_TABLE_NAME = :TABLENAME AND
        AVR.PARENT_TABLE_COLUMN = :NAME",
                    paramlist, true);
            }
            while (reader.Read())
                FillColumnPropertiesExtended(reader);
            reader.Dispose();
            #endregion
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Makes a separate Column on the same parent. The constructor recomputes mutability, and
        /// the common object data, attributes and column-specific fields are then copied over.
        /// </summary>
        internal Column Clone()
        {
            Column ret = new Column(m_parent as TableViewBase);
            ret.CopyOmoObjData(this);

            // The internal fields of column specific state ret will have
            // the same values as this's does
            if (m_originalAttribs != null)
                ret.m_originalAttribs = m_originalAttribs.Clone();
            else
                ret.m_originalAttribs = null;

            // The clone is given cloned attribute objects instead of this column's references, so
            // edits to the clone go through its own attribute objects.
            if (m_currentAttribs != null)
                ret.m_currentAttribs = m_currentAttribs.Clone();
            else
                ret.m_currentAttribs = null;

            ret.m_ordinal = m_ordinal;
            ret.m_inPrimaryKey = m_inPrimaryKey;
            ret.m_inUniqueKey = m_inUniqueKey;
            ret.m_nestedReturnAs = m_nestedReturnAs;
            ret.m_XMLSchemaOwner = m_XMLSchemaOwner;
            ret.m_substituteAtAllLevels = m_substituteAtAllLevels;
            ret.m_mutable = m_mutable;

            return ret;
        }

        /// <summary>
        /// Copies src into this existing object, keeping this object's attribute instances where
        /// they exist, unlike Clone, which assigns new ones.
        /// </summary>
        internal void Copy(Column src)
        {
            CopyOmoObjData(src);

            // A snapshot object is created only when src has one and this object does not; if src
            // has none, this object's snapshot is cleared as well.
            if (src.m_originalAttribs != null)
            {
                if (m_originalAttribs == null)
                    m_originalAttribs = new ColumnAttributes(m_conn.PreserveCase, m_mutable);
                m_originalAttribs.Copy(src.m_originalAttribs);
            }
            else
                m_originalAttribs = null;

            // The current attributes are copied into this column's existing instance, or set to
            // null when src has none.
            if (src.m_currentAttribs != null)
                m_currentAttribs.Copy(src.m_currentAttribs);
            else
                m_currentAttribs = null;

            m_ordinal = src.m_ordinal;
            m_inPrimaryKey = src.m_inPrimaryKey;
            m_inUniqueKey = src.m_inUniqueKey;
            m_nestedReturnAs = src.m_nestedReturnAs;
            m_XMLSchemaOwner = src.m_XMLSchemaOwner;
            m_substituteAtAllLevels = src.m_substituteAtAllLevels;
            m_mutable = src.m_mutable;
        }

        /// <summary>
        /// Fills the object-type or XML-type details from a reader supplied by the caller, using
        /// the TC-prefixed column names. Each flag chooses whether that group is read.
        /// </summary>
        internal void FillObjectAndXmlTypePropertiesOfColumn(Oracle.DataAccess.Client.OracleDataReader reader, bool FillObjectTypeColumn, bool FillXmlTypeColumn)
        {
            if (FillObjectTypeColumn)
            {
                // Unlike GetFromDB, a NULL substitutable value leaves the flag as it is instead of
                // setting it to false.
                object objCol = reader["TCSUBSTITUTABLE"];
                if (!(objCol is DBNull))
                    this.m_substituteAtAllLevels = ((objCol as string) == "Y" ? true : false);

            }
            if (FillXmlTypeColumn)
            {
                object xmlCol = reader["TCCOLXMLSCHEMA"];
                if (!(xmlCol is DBNull))
                    m_currentAttribs.m_XMLSchema = xmlCol as string;
                else
                    m_currentAttribs.m_XMLSchema = string.Empty;

                object ownerCol = reader["TCCOLSCHEMAOWNER"];
                if (!(ownerCol is DBNull))
                    m_XMLSchemaOwner = ownerCol as string;
                else
                    m_XMLSchemaOwner = string.Empty;

                object rootCol = reader["TCCOLELEMENTNAME"];
                if (!(rootCol is DBNull))
                    m_currentAttribs.m_XMLRootElement = rootCol as string;
                else
                    m_currentAttribs.m_XMLRootElement = string.Empty;

                // The storage type is mapped as in GetFromDB: an unknown code throws an internal
                // error, and NULL becomes SpecialTypeStoreAs.Default.
                object storageType = reader["TCCOLSTORAGETYPE"];
                if (!(storageType is DBNull))
                {
                    SpecialTypeStoreAs sptype = Utils.GetSpecialType(storageType as string);
                    if ((int)sptype != Utils.ENTRY_NOT_FOUND)
                        m_currentAttribs.m_storeSpecialAs = sptype;
                    else
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                }
                else
                    m_currentAttribs.m_storeSpecialAs = SpecialTypeStoreAs.Default;
            }
        }
        #endregion

        #region private state
        /// <summary>
        /// Set from the parent's type when the column is constructed, this flag decides whether the
        /// setters and SQL builders work or refuse.
        /// </summary>
        bool m_mutable;
        private bool m_substituteAtAllLevels;
        private string m_XMLSchemaOwner = string.Empty;

        /// <summary>
        /// Holds the attributes as they were before the first pending edit, and is null when no
        /// edit has been made since the last load or commit.
        /// </summary>
        internal ColumnAttributes m_originalAttribs;
        /// <summary>
        /// The live attribute values that the properties read and write and that the SQL generator
        /// receives.
        /// </summary>
        internal ColumnAttributes m_currentAttribs;

        /// <summary>
        /// The column position from the dictionary, stored as a decimal like the other numeric
        /// values read from the reader.
        /// </summary>
        private decimal m_ordinal;
        private bool m_inPrimaryKey = false;
        private bool m_inUniqueKey = false;
        /// <summary>
        /// Left at the enum default until a NESTEDSUB row with a non-null return type sets it.
        /// </summary>
        private NestedReturnAs m_nestedReturnAs;
		#endregion
	}
}
