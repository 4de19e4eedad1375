    /*
     * Represents one index on a table or view and keeps it in step with the database. A new object
     * is set up through its setters while it is NotInDatabase and then created by Add. An object
     * that is InDatabase must be initialized before Refresh, Alter, Rebuild, Drop, Rename, Enable
     * or Disable will run. DDL text comes from the static IndexSQLGenerator shared by all
     * instances (Drop and Rebuild text is built here) and is run through Utils on the parent's
     * connection. After each successful statement the object state and the parent TableViewBase
     * collection are updated, usually followed by the parent's CommitEdit. Attributes and columns
     * are read from ALL_INDEXES, ALL_IND_COLUMNS and ALL_IND_EXPRESSIONS, one row per indexed
     * column.
     */
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Oracle.Management.Omo;
	using Oracle.DataAccess.Client;
	using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
/// <summary>
/// Holds two copies of the reverse flag: m_currisReverse is the pending value the user sets, and
/// m_dbisReverse is the value last applied. Alter, Rebuild and CloneAttributes copy the pending
/// value into the applied one.
/// </summary>
public class Index: OmoObject, IOracleDrop, IOracleSupportRename
{
	/// <summary>
	/// Stays -1 unless a refresh of an IOT index reads a non-null INCLUDE_COLUMN.
	/// </summary>
	private int           m_includeColumnIndex = -1;
	/// <summary>
	/// Stays -1 unless a refresh of an IOT index reads a non-null PCT_THRESHOLD.
	/// </summary>
	private int                  m_PCTThreshold = -1;
	private IndexedColumnCollection         m_indexedColumns;
    /// <summary>
    /// FillIndexData resets this to None on every refresh.
    /// </summary>
    private IndexKeyType         m_keyType = IndexKeyType.None;
    private bool                 m_isCompressionDisabled;
	private bool                 m_isPartitioned;
    private IndexType            m_indexType = IndexType.Normal;
	private bool                 m_isUnique;
	private bool                 m_isBitmap;
	private string               m_tablespace = String.Empty;
    /// <summary>
    /// Reverse flag as last applied to the database; it is synchronized from m_currisReverse after
    /// Alter and Rebuild.
    /// </summary>
    internal bool                m_dbisReverse;
    /// <summary>
    /// Pending reverse flag, read and written by IsReverse and set from the index type during a
    /// refresh.
    /// </summary>
    internal bool                m_currisReverse;
    /// <summary>
    /// One generator instance is shared by every Index; the first constructor call creates it and
    /// later instances reuse it.
    /// </summary>
    internal static IndexSQLGenerator m_indexSQLGenerator;

    
	/// <summary>
	/// The connection and the schema fields are copied from the parent, so every statement this
	/// index issues runs on the parent's connection.
	/// </summary>
	public Index(Oracle.Management.Omo.TableViewBase table): base(TypeOfDatabaseObject.Index)
    {
		if (table == null)
        {
            // A null parent is rejected before any field is touched.
            throw new ArgumentNullException();
        }
        
    	// Initialize object
		m_parent			= table;
		m_conn				= m_parent.m_conn;
		m_schema			= m_parent.m_schema;
        m_ownerSchema       = m_parent.m_ownerSchema;
        m_indexedColumns	= new IndexedColumnCollection();

        // Lazy creation: only the first Index constructed allocates the shared generator.
        if (m_indexSQLGenerator == null)
        {
            m_indexSQLGenerator = new IndexSQLGenerator();
        }
    }

	public int IncludeColumnIndex
	{
		get
		{
			return m_includeColumnIndex;
		}
	}

	public int PCTThreshold
	{
		get
		{
			return m_PCTThreshold;
		}
	}

	public IndexedColumnCollection IndexedColumns
    {
        get
        {
            return m_indexedColumns;
        }
    }

    public bool CompressionDisabled 
    {
        get
        {
            return m_isCompressionDisabled;
        }
        set
        {
            // Once the index exists, this value can no longer be changed through the object; only
            // IsReverse marks the object Modified for Alter.
            if (m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }
            m_isCompressionDisabled = value;
        }
    }

	public bool IsPartitioned
    {
        get
        {
            return m_isPartitioned;
        }
        set
        {
            // Same rule as CompressionDisabled: the value is fixed once the index is in the
            // database.
            if (m_state == ObjectState.InDatabase)
            {
                // This property should be read only !
                throw new InvalidOperationException();
            }

            m_isPartitioned = value;
        }
    }

	public Oracle.Management.Omo.IndexType IndexType
    {
        get
        {
            return m_indexType;
        }
    }

	public bool IsUnique 
    {
        get
        {
            return m_isUnique;
        }
        set
        {
            // Only allowed before the index is created.
            if (m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }
            m_isUnique = value;
            // Unique and bitmap exclude each other: setting one to true clears the other, while
            // setting it to false leaves the other unchanged.
            if (m_isUnique)
            {
                m_isBitmap = false;
            }
        }
    }

    public string TableSpace 
    {
        get
        {
            return m_tablespace;
        }
        set
        {
            if (m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();                
            }
            // A null or empty value is stored as String.Empty. Any other value is normalized by
            // DBFormattedString according to the connection's PreserveCase setting.
            if (value != null && value.Length > 0)
            {
                m_tablespace = Utils.DBFormattedString(value, m_conn.PreserveCase);
            }
            else
            {
                m_tablespace = String.Empty;
            }
        }
    }

    public bool IsReverse 
    {
        get
        {
            return m_currisReverse;
        }                   
        set
        {
            // A new object can always be changed. A database object can only be changed after
            // Initialize.
            if (((m_state == ObjectState.InDatabase) && (!m_isInitialized)))
            {
                throw new InvalidOperationException();
            }
            // For a new object SaveDBAttributes runs even when the value is unchanged; for a
            // database object it runs only on a real change. It is called before the assignment,
            // so the saved attributes are the ones in place before the change, and the object is
            // marked Modified so that GetAlterSQL produces text.
            if (m_currisReverse != value || m_state == ObjectState.NotInDatabase)
            {
                SaveDBAttributes(InternalObjectState.Modified);
                m_currisReverse = value;
            }
        }
    }
    
    public bool IsBitmap
    {
        get
        {
            return m_isBitmap;
        }
        set
        {
            if (m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();                
            }
            // Setting bitmap to true clears unique, mirroring the IsUnique setter.
            m_isBitmap = value;
            if (m_isBitmap)
            {
                m_isUnique = false;
            }
        }
    }
        
    public IndexKeyType IndexKeyType
    {
        get
        {
            return m_keyType ;
        }
    }

    /// <summary>
    /// Returns the object to a new, unloaded state. Drop uses this after a successful DROP, and the
    /// refresh paths use it when the index no longer exists.
    /// </summary>
    internal override void ReInitialize()
    {
        m_isInitialized = false;
        m_state = ObjectState.NotInDatabase;
        m_internalState = InternalObjectState.New;
    }

    public override void Initialize()
    {
        // Only objects that exist in the database can be initialized. No property is loaded
        // lazily, so setting the flag is all the work.
        if (m_state == ObjectState.NotInDatabase)
        {
            throw new InvalidOperationException();
        }
        // This object doesn'nt own any property which needs to be loaded
        // lazily. Thus initialization is straightforward.
        m_isInitialized = true;
    }
    
    protected override void DoRefresh()
    {
        // Refreshing requires an initialized database object.
        if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }
		try
		{
            string sql;
            OracleDataReader reader = null;
            ArrayList paramArray = new ArrayList();
									
			// The table owner is taken from the parent and the index owner from this object, so an
			// index owned by another schema is still found.
			paramArray.Add(new OracleParameter("NAME", OracleDbType.NVarchar2, m_name, System.Data.ParameterDirection.Input));
			paramArray.Add(new OracleParameter("PARENTOWNERSCHEMA", OracleDbType.NVarchar2, ((TableViewBase)m_parent).m_ownerSchema, System.Data.ParameterDirection.Input));
			paramArray.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.NVarchar2, m_ownerSchema, System.Data.ParameterDirection.Input));

            // The DROPPED = 'NO' filter and its bind variable are added only for version 10g and
            // later; the query is otherwise identical.
            if(m_conn.DBVersion >= DatabaseVersion.Ora10g)
            {
                paramArray.Add(new OracleParameter("DROPPED", OracleDbType.NVarchar2, "NO", System.Data.ParameterDirection.Input));
                // The (+) outer joins keep the index row even when it has no column or expression
                // rows, so the result has one row per indexed column and at least one row when the
                // index exists.
                sql = @"SELECT
                      IND.OWNER AS INDEX_OWNER,
                      IND.INDEX_NAME,
						IND.INDEX_TYPE,
                      IND.TABLESPACE_NAME,
						IND.COMPRESSION,
                      IND.UNIQUENESS, 
                      IND.PARTITIONED, 
                      EXPS.COLUMN_EXPRESSION,
                      COLS.COLUMN_NAME,
 						COLS.COLUMN_POSITION,
 						COLS.DESCEND,
                      IND.PCT_THRESHOLD AS PCT_THRESHOLD,
                      IND.INCLUDE_COLUMN AS INCLUDE_COLUMN
						FROM ALL_INDEXES IND, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS
						WHERE IND.INDEX_NAME = :NAME
						AND IND.TABLE_OWNER = :PARENTOWNERSCHEMA
						AND IND.OWNER = :OWNERSCHEMA
                      AND IND.OWNER = COLS.INDEX_OWNER(+)
                      AND IND.INDEX_NAME = COLS.INDEX_NAME(+)
                      AND IND.TABLE_OWNER = COLS.TABLE_OWNER(+)
                      AND IND.TABLE_NAME = COLS.TABLE_NAME(+)
                      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+)
                      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
                      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
                      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
                      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)AND IND.DROPPED = :DROPPED";
            }
            else
            {
                sql = @"SELECT
                      IND.OWNER AS INDEX_OWNER,
                      IND.INDEX_NAME,
						IND.INDEX_TYPE,
                      IND.TABLESPACE_NAME,
						IND.COMPRESSION,
                      IND.UNIQUENESS, 
                      IND.PARTITIONED, 
                      EXPS.COLUMN_EXPRESSION,
                      COLS.COLUMN_NAME,
 						COLS.COLUMN_POSITION,
 						COLS.DESCEND,
                      IND.PCT_THRESHOLD AS PCT_THRESHOLD,
                      IND.INCLUDE_COLUMN AS INCLUDE_COLUMN
						FROM ALL_INDEXES IND, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS
						WHERE IND.INDEX_NAME = :NAME
						AND IND.TABLE_OWNER = :PARENTOWNERSCHEMA
						AND IND.OWNER = :OWNERSCHEMA
                      AND IND.OWNER = COLS.INDEX_OWNER(+)
                      AND IND.INDEX_NAME = COLS.INDEX_NAME(+)
                      AND IND.TABLE_OWNER = COLS.TABLE_OWNER(+)
                      AND IND.TABLE_NAME = COLS.TABLE_NAME(+)
                      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+)
                      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
                      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
                      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
                      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)";
            }

            // Parameters are bound by name, matching the :NAME, :PARENTOWNERSCHEMA, :OWNERSCHEMA
            // and :DROPPED placeholders.
            reader = Utils.Execute(m_conn, sql, paramArray, true, false, null);
			
			// The collection is cleared before reading, so the refreshed columns replace the old
			// ones rather than being appended to them.
			m_indexedColumns.Clear();

            int count = 0; // number of rows fetched
            // Name and owner are saved because FillIndexData overwrites them from the first row.
            // ReplaceInHash then needs the old key to find this entry.
            string oldName = m_name;
            string oldOwnerSchema = m_ownerSchema;

			// Example: an index on (A, B) returns two rows. Row 1 fills the index attributes and
			// column A, and row 2 adds only column B.
			while(reader.Read())
			{	
                count++;
                if (count == 1)
                {
                    // load all the index data only for the first row fetched since
                    // this info is same for all rows.
                    FillIndexData(reader);
                }
                FillIndexedColumns(reader);
			}
			reader.Close();
			reader.Dispose();
            Utils.DisposeParamArray(paramArray);

            // No rows means the index is gone. It is removed from the parent and reset, and
            // OBJECT_DELETED is thrown; that exception is not caught by the OracleException
            // handler below.
            if (count == 0)
            {
                // looks like an index has been dropped/deleted. Update internal state.
                ((TableViewBase)m_parent).Remove(this);

                ReInitialize();
                throw new OmoException(ErrRes.OBJECT_DELETED,Utils.GetQualifiedName(null,this.InternalOwnerSchemaName,this.InternalName,false,true));					
            }

            // Note: This object can be container to other objects, so any
            // change to name or schema must take that into account. Change
            // the references which store the object in hashtables etc.
            (m_parent as TableViewBase).Indexes.ReplaceInHash(oldOwnerSchema, oldName, this);
        }
		catch(OracleException oraex)
		{
			// Driver errors reach callers wrapped in OmoException, as in every database method
			// here.
			throw new OmoException(oraex);
		}        
    }

    //<summary>
    // Sets the property values of Index from the datareader
    //</summary>
    protected internal void FillIndexData(OracleDataReader reader)
    {
        // No need to throw errors for null values, they have
        // default value.

        m_ownerSchema = (string)reader["INDEX_OWNER"];
        // The name and owner come from the dictionary row, which is why DoRefresh re-keys the
        // parent's hash afterwards.
        m_name = (string)reader["INDEX_NAME"];

		object indexTypeObj = reader["INDEX_TYPE"];
	    if (indexTypeObj != System.DBNull.Value)
		{
			// An INDEX_TYPE string that GetIndexType cannot map raises an internal error; a null
			// type falls back to Normal.
			Oracle.Management.Omo.IndexType index = Utils.GetIndexType ((string)indexTypeObj);

		    if ((int)index != Utils.ENTRY_NOT_FOUND)
                m_indexType = index;
            else
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR,null);
		}
		else
		{
			m_indexType = Oracle.Management.Omo.IndexType.Normal;
		}

		// PCT threshold and include column are read only for IOT indexes. For other types the
		// previous values, initially -1, are kept.
		if (	m_indexType==Oracle.Management.Omo.IndexType.IOT
			)
		{
			object nullablePCT	= reader["PCT_THRESHOLD"];
			object includeColumn = reader["INCLUDE_COLUMN"];

			if (includeColumn != System.DBNull.Value)
				m_includeColumnIndex = System.Convert.ToInt32(includeColumn);

			if (nullablePCT != System.DBNull.Value)
				m_PCTThreshold = System.Convert.ToInt32(nullablePCT);
		}

		// Reverse is derived from the index type but is only ever set to true here. A type that is
		// not reverse leaves the current value as it was, and m_dbisReverse is not touched.
		if (	m_indexType == Oracle.Management.Omo.IndexType.NormalRev
			||	m_indexType == Oracle.Management.Omo.IndexType.FunctionBasedNormalRev
			)
		{
			m_currisReverse=true;
		}

		// Bitmap is likewise only set to true from the two bitmap types and is never cleared here.
		if (	m_indexType == Oracle.Management.Omo.IndexType.FunctionBasedBitmap
			||  m_indexType == Oracle.Management.Omo.IndexType.Bitmap
			)
		{
			m_isBitmap=true;
		}

		object nullableObj = reader["COMPRESSION"];
        if(nullableObj != System.DBNull.Value)
        {
            // Only the exact string "DISABLED" sets the flag; any other value, or null, clears it.
            if(((string)nullableObj).Equals("DISABLED"))
            {
                m_isCompressionDisabled = true;
            }
            else
            {
                m_isCompressionDisabled = false;
            }
        }
        else
        {
            m_isCompressionDisabled = false;
        }

        nullableObj = reader["TABLESPACE_NAME"];
        if(nullableObj != System.DBNull.Value)
        {
            // The tablespace is stored exactly as the dictionary returns it, without the
            // DBFormattedString normalization the setter applies.
            m_tablespace = nullableObj as string;
        }
        else
        {
            m_tablespace = String.Empty;
        }

        m_keyType = IndexKeyType.None;

        nullableObj = reader["PARTITIONED"];
        if (nullableObj != System.DBNull.Value)
        {
            // "YES" means partitioned and any other value means not. A null leaves the previous
            // value in place.
            m_isPartitioned = (((string)nullableObj) == "YES") ? true : false;
        }
        
		nullableObj = reader["UNIQUENESS"];
        if (nullableObj != System.DBNull.Value)
        {
            string strUniqueness = (string)nullableObj;
            // Unlike the IsUnique setter, this does not clear m_isBitmap.
            m_isUnique = (strUniqueness == "UNIQUE") ? true : false;
        }
    }

	public void Add(bool appendSchemaName)
    {
        // Add only works on objects not yet in the database. The parent must be initialized, and a
        // name and at least one indexed column are required.
        if (m_state != ObjectState.NotInDatabase)
        {
            throw new InvalidOperationException();
        }
        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }

        Utils.CheckStringParam("Name", m_name);
        if (m_indexedColumns == null || m_indexedColumns.Count == 0)
        {
            throw new OmoException(ErrRes.QRY_PARAM_NULL_EMPTY, "IndexedColumns");
        }

		try
		{
            string sqlStatement;
            // Passes checkRequired = true, while the public GetCreateSQL preview passes false.
            sqlStatement = GetCreateSQL(true,appendSchemaName);
            Utils.ExecuteNonQuery(m_conn,sqlStatement,null);

            // Add the object to Tables Indexes Collection
            m_isInitialized = true;
            m_state			= ObjectState.InDatabase;
            this.m_internalState = InternalObjectState.Database;

            Hashtable h = new Hashtable();
            // The key format owner + "." + name must match the INDEXOWNER + "." + INDEXNAME lookup
            // in RefreshColumnExpressions.
            h.Add(m_ownerSchema+"."+m_name,this);
            // Replaces the caller's IndexedColumn objects with database-loaded ones, including
            // positions and expressions.
            RefreshColumnExpressions(h);

            TableViewBase table = (m_parent as TableViewBase);
            // The index is registered with the parent only after the CREATE succeeds and the
            // columns are reloaded, and then the parent commits its edit.
            table.Add(this);
            table.CommitEdit();
        }
        catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

    public void Alter(bool appendSchemaName)
    {
        if (m_state != ObjectState.InDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }

		try
		{
            string sqlStatement;
            // GetAlterSQL returns an empty string unless IsReverse has marked the object Modified.
            sqlStatement = GetAlterSQL(true,appendSchemaName);

            // With nothing to alter, the flags are synchronized and the method returns without
            // running SQL or calling the parent's CommitEdit.
            if (sqlStatement.Length > 0)
            {
                Utils.ExecuteNonQuery(m_conn,sqlStatement,null);
            }
            else
            {
                m_dbisReverse=m_currisReverse;
                this.m_internalState = InternalObjectState.Database;

                return;
            }

            (m_parent as TableViewBase).CommitEdit();
            m_state = ObjectState.InDatabase;
            this.m_internalState = InternalObjectState.Database;
            // The reverse flag is synchronized only after the statement and CommitEdit succeed; an
            // OracleException leaves m_dbisReverse as it was.
            m_dbisReverse=m_currisReverse;
		}
		catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

    public void Rebuild(bool appendSchemaName)
    {
        if (m_state != ObjectState.InDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }

		try
		{
            string sqlStatement;
            // REBUILD is always issued, with no Modified check, and it also counts as applying the
            // pending reverse flag.
            sqlStatement = GetRebuildSQL(appendSchemaName);
            Utils.ExecuteNonQuery(m_conn,sqlStatement,null);
            m_state = ObjectState.InDatabase;
            this.m_internalState = InternalObjectState.Database;
            m_dbisReverse=m_currisReverse;
        }
        catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

	public void Drop(bool appendSchemaName)
    {
        if (m_state != ObjectState.InDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }
		
		// Guards against dropping an object whose internal state already says Dropped.
		if(this.m_internalState == InternalObjectState.Dropped)
		{
			throw new OmoException(ErrRes.OMO_INTERNAL_ERR,null);
		}

		try
		{
            string sqlStatement;
            // The statement is built before ReInitialize runs, while the name and owner are still
            // valid.
            sqlStatement = GetDropSQL(appendSchemaName);
            Utils.ExecuteNonQuery(m_conn,sqlStatement,null);

            // The object is reset before it is removed from the parent, so the same instance can
            // later be added again as a new index.
            ReInitialize();

            // Update parent
            ((TableViewBase)m_parent).Remove(this);
            (m_parent as TableViewBase).CommitEdit();
        }
        catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

	public void Rename(string newName, bool appendSchemaName)
    {
        if (m_state != ObjectState.InDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }

        // The new name is validated before any SQL is built.
        Utils.CheckStringParam("Name", newName);

        // The old name is kept for ReplaceName, which re-keys the parent's collection after m_name
        // changes.
        string oldName = m_name;

		try
		{
            string sqlStatement;
            sqlStatement = GetRenameSQL(newName,true,appendSchemaName);
            Utils.ExecuteNonQuery(m_conn,sqlStatement,null);

            // m_name is updated only after the rename succeeds, and it is stored in the same
            // case-normalized form that the connection's PreserveCase produces.
            m_name = OmoObject.DBFormattedString(newName, m_conn.PreserveCase);
            m_state = ObjectState.InDatabase;
            this.m_internalState = InternalObjectState.Database;
            (m_parent as TableViewBase).ReplaceName(oldName, this);
            (m_parent as TableViewBase).CommitEdit();
        }
        catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

    public void Disable(bool appendSchemaName)
    {
        if (m_state != ObjectState.InDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }

		try
		{
            string sqlStatement;
            // The generator is called with checkRequired = false, as are the other public preview
            // methods.
            sqlStatement = GetDisableSQL(appendSchemaName);
            Utils.ExecuteNonQuery(m_conn,sqlStatement,null);

            // Enabling and disabling change no cached attribute, so only the state flags are
            // reset.
            this.m_internalState = InternalObjectState.Database;
            m_state = ObjectState.InDatabase;
        }
        catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

    public void Enable(bool appendSchemaName)
    {
        if (m_state != ObjectState.InDatabase || !m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (m_parent.m_isInitialized == false)
        {
            throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,Utils.GetQualifiedName(null,this.m_parent.InternalOwnerSchemaName,this.m_parent.InternalName,false,true));
        }

		try
		{
            string sqlStatement;
            // Mirrors Disable: the statement comes from the generator with checkRequired = false.
            sqlStatement = GetEnableSQL(appendSchemaName);
            Utils.ExecuteNonQuery(m_conn,sqlStatement,null);
            this.m_internalState = InternalObjectState.Database;
            m_state = ObjectState.InDatabase;
        }
        catch(OracleException oraex)
		{
			throw new OmoException(oraex);
		}	
    }

    public string GetCreateSQL(bool appendSchemaName)
    {
        // This public preview passes checkRequired = false, while Add passes true for the SQL it
        // executes.
        return GetCreateSQL(false, appendSchemaName);
    }

    public string GetDropSQL(bool appendSchemaName)
    {
        StringBuilder builder = new StringBuilder();

        // The qualified name is built from the internal owner and name; appendSchemaName controls
        // whether the schema prefix is included.
        builder.Append("DROP INDEX ").Append(Utils.GetQualifiedName(
            m_conn,this.InternalOwnerSchemaName,this.InternalName,false,appendSchemaName));

        return builder.ToString();
    }

    public string GetRebuildSQL(bool appendSchemaName)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("ALTER INDEX ").Append(Utils.GetQualifiedName(
            m_conn,this.InternalOwnerSchemaName,this.InternalName,false,appendSchemaName));
        // Produces text of the form ALTER INDEX [schema.]name REBUILD.
        builder.Append(" REBUILD");

        return builder.ToString();
    }
  
    public String GetEnableSQL(bool appendSchemaName)
    {
        return m_indexSQLGenerator.GetEnableSQL(this, false, appendSchemaName);
    }

    public string GetDisableSQL(bool appendSchemaName)
    {
        return m_indexSQLGenerator.GetDisableSQL(this, false, appendSchemaName);
    }
        
    public string GetRenameSQL(string newName, bool appendSchemaName)
    {
        // Preview of the rename statement with checkRequired = false; Rename itself passes true.
        return GetRenameSQL(newName, false, appendSchemaName);
    }

    public string GetAlterSQL(bool appendSchemaName)
    {
        // Unlike the other public previews, this passes checkRequired = true.
        return GetAlterSQL(true, appendSchemaName);
    }

    private string GetRenameSQL(string newName, bool checkRequired, bool appendSchemaName)
    {
        return m_indexSQLGenerator.GetRenameSQL(this, newName, checkRequired, appendSchemaName);
    }

    internal string GetAlterSQL(bool checkRequired, bool appendSchemaName)
    {
        // Returns an empty string unless the object is Modified, which callers such as Alter treat
        // as having nothing to apply.
        if (this.m_internalState != InternalObjectState.Modified) return String.Empty;

        // The generator returns a list of statements, and only its first entry is used.
        return m_indexSQLGenerator.GetAlterSQLs(this, checkRequired, appendSchemaName)[0] as String;
    }

    internal string GetCreateSQL(bool checkRequired, bool appendSchemaName)
    {
        // Only the first entry of the generator's list is used as the CREATE statement.
        return m_indexSQLGenerator.GetCreateSQLs(this, checkRequired, appendSchemaName)[0] as String;
    }

    /// <summary>
    /// Loads the columns of several indexes in one query. The hashtable is keyed owner + "." +
    /// name, and each value is an Index whose columns are cleared and then refilled from the result
    /// rows.
    /// </summary>
    internal static void RefreshColumnExpressions(Hashtable indexes)
    {
        try
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("(");
            bool first = true;
            Index index = null;
            // Builds an OR of one predicate per index. Example: indexes I1 and I2, owned by S on a
            // table owned by T, give ((COLS.INDEX_NAME = 'I1' AND COLS.TABLE_OWNER = 'T' AND
            // COLS.INDEX_OWNER = 'S') OR (COLS.INDEX_NAME = 'I2' AND ...)).
            foreach (DictionaryEntry entry in indexes)
            {
                index = entry.Value as Index;
                index.m_indexedColumns.Clear();
                if (!first)
                {
                    builder.Append(" OR ");
                }
                // Names are put into the text as literals after
                // EscapeSpecialStringLiteralCharacters rather than bound as parameters.
                builder.Append("(COLS.INDEX_NAME = '").Append(Utils.EscapeSpecialStringLiteralCharacters(index.m_name)).Append("' AND ");
                builder.Append("COLS.TABLE_OWNER = '").Append(Utils.EscapeSpecialStringLiteralCharacters(index.m_parent.m_ownerSchema)).Append("' AND ");
                builder.Append("COLS.INDEX_OWNER = '").Append(Utils.EscapeSpecialStringLiteralCharacters(index.m_ownerSchema)).Append("')");
                first = false;
            }
            builder.Append(")");

			String sql = 
@"SELECT
 						COLS.COLUMN_NAME,
 						COLS.COLUMN_POSITION,
 						COLS.DESCEND,
 						EXPS.COLUMN_EXPRESSION,
                      COLS.INDEX_NAME AS INDEXNAME,
                      COLS.INDEX_OWNER AS INDEXOWNER
 						FROM ALL_IND_EXPRESSIONS EXPS, ALL_IND_COLUMNS COLS
 						WHERE COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+)
 						AND	COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
 						AND	COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
 						AND	COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
 						AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
 						AND <WHERECLAUSE>".Replace("<WHERECLAUSE>", builder.ToString());

                int count = 0;
                // Runs on the connection of the index last taken from the hashtable, with no
                // parameters because all values are already in the SQL text.
                OracleDataReader reader = Utils.Execute(index.m_conn, sql, null, false, false, null);
                
                String indexName, ownerSchema;
                while (reader.Read())
                {
                    count++;
                    indexName = string.Empty;
                    ownerSchema = string.Empty;
				    indexName = reader["INDEXNAME"] as string;
				    ownerSchema = reader["INDEXOWNER"] as string;
				    // Each row is routed to its owning index by the same owner + "." + name key; a
				    // row whose key is not in the table raises an internal error.
				    index = (Index)indexes[ownerSchema+"."+indexName];
				    if (index == null)
					throw new OmoException(ErrRes.OMO_INTERNAL_ERR,null);

                    index.FillIndexedColumns(reader);
                }
                reader.Close();
                reader.Dispose();

                // Zero rows across the whole query is treated as a deletion of the index last
                // taken from the table, which is removed from its parent and reset before
                // OBJECT_DELETED is thrown.
                if (count == 0)
                {
                    // looks like an index has been dropped/deleted. Update internal state.
    				((TableViewBase)index.m_parent).Remove(index);
	    			index.ReInitialize();
			    	throw new OmoException(ErrRes.OBJECT_DELETED, index.Name);
                }

        }
        catch(OracleException oe)
        {
            throw new OmoException(oe);
        }
    }

    /// <summary>
    /// Adds at most one IndexedColumn per row. Rows with a null or empty COLUMN_NAME, which the
    /// outer join returns for an index without column rows, add nothing.
    /// </summary>
    internal void FillIndexedColumns(OracleDataReader reader)
    {
        // No need to throw errors for null values.

        object nullableObj = null;
        string localName = null;

        // get columnName
        nullableObj = reader["COLUMN_NAME"];
        
        if(nullableObj != DBNull.Value)
            localName = (string)nullableObj;
        else
            localName = String.Empty;

        if(localName.Length > 0)
        {
            // We have an indexed column
            IndexedColumn localColumn = new IndexedColumn(this);
            localColumn.InternalName = localName;
            nullableObj = reader["DESCEND"];
            if(nullableObj != DBNull.Value)
            {
                // Only the exact value "ASC" gives an ascending column; any other value, or null,
                // gives descending.
                if(((string)nullableObj).Equals("ASC"))
                {
                    localColumn.m_ascending = true;
                }
                else
                {
                    localColumn.m_ascending = false;
                }
            }
            else
            {
                // the value is null. Set it to false.
                localColumn.m_ascending = false;
            }

            // A null expression is stored as String.Empty, so an ordinary column has an empty
            // expression.
            nullableObj = reader["COLUMN_EXPRESSION"];
            if(nullableObj != DBNull.Value)
            {
                localColumn.m_expression = (string)nullableObj;
            }
            else
            {
                localColumn.m_expression = String.Empty;
            }

            int ordinal = reader.GetOrdinal("COLUMN_POSITION");
            // COLUMN_POSITION is read as an OracleDecimal and converted to int, giving the
            // column's 1-based position in the key.
            localColumn.m_ordinal = ((OracleDecimal)reader.GetOracleValue(ordinal)).ToInt32();
            
            // Columns built from rows are marked as already in the database.
            localColumn.m_internalState = InternalObjectState.Database;
            localColumn.m_state = ObjectState.InDatabase;
            m_indexedColumns.Add(localColumn);
        }
    }

    internal Index Clone()
    {
        // The clone shares the same parent and connection but is not added to the parent's
        // collection.
        Index index = new Index(this.m_parent as TableViewBase);
        // copy data for OmoObject
        index.CopyOmoObjData(this);

        if (this.m_indexedColumns != null)
        {
            IndexedColumn index_col = null;
            foreach (IndexedColumn col in this.m_indexedColumns)
            {
                // Each column is cloned and detached from the original collection before being
                // added, so the two indexes do not share column objects.
                index_col = col.Clone();
                index_col.m_collectionReference = null;
                index.m_indexedColumns.Add(index_col);
            }
        }
        else
        {
            // A null column collection stays null in the clone.
            index.m_indexedColumns = null;
        }

        // copy data for Table
        index.m_PCTThreshold = this.m_PCTThreshold;
        index.m_includeColumnIndex = this.m_includeColumnIndex;
        index.m_keyType = this.m_keyType;
        index.m_isCompressionDisabled = this.m_isCompressionDisabled;
        index.m_isPartitioned = this.m_isPartitioned;
        index.m_indexType = this.m_indexType;
        index.m_isUnique = this.m_isUnique;
        index.m_isBitmap = this.m_isBitmap;
        index.m_tablespace = this.m_tablespace;
        index.m_dbisReverse = this.m_dbisReverse;
        // Both reverse flags are copied, so a pending change is still pending in the clone.
        index.m_currisReverse = this.m_currisReverse;

        return index;
    }

    protected override void CloneAttributes()
    {
        // Makes the pending reverse flag the applied one.
        m_dbisReverse=m_currisReverse;
    }

    internal void Copy(Index src)
    {
        // A null source is an internal error.
        if (src == null)
        {
            throw new OmoException(ErrRes.OMO_INTERNAL_ERR,null);
        }

        this.CopyOmoObjData(src);

        if (src.m_indexedColumns != null)
        {
            this.m_indexedColumns.Clear();
            // The source's column objects themselves, not copies, are moved into this collection
            // after their collection reference is cleared.
            foreach (IndexedColumn col in src.m_indexedColumns)
            {
                col.m_collectionReference = null;
                this.m_indexedColumns.Add(col);
            }
        }
        else
        {
            this.m_indexedColumns = null;
        }

        // Special handling for column collection's sort order

        ArrayList itemsToRemove = new ArrayList();

        // Each source column whose m_key has no match in this collection is queued for removal
        // from this collection.
        foreach(IndexedColumn column in src.m_indexedColumns)
        {
            IndexedColumn matchedColumn = null;

            foreach(IndexedColumn this_column in this.m_indexedColumns)
            {
                if(this_column.m_key == column.m_key)
                {
                    matchedColumn = this_column;
                    break;
                }
            }

            if(matchedColumn == null)
            {
                itemsToRemove.Add(column);
            }
        }

        // Removal runs through the AbstractCollectionBase view of the collection after the scan,
        // so the collection is not changed while it is being enumerated.
        foreach(Object obj in itemsToRemove)
        {
            ((AbstractCollectionBase)this.m_indexedColumns).Remove(obj);
        }

        itemsToRemove.Clear();

        // The scalar attributes, including both reverse flags, are then taken from the source
        // unchanged.
        this.m_PCTThreshold = src.m_PCTThreshold;
        this.m_includeColumnIndex = src.m_includeColumnIndex;
        this.m_keyType = src.m_keyType;
        this.m_isCompressionDisabled = src.m_isCompressionDisabled;
        this.m_isPartitioned = src.m_isPartitioned;
        this.m_indexType = src.m_indexType;
        this.m_isUnique = src.m_isUnique;
        this.m_isBitmap = src.m_isBitmap;
        this.m_tablespace = src.m_tablespace;
        this.m_dbisReverse = src.m_dbisReverse;
        this.m_currisReverse = src.m_currisReverse;
    }
    
    internal bool BasedOnColumn(string columnName)
    {
        // A null column collection means the index is based on no column.
        if (this.m_indexedColumns == null) return false;
        foreach (IndexedColumn indexedColumn in this.m_indexedColumns)
        {
            // Comparison is exact and case-sensitive against each column's Name.
            if (indexedColumn.Name == columnName) return true;
        }        
        return false;
    }
}    
}
