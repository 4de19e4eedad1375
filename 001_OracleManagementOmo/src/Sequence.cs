using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Oracle.Management.Omo;


namespace Oracle.Management.Omo
{  
    /// <summary>
    /// Represents an Oracle Sequence.
    /// </summary>
    /// <remarks>Inherits from <see cref="OmoObject"/></remarks>
    public partial class Sequence : OmoObject, IOracleDrop, IOracleSupportRename
    {
        /// <value>
        /// <para>
        /// Consider three cases to get the CreateDateTime for this sequence:<br/>
        /// 1. If this Sequence object is just created and not yet added in the database, it will
        /// throw an exception (that InvalidOperation).
        /// 2. If this object is just refreshed, it will get the create date time from the 
        /// backend and assign it and return it.
        /// 3. If this object's data is already fetched from the backend, it will simply return
        /// from memory. (This is the default case).
        /// </para>
        /// </value>
        /// <seealso cref="OmoObject.Refresh()"/>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown if this Sequence object is just created and not yet added in the database.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when attribute value can not be obtained from backend due to various reasons.
        /// </exception>
        public DateTime CreateDateTime
        {
            get
            {
                // The dates are set only when FillSequenceData runs with refresh true. A new
                // object, or one that has not been refreshed since it was dropped, throws here.
                if(m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                return m_crtDateTime.Value;
            }
        }
        /// <summary>
        /// <para>
        /// Consider three cases to get the ModifyDateTime for this sequence:<br/>
        /// 1. If this Sequence object is just created and not yet added in the database, it will
        /// throw an exception (that InvalidOperation)
        /// 2. If this object is just refreshed, it will get the modify date time from the 
        /// backend and assign it and return it.
        /// 3. If this object's data is already fetched from the backend, it will simply return
        /// from memory. (This is the default case)
        /// </para>
        /// </summary>
        /// <seealso cref="OmoObject.Refresh()"/>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown if this Sequence object is just created and not yet added in the database.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when attribute value can not be obtained from backend due to various reasons.
        /// </exception>
        public DateTime ModifyDateTime
        {
            get
            {
                if(m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                return m_modDateTime.Value;
            }
        }

        /// <value>
        /// <para>
        /// Consider three cases to get the CreateDateTime with oracle specific format for this sequence:<br/>
        /// 1. If this Sequence object is just created and not yet added in the database, it will
        /// throw an exception (that InvalidOperation).
        /// 2. If this object is just refreshed, it will get the create date time from the 
        /// backend and assign it and return it. 
        /// 3. If this object's data is already fetched from the backend, it will simply return
        /// from memory. (This is the default case).
        /// </para>
        /// </value>
        /// <seealso cref="OmoObject.Refresh()"/>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown if this Sequence object is just created and not yet added in the database.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when attribute value can not be obtained from backend due to various reasons.
        /// </exception>
        public string OracleCreateDateTime
        {
            get
            {
                if(m_state != ObjectState.InDatabase || m_crtDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                // Uses OracleDate's own string form rather than a .NET DateTime format.
                return m_crtDateTime.ToString();
            }
        }
        /// <value>
        /// <para>
        /// Consider three cases to get the ModifyDateTime with oracle specific format for this sequence:<br/>
        /// 1. If this Sequence object is just created and not yet added in the database, it will
        /// throw an exception (that InvalidOperation)
        /// 2. If this object is just refreshed, it will get the modify date time from the 
        /// backend and assign it and return it. 
        /// 3. If this object's data is already fetched from the backend, it will simply return
        /// from memory. (This is the default case)
        /// </para>
        /// </value>
        /// <seealso cref="OmoObject.Refresh()"/>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown if this sequence is just created and not yet added in the database.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when attribute value can not be obtained from backend due to various reasons.
        /// </exception>
        public string OracleModifyDateTime
        {
            get
            {
                if(m_state != ObjectState.InDatabase || m_modDateTime.IsNull)
                {
                    throw new InvalidOperationException();
                }
                return m_modDateTime.ToString();
            }
        }

   
        /// <value>
        /// When a Sequence object is created in the program, The MinimumValue 
        /// is initialized to be 1 when IsAscending is true and -(Int32.MaxValue) when IsAscending
        /// is false.
        /// </value>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        /// <seealso cref="Oracle.Management.Omo.Sequence.IsAscending"/>
        public decimal MinimumValue
        {
            get
            {
                return m_currAttributes.m_minValue;
            }
            set
            {
                CheckInitializedIfInDB();

                // Setting the current value again is a no-op, so the object is not marked
                // modified.
                if (m_currAttributes.m_minValue != value)
                {
                    // Records that the range was set explicitly. A later Ascending change will
                    // then keep it and not reload the defaults.
                    m_isDefaultChanged = true;
                    // Called before the new value is assigned, so any copy it keeps still holds
                    // the value that was in force before this change.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_minValue = value;
                }
            }
        }
        /// <value>
        /// When a Sequence object is created in the program, The MaximumValue 
        /// is initialized to be Int32.Max when IsAscending is true and -1 when IsAscending
        /// is false.
        /// </value>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        /// <seealso cref="Oracle.Management.Omo.Sequence.IsAscending"/>
        public decimal MaximumValue
        {
            get
            {
                return m_currAttributes.m_maxValue;
            }
            set
            {
                // Same pattern as MinimumValue: an explicit maximum also stops the defaults from
                // being applied when Ascending changes.
                CheckInitializedIfInDB();

                if (m_currAttributes.m_maxValue != value)
                {
                    m_isDefaultChanged = true;
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_maxValue = value;
                }
            }
        }

        /// <value>
        /// when a Sequence object is created in the program, the increment is initialized to
        /// be 1.
        /// </value>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if attempt to set the value that is less than one.
        /// </exception>
        public decimal Interval
        {
            get
            {
                return m_currAttributes.m_intervalValue;
            }
            set
            {
                CheckInitializedIfInDB();
                // Interval holds only the size of the step; direction comes from Ascending. A
                // descending step of -5 is stored as Interval 5 with Ascending false, so values
                // below 1 are rejected.
                if (value < 1)
                {
                    throw new ArgumentException();
                }

                if (m_currAttributes.m_intervalValue != value)
                {
                    // Unlike the range setters, this does not set m_isDefaultChanged, so the
                    // default minimum and maximum still follow Ascending.
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_intervalValue = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// When a Sequence object is created in the program, the cachsize is initialized to
        /// be 20 by Oracle (different from backend).<br/>
        /// Set this to 0 to not have cache sized. 
        /// </para>
        /// </summary>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        public decimal CacheSize
        {
            get
            {
                return m_currAttributes.m_cacheSize;
            }
            set
            {
                // There is no range check here; 0 is accepted as it is.
                CheckInitializedIfInDB();

                if (m_currAttributes.m_cacheSize != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_cacheSize = value;
                }
            }
        }
        /// <value>
        /// <para>
        /// This field indicates the initial value of the sequence. This value is used to create 
        /// this sequence in database.<br/>
        /// Setting the new value for this field to an existing sequence 
        /// will cause the value of LAST_NUMBER in ALL_SEQUENCES view to change. 
        /// We do not recommend changing the value of this field once the Sequence
        /// is in database. By default, this value is 1.
        /// </para>
        /// </value>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when an attempt to change the initial value is done against the object that is already in database. 
        /// </exception>
        public decimal StartWith
        {
            get
            {
                return m_currAttributes.m_startWith;
            }
            set
            {
                // The start value can be changed only before the sequence is created.
                if (m_state == ObjectState.InDatabase)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    // No SaveDBAttributes call is made, since a new object has no database values
                    // to keep. The flag still stops AssignDefaultMinMax from overwriting the start
                    // value.
                    m_isDefaultChanged = true;
                    m_currAttributes.m_startWith = value;
                }
            }
        }

        /// <value>
        /// When a Sequence object is created in the program, the recycle is initialized to
        /// be false.
        /// </value>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        public bool Recycle
        {
            get
            {
                return m_currAttributes.m_isRecycle;
            }
            set
            {
                CheckInitializedIfInDB();

                if (m_currAttributes.m_isRecycle != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_isRecycle = value;
                }
            }
        }

        /// <value>
        /// When a Sequence object is created in the program, the order is initialized to
        /// be false.
        /// </value>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        public bool Order
        {
            get
            {
                return m_currAttributes.m_isOrder;
            }
            set
            {
                CheckInitializedIfInDB();

                if (m_currAttributes.m_isOrder != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_isOrder = value;
                }

            }
        }

        /// <value>
        /// a Sequence object has ascending order if the value of Interval is positive. Otherwise,
        /// it has descending order. When a Sequence object is created in the program  the
        /// ascending order is initialized to be true.
        /// </value>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when properties to be updated can not be read due to various reasons.
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server.
        /// </exception>
        /// <seealso cref="Oracle.Management.Omo.Sequence.Interval"/>
        /// <seealso cref="Oracle.Management.Omo.Sequence.MinimumValue"/>
        /// <seealso cref="Oracle.Management.Omo.Sequence.MaximumValue"/>
        public bool Ascending
        {
            get
            {
                return m_currAttributes.m_isAscending;
            }
            set
            {
                CheckInitializedIfInDB();

                if (m_currAttributes.m_isAscending != value)
                {
                    // Order matters. Save first, then load the default range for the new
                    // direction, then flip the flag. The defaults are loaded only if min, max and
                    // start were never set explicitly.
                    SaveDBAttributes(InternalObjectState.Modified);
                    // Through its ref arguments this may also reset StartWith, not just the
                    // minimum and maximum.
                    AssignDefaultMinMax(value);
                    m_currAttributes.m_isAscending = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// This property indicates whether the object is a valid database object.<br />
        /// The possible return values are 
        /// <see cref="Oracle.Management.Omo.Status.Invalid"/> and
        /// <see cref="Oracle.Management.Omo.Status.Valid"/>
        /// </para>
        /// </summary>
        public Status Status
        {
            get
            {
                return m_status;
            }
        }

        ///////////////////////
        /// ADM custom code start
        ///////////////////////
        /// <summary>
        /// <p>Current sequence attribute values</p>
        /// </summary>
        internal SequenceAttributes m_currAttributes;

        /// <summary>
        /// <p>Saved sequence attribute values<br />
        /// When the object is ALTERED, this copy is used to refer the old, changed values instead
        /// of the values from the backend
        /// </p>
        /// </summary>
        internal SequenceAttributes m_dbAttributes;

        private OracleDate m_crtDateTime;
        private OracleDate m_modDateTime;

        #region Utility methods

        /// <summary>
        /// Clones current sequence attributes into dbAttributes
        /// </summary>
        protected override void CloneAttributes()
        {
            // A separate copy, so later edits to m_currAttributes do not change the saved values.
            m_dbAttributes = m_currAttributes.Clone();
        }

        #endregion

        #region CTOR

        /// <summary>
        /// Constructor for new Sequence object
        /// </summary>
        public Sequence(Schema paramSchema) : base(SchemaObjectType.Sequence, TypeOfDatabaseObject.Sequence)
        {
            if (paramSchema == null)
            {
                throw new ArgumentNullException();
            }

            // The connection, schema and owner are copied from the parent schema. A null parent is
            // rejected before any of these are read.
            m_parent = paramSchema;
            m_status = Status.Invalid;
            m_conn = m_parent.m_conn;
            m_schema = m_parent.m_schema;
            m_ownerSchema = m_parent.OwnerSchemaName;

            // The generator is static and shared by all Sequence objects; the first constructor to
            // run creates it.
            if (m_sequencSQLGenerator == null)
            {
                m_sequencSQLGenerator = new SequenceSQLGenerator();
            }
            
            m_currAttributes = new SequenceAttributes();
            // m_conn must already be set, because the default range comes from the connection's
            // type utilities.
            AssignDefaultMinMax(m_currAttributes.m_isAscending);

            // Add this right now because we don't expect it to change
            // and to avoid repeating this sort of action.
            // Eventually we may add another object type derived from a privilege interface.
            // This interface would reference a privileges class and return it somehow.
            // Then we'd check if the object derived from the interface and treat it appropriately.
            m_availablePrivilegeList8i.Add("ALTER");
            // Both privilege lists get ALTER and SELECT.
            m_availablePrivilegeList8i.Add("SELECT");

            // Assume the same as 9.2.0 until we know otherwise
            m_availablePrivilegeList9iTo11g.Add("ALTER");
            m_availablePrivilegeList9iTo11g.Add("SELECT");
        }

        #endregion

        #region Imple and sequence unique IOracleObject methods

        /// <summary>
        /// <para>
        /// This command is used to create a sequence inside the database.<br/>
        /// For example, if the schema is CSCOTT and the sequence name is
        /// S, it will create a sequence by the following command:
        /// <br/>
        /// "CREATE SEQUENCE CSCOTT.S". 
        /// </para>
        /// <para>
        /// This command will be executed when 
        /// <see cref="Oracle.Management.Omo.OmoObject.SaveChanges()"/> is performed.
        /// </para>
        /// <para>
        /// Note that the actual 
        /// object will be in the database only after SaveChanges is committed after this call.
        /// </para>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if this Sequence object is already in the database</exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server (e.g. increment by 0) 
        /// or the current user does not have a privilege to perform the requested operation.
        /// </exception>
        public void Create(bool appendSchemaName)
        {
            if (m_state == ObjectState.InDatabase)
            {
                // Create is only for objects not yet in the database; a second call after success
                // throws here.
                throw new InvalidOperationException();
            }
            else
            {
                CheckInitializedForParent();
                // Only the first generated statement is run. Status, parent collection and state
                // are updated only after it succeeds. An OracleException skips all of them and is
                // rethrown as OmoException.
                try
                {
                    //Generate the CREATE SQL statement and run it
                    ArrayList sqls = m_sequencSQLGenerator.GetCreateSQLs(this, true, appendSchemaName);
                    //Only one command is needed to create the sequence
                    string cmdStr = sqls[0] as string;
                    Utils.ExecuteNonQuery(m_conn, cmdStr, null, false);
                    m_status = Status.Valid;
                    // Add the object to the collection.
                    (m_parent as Schema).AddOrReplaceDBObject(this, SchemaObjectType.Sequence);
                    // Marks the object InDatabase, so later setters require initialization and
                    // StartWith becomes read-only.
                    SetStates();
                }
                catch (OracleException oe)
                {
                    throw new OmoException(oe);
                }
            }
        }

        /// <summary>
        /// <para>
        /// This command is used to alter a sequence.<br/>
        /// For example, if the schema is CSCOTT and the sequence name is
        /// S, it will create a sequence by the following command:
        /// <br/>
        /// "ALTER SEQUENCE CSCOTT.S ...". 
        /// </para>
        /// <para>
        /// This command will be executed when 
        /// <see cref="Oracle.Management.Omo.OmoObject.SaveChanges()"/> is performed
        /// </para>
        /// <para>
        /// Note that the actual 
        /// object will be in the database only after SaveChanges is committed after this call
        /// </para>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if this Sequence object is not in the database</exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server (e.g. increment by 0) 
        /// or the current user does not have a privilege to perform the requested operation.
        /// </exception>
        public void Alter(bool appendSchemaName)
        {
            if (m_state == ObjectState.NotInDatabase)
            {
                // Only NewObj is rejected here; any other state goes on to the modification check.
                throw new InvalidOperationException();
            }
            else
            {
                CheckInitializedForParent();
                try
                {
                    // If internalState is not modified, no need to alter it
                    if (m_internalState != InternalObjectState.Modified)
                    {
                        // Nothing is executed unless a setter marked the object Modified since it
                        // was last synchronized.
                        return;
                    }

                    ArrayList sqls = m_sequencSQLGenerator.GetAlterSQLs(this, true, appendSchemaName);

                    // The generator may return no statements. In that case the object stays
                    // Modified and the saved attributes are kept.
                    if (sqls.Count > 0)
                    {
                        //Alter sequence takes only one line
                        string cmdStr = sqls[0] as string;
                        Utils.ExecuteNonQuery(m_conn, cmdStr, null, false);
                        m_status = Status.Valid;
                        SetStates();
                        // The saved copy is dropped once the database matches the current values;
                        // the next setter will save a fresh one.
                        m_dbAttributes = null;
                    }
                }
                catch (OracleException oe)
                {
                    throw new OmoException(oe);
                }
            }//if in database 
        }

        /// <summary>
        /// <para>This command is used to rename a sequence. 
        /// For example, if the schema is CSCOTT and the sequence name is
        /// S, it will rename a sequence by the following command:
        /// <br/>
        /// "RENAME S TO T".  The given new sequence name will see if the name is a valid object
        /// naming and set it to be its new name after the call.
        /// </para>
        /// <para>
        /// This command will be executed when 
        /// <see cref="Oracle.Management.Omo.OmoObject.SaveChanges()"/> is performed.
        /// </para>
        /// <para>
        /// Name changed will show up right after the call.
        /// </para>
        /// </summary>
        ///        
        /// <param name="newSequenceName">A string containing the new name for the Sequence</param>
        /// <param name="bAppendSchemaName"></param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when any of the arguments is null</exception>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this object is not in database
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the name is not valid. For example, it has trailing spaces, and starts numbering
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown if the new name already existed in the database, or the current user does not have privilege to
        /// perform such operation.
        /// </exception>
        public void Rename(string newSequenceName,bool bAppendSchemaName)
        {
            CheckInitializedForParent();
            try
            {
                // This check is inside the try block, but only OracleException is caught, so
                // InvalidOperationException and ArgumentNullException reach the caller unwrapped.
                if(m_state == ObjectState.NotInDatabase)
                {
                    throw new InvalidOperationException();
                }
                if (newSequenceName == null)
                {
                    throw new ArgumentNullException();
                }

                // The old name is captured before m_name is overwritten, so the parent schema can
                // re-key the object. The new name is stored in the form Utils.DBFormattedString
                // gives it under the connection's PreserveCase setting.
                string oldName = Name;

                //Rename the object
                string renameString = SequenceSQLGenerator.GetRenameSQL(this, true, newSequenceName);

                //Execute it.  This will throw an OracleException
                Utils.ExecuteNonQuery(m_conn, renameString, null, false);

                //Reset the name of the object.
                m_name = Utils.DBFormattedString(newSequenceName, m_conn.PreserveCase);

                (m_parent as Schema).NameChanged(this, oldName,SchemaObjectType.Sequence);

             }
             catch (OracleException oe)
             {
                throw new OmoException(oe);
             }
        }

        /// <summary>
        /// <para>This command is used to drop a Sequence from a schema.  For example, if
        /// the schema is CSCOTT and the 
        /// sequence name is S, it will drop the sequence object by the following
        /// command:<br/>
        /// "DROP SEQUENCE CSCOTT.S". 
        /// </para>
        /// <para>
        /// This command will be executed right away regardless of other operations.
        /// </para>
        /// <para>
        /// Drop will take effect right after the call.
        /// </para>
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown if this object is not in database </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown when inconsistent values are set or utilized by the server (e.g. increment by 0) 
        /// or the current user does not have a privilege to perform the requested operation.
        /// </exception>
        public void Drop(bool appendSchemaName)
        {
            try
            {
                if (m_state != ObjectState.InDatabase)
                {
                    // Only an object already in the database can be dropped.
                    throw new InvalidOperationException();
                }
                else
                {
                    CheckInitializedForParent();
                    ArrayList sqls = m_sequencSQLGenerator.GetDropSQLs(this, true, appendSchemaName);

                    string cmdStr = sqls[0] as string;
                    Utils.ExecuteNonQuery(m_conn, cmdStr, null, false);
                    // After a successful drop, the object is removed from its schema and
                    // ReInitialize clears its state, including the saved attributes.
                    m_status = Status.Invalid;

                    (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Sequence);
                    ReInitialize();
                }
            }
            catch (OracleException oe)
            {
                throw new OmoException(oe);
            }
        }

        #endregion

        #region implement abstract OmoObject method
        /// <summary>
        /// <see cref="Oracle.Management.Omo.OmoObject.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            if (m_state == ObjectState.InDatabase)
            {
                m_isInitialized = true;
            }
        }
        #endregion

        #region Implement abstract DoRefresh
        /// <summary>
        /// <para>This method uses the underlying connection to
        /// refresh this object.
        /// The properties of this Sequence object will be synchronized with 
        /// the attributes read from the database.</para>
        /// </summary>
        /// <seealso cref="Oracle.Management.Omo.Sequence.RefreshAllProperties()"/>
        /// <seealso cref="Oracle.Management.Omo.OmoObject.Refresh()"/>
        protected override void DoRefresh()
        {
            // Unlike RefreshAllProperties, this also marks child objects as not fetched before
            // reading the catalog.
            CheckInitializedOnly();

            MarkChildObjectsAsNotFetched(false);

            GetDataFromDB();
        }

        /// <summary>
        /// <para>This method will refresh basic properties (i.e. inherited properties) 
        /// as well as its own properties.
        /// </para>
        /// </summary>
        /// <seealso cref="Oracle.Management.Omo.OmoObject.RefreshAllProperties()"/>
        public void RefreshAllProperties()
        {
            CheckInitializedOnly();

            GetDataFromDB();
        }

        #endregion

        #region Get SQL Scripts

        /// <summary>
        /// Generates and returns the CREATE SQL script for a Sequence object
        /// </summary>
        public string GetCreateSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            // Passes false where the executing paths pass true, and returns the first statement
            // only.
            return (string)m_sequencSQLGenerator.GetCreateSQLs(this, false, appendSchemaName)[0];
        }

        /// <summary>
        /// Generates and returns the ALTER SQL script for a Sequence object
        /// </summary>
        public string GetAlterSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            ArrayList cmds = m_sequencSQLGenerator.GetAlterSQLs(this, false, appendSchemaName);

            if (cmds.Count > 0)
            {
                return (string)cmds[0];
            }
            else
            {
                // Returns an empty string when the generator produces no ALTER statement.
                return string.Empty;
            }
        }

        /// <summary>
        /// Generates and returns the RENAME SQL script for a Sequence object
        /// </summary>
        public string GetRenameSQL(string newName, bool bAppendSchemaName)
        {
            CheckInitializedIfInDB();
            return SequenceSQLGenerator.GetRenameSQL(this, false, newName);
        }

        /// <summary>
        /// Generates and returns the DROP SQL for a Sequence object
        /// </summary>
        public string GetDropSQL(bool appendSchemaName)
        {
            CheckInitializedIfInDB();
            return (string)m_sequencSQLGenerator.GetDropSQLs(this, false, appendSchemaName)[0];
        }

       /// <summary>
       /// <see cref="Oracle.Management.Omo.OmoObject.GenerateCreateSQLScript()"/>
       /// </summary>
       public override string GenerateCreateSQLScript(bool appendSchemaName)
       {
           return GetCreateSQL(appendSchemaName);
       }

        #endregion

        #region Other public MEMBERS

       internal override void ReInitialize()
       {
          // Also drops the saved attribute copy, so nothing from before the reset is reused.
          base.ReInitialize();
          m_dbAttributes = null;
       }

       /// <summary>
        /// Batch refreshes a collection of sequence objects using a single roundtrip to the database
        /// This method, which gets called from the collection refresh method, will refresh a basic set of properties.
        /// The remaining properties get refreshed on demand later (lazy refresh).
        /// </summary>
        /// <param name="sequences">Hashtable containing the sequences to be batch refreshed</param>
        /// <param name="connection">The omo connection object</param>
        /// <param name="useOnlySchemas">If true, only 'schemas' properties are used when querying the backend to
        /// retrieve the sequence information</param>
        /// <returns></returns>
        internal static bool BatchInitialize(Hashtable sequences, Connection con, bool useOnlySchemas)
        {
            Sequence seq;

            //Connection.GetSequences() will never create Sequence objects in NewObj state
            //thereby (at least in the current implementation of GetSequences) there is no need to verify
            //that the objects in the hashtably are not in OracleObjectState.NewObject

            foreach (DictionaryEntry de in sequences)
            {
                //Each item in the collection is of type Sequence since the method calling this
                //method ensures that all the items in the 'sequences' collection are of type Sequence
                seq = de.Value as Sequence;
                
                // Only the initialized flag is set; no catalog data is read here. Each sequence's
                // properties are loaded later by its own refresh. The method always returns true.
                seq.m_isInitialized = true;
            }
            return true;
        }

        internal static bool BatchRefresh(Hashtable sequences, Connection con, bool useOnlySchemas)
        {
            //Currently there is no use of this method
            return true;
        }

        #endregion

        #region Other private/internal/protected members

        internal static OracleDataReader ExecuteSequenceQuery(Connection conn, string queryToExecute, params OracleParameter[] extraParams)
        {
           // TYPE is added first and the extra parameters after it in the given order. The query
           // text uses :TYPE before :OWNER and :NAME, and that order matters if parameters are
           // bound by position.
           ArrayList parameterValueList = new ArrayList(); // CA1820 - use IList argument in Utils.Execute()
           OracleDataReader dataReader = null;

           OracleParameter param = null;
           string objectType = Utils.GetSchemaObjectType(SchemaObjectType.Sequence);
           param = new OracleParameter("TYPE", OracleDbType.Varchar2, objectType, ParameterDirection.Input);
           parameterValueList.Add(param);
           if (extraParams != null)
           {
              parameterValueList.AddRange(extraParams);
           }
           dataReader = Utils.Execute(conn, queryToExecute, parameterValueList, true, false);

           if (param != null)
           {
              // Only the TYPE parameter created here is disposed. The extra parameters belong to
              // the caller, and the returned reader is left open for the caller to dispose.
              param.Dispose();
           }

           return dataReader;
        }
       
        private void GetDataFromDB()
        {
            OracleDataReader dataReader = null;
            OracleParameter ownerParam = null;
            OracleParameter nameParam = null;

            try
            {
                int count = 0;

                StringBuilder sbWhereClause = new StringBuilder();
                // Owner and name are bound as parameters. Only this fixed text is substituted for
                // <WHERECLAUSE>.
                sbWhereClause.Append("(S.SEQUENCE_OWNER = :OWNER AND ");
                sbWhereClause.Append("S.SEQUENCE_NAME = :NAME)");

                string sqlSequence = @"
SELECT  S.MIN_VALUE,
        S.SEQUENCE_OWNER OWNER,
        S.SEQUENCE_NAME NAME,
        S.MAX_VALUE,
        S.INCREMENT_BY,
        S.CYCLE_FLAG, 
        S.ORDER_FLAG, 
        S.CACHE_SIZE,
        S.LAST_NUMBER, 
        AO.CREATED,
        AO.LAST_DDL_TIME,
        AO.STATUS 
FROM    ALL_SEQUENCES S, ALL_OBJECTS AO
WHERE   AO.OBJECT_TYPE = :TYPE 
AND     <WHERECLAUSE> 
AND     AO.OBJECT_NAME = S.SEQUENCE_NAME
AND     AO.OWNER = S.SEQUENCE_OWNER
AND     AO.SUBOBJECT_NAME IS NULL";

                string queryStr = sqlSequence.Replace("<WHERECLAUSE>", sbWhereClause.ToString());

                ownerParam = new OracleParameter("OWNER", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input);
                nameParam = new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input);
                dataReader = ExecuteSequenceQuery(m_conn, queryStr, ownerParam, nameParam);

                // Owner and name are captured before FillSequenceData overwrites them with the
                // catalog values. NameOwnerChanged then gets both the old and the new key.
                string currOwner = m_ownerSchema;
                string currName =  m_name;

                while (dataReader.Read())
                {
                    // Attributes are reset to their defaults before the first row only, and only
                    // for an object that was already initialized.
                    if (count == 0 && m_isInitialized)
                    {
                        InitAttributes();
                    }

                    FillSequenceData(dataReader, true);

                    // Each row read marks the object as in the database and in sync.
                    SetStates();

                    count++;
                }  //while loop
                
                // No row means the sequence is gone or not visible to this user. The object is
                // removed from its schema and an OmoException is thrown.
                if (count == 0)
                {
                    HandleBackendObjectDeletion(true);
                }
                else
                {
                    (m_parent as Schema).NameOwnerChanged(this,currOwner, currName, SchemaObjectType.Sequence);

                }

                // Current attributes now match the catalog, so the saved copy is no longer needed.
                m_dbAttributes = null;
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if ((dataReader != null))
                {
                    dataReader.Dispose();
                }
                if (ownerParam != null)
                {
                    ownerParam.Dispose();
                }
                if (nameParam != null)
                {
                    nameParam.Dispose();
                }
            }
        }

        internal void FillSequenceData(OracleDataReader dataRead, bool refresh)
        {
            object obj = dataRead["MIN_VALUE"];
            if (!(obj is DBNull))
            {
                m_currAttributes.m_minValue = (decimal)obj;
                // A non-null catalog value counts as explicitly set, so a later Ascending change
                // keeps the range.
                m_isDefaultChanged = true;
            }
           
            obj = dataRead["MAX_VALUE"];
            if (!(obj is DBNull))
            {
                m_currAttributes.m_maxValue = (decimal)obj;
                m_isDefaultChanged = true;
            }

            obj = dataRead["INCREMENT_BY"];
            // INCREMENT_BY, CACHE_SIZE and LAST_NUMBER are cast without a DBNull check; a NULL in
            // any of them throws InvalidCastException.
            decimal increment = (decimal)obj;
            // The catalog stores a descending step as a negative number. It is split into
            // magnitude and direction: -5 becomes Interval 5 with Ascending false, and 3 stays 3
            // with Ascending true.
            if (increment < 1)
            {
                increment = 0 - increment;
                m_currAttributes.m_isAscending = false;
            }
            else
            {
                m_currAttributes.m_isAscending = true;
            }
            m_currAttributes.m_intervalValue = increment;

            obj = dataRead["CYCLE_FLAG"];
            if (!(obj is DBNull))
            {
                // Only an exact "Y" means true; any other value sets false.
                m_currAttributes.m_isRecycle = ((string)obj == "Y");
            }
            obj = dataRead["ORDER_FLAG"];
            if (!(obj is DBNull))
            {
                m_currAttributes.m_isOrder = ((string)obj == "Y");
            }

            obj = dataRead["CACHE_SIZE"];
            m_currAttributes.m_cacheSize = (decimal)obj;


            obj = dataRead["LAST_NUMBER"];
            // StartWith takes LAST_NUMBER, so a CREATE script made from a refreshed object starts
            // where the catalog's LAST_NUMBER stands, not at the original START WITH.
            m_currAttributes.m_startWith = (decimal)obj;

            // Dates, name, owner and status are read only on refresh; a fill without refresh
            // leaves them unchanged.
            if (refresh)
            {
                //create/modified dates
                m_crtDateTime = dataRead.GetOracleDate(dataRead.GetOrdinal("CREATED"));
                m_modDateTime = dataRead.GetOracleDate(dataRead.GetOrdinal("LAST_DDL_TIME"));
                m_name = (string)dataRead["NAME"];
                m_ownerSchema = (string)dataRead["OWNER"];

                obj = dataRead["STATUS"];
                if (!(obj is DBNull))
                {
                    // Only "VALID" counts as valid; any other non-null status is Invalid, and a
                    // NULL keeps the previous status.
                    if ((string)obj == "VALID")
                    {
                        m_status = Status.Valid;
                    }
                    else
                    {
                        m_status = Status.Invalid;
                    }
                }
            }
        }
        /// <summary>
        /// <p> Called in internal when a the sequence object is not in database,
        /// clean up all the state.
        /// </p>
        /// </summary>
        protected void HandleBackendObjectDeletion(bool throwException)
        {
            (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.Sequence);
            // The state is cleared before the exception is thrown, so the object is already reset
            // when the caller catches it.
            ReInitialize();
            if (throwException)
            {
                // The message uses the internal owner and name values, not the public properties.
                throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true));
            }
        }

        /// <summary>
        /// <p>Sets the member variables to reflect that the object is up to date.
        /// </summary>
        protected void SetStates()
        {
            // Called only after the catalog or a DDL statement has confirmed the object.
            // Afterwards Create throws and StartWith becomes read-only.
            m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

        private void AssignDefaultMinMax(bool isAscending)
        {
            // Defaults apply only while no range or start value has been set explicitly. The
            // values come from the connection's type utilities and overwrite minimum, maximum and
            // start together.
            if (!m_isDefaultChanged)
            {
                m_conn.GetTypeUtilsInst().GetSequenceMinMaxDefaults(ref m_currAttributes.m_minValue,
                    ref m_currAttributes.m_maxValue, ref m_currAttributes.m_startWith, isAscending);
            }
        }

        /// <summary>
        /// <p>Initializes the values in the member variables that does not require a round trip to the database.
        /// </summary>
        protected internal void InitAttributes()
        {
            m_currAttributes.InitAttributes();
            // This runs before m_isDefaultChanged is cleared, so the defaults replace min and max
            // only if nothing had been set explicitly before this call.
            AssignDefaultMinMax(m_currAttributes.m_isAscending);
            m_status = Status.Invalid;
            // Cleared so that the next FillSequenceData decides again whether the range counts as
            // explicit.
            m_isDefaultChanged = false;
        }

        #endregion

        #region Class variables

        /// <summary>
        /// Static and shared by every Sequence; it is assigned once by the first constructor.
        /// </summary>
        private static SequenceSQLGenerator m_sequencSQLGenerator = null;

        /// <value>
        /// Status (valid or invalid) of a sequence
        /// </value>
        private Status m_status = Status.Invalid;

        /// <value>
        /// If the user has modified any member variable that is related to default minimum 
        /// value or maximim value, say USER_SET. This is only used when the 
        /// user changes descending/ascending from OFF to ON or ON to OFF
        /// </value>
        private bool m_isDefaultChanged = false;
        
        #endregion

        #region Class SequenceAttributes
        /// <summary>
        /// A plain value holder. m_currAttributes holds the edited values and m_dbAttributes the
        /// saved copy. The nested InitAttributes does not reset min, max or start;
        /// AssignDefaultMinMax handles those.
        /// </summary>
        internal class SequenceAttributes
        {

            //non-default values
            internal decimal m_minValue = 1;
            /// <summary>
            /// Starts at 0; the constructor replaces it through AssignDefaultMinMax.
            /// </summary>
            internal decimal m_maxValue;
            internal decimal m_intervalValue = 1;
            internal decimal m_cacheSize = 20;
            internal decimal m_startWith = 1;
            internal bool m_isRecycle;
            internal bool m_isAscending = true;
            internal bool m_isOrder;

            internal SequenceAttributes()
            {
            }

            /// <summary>
            /// Clones the attributes
            /// </summary>
            /// <returns>Returns the clone of sequence attributes</returns>
            internal SequenceAttributes Clone()
            {
                // Copies all eight fields. A field added to this class must also be added here, or
                // the saved copy will miss it.
                SequenceAttributes dbAttr = new SequenceAttributes();

                dbAttr.m_minValue = m_minValue;
                dbAttr.m_maxValue = m_maxValue;
                dbAttr.m_cacheSize = m_cacheSize;
                dbAttr.m_startWith = m_startWith;
                dbAttr.m_intervalValue = m_intervalValue;
                dbAttr.m_isRecycle = m_isRecycle;
                dbAttr.m_isAscending = m_isAscending;
                dbAttr.m_isOrder = m_isOrder;

                return dbAttr;
            }

        
            /// <summary>
            /// Initializes the object global float, unit variables, and cache
            /// </summary>
            protected internal void InitAttributes()
            {
                //let the sequence builder to assign these
                m_intervalValue = 1;

                //default 20
                m_cacheSize = 20;

                //default no
                m_isRecycle = false;

                //default yes
                m_isAscending = true;

                //default no
                m_isOrder = false;
            }
        }

        #endregion
        ///////////////////////
        /// ADM custom code end
        ///////////////////////
    }
}
