using System;
using System.Data;
using System.Collections;
using System.Text;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The TableViewBase class is the abstract base class for 
    /// <see cref="ViewBase"/>, and <see cref="TableBase"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The TableViewBase represents the common attributes between a View
    /// and Table.
    /// For example, Views and Tables both have ColumnCollections.
    /// The rest of this help file will reference TableViewBase and
    /// accompanying attributes and methods.  As you are reading through, understand
    /// that these attributes and methods are all inherited by both
    /// the <see cref="ViewBase"/> and <see cref="TableBase"/> classes.
    /// </para>
    /// </remarks>
    public abstract class TableViewBase: CachedOmoObject, IOracleDrop, IOracleDropForce, IOracleSupportRename
    {

        /// <summary>
        /// Strings used for the SQL queries that fetch the constraint columns for a view or table.
        /// </summary>
        protected const string CONSCOLSQL = @"SELECT  OWNER, 
        CONSTRAINT_NAME,
        COLUMN_NAME,
        POSITION 
FROM    ALL_CONS_COLUMNS 
WHERE   OWNER = :OWNERSCHEMA
AND     TABLE_NAME = :NAME
ORDER BY CONSTRAINT_NAME, POSITION";

        /// <summary>
        /// &lt;WHERECLAUSEMARKER&gt; is replaced with the owner and name conditions built by
        /// Utils.completeBatchWhereClause. The ORDER BY is required: the batch reader notices a new
        /// table or constraint only by comparing each row with the one before it.
        /// </summary>
        protected const string CONSCOLSQLBATCH = @"SELECT  AC.OWNER, 
        AC.TABLE_NAME,
        CONSTRAINT_NAME,
        COLUMN_NAME,
        POSITION 
FROM    ALL_CONS_COLUMNS AC, ALL_OBJECTS AO
WHERE   <WHERECLAUSEMARKER>
AND     AO.OWNER = AC.OWNER
AND     AO.OBJECT_NAME = AC.TABLE_NAME
AND     AO.OBJECT_TYPE = :TYPE
ORDER BY OWNER, TABLE_NAME, CONSTRAINT_NAME, POSITION";

        /// <summary>
        /// Strings used for the SQL queries that fetch the referenced columns of foreign keys.
        /// </summary>
        protected const string FOREIGNKEYREFERENCEDINFO = 
            @"
SELECT CON.OWNER AS CONSTRAINT_OWNER,
      CON.CONSTRAINT_NAME AS CONSTRAINT_NAME, 
      COL.COLUMN_NAME AS COLUMN_NAME,
      COL.POSITION AS POSITION,
      CON.VIEW_RELATED AS VIEW_RELATED, 
      REFER.TABLE_NAME AS R_TABLE_NAME
      FROM ALL_CONSTRAINTS CON, 
           ALL_CONS_COLUMNS COL, 
           ALL_CONSTRAINTS REFER 
      WHERE CON.TABLE_NAME = :NAME
      AND CON.CONSTRAINT_TYPE = :RCONSTRAINTTYPE
      AND CON.OWNER = :OWNERSCHEMA 
      AND CON.R_OWNER = COL.OWNER 
      AND (REFER.CONSTRAINT_TYPE = :PCONSTRAINTTYPE OR REFER.CONSTRAINT_TYPE = :UCONSTRAINTTYPE)
      AND CON.R_CONSTRAINT_NAME = COL.CONSTRAINT_NAME 
      AND CON.R_CONSTRAINT_NAME = REFER.CONSTRAINT_NAME 
      AND CON.R_OWNER=REFER.OWNER";

        /// <summary>
        /// The R_OWNER and R_CONSTRAINT_NAME joins return the columns of the key each foreign key
        /// references. The ORDER BY groups rows by owner, table and constraint, in position order,
        /// as the batch reader requires.
        /// </summary>
        protected const string FOREIGNKEYREFERENCEDINFOBATCH = 
            @"
SELECT CON.OWNER AS CONSTRAINT_OWNER,
      CON.TABLE_NAME,
      CON.CONSTRAINT_NAME AS CONSTRAINT_NAME, 
      COL.COLUMN_NAME AS COLUMN_NAME,
      COL.POSITION AS POSITION,
      CON.VIEW_RELATED AS VIEW_RELATED, 
      REFER.TABLE_NAME AS R_TABLE_NAME
      FROM ALL_CONSTRAINTS CON, 
           ALL_CONS_COLUMNS COL, 
           ALL_CONSTRAINTS REFER, ALL_OBJECTS AO 
      WHERE <WHERECLAUSEMARKER>
      AND CON.CONSTRAINT_TYPE = :RCONSTRAINTTYPE
      AND CON.R_OWNER = COL.OWNER 
      AND (REFER.CONSTRAINT_TYPE = :PCONSTRAINTTYPE OR REFER.CONSTRAINT_TYPE = :UCONSTRAINTTYPE)
      AND CON.R_CONSTRAINT_NAME = COL.CONSTRAINT_NAME 
      AND CON.R_CONSTRAINT_NAME = REFER.CONSTRAINT_NAME 
      AND CON.R_OWNER=REFER.OWNER
      AND AO.OBJECT_NAME = CON.TABLE_NAME
      AND AO.OWNER = CON.OWNER
      AND AO.OBJECT_TYPE = :TYPE
ORDER BY CONSTRAINT_OWNER, TABLE_NAME, CONSTRAINT_NAME, POSITION";

        /// <summary>
        /// Stores the clone of the table or view
        /// </summary>
        protected TableViewBase m_clonedObj;

        /// <summary>
        /// m_columns is created in the constructor. The other child collections stay null until
        /// they are first read, instantiated or copied.
        /// </summary>
        protected internal ColumnCollection m_columns;
        internal ConstraintCollection m_constraints;
        internal ConstraintCollection m_refConstraints;
        internal IndexCollection m_indexes;
        internal DMLTriggerCollection m_triggers;

        /// <summary>
        /// Used to store the names of the columns of the columnCollection , so that
        /// when Subtract or ApplyDifference is invoked, we know the column names
        /// of the dropped columns.
        /// </summary>
        private ArrayList m_alColumnNames;

        /// <summary>
        /// Used to store the Constraint names of the ConstraintCollection, so that
        /// when Subtract or ApplyDifference is invoked, we know the constraint names
        /// of the dropped constraints.
        /// </summary>
        private ArrayList m_alConstraintNames;

        /// <summary>
        /// Used to store the RefConstraint names of the ConstraintCollection, so that
        /// when Subtract or ApplyDifference is invoked, we know the constraint names
        /// of the dropped RefConstraints.
        /// </summary>
        private ArrayList m_alRefConstraintNames;

        /// <summary>
        /// Used to store the Trigger names of the TriggerCollection, so that
        /// when Subtract or ApplyDifference is invoked, we know the trigger names
        /// of the dropped triggers.
        /// </summary>
        private ArrayList m_alTriggerNames;

        /// <summary>
        /// Used to store the Index names of the IndexCollection, so that
        /// when Subtract or ApplyDifference is invoked, we know the index names
        /// of the dropped indexes.
        /// </summary>
        private ArrayList m_alIndexNames;

        /// <summary>
        /// SortedList which contains the primary key columns of the table
        /// (if it exists).
        /// This is used by <see cref="PrimaryKeyConstraint"/>.  It contains
        /// the primary key columns, currently no other constraints use this
        /// member.
        /// </summary>
        protected internal SortedList m_primaryKeyColumns;

        /// <summary>
        /// Stores the forceDrop flag of the view or table.
        /// </summary>
        private bool m_forceDrop;

        /// <summary>
        /// Stores whether the instance is a table or view
        /// </summary>
        protected Type m_tabVweTyp; 

        /// <summary>
        /// Stores the sort order which has to be used when index collection is retrieved from backend.
        /// </summary>
        internal string m_indexSortString;

        /// <summary>
        /// One generator is shared by all instances. The first constructor that finds it null
        /// creates it, without any locking.
        /// </summary>
        internal static TableSQLGenerator m_tableSQLGenerator;

        #region IOracleObject Implementation
        
        /// <summary>
        /// For internal use only
        /// </summary>
        /// <returns></returns>
        internal abstract TableViewBase Clone();

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="src"></param>
        internal abstract void Copy(TableViewBase src);

        /// <summary>
        /// Builds the name object.
        /// </summary>
        internal abstract void GetFromDB(bool refresh, ArrayList paramlist, string orderBy, out bool isThereAnyObjCol, out bool isThereAnyXMLCol);

        /// <summary>
        /// Derived classes reload their own child collections here. Refresh calls it after columns
        /// and storage are loaded and the column snapshot is rebuilt.
        /// </summary>
        protected abstract void RefreshYourCollections(ArrayList paramlist, bool fetchAll);

        /// <summary>
        /// Every fetched flag and name snapshot is reset, so the next property access queries
        /// again. Only the column and constraint collections are refreshed in place, while indexes
        /// and triggers are rebuilt when next read. Basic and TableSpace keep their values.
        /// </summary>
        protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
        {
            m_alColumnNames.Clear();
            m_alConstraintNames.Clear();
            m_alRefConstraintNames.Clear();
            m_alTriggerNames.Clear();
            m_alIndexNames.Clear();

            // The primary-key cache depends on the constraints, so it goes stale together with
            // them.
            m_primaryKeyColumns.Clear();

            m_fetchedInformation.ConstraintColumns = false;
            m_fetchedInformation.Constraints = false;
            m_fetchedInformation.Indexes = false;
            m_fetchedInformation.RefForeignKeyColumns = false;
            m_fetchedInformation.Storage = false;
            m_fetchedInformation.Triggers = false;
            m_fetchedInformation.Columns = false;
            m_fetchedInformation.TriggerDebugFlags = false;
            m_fetchedInformation.IOTPropsForCreateTblSet = false;
            if (m_columns != null)
                m_columns.Refresh();
            if(m_constraints != null)
                m_constraints.Refresh();
        }
        #endregion //End of IOracleObject Implementation

        /// <summary>
        /// The value is passed as the sort argument of the single-table index query.
        /// </summary>
        internal string IndexSortString
        {
            get
            {
                return m_indexSortString;
            }
            set
            {
                m_indexSortString = value;
            }
        }

        /// <summary>
        /// A <see cref="ColumnCollection"/> containing 
        /// <see cref="Column">Columns</see> for this table or view.
        /// </summary>
        public ColumnCollection Columns
        {
            get
            {         
                // An object in the database must be initialized before its columns are read. A new
                // object, which is NotInDatabase, may read its column collection at any time.
                if( m_isInitialized == false && m_state == ObjectState.InDatabase )
                {// For brand new objects, m_isInitialized = false, but its state != db,
                    //at that point we dont need to throw an exception. For ex: In View dialog,
                    //many a times GetColumns is called when the ObjState = InDatabase, but the
                    //InitializeView might not have been even called, for a new Create view case.
                    throw new InvalidOperationException();
                }

                // Columns load lazily. Initialize(null, false) reloads even an initialized object,
                // because checkForFlagSet is false.
                if( ObjectState.InDatabase == m_state && m_fetchedInformation.Columns == false )
                {
                    Initialize(null, false);// This will set all member fields with table/view info from db
                }

                return m_columns; 
            }
        }

        /// <summary>
        /// The <see cref="ConstraintCollection"/> containing the 
        /// <see cref="Constraint">Constraints</see> for this table or view.
        /// </summary>
        public ConstraintCollection Constraints
        {
            get
            {
                // The constraint and ref-constraint collections are loaded together, so either
                // property fills both.
                PopulateConstraintsCollection();

                return m_constraints;
            }
        }

        /// <summary>
        /// The <see cref="ConstraintCollection"/> containing all 
        /// <see cref="Constraint">Constraints</see> which are "referenced" by this
        /// particular table or view.
        /// </summary>
        public ConstraintCollection RefConstraints
        {
            get
            {
                PopulateConstraintsCollection();

                return m_refConstraints;
            }
        }

        /// <summary>
        /// Ensures that the constraint collection is instantiated and populated with data
        /// fromn the db if necessary.
        /// </summary>
        /// <remarks>This does not [unlike the Constraint property return value] 
        /// mark the writeable/'hidden' column information as
        /// fetched</remarks>
        private void PopulateConstraintsCollection()
        {
            // Nothing happens once constraints are fetched. For an object not in the database, the
            // collections are created but the flag stays false, so every access repeats the null
            // checks.
            if(m_fetchedInformation.Constraints == false)
            {
                if(m_constraints == null)          
                {
                    m_constraints = new ConstraintCollection(m_conn.PreserveCase);
                    //Set the OwnerSchemaName on the collection
                    m_constraints.OwnerSchemaName = m_ownerSchema;
                }
                if(m_refConstraints == null)          
                {
                    m_refConstraints = new ConstraintCollection(m_conn.PreserveCase);
                    //Set the OwnerSchemaName on the collection
                    m_refConstraints.OwnerSchemaName = m_ownerSchema;
                }
                if(m_state == ObjectState.InDatabase)
                {
                    // The primary-key column cache is cleared because the constraints it was built
                    // from are about to be replaced.
                    m_primaryKeyColumns.Clear();
                    ArrayList paramlist = new ArrayList();
                    paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));
                    GetCollectionsFromDB(RequiredCollection.Constraint, paramlist);

                    // GetCollectionsFromDB appended its own parameters to this list, so they are
                    // disposed here as well.
                    Utils.DisposeParamArray(paramlist);
                }

            }
        }

        /// <summary>
        /// The <see cref="IndexCollection"/> containing 
        /// <see cref="Index">Index</see> for this table or view.
        /// </summary>
        public IndexCollection Indexes
        {
            get
            {
                if( m_isInitialized == false && m_state == ObjectState.InDatabase)
                {
                    throw new InvalidOperationException();
                }

                // Unlike the constraint and trigger paths, a new collection replaces any earlier
                // one whenever the flag is false. For an object that is not in the database, the
                // flag stays false until Add(Index) sets it, so until then each access returns a
                // fresh empty collection.
                if(m_fetchedInformation.Indexes == false)
                {
                    m_indexes = new IndexCollection(m_conn.PreserveCase);
                    //Set the OwnerSchemaName on the collection
                    m_indexes.OwnerSchemaName = m_ownerSchema;
                    
                    // Only an object in the database queries the catalog. A new object keeps the
                    // empty collection.
                    if(m_state == ObjectState.InDatabase)
                    {
                        ArrayList paramlist = new ArrayList();
                        paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                        paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));
                        GetCollectionsFromDB(RequiredCollection.Index, paramlist);

                        Utils.DisposeParamArray(paramlist);
                    }

                }
                return m_indexes;
            }
        }

        /// <summary>
        /// The <see cref="DMLTriggerCollection"/> containing the 
        /// <see cref="DMLTrigger">Triggers</see> for this table or view.
        /// </summary>
        public DMLTriggerCollection Triggers
        {
            get
            {
                // This never forces a refetch and never loads debug flags.
                return GetTriggersFromDB(false, false);
            }
        }

        /// <summary>
        /// This method gets the Triggers from database. Enhanced trigger support 
        /// has added the ability to keep triggers disabled.
        /// This method has an optimization parameter to check
        /// whether debug flags are required or not. If this is set
        /// debug flags will be fetched and retained.
        /// </summary>
        /// <param name="brefresh">TRUE if trigger collection needs to be refreshed from
        /// the backend</param>
        /// <param name="fetchDebugFlags">TRUE if DebugFlags are also to be fetched. This
        /// parameter is used to optimize on user requirements.</param>
        /// <returns>DMLTriggerCollection</returns>
        public DMLTriggerCollection GetTriggersFromDB(bool brefresh, bool fetchDebugFlags)
        {
            if( m_isInitialized == false && m_state == ObjectState.InDatabase )
            {
                throw new InvalidOperationException();
            }
            
            // brefresh forces a refetch even when the triggers were loaded before. The existing
            // collection is kept and refilled.
            if(m_fetchedInformation.Triggers == false || brefresh == true )
            {
                if(m_triggers == null)
                {
                    m_triggers = new DMLTriggerCollection(m_conn.PreserveCase);
                    m_triggers.OwnerSchemaName = m_ownerSchema;
                }
                if(m_state == ObjectState.InDatabase)
                {
                    ArrayList paramlist = new ArrayList();
                    paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));
                    GetCollectionsFromDB(RequiredCollection.Trigger, paramlist);

                    Utils.DisposeParamArray(paramlist);
                }
            }

            //If we are supposed to fetch debugflags, check whether m_fetchedInformation.TriggerDebugFlags
            //is set or is brefresh is TRUE. If brefresh is TRUE, then go ahead with fetching from backend.
            if(fetchDebugFlags == true && m_triggers.Count > 0 && (brefresh == true || m_fetchedInformation.TriggerDebugFlags == false))
            {
                Hashtable triggers = new Hashtable(10);
                foreach(DMLTrigger trg in m_triggers)
                {
                    // Hashtable.Add throws on a duplicate key, so two triggers with the same owner
                    // and name would throw here.
                    triggers.Add(String.Format("{0}.{1}", trg.OwnerSchemaName, trg.Name), trg);
                }

                TriggerBase.FetchBatchDebugFlagsFromDB(triggers, m_conn, (m_typeOfObject == SchemaObjectType.Table) ? true : false, false);

                // The flag is set only after the batch call returns. If it throws, the next
                // request tries again.
                m_fetchedInformation.TriggerDebugFlags = true;
            }

            return m_triggers;
        }

        /// <summary>
        /// m_triggers must already exist. Only triggers in the database whose source is not yet
        /// loaded are fetched, and none at all means no query.
        /// </summary>
        internal void GetSourceTextForTriggersInBatch()
        {
            Hashtable triggers = new Hashtable(10);
            foreach(DMLTrigger trg in m_triggers)
            {
                if(!trg.IsSourceFetched && trg.State == ObjectState.InDatabase)
                {
                    triggers.Add(String.Format("{0}.{1}", trg.OwnerSchemaName, trg.Name), trg);
                }
            }
            if(triggers.Count > 0)
                TriggerBase.FetchBodyAndSourceFromDB(triggers, m_conn, (m_typeOfObject == SchemaObjectType.Table) ? true : false, false);
        }


        /// <summary>
        /// Retrieves or sets the owner schema name for the table or view.
        /// </summary>
        /// <remarks>This property overrides the base and
        /// will simply set the owner schema name explicitly set for the instance
        /// if the table or view has been initialized.</remarks>
        public override string OwnerSchemaName
        {
            get
            {
                return m_ownerSchema;
            }
            // The owner can change only while the object is not in the database. New objects may
            // be re-targeted before they are created.
            set
            {
                //Set only if it is a new object
                if( ObjectState.InDatabase == m_state )
                {
                    throw new InvalidOperationException();
                }
                if( value == null || value.Length == 0 )
                {   //Will need application code change for this exception to come here (as opposed to set_Name).
                    throw new ArgumentException();
                }
                // The comparison uses the DB-formatted value. With case not preserved, a value
                // differing only in letter case counts as unchanged and returns early.
                if(m_ownerSchema == OmoObject.DBFormattedString(value, m_conn.PreserveCase))
                {
                    //Nothing needs to be done if the value is the same.
                    return;
                }
                // The new owner is pushed into every existing child collection and into each
                // child, so generated SQL does not mix old and new owners.
                m_ownerSchema = OmoObject.DBFormattedString(value, m_conn.PreserveCase);

                //Set the OwnerSchemaName on the collections
                if(m_columns != null)
                {
                    m_columns.OwnerSchemaName = m_ownerSchema;
                    m_columns.ChangeOwnerSchemaNameAllObjects(m_ownerSchema);
                }
                if(m_constraints != null)
                {
                    m_constraints.OwnerSchemaName = m_ownerSchema;
                    m_constraints.ChangeOwnerSchemaNameAllObjects(m_ownerSchema);
                }
                if(m_refConstraints != null)
                {
                    m_refConstraints.OwnerSchemaName = m_ownerSchema;
                    m_refConstraints.ChangeOwnerSchemaNameAllObjects(m_ownerSchema);
                }
                if(m_triggers != null)
                {
                    m_triggers.OwnerSchemaName = m_ownerSchema;
                    m_triggers.ChangeOwnerSchemaNameAllObjects(m_ownerSchema);
                }
                if(m_indexes != null)
                {
                    m_indexes.OwnerSchemaName = m_ownerSchema;
                    m_indexes.ChangeOwnerSchemaNameAllObjects(m_ownerSchema);
                }

            }
        }

        /// <summary>
        /// Retrieves the Type of the TableViewBase.
        /// </summary>
        /// <value>Type object</value>
        public Type Type
        {
            // The value is set by derived classes and carried over by CopyTableViewData.
            get 
            {
                return m_tabVweTyp;
            }
        }

        #region Child Element Fetch Flags Management
                
        /// <summary>
        /// A true flag means that part of the object was loaded from the catalog, and the lazy
        /// getters skip the query. Copy takes over all eleven flags.
        /// </summary>
        public class TableViewBaseFetchedFlags
        {
            internal bool Constraints = false;
            internal bool Columns = false;
            internal bool Triggers = false;
            internal bool Indexes = false;
            internal bool Storage = false;
            internal bool TableSpace = false;
            internal bool Basic = false;
            internal bool ConstraintColumns = false;
            internal bool RefForeignKeyColumns= false;
            internal bool TriggerDebugFlags = false;
            internal bool IOTPropsForCreateTblSet = false;

            public void Copy(TableViewBaseFetchedFlags src)
            {
                this.Constraints = src.Constraints;
                this.Columns = src.Columns;
                this.Triggers = src.Triggers;
                this.Indexes = src.Indexes;
                this.Storage = src.Storage;
                this.TableSpace = src.TableSpace;
                this.Basic = src.Basic;
                this.ConstraintColumns = src.ConstraintColumns;
                this.RefForeignKeyColumns = src.RefForeignKeyColumns;
                this.TriggerDebugFlags = src.TriggerDebugFlags;
                this.IOTPropsForCreateTblSet = src.IOTPropsForCreateTblSet;
            }
        }

        /// <summary>
        /// Stores the information, if the child elements are fetched.
        /// </summary>
        protected TableViewBaseFetchedFlags m_fetchedInformation;

        /// <summary>
        /// This returns the live flag object, not a copy, so changes through it affect this table
        /// or view.
        /// </summary>
        internal TableViewBaseFetchedFlags FetchedChildElemFlags
        {
            get
            {
                return m_fetchedInformation;
            }
        }
        #endregion

        /// <summary>
        /// Gets the forceDrop flag of the view or table.
        /// </summary>
        internal bool ForceDrop
        {
            // This reflects the forceDrop argument of the most recent drop SQL generation and is
            // reset by ReInitialize.
            get
            {
                return m_forceDrop;
            }
        }

        #region Initialization

        /// <summary>
        /// Constructor for the TableViewBase class.
        /// </summary>
        /// <param name="schema">The parent schema of this table object.</param>
        /// <param name="pschemaObjectType">The underlying type (table or view) being currently initialized to a TableViewBase object</param>
        /// <param name="pdatabaseObjectType">The type of table/view (relational or object etc.)</param>
        internal TableViewBase(Schema schema, SchemaObjectType pschemaObjectType, TypeOfDatabaseObject pdatabaseObjectType):base(pschemaObjectType, pdatabaseObjectType)
        {
            // A table or view takes its connection, schema and owner from its parent schema, so a
            // null schema is rejected before any member is set.
            if(schema == null)
            {
                throw new ArgumentNullException();
            }
            m_parent = schema;
            m_conn = schema.m_conn;
            m_schema = schema.m_schema;
            m_ownerSchema = schema.m_ownerSchema;
            // Only the column collection is created eagerly, so code that reads the other
            // collections must allow for null.
            this.m_columns = new ColumnCollection(m_conn.PreserveCase);
            //Set the OwnerSchemaName on the columns Collection
            this.m_columns.OwnerSchemaName = m_ownerSchema;

            this.m_alColumnNames = new ArrayList();
            this.m_alConstraintNames = new ArrayList();
            this.m_alRefConstraintNames = new ArrayList();
            this.m_alTriggerNames = new ArrayList();
            this.m_alIndexNames = new ArrayList();

            this.m_primaryKeyColumns = new SortedList();

            if (m_tableSQLGenerator == null)
            {
                // Created once and then shared by every TableViewBase.
                m_tableSQLGenerator = new TableSQLGenerator();
            }
            this.m_fetchedInformation = new TableViewBaseFetchedFlags();

        }
        #endregion


        /// <summary>
        /// Sets all the child object states properly.
        /// </summary>
        /// <param name="typnames">Contains the child objects, for which the state has to be set</param>
        internal void SetElementStates(ArrayList typnames)
        {
            // This runs after each alter statement. Snapshots are rebuilt only for element kinds
            // that saw an add or a drop, so a pure alter keeps the current baseline.
            bool add_remove_col = false;
            bool add_remove_cons = false;
            bool add_remove_index = false;
            bool add_remove_trg = false;

            foreach(object obj in typnames)
            {
                // Every entry must be a TypName; any other type fails on the next member access.
                TypName objTypName = obj as TypName;
                // All states are set before the snapshots are rebuilt, so the rebuilt lists
                // already reflect the new states of the elements.
                SetElementState(objTypName);
                                
                //The information which was populated in the GetChangeInformation can be
                //used here to check for any drop or add of constituents.
                if(objTypName.m_type == ObjType.TypeColumn)
                {
                    if(objTypName.m_action == TableAction.ActionCreate || objTypName.m_action == TableAction.ActionDrop)
                        add_remove_col = true;
                }

                if(objTypName.m_type == ObjType.TypeConstraint || objTypName.m_type == ObjType.TypeRefConstraint)
                {
                    if(objTypName.m_action == TableAction.ActionCreate || objTypName.m_action == TableAction.ActionDrop)
                        add_remove_cons = true;
                }

                if(objTypName.m_type == ObjType.TypeIndex)
                {
                    if(objTypName.m_action == TableAction.ActionCreate || objTypName.m_action == TableAction.ActionDrop)
                        add_remove_index = true;
                }

                if(objTypName.m_type == ObjType.TypeTrigger)
                {
                    if(objTypName.m_action == TableAction.ActionCreate || objTypName.m_action == TableAction.ActionDrop)
                        add_remove_trg = true;
                }

            }

            if (add_remove_col && m_columns != null)
                PopulateColumnNames();
    
            // PopulateConstraintNames rebuilds both the constraint and the ref-constraint
            // snapshot. Either kind of change therefore triggers it.
            if (add_remove_cons && m_constraints != null)
                PopulateConstraintNames();

            if (add_remove_index && m_indexes != null)
                PopulateIndexNames();

            if (add_remove_trg && m_triggers != null)
                PopulateTriggerNames();


        }

        /// <summary>
        /// Sets the state of the child object and adds it to the collection.
        /// </summary>
        /// <param name="typName">Contains the child object, for which the state has to be set</param>
        internal void SetElementState(TypName typName)
        {
            //Set the state of the Object.
            switch(typName.m_type)
            {
                // A table that has just been created becomes InDatabase, is marked initialized and
                // is registered in the parent Schema's cache. Later lookups through the schema
                // then return this instance.
                case ObjType.TypeTable:
                    if(typName.m_action == TableAction.ActionCreate)
                    {
                        //If the table was newly created, set the state and add it to the Hashtable
                        //of the Schema.
                        m_state = ObjectState.InDatabase;
                        m_internalState = InternalObjectState.Database;
                        this.m_isInitialized = true;
                        RegisterForChanges();
                        ((Schema) m_parent).AddOrReplaceDBObject(this as TableBase, SchemaObjectType.Table);
                    }
                    else if(typName.m_action == TableAction.ActionAlter)
                    { 
                        m_state = ObjectState.InDatabase;
                        m_internalState = InternalObjectState.Database;
                        // Only TableBase carries m_dbAttributes. A TypeTable record on a non-table
                        // object is treated as an internal error.
                        TableBase tabl = this as TableBase;
                        if(tabl != null)
                        { //We have to reset the DBAttributes object, as the
                            //table may have been altered again.
                            tabl.m_dbAttributes = null;
                        }
                        else
                        {//Raise an error if the parent can't be found
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                        }
                        RegisterForChanges();

                    }
                    else if(typName.m_action == TableAction.ActionDrop)
                    {
                        //If the Table was dropped, call ReInitialize() to bring the object to the
                        //InitialState (so that if the user adds a new table/view with same name, the
                        //table/view object can be used).
                        m_state = ObjectState.NotInDatabase;
                        m_internalState = InternalObjectState.New;
                        ReInitialize();
                    }
                    
                    break;
                case ObjType.TypeView:
                    if(typName.m_action == TableAction.ActionCreate)
                    {
                        //If the view was newly created, set the state and add it to the Hashtable
                        //of the Schema.
                        m_state = ObjectState.InDatabase;
                        m_internalState = InternalObjectState.Database;
                        this.m_isInitialized = true;
                        ((Schema) m_parent).AddOrReplaceDBObject(this as ViewBase, SchemaObjectType.View);
                    }
                    else if(typName.m_action == TableAction.ActionAlter)
                    {
                        m_state = ObjectState.InDatabase;
                        m_internalState = InternalObjectState.Database;
                    }
                    else if(typName.m_action == TableAction.ActionDrop)
                    {
                        //If the view was dropped, call ReInitialize() to bring the object to the
                        //InitialState (so that if the user adds a new table/view with same name, the
                        //view object can be used).
                        m_state = ObjectState.NotInDatabase;
                        m_internalState = InternalObjectState.New;
                        ReInitialize();
                    }
                    break;
                case ObjType.TypeColumn:
                    // Children are found by their quoted name. A record for a child not in the
                    // collection is ignored.
                    Column col = (Column) m_columns[typName.m_nameWithQuotes];
                    if(col == null)
                    {//If at all the column is not present in the collection, return without 
                        //doing anything.
                        return;
                    }
                    if(typName.m_action == TableAction.ActionCreate)
                    {
                        col.m_state = ObjectState.InDatabase;
                        col.m_internalState = InternalObjectState.Database;
                        col.m_isInitialized = true;
                        // The current attributes become the new baseline, so the next alter
                        // compares against what was just applied.
                        col.SetOriginalAttribToCurrent();
                        col.RegisterForChanges();
                    }
                    else if(typName.m_action == TableAction.ActionAlter)
                    {
                        col.m_state = ObjectState.InDatabase;
                        col.m_internalState = InternalObjectState.Database;
                        col.SetOriginalAttribToCurrent();
                    }
                    else if(typName.m_action == TableAction.ActionDrop)
                    {
                        //If column was dropped then call ReInitialize() to bring the Column to
                        //InitialState (so that ColumnObject can be reused if the user adds a column with
                        //same name).
                        col.m_state = ObjectState.NotInDatabase;
                        col.m_internalState = InternalObjectState.New;
                        col.ReInitialize();
                    }
                    break;
                case ObjType.TypeRefConstraint:
                case ObjType.TypeConstraint:
                    
                    ConstraintBase cons;
                    // TypeConstraint and TypeRefConstraint records share this code but look in
                    // different collections.
                    if(typName.m_type == ObjType.TypeConstraint)
                        cons = m_constraints[typName.m_nameWithQuotes];
                    else
                        cons = m_refConstraints[typName.m_nameWithQuotes];

                    if(cons == null)
                    {//If at all the constraint is not present in the collection, return without 
                     //doing anything.
                        return;
                    }
                    if(typName.m_action == TableAction.ActionCreate)
                    {
                        cons.m_state = ObjectState.InDatabase;
                        cons.m_internalState = InternalObjectState.Database;
                        cons.m_isInitialized = true;
                    }
                    else if(typName.m_action == TableAction.ActionAlter)
                    {
                        cons.m_state = ObjectState.InDatabase;
                        cons.m_internalState = InternalObjectState.Database;
                    }
                    else if(typName.m_action == TableAction.ActionDrop)
                    {
                        //If constraint was dropped then call ReInitialize() to bring the Constraint to
                        //InitialState (so that ConstraintObject can be reused if the user adds a column with
                        //same name).
                        cons.m_state = ObjectState.NotInDatabase;
                        cons.m_internalState = InternalObjectState.New;
                        cons.ReInitialize();
                    }
                    break;
                case ObjType.TypeIndex:
                
                    // m_indexes must exist here; only the null result of the lookup is handled.
                    Index idx = (Index) m_indexes[typName.m_nameWithQuotes];
                    if(idx == null)
                    {//If at all the column is not present in the collection, return without 
                        //doing anything.
                        return;
                    }
                    if(typName.m_action == TableAction.ActionCreate)
                    {
                        idx.m_state = ObjectState.InDatabase;
                        idx.m_internalState = InternalObjectState.Database;
                        idx.m_isInitialized = true;
                        // The indexed columns are also moved to InDatabase, so a later alter does
                        // not treat them as new.
                        if(idx.IndexedColumns != null)
                        {//Set the current states for the Indexed Columns as well
                            foreach(IndexedColumn idxCol in idx.IndexedColumns)
                            {
                                idxCol.m_state = ObjectState.InDatabase;
                                idxCol.m_internalState = InternalObjectState.Database;
                                idxCol.m_isInitialized = true;
                            }
                        }
                    }
                    else if(typName.m_action == TableAction.ActionAlter)
                    {
                        idx.m_state = ObjectState.InDatabase;
                        idx.m_internalState = InternalObjectState.Database;
                    }
                    else if(typName.m_action == TableAction.ActionDrop)
                    {
                        //If index was dropped then call ReInitialize() to bring the Index to
                        //InitialState (so that ConstraintObject can be reused if the user adds a column with
                        //same name).
                        idx.m_state = ObjectState.NotInDatabase;
                        idx.m_internalState = InternalObjectState.New;
                        idx.ReInitialize();
                    }
                    break;
                case ObjType.TypeTrigger:
                
                    DMLTrigger trg = (DMLTrigger) m_triggers[typName.m_nameWithQuotes];
                    if(trg == null)
                    {//If at all the column is not present in the collection, return without 
                        //doing anything.
                        return;
                    }
                    if(typName.m_action == TableAction.ActionCreate)
                    {
                        trg.m_state = ObjectState.InDatabase;
                        trg.m_internalState = InternalObjectState.Database;
                        trg.m_isInitialized = true;
                    }
                    else if(typName.m_action == TableAction.ActionAlter)
                    {
                        trg.m_state = ObjectState.InDatabase;
                        trg.m_internalState = InternalObjectState.Database;
                    }
                    else if(typName.m_action == TableAction.ActionDrop)
                    {
                        //If trigger was dropped then call ReInitialize() to bring the Trigger to
                        //InitialState (so that TriggerObject can be reused if the user adds a trigger with
                        //same name).
                        trg.m_state = ObjectState.NotInDatabase;
                        trg.m_internalState = InternalObjectState.New;
                        trg.ReInitialize();
                    }

                    break;
            }

        }

        /// <summary>
        /// Add the object to the collection and add its name to the name list.
        /// </summary>
        private static void Add(ArrayList nameList, CollectionBase cb, OmoObject omoObj)
        {
            // The name is recorded before the object is added. AddOrReplace replaces an existing
            // entry with the same key instead of adding a second one.
            nameList.Add(new OwnerAndName(omoObj.m_ownerSchema, omoObj.m_name, omoObj.GetType()));
            cb.AddOrReplace(omoObj);
        }

        /// <summary>
        /// Only the first snapshot entry matching both name and owner is removed. If there is none,
        /// the collection removal still runs.
        /// </summary>
        private static void Remove(ArrayList nameList, CollectionBase cb, OmoObject omoObj)
        {
            OwnerAndName found = null;
            foreach(OwnerAndName oan in nameList)
            {
                if(oan.name == omoObj.m_name && oan.ownerSchema == omoObj.m_ownerSchema)
                {
                    found = oan;
                    break;
                }
            }
            if(found != null)
            {
                nameList.Remove(found);
            }

            //When the state of the pending columns is set to InDatabase explicitly,
            //we need to remove them from db. At that point, this function (TableViewBase.Remove)
            //is called. This is not the actual remove.
            //So, we want to make the collection read-write to avoid the exception
            //being thrown when it's readonly because of the SetColumnsReadOnly function.
            cb.BackupReadOnly();
            cb.Remove(omoObj);
            cb.RestoreReadOnly();
        }

        /// <summary>
        /// The old entry is removed if present and the new one appended, so a rename never leaves
        /// both names in the snapshot. NameChanged re-keys the collection under the new name.
        /// </summary>
        private static void ReplaceName(ArrayList nameList, CollectionBase cb,
            OwnerAndName oldOwnerAndName, OmoObject objElementWithNewName)
        {
            OwnerAndName found = null;
            foreach(OwnerAndName oan in nameList)
            {
                if(oan.name == oldOwnerAndName.name && oan.ownerSchema == oldOwnerAndName.ownerSchema)
                {
                    found = oan;
                    break;
                }
            }
            if(found != null)
            {
                nameList.Remove(found);
            }
            nameList.Add(new OwnerAndName(objElementWithNewName.m_ownerSchema, objElementWithNewName.m_name, objElementWithNewName.GetType()));

            cb.NameChanged(oldOwnerAndName.name, objElementWithNewName);
        }

        /// <summary>
        /// The column is recorded in both the collection and the snapshot.
        /// </summary>
        internal void Add(Column clm)
        {
            Add(this.m_alColumnNames, this.m_columns, clm);
            //Set the fetch info to TRUE, as when Initialize is called the columnList is readonly.
            this.m_fetchedInformation.Columns = true;
        }

        internal void Remove(Column clm)
        {
            Remove(this.m_alColumnNames, this.m_columns, clm);
            //Set the fetch info to TRUE, as when Initialize is called the columnList is readonly.
            this.m_fetchedInformation.Columns = true;
        }

        internal void ReplaceName(string oldName, Column clm)
        {
            ReplaceName(this.m_alColumnNames, this.m_columns, 
                new OwnerAndName(clm.m_ownerSchema, oldName, clm.GetType()), clm);
        }

        /// <summary>
        /// Ref constraints, the ones taken from ALL_REFS, go to the separate ref collection. The
        /// property getters are used, so on an object in the database the collections are fetched
        /// first and the new constraint joins them. It is not overwritten by a later fetch.
        /// </summary>
        internal void Add(ConstraintBase cnstr)
        {
            //If type is Ref (i.e.from ALL_REFS), it should be added to refconstraint collection
            if(cnstr.Type == ConstraintType.Ref)
            {
                Add(this.m_alRefConstraintNames, this.RefConstraints, cnstr);
            }
            else
            {
                Add(this.m_alConstraintNames, this.Constraints, cnstr);
            }
            //Set the fetch info to TRUE, as when Initialize is called the constraintsList is readonly.
            this.m_fetchedInformation.Constraints = true;

        }

        /// <summary>
        /// Removal uses the fields directly, so the matching collection must already exist.
        /// </summary>
        internal void Remove(ConstraintBase cnstr)
        {
            //If type is Ref we need to then remove it from refconstraints collection
            if(cnstr.Type == ConstraintType.Ref)
            {
                Remove(this.m_alRefConstraintNames, this.m_refConstraints, cnstr);
            }
            else
            {
                Remove(this.m_alConstraintNames, this.m_constraints, cnstr);
            }
            //Set the fetch info to TRUE, as when Initialize is called the constraintsList is readonly.
            this.m_fetchedInformation.Constraints = true;
        }

        internal void ReplaceName(string oldName, ConstraintBase cnstr)
        {
            if(cnstr.Type == ConstraintType.Ref)
            {
                ReplaceName(this.m_alRefConstraintNames, this.m_refConstraints,
                    new OwnerAndName(cnstr.m_ownerSchema, oldName, cnstr.GetType()), cnstr);
            }
            else
            {
                ReplaceName(this.m_alConstraintNames, this.m_constraints,
                    new OwnerAndName(cnstr.m_ownerSchema, oldName, cnstr.GetType()), cnstr);
            }
        }

        /// <summary>
        /// The Indexes getter throws for an object that is in the database but not initialized. On
        /// first use it fetches or creates the collection before the index is added.
        /// </summary>
        internal void Add(Index idx)
        {
            // The flag is set after the add, so the next Indexes read keeps this collection
            // instead of creating a new one.
            Add(this.m_alIndexNames, this.Indexes, idx);
            //Set the fetch info to TRUE, as when Initialize is called the IndexesList is readonly.
            this.m_fetchedInformation.Indexes = true;
        }

        internal void Remove(Index idx)
        {
            // The index collection must already exist.
            Remove(this.m_alIndexNames, this.m_indexes, idx);
            //Set the fetch info to TRUE, as when Initialize is called the columnList is readonly.
            this.m_fetchedInformation.Indexes = true;
        }

        internal void ReplaceName(string oldName, Index idx)
        {
            ReplaceName(this.m_alIndexNames, this.m_indexes,
                new OwnerAndName(idx.m_ownerSchema, oldName, idx.GetType()), idx);
        }

        /// <summary>
        /// Like Add(Index), this goes through the Triggers getter, which may fetch the triggers
        /// first and throws for an uninitialized object that is in the database.
        /// </summary>
        internal void Add(TriggerBase trg)
        {
            // As with indexes, the flag set after the add keeps later reads from refetching over
            // it.
            Add(this.m_alTriggerNames, this.Triggers, trg);

            //Set the fetch info to TRUE, as when Initialize is called the TriggersList is readonly.
            this.m_fetchedInformation.Triggers = true;
        }

        internal void Remove(TriggerBase trg)
        {
            // The trigger collection must already exist.
            Remove(this.m_alTriggerNames, this.m_triggers, trg);
            //Set the fetch info to TRUE, as when Initialize is called the TriggersList is readonly.
            this.m_fetchedInformation.Triggers = true;
        }

        /// <summary>
        /// Unlike Add, this does not record the trigger in the name snapshot.
        /// </summary>
        internal void AddOrReplace(TriggerBase trg)
        {
            this.Triggers.AddOrReplace(trg);
            this.m_fetchedInformation.Triggers = true;
        }

        /// <summary>
        /// This hook runs before the common name and owner are read, so derived properties are
        /// filled first.
        /// </summary>
        protected virtual void ReadSpecificBasicProperties(OracleDataReader reader)
        {
            //do nothing
        }

        
        /// <summary>
        /// Initialize the common TableView base properties
        /// </summary>
        internal void ReadBasicProperties(OracleDataReader reader)
        {
            // The derived hook reads its fields from the same row before the common name and owner
            // are set.
            ReadSpecificBasicProperties(reader);

            // The casts throw on DBNull, so TABLE_NAME and OWNER must be non-null in every row
            // passed here.
            m_name = (string)reader["TABLE_NAME"];
            m_ownerSchema = (string)reader["OWNER"];

            m_fetchedInformation.Basic = true;
        }

        /// <summary>
        /// Populates the ArrayList with the names of the columns in the backend.
        /// </summary>
        protected void PopulateColumnNames()
        {
            // The snapshot lists what the database holds. GetNamesOfDroppedColumns compares the
            // live collection against it, so it has to be rebuilt after every fetch or successful
            // alter.
            if(this.m_alColumnNames.Count != 0)
            {
                this.m_alColumnNames.Clear();
            }

            // With no collection, the snapshot stays empty, and nothing will be reported as
            // dropped.
            if(m_columns == null)
            { 
                // this could be null if isThereAnyObjCols are not set properly
                return;
            }

            foreach(Column clm in m_columns)
            {
                this.m_alColumnNames.Add(
                    new OwnerAndName(clm.m_ownerSchema, clm.m_name, clm.GetType()));
            }
        }

        /// <summary>
        /// Populates the ArrayList with the names of the triggers in the backend.
        /// </summary>
        protected void PopulateTriggerNames()
        {
            if(this.m_alTriggerNames.Count != 0)
            {
                this.m_alTriggerNames.Clear();
            }

            if(m_triggers == null)
            { 
                // this could be null if isThereAnyObjCols are not set properly
                return;
            }

            foreach(DMLTrigger trg in m_triggers)
            {
                this.m_alTriggerNames.Add(
                    new OwnerAndName(trg.m_ownerSchema, trg.m_name, trg.GetType()));
            }
        }

        /// <summary>
        /// Populates the ArrayLists with the names of the constraints and Ref Constraints
        /// in the backend.
        /// </summary>
        protected void PopulateConstraintNames()
        {
            if(this.m_alConstraintNames.Count != 0)
            {
                this.m_alConstraintNames.Clear();
            }
            if(this.m_alRefConstraintNames.Count != 0)
            {
                this.m_alRefConstraintNames.Clear();
            }

            // Both constraint snapshots are cleared before this return. In the creation paths
            // shown, m_constraints and m_refConstraints are created together, so the second loop
            // finds m_refConstraints set.
            if(m_constraints == null)
            { 
                // this could be null if isThereAnyObjCols are not set properly
                return;
            }

            foreach(ConstraintBase cnstr in m_constraints)
            {
                this.m_alConstraintNames.Add(
                    new OwnerAndName(cnstr.m_ownerSchema, cnstr.m_name, cnstr.GetType()));
            }

            foreach(ConstraintBase cnstr in m_refConstraints)
            {
                this.m_alRefConstraintNames.Add(
                     new OwnerAndName(cnstr.m_ownerSchema, cnstr.m_name, cnstr.GetType()));
            }
        }

        /// <summary>
        /// Populates the ArrayList with the names of the indexes in the backend.
        /// </summary>
        protected void PopulateIndexNames()
        {
            if(this.m_alIndexNames.Count != 0)
            {
                this.m_alIndexNames.Clear();
            }

            if(m_indexes == null)
            { 
                // this could be null if isThereAnyObjCols are not set properly
                return;
            }

            foreach(Index idx in m_indexes)
            {
                this.m_alIndexNames.Add(
                    new OwnerAndName(idx.m_ownerSchema, idx.m_name, idx.GetType()));
            }
        }
        

        /// <summary>
        /// Finds the dropped objects by the backend by comparing the alNames and cb.
        /// </summary>
        /// <param name="alNames">ArrayList which contains the names of the objects in backend</param>
        /// <param name="cb">ColumnCollection/ConstraintCollection/IndexCollection/TriggerCollection in the object</param>
        /// <param name="considerOwnerSchema">Used to determine if the objects comparison should also consider the owner schema name</param>
        /// <returns>ArrayList which contains the dropped object names</returns>
        private static ArrayList GetNamesOfDroppedObjects(ArrayList alNames, 
            CollectionBase cb, bool considerOwnerSchema)
        {
            // The result is null only when the snapshot or the collection is null. Otherwise it is
            // a list, possibly empty.
            if (alNames == null || cb == null)
                return null;

            ArrayList namesOfDroppedObjs = new ArrayList();
            foreach(OwnerAndName oan in alNames)
            {
                bool bObjPresent = false;
                // A name counts as present only if an object with that name is still in the
                // collection and InDatabase. An entry that is in the collection but NotInDatabase
                // is reported as dropped.
                foreach(OmoObject omoInCB in cb)
                {
                    if(considerOwnerSchema == true)
                    { 
                        if(oan.name == omoInCB.m_name && 
                            oan.ownerSchema == omoInCB.m_ownerSchema && 
                            omoInCB.m_state == ObjectState.InDatabase)
                        {
                            bObjPresent = true;
                        }
                    }
                    else
                    { 
                        if(oan.name == omoInCB.m_name && (omoInCB.m_state == ObjectState.InDatabase))
                        {
                            bObjPresent = true;
                        }
                    }
                }
                // RefConstraint entries are never reported as dropped.
                if(bObjPresent == false && oan.type != typeof(RefConstraint))
                {//If the object has been dropped add it to the dropped Objs list
                    // Names are returned already quoted: with owner, "\"HR\".\"EMP_IX\"", and
                    // without owner, "\"EMP_IX\"".
                    if(considerOwnerSchema == true)
                        namesOfDroppedObjs.Add( "\"" + oan.ownerSchema + "\".\"" + oan.name + "\"");
                    else
                        namesOfDroppedObjs.Add("\"" + oan.name + "\"");
                }
            }

            return namesOfDroppedObjs;
        }

        /// <summary>
        /// Finds the names of the columns which have been dropped from the
        /// collection recently.
        /// </summary>
        /// <returns>ArrayList of names of the dropped columns</returns>
        internal ArrayList GetNamesOfDroppedColumns()
        {
            // Columns and constraints are matched by name alone. Triggers and indexes carry their
            // own owner, which can differ from the table's owner, so they are matched by owner and
            // name.
            return GetNamesOfDroppedObjects(this.m_alColumnNames, this.m_columns, false);
        }

        /// <summary>
        /// Finds the names of the constraints which have been dropped from the
        /// collection recently.
        /// </summary>
        /// <returns>ArrayList of names of the dropped constraints</returns>
        internal ArrayList GetNamesOfDroppedConstraints()
        {
            return GetNamesOfDroppedObjects(this.m_alConstraintNames, this.m_constraints, false);
        }

        internal ArrayList GetNamesOfDroppedTriggers()
        {
            return GetNamesOfDroppedObjects(this.m_alTriggerNames, this.m_triggers, true);
        }

        internal ArrayList GetNamesOfDroppedIndexes()
        {
            return GetNamesOfDroppedObjects(this.m_alIndexNames, this.m_indexes, true);
        }

        /// <summary>
        /// Deletes the object from the backend.
        /// </summary>
        /// <param name="bAppendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <remarks><para>Causes the generated SQL to fully qualify the name of the object
        /// in question. This means that if the schema the object is defined in is different than
        /// the current schema, the backend SQL will fail with not authorized errors.</para></remarks>
        public void Drop(bool bAppendSchemaName)
        {
            // A drop without the FORCE option.
            this.RemoveObjectFromDB(false, bAppendSchemaName);
        }

        /// <summary>
        /// Deletes the object from the backend using the FORCE option.
        /// </summary>
        /// <param name="bAppendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <remarks><para>Causes the generated SQL to fully qualify the name of the object
        /// in question. This means that if the schema the object is defined in is different than
        /// the current schema, the backend SQL will fail with not authorized errors.</para></remarks>
        public void DropForce(bool bAppendSchemaName)
        {
            // A drop with the FORCE option.
            this.RemoveObjectFromDB(true, bAppendSchemaName);
        }

        /// <summary>
        /// Deletes the object from the backend.
        /// </summary>
        /// <param name="forceDrop">Specifies whether or not to delete the object with FORCE option.</param>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <remarks><para>Causes the generated SQL to fully qualify the name of the object
        /// in question. This means that if the schema the object is defined in is different than
        /// the current schema, the backend SQL will fail with not authorized errors.</para></remarks>
        internal virtual void RemoveObjectFromDB(bool forceDrop, bool appendSchemaName)
        {
            // Dropping requires an initialized object in the database and an initialized parent
            // schema. Otherwise nothing is sent.
            if(m_state != ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }
            if(!this.m_isInitialized || this.m_state == ObjectState.NotInDatabase)
            {
                throw new InvalidOperationException();
            }
            if(!((Schema)m_parent).m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{m_parent.InternalName});
            }
            try
            {
                // checkRequired is true for an actual drop. GetDropSQL also records forceDrop in
                // m_forceDrop.
                Utils.ExecuteNonQuery(m_conn, this.GetDropSQL(forceDrop, true, appendSchemaName), null, false);
                //This  block gets executed only if no OracleExceptions are raised in the above call 
                //If at all there is an OracleException, then the catch block below should get
                //executed, else these lines need to be executed.
                Schema parent = m_parent as Schema;
                // The object is removed from the schema cache and reset only after the statement
                // succeeds. If it fails, the object and the schema stay as they were.
                if((this as ViewBase) != null)
                { // this object is a View
                    parent.RemoveDBObject(this, SchemaObjectType.View);
                }
                else
                { // this object is a Table
                    parent.RemoveDBObject(this, SchemaObjectType.Table);
                }
                this.ReInitialize();

            }
            catch (OracleException e)
            {
                // Only OracleException is wrapped. Any other exception passes through unchanged.
                throw new OmoException(e);
            }
        }

        /// <summary>
        /// Marks the object as initialized.
        /// </summary>
        public override void Initialize()
        {
            // This only marks the object initialized and loads nothing. Objects not in the
            // database are rejected.
            if(m_state == ObjectState.NotInDatabase)
            {
                throw new InvalidOperationException();
            }
            this.m_isInitialized = true;
        }

        /// <summary>
        /// Invalidates the cached data, marks the child objects as not fetched
        /// and fetches the basic properties again.
        /// </summary>
        protected override void DoRefresh()
        {
            // The order matters: the cache is invalidated and the children marked unfetched before
            // the basic properties are read again. Children then reload lazily on their next
            // access.
            this.DataTableCache.Invalidate();
            this.MarkChildObjectsAsNotFetched(false);
            FetchBasicPropertiesTableView();
        }

        /// <summary>
        /// This method refreshes all the properties of the view/table.
        /// </summary>
        public virtual void RefreshAllProperties()
        {
            // Refresh(null) reloads without a column ordering.
            this.Refresh(null);
        }

        /// <summary>
        /// Used from VS7 to initialize the table.
        /// </summary>
        /// <param name="orderBy"></param>
        public void TableDDEXInitialize(String orderBy)
        {
            // checkForFlagSet is true here, so an object that is already initialized is left as it
            // is.
            this.Initialize(orderBy, true);
        }

        /// <summary>
        /// Used from VS7 to Refresh the table.
        /// </summary>
        /// <param name="orderBy"></param>
        public void TableDDEXRefresh(String orderBy)
        {
            // Refresh with the column order given by the caller.
            this.Refresh(orderBy);
        }

        /// <summary>
        /// Causes the object to reinitialize itself from its constituent [non-javabeans] properties then uninitialize itself
        /// </summary>
        internal override void ReInitialize()
        {
            //Reset all the members to their initial state.
            this.CommitEdit();
            // The stored DB attributes are discarded, so a table created again with this object
            // does not start from the dropped table's values.
            TableBase tabl = this as TableBase;
            if(tabl != null)
            { //We have to reset the DBAttributes object, if the 
                //table is being dropped (so that if it is created again; the dirty
                //value stored in the DBAttributes object does not
                // influence the new table state)
                tabl.m_dbAttributes = null;
            }

            // Change callbacks are removed before the children are reset.
            this.UnregisterForChanges();
            //Clear the columns collection.
            if(this.m_columns != null)
            {
                m_columns.ReInitializeAllObjects();
            }
            if(this.m_constraints != null)
            {
                m_constraints.ReInitializeAllObjects();
            }
            if(this.m_refConstraints != null)
            {
                m_refConstraints.ReInitializeAllObjects();
            }
            if(this.m_indexes != null)
            {
                m_indexes.ReInitializeAllObjects();
            }
            if(this.m_triggers != null)
            {
                m_triggers.ReInitializeAllObjects();
            }

            this.m_state = ObjectState.NotInDatabase;
            this.m_internalState = InternalObjectState.New;
            this.m_isInitialized = false;

            // Clearing the snapshots keeps names from the old object out of the drop lists of a
            // recreated one.
            this.m_alColumnNames.Clear();
            this.m_alConstraintNames.Clear();
            this.m_alTriggerNames.Clear();
            this.m_alIndexNames.Clear();

            // The force option recorded by the last drop SQL does not carry over.
            this.m_forceDrop = false;

        }

        /// <summary>
        /// Executes the SQL statements that need to be executed to alter the object
        /// in the database according to its properties.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly specify
        /// the owner schema name in the generated SQL</param>
        public virtual void Alter(bool appendSchemaName)
        {
            if(m_state == ObjectState.NotInDatabase || !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            if(!((Schema)m_parent).m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{m_parent.InternalName});
            }

            // Alter proceeds when a dropped-name list is returned, when the object itself is
            // Modified, or when any column is Modified. Otherwise it returns without touching the
            // database.
            bool bProcedeWithAlter = false;
            if(GetNamesOfDroppedColumns() != null || GetNamesOfDroppedConstraints() != null 
                || GetNamesOfDroppedIndexes() != null || GetNamesOfDroppedTriggers() != null)
            {
                bProcedeWithAlter = true;
            }
            else if(this.m_internalState == InternalObjectState.Modified)
            {
                bProcedeWithAlter = true;
            }
            else
            {
                foreach(Column col in m_columns)
                {
                    if(col.m_internalState == InternalObjectState.Modified)
                    {
                        bProcedeWithAlter = true;
                        break;
                    }
                }
            }

            if(bProcedeWithAlter == false)
            {//No point in issuing alter, there is nothing to alter
                return;
            }

            try
            {
                if(bProcedeWithAlter)
                {
                    // CommitEdit discards the BeginEdit snapshot before any SQL is sent. From here
                    // on CancelEdit cannot undo these changes, even if a statement then fails.
                    CommitEdit();
                    ArrayList altersqls;
                    // The statements come back in typeAndNames. altersqls comes back as a parallel
                    // list whose entry i is the ArrayList of TypName records for statement i. The
                    // running index keeps the two aligned, so altersqls needs an entry for every
                    // statement.
                    ArrayList typeAndNames = m_tableSQLGenerator.GetAlterSQLs(
                        this, out altersqls, true, appendSchemaName);

                    int i = -1;
                    foreach(object obj in typeAndNames)
                    {
                        i++;
                        // An empty statement is skipped together with its TypName list, so the
                        // states of those elements are left as they were.
                        String altersql = obj as String;
                        if(altersql.Length > 0)
                        {
                            // Element states are applied right after each statement succeeds. If a
                            // later statement fails, the earlier changes are already reflected in
                            // the child objects while m_internalState is unchanged, and the
                            // OracleException surfaces as OmoException.
                            Utils.ExecuteNonQuery(m_conn, altersql, null, false);
                            SetElementStates(altersqls[i] as ArrayList);
                        }
                    }
                    // The table or view itself returns to Database only after every statement has
                    // run without an exception.
                    m_internalState = InternalObjectState.Database;

                    //Refresh the column expressions in the indexes because
                    //when recreateConstraint is called, Indexes remain
                    //the same and in that process column of type SystemName
                    //are not fetched. 
                    RefreshColumnExpressionsOfIndexes(altersqls);
                }

                //The Constraint columns required to recreate the constraints are fetched
                //by calling the Constraints property on the table/view.
                _ = Constraints;
                        
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

        /// <summary>
        /// GetData() can be applied only if the underlying object is a regular or object/xml table.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <returns>DataSet</returns>
        public virtual DataSet GetData(bool appendSchemaName)
        {
            if(m_state != ObjectState.InDatabase || !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            if(!((Schema)m_parent).m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{m_parent.InternalName});
            }
            string query;

            DataSet ds;
            try
            {
                // The DataTable in the DataSet is named after the object. UpdateData looks the
                // table up by the same name, so a DataSet from GetData fits it.
                query = TableSQLGenerator.GetDataQuery(this, true, appendSchemaName);

                ds = new DataSet();
                OracleDataAdapter da =  new OracleDataAdapter(query, m_conn.GetConnection());
                // If the connection is closed, Fill opens it for the call and closes it
                // afterwards.
                da.Fill(ds, m_name);
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            return ds;
        }
        
        /// <summary>
        /// UpdateData() method can be used only if the underlying object is a 
        /// regular or object/xml table.
        /// This method should have a dataset returned from GetData().
        /// </summary>
        /// <param name="dataset">DataSet to be updated.</param>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly specify
        /// the owner schema name in the generated SQL</param>
        public virtual void UpdateData(DataSet dataset, bool appendSchemaName)
        {
            if(m_state != ObjectState.InDatabase || !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            if(!((Schema)m_parent).m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{m_parent.InternalName});
            }
            string query;
            try
            {
                query = TableSQLGenerator.UpdateDataQuery(this, true, appendSchemaName);
                //Create an adapter based on the query
                OracleDataAdapter da = new OracleDataAdapter(query, m_conn.GetConnection());
                // Creating the OracleCommandBuilder on the adapter is what supplies the insert,
                // update and delete commands that Update uses. It needs a select that returns a
                // key.
                OracleCommandBuilder cmdB = new OracleCommandBuilder(da);
                //Update the table
                da.Update(dataset, m_name);
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

        /// <summary>
        /// Returns a collection of strings which represent the sql required to create the object in the database.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly specify
        /// the owner schema name in the generated SQL</param>
        /// <returns></returns>
        public virtual ArrayList GetCreateSQLs(bool appendSchemaName)
        {
            // New objects may generate create SQL. Only an object in the database that is not
            // initialized is rejected.
            if(m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            ArrayList typnames = null; //We won't do anything with this.
            return m_tableSQLGenerator.GetCreateSQLs(this, out typnames, false, appendSchemaName);
        }

        /// <summary>
        /// Returns a collection of strings which represent the sql required to 
        /// create the object in the database without its triggers.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly specify
        /// the owner schema name in the generated SQL</param>
        /// <returns></returns>
        public virtual ArrayList GetCreateSQLsNoTriggers(bool appendSchemaName)
        {
            if(m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            ArrayList typnames = null; //We won't do anything with this.
            return m_tableSQLGenerator.GetCreateSQLsNoTriggers(this, out typnames, false, appendSchemaName);
        }

        /// <summary>
        /// Returns a collection of strings which represent the sql required to alter an object in the
        /// database.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly specify
        /// the owner schema name in the generated SQL</param>
        /// <returns></returns>
        public virtual ArrayList GetAlterSQLs(bool appendSchemaName)
        {
            if(m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }            
            // An object not yet in the database has nothing to alter, so the list is empty.
            if(this.m_state == ObjectState.NotInDatabase)
            {
                return new ArrayList();
            }

            return m_tableSQLGenerator.GetAlterSQLs(this, false, appendSchemaName);
            
        }
        /// <summary>
        /// Generates the SQL necessary to drop the object.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <remarks><para>Causes the generated SQL to fully qualify the name of the object
        /// in question. This means that if the schema the object is defined in is different than
        /// the current schema, the backend SQL will fail with not authorized errors.</para></remarks>
        /// <returns>string which contains the drop script</returns>
        public string GetDropSQL(bool appendSchemaName)
        {
            if(m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            // The public overloads pass checkRequired false, so the SQL is generated without any
            // check.
            return GetDropSQL(false, false, appendSchemaName);
        }

        
        /// <summary>
        /// Generates the SQL necessary to drop the object using FORCE option.
        /// </summary>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <remarks><para>Causes the generated SQL to fully qualify the name of the object
        /// in question. This means that if the schema the object is defined in is different than
        /// the current schema, the backend SQL will fail with not authorized errors.</para></remarks>
        /// <returns>string which contains the drop script</returns>
        public string GetDropForceSQL(bool appendSchemaName)
        {
            if(m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }

            return GetDropSQL(true, false, appendSchemaName);
        }

        /// <summary>
        /// Generates the SQL necessary to drop the object.
        /// </summary>
        /// <param name="checkRequired">States whether the call should be made after verifying if drop required.</param>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <remarks><para>Causes the generated SQL to fully qualify the name of the object
        /// in question. This means that if the schema the object is defined in is different than
        /// the current schema, the backend SQL will fail with not authorized errors.</para></remarks>
        /// <returns>string which contains the drop script</returns>
        internal virtual string GetDropSQL(bool forceDrop, bool checkRequired, bool appendSchemaName)
        {
            // The option is stored before generation. ForceDrop then reports the option of the
            // most recently generated drop SQL.
            this.m_forceDrop = forceDrop;
            ArrayList altersqls = m_tableSQLGenerator.GetDropSQLs(this, checkRequired, appendSchemaName);
            // Only the first generated statement is returned.
            return (altersqls[0] as string);
        }

        /// <summary>
        /// Renames the object without affecting the schema.
        /// </summary>
        /// <param name="newName">The new name for the object.</param>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        public virtual void Rename(string newName, bool appendSchemaName)
        {
            if(m_state != ObjectState.InDatabase || !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            if(!((Schema)m_parent).m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{m_parent.InternalName});
            }
            // Both null and empty names are rejected before any SQL is built.
            if(newName == null || newName.Length == 0)
            {
                throw new ArgumentException();
            }

            // The old name is captured before the rename, because the schema cache is re-keyed
            // from it.
            string oldName = Name;
            try
            {   
                String renamestring  = GetRenameSQL(newName, true, appendSchemaName);
                // An empty statement means there is nothing to run. The object, its cache and the
                // schema stay unchanged.
                if(renamestring.Length == 0)
                { //Do nothing! 
                    return;
                }
                Utils.ExecuteNonQuery(m_conn, renamestring, null, false);
                // The edit snapshot is dropped after the rename succeeds, so CancelEdit cannot
                // restore the old name.
                this.CommitEdit(); 
                // The new name is stored in the same DB-formatted form as other names, following
                // the connection's case setting.
                this.m_name = OmoObject.DBFormattedString(newName, this.m_conn.PreserveCase);

                this.DataTableCache.Invalidate();

                if((this as TableBase) != null)
                {
                    (m_parent as Schema).NameChanged(this, oldName, SchemaObjectType.Table);
                }
                else if((this as ViewBase) != null)
                {
                    (m_parent as Schema).NameChanged(this, oldName, SchemaObjectType.View);
                }
                else
                {
                    //This should never happen
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                }
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
        }

        /// <summary>
        /// Returns a string which contains the SQL statements to rename the object.
        /// </summary>
        /// <param name="newName">states the new name for the object</param>
        /// <param name="appendSchemaName">boolean indicating whether to explicitly
        /// specify the owner schema name in the generated SQL</param>
        /// <returns>string which contains the renaming script</returns>
        public string GetRenameSQL(string newName, bool appendSchemaName)
        {
            if(m_state == ObjectState.InDatabase && !m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            // The public overload never checks whether a rename is required.
            return GetRenameSQL(newName, false, appendSchemaName);
        }

        /// <summary>
        /// checkRequired decides whether the generator may return an empty string when there is
        /// nothing to rename.
        /// </summary>
        private string GetRenameSQL(string newName, bool checkRequired, bool appendSchemaName)
        {
            return TableSQLGenerator.GetRenameSQL(this, newName, checkRequired, appendSchemaName);
        }

        #region Fetching Part
        /// <summary>
        /// Instantiates the column collection and constraint collections depending on the
        /// Required collections.
        /// </summary>
        /// <param name="collRequired">Specifies which collections to instantiate.</param>
        protected void InstantiateCollections(RequiredCollection collRequired)
        {
            // Only collections that are still null are created. Existing ones keep their children
            // for the mark-and-sweep fill.
            switch(collRequired)
            {
                case RequiredCollection.All:
                    if(this.m_constraints == null)
                    {
                        m_constraints = new ConstraintCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_constraints.OwnerSchemaName = m_ownerSchema;
                    }
                    if(this.m_refConstraints == null)
                    {
                        m_refConstraints = new ConstraintCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_refConstraints.OwnerSchemaName = m_ownerSchema;
                    }
                    if(this.m_indexes == null)
                    {
                        m_indexes = new IndexCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_indexes.OwnerSchemaName = m_ownerSchema;
                    }
                    if(this.m_triggers == null)
                    {
                        m_triggers = new DMLTriggerCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_triggers.OwnerSchemaName = m_ownerSchema;
                    }
                    break;
                case RequiredCollection.Constraint:
                    if(this.m_constraints == null)
                    {
                        m_constraints = new ConstraintCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_constraints.OwnerSchemaName = m_ownerSchema;
                    }
                    if(this.m_refConstraints == null)
                    {
                        m_refConstraints = new ConstraintCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_refConstraints.OwnerSchemaName = m_ownerSchema;
                    }
                    break;
                case RequiredCollection.Index:
                    if(this.m_indexes == null)
                    {
                        m_indexes = new IndexCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_indexes.OwnerSchemaName = m_ownerSchema;
                    }
                    break;
                case RequiredCollection.Trigger:
                    if(this.m_triggers == null)
                    {
                        m_triggers = new DMLTriggerCollection(m_conn.PreserveCase);
                        //Set the OwnerSchemaName on the collection
                        m_triggers.OwnerSchemaName = m_ownerSchema;
                    }
                    break;
            }

        }

        /// <summary>
        /// Used to fetch the Constraint/Index/Trigger collections from backend.
        /// </summary>
        /// <param name="requiredCol">Specifies the type of collection needed</param>
        internal void GetCollectionsFromDB(RequiredCollection requiredCol, ArrayList paramlist)
        {
            OracleDataReader reader;
            string stmt;
            switch(requiredCol)
            {
                case RequiredCollection.Constraint:

                    // These parameters are appended to the caller's list. The caller disposes that
                    // list afterwards, so it also disposes these.
                    paramlist.Add(new OracleParameter("RCONSTRAINTTYPE", OracleDbType.Varchar2, "R", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("PCONSTRAINTTYPE", OracleDbType.Varchar2, "P", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("UCONSTRAINTTYPE", OracleDbType.Varchar2, "U", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("CCONSTRAINTTYPE", OracleDbType.Varchar2, "C", ParameterDirection.Input));

                    // Both branches of a UNION ALL must return the same columns in the same order,
                    // so every branch lists all columns and fills the ones it lacks with NULL. In
                    // the 8i text, SEARCH_CONDITION, INVALID, VIEW_RELATED and the index columns
                    // are NULL. The check conditions then come from FetchCheckCondition8i.
                    if(m_conn.DBVersion > DatabaseVersion.Ora8i)
                    {
                        reader = Utils.Execute(m_conn, @"SELECT 'UPCR' AS INFOTYPE, 
      CON.OWNER AS CONSTRAINT_OWNER,
      CON.CONSTRAINT_NAME AS CONSTRAINT_NAME,
      CON.DELETE_RULE AS DELETE_RULE, 
      CON.STATUS AS STATUS, 
      CON.DEFERRABLE AS DEFERRABLE, 
      CON.DEFERRED AS DEFERRED, 
      CON.VALIDATED AS VALIDATED, 
      CON.GENERATED AS GENERATED, 
      CON.INVALID AS INVALID, 
      NULL AS COLUMN_NAME, 
      NULL AS POSITION, 
      CON.VIEW_RELATED AS VIEW_RELATED, 
      NULL AS TABLE_NAME,
      CON.R_OWNER AS R_OWNER,
      CON.R_CONSTRAINT_NAME AS R_CONSTRAINT_NAME, 
      CON.CONSTRAINT_TYPE AS CONSTRAINT_TYPE, 
      CON.SEARCH_CONDITION AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      CON.INDEX_NAME AS INDEX_NAME,
      CON.INDEX_OWNER AS INDEX_OWNER 
      FROM ALL_CONSTRAINTS CON 
      WHERE CON.TABLE_NAME = :NAME
      AND (CON.CONSTRAINT_TYPE = :UCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :PCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
      OR CON.CONSTRAINT_TYPE = :RCONSTRAINTTYPE)
      AND CON.OWNER = :OWNERSCHEMA
      UNION ALL 
      SELECT 'REFCNSTR' AS INFOTYPE, 
      OWNER AS CONSTRAINT_OWNER,
      COLUMN_NAME AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      NULL AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      REF.COLUMN_NAME AS COLUMN_NAME, 
      NULL AS POSITION, 
      NULL AS VIEW_RELATED,
      NULL AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      REF.WITH_ROWID AS WITH_ROWID, 
      REF.IS_SCOPED AS IS_SCOPED, 
      REF.SCOPE_TABLE_OWNER AS SCOPE_TABLE_OWNER, 
      REF.SCOPE_TABLE_NAME AS SCOPE_TABLE_NAME, 
      REF.OBJECT_ID_TYPE AS OBJECT_ID_TYPE, 
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER 
      FROM ALL_REFS REF 
      WHERE TABLE_NAME = :NAME 
      AND OWNER = :OWNERSCHEMA", 
                            paramlist, true, false, null);
                    }
                    else 
                    {//Oracle 8i does not have search_condition in ALL_CONSTRAINTS 
                        reader = Utils.Execute(m_conn, @"SELECT 'UPCR' AS INFOTYPE, 
      CON.OWNER AS CONSTRAINT_OWNER,
      CON.CONSTRAINT_NAME AS CONSTRAINT_NAME,
      CON.DELETE_RULE AS DELETE_RULE, 
      CON.STATUS AS STATUS, 
      CON.DEFERRABLE AS DEFERRABLE, 
      CON.DEFERRED AS DEFERRED, 
      CON.VALIDATED AS VALIDATED, 
      CON.GENERATED AS GENERATED, 
      NULL AS INVALID, 
      NULL AS COLUMN_NAME, 
      NULL AS POSITION, 
      NULL AS VIEW_RELATED, 
      NULL AS TABLE_NAME,
      CON.R_OWNER AS R_OWNER,
      CON.R_CONSTRAINT_NAME AS R_CONSTRAINT_NAME, 
      CON.CONSTRAINT_TYPE AS CONSTRAINT_TYPE, 
      NULL AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER 
      FROM ALL_CONSTRAINTS CON
      WHERE CON.TABLE_NAME = :NAME
      AND (CON.CONSTRAINT_TYPE = :UCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :PCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
      OR CON.CONSTRAINT_TYPE = :RCONSTRAINTTYPE)
      AND CON.OWNER = :OWNERSCHEMA
      UNION ALL 
      SELECT 'REFCNSTR' AS INFOTYPE, 
      OWNER AS CONSTRAINT_OWNER,
      COLUMN_NAME AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      NULL AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      REF.COLUMN_NAME AS COLUMN_NAME, 
      TO_NUMBER(NULL) AS POSITION, 
      NULL AS VIEW_RELATED,
      NULL AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      REF.WITH_ROWID AS WITH_ROWID, 
      REF.IS_SCOPED AS IS_SCOPED, 
      REF.SCOPE_TABLE_OWNER AS SCOPE_TABLE_OWNER, 
      REF.SCOPE_TABLE_NAME AS SCOPE_TABLE_NAME, 
      REF.OBJECT_ID_TYPE AS OBJECT_ID_TYPE, 
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER 
      FROM ALL_REFS REF 
      WHERE TABLE_NAME = :NAME 
      AND OWNER = :OWNERSCHEMA", 
                            paramlist, true, false, null);

                    }
                    // The reader is disposed before FetchCheckCondition8i opens its own, so only
                    // one reader from this method is open at a time.
                    FillCollection(reader, requiredCol);
                    reader.Dispose();
                    if(m_conn.DBVersion <= DatabaseVersion.Ora8i)
                    {
                        FetchCheckCondition8i();
                    }
                    // The name snapshot is rebuilt from the fresh collection before the flag is
                    // set. GetNamesOfDroppedConstraints compares against this snapshot.
                    this.PopulateConstraintNames();
                    this.m_fetchedInformation.Constraints = true;
                    break;

                case RequiredCollection.Index:
                    // From DBVersion 100 the query filters on IND.DROPPED = 'NO', so indexes the
                    // catalog flags as dropped are not loaded.
                    if(m_conn.DBVersion >= DatabaseVersion.Ora10g)
                    {//versions above 10 support for drop_column require this condition
                        paramlist.Add(new OracleParameter("DROPPED", OracleDbType.Varchar2, "NO", ParameterDirection.Input));
                    }

                    stmt = string.Empty;
                    if(m_conn.DBVersion >= DatabaseVersion.Ora10g)
                    {
                        // The outer joins keep an index even when it has no column rows. The query
                        // gives one row per index column and carries COLUMN_EXPRESSION when one
                        // exists for that position.
                        stmt = @"SELECT 'INDEX' AS INFOTYPE, 
      IND.OWNER AS INDEX_OWNER, 
      IND.INDEX_NAME AS INDEX_NAME, 
      IND.INDEX_TYPE AS INDEX_TYPE, 
      IND.TABLE_OWNER AS TABLE_OWNER, 
      IND.TABLE_NAME AS TABLE_NAME, 
      IND.TABLE_TYPE AS TABLE_TYPE, 
      IND.UNIQUENESS AS UNIQUENESS, 
      IND.COMPRESSION AS COMPRESSION, 
      IND.TABLESPACE_NAME AS TABLESPACE_NAME, 
      IND.PARTITIONED AS PARTITIONED, 
      IND.DOMIDX_STATUS AS DOMIDX_STATUS, 
      IND.DOMIDX_OPSTATUS AS DOMIDX_OPSTATUS, 
      IND.FUNCIDX_STATUS AS FUNCIDX_STATUS,
      IND.PCT_THRESHOLD AS PCT_THRESHOLD,
      IND.INCLUDE_COLUMN AS INCLUDE_COLUMN, 
      COLS.COLUMN_NAME AS COLUMN_NAME, 
      COLS.COLUMN_POSITION AS COLUMN_POSITION, 
      COLS.DESCEND AS DESCEND, 
      EXPS.COLUMN_EXPRESSION AS COLUMN_EXPRESSION 
      FROM ALL_INDEXES IND, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS 
			WHERE IND.OWNER = COLS.INDEX_OWNER(+)
      AND IND.INDEX_NAME = COLS.INDEX_NAME(+)
      AND IND.TABLE_OWNER = COLS.TABLE_OWNER(+)
      AND IND.TABLE_NAME = COLS.TABLE_NAME(+)
      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+) 
      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
      AND IND.TABLE_NAME = :NAME
      AND IND.TABLE_OWNER = :OWNERSCHEMA
      AND IND.DROPPED = :DROPPED";

                        // IndexSortString becomes the sort argument, so a caller can set the order
                        // in which indexes are read and added.
                        reader = Utils.Execute(m_conn, stmt, paramlist, true, false, IndexSortString);
                    }
                    else
                    {
                        stmt = @"SELECT 'INDEX' AS INFOTYPE, 
      IND.OWNER AS INDEX_OWNER, 
      IND.INDEX_NAME AS INDEX_NAME, 
      IND.INDEX_TYPE AS INDEX_TYPE, 
      IND.TABLE_OWNER AS TABLE_OWNER, 
      IND.TABLE_NAME AS TABLE_NAME, 
      IND.TABLE_TYPE AS TABLE_TYPE, 
      IND.UNIQUENESS AS UNIQUENESS, 
      IND.COMPRESSION AS COMPRESSION, 
      IND.TABLESPACE_NAME AS TABLESPACE_NAME, 
      IND.PARTITIONED AS PARTITIONED, 
      IND.DOMIDX_STATUS AS DOMIDX_STATUS, 
      IND.DOMIDX_OPSTATUS AS DOMIDX_OPSTATUS, 
      IND.FUNCIDX_STATUS AS FUNCIDX_STATUS, 
      IND.PCT_THRESHOLD AS PCT_THRESHOLD,
      IND.INCLUDE_COLUMN AS INCLUDE_COLUMN,
      COLS.COLUMN_NAME AS COLUMN_NAME, 
      COLS.COLUMN_POSITION AS COLUMN_POSITION, 
      COLS.DESCEND AS DESCEND, 
      EXPS.COLUMN_EXPRESSION AS COLUMN_EXPRESSION 
      FROM ALL_INDEXES IND, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS 
			WHERE IND.OWNER = COLS.INDEX_OWNER(+)
      AND IND.INDEX_NAME = COLS.INDEX_NAME(+)
      AND IND.TABLE_OWNER = COLS.TABLE_OWNER(+)
      AND IND.TABLE_NAME = COLS.TABLE_NAME(+)
      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+) 
      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
      AND IND.TABLE_NAME = :NAME
      AND IND.TABLE_OWNER = :OWNERSCHEMA";

                        reader = Utils.Execute(m_conn, stmt, paramlist, true, false, IndexSortString);
                    }
                    
                    FillCollection(reader, requiredCol);
                    reader.Dispose();
                    PopulateIndexNames();
                    this.m_fetchedInformation.Indexes = true;
                    break;

                case RequiredCollection.Trigger:

                    // OBJECTTYPE limits the ALL_OBJECTS join to trigger rows. CREATED,
                    // LAST_DDL_TIME and STATUS then describe the trigger object itself.
                    paramlist.Add(new OracleParameter("OBJECTTYPE", OracleDbType.Varchar2, "TRIGGER", ParameterDirection.Input));

                    reader = Utils.Execute(m_conn, @"SELECT 'TRIGGER' AS INFOTYPE, 
      OBJ.CREATED AS CREATED, 
      OBJ.LAST_DDL_TIME AS LAST_DDL_TIME,
      OBJ.STATUS AS STATUS,
      TRG.OWNER AS TRIGGER_OWNER,
      TRG.TRIGGER_NAME AS TRIGGER_NAME, 
      TRG.TRIGGER_TYPE AS TRIGGER_TYPE, 
      TRG.TRIGGERING_EVENT AS TRIGGERING_EVENT, 
      TRG.TABLE_OWNER AS TABLE_OWNER, 
      TRG.BASE_OBJECT_TYPE AS BASE_OBJECT_TYPE, 
      TRG.TABLE_NAME AS TABLE_NAME, 
      TRG.STATUS AS ISENABLED,
      TRG.ACTION_TYPE AS ACTION_TYPE 
      FROM ALL_OBJECTS OBJ, ALL_TRIGGERS TRG
      WHERE TRG.TABLE_OWNER = :OWNERSCHEMA
      AND TRG.TABLE_NAME = :NAME
      AND TRG.OWNER = OBJ.OWNER 
      AND TRG.TRIGGER_NAME = OBJ.OBJECT_NAME
      AND OBJ.OBJECT_TYPE = :OBJECTTYPE"
                        , paramlist, true, false, null);

                    FillCollection(reader, requiredCol);
                    // The reader is disposed before the trigger snapshot is rebuilt.
                    reader.Dispose();
                    this.PopulateTriggerNames();
                    m_fetchedInformation.Triggers = true;
                    break;
                // All is one round trip. Four UNION ALL branches return constraints, ref columns,
                // index columns and triggers, each with the full column list and NULLs where a
                // branch has no value.
                case RequiredCollection.All:
                    paramlist.Add(new OracleParameter("RCONSTRAINTTYPE", OracleDbType.Varchar2, "R", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("PCONSTRAINTTYPE", OracleDbType.Varchar2, "P", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("UCONSTRAINTTYPE", OracleDbType.Varchar2, "U", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("CCONSTRAINTTYPE", OracleDbType.Varchar2, "C", ParameterDirection.Input));
                    paramlist.Add(new OracleParameter("OBJECTTYPE", OracleDbType.Varchar2, "TRIGGER", ParameterDirection.Input));

                    stmt = String.Empty;
                    // The combined query switches at DBVersion 90, while the constraint-only query
                    // switches above 80. Both keep the 8i text for DBVersion 80 and below.
                    if(m_conn.DBVersion >= DatabaseVersion.Ora9iR1)
                    {
                        stmt = @"SELECT 'UPCR' AS INFOTYPE, 
      CON.OWNER AS CONSTRAINT_OWNER,
      CON.CONSTRAINT_NAME AS CONSTRAINT_NAME,
      CON.DELETE_RULE AS DELETE_RULE, 
      CON.STATUS AS STATUS, 
      CON.DEFERRABLE AS DEFERRABLE, 
      CON.DEFERRED AS DEFERRED, 
      CON.VALIDATED AS VALIDATED, 
      CON.GENERATED AS GENERATED, 
      CON.INVALID AS INVALID, 
      NULL AS COLUMN_NAME, 
      NULL AS POSITION, 
      CON.VIEW_RELATED AS VIEW_RELATED, 
      NULL AS TABLE_NAME,
      CON.R_OWNER AS R_OWNER,
      CON.R_CONSTRAINT_NAME AS R_CONSTRAINT_NAME, 
      CON.CONSTRAINT_TYPE AS CONSTRAINT_TYPE, 
      CON.SEARCH_CONDITION AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      NULL AS OWNER,
      CON.INDEX_NAME AS INDEX_NAME,
      CON.INDEX_OWNER AS INDEX_OWNER,
      NULL AS INDEX_TYPE, 
      NULL AS TABLE_OWNER, 
      NULL AS TABLE_TYPE, 
      NULL AS UNIQUENESS,
      NULL AS COMPRESSION, 
      NULL AS TABLESPACE_NAME,
      NULL AS PARTITIONED,
      NULL AS COLUMN_POSITION,
      NULL AS DESCEND,
      NULL AS COLUMN_EXPRESSION,
      NULL AS CREATED, 
      NULL AS LAST_DDL_TIME, 
      NULL AS TRIGGER_OWNER,
      NULL AS TRIGGER_NAME, 
      NULL AS TRIGGER_TYPE, 
      NULL AS TRIGGERING_EVENT, 
      NULL AS TABLE_OWNER, 
      NULL AS BASE_OBJECT_TYPE, 
      NULL AS ACTION_TYPE,
      NULL AS ISENABLED,
      NULL AS PCT_THRESHOLD,
      NULL AS INCLUDE_COLUMN 
      FROM ALL_CONSTRAINTS CON 
      WHERE CON.TABLE_NAME = :NAME
      AND (CON.CONSTRAINT_TYPE = :UCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :PCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
      OR CON.CONSTRAINT_TYPE = :RCONSTRAINTTYPE)
      AND CON.OWNER = :OWNERSCHEMA

      UNION ALL 
      SELECT 'REFCNSTR' AS INFOTYPE, 
      OWNER AS CONSTRAINT_OWNER,
      COLUMN_NAME AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      NULL AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      REF.COLUMN_NAME AS COLUMN_NAME, 
      NULL AS POSITION, 
      NULL AS VIEW_RELATED,
      NULL AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      REF.WITH_ROWID AS WITH_ROWID, 
      REF.IS_SCOPED AS IS_SCOPED, 
      REF.SCOPE_TABLE_OWNER AS SCOPE_TABLE_OWNER, 
      REF.SCOPE_TABLE_NAME AS SCOPE_TABLE_NAME, 
      REF.OBJECT_ID_TYPE AS OBJECT_ID_TYPE, 
      NULL AS OWNER,
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER, 
      NULL AS INDEX_TYPE, 
      NULL AS TABLE_OWNER, 
      NULL AS TABLE_TYPE, 
      NULL AS UNIQUENESS,
      NULL AS COMPRESSION, 
      NULL AS TABLESPACE_NAME,
      NULL AS PARTITIONED,
      NULL AS COLUMN_POSITION,
      NULL AS DESCEND,
      NULL AS COLUMN_EXPRESSION,
      NULL AS CREATED, 
      NULL AS LAST_DDL_TIME, 
      NULL AS TRIGGER_OWNER,
      NULL AS TRIGGER_NAME, 
      NULL AS TRIGGER_TYPE, 
      NULL AS TRIGGERING_EVENT, 
      NULL AS TABLE_OWNER, 
      NULL AS BASE_OBJECT_TYPE, 
      NULL AS ACTION_TYPE,
      NULL AS ISENABLED,
      NULL AS PCT_THRESHOLD,
      NULL AS INCLUDE_COLUMN 
      FROM ALL_REFS REF 
      WHERE TABLE_NAME = :NAME 
      AND OWNER = :OWNERSCHEMA 
      UNION ALL 
      SELECT 'INDEX' AS INFOTYPE, 
      NULL AS CONSTRAINT_OWNER,
      NULL AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      NULL AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      COLS.COLUMN_NAME AS COLUMN_NAME, 
      NULL AS POSITION, 
      NULL AS VIEW_RELATED,
      IND.TABLE_NAME AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      IND.OWNER AS OWNER, 
      IND.INDEX_NAME AS INDEX_NAME, 
      IND.OWNER AS INDEX_OWNER, 
      IND.INDEX_TYPE AS INDEX_TYPE, 
      IND.TABLE_OWNER AS TABLE_OWNER, 
      IND.TABLE_TYPE AS TABLE_TYPE, 
      IND.UNIQUENESS AS UNIQUENESS, 
      IND.COMPRESSION AS COMPRESSION, 
      IND.TABLESPACE_NAME AS TABLESPACE_NAME, 
      IND.PARTITIONED AS PARTITIONED, 
      COLS.COLUMN_POSITION AS COLUMN_POSITION, 
      COLS.DESCEND AS DESCEND, 
      EXPS.COLUMN_EXPRESSION AS COLUMN_EXPRESSION, 
      NULL AS CREATED, 
      NULL AS LAST_DDL_TIME, 
      NULL AS TRIGGER_OWNER,
      NULL AS TRIGGER_NAME, 
      NULL AS TRIGGER_TYPE, 
      NULL AS TRIGGERING_EVENT, 
      NULL AS TABLE_OWNER, 
      NULL AS BASE_OBJECT_TYPE, 
      NULL AS ACTION_TYPE,
      NULL AS ISENABLED,
      IND.PCT_THRESHOLD AS PCT_THRESHOLD,
      IND.INCLUDE_COLUMN AS INCLUDE_COLUMN  
      FROM ALL_INDEXES IND, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS 
			WHERE IND.OWNER = COLS.INDEX_OWNER(+)
      AND IND.INDEX_NAME = COLS.INDEX_NAME(+)
      AND IND.TABLE_OWNER = COLS.TABLE_OWNER(+)
      AND IND.TABLE_NAME = COLS.TABLE_NAME(+)
      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+) 
      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
      AND IND.TABLE_NAME = :NAME
      AND IND.TABLE_OWNER = :OWNERSCHEMA 
      UNION ALL 
      SELECT 'TRIGGER' AS INFOTYPE, 
      NULL AS CONSTRAINT_OWNER,
      NULL AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      OBJ.STATUS AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      NULL AS COLUMN_NAME, 
      NULL AS POSITION, 
      NULL AS VIEW_RELATED,
      TRG.TABLE_NAME AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      TRG.OWNER AS TRIGGER_OWNER,
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER, 
      NULL AS INDEX_TYPE, 
      TRG.TABLE_OWNER AS TABLE_OWNER, 
      NULL AS TABLE_TYPE, 
      NULL AS UNIQUENESS,
      NULL AS COMPRESSION, 
      NULL AS TABLESPACE_NAME,
      NULL AS PARTITIONED,
      NULL AS COLUMN_POSITION,
      NULL AS DESCEND,
      NULL AS COLUMN_EXPRESSION,
      OBJ.CREATED AS CREATED, 
      OBJ.LAST_DDL_TIME AS LAST_DDL_TIME, 
      TRG.OWNER AS TRIGGER_OWNER,
      TRG.TRIGGER_NAME AS TRIGGER_NAME, 
      TRG.TRIGGER_TYPE AS TRIGGER_TYPE, 
      TRG.TRIGGERING_EVENT AS TRIGGERING_EVENT, 
      TRG.TABLE_OWNER AS TABLE_OWNER, 
      TRG.BASE_OBJECT_TYPE AS BASE_OBJECT_TYPE,
      TRG.ACTION_TYPE AS ACTION_TYPE,
      TRG.STATUS AS ISENABLED,
      NULL AS PCT_THRESHOLD,
      NULL AS INCLUDE_COLUMN
      FROM ALL_OBJECTS OBJ, ALL_TRIGGERS TRG 
      WHERE TRG.TABLE_OWNER = :OWNERSCHEMA
      AND TRG.TABLE_NAME = :NAME
      AND TRG.OWNER = OBJ.OWNER 
      AND TRG.TRIGGER_NAME = OBJ.OBJECT_NAME
      AND OBJ.OBJECT_TYPE  = :OBJECTTYPE";
                    }
                    else
                    {
                        // In the 8i text, TO_NUMBER(NULL) and TO_DATE(NULL) give the NULL columns
                        // a number or date type, so each branch matches the types of the other
                        // branches.
                        stmt = @"SELECT 'UPCR' AS INFOTYPE, 
      CON.OWNER AS CONSTRAINT_OWNER, 
      CON.CONSTRAINT_NAME AS CONSTRAINT_NAME,
      CON.DELETE_RULE AS DELETE_RULE, 
      CON.STATUS AS STATUS, 
      CON.DEFERRABLE AS DEFERRABLE, 
      CON.DEFERRED AS DEFERRED, 
      CON.VALIDATED AS VALIDATED, 
      CON.GENERATED AS GENERATED, 
      NULL AS INVALID, 
      NULL AS COLUMN_NAME, 
      NULL AS POSITION, 
      NULL AS VIEW_RELATED, 
      NULL AS TABLE_NAME,
      CON.R_OWNER AS R_OWNER,
      CON.R_CONSTRAINT_NAME AS R_CONSTRAINT_NAME, 
      CON.CONSTRAINT_TYPE AS CONSTRAINT_TYPE, 
      NULL AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      NULL AS OWNER,
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER,
      NULL AS INDEX_TYPE, 
      NULL AS TABLE_OWNER, 
      NULL AS TABLE_TYPE, 
      NULL AS UNIQUENESS,
      NULL AS COMPRESSION, 
      NULL AS TABLESPACE_NAME,
      NULL AS PARTITIONED,
      TO_NUMBER(NULL) AS COLUMN_POSITION,
      NULL AS DESCEND,
      NULL AS COLUMN_EXPRESSION,
      TO_DATE(NULL) AS CREATED, 
      TO_DATE(NULL) AS LAST_DDL_TIME, 
      NULL AS TRIGGER_OWNER,
      NULL AS TRIGGER_NAME, 
      NULL AS TRIGGER_TYPE, 
      NULL AS TRIGGERING_EVENT, 
      NULL AS TABLE_OWNER, 
      NULL AS BASE_OBJECT_TYPE, 
      NULL AS ACTION_TYPE,
      NULL AS ISENABLED,
      NULL AS PCT_THRESHOLD,
      NULL AS INCLUDE_COLUMN
      FROM ALL_CONSTRAINTS CON 
      WHERE CON.TABLE_NAME = :NAME
      AND (CON.CONSTRAINT_TYPE = :UCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :PCONSTRAINTTYPE 
      OR CON.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
      OR CON.CONSTRAINT_TYPE = :RCONSTRAINTTYPE)
      AND CON.OWNER = :OWNERSCHEMA
      UNION ALL 
      SELECT 'REFCNSTR' AS INFOTYPE, 
      OWNER AS CONSTRAINT_OWNER, 
      COLUMN_NAME AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      NULL AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      REF.COLUMN_NAME AS COLUMN_NAME, 
      TO_NUMBER(NULL) AS POSITION, 
      NULL AS VIEW_RELATED,
      NULL AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      REF.WITH_ROWID AS WITH_ROWID, 
      REF.IS_SCOPED AS IS_SCOPED, 
      REF.SCOPE_TABLE_OWNER AS SCOPE_TABLE_OWNER, 
      REF.SCOPE_TABLE_NAME AS SCOPE_TABLE_NAME, 
      REF.OBJECT_ID_TYPE AS OBJECT_ID_TYPE, 
      NULL AS OWNER,
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER, 
      NULL AS INDEX_TYPE, 
      NULL AS TABLE_OWNER, 
      NULL AS TABLE_TYPE, 
      NULL AS UNIQUENESS,
      NULL AS COMPRESSION, 
      NULL AS TABLESPACE_NAME,
      NULL AS PARTITIONED,
      TO_NUMBER(NULL) AS COLUMN_POSITION,
      NULL AS DESCEND,
      NULL AS COLUMN_EXPRESSION,
      TO_DATE(NULL) AS CREATED, 
      TO_DATE(NULL) AS LAST_DDL_TIME, 
      NULL AS TRIGGER_OWNER,
      NULL AS TRIGGER_NAME, 
      NULL AS TRIGGER_TYPE, 
      NULL AS TRIGGERING_EVENT, 
      NULL AS TABLE_OWNER, 
      NULL AS BASE_OBJECT_TYPE, 
      NULL AS ACTION_TYPE,
      NULL AS ISENABLED,
      NULL AS PCT_THRESHOLD,
      NULL AS INCLUDE_COLUMN  
      FROM ALL_REFS REF 
      WHERE TABLE_NAME = :NAME 
      AND OWNER = :OWNERSCHEMA 
      UNION ALL 
      SELECT 'INDEX' AS INFOTYPE, 
      NULL AS CONSTRAINT_OWNER, 
      NULL AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      NULL AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      COLS.COLUMN_NAME AS COLUMN_NAME, 
      TO_NUMBER(NULL) AS POSITION, 
      NULL AS VIEW_RELATED,
      IND.TABLE_NAME AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      IND.OWNER AS OWNER, 
      IND.INDEX_NAME AS INDEX_NAME, 
      IND.OWNER AS INDEX_OWNER, 
      IND.INDEX_TYPE AS INDEX_TYPE, 
      IND.TABLE_OWNER AS TABLE_OWNER, 
      IND.TABLE_TYPE AS TABLE_TYPE, 
      IND.UNIQUENESS AS UNIQUENESS, 
      IND.COMPRESSION AS COMPRESSION, 
      IND.TABLESPACE_NAME AS TABLESPACE_NAME, 
      IND.PARTITIONED AS PARTITIONED, 
      COLS.COLUMN_POSITION AS COLUMN_POSITION, 
      COLS.DESCEND AS DESCEND, 
      NULL AS COLUMN_EXPRESSION, 
      TO_DATE(NULL) AS CREATED, 
      TO_DATE(NULL) AS LAST_DDL_TIME, 
      NULL AS TRIGGER_OWNER,
      NULL AS TRIGGER_NAME, 
      NULL AS TRIGGER_TYPE, 
      NULL AS TRIGGERING_EVENT, 
      NULL AS TABLE_OWNER, 
      NULL AS BASE_OBJECT_TYPE, 
      NULL AS ACTION_TYPE,
      NULL AS ISENABLED,
      IND.PCT_THRESHOLD AS PCT_THRESHOLD,
      IND.INCLUDE_COLUMN AS INCLUDE_COLUMN  
      FROM ALL_INDEXES IND, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS 
			WHERE IND.OWNER = COLS.INDEX_OWNER(+)
      AND IND.INDEX_NAME = COLS.INDEX_NAME(+)
      AND IND.TABLE_OWNER = COLS.TABLE_OWNER(+)
      AND IND.TABLE_NAME = COLS.TABLE_NAME(+)
      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+) 
      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
      AND IND.TABLE_NAME = :NAME
      AND IND.TABLE_OWNER = :OWNERSCHEMA 
      UNION ALL 
      SELECT 'TRIGGER' AS INFOTYPE, 
      NULL AS CONSTRAINT_OWNER,
      NULL AS CONSTRAINT_NAME, 
      NULL AS DELETE_RULE, 
      OBJ.STATUS AS STATUS, 
      NULL AS DEFERRABLE, 
      NULL AS DEFERRED, 
      NULL AS VALIDATED, 
      NULL AS GENERATED, 
      NULL AS INVALID, 
      NULL AS COLUMN_NAME, 
      TO_NUMBER(NULL) AS POSITION, 
      NULL AS VIEW_RELATED,
      TRG.TABLE_NAME AS TABLE_NAME,
      NULL AS R_OWNER,
      NULL AS R_CONSTRAINT_NAME, 
      NULL AS CONSTRAINT_TYPE,
      NULL AS SEARCH_CONDITION, 
      NULL AS WITH_ROWID,
      NULL AS IS_SCOPED,
      NULL AS SCOPE_TABLE_OWNER,
      NULL AS SCOPE_TABLE_NAME,
      NULL AS OBJECT_ID_TYPE,
      TRG.OWNER AS OWNER,
      NULL AS INDEX_NAME,
      NULL AS INDEX_OWNER, 
      NULL AS INDEX_TYPE, 
      NULL AS TABLE_OWNER, 
      NULL AS TABLE_TYPE, 
      NULL AS UNIQUENESS,
      NULL AS COMPRESSION, 
      NULL AS TABLESPACE_NAME,
      NULL AS PARTITIONED,
      TO_NUMBER(NULL) AS COLUMN_POSITION,
      NULL AS DESCEND,
      NULL AS COLUMN_EXPRESSION,
      OBJ.CREATED AS CREATED, 
      OBJ.LAST_DDL_TIME AS LAST_DDL_TIME, 
      TRG.OWNER AS TRIGGER_OWNER,
      TRG.TRIGGER_NAME AS TRIGGER_NAME, 
      TRG.TRIGGER_TYPE AS TRIGGER_TYPE, 
      TRG.TRIGGERING_EVENT AS TRIGGERING_EVENT, 
      TRG.TABLE_OWNER AS TABLE_OWNER, 
      TRG.BASE_OBJECT_TYPE AS BASE_OBJECT_TYPE,
      TRG.ACTION_TYPE AS ACTION_TYPE,
      TRG.STATUS AS ISENABLED,
      NULL AS PCT_THRESHOLD,
      NULL AS INCLUDE_COLUMN 
      FROM ALL_OBJECTS OBJ, ALL_TRIGGERS TRG 
      WHERE TRG.TABLE_OWNER = :OWNERSCHEMA
      AND TRG.TABLE_NAME = :NAME
      AND TRG.OWNER = OBJ.OWNER 
      AND TRG.TRIGGER_NAME = OBJ.OBJECT_NAME
      AND OBJ.OBJECT_TYPE  = :OBJECTTYPE";
                    }

                    // The combined query is sent with no sort argument, so index order follows the
                    // catalog.
                    reader = Utils.Execute(m_conn, stmt, paramlist, true, false, null);
                    FillCollection(reader, requiredCol);
                    reader.Dispose();
                    // For 8i the combined query returns neither search conditions nor index
                    // expressions, and FillIndex does not add indexed columns. Both are fetched
                    // separately here after the main reader is closed.
                    if(m_conn.DBVersion <= DatabaseVersion.Ora8i)
                    {//Oracle 8i does not have search_condition in ALL_CONSTRAINTS 
                        //Hence fetch the SEARCH_CONDITION separately
                        FetchCheckCondition8i();
                        FetchIndexedColumns8i();
                    }
                    PopulateConstraintNames();
                    PopulateIndexNames();
                    PopulateTriggerNames();
                    m_fetchedInformation.Triggers = true;
                    m_fetchedInformation.Indexes = true;
                    m_fetchedInformation.Constraints = true;
                    break;
                // Any other RequiredCollection value is rejected with NotSupportedException.
                default:
                    throw new NotSupportedException();
            }

        }

        /// <summary>
        /// Sets the internal states of respective collections to Dropped
        /// </summary>
        /// <param name="reqCollection"></param>
        internal void PreFillCollection(RequiredCollection reqCollection)
        {
            // This is a mark-and-sweep refresh. Every known constraint, index and trigger is
            // marked Dropped here. Each Fill method sets the ones the catalog still returns back
            // to Database, and PostFillCollection removes the rest. Surviving objects keep their
            // identity, so references held by callers stay valid. The collections must already
            // exist, because a null collection throws in these loops.
            if(reqCollection == RequiredCollection.All || reqCollection == RequiredCollection.Constraint)
            {
                foreach(ConstraintBase cb in this.m_constraints)
                {
                    cb.m_internalState = InternalObjectState.Dropped;
                }
                // The primary-key cache is rebuilt from the constraints, so it is cleared together
                // with them.
                m_primaryKeyColumns.Clear();
                foreach(ConstraintBase cb in this.m_refConstraints)
                {
                    cb.m_internalState = InternalObjectState.Dropped;
                }
            }
            if(reqCollection == RequiredCollection.All || reqCollection == RequiredCollection.Index)
            {        
                foreach(Index idx in this.m_indexes)
                {
                    // Indexed columns are cleared rather than marked, because FillIndex rebuilds
                    // them row by row. Without the clear, a refetch would append every column a
                    // second time.
                    idx.IndexedColumns.Clear();
                    idx.m_internalState = InternalObjectState.Dropped;
                }
            }
            
            if(reqCollection == RequiredCollection.All || reqCollection == RequiredCollection.Trigger)
            {    
                // Triggers are marked Dropped through the collection helper rather than one by
                // one.
                m_triggers.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
            }
        }

        /// <summary>
        /// Removes the objects which are in the state Dropped
        /// </summary>
        /// <param name="reqCollection"></param>
        internal void PostFillCollection(RequiredCollection reqCollection)
        {
            // This is the sweep half of the refresh. Anything still Dropped was not returned by
            // the catalog in this fill and is removed. For indexes the sweep also runs over each
            // index's own column list.
            if(reqCollection == RequiredCollection.Constraint || reqCollection == RequiredCollection.All)
            {
                m_constraints.RemoveObjects(InternalObjectState.Dropped, true);
                m_refConstraints.RemoveObjects(InternalObjectState.Dropped, true);
            }
            if(reqCollection == RequiredCollection.Index || reqCollection == RequiredCollection.All)
            {
                this.m_indexes.RemoveObjects(InternalObjectState.Dropped, true);  
                foreach(Index idx in this.m_indexes)
                {
                    idx.IndexedColumns.RemoveObjects(InternalObjectState.Dropped, true);  
                }
            }
            if(reqCollection == RequiredCollection.Trigger || reqCollection == RequiredCollection.All)
            {    
                m_triggers.RemoveObjects(InternalObjectState.Dropped, true);
            }
        }

        /// <summary>
        /// This function calls the appropriate Fill function depending on the type of the underlying
        /// collection
        /// </summary>
        /// <param name="reader">OracleDataReader containing the data from database</param>
        /// <param name="reqCollection">Specifies which collection to fill</param>
        private void FillCollection(OracleDataReader reader, RequiredCollection reqCollection)
        {
            // These counters increase once per row of their constraint type across the whole
            // reader. They are passed on as the running column number and are not reset when the
            // constraint changes.
            int fkeyColumnNumSize = 0,
                uniqueColumnNumSize = 0,
                primColumnNumSize = 0,
                checkCnstrColumnNumSize = 0;
            
            //Set the internal states of each collection to Dropped
            PreFillCollection(reqCollection);

            Hashtable trgsInfoFilled = new Hashtable();
            while(reader.Read())
            {
                // INFOTYPE tags each UNION ALL branch. An unknown tag is ignored, which lets the
                // same loop serve the constraint, index, trigger and combined queries.
                string infoType = reader["INFOTYPE"] as string;
                if(infoType == "UPCR")
                {
                    object objConstraintType = reader["CONSTRAINT_TYPE"];
                    // A row with a null CONSTRAINT_TYPE is skipped without effect on the counters.
                    if(!(objConstraintType is DBNull))
                    {
                        string _constraintType = objConstraintType as string;
                        if(_constraintType == "U")
                        { //Means the constraint is Unique
                            uniqueColumnNumSize ++;
                            FillUniqueKey(reader, uniqueColumnNumSize);
                        }
                        else if(_constraintType == "P")
                        {//Means the constraint is primary
                            primColumnNumSize ++;
                            FillPrimaryKey(reader, primColumnNumSize);
                        }
                        else if(_constraintType == "C")
                        {//Means the constraint is Check
                            checkCnstrColumnNumSize ++;
                            FillCheckConstraint(reader, checkCnstrColumnNumSize);
                        }
                        else if(_constraintType == "R")
                        {//Means the constraint is ForeignKey
                            fkeyColumnNumSize ++;
                            FillForeignKey(reader, fkeyColumnNumSize);
                        }
                    }
                }
                else if(infoType == "REFCNSTR")
                {
                    FillRefCnstr(reader);
                }
                else if (infoType == "INDEX")
                {
                    FillIndex(reader);
                }
                else if (infoType == "TRIGGER")
                {
                    DMLTrigger trgFilled;
                    FillTrigger(reader, out trgFilled);
                    // Each filled trigger has its own details marked unfetched, so its body and
                    // debug flags load again on next access.
                    trgFilled.MarkChildObjectsAsNotFetched(false);
                    trgsInfoFilled[String.Format("{0}.{1}", trgFilled.m_ownerSchema, trgFilled.m_name)] = trgFilled;
                }
            }

            PostFillCollection(reqCollection);
        }

        /// <summary>
        /// The lookup uses the quoted constraint name. A constraint not found there is created,
        /// added and marked Dropped. The Dropped branch then fills it in the same way as one that
        /// PreFillCollection marked.
        /// </summary>
        private void FillForeignKey(OracleDataReader reader, int columnNumberPassedToFkeyInfo)
        {
            object objConstraintName = reader["CONSTRAINT_NAME"];
            if(objConstraintName is DBNull)
                return;
            string oldName = string.Empty, oldOwnerSchema = string.Empty;

            string _constraintName = objConstraintName as string;
            ForeignKeyConstraint cnstr = m_constraints["\"" + _constraintName + "\""] as ForeignKeyConstraint;                    
            if(cnstr == null)
            {//Constraint does not exist.
                cnstr = new ForeignKeyConstraint(this);
                cnstr.InternalName = _constraintName;
                m_constraints.Add(cnstr);
                // Marking the new constraint Dropped routes it through the same fill path as known
                // constraints. The fill then sets it to Database.
                cnstr.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = cnstr.m_name;
                oldOwnerSchema = cnstr.m_ownerSchema;
            }

            //Now that we know the cnstr is not InDatabase (i.e it is new or modified), fill it with data
            if(cnstr.m_internalState == InternalObjectState.Dropped)
            {
                // m_state is NotInDatabase only while FillCommonConstraintAttrs runs and is set
                // back to InDatabase afterwards. An exception from the fill leaves the constraint
                // NotInDatabase.
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToFkeyInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
                cnstr.m_internalState = InternalObjectState.Database;

                // found a name change
                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    m_constraints.ReplaceInHash(oldOwnerSchema, oldName, cnstr);
                }
            }
            else
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToFkeyInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
            }

        }

        /// <summary>
        /// Unique keys follow the same lookup, create, mark-Dropped and fill sequence as
        /// FillForeignKey.
        /// </summary>
        private void FillUniqueKey(OracleDataReader reader, int columnNumberPassedToUniqueInfo)
        {
            object objConstraintName = reader["CONSTRAINT_NAME"];
            if(objConstraintName is DBNull)
                return;
            string _constraintName = objConstraintName as string;
            string oldName = string.Empty,
                oldOwnerSchema = string.Empty;

            UniqueConstraint cnstr = m_constraints["\"" + _constraintName + "\""] as UniqueConstraint;                    
            if(cnstr == null)
            {//Constraint does not exist.
                cnstr = new UniqueConstraint(this);
                cnstr.InternalName = _constraintName;
                m_constraints.Add(cnstr);
                cnstr.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = cnstr.m_name;
                oldOwnerSchema = cnstr.m_ownerSchema;
            }

            //Now that we know the cnstr is not InDatabase (i.e it is new or modified), fill it with data
            if(cnstr.m_internalState == InternalObjectState.Dropped)
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToUniqueInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
                cnstr.m_internalState = InternalObjectState.Database;

                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    //found a name change
                    m_constraints.ReplaceInHash(oldOwnerSchema, oldName, cnstr);
                }

            }
            else
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToUniqueInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
            }
        }
        
        /// <summary>
        /// Primary keys follow the same lookup, create, mark-Dropped and fill sequence as
        /// FillForeignKey.
        /// </summary>
        private void FillPrimaryKey(OracleDataReader reader, int columnNumberPassedToPrimInfo)
        {
            object objConstraintName = reader["CONSTRAINT_NAME"];
            if(objConstraintName is DBNull)
                return;
            string _constraintName = objConstraintName as string;
            string oldName = string.Empty,
                oldOwnerSchema = string.Empty;

            PrimaryKeyConstraint cnstr = m_constraints["\"" + _constraintName + "\""] as PrimaryKeyConstraint;                    
            if(cnstr == null)
            {//Constraint does not exist.
                cnstr = new PrimaryKeyConstraint(this);
                cnstr.InternalName = _constraintName;
                m_constraints.Add(cnstr);
                cnstr.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = cnstr.m_name;
                oldOwnerSchema = cnstr.m_ownerSchema;
            }

            //Now that we know the cnstr is not InDatabase (i.e it is new or modified), fill it with data
            if(cnstr.m_internalState == InternalObjectState.Dropped)
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToPrimInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
                cnstr.m_internalState = InternalObjectState.Database;

                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    //found a name change
                    m_constraints.ReplaceInHash(oldOwnerSchema, oldName, cnstr);
                }

            }
            else
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToPrimInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
            }
        }

        /// <summary>
        /// Check constraints follow the same sequence. The owner is passed as TableBase, so for a
        /// view the constructor receives null.
        /// </summary>
        private void FillCheckConstraint(OracleDataReader reader, int columnNumberPassedToCheckInfo)
        {
            object objConstraintName = reader["CONSTRAINT_NAME"];
            if(objConstraintName is DBNull)
                return;
            string _constraintName = objConstraintName as string;
            string oldName = string.Empty,
                oldOwnerSchema = string.Empty;

            CheckConstraint cnstr = m_constraints["\"" + _constraintName + "\""] as CheckConstraint;                    
            if(cnstr == null)
            {//Constraint does not exist.
                cnstr = new CheckConstraint(this as TableBase);
                cnstr.InternalName = _constraintName;
                m_constraints.Add(cnstr);
                cnstr.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = cnstr.m_name;
                oldOwnerSchema = cnstr.m_ownerSchema;
            }

            //Now that we know the cnstr is not InDatabase (i.e it is new or modified), fill it with data
            if(cnstr.m_internalState == InternalObjectState.Dropped)
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToCheckInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
                cnstr.m_internalState = InternalObjectState.Database;

                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    //found a name change
                    m_constraints.ReplaceInHash(oldOwnerSchema, oldName, cnstr);
                }

            }
            else
            {
                cnstr.m_state = ObjectState.NotInDatabase;
                cnstr.FillCommonConstraintAttrs(reader, true, 
                    columnNumberPassedToCheckInfo, true, false);
                cnstr.m_state = ObjectState.InDatabase;
            }
        }

        /// <summary>
        /// Issues a query against Oracle 8i backend to get the Search Condition for
        /// the CheckConstraints.
        /// </summary>
        private void FetchCheckCondition8i()
        {
            ArrayList paramlist = new ArrayList();

            OracleDataReader reader = null;

            try
            {           
                paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));
                paramlist.Add(new OracleParameter("CCONSTRAINTTYPE", OracleDbType.Varchar2, "C", ParameterDirection.Input));
                //First fetch the Constraints
                reader = Utils.Execute(m_conn, @"SELECT CON.CONSTRAINT_NAME AS CONSTRAINT_NAME, 
        CON.SEARCH_CONDITION AS SEARCH_CONDITION
        FROM ALL_CONSTRAINTS CON
        WHERE CON.TABLE_NAME = :NAME
        AND CON.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
        AND CON.OWNER = :OWNERSCHEMA", paramlist, true, false, null);


                while (reader.Read())
                { 
                    FillCheckConstraintCheckCondition8i(reader);
                }
            }
            catch(OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if(reader != null)
                    reader.Dispose();
            }
        }

        /// <summary>
        /// This runs only after FillCollection, so every check constraint returned here should
        /// already exist in m_constraints. An unknown name is treated as an internal error.
        /// </summary>
        private void FillCheckConstraintCheckCondition8i(OracleDataReader reader)
        {
            object objConstraintName = reader["CONSTRAINT_NAME"];
            string _constraintName = objConstraintName as string;

            
            CheckConstraint cnstr = m_constraints["\"" + _constraintName + "\""] as CheckConstraint;                    
            if(cnstr == null)
            {//Constraint does not exist.
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            
            // The state changes around the CheckCondition setter, as in the other fill methods. An
            // exception from the setter leaves the constraint NotInDatabase.
            cnstr.m_state = ObjectState.NotInDatabase;
      
            object objSearchCondition = reader["SEARCH_CONDITION"];
            if(!(objSearchCondition is DBNull))
            {
                cnstr.CheckCondition = objSearchCondition as string;
            }
            else
                cnstr.CheckCondition = string.Empty;

            cnstr.m_state = ObjectState.InDatabase;
        }

        /// <summary>
        /// Creates a index in the IndexCollection if the index is not already present
        /// and fills the index info with the data in the OracleDataReader.
        /// </summary>
        /// <param name="reader">OracleDataReader containing data obtained from backend</param>
        private void FillIndex(OracleDataReader reader)
        {
            // A row without INDEX_NAME is ignored. This covers the non-index branches of the
            // combined query.
            object objIndexName = reader["INDEX_NAME"];
            if(objIndexName is DBNull)
                return;
            string _indexName = objIndexName as string;
            string indexOwnerName = string.Empty;
            string oldName = string.Empty,
                oldOwnerSchema = string.Empty;

            object objIndexOwner = reader["INDEX_OWNER"];
            if(!(objIndexOwner is DBNull))
                indexOwnerName = objIndexOwner as string;

            // Indexes are keyed as "\"OWNER\".\"NAME\"". A null INDEX_OWNER gives an empty owner
            // part, "\"\".\"IX\"".
            Index idx = this.m_indexes["\"" + indexOwnerName + "\".\"" + _indexName + "\""];                    
            if(idx == null)
            {//Index does not exist.
                idx = new Index(this);
                idx.InternalName = _indexName;
                idx.InternalOwnerSchemaName = indexOwnerName;
                m_indexes.Add(idx);
                idx.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = idx.m_name;
                oldOwnerSchema = idx.m_ownerSchema;
            }
            // Rows arrive one per indexed column, and PreFillCollection has left every known index
            // marked Dropped. So the first row of an index fills the index data and its first
            // column, then sets it to Database. Its later rows take the else branch and only
            // append columns. For an index on (A, B, C), row 1 fills the index and A, and rows 2
            // and 3 add B and C.
            if(idx.m_internalState == InternalObjectState.Dropped)
            {
                idx.m_state = ObjectState.NotInDatabase;
                idx.FillIndexData(reader);

                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    //Found a name change
                    m_indexes.ReplaceInHash(oldOwnerSchema, oldName, idx);
                }

                // For DBVersion 80 and below, indexed columns are loaded afterwards by
                // FetchIndexedColumns8i, so here only the index data is filled.
                if(m_conn.DBVersion > DatabaseVersion.Ora8i)
                {//If the DBVersion is 8i then the IndexedColumns are fetched
                    //by a separate SQL query (see FetchIndexedColumns8i)
                    idx.FillIndexedColumns(reader);
                }
                idx.m_state = ObjectState.InDatabase;
                idx.m_internalState = InternalObjectState.Database;
            }
            else
            {
                // Later rows of an index only add their column. The state goes to NotInDatabase
                // only while adding it, and the internal state stays Database.
                if(m_conn.DBVersion > DatabaseVersion.Ora8i)
                { 
                    idx.m_state = ObjectState.NotInDatabase;
                    idx.FillIndexedColumns(reader);
                    idx.m_state = ObjectState.InDatabase;
                }
            }
            
        }

        /// <summary>
        /// Fetches the indexedcolumns for the index from the backend.
        /// </summary>
        private void FetchIndexedColumns8i()
        {
            ArrayList paramlist = new ArrayList();
            paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
            paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));
            OracleDataReader reader = Utils.Execute(m_conn, @"SELECT COLS.COLUMN_NAME,
 				COLS.COLUMN_POSITION,
 				COLS.DESCEND,
 				EXPS.COLUMN_EXPRESSION,
        COLS.INDEX_NAME AS INDEXNAME,
        COLS.INDEX_OWNER AS INDEXOWNER
 				FROM ALL_IND_EXPRESSIONS EXPS, ALL_IND_COLUMNS COLS
 				WHERE COLS.TABLE_NAME = :NAME
        AND COLS.TABLE_OWNER = :OWNERSCHEMA 
        AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+)
 				AND	COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
 				AND	COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
 				AND	COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
 				AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)", paramlist, true, false, null);
            
            // Every row must belong to an index already in m_indexes. FetchIndexedColumns8i runs
            // after FillCollection has created them, and an unknown index is treated as an
            // internal error.
            while(reader.Read())
            {
                string _indexOwner = reader["INDEXOWNER"] as string;
                string _indexName = reader["INDEXNAME"] as string;
                Index idx = this.m_indexes["\"" + _indexOwner + "\".\"" + _indexName + "\""];                    
                if(idx == null)
                {//Index does not exist.
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                }
                //FillIndexedColumns takes the same reader as input, since it may require
                //data from other columns also. So FillIndexedColumns will not call reader.Read()
                //internally.
                idx.FillIndexedColumns(reader);
            }
            // Close is followed by Dispose. A query exception before this point leaves the reader
            // to the caller's exception path.
            reader.Close();
            reader.Dispose();
        }

        /// <summary>
        /// This routes one trigger row into m_triggers, which is keyed by "\"OWNER\".\"NAME\"".
        /// trgFilled stays null when the row has no TRIGGER_NAME.
        /// </summary>
        private void FillTrigger(OracleDataReader reader, out DMLTrigger trgFilled)
        {
            trgFilled = null;
            
            object objTrgName = reader["TRIGGER_NAME"];
            if(objTrgName is DBNull)
                return;
            string _trgName = objTrgName as string;
            string oldName = string.Empty,
                oldOwnerSchema = string.Empty;

            object objTrgOwner = reader["TRIGGER_OWNER"];
            if(objTrgOwner is DBNull)
            {
                // Trigger keys include the owner, so a row without TRIGGER_OWNER cannot be placed
                // and is treated as an internal error.
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            string _trgOwner = objTrgOwner as string;

            DMLTrigger trg = m_triggers["\"" + _trgOwner + "\".\"" + _trgName + "\""];                    
                                            
            if(trg == null)
            {//Object does not exist.
                trg = new DMLTrigger(this);
                trg.InternalName = _trgName;
                trg.InternalOwnerSchemaName = _trgOwner;
                m_triggers.Add(trg);
                trg.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = trg.m_name;
                oldOwnerSchema = trg.m_ownerSchema;
            }
            // trgFilled is set before the state check. Callers therefore also receive triggers
            // that are already in Database state and were not refilled by this row.
            trgFilled = trg;

            // Only triggers still Dropped, meaning not yet seen in this fill, are read from the
            // row. Others keep their current properties.
            if(trg.m_internalState == InternalObjectState.Dropped)
            {
                trg.m_state = ObjectState.NotInDatabase;
                // The column names are passed in because the single-table and batch trigger
                // queries both alias them as TRIGGER_NAME and TRIGGER_OWNER.
                trg.ReadBasicPropertiesFromTblSQL(reader, "TRIGGER_NAME", "TRIGGER_OWNER");

                //found a name change
                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    m_triggers.ReplaceInHash(oldOwnerSchema, oldName, trg);
                }

                trg.ReadTriggerProperties(reader, false);
                trg.m_state = ObjectState.InDatabase;
                trg.m_internalState = InternalObjectState.Database;                    
            }
        }

        /// <summary>
        /// Create a RefConstraint in the collection if required and set the attributes.
        /// </summary>
        /// <param name="reader">OracleDataReader which contains the RefConstraint data</param>
        private void FillRefCnstr(OracleDataReader reader)
        {
            object objColName = reader["COLUMN_NAME"];
            string colName = string.Empty;
            if(objColName is DBNull)
                return;
            colName = objColName as string;
            string oldName = string.Empty,
                oldOwnerSchema = string.Empty;

            // A ref constraint is keyed by its quoted column name, so there is at most one per
            // column.
            RefConstraint rfcnstr = this.m_refConstraints["\"" + colName + "\""] as RefConstraint;                    
            if(rfcnstr == null)
            {//Constraint does not exist.
                rfcnstr = new RefConstraint(this);
                rfcnstr.InternalName = colName;
                m_refConstraints.Add(rfcnstr);
                rfcnstr.m_internalState = InternalObjectState.Dropped;
            }
            else
            {
                oldName = rfcnstr.m_name;
                oldOwnerSchema = rfcnstr.m_ownerSchema;
            }
            // Only ref constraints still Dropped are filled. One already restored by an earlier
            // row keeps its attributes.
            if(rfcnstr.m_internalState == InternalObjectState.Dropped)
            {
                rfcnstr.m_state = ObjectState.NotInDatabase;
                rfcnstr.FillRefConstraintAttrs(reader);
                rfcnstr.m_state = ObjectState.InDatabase;
                rfcnstr.m_internalState = InternalObjectState.Database;

                //found a name change
                if((oldOwnerSchema.Length != 0) && (oldName.Length != 0))
                {
                    m_refConstraints.ReplaceInHash(oldOwnerSchema, oldName, rfcnstr);
                }
            }
        }

        #endregion

        /// <summary>
        /// Once the columnList and constraintsList is fetched, we call SetPrimaryAndUniqueKeyPropertiesOfColumns
        /// which examines each constraint in the constraint list. If at all it is UniqueConstraint or
        /// PrimaryKeyConstraint, the column list  which forms the primary key or unique key are examined
        /// and the corresponding bool type member is set on the column.
        /// </summary>
        protected void SetPrimaryAndUniqueKeyPropertiesOfColumns()
        {
            // Key columns are marked only when constraints are loaded. Column flags are only set
            // here, never cleared.
            if(null == m_constraints)
                return;
            //Formulate an arraylist and search for the column in the list, rather than performing O(n2)
            //search.
            ArrayList primaryKeyCols = new ArrayList();
            ArrayList uniqueKeyCols = new ArrayList();
            foreach(object obj in m_constraints)
            {
                PrimaryKeyConstraint primCnstr = obj as PrimaryKeyConstraint;
                if(primCnstr != null)
                {
                    if(primCnstr.ColumnNames != null)
                    {
                        foreach(object o in primCnstr.ColumnNames)
                        {
                            // ColumnNames enumerates DictionaryEntry items whose Value is the
                            // column name.
                            DictionaryEntry primColDesc = (DictionaryEntry)o;
                            string colName = primColDesc.Value as string;
                            primaryKeyCols.Add(colName);
                        }
                    } 
                }
                UniqueConstraint uniqueCnstr = obj as UniqueConstraint;
                if(uniqueCnstr != null)
                {
                    if(uniqueCnstr.ColumnNames != null)
                    {
                        foreach(object o in uniqueCnstr.ColumnNames)
                        {
                            string colName = ((DictionaryEntry)o).Value as string;
                            uniqueKeyCols.Add(colName);
                        }
                    } 
                }

            }
            foreach(Column col in m_columns)
            {
                foreach(object o in primaryKeyCols)
                {
                    if(col.Name == o as string)
                    {
                        col.SetInPrimaryKey();
                    }
                }

                foreach(object o in uniqueKeyCols)
                {
                    if(col.Name == o as string)
                    {
                        col.SetInUniqueKey();                   
                    }
                }
            }

        }
        
        /// <summary>
        /// The sub function fetches the Primary Key Column names, caches them in m_primaryKeyColumns
        /// </summary>
        internal void FetchPrimaryKeyColumnNames()
        {
            // Constraint columns are loaded first if needed, so the primary key's ColumnNames is
            // filled.
            if(false == m_fetchedInformation.ConstraintColumns)
                FetchAndFillConstraintColumns();
            foreach(ConstraintBase cnstr in m_constraints)
            {
                if (cnstr.Type == ConstraintType.PrimaryKey)
                {
                    // The cache is cleared only when a primary key is found, and then holds that
                    // key's columns in SortedList key order.
                    m_primaryKeyColumns.Clear();
                    foreach(DictionaryEntry de in cnstr.ColumnNames)
                    {
                        m_primaryKeyColumns[de.Key] = de.Value;
                    }
                }
            }
        }

        /// <summary>
        /// This function helps to fetch the nested subtable properties and also the substitutable
        /// properties of the columns.
        /// </summary>
        protected void FetchExtendedPropertiesOfColumns(ArrayList paramlist)
        {
            /* Observe the query. We try to fetch all the information about the
            * nested subtable or varray columns and also the substitutable
            * information on the columns. If at all there is no information about them,
            * then it indicates that the column is a normal column and is not an
            * 'Extended' column. So we do not even fetch those columns afterwards
            */
            OracleDataReader reader = null;
            // ELEMENT_SUBSTITUTABLE is selected only above DBVersion 90. Older servers get NULL in
            // that column, so the column shape stays the same.
            if(m_conn.DBVersion > DatabaseVersion.Ora9iR1)
            {
                reader = Utils.Execute(m_conn, @"SELECT 'NESTEDSUB' AS INFOTYPE,
        NST.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(NST.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        TRIM(NST.ELEMENT_SUBSTITUTABLE) AS TCCOLSUBSTITUTABLE
        FROM ALL_NESTED_TABLES NST
        WHERE NST.OWNER = :OWNERSCHEMA AND 
        NST.PARENT_TABLE_NAME = :NAME
        UNION ALL
        SELECT 'NESTEDSUB' AS INFOTYPE,
        AVR.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(AVR.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        TRIM(AVR.ELEMENT_SUBSTITUTABLE) AS TCCOLSUBSTITUTABLE
        FROM ALL_VARRAYS AVR
        WHERE AVR.OWNER = :OWNERSCHEMA AND 
        AVR.PARENT_TABLE_NAME = :NAME", paramlist, true, false, null);

                
            }
            else
            {   
                reader = Utils.Execute(m_conn, @"SELECT 'NESTEDSUB' AS INFOTYPE,
        NST.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(NST.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        NULL AS TCCOLSUBSTITUTABLE
        FROM ALL_NESTED_TABLES NST
        WHERE NST.OWNER = :OWNERSCHEMA AND 
        NST.PARENT_TABLE_NAME = :NAME
        UNION ALL
        SELECT 'NESTEDSUB' AS INFOTYPE,
        AVR.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(AVR.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        NULL AS TCCOLSUBSTITUTABLE
        FROM ALL_VARRAYS AVR
        WHERE AVR.OWNER = :OWNERSCHEMA AND 
        AVR.PARENT_TABLE_NAME = :NAME", paramlist, true, false, null);

            }


            // Only nested-table and varray columns produce rows, and ordinary columns are left
            // untouched.
            while(reader.Read())
            {//The reader gets filled only if the column is a nested subtable/varray column
                FillExtendedPropertiesOfColumn(reader);
            }

            reader.Dispose();
        }

        /// <summary>
        /// Used by FetchExtendedPropertiesOfColumns to set the nested subtable properties of the column
        /// </summary>
        /// <param name="reader">OracleDataReader which contains the info</param>
        protected void FillExtendedPropertiesOfColumn(OracleDataReader reader)
        {
            object objColName = reader["TCCOLUMNNAME"];
            if(objColName is DBNull)
                return;
            string colName = objColName as string;

            // Rows for columns not in the collection are ignored.
            Column col = m_columns["\"" + colName + "\""];                    
            if(col == null)
            {//Object does not exist.
                return;
            }

            // The column ends up InDatabase and Database whatever state it had before. A column
            // Modified in memory loses that mark here.
            col.m_state = ObjectState.NotInDatabase;
            col.m_internalState = InternalObjectState.New;
            col.FillColumnPropertiesExtended(reader);
            col.m_state = ObjectState.InDatabase;
            col.m_internalState = InternalObjectState.Database;
        }

        /// <summary>
        /// Fetches the object and xmltype type columns.
        /// </summary>
        protected void FetchObjectAndXmlTypePropertiesOfColumns(bool FillObjectTypeColumn, bool FillXmlTypeColumn,
            ArrayList paramList)
        {
            // At DBVersion 90 and below no object or XML column properties are loaded at all.
            if(m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
            {
                //Do not fetch for Oracle8i and Oracle9i, since the queries are for Oracle 9i optimizer
                return;
            }
            if(FillObjectTypeColumn)
            {
                // When both kinds are needed, one UNION ALL query returns them, with NULL in the
                // other kind's columns, and the method returns after it.
                if (FillXmlTypeColumn)
                {
                    OracleDataReader reader = Utils.Execute(m_conn, @"SELECT OBJCOL.COLUMN_NAME AS TCCOLUMNNAME,
      TRIM(OBJCOL.SUBSTITUTABLE) AS TCSUBSTITUTABLE,
      NULL AS TCCOLXMLSCHEMA,
      NULL AS TCCOLSCHEMAOWNER,
      NULL AS TCCOLELEMENTNAME,
      NULL AS TCCOLSTORAGETYPE
      FROM ALL_OBJ_COLATTRS OBJCOL
      WHERE OBJCOL.TABLE_NAME = :NAME AND 
      OBJCOL.OWNER = :OWNERSCHEMA 
      UNION ALL
      SELECT XMLCOL.COLUMN_NAME,
      NULL,
      XMLCOL.XMLSCHEMA, 
      XMLCOL.SCHEMA_OWNER, 
      XMLCOL.ELEMENT_NAME, 
      XMLCOL.STORAGE_TYPE 
      FROM ALL_XML_TAB_COLS XMLCOL
      WHERE XMLCOL.TABLE_NAME = :NAME AND 
      XMLCOL.OWNER = :OWNERSCHEMA", paramList, true, false, null);
                    while(reader.Read())
                    {//The reader gets filled only if the column is an Object/Xml type column
                        FillObjectAndXmlTypePropertiesOfColumns(reader, 
                            FillObjectTypeColumn, FillXmlTypeColumn);
                    }

                    reader.Dispose();
                    return;
                }
            }

            
            if(FillObjectTypeColumn)
            {
                OracleDataReader reader = Utils.Execute(m_conn, @"SELECT OBJCOL.COLUMN_NAME AS TCCOLUMNNAME,
      TRIM(OBJCOL.SUBSTITUTABLE) AS TCSUBSTITUTABLE 
      FROM ALL_OBJ_COLATTRS OBJCOL
      WHERE OBJCOL.TABLE_NAME = :NAME AND 
      OBJCOL.OWNER = :OWNERSCHEMA", paramList, true, false, null);
                while(reader.Read())
                {//The reader gets filled only if the column is an Object/Xml type column
                    FillObjectAndXmlTypePropertiesOfColumns(reader, 
                        FillObjectTypeColumn, FillXmlTypeColumn);
                }

                reader.Dispose();
                return;
            }
        
            if(FillXmlTypeColumn)
            {
                // The alias tcColumnName is not quoted, so Oracle returns it as TCCOLUMNNAME, the
                // name FillObjectAndXmlTypePropertiesOfColumns reads.
                OracleDataReader reader = Utils.Execute(m_conn, @"SELECT xmlCol.COLUMN_NAME as tcColumnName,
      xmLCOL.XMLSCHEMA AS TCCOLXMLSCHEMA, 
      XMLCOL.SCHEMA_OWNER AS TCCOLSCHEMAOWNER, 
      XMLCOL.ELEMENT_NAME AS TCCOLELEMENTNAME, 
      XMLCOL.STORAGE_TYPE AS TCCOLSTORAGETYPE 
      FROM ALL_XML_TAB_COLS XMLCOL
      WHERE XMLCOL.TABLE_NAME = :NAME AND 
      XMLCOL.OWNER = :OWNERSCHEMA", paramList, true, false, null);
                while(reader.Read())
                {//The reader gets filled only if the column is an Object/Xml type column
                    FillObjectAndXmlTypePropertiesOfColumns(reader, 
                        FillObjectTypeColumn, FillXmlTypeColumn);
                }

                reader.Dispose();
            }
        }

        internal protected void FillObjectAndXmlTypePropertiesOfColumns(OracleDataReader reader, bool FillObjectTypeColumn, bool FillXmlTypeColumn)
        {
            object objColName = reader["TCCOLUMNNAME"];
            if(objColName is DBNull)
                return;
            string colName = objColName as string;

            Column col = m_columns["\"" + colName + "\""];                    
            if(col == null)
            {//Object does not exist.
                // SYS_NC_ROWINFO$ is not in the column collection of an object table. Its
                // substitutable value is stored on the table instead, otherwise it would be lost.
                if(FillObjectTypeColumn == true && colName == "SYS_NC_ROWINFO$")
                {
                    //SYS_NC_ROWINFO$ column of an object table is not fetched until refresh
                    //in this case we just set the substitutable property of the table with the
                    //value for this column - else the information will be lost.
                    object subStValue = reader["TCSUBSTITUTABLE"];
                    ObjectTable tbl = this as ObjectTable;
                    if(!(subStValue is DBNull) && tbl != null)
                    {
                        this.m_state = ObjectState.NotInDatabase;
                        this.m_internalState = InternalObjectState.New;
                        // "Y" gives true and any other non-null value gives false. The state
                        // change lets the setter accept the value, and the object is restored to
                        // InDatabase and Database afterwards.
                        tbl.SubstituteAtAllLevels = 
                            ((subStValue as string == "Y")? true: false);
                        this.m_state = ObjectState.InDatabase;
                        this.m_internalState = InternalObjectState.Database;
                    }
                }
                return;
            }

            col.FillObjectAndXmlTypePropertiesOfColumn(reader, FillObjectTypeColumn, FillXmlTypeColumn);
        }

        #region  CONSTRAINT COLUMN LIST FETCHING
        /// <summary>
        /// Fetches the constraint names from the backend.
        /// </summary>
        /// <returns>ArrayList containing constraint names</returns>
        private ArrayList GetConstraintNamesFromDB()
        {
            ArrayList paramlist = new ArrayList();
            paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
            paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));
            // All constraint types of the table are returned, not only the four loaded into the
            // collections.
            OracleDataReader reader = Utils.Execute(m_conn, @"SELECT CONSTRAINT_NAME 
      FROM ALL_CONSTRAINTS
      WHERE TABLE_NAME = :NAME
      AND OWNER = :OWNERSCHEMA", paramlist, true, false, null);
            ArrayList cnstrNames = new ArrayList();
            while(reader.Read())
            {
                object _cnstrName = reader["CONSTRAINT_NAME"];
                // A null name is added as a null entry.
                cnstrNames.Add(_cnstrName as string);
            }
            if(reader != null)
                reader.Dispose();
            return cnstrNames;
        }

        /// <summary>
        /// Fetches a system name for a given constraint.
        /// </summary>
        /// <param name="cnstr">ConstraintBase object for whom the name has to be determined</param>
        internal void FillConstraintName(ConstraintBase cnstr)
        {
            // Only an unnamed constraint is given a name. The first catalog name not in the
            // snapshot is taken, so the result depends on the order in which the catalog returns
            // names.
            if(cnstr.m_name == null || cnstr.m_name.Length == 0)
            {//Means that the backend has determined the constraint name
                ArrayList backendNames = this.m_alConstraintNames.Clone() as ArrayList;
                ArrayList clientConstraintNames = GetConstraintNamesFromDB();

                //We just compare the client names and names in the new backend
                //and assume that any new constraint will be the last ones in the list.
                foreach(string cltName in clientConstraintNames)
                {
                    bool bFound = false;
                    foreach(string bckName in backendNames)
                    {
                        if(cltName == bckName)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if(bFound == false)
                    {
                        cnstr.m_name = cltName;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This function fetched and fills the key column info for all constraints
        /// </summary>
        internal virtual void FetchAndFillConstraintColumns()
        {
            // The query is skipped for objects not in the database and once the columns are
            // loaded. m_constraints must exist here.
            if(m_state != ObjectState.InDatabase || this.m_fetchedInformation.ConstraintColumns == true)
                return;
            OracleDataReader reader = null;
            //to avoid leak if exception occurs
            OracleParameter oracleParameter1 = null;
            OracleParameter oracleParameter2 = null;
            
            try
            {
                ArrayList paramlist = new ArrayList();
                oracleParameter1 = new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input);
                oracleParameter2 = new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input);
                paramlist.Add(oracleParameter1);
                paramlist.Add(oracleParameter2);
                reader = Utils.Execute(m_conn, CONSCOLSQL, paramlist, true, false, null);
                // Positions restart at 1 for each constraint. CONSCOLSQL orders by constraint and
                // position, so with a primary key on (A, B) and a unique key on (C) the rows get
                // positions 1, 2 and 1.
                int startPosition = 1;
                string lastOwnerAndConstraintName = null;
                
                while(reader.Read())
                {
                    object objCnstrName = reader["CONSTRAINT_NAME"];
                    if(objCnstrName is DBNull)
                    {
                        continue;
                    }
                    string _cnstrName = objCnstrName as string;

                    ConstraintBase cnstr = m_constraints[OmoObject.AddQuotes(_cnstrName)];
                    if(cnstr != null)
                    {
                        // A constraint's column list is cleared at its first row, so a refetch
                        // replaces the columns instead of appending to them.
                        if(lastOwnerAndConstraintName != null)
                        { 
                            if(lastOwnerAndConstraintName != _cnstrName)
                            {
                                startPosition = 1;
                                cnstr.ClearColumnList();
                            }
                        }
                        else
                        { //It means its the first time 
                            cnstr.ClearColumnList();
                        }
                        cnstr.FillCommonConstraintAttrs(reader, false, startPosition, true, true);
                        startPosition ++;
                        lastOwnerAndConstraintName = _cnstrName;
                    }
                }
                // The flag is set only after every row was read without an exception.
                m_fetchedInformation.ConstraintColumns = true;

            }
            catch(OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if(null != reader)
                {
                    reader.Dispose();
                }

                if(oracleParameter1 != null)
                {
                    oracleParameter1.Dispose();
                }

                if(oracleParameter2 != null)
                {
                    oracleParameter2.Dispose();
                }
            }
        }

        /// <summary>
        /// Fetches the constraint column info for given tables in one batch which is formed
        /// using the tables owners and names.
        /// </summary>
        /// <param name="tbls">Tables/view objects for which the info is to be fetched.</param>
        /// <param name="conn">Connection to be used for the query.</param>
        /// <param name="useOnlySchemas">Whether to use only the owners while constructing
        /// the batch.</param>
        /// <param name="typeOfObject">Whether the objects belong to Table or View.</param>
        protected static void FetchAndFillConstraintColumnsInBatch(Hashtable tbls, Connection conn, bool useOnlySchemas, SchemaObjectType typeOfObject)
        {

            // Only tables that already hold constraints or ref constraints go into the batch. The
            // fetched rows fill column lists of existing constraint objects and never create any.
            // Names are grouped per owner, for example {HR: [EMP, DEPT]}.
            Hashtable ownerSchemaTableOrViewHt = new Hashtable(20);
            foreach(TableViewBase _fetchTbl in tbls.Values)
            {
                if((_fetchTbl.m_constraints != null && _fetchTbl.m_constraints.Count > 0) ||
                    (_fetchTbl.m_refConstraints != null && _fetchTbl.m_refConstraints.Count > 0))
                {//If the constraints are fetched then fetch columns using the fetched table object info.
                    //We check for count, since there might
                    //be tables which have been fetched to for index columns/other dependencies
                    //and hence the constraints list would not have been filled.
                    if(!ownerSchemaTableOrViewHt.ContainsKey(_fetchTbl.m_ownerSchema))
                    {
                        ownerSchemaTableOrViewHt[_fetchTbl.m_ownerSchema] = new ArrayList(20);
                    }

                    ((ArrayList)ownerSchemaTableOrViewHt[_fetchTbl.m_ownerSchema]).Add(_fetchTbl.m_name);
                }

            }

            ConstraintBase cnstrBase;
            if(ownerSchemaTableOrViewHt.Count > 0)
            {
                //Form the sql query.
                StringBuilder whereclause = new StringBuilder(256);
                ArrayList paramlist = new ArrayList(20);
              
                // TYPE is bound first. The owner and name binds follow in the order the where
                // clause is built.
                paramlist.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(typeOfObject), ParameterDirection.Input));
                // The owner and name conditions, with their bind parameters, are built into
                // whereclause and appended to paramlist after TYPE. With useOnlySchemas, only the
                // owners are used. Rows for other tables of those schemas then come back but find
                // no entry in tbls.
                Utils.completeBatchWhereClause(whereclause, "AC.OWNER", "AC.TABLE_NAME", ownerSchemaTableOrViewHt, paramlist, useOnlySchemas);
                OracleDataReader reader = null;
                try
                {//Fetch the Constraint columns and populate the respective constraints.
                    reader = Utils.Execute(conn, CONSCOLSQLBATCH.Replace("<WHERECLAUSEMARKER>", whereclause.ToString()), 
                        paramlist, true, false, null);

                    int startPosition = 1;
                    string lastOwner = string.Empty;
                    string lastTableName = string.Empty;
                    string lastOwnerAndConstraintName = null;
                    Hashtable constraints = new Hashtable(20);
                    while(reader.Read())
                    {
                        object objTableName = reader["TABLE_NAME"];
                        object objOwner = reader["OWNER"];
                        object objCnstrName = reader["CONSTRAINT_NAME"];
                        if(objOwner is DBNull || objTableName is DBNull || objCnstrName is DBNull)
                            continue;

                        string _tblName = objTableName as string;
                        string _cnstrName = objCnstrName as string;
                        string _tblOwner = objOwner as string;

                        // Rows arrive sorted by owner and table (see CONSCOLSQLBATCH), so a change
                        // in either value starts another table's rows. Position numbering and
                        // constraint tracking restart at that point. Any other order would start
                        // the same table several times and clear its column lists repeatedly.
                        if(lastOwner != _tblOwner || lastTableName != _tblName)
                        {
                            // tbls must be keyed as "OWNER.NAME" exactly as the catalog returns
                            // the names, for example "HR.EMPLOYEES".
                            TableViewBase objTableOrView = tbls[String.Format("{0}.{1}", _tblOwner, _tblName)] as TableViewBase;
                            lastOwner = _tblOwner;
                            lastTableName = _tblName;
                            startPosition = 1;
                            lastOwnerAndConstraintName = null;
                            if(objTableOrView == null)
                                continue;
                            constraints.Clear();
                            if(objTableOrView.m_constraints != null)
                            { 
                                // All column lists of the table are cleared once, when its first
                                // row arrives. The rows that follow then rebuild them without
                                // duplicates. The lookup map is keyed by the unquoted Name,
                                // matching the raw CONSTRAINT_NAME from the reader.
                                foreach(ConstraintBase cnstr in objTableOrView.m_constraints)
                                {                                    
                                    cnstr.ClearColumnList();                               
                                    constraints[cnstr.Name] = cnstr;
                                }
                            }
                            if(objTableOrView.m_refConstraints != null)
                            {
                                foreach(ConstraintBase cnstr in objTableOrView.m_refConstraints)
                                {                                    
                                    cnstr.ClearColumnList();                               
                                    constraints[cnstr.Name] = cnstr;
                                }
                            }
                        }

                        if(constraints != null)
                        {
                            cnstrBase = constraints[_cnstrName] as ConstraintBase;
                            if(cnstrBase != null)
                            {
                                // lastOwnerAndConstraintName is null for the first row of each
                                // table, so the first constraint keeps position 1. Each later
                                // change of constraint name restarts the numbering at 1.
                                if(lastOwnerAndConstraintName != null)
                                { 
                                    if(lastOwnerAndConstraintName != _cnstrName)
                                    {
                                        startPosition = 1;
                                    }
                                }
                                cnstrBase.FillCommonConstraintAttrs(reader, false, startPosition, true, true);
                                startPosition ++;
                                lastOwnerAndConstraintName = _cnstrName;                                                  
                            }
                        }


                    }
                    // Every table passed in is marked as fetched. This includes tables that were
                    // left out of the query because they had no constraints yet.
                    foreach(TableViewBase oView in tbls.Values)
                    {
                        oView.m_fetchedInformation.ConstraintColumns = true;
                    }
                }
                catch(OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if(reader != null)
                        reader.Dispose();
                }
            }
        }
        #endregion

        #region  FK SIDE FOR REFERENCED CONSTRAINT FETCHING
        /// <summary>
        /// FetchAndFillReferencedColsForForeignKeyInBatch fetches and fills
        /// info for foreign keys referencing any of the tables of type TableViewBase
        /// in input objects - Hashtable or TableViewBase
        /// </summary>
        /// <param name="tbls"></param>
        /// <param name="conn"></param>
        /// <param name="useOnlySchemas"></param>
        /// <param name="typeOfObject"></param>
        internal static void FetchAndFillReferencedColsForForeignKeyInBatch(Hashtable tbls, Connection conn, bool useOnlySchemas, SchemaObjectType typeOfObject)
        {
            Hashtable ownerSchemaTableOrViewHt = new Hashtable(20);
            foreach(TableViewBase _fetchTbl in tbls.Values)
            {
                // Only tables with at least one ForeignKey constraint are queried. A table that
                // has unique or check constraints but no foreign key adds nothing to the batch.
                if((_fetchTbl.m_constraints != null && _fetchTbl.m_constraints.Count > 0))
                {//If the fk constraints are fetched then fetch columns using the fetched table object info.
                    bool _found = false;
                    foreach(ConstraintBase cb in  _fetchTbl.m_constraints)
                    {
                        if(cb.Type == ConstraintType.ForeignKey)
                        { _found = true; break; }
                    }
                    if(_found)
                    {
                        if(!ownerSchemaTableOrViewHt.ContainsKey(_fetchTbl.m_ownerSchema))
                        {
                            ownerSchemaTableOrViewHt[_fetchTbl.m_ownerSchema] = new ArrayList(20);
                        }

                        ((ArrayList)ownerSchemaTableOrViewHt[_fetchTbl.m_ownerSchema]).Add(_fetchTbl.m_name);
                    }
                }
            }

            if(ownerSchemaTableOrViewHt.Count > 0)
            {
                //Form the sql query.
                StringBuilder whereclause = new StringBuilder(256);
                ArrayList paramlist = new ArrayList(20);
                // The where-clause binds come first here, followed by the constraint type and TYPE
                // parameters.
                Utils.completeBatchWhereClause(whereclause, "CON.OWNER", "CON.TABLE_NAME", ownerSchemaTableOrViewHt, paramlist, useOnlySchemas);
                paramlist.Add(new OracleParameter("RCONSTRAINTTYPE", OracleDbType.Varchar2, "R", ParameterDirection.Input));
                paramlist.Add(new OracleParameter("PCONSTRAINTTYPE", OracleDbType.Varchar2, "P", ParameterDirection.Input));
                paramlist.Add(new OracleParameter("UCONSTRAINTTYPE", OracleDbType.Varchar2, "U", ParameterDirection.Input));
                paramlist.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(typeOfObject), ParameterDirection.Input));
                OracleDataReader reader = null;
                try
                {//Fetch the Referenced columns from constraints from other tables.
                    reader = Utils.Execute(conn, FOREIGNKEYREFERENCEDINFOBATCH.Replace("<WHERECLAUSEMARKER>", whereclause.ToString()),  
                        paramlist, true, false, null);

                    int startPosition = 1;
                    string lastOwner = string.Empty;
                    string lastTableName = string.Empty;
                    string lastOwnerAndConstraintName = string.Empty;

                    ConstraintCollection constraints = null;

                    while(reader.Read())
                    {
                        object objTableName = reader["TABLE_NAME"];
                        object objOwner = reader["CONSTRAINT_OWNER"];
                        object objCnstrName = reader["CONSTRAINT_NAME"];
                        if(objOwner is DBNull || objTableName is DBNull || objCnstrName is DBNull)
                            continue;

                        string _tblName = objTableName as string;
                        string _cnstrName = objCnstrName as string;
                        string _tblOwner = objOwner as string;

                        // The same rule as the constraint-column batch applies: the rows are
                        // ordered by constraint owner and table, so a change in either switches to
                        // another table's constraint collection.
                        if(lastOwner != _tblOwner || lastTableName != _tblName)
                        {
                            TableViewBase objTableOrView = tbls[String.Format("{0}.{1}", _tblOwner, _tblName)] as TableViewBase;
                            lastOwner = _tblOwner;
                            lastTableName = _tblName;
                            startPosition = 1;
                            lastOwnerAndConstraintName = string.Empty;
                            if(objTableOrView == null)
                                continue;
                            // A table without a constraint collection sets this to null, and its
                            // rows are skipped.
                            constraints = objTableOrView.m_constraints;
                        }

                        if(constraints != null)
                        {
                            ForeignKeyConstraint fkey = constraints[OmoObject.AddQuotes(_cnstrName)] as ForeignKeyConstraint;
                            if(fkey != null)
                            {
                                // lastOwnerAndConstraintName starts each table as an empty string,
                                // not null, so the first foreign key of every table also gets its
                                // referenced-column list cleared before it is filled.
                                if(lastOwnerAndConstraintName != null)
                                {
                                    if(lastOwnerAndConstraintName != _cnstrName)
                                    {
                                        startPosition = 1;
                                        fkey.ClearColumnListRef();
                                    }
                                }

                                // The state is NotInDatabase only while FillReferencedColumnInfo
                                // runs. If that call throws, the key is left NotInDatabase.
                                fkey.m_state = ObjectState.NotInDatabase;
                                fkey.FillReferencedColumnInfo(reader, startPosition);
                                fkey.m_state = ObjectState.InDatabase;

                                startPosition ++;
                                lastOwnerAndConstraintName = _cnstrName;
                            }
                        }
                    }
                    foreach(TableViewBase oView in tbls.Values)
                    {
                        // Every table passed in is marked, including those without foreign keys
                        // that were not queried.
                        oView.m_fetchedInformation.RefForeignKeyColumns = true;
                    }
                }
                catch(OracleException e)
                {
                    throw new OmoException(e);
                }
                finally
                {
                    if(reader != null)
                        reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Fetches and fills the referenced column details for foreign key constraints
        /// </summary>
        internal virtual void FetchAndFillReferencedColsForForeignKey()
        {
            if(m_state != ObjectState.InDatabase || this.m_fetchedInformation.RefForeignKeyColumns == true)
                return;
            OracleDataReader reader = null;

            //to avoid leak if exception occurs
            OracleParameter oracleParameter1 = null;
            OracleParameter oracleParameter2 = null;
            
            try
            {
                ArrayList paramlist = new ArrayList();
                oracleParameter1 = new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input);
                oracleParameter2 = new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input);
                paramlist.Add(oracleParameter1);
                paramlist.Add(oracleParameter2);
                paramlist.Add(new OracleParameter("RCONSTRAINTTYPE", OracleDbType.Varchar2, "R", ParameterDirection.Input));
                paramlist.Add(new OracleParameter("PCONSTRAINTTYPE", OracleDbType.Varchar2, "P", ParameterDirection.Input));
                paramlist.Add(new OracleParameter("UCONSTRAINTTYPE", OracleDbType.Varchar2, "U", ParameterDirection.Input));

                int startPosition = 1;
                string lastOwnerAndConstraintName = null;
                reader = Utils.Execute(m_conn, 
                    FOREIGNKEYREFERENCEDINFO, paramlist, true, false, null);
                while(reader.Read())
                {
                    object objCnstrName = reader["CONSTRAINT_NAME"];
                    if(objCnstrName is DBNull)
                        continue;
                    
                    string _cnstrName = objCnstrName as string;

                    // The constraint is looked up under its quoted name. Rows for constraints that
                    // are not foreign keys in m_constraints are skipped.
                    ForeignKeyConstraint fkey = m_constraints["\"" + _cnstrName + "\""] as ForeignKeyConstraint;
                    if(fkey != null)
                    {
                        if(lastOwnerAndConstraintName != null)
                        { 
                            if(lastOwnerAndConstraintName != _cnstrName)
                            {
                                startPosition = 1;
                                fkey.ClearColumnListRef();
                            }
                        }
                        else
                        { //It means its the first time 
                            fkey.ClearColumnListRef();
                        }
                        fkey.m_state=ObjectState.NotInDatabase;
                        fkey.FillReferencedColumnInfo(reader, startPosition);
                        fkey.m_state=ObjectState.InDatabase;
                        fkey.m_internalState = InternalObjectState.Database;
                        startPosition ++;
                        lastOwnerAndConstraintName = _cnstrName;
                        // The flag is set only when at least one row matched a foreign key. A
                        // table without any queries again on each call.
                        m_fetchedInformation.RefForeignKeyColumns = true;
                    }
                }
            }
            catch(OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if(reader != null)
                    reader.Dispose();

                if(oracleParameter1 != null)
                {
                    oracleParameter1.Dispose();
                }

                if(oracleParameter2 != null)
                {
                    oracleParameter2.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// This is a hook for derived classes. DoRefresh calls it after the children are marked
        /// unfetched.
        /// </summary>
        protected virtual void FetchBasicPropertiesTableView()
        {
        }

        internal void PreInitialize()
        {
            // Columns are set to NotInDatabase and New before the fetch, so the fill code can
            // write their properties.
            if(this.m_columns != null)
                this.m_columns.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.New);
        }

        /// <summary>
        /// This marks the object initialized and registers each column for changes.
        /// </summary>
        internal void PostInitialize()
        {
            // Columns are registered for changes only after loading, so the fill itself raises no
            // change notifications.
            this.m_isInitialized = true;
            if(this.m_columns != null)
            {
               foreach(Column clm in this.m_columns)
               {
                   clm.RegisterForChanges();
               }
            }
        }

        /// <summary>
        /// After a refresh, columns register for changes again. The initialized flag is left
        /// untouched.
        /// </summary>
        internal virtual void PostRefresh()
        {
            if(this.m_columns != null)
            {
               foreach(Column clm in this.m_columns)
               {
                   clm.RegisterForChanges();
               }
            }
        }

        /// <summary>
        /// Commits pending edits and resets every child collection before a refresh.
        /// </summary>
        internal void PreRefresh()
        { //Commit any changes done through the indexed property
          //OWDataSetConstraintsEditor
            CommitEdit();

            // Every child goes to NotInDatabase and New, so the refresh can overwrite properties
            // that are read-only for objects in the database.
            if(this.m_columns != null)
                this.m_columns.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.New);
            if(this.m_constraints != null)
                this.m_constraints.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.New);
            if(this.m_refConstraints != null)
                this.m_refConstraints.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.New);
            if(this.m_indexes != null)
                this.m_indexes.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.New);
            if(this.m_triggers != null)
                this.m_triggers.ChangeStatesAllObjects(ObjectState.NotInDatabase, InternalObjectState.New);
        }

        /// <summary>
        /// Refreshes constraints, ref constraints, indexes and triggers for many objects with four
        /// batch queries.
        /// </summary>
        internal static void RefreshCollections(Hashtable tables, Connection con, bool forTable, bool useSchemasOnly)
        {
            // An empty batch sends no query.
            if(tables.Count == 0)
                return;
            int fkeyColumnNumSize=0, uniqueColumnNumSize=0, primColumnNumSize=0, checkCnstrColumnNumSize=0;
            OracleDataReader reader = null;
            TableViewBase fillObjTableOrView = null;
            

            // All collections are created and marked Dropped before the first query, so each of
            // the four queries that follow can restore whatever it finds.
            foreach(TableViewBase objTableOrView in tables.Values)
            {
                fillObjTableOrView = objTableOrView;
                fillObjTableOrView.InstantiateCollections(RequiredCollection.All);
                fillObjTableOrView.PreFillCollection(RequiredCollection.All);
            }
            
            //Speed up the search by caching the found objects into a hash table.
            Hashtable tableNames = new Hashtable();


            string whereClauseDataString = string.Empty;
            fillObjTableOrView = null;
            reader = null;
            whereClauseDataString = string.Empty;          
            // One TYPE parameter object is built here and added to the parameter list of every
            // query in this method. Its value is TABLE or VIEW, chosen once from forTable.
            OracleParameter oraTypeTab = new OracleParameter("TYPE", OracleDbType.Varchar2, ParameterDirection.Input);
            if(forTable)
                oraTypeTab.Value = "TABLE";
            else
                oraTypeTab.Value = "VIEW";

            // The 8i text returns NULL for INVALID, VIEW_RELATED and the index owner and name,
            // which later versions read from ALL_CONSTRAINTS.
            if(con.DBVersion > DatabaseVersion.Ora8i)
            {
                whereClauseDataString = @"SELECT
      BATCH.TABLE_NAME AS TABLE_NAME,
      BATCH.OWNER AS OWNER,
      BATCH.OWNER AS CONSTRAINT_OWNER,
      BATCH.CONSTRAINT_TYPE AS CONSTRAINT_TYPE, 
      BATCH.CONSTRAINT_NAME AS CONSTRAINT_NAME, 
      BATCH.STATUS AS STATUS, 
      BATCH.DEFERRABLE AS DEFERRABLE, 
      BATCH.DEFERRED AS DEFERRED, 
      BATCH.VALIDATED AS VALIDATED, 
      BATCH.GENERATED AS GENERATED, 
      BATCH.INVALID AS INVALID, 
      BATCH.VIEW_RELATED AS VIEW_RELATED, 
      BATCH.SEARCH_CONDITION AS SEARCH_CONDITION, 
      BATCH.INDEX_OWNER AS INDEX_OWNER,
      BATCH.INDEX_NAME AS INDEX_NAME,
      BATCH.R_OWNER,
      BATCH.R_CONSTRAINT_NAME,
      BATCH.DELETE_RULE
      FROM ALL_CONSTRAINTS BATCH, ALL_OBJECTS AO
      WHERE <WHERECLAUSE>
      AND (BATCH.CONSTRAINT_TYPE = :UCONSTRAINTTYPE 
      OR BATCH.CONSTRAINT_TYPE = :PCONSTRAINTTYPE 
      OR BATCH.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
      OR BATCH.CONSTRAINT_TYPE = :RCONSTRAINTTYPE)
      AND BATCH.TABLE_NAME = AO.OBJECT_NAME
      AND BATCH.OWNER = AO.OWNER
      AND AO.OBJECT_TYPE = :TYPE";
            }
            else
            {
                whereClauseDataString = @"SELECT
      BATCH.TABLE_NAME AS TABLE_NAME,
      BATCH.OWNER AS OWNER,
      BATCH.OWNER AS CONSTRAINT_OWNER,
      BATCH.CONSTRAINT_TYPE AS CONSTRAINT_TYPE, 
      BATCH.CONSTRAINT_NAME AS CONSTRAINT_NAME, 
      BATCH.STATUS AS STATUS, 
      BATCH.DEFERRABLE AS DEFERRABLE, 
      BATCH.DEFERRED AS DEFERRED, 
      BATCH.VALIDATED AS VALIDATED, 
      BATCH.GENERATED AS GENERATED, 
      NULL AS INVALID, 
      NULL AS VIEW_RELATED, 
      BATCH.SEARCH_CONDITION AS SEARCH_CONDITION, 
      NULL AS INDEX_OWNER,
      NULL AS INDEX_NAME,
      BATCH.R_OWNER,
      BATCH.R_CONSTRAINT_NAME,
      BATCH.DELETE_RULE
      FROM ALL_CONSTRAINTS BATCH, ALL_OBJECTS AO
      WHERE <WHERECLAUSE>
      AND (BATCH.CONSTRAINT_TYPE = :UCONSTRAINTTYPE 
      OR BATCH.CONSTRAINT_TYPE = :PCONSTRAINTTYPE 
      OR BATCH.CONSTRAINT_TYPE = :CCONSTRAINTTYPE
      OR BATCH.CONSTRAINT_TYPE = :RCONSTRAINTTYPE)
      AND BATCH.TABLE_NAME = AO.OBJECT_NAME
      AND BATCH.OWNER = AO.OWNER
      AND AO.OBJECT_TYPE = :TYPE";
            }
            

            //Constraints
            ArrayList paramlist = new ArrayList();
            


            paramlist.Add(new OracleParameter("UCONSTRAINTTYPE", OracleDbType.Varchar2, "U", ParameterDirection.Input));
            paramlist.Add(new OracleParameter("PCONSTRAINTTYPE", OracleDbType.Varchar2, "P", ParameterDirection.Input));
            paramlist.Add(new OracleParameter("CCONSTRAINTTYPE", OracleDbType.Varchar2, "C", ParameterDirection.Input));
            paramlist.Add(new OracleParameter("RCONSTRAINTTYPE", OracleDbType.Varchar2, "R", ParameterDirection.Input));
            paramlist.Add(oraTypeTab);

            // The arguments useObject true, useParent false, useTblOwner false and forTable true
            // filter on BATCH.TABLE_NAME and BATCH.OWNER even when views are refreshed.
            // ALL_CONSTRAINTS names the owning object in TABLE_NAME for both, and the :TYPE join
            // against ALL_OBJECTS separates tables from views.
            reader = ConstructAndExecuteQryTableView(con, whereClauseDataString, "<WHERECLAUSE>", tables, true, false, false, true, 
                paramlist, useSchemasOnly);
            while(reader.Read())
            {                
                // The constraint rows of all tables come in one reader. FindTableOrView routes
                // each row to the object that owns it.
                fillObjTableOrView = FindTableOrView(reader, tables, tableNames, true);

                if(fillObjTableOrView != null)
                {
                    object objConstraintType = reader["CONSTRAINT_TYPE"];
                    if(!(objConstraintType is DBNull))
                    {
                        string _constraintType = objConstraintType as string;
                        // The counters run across all tables of the batch and are never reset
                        // between them. Each Fill method receives the running count for its
                        // constraint type.
                        if(_constraintType == "U")
                        { //Means the constraint is Unique
                            uniqueColumnNumSize ++;
                            fillObjTableOrView.FillUniqueKey(reader, uniqueColumnNumSize);
                        }
                        else if(_constraintType == "P")
                        {//Means the constraint is primary
                            primColumnNumSize ++;
                            fillObjTableOrView.FillPrimaryKey(reader, primColumnNumSize);
                        }
                        else if(_constraintType == "C")
                        {//Means the constraint is Check
                            checkCnstrColumnNumSize ++;
                            fillObjTableOrView.FillCheckConstraint(reader, checkCnstrColumnNumSize);
                        }
                        else if(_constraintType == "R")
                        {//Means the constraint is ForeignKey
                            fkeyColumnNumSize ++;
                            fillObjTableOrView.FillForeignKey(reader, fkeyColumnNumSize);
                        }
                    }
                }
            }
            reader.Dispose();
            reader = null;
            fillObjTableOrView = null;
            // This is the ALL_REFS batch query as a single-line string. COLUMN_NAME is aliased as
            // CONSTRAINT_NAME, because ref constraints are keyed by the column they belong to, as
            // in the single-table query.
            whereClauseDataString = "SELECT\r\n      BATCH.TABLE_NAME AS TABLE_NAME,\r\n      BATCH.OWNER AS OWNER,\r\n      BATCH.OWNER AS CONSTRAINT_OWNER,\r\n      BATCH.COLUMN_NAME AS CONSTRAINT_NAME,\r\n      BATCH.WITH_ROWID AS WITH_ROWID, \r\n      BATCH.IS_SCOPED AS IS_SCOPED, \r\n      BATCH.SCOPE_TABLE_OWNER AS SCOPE_TABLE_OWNER, \r\n      BATCH.SCOPE_TABLE_NAME AS SCOPE_TABLE_NAME, \r\n      BATCH.OBJECT_ID_TYPE AS OBJECT_ID_TYPE, \r\n      BATCH.COLUMN_NAME AS COLUMN_NAME \r\n      FROM ALL_REFS BATCH, ALL_OBJECTS AO\r\n      WHERE <WHERECLAUSE>\r\n      AND BATCH.TABLE_NAME = AO.OBJECT_NAME\r\n      AND BATCH.OWNER = AO.OWNER\r\n      AND AO.OBJECT_TYPE = :TYPE";

            //REF Constraints
            paramlist = new ArrayList(20);
            // The ref query binds only TYPE, apart from what ConstructAndExecuteQryTableView
            // appends for the where clause.
            paramlist.Add(oraTypeTab);
            reader = ConstructAndExecuteQryTableView(con, whereClauseDataString, "<WHERECLAUSE>", tables, true, false, false, true, paramlist,
                useSchemasOnly);
            while(reader.Read())
            {                

                fillObjTableOrView = FindTableOrView(reader, tables, tableNames, true);

                if(fillObjTableOrView != null)
                {
                    fillObjTableOrView.FillRefCnstr(reader);
                }
            }
            reader.Dispose();

            reader = null;
            fillObjTableOrView = null;
            whereClauseDataString = string.Empty;
            paramlist = new ArrayList();
            // DROPPED is bound only when the query text references it, which happens for DBVersion
            // 100 and above.
            if(con.DBVersion >= DatabaseVersion.Ora10g)
            {
                whereClauseDataString = @"SELECT
      BATCH.OWNER AS INDEX_OWNER, 
      BATCH.INDEX_NAME AS INDEX_NAME, 
      BATCH.INDEX_TYPE AS INDEX_TYPE, 
      BATCH.TABLE_OWNER AS OWNER, 
      BATCH.TABLE_NAME AS TABLE_NAME, 
      BATCH.TABLE_TYPE AS TABLE_TYPE, 
      BATCH.UNIQUENESS AS UNIQUENESS, 
      BATCH.COMPRESSION AS COMPRESSION, 
      BATCH.TABLESPACE_NAME AS TABLESPACE_NAME, 
      BATCH.PARTITIONED AS PARTITIONED, 
      BATCH.DOMIDX_STATUS AS DOMIDX_STATUS, 
      BATCH.DOMIDX_OPSTATUS AS DOMIDX_OPSTATUS, 
      BATCH.FUNCIDX_STATUS AS FUNCIDX_STATUS, 
      COLS.COLUMN_NAME AS COLUMN_NAME, 
      COLS.COLUMN_POSITION AS COLUMN_POSITION, 
      COLS.DESCEND AS DESCEND, 
      EXPS.COLUMN_EXPRESSION AS COLUMN_EXPRESSION,
      BATCH.PCT_THRESHOLD AS PCT_THRESHOLD,
      BATCH.INCLUDE_COLUMN AS INCLUDE_COLUMN 
      FROM ALL_INDEXES BATCH, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS, ALL_OBJECTS AO
			WHERE BATCH.OWNER = COLS.INDEX_OWNER(+)
      AND BATCH.INDEX_NAME = COLS.INDEX_NAME(+)
      AND BATCH.TABLE_OWNER = COLS.TABLE_OWNER(+)
      AND BATCH.TABLE_NAME = COLS.TABLE_NAME(+)
      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+) 
      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
      AND <WHERECLAUSE>
      AND BATCH.DROPPED = :DROPPED
      AND BATCH.TABLE_NAME = AO.OBJECT_NAME
      AND BATCH.TABLE_OWNER = AO.OWNER
      AND AO.OBJECT_TYPE = :TYPE";
             // Added only to the DBVersion 100 text, which filters on BATCH.DROPPED.
             paramlist.Add(new OracleParameter("DROPPED", OracleDbType.Varchar2, "NO", ParameterDirection.Input));
            }
            else
            {
                whereClauseDataString = @"SELECT
      BATCH.OWNER AS INDEX_OWNER, 
      BATCH.INDEX_NAME AS INDEX_NAME, 
      BATCH.INDEX_TYPE AS INDEX_TYPE, 
      BATCH.TABLE_OWNER AS OWNER, 
      BATCH.TABLE_NAME AS TABLE_NAME, 
      BATCH.TABLE_TYPE AS TABLE_TYPE, 
      BATCH.UNIQUENESS AS UNIQUENESS, 
      BATCH.COMPRESSION AS COMPRESSION, 
      BATCH.TABLESPACE_NAME AS TABLESPACE_NAME, 
      BATCH.PARTITIONED AS PARTITIONED, 
      BATCH.DOMIDX_STATUS AS DOMIDX_STATUS, 
      BATCH.DOMIDX_OPSTATUS AS DOMIDX_OPSTATUS, 
      BATCH.FUNCIDX_STATUS AS FUNCIDX_STATUS, 
      COLS.COLUMN_NAME AS COLUMN_NAME, 
      COLS.COLUMN_POSITION AS COLUMN_POSITION, 
      COLS.DESCEND AS DESCEND, 
      EXPS.COLUMN_EXPRESSION AS COLUMN_EXPRESSION,
      BATCH.PCT_THRESHOLD AS PCT_THRESHOLD,
      BATCH.INCLUDE_COLUMN AS INCLUDE_COLUMN  
      FROM ALL_INDEXES BATCH, ALL_IND_COLUMNS COLS, ALL_IND_EXPRESSIONS EXPS, ALL_OBJECTS AO
			WHERE BATCH.OWNER = COLS.INDEX_OWNER(+)
      AND BATCH.INDEX_NAME = COLS.INDEX_NAME(+)
      AND BATCH.TABLE_OWNER = COLS.TABLE_OWNER(+)
      AND BATCH.TABLE_NAME = COLS.TABLE_NAME(+)
      AND COLS.INDEX_OWNER = EXPS.INDEX_OWNER(+) 
      AND COLS.INDEX_NAME = EXPS.INDEX_NAME(+)
      AND COLS.TABLE_OWNER = EXPS.TABLE_OWNER(+)
      AND COLS.TABLE_NAME = EXPS.TABLE_NAME(+)
      AND COLS.COLUMN_POSITION = EXPS.COLUMN_POSITION(+)
      AND <WHERECLAUSE>
      AND BATCH.TABLE_NAME = AO.OBJECT_NAME
      AND BATCH.TABLE_OWNER = AO.OWNER
      AND AO.OBJECT_TYPE = :TYPE";
            }
            
            paramlist.Add(oraTypeTab);
            
            // useTblOwner true filters indexes on BATCH.TABLE_OWNER. The query aliases TABLE_OWNER
            // as OWNER, so rows are matched to the table's owner rather than to the index owner.
            reader = ConstructAndExecuteQryTableView(con, whereClauseDataString, "<WHERECLAUSE>", tables, true, false, true, true, paramlist, useSchemasOnly);

            while(reader.Read())
            {
                fillObjTableOrView = FindTableOrView(reader, tables, tableNames, true);

                if(fillObjTableOrView != null)
                {
                    fillObjTableOrView.FillIndex(reader);
                }
            }
            reader.Dispose();
            reader = null;
            fillObjTableOrView = null;         

            //Dml Triggers
            whereClauseDataString = @"SELECT
      OBJ.CREATED AS CREATED, 
      OBJ.LAST_DDL_TIME AS LAST_DDL_TIME,
      OBJ.STATUS AS STATUS,
      BATCH.OWNER AS TRIGGER_OWNER,
      BATCH.TRIGGER_NAME AS TRIGGER_NAME, 
      BATCH.TRIGGER_TYPE AS TRIGGER_TYPE, 
      BATCH.TRIGGERING_EVENT AS TRIGGERING_EVENT, 
      BATCH.TABLE_OWNER AS OWNER, 
      BATCH.BASE_OBJECT_TYPE AS BASE_OBJECT_TYPE, 
      BATCH.TABLE_NAME AS TABLE_NAME, 
      BATCH.STATUS AS ISENABLED, 
      BATCH.ACTION_TYPE AS ACTION_TYPE
      FROM ALL_OBJECTS OBJ, ALL_TRIGGERS BATCH, ALL_OBJECTS AO
      WHERE <WHERECLAUSE>
      AND BATCH.OWNER = OBJ.OWNER 
      AND BATCH.TRIGGER_NAME = OBJ.OBJECT_NAME
      AND OBJ.OBJECT_TYPE = :OBJECTTYPE
      AND BATCH.TABLE_NAME = AO.OBJECT_NAME
      AND BATCH.TABLE_OWNER = AO.OWNER
      AND AO.OBJECT_TYPE = :TYPE";

            paramlist = new ArrayList();
            paramlist.Add(new OracleParameter("OBJECTTYPE", OracleDbType.Varchar2, "TRIGGER", ParameterDirection.Input));         
            paramlist.Add(oraTypeTab);

            // Triggers are also filtered and matched on the owner of the table. BATCH.TABLE_OWNER
            // is aliased as OWNER for FindTableOrView.
            reader = ConstructAndExecuteQryTableView(con, whereClauseDataString, "<WHERECLAUSE>", tables, true, false, true, true, paramlist,
                useSchemasOnly);

            // The filled triggers are collected under "OWNER.NAME" so that their bodies and source
            // text can be fetched in one further batch.
            Hashtable triggers = new Hashtable(10);
            DMLTrigger trgFilled;
            while(reader.Read())
            {                
                fillObjTableOrView = FindTableOrView(reader, tables, tableNames, true);

                if(fillObjTableOrView != null)
                {
                    fillObjTableOrView.FillTrigger(reader, out trgFilled);
                    triggers[String.Format("{0}.{1}", trgFilled.m_ownerSchema, trgFilled.m_name)] = trgFilled;
                }
            }
            // The source fetch for the collected triggers runs while the trigger reader is still
            // open. The reader is disposed afterwards.
            if(triggers.Count > 0)
                TriggerBase.FetchBodyAndSourceFromDB(triggers, con, forTable, useSchemasOnly);

            reader.Dispose();
            reader = null;
            fillObjTableOrView = null;

            // The sweep, the fetched flags and the name-list rebuild run per object only after all
            // four queries. An exception in any query leaves every object with children still
            // marked Dropped.
            foreach(TableViewBase objTableOrView in tables.Values)
            {
                fillObjTableOrView = objTableOrView;
                // PostFillCollection sweeps before the snapshots are rebuilt, so the snapshots
                // hold only objects the catalog returned.
                fillObjTableOrView.PostFillCollection(RequiredCollection.All);
                fillObjTableOrView.m_fetchedInformation.Indexes = true;
                fillObjTableOrView.m_fetchedInformation.Constraints = true;
                fillObjTableOrView.PopulateConstraintNames();
                fillObjTableOrView.PopulateIndexNames();
                fillObjTableOrView.PopulateTriggerNames();
                fillObjTableOrView.m_fetchedInformation.Triggers = true;
            }      
        }

        /// <summary>
        /// Constructs the appropriate where clause for the query and executes it to fetch
        /// appropriate information.
        /// </summary>
        internal static OracleDataReader ConstructAndExecuteQryTableView(Connection con, string query, string stringToReplace, Hashtable tables, bool useObject, bool useParent, 
            bool useTblOwner, bool forTable, ArrayList paramList, bool useOnlySchemasForFetching)
        {
            StringBuilder whereClause = new StringBuilder();
            TableViewBase fillObjTableOrView = null;
            string[] fillObjName = null;
            string nameSeparator = ".";
            char[] sepChar = nameSeparator.ToCharArray();
            string tableNameCS = string.Empty, ownerCS = string.Empty;

            bool useTableOrViewObject = true;

            // The flag combination chooses which catalog columns the where clause filters on.
            // Plain tables use BATCH.TABLE_NAME, views BATCH.VIEW_NAME, nested-table and varray
            // queries BATCH.PARENT_TABLE_NAME, and with useTblOwner the owner filter moves to
            // BATCH.TABLE_OWNER.
            if(useObject && forTable == true && useParent ==false && useTblOwner == false)
            {
                tableNameCS = "BATCH.TABLE_NAME";
                ownerCS = "BATCH.OWNER";
            }
            else if(useObject && forTable == false && useParent ==false && useTblOwner == false)
            {
                tableNameCS = "BATCH.VIEW_NAME";
                ownerCS = "BATCH.OWNER";
            }
            else if(useObject == false && forTable == true && useParent ==false && useTblOwner == false)
            {
                tableNameCS = "BATCH.TABLE_NAME ";

                ownerCS = "BATCH.OWNER";
                useTableOrViewObject = false;
            }
            else if(useObject == false && forTable == false && useParent ==false && useTblOwner == false)
            {
                tableNameCS = "BATCH.VIEW_NAME";

                ownerCS = "BATCH.OWNER";
                useTableOrViewObject = false;
            }
            else if(useObject && useParent == true && useTblOwner == false)
            {
                tableNameCS = "BATCH.PARENT_TABLE_NAME";
                ownerCS = "BATCH.OWNER";
            }
            else if(useObject == false && useParent == true && useTblOwner == false)
            {
                tableNameCS = "BATCH.PARENT_TABLE_NAME";

                ownerCS = "BATCH.OWNER";
                useTableOrViewObject = false;
            }
            else if(useObject)
            {
                // useTblOwner is honoured only when useObject and forTable are true and useParent
                // is false. The index and trigger batches rely on this, because an index or
                // trigger owner can differ from the owner of its table.
                if(forTable == true && useParent == false)
                {
                    if(useTblOwner == true)
                    {
                        tableNameCS = "BATCH.TABLE_NAME";
                        ownerCS = "BATCH.TABLE_OWNER";
                    }
                }
            }

            if(paramList == null)
                paramList = new ArrayList(10);
            Hashtable ownerSchemaTableOrViewHt = new Hashtable(20);

            OracleDataReader reader = null;
            // With useObject, the Hashtable values are TableViewBase objects. Otherwise they are
            // "OWNER.NAME" strings split on the dot, so "HR.EMP" gives owner HR and name EMP.
            foreach(DictionaryEntry de in tables)
            {
                if(useObject)
                {
                    fillObjTableOrView = de.Value as TableViewBase;
                }
                else
                {
                    fillObjName = (de.Value as string).Split(sepChar);
                }

                if(useTableOrViewObject == true)
                {
                    // Names are grouped per owner before the where clause is built, so three
                    // tables of HR and one of SCOTT give two owner groups.
                    if(!ownerSchemaTableOrViewHt.ContainsKey(fillObjTableOrView.m_ownerSchema))
                    {
                        ownerSchemaTableOrViewHt[fillObjTableOrView.m_ownerSchema] = new ArrayList(20); 
                    }

                    ((ArrayList)ownerSchemaTableOrViewHt[fillObjTableOrView.m_ownerSchema]).Add(fillObjTableOrView.m_name);
                }
                else
                {
                    if(!ownerSchemaTableOrViewHt.ContainsKey(fillObjName[0]))
                    {
                        ownerSchemaTableOrViewHt[fillObjName[0]] = new ArrayList(20);
                    }
                    ((ArrayList)ownerSchemaTableOrViewHt[fillObjName[0]]).Add(fillObjName[1]);
                    
                }
            }
            // completeBatchWhereClause writes the where-clause text and appends its bind
            // parameters to paramList. A caller that passes its own list therefore gets it back
            // extended.
            Utils.completeBatchWhereClause(whereClause, ownerCS, tableNameCS, ownerSchemaTableOrViewHt, paramList, useOnlySchemasForFetching);
            // Only the first occurrence of stringToReplace matters in practice, because every
            // query here contains its placeholder once. Different placeholders let two queries
            // share one paramlist.
            string formedQuery = query.Replace(stringToReplace, whereClause.ToString()); 
            reader = null;
            reader = Utils.Execute(con, formedQuery, paramList, true, false, null);
            return reader;

        }

        /// <summary>
        /// Finds the appropriate object in the table list based on the reader info.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="tables"></param>
        /// <param name="tableNames"></param>
        /// <returns></returns>
        internal static TableViewBase FindTableOrView(OracleDataReader reader, Hashtable tables, Hashtable tableNames, bool forTable)
        {
            TableViewBase objTableOrView = null;
            string tableName = string.Empty, owner = string.Empty;
            
            // Both branches read the same columns, so forTable has no effect here. Every query
            // whose rows are passed to this method must alias the object name as TABLE_NAME and
            // the owner as OWNER. The index and trigger batch queries meet this by aliasing
            // TABLE_OWNER AS OWNER.
            object objTableName = forTable?reader["TABLE_NAME"]:reader["TABLE_NAME"];
            tableName = objTableName as string;
            object objOwner = forTable?reader["OWNER"]:reader["OWNER"];
            owner = objOwner as string;
            //If the table/view object has already been found then return it.
            if( tableNames.Count != 0 && tableNames.ContainsKey(owner + "." + tableName))
            {
                objTableOrView = (TableViewBase) tableNames[owner + "." + tableName];
                return objTableOrView;
            }
            else
            {//Locate the object and cache it in tableNames for future queries.
                // Rows for objects not in tables, such as other tables of a schema fetched with
                // schema-only where clauses, return null and are skipped by the callers.
                objTableOrView = tables[owner + "." + tableName] as TableViewBase;
                if(objTableOrView != null)
                    tableNames[objTableOrView.OwnerSchemaName + "." + objTableOrView.Name] = objTableOrView;
                return objTableOrView;
            }

        }

        #region NestedSubTble/SubstitutableCol/ObjectTypeCol/XmlTypeCol/RefCol Fetching
        /// <summary>
        /// Fetches and fills the nested subtable, varray and substitutable
        /// attributes for the columns of the table/view.
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="con"></param>
        /// <param name="forTable"></param>
        internal static void ExtenedColumnPropertiesBatch(Connection con, Hashtable tables, 
            Hashtable tableviewNames, bool forTable, 
            bool existObjCols, bool useSchemas)
        {
            TableViewBase objTableOrView = null;
            OracleDataReader reader = null;
            /* Observe the query. We try to fetch all the information about the
            * nested subtable or varray columns and also the substitutable
            * information on the columns. If at all there is no information about them,
            * then it indicates that the column is a normal column and is not an
            * 'Extended' column. So we do not even fetch those columns afterwards
            */
            string formedQuery = string.Empty;
            try
            {
                ArrayList paramlist = new ArrayList(20);
                // TYPE restricts the ALL_OBJECTS join to tables or views, to match the batch.
                if(forTable)
                    paramlist.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(SchemaObjectType.Table), ParameterDirection.Input));
                else
                    paramlist.Add(new OracleParameter("TYPE", OracleDbType.Varchar2, Utils.GetSchemaObjectType(SchemaObjectType.View), ParameterDirection.Input));

                // Nested-table and varray details are queried only when the caller reports object
                // columns.
                if(existObjCols)
                {                
                    if(con.DBVersion > DatabaseVersion.Ora9iR1)
                    {
                        formedQuery = @"SELECT 'NESTEDSUB' AS INFOTYPE,
        BATCH.OWNER AS OWNER,
        BATCH.PARENT_TABLE_NAME AS TABLE_NAME,
        BATCH.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(BATCH.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        TRIM(BATCH.ELEMENT_SUBSTITUTABLE) AS TCCOLSUBSTITUTABLE
        FROM ALL_NESTED_TABLES BATCH, ALL_OBJECTS AO
        WHERE <WHERECLAUSE1>
        AND BATCH.PARENT_TABLE_NAME = AO.OBJECT_NAME
        AND BATCH.OWNER = AO.OWNER
        AND AO.OBJECT_TYPE = :TYPE";
                    }
                    else
                    {   
                        formedQuery = @"SELECT 'NESTEDSUB' AS INFOTYPE,
        BATCH.OWNER AS OWNER,
        BATCH.PARENT_TABLE_NAME AS TABLE_NAME,
        BATCH.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(BATCH.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        NULL AS TCCOLSUBSTITUTABLE
        FROM ALL_NESTED_TABLES BATCH, ALL_OBJECTS AO
        WHERE <WHERECLAUSE1>
        AND BATCH.PARENT_TABLE_NAME = AO.OBJECT_NAME
        AND BATCH.OWNER = AO.OWNER
        AND AO.OBJECT_TYPE = :TYPE";
                    }

                    // useParent true filters on BATCH.PARENT_TABLE_NAME and BATCH.OWNER. Those
                    // queries alias PARENT_TABLE_NAME as TABLE_NAME for FindTableOrView.
                    reader = ConstructAndExecuteQryTableView(con, formedQuery, "<WHERECLAUSE1>", tables, true, true, false, forTable, 
                        paramlist, useSchemas); 
                    while(reader.Read())
                    {//The reader gets filled only if the column is a nested subtable/varray column
                        // Nested-table rows alias PARENT_TABLE_NAME as TABLE_NAME and OWNER as
                        // OWNER, as FindTableOrView requires.
                        objTableOrView = FindTableOrView(reader, tables, tableviewNames, forTable);
                        if(objTableOrView != null)
                            objTableOrView.FillExtendedPropertiesOfColumn(reader);
                    }

                    if(reader != null)
                    {
                        // Disposed before the varray query is sent, so only one batch reader is
                        // open at a time.
                        reader.Dispose();
                        reader = null;
                    }
                    formedQuery = string.Empty;
                    if(con.DBVersion > DatabaseVersion.Ora9iR1)
                    {
                        formedQuery = @"SELECT 'NESTEDSUB' AS INFOTYPE,
        BATCH.OWNER AS OWNER,
        BATCH.PARENT_TABLE_NAME AS TABLE_NAME,
        BATCH.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(BATCH.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        TRIM(BATCH.ELEMENT_SUBSTITUTABLE) AS TCCOLSUBSTITUTABLE
        FROM ALL_VARRAYS BATCH, ALL_OBJECTS AO
        WHERE <WHERECLAUSE2>
        AND BATCH.PARENT_TABLE_NAME = AO.OBJECT_NAME
        AND BATCH.OWNER = AO.OWNER
        AND AO.OBJECT_TYPE = :TYPE";
                    }
                    else
                    {   
                        formedQuery = @"SELECT 'NESTEDSUB' AS INFOTYPE,
        BATCH.OWNER AS OWNER,
        BATCH.PARENT_TABLE_NAME AS TABLE_NAME,
        BATCH.PARENT_TABLE_COLUMN AS TCCOLUMNNAME, 
        TRIM(BATCH.RETURN_TYPE) AS TCCOLNESTEDRETAS,
        NULL AS TCCOLSUBSTITUTABLE
        FROM ALL_VARRAYS BATCH, ALL_OBJECTS AO
        WHERE <WHERECLAUSE2>
        AND BATCH.PARENT_TABLE_NAME = AO.OBJECT_NAME
        AND BATCH.OWNER = AO.OWNER
        AND AO.OBJECT_TYPE = :TYPE";
                    }

                    // The varray query reuses paramlist. The where clause for it uses its own
                    // placeholder, WHERECLAUSE2.
                    reader = ConstructAndExecuteQryTableView(con, formedQuery, "<WHERECLAUSE2>", tables, true, true, false, forTable, 
                        paramlist, useSchemas); 
                    while(reader.Read())
                    {//The reader gets filled only if the column is a nested subtable/varray column
                        objTableOrView = null;
                        objTableOrView = FindTableOrView(reader, tables, tableviewNames, forTable);
                        if(objTableOrView != null)
                            objTableOrView.FillExtendedPropertiesOfColumn(reader);
                    }

                    if(reader != null)
                    {
                        reader.Dispose();
                        reader = null;
                    }
                }

            }
            catch(OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if(reader != null)
                    reader.Dispose();
            }
        }
        #endregion
        /// <summary>
        /// Post-processing work for batch updates after objects have been fetched from the database.
        /// Mainly involves finding out the objects in the passed hashtable that do not exist anymore
        /// in Oracle catalog and resetting their states properly(state=NotInDatabase; internalState=New)
        /// which results in requiring a "Create" for them if the application comes to know of their existence
        /// later.
        /// </summary>
        /// <param name="tables">Table or View objects which are batch updated and must exist in the DB at the
        /// time of call of this member</param>
        /// <param name="con">Connection to DB</param>
        /// <param name="refresh">Whether it's a refresh operation or an initialization one</param>
        /// <param name="forTable">Whether the batch was for a table or a view</param>
        /// <returns>false if any of the objects no longer exists in the database.</returns>
        internal static bool PostBatchUpdate(Connection con, Hashtable tables, bool refresh, bool forTable)
        {
            bool tableExists = true;
            //Use a separate hashtable for iterating over the dropped objects. Because
            //HandleBackendObjectDeletion removes the object from the schema, iterating
            //over the input hashtable at that point could invalidate the enumerator.
            Hashtable droppedTableObjectNames = new Hashtable();

            //Restore the state of all writeable information in the table object to InDatabase.
            foreach(DictionaryEntry de in tables)
            {
                TableViewBase objTableView = de.Value as TableViewBase;

                // A Dropped internal state marks a batch object the catalog did not return. Such
                // objects are set aside and handled after this loop.
                if(objTableView.m_internalState == InternalObjectState.Dropped)
                {
                    droppedTableObjectNames[de.Key] = de.Value;
                }
                else
                {
                    if(!refresh)
                    {
                        // A first load marks the object initialized. A refresh only re-registers
                        // its columns.
                        objTableView.PostInitialize();
                    }
                    else
                    {
                        objTableView.PostRefresh();
                    }
                                        
                    // Column removal runs after PostInitialize or PostRefresh, and removes columns
                    // the fetch did not restore.
                    objTableView.m_columns.RemoveObjects(InternalObjectState.Dropped, true);
                }
            }

            //At the end of batch, iterate over the dropped objects and reset them.
            foreach(TableViewBase objTableView in droppedTableObjectNames.Values)
            {
                if(objTableView.m_internalState == InternalObjectState.Dropped)
                {
                    // The object is set to New before HandleBackendObjectDeletion removes it from
                    // the schema and resets it.
                    objTableView.m_internalState = InternalObjectState.New;
                    objTableView.HandleBackendObjectDeletion(false, forTable);

                    // A single vanished object makes the whole batch return false.
                    tableExists = false;
                }
                else
                {
                    if(!refresh)
                    {
                        objTableView.PostInitialize();
                    }
                    else
                    {
                        objTableView.PostRefresh();
                    }

                    objTableView.m_columns.RemoveObjects(InternalObjectState.Dropped, true);
                }
            }
            return tableExists;
        }

        /// <summary>
        /// Issues a query to the Oracle Catalog and sets the state and internal state of found
        /// input objects to the state and internal state passed as arguments.
        /// </summary>
        /// <param name="objects">Table or View objects which will be queried for existence</param>
        /// <param name="con">Connection to DB</param>
        /// <param name="state">Public state flag</param>
        /// <param name="internalState">Internal state indicator</param>
        internal static void CheckObjectsExists(Hashtable objects, Connection con, ObjectState state, InternalObjectState internalState, bool forTable)
        {            
            // ALL_ALL_TABLES also lists object tables, so every table kind is checked.
            string whereClauseDataString = forTable?@"SELECT BATCH.OWNER AS OWNER, BATCH.TABLE_NAME AS TABLE_NAME FROM ALL_ALL_TABLES BATCH
      WHERE <WHERECLAUSE>":@"SELECT BATCH.OWNER AS OWNER, BATCH.VIEW_NAME AS TABLE_NAME FROM ALL_VIEWS BATCH
      WHERE <WHERECLAUSE>";
            
            Hashtable tableNames = new Hashtable();
            ArrayList paramlist = new ArrayList();

            OracleDataReader reader = ConstructAndExecuteQryTableView(con, whereClauseDataString, 
                "<WHERECLAUSE>", objects, true, false, false, forTable, paramlist, false);
            
            while(reader.Read())
            {                
                TableViewBase objTableOrView = FindTableOrView(reader, objects, tableNames, forTable);
                if(objTableOrView != null)
                {
                    // Only objects found in the catalog get the given states. Objects not found
                    // keep whatever state the caller set before.
                    objTableOrView.m_state = state;
                    objTableOrView.m_internalState = internalState;
                }
            }

            reader.Dispose();            
        }

        /// <summary>
        /// Change the state of this object to reflect that it has been removed from the backend.
        /// </summary>
        /// <param name="throwException"></param>
        /// <param name="forTable"></param>
        protected void HandleBackendObjectDeletion(bool throwException, bool forTable)
        {
            // The object leaves the schema cache and is reset before any exception is thrown. Even
            // when the exception is raised, the object is already usable as a new one.
            if(forTable)
                (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Table);
            else
                (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.View);

            this.ReInitialize();
            if(throwException)
            {
                // The message uses the internal owner and name, which ReInitialize leaves in
                // place.
                throw new OmoException(ErrRes.OBJECT_DELETED, new string[]{Utils.GetQualifiedName(null, this.InternalOwnerSchemaName, this.InternalName, false, true)});
            }
        }

        /// <summary>
        /// CopyTableViewData copies the table/view-specific data from a source object 
        /// to this table/view-specific object.  This method is
        /// implemented by the concrete derived classes by calling the
        /// CopyOmoObjData from their Copy implementations.
        /// </summary>
        /// <param name="src"></param>
        internal void CopyTableViewData(TableViewBase src, bool cloneConstituents)
        {
            // A null source is treated as an internal error. Nothing has been copied at that
            // point.
            if (src == null)
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }

            //Copy the attributes of the base class:
            CopyOmoObjData(src);

            //We have to iterate through here and put the columns' names
            //into the Columns Hashtable, etc.
            if( src.m_columns != null )
            {        
                // A missing collection is created with the source's owner and read-only setting.
                if (m_columns == null)
                {
                    //Instantiate the column collection and set the OwnerSchemaName
                    m_columns = new ColumnCollection(src.m_conn.PreserveCase);
                    m_columns.OwnerSchemaName = src.m_columns.OwnerSchemaName;
                    m_columns.ReadOnly = src.m_columns.IsReadOnly;
                }

                // Read-only is lifted for the copy and restored afterwards, so columns can be
                // added to a read-only collection.
                this.m_columns.BackupReadOnly();
                foreach(Column clm in src.m_columns)
                {
                    //If the column is already present in the columCollection , then just copy over; otherwise
                    //instantiate and add the column
                    Column existingColumn = m_columns["\"" + clm.m_name + "\""];
                    // An existing column with the same name keeps its identity and takes the
                    // source's attributes, so references held by callers remain valid.
                    if(existingColumn != null)
                    { //We don't want to spawn new ColumnObjects if we already have objects
                        //although we may have to override with attributes of source table 
                        if (cloneConstituents)
                        {
                            // A clone target must not already hold a column with this name. A
                            // collision is treated as an internal error.
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);    
                        }

                        // because we are copying to retain the  old state of column 
                        existingColumn.Copy(clm);                     
                    }
                    else
                    {
                        if (cloneConstituents)
                        {
                            // The cloned column's collection reference is cleared before Add, so
                            // the collection can attach it as its own.
                            Column newClm = clm.Clone();
                            newClm.m_collectionReference = null;
                            m_columns.Add(newClm);
                        }
                        else
                        {
                            // A column removed during the current edit session is reused if
                            // available. This makes CancelEdit bring back the same instance the
                            // caller held before.
                            Column col = m_columns.GetRemovedElement("\"" + clm.m_name  + "\"");                                                
                            if(col != null)
                            {
                                col.Copy(clm);
                                col.m_collectionReference = null;
                                m_columns.Add(col);
                            }
                            else
                            {
                                // Otherwise the source's own column object is moved into this
                                // collection. Both tables then refer to that instance.
                                clm.m_collectionReference = null;
                                m_columns.Add(clm);
                            }
                            
                        }
                    }
                }
                this.m_columns.RestoreReadOnly();
                //This call resets the removedElements list
                this.m_columns.DoNotTrackRemovedElements();
            }
            else
            {
                // A source without columns leaves this object without a column collection too.
                m_columns = null;
            }


            if(src.m_constraints != null)
            {
                //Instantiate the constraint collection and set the OwnerSchemaName
                if(m_constraints == null)                
                {
                    m_constraints = new ConstraintCollection(src.m_conn.PreserveCase);
                    m_constraints.OwnerSchemaName = src.m_constraints.OwnerSchemaName;
                }

                foreach(ConstraintBase clm in src.m_constraints)
                {
                    //If the Constraint is already present in the constraintCollection , then just copy over; otherwise
                    //instantiate and add the constraint
                    ConstraintBase existingConstraint = m_constraints["\"" + clm.m_name + "\""];
                    if(existingConstraint != null)
                    { //We don't want to spawn new cnstrObjects if we already have objects
                        //although we may have to override with attributes of source table 
                        if (cloneConstituents)
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);    
                        }                        

                        existingConstraint.Copy(clm);
                    }
                    else
                    {
                        if (cloneConstituents)
                        {
                            ConstraintBase newClm = clm.Clone();
                            newClm.m_collectionReference = null;
                            m_constraints.Add(newClm);
                        }
                        else
                        {
                            // Constraints removed during the edit session are reused in the same
                            // way as columns.
                            ConstraintBase cnstr = m_constraints.GetRemovedElement("\"" + clm.m_name  + "\"");                                                
                            if(cnstr != null)
                            {
                                cnstr.Copy(clm);
                                cnstr.m_collectionReference = null;
                                m_constraints.Add(cnstr);
                            }
                            else
                            {
                                clm.m_collectionReference = null;
                                m_constraints.Add(clm);
                            }                            
                        }
                    }
                }

                //This call resets the removedElements list
                this.m_constraints.DoNotTrackRemovedElements();

            }
            else
            {
                m_constraints = null;
            }

            if(src.m_refConstraints != null)
            {
                //Instantiate the refconstraint collection and set the OwnerSchemaName
                if(m_refConstraints == null)
                {
                    m_refConstraints = new ConstraintCollection(src.m_conn.PreserveCase);
                    m_refConstraints.OwnerSchemaName = src.m_refConstraints.OwnerSchemaName;
                }
                
                foreach(ConstraintBase clm in src.m_refConstraints)
                {
                    //If the Constraint is already present in the constraintCollection , then just copy over; otherwise
                    //instantiate and add the constraint
                    ConstraintBase existingConstraint = m_refConstraints["\"" + clm.m_name + "\""];
                    if(existingConstraint != null)
                    { //We don't want to spawn new cnstrObjects if we already have objects
                        //although we may have to override with attributes of source table 
                        if (cloneConstituents)
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);    
                        }

                        existingConstraint.Copy(clm);
                    }
                    else
                    {
                        if (cloneConstituents)
                        {
                            ConstraintBase newClm = clm.Clone();
                            newClm.m_collectionReference = null;
                            m_refConstraints.Add(newClm);
                        }
                        else
                        {

                            ConstraintBase cnstr = m_refConstraints.GetRemovedElement("\"" + clm.m_name  + "\"");                                                
                            if(cnstr != null)
                            {
                                cnstr.Copy(clm);
                                cnstr.m_collectionReference = null;
                                m_refConstraints.Add(cnstr);
                            }
                            else
                            {
                                clm.m_collectionReference = null;
                                m_refConstraints.Add(clm);
                            }
                        }
                    }
                }

                //This call resets the removedElements list
                this.m_refConstraints.DoNotTrackRemovedElements();
            }
            else
            {
                m_refConstraints = null;
            }

            if(src.m_indexes != null)
            {
                //Instantiate the index collection and set the OwnerSchemaName
                if(m_indexes == null)
                {
                    m_indexes = new IndexCollection(src.m_conn.PreserveCase);
                    m_indexes.OwnerSchemaName = src.m_indexes.OwnerSchemaName;
                }

                // Indexes are matched by owner and name, because index owners can differ from the
                // table's owner.
                foreach(Index _index in src.m_indexes)
                {
                    //If the Index is already present in the IndexCollection , then just copy over; otherwise
                    //instantiate and add the index
                    Index existingIndex = m_indexes["\"" + _index.m_ownerSchema + "\".\"" + _index.m_name + "\""];
                    if(existingIndex != null)
                    { //We don't want to spawn new index objects if we already have objects
                        //although we may have to override with attributes of source table 
                        if (cloneConstituents)
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);    
                        }

                        existingIndex.Copy(_index);
                    }
                    else
                    {
                        if (cloneConstituents)
                        {
                            Index newIndex = _index.Clone();
                            newIndex.m_collectionReference = null;
                            m_indexes.Add(newIndex);
                        }
                        else
                        {
                            Index index = m_indexes.GetRemovedElement("\"" + _index.m_ownerSchema + "\".\"" + _index.m_name  + "\"");                                                
                            if(index != null)
                            {
                                index.Copy(_index);
                                index.m_collectionReference = null;
                                m_indexes.Add(index);
                            }
                            else
                            {
                                _index.m_collectionReference = null;
                                m_indexes.Add(_index);
                            }
                        }
                    }

                }

                //This call resets the removedElements list
                this.m_indexes.DoNotTrackRemovedElements();

            }
            else
            {
                m_indexes = null;
            }

            if(src.m_triggers != null)
            {
                //Instantiate the trigger collection and set the OwnerSchemaName
                if(m_triggers == null)
                {
                    m_triggers = new DMLTriggerCollection(src.m_conn.PreserveCase);
                    m_triggers.OwnerSchemaName = src.m_triggers.OwnerSchemaName;
                }
                
                foreach(DMLTrigger trigger in src.m_triggers)
                {
                    //If the Trigger is already present in the TriggerCollection , then just copy over; otherwise
                    //instantiate and add the trigger
                    DMLTrigger existingTrigger = m_triggers["\"" + trigger.m_name + "\""];
                    if(existingTrigger != null)
                    { //We don't want to spawn new trigger objects if we already have objects
                        //although we may have to override with attributes of source table 
                        if (cloneConstituents)
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);    
                        }

                        existingTrigger.Copy(trigger);
                    }
                    else
                    {
                        if (cloneConstituents)
                        {
                            DMLTrigger newTrigger = trigger.Clone() as DMLTrigger;
                            newTrigger.m_collectionReference = null;
                            m_triggers.Add(newTrigger);
                        }
                        else
                        {
                            DMLTrigger trig = m_triggers.GetRemovedElement("\"" + trigger.m_name  + "\"");                                                
                            if(trig != null)
                            {
                                trig.Copy(trigger);
                                trig.m_collectionReference = null;
                                m_triggers.Add(trig);
                            }
                            else
                            {
                                trigger.m_collectionReference = null;
                                m_triggers.Add(trigger);
                            }                            
                        }
                    }
                }
                //This call resets the removedElements list
                this.m_triggers.DoNotTrackRemovedElements();
            }
            else
            {
                m_triggers = null;
            }

            if(src.m_alColumnNames != null)
            {
                // ArrayList.Clone copies the list but shares its OwnerAndName entries.
                this.m_alColumnNames = src.m_alColumnNames.Clone() as ArrayList;
            }
            else
            {
                this.m_alColumnNames = null;
            }

            if(src.m_alConstraintNames != null)
            {
                this.m_alConstraintNames = src.m_alConstraintNames.Clone() as ArrayList;
            }
            else
            {
                this.m_alConstraintNames = null;
            }

            if(src.m_alTriggerNames != null)
            {
                this.m_alTriggerNames = src.m_alTriggerNames.Clone() as ArrayList;
            }
            else
            {
                this.m_alTriggerNames = null;
            }

            if(src.m_alIndexNames != null)
            {
                this.m_alIndexNames = src.m_alIndexNames.Clone() as ArrayList;
            }
            else
            {
                this.m_alIndexNames = null;
            }

            if(src.m_primaryKeyColumns != null)
            {
                // SortedList.Clone copies the list, while keys and values are shared.
                this.m_primaryKeyColumns = src.m_primaryKeyColumns.Clone() as SortedList;
            }
            else
            {
                this.m_primaryKeyColumns = null;
            }

            m_forceDrop = src.m_forceDrop;

            m_tabVweTyp = src.m_tabVweTyp;   


            //Remove the elements in the collections which will be dereferenced as they no longer
            //exist in the clone.
            ArrayList removed = new ArrayList();
            //Columns
            if(m_columns != null)
            {
                // Second pass: children this object holds that the source lacks are removed, so
                // the collections match the source exactly. Any collection here is non-null only
                // when the source's is non-null too.
                foreach(Column clm in m_columns)
                {
                    Column _clm = src.m_columns["\"" + clm.m_name + "\""];                    
                    if(_clm == null)
                    {
                        removed.Add(clm);
                    }
                }
                // Read-only is lifted only for columns, as in the first pass.
                m_columns.BackupReadOnly();
                foreach(object o in removed)
                {
                    AbstractCollectionBase _clm = m_columns;
                    _clm.Remove(o);
                }
                m_columns.RestoreReadOnly();
                removed.Clear();
            }

            if(m_constraints != null)
            {
                foreach(ConstraintBase clm in m_constraints)
                {
                    ConstraintBase _clm = src.m_constraints["\"" + clm.m_name + "\""];                    
                    if(_clm == null)
                    {
                        removed.Add(clm);
                    }
                }
                foreach(object o in removed)
                {
                    AbstractCollectionBase _clm = m_constraints;
                    _clm.Remove(o);
                }
                removed.Clear();

            }

            if(m_refConstraints != null)
            {
                foreach(ConstraintBase clm in m_refConstraints)
                {
                    ConstraintBase _clm = src.m_refConstraints["\"" + clm.m_name + "\""];                    
                    if(_clm == null)
                    {
                        removed.Add(clm);
                    }
                }
                foreach(object o in removed)
                {
                    AbstractCollectionBase _clm = m_refConstraints;
                    _clm.Remove(o);
                }
                removed.Clear();
            }

            if(m_indexes != null)
            {
                foreach(Index clm in m_indexes)
                {
                    Index _clm = src.m_indexes["\"" + clm.m_ownerSchema + "\".\"" + clm.m_name + "\""];                    
                    if(_clm == null)
                    {
                        removed.Add(clm);
                    }
                }
                foreach(object o in removed)
                {
                    AbstractCollectionBase _clm = m_indexes;
                    _clm.Remove(o);
                }
                removed.Clear();
            }

            if(m_triggers != null)
            {
                foreach(DMLTrigger clm in m_triggers)
                {
                    DMLTrigger _clm = src.m_triggers["\"" + clm.m_name + "\""];                    
                    if(_clm == null)
                    {
                        removed.Add(clm);
                    }
                }
                foreach(object o in removed)
                {
                    AbstractCollectionBase _clm = m_triggers;
                    _clm.Remove(o);
                }
                removed.Clear();
            }

            // Copy fetch flags
            this.m_fetchedInformation.Copy(src.m_fetchedInformation);
        }

        #region Implementation of CachedOmoObject
        /// <summary>
        /// Begins changes to this object
        /// </summary>
        public void BeginEdit()
        {
            if(this.m_state == ObjectState.NotInDatabase || this.m_isInitialized == false)
            {
                throw new InvalidOperationException();
            }
            if(!((Schema)m_parent).m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[]{m_parent.InternalName});
            }

            // A nested BeginEdit does nothing. The snapshot from the first call remains the
            // restore point.
            if(m_clonedObj != null)
                return;
            // The snapshot is taken before removal tracking starts. CancelEdit then copies from
            // it, and the tracked removed elements let Copy reuse the original child objects.
            this.m_clonedObj = this.Clone();
            if(this.m_columns != null) this.m_columns.TrackRemovedElements();
            if(this.m_constraints != null) this.m_constraints.TrackRemovedElements();
            if(this.m_refConstraints != null) this.m_refConstraints.TrackRemovedElements();
            if(this.m_indexes != null) this.m_indexes.TrackRemovedElements();
            if(this.m_triggers != null) this.m_triggers.TrackRemovedElements();
        }

        /// <summary>
        /// Cancels any changes made to this object
        /// </summary>
        public void CancelEdit()
        {
			if(this.m_clonedObj != null) 
			{
				// Copy restores from the snapshot, and CommitEdit then clears the snapshot and
				// removal tracking. Without an open edit, CancelEdit does nothing.
				this.Copy(this.m_clonedObj);
				this.CommitEdit();
			}
        }


        /// <summary>
        /// Drop the changes made to a Clone.
        /// </summary>
        internal void CommitEdit()
        {
            // Dropping the snapshot ends the edit session. Stopping removal tracking clears the
            // removed-element lists.
            this.m_clonedObj = null;
            if(this.m_columns != null) this.m_columns.DoNotTrackRemovedElements();
            if(this.m_constraints != null) this.m_constraints.DoNotTrackRemovedElements();
            if(this.m_refConstraints != null) this.m_refConstraints.DoNotTrackRemovedElements();
            if(this.m_indexes != null) this.m_indexes.DoNotTrackRemovedElements();
            if(this.m_triggers != null) this.m_triggers.DoNotTrackRemovedElements();
        }
        #endregion //End of Implementation of CachedOmoObject


        #region Registration of objects
        /// <summary>
        /// Registers the object for any changes happening on the OmoObject.
        /// </summary>
        internal virtual void RegisterForChanges()
        {
        }

        /// <summary>
        /// Un-Registers the object for receiving further callbacks for changes
        /// on the tableViewObject.
        /// </summary>
        internal virtual void UnregisterForChanges()
        {
        }

        #endregion

        /// <summary>
        /// This function reformulates the column expressions for the indexes, once any change
        /// is made in the tableview object.
        /// </summary>
        /// <param name="typeAndNames"></param>
        protected void RefreshColumnExpressionsOfIndexes(ArrayList typeAndNames)
        {
            //Collect the added indexes keyed by owner.indexname
            Hashtable idxBatchExamined = new Hashtable();
            // The argument is the per-statement TypName lists returned with the alter SQL. Only
            // indexes that were just added are collected, keyed as "OWNER.NAME", and refreshed in
            // one batch.
            foreach(ArrayList typeAndName in typeAndNames)
            {//We want to refresh only indexes which are added.
                foreach(TypName typenm in typeAndName)
                {
                    if(typenm.m_type == ObjType.TypeIndex &&
                        typenm.m_action == TableAction.ActionCreate &&
                        this.m_indexes != null)
                    { 
                        Index obj = this.m_indexes[typenm.m_nameWithQuotes];                    
                        idxBatchExamined[obj.m_ownerSchema + "." + obj.m_name] = obj;
                    }
                }
            }
                    
            //Refresh!
            if(idxBatchExamined.Count > 0)
            {
                // One batch refresh covers every index added by this alter.
                Index.RefreshColumnExpressions(idxBatchExamined);
            }
        }

        /// <summary>
        /// Returns the column name - quoted if required.
        /// </summary>
        /// <param name="colName">the column name</param>
        /// <returns>col name; quoted if required</returns>
        internal string AddQuotesIfColumnName(string colName)
        {
            // A name matching an existing column is returned quoted. An expression is returned
            // unchanged, so SAL becomes "\"SAL\"" while SAL*2 stays SAL*2.
            string quotedColName = OmoObject.AddQuotes(colName);
            if(m_columns != null && m_columns[quotedColName] != null)
            { //then we have a concrete column, not an expression to be updated
                return quotedColName;
            }
            return colName;
        }

        /// <summary>
        /// Fetches the column names from the ALL_TAB_COLS/ALL_TAB_COLUMNS depending on 
        /// the DB version.
        /// </summary>
        /// <param name="con">Connection to be used.</param>
        /// <param name="owner">Owner of the table.</param>
        /// <param name="table">Name of the table.</param>
        /// <returns>Collection of strings containing names of the columns.</returns>
        internal static ArrayList GetColumnNamesFromDB(Connection con, string owner,
            string table)
        {
            //Get the column names

            string stmtColumns = "SELECT COLUMN_NAME FROM ";
            // 8i queries ALL_TAB_COLUMNS. Later versions query ALL_TAB_COLS, which also lists
            // hidden columns.
            if(con.DBVersion <= DatabaseVersion.Ora8i)
            {
                stmtColumns += "ALL_TAB_COLUMNS ";
            }
            else
            {
                stmtColumns += "ALL_TAB_COLS ";
            }

            stmtColumns += "WHERE OWNER = :OWNERSCHEMA AND TABLE_NAME = :NAME";

            ArrayList paramlist = new ArrayList();
            paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, owner, ParameterDirection.Input));
            paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, table, ParameterDirection.Input));

            OracleDataReader readerColumns = 
                Utils.Execute(con, stmtColumns, paramlist, true, false, null);

            ArrayList cnames = new ArrayList();
            while (readerColumns.Read())
            {
                cnames.Add(readerColumns["COLUMN_NAME"] as string);
            }

            if(readerColumns != null)
            {
                readerColumns.Dispose();
                readerColumns = null;
            }

            // The parameters are disposed only after the reader is closed.
            Utils.DisposeParamArray(paramlist);

            return cnames;
        }
      
        /// <summary>
        /// Initializes the columns in the table/view.
        /// Meant to be used directly from VS7
        /// </summary>
        /// <param name="orderBy">Specifies the orderby column stmt so that
        /// the returned column collection is sorted accordingly.</param>
        /// <param name="checkForFlagSet">bool whether to check if table has been already initialized
        /// (so don't initialize again). If initializing from Refresh - we don't check for the flag</param>
        private void Initialize(String orderBy, bool checkForFlagSet)
        {
            // Objects not in the database cannot be loaded.
            if(this.m_state == ObjectState.NotInDatabase)
            {
                throw new InvalidOperationException();
            }

            try
            {              
                // With checkForFlagSet, an initialized object is left alone. Without it, a full
                // reload runs.
                if(this.m_isInitialized)
                { 
                    if(checkForFlagSet == true)
                    {
                        return;
                    }						
                }
                
                // Columns are reset first so the fill can write them, and change registration
                // follows before the fetch.
                PreInitialize();
                RegisterForChanges();
                
                ArrayList paramlist = new ArrayList();
                paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));

                bool tableFlag = false, xmlColumnFlag = false;
                // The out flags report object-type and XML columns. They decide which of the
                // follow-up queries run.
                GetFromDB(false, paramlist, orderBy, out tableFlag, out xmlColumnFlag);

                FetchObjectAndXmlTypePropertiesOfColumns(tableFlag, xmlColumnFlag, paramlist);
                // Nested-table and varray details are loaded only when object columns exist.
                if(tableFlag)
                {
                    FetchExtendedPropertiesOfColumns(paramlist);
                }
                // The flag is set before PostInitialize, so column reads during registration do
                // not trigger another load.
                m_fetchedInformation.Columns = true;
                this.PopulateColumnNames();
                PostInitialize();
                
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
               
        }

        /// <summary>
        /// Reset all the elements of the TableViewBase so that fresh data can be fetched from db.
        /// </summary>
        /// <param name="orderBy">Specifies the orderby column stmt so that
        /// the returned column collection is sorted accordingly.</param>
        private void Refresh(String orderBy)
        {
            // Only an initialized object in the database can be refreshed.
            if(m_state == ObjectState.NotInDatabase || !m_isInitialized)
            {
                throw new InvalidOperationException();
            }

            try            
            {
                // PreRefresh commits pending edits and opens all children for overwriting before
                // any query runs.
                PreRefresh();
                ArrayList paramlist = new ArrayList();
                paramlist.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                paramlist.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, this.m_ownerSchema, ParameterDirection.Input));

                bool tableFlag = false, xmlColumnFlag = false;
                //First, load information on the columns mentioned in the sql
                GetFromDB(true, paramlist, orderBy, out tableFlag, out xmlColumnFlag);

                FetchObjectAndXmlTypePropertiesOfColumns(tableFlag, xmlColumnFlag, paramlist);
                if(tableFlag)
                {
                    FetchExtendedPropertiesOfColumns(paramlist);
                }
                m_fetchedInformation.Columns = true;

                // Storage details exist only for relational, object and XML tables, so views and
                // other kinds skip FetchStorageInfo.
                if(DatabaseObjectType == TypeOfDatabaseObject.RelationalTable 
                    || DatabaseObjectType == TypeOfDatabaseObject.ObjectTable
                    || DatabaseObjectType == TypeOfDatabaseObject.XmlTable)
                {
                    //Do not fetch for views and temporary tables. The tablespace and other information
                    //is not available at all for such objects.
                    this.FetchStorageInfo(paramlist, true);
                }
                // The column snapshot is rebuilt before the derived collections reload. Derived
                // code then sees the refreshed baseline.
                this.PopulateColumnNames();
                this.RefreshYourCollections(paramlist, true);
                // The parameters are disposed only after RefreshYourCollections, which uses the
                // same list.
                Utils.DisposeParamArray(paramlist);
                // Columns are registered for changes again only after everything has loaded.
                PostRefresh();

            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            
        }

        /// <summary>
        /// Each create statement is followed by Environment.NewLine and no separator is added, so
        /// two statements give "S1" + newline + "S2" + newline.
        /// </summary>
        public override string GenerateCreateSQLScript(bool appendSchemaName)
        {
            StringBuilder sb = new StringBuilder();
            foreach(string s in GetCreateSQLs(appendSchemaName))
            {
                sb.AppendLine(s);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Subfunction for Refresh. This function will be overridden by derived classes to
        /// read specific properties
        /// </summary>
        protected virtual void FetchStorageInfo(ArrayList paramList, bool refresh)
        {
            //do nothing
        }
    }

}
