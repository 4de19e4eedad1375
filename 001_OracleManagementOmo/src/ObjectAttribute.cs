using System;
using System.Collections;
using System.Data;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// A datamodel class representing Object Type Attribute.
  /// </summary>
  public class ObjectAttribute : OmoObject, IOracleDrop
  {
    #region Public interface
    /// <summary>
    /// Constructs an ObjectAttribute belonging to the given object type.
    /// </summary>
    /// <param name="paramObjectType">Object type that owns the attribute.</param>
    public ObjectAttribute(ObjectType paramObjectType)
      : base(TypeOfDatabaseObject.ObjectAttribute)
    {
      // The null check runs first because the connection, schema and owner are all read from the
      // parent object type.
      if (paramObjectType == null)
        throw new ArgumentNullException();

      m_conn = paramObjectType.m_conn;
      m_ownerSchema = paramObjectType.OwnerSchemaName;
      m_schema = paramObjectType.m_schema;
      m_parent = paramObjectType;
      m_currAttributes = new ObjectAttrAttributes(m_conn.PreserveCase);
      // Any change to DataType calls ContainedObjectAltered, which saves the database attributes
      // and marks this attribute Modified. Alter only runs statements in that state.
      m_currAttributes.m_type.RegisterDelegate(new ObjectAltered(ContainedObjectAltered));

      // The generator is static and shared by all instances. It is created on the first
      // construction only.
      if (m_sqlGenerator == null)
        m_sqlGenerator = new ObjectAttributeSQLGenerator();
    }

    /// <summary>
    /// DataType value of the Attribute
    /// </summary>
    public OracleDataType DataType
    {
      get { return m_currAttributes.m_type; }
    }

    /// <summary>
    /// Ordinal of the Attribute.
    /// </summary>
    public int Ordinal
    {
      get { return m_currAttributes.m_ordinal; }
    }

    /// <summary>
    /// Is Inherited.
    /// </summary>
    public bool IsInherited
    {
      // Throws OmoException on V8I or older. The INHERITED column is only read above V8I.
      get { CheckSupportInDBVersion(); return m_currAttributes.m_isInherited; }
    }

    /// <summary>
    /// Display any compilation warnings from the most recent operation that caused the Attribute to be
    /// compiled. Each call to Alter will reset the error list.
    /// </summary>
    public ErrorCollection Errors
    {
      get
      {
        // Errors are only available for an attribute that is in the database and initialized.
        if (m_state != ObjectState.InDatabase)
          throw new InvalidOperationException();

        if (m_state == ObjectState.InDatabase && !m_isInitialized)
          throw new InvalidOperationException();

        // Errors are fetched from the database only when a warning was raised during the last Add
        // or Alter.
        if (m_compileError == true)
          FetchErrorsFromDB();
        m_compileError = false;

        // The collection is handed over once. A second read returns null until another compile
        // raises a warning.
        ErrorCollection errs = m_errorCollection;
        m_errorCollection = null;
        return errs;
      }
    }

    /// <summary>
    /// Gets or sets whether the attribute is marked for drop.
    /// </summary>
    public bool MarkForDrop
    {
      get { return m_isMarkedForDrop; }
      set { m_isMarkedForDrop = value; }
    }

    /// <summary>
    /// Call this method to Initialize an object before performing DML operations like
    /// Add, Drop and Alter.
    /// </summary>
    public override void Initialize()
    {
      // Only a prototype is rejected. Any other state becomes initialized.
      if (m_state == ObjectState.NotInDatabase)
        throw new InvalidOperationException();

      m_isInitialized = true;
    }

    /// <summary>
    /// Refreshes the properties of the object. Call this method as often as needed to maintain sync with the database. This
    /// method works only when the object is in the database aand in the initialized state. Refreshing data in an object
    /// resets its state to 'Database'.
    /// </summary>
    protected override void DoRefresh()
    {
      if (m_isInitialized == false || m_state != ObjectState.InDatabase)
        throw new InvalidOperationException();

      GetDataFromDb();
      // A refresh discards any pending drop mark.
      m_isMarkedForDrop = false;
    }

    /// <summary>
    /// This method Alters the object in the database if it has been modified after it was
    /// fetched from the database. The method will throw an OmoException if the object is not
    /// initialized or does not already exist in the database.
    /// </summary>
    /// <param name="appedSchemaName">Prepend the schema name to SQL object name with "schemaname."</param>
    /// <returns>true if compilation of Type Attributes succeed, false otherwise</returns>
    public bool Alter(bool appedSchemaName)
    {
      try
      {
        CheckSupportInDBVersion();
        CheckInitializedIfInDB();
        CheckInitializedForParent();

        if (m_state != ObjectState.InDatabase)
          throw new InvalidOperationException();

        // Errors are reset before the statements run, so the warning flag reflects this call only.
        ReInitErrorCollection();
        OracleCommand stmt = null;

        //No need to alter it, if object is not modified
        if (m_internalState == InternalObjectState.Modified)
        {
          stmt = InitAndGetOracleCommand;

          ArrayList alterSQLs = m_sqlGenerator.GetAlterSQLs(this, true, appedSchemaName);
          for (int i = 0; i < alterSQLs.Count; i++)
          {
            stmt.CommandText = (string)alterSQLs[i];
            // Parameters are cleared because the command is shared with the refresh query, which
            // binds three parameters.
            stmt.Parameters.Clear();
            Utils.ExecuteNonQuery(stmt);
          }

          // ObjectExists resets the internal state to Database and drops the saved snapshot before
          // the warning flag is checked.
          ObjectExists();

          if (m_compileError)
            return false;

          return true;
        }
        else
          return false;
      }
      catch (OracleException ex)
      {
        throw new OmoException(ex);
      }
    }

    /// <summary>
    /// This method drops the object from the database if the object is in the database and initalized. The
    /// object will be moved to the 'Initialized' state once the drop statement is successful. The method
    /// will throw an OmoException if the object does not already exist in the database or if the object was not
    /// initialized before the call.
    /// </summary>
    /// <param name="appendSchemaName">Prepend the schema name to SQL object name with "schemaname."</param>
    public void Drop(bool appendSchemaName)
    {
      InternalObjectState prevState = InternalObjectState.Database;
      try
      {
        if (m_isInitialized == false)
          throw new InvalidOperationException();

        CheckSupportInDBVersion();
        CheckInitializedForParent();
        SaveDBAttributes(InternalObjectState.Dropped);

        ReInitErrorCollection();
        OracleCommand stmt = null;
        // Captured after SaveDBAttributes. If the Oracle error comes before this line, the state
        // is restored to Database.
        prevState = m_internalState;
        stmt = InitAndGetOracleCommand;

        var dropSql = m_sqlGenerator.GetDropSQLs(this, true, appendSchemaName);
        // Only the first generated drop statement is executed.
        stmt.CommandText = (string)dropSql[0];

        stmt.Parameters.Clear();
        Utils.ExecuteNonQuery(stmt);
        // Reinitializes the attribute and removes it from the parent's list without throwing.
        ObjectNotExists(false);
      }
      catch (OracleException ex)
      {
        m_internalState = prevState;
        throw new OmoException(ex);
      }
    }

    /// <summary>
    /// Gets the drop statement for the attribute.
    /// </summary>
    /// <param name="appendSchemaName">Prepend the schema name to SQL object name with "schemaname."</param>
    public string GetDropSQL(bool appendSchemaName)
    {
      CheckInitializedIfInDB();

      var dropSql = m_sqlGenerator.GetDropSQLs(this, false, appendSchemaName);
      return (string)dropSql[0];
    }

    /// <summary>
    /// This method Creates the Object Type Attribute in the database. Can be called after a call to Drop or after the object
    /// is initialized and its parent object is either in the database or is a prototype. If the object is in the prototype
    /// state, all objects upwards in the hierarchy will also be created in the database. The method will throw an OmoException
    /// if the required initialization states are not in place. This method also returns a value indicating whether the Type is
    /// compiled successfully.
    /// <exception cref="OmoException">OmoException is thrown if the object is not initialized.</exception>
    /// </summary>
    /// <param name="appendSchemaName">Prepend the schema name to SQL object name with "schemaname."</param>
    /// <returns> true if compilation of Type Attributes succeed, false otherwise</returns>
    public bool Add(bool appendSchemaName)
    {
      try
      {
        CheckSupportInDBVersion();
        //this object should not be in database, its parent object is not checked
        //or initialized because parent object may be a prototype at design time

        //this object should not be in database
        CheckInitializedForParent();

        // Only a prototype can be added. An attribute already in the database is rejected.
        if (m_state != ObjectState.NotInDatabase)
          throw new InvalidOperationException();

        ReInitErrorCollection();

        OracleCommand stmt = null;
        stmt = InitAndGetOracleCommand;

        var addSql = m_sqlGenerator.GetCreateSQLs(this, true, appendSchemaName);
        stmt.CommandText = (string)addSql[0];
        stmt.Parameters.Clear();
        Utils.ExecuteNonQuery(stmt);

        // The attribute joins the parent's list only after the create statement succeeded.
        ObjectExists();
        ((ObjectType)m_parent).AttributesForInternalUse.Add(this);

        if (m_compileError)
          return false;

        return true;
      }
      catch (OracleException ex)
      {
        throw new OmoException(ex);
      }
    }

    /// <summary>
    /// Gets the alter statement for the attribute.
    /// </summary>
    public string GetAlterSQL(bool appendSchemaName)
    {
      CheckInitializedIfInDB();
      ArrayList alterSQL = m_sqlGenerator.GetAlterSQLs(this, false, appendSchemaName);
      // Only the first statement is returned, even though Alter may execute several.
      return (string)alterSQL[0];
    }


    /// <summary>
    /// Refreshes all the properties of the object regardless of whether or not they are altered.
    /// </summary>
    public void RefreshAllProperties()
    {
      // Unlike DoRefresh, this returns silently when the attribute is not in the database and does
      // not require initialization.
      if (m_state != ObjectState.InDatabase)
        return;

      GetDataFromDb();
      m_isMarkedForDrop = false;
    }

    #endregion

    #region Private / Internal members

    /// <summary>
    /// Initialize the attributes and objects of this object
    /// </summary>
    internal override void ReInitialize()
    {
      m_dbAttributes = null;
      ReInitErrorCollection();
      m_currAttributes.ReInitialize();
      base.ReInitialize();
    }

    /// <summary>
    /// Internal Use Only
    /// </summary>
    internal string GetAttributeDefinitionStmt(bool throwEx, bool appendSchemaName)
    {
      return m_sqlGenerator.GetAttributeDefinition(this, throwEx, appendSchemaName);
    }

    private void SetOrdinal(int pOrdinal)
    {
      m_currAttributes.m_ordinal = pOrdinal;
    }

    internal void ExtractAttributeInfo(OracleDataReader tmpDataReader)
    {
      int ordinal = tmpDataReader.GetOrdinal("ATTR_NO");
      // ATTR_NO is read through OracleDecimal and converted to int, so a null value is not handled
      // here.
      SetOrdinal(((OracleDecimal)tmpDataReader.GetOracleValue(ordinal)).ToInt32());

      // On V8I or older the INHERITED column is not read and m_isInherited keeps its previous
      // value.
      if (m_conn.DBVersion > DatabaseVersion.Ora8i)
      {
        object obj = tmpDataReader["INHERITED"];
        if (!(obj is System.DBNull))
          m_currAttributes.m_isInherited = ((string)obj == "YES") ? true : false;
      }
        
      object charcterSetNameond = tmpDataReader["CHARACTER_SET_NAME"];
      if (!(charcterSetNameond is System.DBNull))
        m_currAttributes.m_type.CharacterSet = (string)charcterSetNameond;

      m_currAttributes.m_type.SetDataTypeAttributes(tmpDataReader["TYPE_NAME"], tmpDataReader["TYPE_MOD"]);
      object obj2 = tmpDataReader["TYPE_OWNER"];
      if (!(obj2 is System.DBNull))
        m_currAttributes.m_type.TypeSchema = (string)obj2;

      ordinal = tmpDataReader.GetOrdinal("LENGTH");
      object size = tmpDataReader.GetOracleValue(ordinal);
      // db accepts null length...check for null and leave the
      // default length value
      OracleDecimal sizeNumber = (OracleDecimal)size;
      // A null length leaves the data type's default size in place.
      if (!sizeNumber.IsNull)
        m_currAttributes.m_type.Size = sizeNumber.ToInt32();

      ordinal = tmpDataReader.GetOrdinal("PRECISION");
      object precision = tmpDataReader.GetOracleValue(ordinal);
      OracleDecimal precisionNumber = (OracleDecimal)precision;
      // A null precision only sets IsDefaultPrecision. Precision keeps its previous value, and
      // scale below works the same way.
      if (!precisionNumber.IsNull)
      {
        m_currAttributes.m_type.IsDefaultPrecision = false;
        m_currAttributes.m_type.Precision = precisionNumber.ToInt32();
      }
      else
      {
        //DB has null as precision
        m_currAttributes.m_type.IsDefaultPrecision = true;
      }

      ordinal = tmpDataReader.GetOrdinal("SCALE");
      object scale = tmpDataReader.GetOracleValue(ordinal);
      OracleDecimal scaleNumber = (OracleDecimal)scale;
      if (!scaleNumber.IsNull)
      {
        m_currAttributes.m_type.IsDefaultScale = false;
        m_currAttributes.m_type.Scale = scaleNumber.ToInt32();
      }
      else
      {
        //DB has null as scale..set isdefaultscale to true
        m_currAttributes.m_type.IsDefaultScale = true;
      }
    }

    /// <summary>
    /// Marks the attribute initialized as well as present, so a successful Add needs no separate
    /// Initialize.
    /// </summary>
    internal void ObjectExists()
    {
      m_isInitialized = true;
      m_state = ObjectState.InDatabase;
      m_internalState = InternalObjectState.Database;
      m_dbAttributes = null;
    }

    internal void ObjectNotExists(bool throwException)
    {
      // Clears the saved snapshot, errors and type settings before removing the attribute from the
      // parent's list.
      ReInitialize();
      ((ObjectType)m_parent).AttributesForInternalUse.Remove(this);

      if (throwException == true)
      {
        string nameToDisplay = Utils.GetQualifiedName(null, InternalOwnerSchemaName,
                               InternalName, false, true);

        string[] args = new string[1];
        args[0] = nameToDisplay;
        throw new OmoException(ErrRes.OBJECT_DELETED, args);
      }
    }

    private void FetchErrorsFromDB()
    {
      // Warnings are fetched for the parent object type, since the attribute is compiled as part
      // of that type.
      m_errorCollection = SrcTypeHelper.FetchErrors(m_conn, m_parent.m_name, SchemaObjectType.ObjectType,
                                                    m_parent.m_ownerSchema, true);
    }

    private void ReInitErrorCollection()
    {
      m_compileError = false;

      if (m_errorCollection != null)
      {
        m_errorCollection.Clear();
        m_errorCollection = null;
      }
    }

    protected internal void InitAttributes()
    {
      m_currAttributes.InitAttributes();
      ReInitErrorCollection();
    }

    internal class ObjectAttrAttributes
    {
      internal OracleDataType m_type;
      internal bool m_isInherited = false;
      /// <summary>
      /// -1 means the ordinal has not been read from the database.
      /// </summary>
      internal int m_ordinal = -1;
      internal bool m_preserveCase = false;

      internal ObjectAttrAttributes(bool preserveCase)
      {
        m_preserveCase = preserveCase;
        m_type = new OracleDataType(preserveCase, true);
      }

      protected internal void InitAttributes()
      {
        m_type.Init();
        m_isInherited = false;
        m_ordinal = -1;
      }

      internal void ReInitialize()
      {
        m_type.ReInitialize();
      }

      internal ObjectAttrAttributes Clone()
      {
        ObjectAttrAttributes clone = new ObjectAttrAttributes(m_preserveCase);
        // The data type is cloned, so later edits to the current attributes do not change the
        // snapshot.
        clone.m_type = (OracleDataType)m_type.Clone();
        clone.m_ordinal = m_ordinal;
        clone.m_isInherited = m_isInherited;
        clone.m_preserveCase = m_preserveCase;

        return clone;
      }
    }

    private Oracle.DataAccess.Client.OracleCommand InitAndGetOracleCommand
    {
      get
      {
        // One command is created per instance and reused. The warning handler is attached to the
        // connection only once.
        if (m_command == null)
        {
          m_command = new OracleCommand();
          m_command.Connection = m_conn.GetConnection();
          m_command.CommandType = CommandType.Text;
          m_command.Connection.InfoMessage += new OracleInfoMessageEventHandler(this.CollWarningHandler);
        }
        return m_command;
      }
    }

    private void GetDataFromDb()
    {
      OracleCommand selCmd = null;
      OracleDataReader reader = null;

      try
      {
        if (m_currAttributes.m_type == null)
          m_currAttributes.m_type = new OracleDataType(m_conn.PreserveCase, true);

        selCmd = InitAndGetOracleCommand;
        selCmd.CommandText = ObjectAttributeSQLContainer.GetRefreshQuery(m_conn.DBVersion);
        selCmd.Parameters.Clear();

        selCmd.Parameters.Add("OBJECTTYPENAME", OracleDbType.Varchar2, m_parent.Name, ParameterDirection.Input);
        selCmd.Parameters.Add("OBJECTTYPESCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input);
        selCmd.Parameters.Add("ATTRNAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input);

        // bind by name is set to true to accomodate multiple use of bind variable OBJECTTYPENAME and
        // OBJECTTYPESCHEMA
        selCmd.BindByName = true;
        // also set statement caching to disabled as this causes big problems
        selCmd.AddToStatementCache = false;

        reader = Utils.Execute(selCmd);
        int recordCount = 0;
        while (reader.Read())
        {
          // Only the first row is extracted. Any further rows are counted and ignored.
          if (recordCount == 0)
          {
            // Attributes are reset only for initialized objects. Otherwise the row is read over
            // the current values.
            if (m_isInitialized == true)
              InitAttributes();
            ExtractAttributeInfo(reader);
          }
          recordCount++;
        }

        if (recordCount == 0)
        {
          // No row means the attribute is gone. It is removed from the parent and an OmoException
          // naming it is thrown.
          ObjectNotExists(throwException: true);
        }
        else
        {
          ObjectExists();
        }
      }
      catch (OracleException ex)
      {
        throw new OmoException(ex);
      }
      finally
      {
        if (reader != null)
        {
          // The reader is closed in every case. The command is kept for reuse.
          reader.Close();
          reader.Dispose();
        }
      }
    }

    protected override void CloneAttributes()
    {
      m_dbAttributes = m_currAttributes.Clone();
    }

    private void CollWarningHandler(object src, OracleInfoMessageEventArgs args)
    {
      // The connection raises the message, so its sender is the connection of this attribute's
      // command.
      if (m_command != null && src.Equals(m_command.Connection) == true)
        m_compileError = true;
    }

    private void CheckSupportInDBVersion()
    {
      // Attribute operations are not supported on V8I or older.
      if (m_conn.DBVersion <= DatabaseVersion.Ora8i)
      {
        throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, (string[])null);
      }
    }

    private void ContainedObjectAltered()
    {
      SaveDBAttributes(InternalObjectState.Modified);
    }

    /// <summary>
    ///  Override to include collections created on demand. Currently this
    ///  case does not occur
    /// </summary>
    protected internal override void MarkChildObjectsAsNotFetched(bool fromConnection)
    {
      base.MarkChildObjectsAsNotFetched(fromConnection);
      m_isMarkedForDrop = false;
    }
    #endregion

    #region Data Members

    internal ObjectAttrAttributes m_currAttributes;
    internal ObjectAttrAttributes m_dbAttributes;

    private OracleCommand m_command;

    private static ObjectAttributeSQLGenerator m_sqlGenerator;

    private ErrorCollection m_errorCollection;
    private bool m_compileError = false;

    private bool m_isMarkedForDrop = false;
    #endregion
  }
}
