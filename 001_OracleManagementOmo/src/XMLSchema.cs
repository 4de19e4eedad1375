using System;
using System.Data;
using System.IO;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Collections;
using System.Text;
using System.Collections.Specialized;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Represents an XML schema in an Oracle database.
  /// </summary>
  public partial class XMLSchema : OmoObject, IOracleDrop
  {
    // -----------------
    //  Private Members
    // -----------------
    #region Private Members
    private OracleDate m_modDateTime;
    private OracleDate m_crtDateTime;
    private String m_schemaURL = String.Empty;
    private String m_schemaText;
    private String m_fullQualURL;
    private Boolean m_isLocal;
    private Status m_status = Status.Invalid;
    internal Boolean m_isSchemaAccessed;
    private OracleCommand m_command;
    private Boolean m_generateTypes;
    private Boolean m_generateBean;
    private Boolean m_forceCreate;
    private Boolean m_generateTables;


    //
    // SqlGenerator is to create SQLs for DML operations.
    //
    private static XMLSchemaSQLGenerator m_sqlGenerator;

    #endregion

    // ---------------------
    //  Private Methods
    // ---------------------
    #region Private Methods
    /// <summary>
    /// Retrieves XMLSchema type data fields from the server.
    /// </summary>
    private void GetDataFromDB()
    {
      int nRow = 0;
      OracleDataReader tmpDataReader = null;

      try
      {
        // The query shape depends on the server version, on whether the object is initialized, and
        // on whether its source was read.
        String tmpSQL = XMLSchemaSQLContainer.GetInitializeRefreshSQL(m_conn.DBVersion, m_isInitialized, m_isSchemaAccessed);
        tmpDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSQL, m_name, m_ownerSchema, SchemaObjectType.XmlSchema, m_conn, false, false);
        while (tmpDataReader.Read())
        {
          // Only the first row is read into the object; further rows are only counted.
          if (nRow == 0)
          {
            // An initialized object is reset to defaults first, so values missing from the row do
            // not survive from an earlier load.
            if (m_isInitialized)
				Init();
	          // Source is re-read only if it had been accessed before; dates are always extracted
	          // here.
	          ExtractSchemaInfo(tmpDataReader, m_isSchemaAccessed, true);
		  }
          nRow++;
        }

        // No row means the object is gone from the server. It is reset and detached from its
        // parent, and OBJECT_DELETED is thrown.
        if (nRow == 0)
        {
          ReInitialize();
          (m_parent as Schema).RemoveDBObject(this, SchemaObjectType.XmlSchema);
          throw new OmoException(ErrRes.OBJECT_DELETED, new String[] {Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true)});
        }
        ObjectExists();
      }

      catch (OracleException e)
      {
        throw new OmoException(e);
      }
      finally
      {
        if (tmpDataReader != null) tmpDataReader.Dispose();
      }
    }

    /// <summary>
    /// Gets the source of the XMLSchema from the database.
    /// </summary>
    private void GetSchemaFromDB()
    {
      int nRow = 0;
      OracleDataReader tmpDataReader = null;

      try
      {
          String tmpSQL = XMLSchemaSQLContainer.GetSourceSQL(m_conn.DBVersion);
        tmpDataReader = SrcTypeHelper.ExecuteQueryForSrcTypes(tmpSQL, m_name, m_ownerSchema, SchemaObjectType.XmlSchema, m_conn, false, false);
        // If several rows come back, the last non-null text wins.
        while (tmpDataReader.Read())
        {
          ExtractSchemaText(tmpDataReader);

          nRow++;
        }
        // This is set even when no row was returned, so the SchemaText getter queries at most once
        // until ReInitialize clears the flag.
        m_isSchemaAccessed = true;
      }

      catch (OracleException e)
      {
        throw new OmoException(e);
      }
      finally
      {
        if (tmpDataReader != null)
        {
            tmpDataReader.Close();
            tmpDataReader.Dispose();
        }
      }
    }

    /// <summary>
    /// Execute the query to get all XMLSchema
    /// </summary>
    /// <param name="pObjList">object list</param>
    /// <param name="pConn">Connection</param>
    /// <param name="pRefresh">if true refresh, else initialize</param>
    /// <returns></returns>
    private static bool BatchUpdate(Hashtable pObjList, Connection pConn, Boolean pRefresh)
    {
      XMLSchema obj = null;

      // Batch initialize makes no round trip. It only flags every object as initialized, and
      // details load later on demand.
      if (pRefresh == false)
      {
        foreach (DictionaryEntry de in pObjList)
        {
            XMLSchema tmpObj = (XMLSchema)de.Value;
            tmpObj.m_isInitialized = true;
        }
        return true;
      }
      OracleDataReader tmpDataReader = null;
      try
      {
        StringBuilder tstrSchTmpBuffer = new StringBuilder();
        StringBuilder tstrSchBuffer = new StringBuilder();
        StringBuilder tstrObjBuffer = new StringBuilder();
        bool bFirstRow = true;
        bool bSchemaAccessed = false;
        String priorName = String.Empty;
        String priorOwner = String.Empty;
        String priorInfoType = String.Empty;
        String objName, objOwner;
        String infoType = String.Empty;
        Hashtable tlist = null;

        foreach (DictionaryEntry de in pObjList)
        {
          XMLSchema xmlObj = (XMLSchema)de.Value;

          // Names are escaped because they are placed inside quoted literals in the generated
          // where clauses.
          objName = Utils.EscapeSpecialStringLiteralCharacters(xmlObj.m_name);
          objOwner = Utils.EscapeSpecialStringLiteralCharacters(xmlObj.m_ownerSchema);

          tlist = pObjList;

          // Separators go before every term except the first. The source clause gets one only when
          // an earlier object already added a term, so objects whose source is skipped leave no
          // stray OR.
          if (bFirstRow == false)
          {
            tstrSchTmpBuffer.Append("\r\n");
            tstrSchTmpBuffer.Append(" ").Append("OR").Append(" ");
            if (xmlObj.m_isSchemaAccessed)
            {
              if (bSchemaAccessed)
              {
                tstrSchBuffer.Append("\r\n");
                tstrSchBuffer.Append(" ").Append("OR").Append(" ");
              }
            }
            tstrObjBuffer.Append("\r\n");
            tstrObjBuffer.Append(" ").Append("OR").Append(" ");
          }
          else
          {
            tstrSchTmpBuffer.Append("(");
            tstrSchBuffer.Append("(");
            tstrObjBuffer.Append("(");
            bFirstRow = false;
          }

          // For objects A (source read) and B (not) owned by S, the type clause becomes
          // ((OWNER='S' AND INT_OBJNAME='A' ) OR (OWNER='S' AND INT_OBJNAME='B' ) ), with each OR
          // on a new line. The source clause is only ((OWNER='S' AND INT_OBJNAME='A' ) ).
          tstrSchTmpBuffer.Append("(").Append("OWNER").Append("=");
          tstrSchTmpBuffer.Append("'").Append(objOwner).Append("'").Append(" ").Append(
            "AND").Append(" ");

          tstrSchTmpBuffer.Append("INT_OBJNAME").Append("=");
          tstrSchTmpBuffer.Append("'").Append(objName).Append("'").Append(" ").Append(")");

          tstrSchTmpBuffer.Append(" ");

          // Source is re-fetched only for objects whose text was already read, so unread sources
          // stay lazy.
          if (xmlObj.m_isSchemaAccessed)
          {
            bSchemaAccessed = true;

            tstrSchBuffer.Append("(").Append("OWNER").Append("=");
            tstrSchBuffer.Append("'").Append(objOwner).Append("'").Append(" ").Append(
              "AND").Append(" ");

            tstrSchBuffer.Append("INT_OBJNAME").Append("=");
            tstrSchBuffer.Append("'").Append(objName).Append("'").Append(" ").Append(")");

            tstrSchBuffer.Append(" ");
          }

          // The date clause matches on object name alone, without the owner.
          tstrObjBuffer.Append("(").Append("OBJECT_NAME").Append("=");
          tstrObjBuffer.Append("'").Append(objName).Append("'").Append(" ").Append(")").Append(" ");

        }

        // With an empty list no parentheses are added, and all three clauses stay empty.
        if (bFirstRow == false)
        {
          tstrSchTmpBuffer.Append(")");
          tstrSchBuffer.Append(")");
          tstrObjBuffer.Append(")");

        }

        String tmpSQL;

        StringCollection col = new StringCollection();


        tmpSQL = XMLSchemaSQLContainer.GetBatchSchemaSQL(pConn.DBVersion);
        // An empty query text for this server version means that statement is not run.
        if (tmpSQL.Length != 0)
        {

          col.Add(tmpSQL.Replace("<WHERECLAUSETYP>", tstrSchTmpBuffer.ToString()));
        }

        //
        // If there is something to SQL, execute it
        //
        if (bSchemaAccessed)
        {
          col.Add(XMLSchemaSQLContainer.GetBatchSrcSQL(pConn.DBVersion).Replace("<WHERECLAUSESRC>", tstrSchBuffer.ToString()));

        }

        tmpSQL = XMLSchemaSQLContainer.GetBatchDateSQL(pConn.DBVersion);
        if (tmpSQL.Length != 0)
        {

          col.Add(tmpSQL.Replace("<WHERECLAUSEOBJ>", tstrObjBuffer.ToString()));
        }

        //
        // Mark all objects as dropped until they are found in the results.
        Utils.ChangeState(pObjList, ObjectState.NotInDatabase, InternalObjectState.Dropped);

        // Statements run in the order they were added: type rows, then source rows, then date
        // rows. Every object was marked Dropped just above, and only ObjectExists clears that
        // mark.
        StringEnumerator enumerator = col.GetEnumerator();

        for (int nStmt = 0; enumerator.MoveNext(); nStmt++)
        {
          if (tmpDataReader != null)
          {
            tmpDataReader.Dispose();
            tmpDataReader = null;
          }
          tmpDataReader = Utils.Execute(pConn, (String)enumerator.Current, null);

          while (tmpDataReader.Read())
          {

            infoType = ((String)tmpDataReader["INFOTYPE"]).Trim().ToUpper();
            objOwner = (String)tmpDataReader["OWNER"];
            objName = (String)tmpDataReader["NAME"];

            // Rows are handled in groups of one object and one info type. A new group starts
            // whenever the name, owner or info type changes. The prior values carry over from one
            // statement's reader to the next.
            if ((priorName.Length == 0) || (priorOwner.Length == 0) ||
              (String.Compare(priorName, objName) != 0) ||
              (String.Compare(priorOwner, objOwner) != 0) ||
              (String.Compare(priorInfoType, infoType) != 0)
              )
            {
              // The finished group's object is marked as existing only when that group was
              // TYPEINFO. An object seen only in source or date rows therefore stays Dropped.
              if ((priorName.Length != 0) && (priorOwner.Length != 0) &&
                (String.Compare(priorInfoType, "TYPEINFO") == 0))
              {
                if (obj != null)
                {
                  obj.ObjectExists();
                }
              }

              // Rows are matched to objects by owner, a dot, then name, so the hashtable must be
              // keyed that way. A row for an object not in the list leaves obj null, and its
              // values are skipped.
              obj = (XMLSchema)tlist[objOwner + "." + objName];

              // Defaults are reset only for objects that are already initialized, before the type
              // row overwrites them.
              if ((String.Compare(infoType, "TYPEINFO") == 0) &&
                (obj != null) && obj.m_isInitialized)
              {
                obj.Init();
              }
            }

            if (obj != null)
            {
              // Type rows here are read without source or dates. Those come from their own
              // statements.
              if (String.Compare(infoType, "TYPEINFO") == 0)
              {
                obj.ExtractSchemaInfo(tmpDataReader, false, false);
              }
              else if (String.Compare(infoType, "SOURCEINFO") == 0)
              {
                obj.ExtractSchemaText(tmpDataReader);
              }
              else if (String.Compare(infoType, "DATEINFO") == 0)
              {
                obj.ExtractDateInfo(tmpDataReader);
              }

              priorName = objName;
              priorOwner = objOwner;
              priorInfoType = infoType;
            }
          }

        }
        // The loop never closes its last group, so the last TYPEINFO object is marked as existing
        // here.
        if ((String.Compare(priorInfoType, "TYPEINFO") == 0) &&
          (obj != null))
        {
          obj.ObjectExists();
        }
        bool returnValue = true;
        foreach (DictionaryEntry de in pObjList)
        {
          XMLSchema xmlObj = (XMLSchema)de.Value;

          // Still Dropped means no TYPEINFO row matched this object. It is reset and removed from
          // its parent, and the method returns false while the other objects keep their refreshed
          // values.
          if (xmlObj.m_internalState == InternalObjectState.Dropped)
          {
            xmlObj.ReInitialize();
            (xmlObj.m_parent as Schema).RemoveDBObject(xmlObj, SchemaObjectType.XmlSchema);
            returnValue = false;
          }
        }
        return returnValue;
      }

      catch (OracleException e)
      {
        throw new OmoException(e);
      }
      finally
      {
        if (tmpDataReader != null) tmpDataReader.Dispose();
      }

    }

    /// <summary>
    /// gets the OracleCommand.
    /// </summary>
    private OracleCommand InitAndGetOracleCommand
    {
      get
      {
        // The command is created once per instance and reused. Each caller clears its parameters
        // before binding new ones.
        if (m_command == null)
        {
          m_command = new OracleCommand();
          m_command.Connection = m_conn.GetConnection();
		m_command.CommandType = CommandType.Text;
        }
        return m_command;
      }
    }

    /// <summary>
    /// Extracts source of the XMLSchema into the underlying type.
    /// </summary>
    private void ExtractSchemaText(OracleDataReader tmpDataReader)
    {
      Object tmpObj = tmpDataReader["SCHEMATEXT"];
      // A null column leaves the previous text unchanged.
      if ((tmpObj is DBNull) == false)
      {
        m_schemaText = (String)tmpObj;
      }
    }

    /// <summary>
    /// Extracts XMLSchema type info from the "tmpDataReader" and assigns to 
    /// internal members.
    /// </summary>
    /// <param name="tmpDataReader">holds the result of some query.</param>
    /// <param name="pfetchSchema">True if the schema source should be extracted, otherwise false</param>
    /// <param name="pExctractDates">Used to extract date informations if it is true</param>
    protected internal void ExtractSchemaInfo(OracleDataReader tmpDataReader, Boolean pfetchSchema, Boolean pExctractDates)
    {
      Object tmpObj = null;

      //
      // Extract Schema URL (this is applicable for the fetch all params case
      // also.
      //
      tmpObj = tmpDataReader["SCHEMA_URL"];
      if ((tmpObj is DBNull) == false)
      {
        m_schemaURL = (String)tmpObj;
      }

      //
      // Extract Is Local (this is applicable for the fetch all params case
      // also.
      //
      tmpObj = tmpDataReader["LOCAL"];
      if ((tmpObj is DBNull) == false)
      {
        // Only the exact value "YES" means local; any other non-null value clears the flag.
        m_isLocal = ((String)tmpObj == "YES") ? true : false;
      }

      if (pfetchSchema == true)
        ExtractSchemaText(tmpDataReader);

      //
      // Extract name from query result.  This should not be in ExtracInfo()
      // because, user could have used qualified URL
      //
      tmpObj = tmpDataReader["NAME"];
      if ((tmpObj is DBNull) == false)
      {
        m_name = (String)tmpObj;
      }

      //
      // Extract fully qualified URL from the resultset.
      //
      tmpObj = tmpDataReader["QUAL_SCHEMA_URL"];
      if ((tmpObj is DBNull) == false)
      {
        m_fullQualURL = (String)tmpObj;
      }

      if (pExctractDates == true)
        ExtractDateInfo(tmpDataReader);

    }

    /// <summary>
    /// Extracts date info and status from the result
    /// </summary>
    /// <param name="tmpDataReader"></param>
    private void ExtractDateInfo(OracleDataReader tmpDataReader)
    {
      Object tmpObj = null;
      // Dates and status are read only for initialized objects on servers newer than
      // ORACLE_920000_VERSION. Otherwise the fields keep their values, and the date getters throw
      // while the dates are null.
      if (m_isInitialized && m_conn.DBVersion > DatabaseVersion.Ora9iR2)
      {
        m_crtDateTime = tmpDataReader.GetOracleDate(tmpDataReader.GetOrdinal("CREATED"));
        m_modDateTime = tmpDataReader.GetOracleDate(tmpDataReader.GetOrdinal("LAST_DDL_TIME"));

        tmpObj = tmpDataReader["STATUS"];
        if ((tmpObj is DBNull) == false)
        {
          // This match is case-sensitive, unlike the one in GetBasicProperties. Any other non-null
          // status is Invalid, and a null status leaves the old value.
          if ((String)tmpObj == "VALID")
          {
            this.m_status = Status.Valid;
          }
          else
          {
            this.m_status = Status.Invalid;
          }
        }
      }
    }

    /// <summary>
    /// Object has been initialized and assume that it is there in Database. 
    /// So reset the flags appropriately.
    /// </summary>
    /// 
    private void ObjectExists()
    {
      m_state = ObjectState.InDatabase;
      m_internalState = InternalObjectState.Database;
      m_isInitialized = true;
    }

    /// <summary>
    /// Object has been re-initialized and there is something wrong. So it is
    /// not there in the database.
    /// </summary>
    /// 
    private void ObjectNotExists()
    {
      m_state = ObjectState.NotInDatabase;
      m_isInitialized = false;
      m_internalState = InternalObjectState.New;
    }

    /// <summary>
    /// For INITIALIZE,Register, validate and generate,
    /// requires parends to be initialized 
    /// </summary>
    private void CheckInitializedParentOnly()
    {
      if (m_parent.IsInitialized == false)
      {
        throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED,
          new String[] { m_parent.InternalName });
      }
    }

    /// <summary>
    /// Executes SQL's for registering an XMLSchema.
    /// This methods and parameter signatures are based on Table design.
    /// For XML Schemas this might not be the right thing to do 
    /// but in the absence of other alternatives this is the best that we can do
    /// </summary>
    private void RegisterSchema(String pSchemaText, Boolean appendSchemaName)
    {
      OracleDataReader tmpDataReader = null;
      Int32 nRow;

      try
      {
        OracleCommand cmd = null;

        cmd = InitAndGetOracleCommand;
        cmd.CommandType = System.Data.CommandType.Text;
        // The first generated statement performs the registration and binds the source as the
        // SCHEMATEXT CLOB.
        cmd.CommandText = (String)(m_sqlGenerator.GetCreateSQLs(this,true,appendSchemaName))[0];

        cmd.Parameters.Clear();
        // Without explicit text, the SchemaText property supplies it. For an object not yet in the
        // database, that is the locally set text.
        if (pSchemaText == null)
        {
          cmd.Parameters.Add("SCHEMATEXT",
            OracleDbType.Clob,
            this.SchemaText,
            ParameterDirection.Input);
        }
        else
        {
          cmd.Parameters.Add("SCHEMATEXT",
            OracleDbType.Clob,
            pSchemaText,
            ParameterDirection.Input);
         
        }

        Utils.ExecuteNonQuery(cmd);

        cmd.AddToStatementCache = true;
        // The object name is read back by schema URL after registration, because the server's name
        // replaces the local one.
        cmd.CommandText = XMLSchemaSQLContainer.GetObjNameSQL(m_conn.DBVersion);
        cmd.Parameters.Clear();
        cmd.Parameters.Add("SCHEMAURL", OracleDbType.Varchar2, m_schemaURL, ParameterDirection.Input);
        tmpDataReader = Utils.Execute(cmd);

        nRow = 0;
        while (tmpDataReader.Read())
        {
          Object tmpObj = tmpDataReader["NAME"];
          if ((tmpObj is DBNull) == false)
          {
            m_name = (String)tmpObj;
          }
          nRow++;
        }

        // Status becomes Valid only after the statements ran, because a failing statement throws
        // before this point.
        this.m_status = Status.Valid;
        if (nRow < 0)
        {
          ObjectNotExists();
        }
        else
        {
          // Registering adds or replaces this object in the parent schema's collection.
          ObjectExists();
          (this.m_parent as Schema).AddOrReplaceDBObject(this, SchemaObjectType.XmlSchema);
        }
      }

      catch (OracleException e)
      {
        throw new OmoException(e);
      }
      finally
      {
        if (tmpDataReader != null) tmpDataReader.Dispose();
      }
    }

    #endregion

    // -------------
    //  Constructor
    // -------------
    #region Constructor

    /// <summary>
    /// Creates an instance of an <code>Oracle.Management.Omo.XMLSchema</code> 
    /// object.
    /// </summary>
    /// <param name="paramSchema"> The Schema parent that the 
    /// <code>Oracle.Management.Omo.XMLSchema</code> instance uses.</param>
    public XMLSchema(Schema paramSchema)
      : base(SchemaObjectType.XmlSchema, TypeOfDatabaseObject.XmlSchema)
    {
      if (paramSchema == null)
      {
        throw new ArgumentNullException();
      }
      // Servers at or below ORACLE_900000_VERSION are rejected before any field is set.
      if (paramSchema.m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
      {
        throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
      }
      m_parent = paramSchema;
      m_conn = paramSchema.m_conn;
      m_ownerSchema = m_parent.m_ownerSchema;
      m_schema = m_parent.m_schema;
      Init();

      // One generator is shared by all instances and is created on first construction.
      if (m_sqlGenerator == null)
      {
        m_sqlGenerator = new XMLSchemaSQLGenerator();
      }
    }
    #endregion

    /// <summary>
    /// Internal function to initialize member fields to default values
    /// </summary>
    internal void Init()
    {
      // Defaults for a new schema are local, with types and tables generated, no beans and no
      // forced create. Source text becomes empty rather than null.
      this.m_status = Status.Invalid;
      this.m_fullQualURL = String.Empty;
      this.m_isLocal = true;
      this.m_generateTypes = true;
      this.m_generateTables = true;
      this.m_generateBean = false;
      this.m_forceCreate = false;
      m_schemaText = String.Empty;
    }

    /// <summary>
    /// Marks the instance of Oracle.Management.Omo.XMLSchema as initialized.
    /// Throws if the instance is not yet defined in the target Oracle database.
    /// </summary>
    public override void Initialize()
    {
      // An object known to be absent from the database cannot be initialized, and repeated calls
      // change nothing.
      if (m_state == ObjectState.NotInDatabase)
      {
        throw new System.InvalidOperationException();
      }
      else if (m_isInitialized == false)
      {
        m_isInitialized = true;
      }
    }

    /// <summary>
    /// Refreshes the attributes of the instance of Oracle.Management.Omo.XMLSchema
    /// by fetching them from the database.
    /// </summary>
    protected override void DoRefresh()
    {
      // Refresh requires an initialized object that exists on the server.
      if (m_isInitialized && (m_state == ObjectState.InDatabase))
      {
        GetDataFromDB();
      }
      else
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Register the new XMLSchema in the database with the same attributes as the 
    /// Omo.XMLObject.
    /// </summary>
    /// <exception> Oracle.Management.Omo.OmoException if an error occurs</exception>
    public void Register(Boolean appendSchemaName)
    {
      // Only an object not yet in the database can be registered, and its parent must be
      // initialized.
      if (m_state != ObjectState.NotInDatabase)
      {
        throw new InvalidOperationException();
      }

      this.CheckInitializedParentOnly();
      //Call RegisterSchema to register the XMLSchema
      RegisterSchema(null,appendSchemaName);
    }

    /// <summary>
    /// Register the new XMLSchema corresponding to the XMLSchema document. It cannot overwrite 
    /// </summary>
    /// <exception> Oracle.Management.Omo.OmoException if an error occurs</exception>
    /// <param name="pCompleteFileName">string representation of complete file name (with directory path)</param>
    public void Register(String pCompleteFileName,Boolean appendSchemaName)
    {
      if (m_state != ObjectState.NotInDatabase)
      {
        throw new InvalidOperationException();
      }
      this.CheckInitializedParentOnly();
      String sSchemaText = String.Empty;
      // The whole file is read as text and sent as the CLOB. File.OpenText throws if the file
      // cannot be opened.
      StreamReader tIn = File.OpenText(pCompleteFileName);
      if (tIn != null)
      {
        sSchemaText = (String)tIn.ReadToEnd();
        tIn.Close();
      }
      //Call RegisterSchema to register the XMLSchema
      RegisterSchema(sSchemaText,appendSchemaName);
    }

    /// <summary> 
    /// Delete an XMLSchema from the database that was specified by the passed
    /// in XMLSchemaDeleteOption.
    /// </summary>
    /// <param name="pDeleteOption">the options tells how the schema has to be deleted,
    /// whether the dependencies needs also to deleted or not.</param>
    public void Delete(XMLSchemaDeleteOption pDeleteOption)
    {
      try
      {
        // Only objects in the database can be deleted, and the parent must be initialized.
        if (m_state != ObjectState.InDatabase)
        {
          throw new InvalidOperationException();
        }
        CheckInitializedParentOnly();

        OracleCommand cmd = null;
        cmd = InitAndGetOracleCommand;
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.CommandText = (String)XMLSchemaSQLGenerator.GetDropSQLs(this,pDeleteOption,true)[0];

        cmd.Parameters.Clear();
 
        Utils.ExecuteNonQuery(cmd); // only one sql op.
        // After the drop succeeds, the object is reset and removed from its parent schema.
        this.m_status = Status.Invalid;

        ReInitialize();
        (this.m_parent as Schema).RemoveDBObject(this, SchemaObjectType.XmlSchema);
      }
      
      catch (OracleException e)
      {
        throw new OmoException(e);
      }
    }

    /// <summary>
    /// Delete an XMLSchema from the database.
    /// </summary>
    public void Drop(Boolean bAppendSchemaName)
    {
      // Drop always uses the restrict option.
      Delete(XMLSchemaDeleteOption.DeleteRestrict);
    }

    /// <summary> 
    /// Get the SQL string for dropping an XMLSchema.
    /// </summary>
    public String GetDropSQL(Boolean bAppendSchemaName)
    {
      return (String)XMLSchemaSQLGenerator.GetDropSQLs(this, XMLSchemaDeleteOption.DeleteRestrict, false)[0];
    }

    /// <summary>
    ///  Get the SQL string for deleting an XMLSchema, which means DROP the
    ///  XML Schema from database.
    /// </summary>
    /// <param name="pDeleteOption"> The delete option.</param>
    /// <returns></returns>
    public String GetDeleteSQL(XMLSchemaDeleteOption pDeleteOption)
    {
      return (String)XMLSchemaSQLGenerator.GetDropSQLs(this, pDeleteOption, false)[0];
    }

    /// <summary>
    ///  Get the SQL string for registering an XMLSchema.
    /// </summary>
    public String GetRegisterSQL(Boolean appendSchemaName)
    {
      // New objects can script their registration, but objects in the database must be initialized
      // first.
      if ((m_isInitialized == false) && (m_state == ObjectState.InDatabase))
      {
        throw new System.InvalidOperationException();
      }

      return (String)m_sqlGenerator.GetCreateSQLs(this, false,appendSchemaName)[0];
    }

    /// <summary>
    /// Returns the basic properties of the database XMLSchema including
    /// "state" of the XMLSchema.
    /// Note that all the above attributes are returned in a single, optimized
    /// server round trip. 
    /// </summary>
    /// <param name="dtCreated">String containing the Create Date of 
    /// Oracle.Management.Omo.XMLSchema</param>
    /// <param name="dtLastModified">String containing the Modified Date 
    /// of the instance</param>
    /// <param name="status">Status of the instance</param>
    /// 
    public override void GetBasicProperties(out DateTime dtCreated, out DateTime dtLastModified,
      out Status status)
    {
      if (m_isInitialized == false)
      {
        throw new System.InvalidOperationException();
      }
      ArrayList tmpParamCollection = new ArrayList();
      OracleDataReader tmpDataReader = null;
      OracleParameter paramName = null, paramOwner = null;
      String sSchemaObjectType = Utils.GetSchemaObjectType(SchemaObjectType.XmlSchema);
      String tmpSQL = String.Empty;

      try
      {
        // Servers above ORACLE_900000_VERSION whose version value is below 100 use the refresh
        // query bound by name and owner. Others use the basic-properties query bound by name and
        // object type.
        if ((m_conn.DBVersion > DatabaseVersion.Ora9iR1)
          && (m_conn.DBVersion < DatabaseVersion.Ora10g))
        {
          tmpSQL = XMLSchemaSQLContainer.GetInitializeRefreshSQL(m_conn.DBVersion, false,false);
          paramName = new OracleParameter(
            "NAME",
            OracleDbType.Varchar2,
            m_name,
            ParameterDirection.Input);
          paramOwner = new OracleParameter(
            "SCHEMA",
            OracleDbType.Varchar2,
            this.m_ownerSchema,
            ParameterDirection.Input);

          tmpParamCollection.Add(paramName);
          tmpParamCollection.Add(paramOwner);
        }
        else
        {
          tmpSQL = XMLSchemaSQLContainer.GetBasicPropertiesSQL(m_conn.DBVersion);
          paramName = new OracleParameter(
            "NAME",
            OracleDbType.Varchar2,
            m_name,
            ParameterDirection.Input);
          paramOwner = new OracleParameter(
            "TYPE",
            OracleDbType.Varchar2,
            sSchemaObjectType,
            ParameterDirection.Input);
          tmpParamCollection.Add(paramName);
          tmpParamCollection.Add(paramOwner);
        }
        tmpDataReader = Utils.Execute(m_conn, tmpSQL, tmpParamCollection);

        // It is assumed that there could be at the most 1 row...
        if (tmpDataReader.Read())
        {
          // For attributes of instances that are backed by real 
          // database objects,
          // make sure that the attributes are directly assigned to 
          // instance member 
          // variables so that hasChanged works properly.
          // By definition, if you call refresh, then they should have already existed.
          if (m_conn.DBVersion > DatabaseVersion.Ora9iR2)
          {
            // On servers newer than ORACLE_920000_VERSION, dates and status come from the row.
            // Status is compared case-insensitively, and a null status counts as Invalid.
            dtCreated = (DateTime)tmpDataReader["CREATED"];
            dtLastModified = (DateTime)tmpDataReader["LAST_DDL_TIME"];
            status = Status.Invalid;
            Object tmpObj = tmpDataReader["STATUS"];
            if((tmpObj is DBNull) == false && String.Compare((String)tmpObj, "VALID", true)==0)
            {
            status = Status.Valid;
            }
          }
          else
          {
            // Older servers supply no dates here, so the current time and Valid are returned.
            dtCreated = DateTime.Now;
            dtLastModified = DateTime.Now;
            status = Status.Valid;
          }
        }
        else
        {
          // No row means the object no longer exists on the server.
          throw new OmoException(ErrRes.OBJECT_DELETED, new String[] { Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true) });
        }
      }
      catch (OracleException ex)
      {
        throw new OmoException(ex);
      }
      finally
      {
        if (tmpDataReader != null) tmpDataReader.Dispose();
      }
    }

    /// <summary> Method to produce command for creating an XML Schema. </summary>
    /// <returns> A string summarizing the content of the command.</returns>
    public override String GenerateCreateSQLScript( Boolean appendSchemaName)
    {
      return GetRegisterSQL(appendSchemaName);
    }

    /// <summary>
    /// Internal function to initialize the m_isSchemaAccessed field and ReInitialize parent methods
    /// </summary>
    internal override void ReInitialize()
    {
      // Clearing the flag makes the next SchemaText read query the server again.
      m_isSchemaAccessed = false;
      base.ReInitialize();
    }

    /// <summary>
    ///  Bulk operation to fetch all the XML Schemas in the schema.
    /// </summary>
    internal static bool BatchInitialize(Hashtable pObjectList, Connection pConnection)
    {
      return BatchUpdate(pObjectList, pConnection, false);
    }

    internal static bool BatchRefresh(Hashtable pObjectList, Connection pConnection)
    {
      return BatchUpdate(pObjectList, pConnection, true);
    }

    /// <summary>
    /// Gets or sets the URL of the XMLSchema
    /// </summary>
    /// <exception> System.ArgumentException if the value equals null</exception>
    /// <exception> System.InvalidOperationException if the XMLSchema is not in NotInDatabase state</exception>
    public new String URL
    {
      get
      {
        return m_schemaURL;
      }

      set
      {
        // The URL can change only before registration and must be non-empty.
        if (m_state != ObjectState.NotInDatabase)
        {
          throw new System.InvalidOperationException();
        }
        if ((value == null) || (value.Length == 0))
        {
          throw new System.ArgumentException();
        }
        m_schemaURL = value;
      }
    }

    /// <summary>
    /// Gets the FullQualifiedURL of the XMLSchema
    /// </summary>
    public String FullQualifiedURL
    {
      get
      {
        return m_fullQualURL;
      }
    }

    /// <summary>
    /// Gets or sets a field that indicates whether this XMLSchema is local or not
    /// </summary>
    /// <exception> System.InvalidOperationException the XMLSchema is not in NotInDatabase state</exception>
    public Boolean IsLocal
    {
      get
      {
        return m_isLocal;
      }

      set
      {
        if (m_state != ObjectState.NotInDatabase)
        {
          throw new InvalidOperationException();
        }
        else
        {
          m_isLocal = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the source of the XMLSchema.
    /// </summary>
    /// <exception> OmoException if retreiving the source text failed</exception>
    public String SchemaText
    {
      get
      {
        // For a database object, the source requires initialization and is loaded on first read.
        // Otherwise the local text is returned.
        if (m_state == ObjectState.InDatabase)
        {
          if (m_isInitialized)
          {
            if (m_isSchemaAccessed == false)
              GetSchemaFromDB();

            return m_schemaText;
          }
          else
          {
            throw new InvalidOperationException();
          }
        }
        else
        {
          return m_schemaText;
        }
      }

      set
      {
        if (m_state != ObjectState.NotInDatabase)
        {
          throw new System.InvalidOperationException();
        }
        if (value == null)
        {
          m_schemaText = String.Empty;
        }
        else
        {
          m_schemaText = value;
        }
        // Marking the text as accessed keeps the getter from replacing it with a query after
        // registration. It also puts the object in batch source refreshes.
        m_isSchemaAccessed = true;
      }
    }

    /// <summary>
    /// Returns the create date of this entity as a DateTime.
    /// </summary>
    public DateTime CreateDateTime
    {
      get
      {
        // Throws before the object is in the database, or while the date was never read, as on
        // older servers.
        if ((m_state != ObjectState.InDatabase) || m_crtDateTime.IsNull)
        {
          throw new InvalidOperationException();
        }
        else
        {
          return (DateTime)m_crtDateTime;
        }
      }
    }

    /// <summary>
    /// Returns the last modification date of this entity.
    /// </summary>
    public DateTime ModifyDateTime
    {
      get
      {
        if ((m_state != ObjectState.InDatabase) || m_modDateTime.IsNull)
        {
          throw new InvalidOperationException();
        }
        else
        {
          return (DateTime)m_modDateTime;
        }
      }
    }

    /// <summary>
    /// Gets a string representation of Create Date as it is in Oracle server.
    /// </summary>
    public String OracleCreateDateTime
    {
      get
      {
        if ((m_state != ObjectState.InDatabase) || m_crtDateTime.IsNull)
        {
          throw new InvalidOperationException();
        }
        return m_crtDateTime.ToString();
      }
    }

    /// <summary>
    /// Returns the last modification date of this object as a String. This String
    /// can be stored in the database and used for querying that entity at some 
    /// later point.
    /// </summary>
    /// <returns>The last modification date/time of this object as a String</returns>
    public String OracleModifyDateTime
    {
      get
      {
        if ((m_state != ObjectState.InDatabase) || m_modDateTime.IsNull
          )
        {
          throw new InvalidOperationException();
        }
        return m_modDateTime.ToString();
      }
    }

    /// <summary>
    /// Gets the flag that tells whether an XMLSchema is Valid or Invalid.
    /// </summary>
    public Status Status
    {
      get
      {
        return this.m_status;
      }
    }
      
    /// <summary>
    /// Gets or sets the flag that tells whether XSD types should be 
    /// explictily registered while the instance is registered. 
    /// </summary>
    public Boolean GenerateTypes
    {
      get
      {
        return this.m_generateTypes;
      }
      set
      {
        // Registration options can change only while the object is not in the database.
        if( m_state != ObjectState.NotInDatabase)
           throw new InvalidOperationException();
        else
           this.m_generateTypes = value;
      }
    }

    /// <summary>
    /// Gets or sets the flag that tells whether XSD global element should be 
    /// explictily registered while the instance is registered. 
    /// </summary>
    public Boolean GenerateTables
    {
      get
      {
        return this.m_generateTables;
      }
      set
      {
        if( m_state != ObjectState.NotInDatabase)
           throw new InvalidOperationException();
        else
           this.m_generateTables = value;
      }
    }

    /// <summary>
    /// Gets or sets the flag that tells whether JavaBeans are also should be 
    /// generated while the instance is registered. 
    /// </summary>
    public Boolean GenerateBeans
    {
      get
      {
        return this.m_generateBean;
      }
      set
      {
        if( m_state != ObjectState.NotInDatabase)
           throw new InvalidOperationException();
        else
           this.m_generateBean = value;
      }
    }

    /// <summary>
    /// Gets or sets the flag that tells whether XMLSchema will be created, even there are compilation errors.
    /// </summary>
    public Boolean ForceCreate
    {
      get
      {
        return this.m_forceCreate;
      }
      set
      {
        if( m_state != ObjectState.NotInDatabase)
           throw new InvalidOperationException();
        else
           this.m_forceCreate = value;
      }
    }
  }
}
