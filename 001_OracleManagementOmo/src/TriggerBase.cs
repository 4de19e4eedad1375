/*
 * Models a database trigger on a table, view or schema and keeps its in-memory properties in step
 * with the data dictionary. It issues CREATE, ALTER and DROP statements through one static
 * TriggerSQLGenerator. A single trigger refreshes through GetTriggerDataFromDB, which reads rows
 * and passes each to ReadBasicProperties and ReadTriggerProperties. Collections load through the
 * static batch methods, which build OR-joined owner/name conditions, put them in place of
 * OmoObject.whereClsMarker, and match result rows back to objects through a Hashtable keyed
 * "OWNER.NAME". The enabled flag lives in m_currAttributes for pending edits, with m_dbAttributes
 * as a snapshot, and Alter sends SQL only once an edit has marked the object Modified.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Oracle.Management.Omo;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  /////////////////////////////////////////////////////////////////////
  /// <summary>
  /// TriggerBase represents a trigger on a Schema or TableView.
  /// </summary>
  public abstract class TriggerBase :  SourceTypeBase, IOracleDrop
  {

    /// <summary>
    /// Holds the attribute that Alter can change in place, which is only the enabled flag, so any
    /// new field has to be handled in Clone, Copy and InitAttributes together.
    /// </summary>
    internal class TriggerAttributes
    {
      ///////////////////////////////////////////////////////////////

      internal bool m_isEnabled  = true;

      ///////////////////////////////////////////////////////////////

      internal TriggerBase.TriggerAttributes Clone ()
      {
        // Returns an independent instance, used by CloneAttributes to snapshot current values into
        // m_dbAttributes and by CopyAttributes when the target has no instance yet.
        TriggerBase.TriggerAttributes attrs =  new TriggerAttributes ();
        attrs.m_isEnabled  = this.m_isEnabled;
        return attrs;
      }

      ///////////////////////////////////////////////////////////////

      internal void Copy (TriggerBase.TriggerAttributes src)
      {
        // Overwrites in place instead of replacing the reference, so every holder of this instance
        // sees the copied value.
        m_isEnabled  = src.m_isEnabled;
      }

      ///////////////////////////////////////////////////////////////

      protected internal void InitAttributes ()
      {
        // Resets to the default for a new trigger, which is enabled.
        m_isEnabled  = true;
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Current value of attributes of the object.
    /// </summary>
    internal TriggerAttributes m_currAttributes;

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Attribute Values that represents the value in the Database, at 
    /// the time of creation or last commit.
    /// </summary>
    internal TriggerAttributes m_dbAttributes;

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// The schema the trigger acts on
    /// </summary>
    internal string m_schemaForTrigger; 

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// trigger referencing names
    /// </summary>
    internal string m_referencingNames;

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// when predicate
    /// </summary>
    internal string m_whenClause;

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// BEFORE/AFTER/INSTEAD OF
    /// </summary>
    internal TriggerType m_type;

    /////////////////////////////////////////////////////////////////////
    static TriggerSQLGenerator m_triggerSQLGenerator = null;

    /// <summary>
    /// Created on first request by GetColumnNames and filled by ReadColumnNames; null means no list
    /// has been requested yet, or the copy source had none.
    /// </summary>
    private ArrayList m_columnNames;

    /////////////////////////////////////////////////////////////////////
    private TriggerBasedOn m_triggerBase;
    
    /////////////////////////////////////////////////////////////////////
    protected SchemaObjectType m_triggObjectType;
    
    /////////////////////////////////////////////////////////////////////
    private bool m_isRowLevel;

    /////////////////////////////////////////////////////////////////////
    private bool m_isBodyTextFetched;

    /////////////////////////////////////////////////////////////////////
    private string m_triggerBodyText = String.Empty;

    /////////////////////////////////////////////////////////////////////
    protected abstract void SetObjectType (string objType);
    
    /////////////////////////////////////////////////////////////////////
    protected abstract void SetTriggerEvent (string [] eventList);

    /////////////////////////////////////////////////////////////////////
    internal abstract string GetEventList ();

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Initializes a new instance of the TriggerBase class for a Table 
    /// or a View.
    /// </summary>
    /// <param name="tabViewParent">The TableViewBase object on which
    /// this trigger is based.</param>
    /// <param name="triggType">whether its based on a Table or View
    /// </param>
    internal TriggerBase (TableViewBase tabViewParent, 
      TriggerBasedOn triggType) :
      base (tabViewParent, SchemaObjectType.Trigger, 
      TypeOfDatabaseObject.Trigger)
    {
      // A view parent marks the trigger as view-based, which makes the Type setter accept only
      // INSTEAD OF; a table parent accepts only the other timings.
      if (tabViewParent is ViewBase)
      {
        m_triggObjectType = SchemaObjectType.View;
      }
      else if (tabViewParent is TableBase)
      {
        m_triggObjectType = SchemaObjectType.Table;
      }
      else
      {
        // Any other TableViewBase subclass is rejected before Init sets any field.
        throw new OmoException (ErrRes.OMO_INTERNAL_ERR, null);
      }

      Init (triggType);
      return;
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Initializes a new instance of the TriggerBase class for a Schema
    /// </summary>
    /// <param name="schemaParent">The schema on which
    /// this trigger is based.</param>
    /// <param name="triggType">whether its based on a Schema</param>
    internal TriggerBase (Schema schemaParent,
      TriggerBasedOn triggType) :
      base (schemaParent, SchemaObjectType.Trigger, 
      TypeOfDatabaseObject.Trigger)
    {
      // Schema-level triggers are tagged Trigger, not View, so the Type setter rejects INSTEAD OF
      // for them.
      m_triggObjectType = SchemaObjectType.Trigger;
      Init (triggType);
      return;
    }

    /////////////////////////////////////////////////////////////////////
    private void Init (TriggerBasedOn triggType)
    {
      // A fresh attributes object starts enabled, and m_dbAttributes stays null until a snapshot
      // is taken.
      m_currAttributes = new TriggerAttributes ();
      m_isBodyTextFetched = false;
      m_isRowLevel = false;
      m_triggerBase = triggType;
      m_dbAttributes = null;

      m_schemaForTrigger = String.Empty;
      m_referencingNames = String.Empty;
      m_whenClause = String.Empty;
      // AFTER is only the default; ReadTriggerProperties replaces it whenever a TRIGGER_TYPE value
      // is read.
      m_type = TriggerType.After;

      // The generator is static, so the first instance constructed creates it and every later
      // instance reuses the same object.
      if (m_triggerSQLGenerator == null)
      {
        m_triggerSQLGenerator = new TriggerSQLGenerator ();
      }

      m_columnNames = null;

      return;
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// returns true if modify time of the object has been changed.
    /// </summary>
    private bool GetTriggerDataFromDB (bool refresh)
    {
      OracleDataReader reader = null;
      DateTime oldT = DateTime.MinValue;

      // The previous LAST_DDL_TIME is kept only for an object already in the database with a
      // non-null value; otherwise MinValue is the baseline.
      if (((m_state == ObjectState.InDatabase) && !m_modifyDateTime.IsNull))
      {
        oldT = ModifyDateTime;
      }

      try
      {
        string sql = String.Empty;
        int rowCount = 0;

        // With refresh false nothing is read, and the result only reflects whether the stored time
        // differs from the baseline taken above.
        if (refresh)
        {
          // The query text is chosen from the trigger kind, the server version and the
          // body-fetched flag.
          sql = TriggerSQLContainer.GetTriggerRefreshSQL (m_triggerBase,
            false, m_conn.DBVersion, this.m_isBodyTextFetched);

          // DML triggers are looked up with four bind variables: their own name and owner, and the
          // parent table or view's name and owner. Other kinds go through the generic source-type
          // query by name and owner.
          if (m_triggerBase == TriggerBasedOn.DML)
          {
            ArrayList paramList = new ArrayList (4);
            paramList.Add (new OracleParameter ("NAME",
              OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
            paramList.Add (new OracleParameter ("SCHEMA",
              OracleDbType.Varchar2, this.m_ownerSchema,
              ParameterDirection.Input));
            paramList.Add (new OracleParameter ("PARENTNAME",
              OracleDbType.Varchar2, this.Parent.m_name,
              ParameterDirection.Input));
            paramList.Add (new OracleParameter ("PARENTOWNER",
              OracleDbType.Varchar2, this.Parent.m_ownerSchema,
              ParameterDirection.Input));

            reader = Utils.Execute (m_conn, sql, paramList, true, false,
              string.Empty);
          } 
          else
          {
            reader = SrcTypeHelper.ExecuteQueryForSrcTypes (sql, this.m_name,
              this.m_ownerSchema, SchemaObjectType.Trigger, m_conn, false,
              false);
          }
          
          // Each row overwrites the properties just read; zero rows means the trigger no longer
          // exists.
          while (reader.Read ())
          {
            rowCount++;
            ReadBasicProperties (reader);
            ReadTriggerProperties (reader, true);
          }

          // The reader is disposed here, before ObjectExists or ObjectNotExists runs, and set to
          // null so the finally block does not dispose it a second time.
          if (reader != null)
          {
            reader.Dispose();
            reader = null;
          }

          // Did we get a row 
          if (rowCount > 0)
          {
            ObjectExists ();
          }
          else
          {
            // ObjectNotExists(true) detaches the object from its parent and then throws
            // OBJECT_DELETED, so refreshing a dropped trigger ends in an exception.
            ObjectNotExists (true);
          }
        }

        // Example: a trigger recompiled since the last read has a new LAST_DDL_TIME, so the times
        // differ and true tells DoRefresh to mark child objects for refetch.
        if (oldT == ModifyDateTime)
        {
          // Only when this fn returns true will any child obj check for
          // refetch
          return false;
        }

        return true;
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
      finally
      {
        if (reader != null) reader.Dispose();
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="reader"></param>
    internal override void ReadBasicProperties (OracleDataReader reader)
    {
      // The dates are read as OracleDate so a null value stays visible through IsNull, which
      // GetTriggerDataFromDB checks before using the modify time.
      m_createDateTime = 
        reader.GetOracleDate (reader.GetOrdinal ("CREATED"));
      m_modifyDateTime = 
        reader.GetOracleDate (reader.GetOrdinal ("LAST_DDL_TIME"));

      object status = reader ["STATUS"];

      // Only the exact string VALID counts as valid; null, or any other value such as INVALID,
      // gives Status.Invalid.
      if (!(status is System.DBNull))
      {
        if ((string)status == "VALID")
        {
          m_status = Status.Valid;
        }
        else
        {
          m_status = Status.Invalid;
        }
      }
      else
      {
        m_status = Status.Invalid;
      }
    }

    /////////////////////////////////////////////////////////////////////
    protected override void FetchSourceFromDB ()
    {
      // Above 9i R1 the stored source is read directly. On older servers the source is rebuilt
      // from the generated CREATE statement by dropping its first 7 characters, the length of
      // "CREATE ".
      if (m_conn.DBVersion > DatabaseVersion.Ora9iR1)
      {
        SrcTypeHelper.GetSourceFromDB (this, SchemaObjectType.Trigger);
      }
      else
      {
        // Get the whole source text which includes everything else as well
        string sql = GetCreateSQL (false, false);
        // Remove the leading CREATE keyword
        SetSourceText (
          sql.Substring (7, (sql.Length - 7)));
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="hashTriggers"></param>
    /// <param name="conn"></param>
    private static void FetchBodyFromDB (Hashtable hashTriggers, 
      Connection conn)
    {
      // Loads TRIGGER_BODY text in one query for each trigger in the table whose body-fetched flag
      // is already set; entries without the flag are skipped entirely.
      OracleDataReader reader = null;
      bool isFirstTime = true;
      bool fetchSomething = false;
      StringBuilder sb = new StringBuilder ();

      try
      {
        // Compose a  batch where clause

        foreach (DictionaryEntry dictEntry in hashTriggers)
        {
          TriggerBase tObj = (TriggerBase) dictEntry.Value;

          // The outer parenthesis is opened on the first entry even if that entry is skipped, and
          // OR goes in only between two included entries, as tracked by fetchSomething. Example
          // for flagged A.T1 and B.T2: ((OWNER='A' AND TRIGGER_NAME='T1' ) OR (OWNER='B' AND
          // TRIGGER_NAME='T2' ) ).
          if (!isFirstTime)
          { 
            if (tObj.m_isBodyTextFetched)
            {
              if (fetchSomething)
              {
                sb.Append ("\r\n");
                sb.Append ("OR").Append (' ');
              }
            }
          }
          else
          {
            sb.Append ('(');
            isFirstTime  = false;
          }

          if (tObj.m_isBodyTextFetched)
          {
            // Owner and name are inlined as quoted literals after
            // EscapeSpecialStringLiteralCharacters rather than passed as bind variables.
            sb.Append ('(').Append ("OWNER").Append ('=');
            sb
              .Append ('\'')
              .Append (Utils.EscapeSpecialStringLiteralCharacters (
                tObj.m_ownerSchema))
              .Append ('\'')
              .Append (' ').Append ("AND").Append (' ');
            sb.Append ("TRIGGER_NAME").Append ('=');
            sb
              .Append ('\'')
              .Append (Utils.EscapeSpecialStringLiteralCharacters (
                tObj.m_name))
              .Append ('\'')
              .Append (' ').Append (')').Append (' ');
            fetchSomething = true;
          }
        }
        // Closes the outer group. If no entry was included the condition is "()", but
        // fetchSomething stays false and no query is issued.
        if (!isFirstTime)
        {
          sb.Append (')');
        }

        string sql;
        TriggerBase latestTrigger;
        StringBuilder sbSource; 
        string currName;
        string currOwner;

        if (fetchSomething)
        {
          sql = TriggerSQLContainer.GetTriggerBodyTextSQL (
            conn.DBVersion, true);

          // The condition built above takes the place of the marker in the query template.
          sql = sql.Replace (OmoObject.whereClsMarker, sb.ToString ());

          reader = SrcTypeHelper.ExecuteQueryForSrcTypes (sql, string.Empty,
            string.Empty, SchemaObjectType.Trigger, conn, true, false);

          currName = string.Empty;
          currOwner = string.Empty;
          latestTrigger = null;
          sbSource = new StringBuilder ();

          // Rows are gathered per owner/name pair, and a change in either value flushes the buffer
          // into the previous trigger through SetBodyText. This relies on each trigger's rows
          // arriving one after another.
          while (reader.Read ())
          {
            string owner = (string) reader ["OWNER"];
            string name = (string) reader["NAME"];

            if ((currName.Length == 0) ||
              (currOwner.Length == 0) ||
              (currName != name) ||
              (currOwner != owner))
            {
              if (latestTrigger != null)
              {
                latestTrigger.SetBodyText (sbSource.ToString ());
                sbSource.Remove (0, sbSource.Length);
              }
              // Keys take the "OWNER.NAME" form; a row whose key is not in the table leaves
              // latestTrigger null, so that row's text is dropped.
              latestTrigger =
                (TriggerBase) hashTriggers [owner + '.' + name];
            }

            if (latestTrigger != null)
            {
              object o =  reader ["TRIGGER_BODY"];
              if (!(o is System.DBNull)) 
              {
                // The first line appended to the buffer can be the source
                // being null, which makes the buffer to wind up with having "\n"
                // only. Later, when we append to this same buffer, we can
                // have such lines appended in different parts, such as " kjdkfj"
                // would come out as "\n kjdkfj".
                // Hence always append next line only if there is something to
                // add at that position
                sbSource.Append ((string) o);
              }

              // currName and currOwner move on only for known triggers, so every row of an unknown
              // trigger repeats the lookup.
              currName = name;
              currOwner = owner;
            }
          }

          // Flushes the last trigger, which the change check inside the loop never reaches.
          if (latestTrigger != null)
          {
            latestTrigger.SetBodyText (sbSource.ToString ());
          }
        }

        return;
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
      finally
      {
        if (reader != null) reader.Dispose();
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="hashTriggers"></param>
    /// <param name="conn"></param>
    /// <param name="forTable"></param>
    /// <param name="useSchemasOnly"></param>
    private static void FetchBatchSourceFromDB (Hashtable hashTriggers, 
      Connection conn, bool forTable, bool useSchemasOnly)
    {
      StringBuilder sb = new StringBuilder (20);

      try
      {
        if  (conn.DBVersion < DatabaseVersion.Ora9iR2)
        {
          // Do nothing fetch the source when initialize is explicitly
          // called. Just set the source text empty for now.
          foreach (DictionaryEntry dictEntry in hashTriggers)
          {
            TriggerBase tObj = (TriggerBase) dictEntry.Value;
            tObj.SetSourceText (string.Empty);
          }
        }
        else
        {
          // Trigger names are grouped per owner, and the groups are handed with sb and paramList
          // to Utils.completeBatchWhereClause to form the batch condition.
          Hashtable ownerObjects = new Hashtable (20);
          
          foreach (DictionaryEntry dictEntry in hashTriggers)
          {
            TriggerBase tObj = (TriggerBase) dictEntry.Value;

            if (!ownerObjects.ContainsKey (tObj.m_ownerSchema))
            {
              ownerObjects [tObj.m_ownerSchema] = new ArrayList (20);
            }

            ((ArrayList)ownerObjects [tObj.m_ownerSchema]).Add (tObj.m_name);
          }
          
          string sql = String.Empty;

          // useSchemasOnly switches to columns qualified with the SO alias, to match the separate
          // batch query chosen below.
          string ownerCol = useSchemasOnly ? "SO.OWNER" : "OWNER";
          string nameCol = useSchemasOnly ? "SO.NAME" : "NAME";

          ArrayList paramList = new ArrayList ();
          Utils.completeBatchWhereClause (sb, ownerCol, nameCol, ownerObjects, 
            paramList, useSchemasOnly);

          // In schemas-only mode the TYPE bind is the base object's type: Table when forTable is
          // set, View otherwise. In the other mode TYPE is the trigger type.
          if (useSchemasOnly)
          {
            sql = SrcTypeSQLContainer.GetTriggerSourceSQLBatch (
              conn.DBVersion);

            SchemaObjectType schemaObjType = forTable ?
              SchemaObjectType.Table : SchemaObjectType.View;

            paramList.Add (new OracleParameter ("TYPE",
              OracleDbType.Varchar2,
              Utils.GetSchemaObjectType (schemaObjType), 
              ParameterDirection.Input));
          }
          else
          {
            sql = SrcTypeSQLContainer.GetSourceSQL (
              conn.DBVersion, SchemaObjectType.Trigger, true);

            paramList.Add (new OracleParameter ("TYPE",
              OracleDbType.Varchar2,
              Utils.GetSchemaObjectType (SchemaObjectType.Trigger),
              ParameterDirection.Input));
          }

          sql = sql.Replace (OmoObject.whereClsMarker, sb.ToString ());

          // Result rows are spread back over the triggers through the same hashtable, keyed by
          // owner and name.
          SrcTypeHelper.GetBatchSourceFromDB (hashTriggers, sql, conn, 
            SchemaObjectType.Trigger, paramList);
        }
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="hashTriggers"></param>
    /// <param name="conn"></param>
    /// <param name="forTable"></param>
    /// <param name="useSchemasOnly"></param>
    static internal void FetchBatchDebugFlagsFromDB (Hashtable hashTriggers, 
      Connection conn, bool forTable, bool useSchemasOnly)
    {
      // Nothing is fetched on servers older than 9i R1, or when the table is empty.
      if (conn.DBVersion < DatabaseVersion.Ora9iR1)
      {
        return;
      }

      if (hashTriggers.Count <= 0) 
      {
        return;
      }

      string nameCol;

      // The name column depends on the server: NAME above 9i R2 and OBJECT_NAME on 9i R1 and R2,
      // each prefixed with SO. in schemas-only mode.
      if (conn.DBVersion > DatabaseVersion.Ora9iR2)
      {
        nameCol = useSchemasOnly ? "SO.NAME" : "NAME";
      }
      else
      {
        nameCol = useSchemasOnly ? "SO.OBJECT_NAME" : "OBJECT_NAME";
      }
      
      OracleDataReader reader = null;

      try
      {  
        // Conslidate query for SCHEMAS
        Hashtable ownerObjects = new Hashtable (20);
        
        foreach (SourceTypeBase srcObj in hashTriggers.Values)
        {
          if (!ownerObjects.ContainsKey (srcObj.m_ownerSchema))
          {
            ownerObjects [srcObj.m_ownerSchema] = new ArrayList (20);
          }

          ((ArrayList)ownerObjects [srcObj.m_ownerSchema]).Add (srcObj.m_name);
        }
        
        StringBuilder sb = new StringBuilder (256);
        ArrayList paramList = new ArrayList (30);

        string ownerCol = useSchemasOnly ? "SO.OWNER" : "OWNER";

        Utils.completeBatchWhereClause (sb, ownerCol, nameCol, ownerObjects, 
          paramList, useSchemasOnly);
        
        string sql = string.Empty; 

        if (useSchemasOnly)
        {
          sql = SrcTypeSQLContainer.GetTriggerDebugFlagSQLBatch (
            conn.DBVersion);

          SchemaObjectType schemaObjType = forTable ?
            SchemaObjectType.Table : SchemaObjectType.View;
          
          paramList.Add (new OracleParameter ("TYPE",
            OracleDbType.Varchar2, Utils.GetSchemaObjectType (schemaObjType), 
            ParameterDirection.Input));
        }
        else
        {
          sql = SrcTypeSQLContainer.GetCompilerFlagSQL (
            conn.DBVersion, true, true);

          paramList.Add (new OracleParameter ("TYPE",
            OracleDbType.Varchar2,
            Utils.GetSchemaObjectType (SchemaObjectType.Trigger),
            ParameterDirection.Input));
        }

        sql = sql.Replace (OmoObject.whereClsMarker, sb.ToString ());
        reader = Utils.Execute (conn, sql, paramList, true, false, null);
        
        string currOwner = string.Empty;
        string currName = string.Empty;
        SourceTypeBase lastSrcType = null;

        // A hashtable lookup happens only when the owner/name pair changes. Rows for triggers not
        // in the table are ignored, and every row of a known trigger goes to SetDebugFlagInfo.
        while (reader.Read ())
        {
          string name = (string) reader ["NAME"];
          string owner = (string) reader ["OWNER"];

          if ((currOwner != owner) || (currOwner.Length == 0) ||
            (currName != name) || (currName.Length == 0))
          {
            lastSrcType = (SourceTypeBase) hashTriggers
              [owner + '.' + name];
          }
  
          if (lastSrcType != null)
          {
            lastSrcType.SetDebugFlagInfo (reader);
          }

          currOwner = owner;
          currName = name;
        }
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
      finally
      {
        if (reader != null)
        {
          reader.Dispose();
        }
      }
    }

    /////////////////////////////////////////////////////////////////////
    protected override void FetchErrorsFromDB ()
    {
      // Replaces the whole error collection with the compile errors found for this trigger's name
      // and owner.
      m_errorCollection = 
        SrcTypeHelper.FetchErrors (m_conn, m_name, 
        SchemaObjectType.Trigger, 
        m_ownerSchema, false);
    }

    /////////////////////////////////////////////////////////////////////
    protected ArrayList GetColumnNames ()
    { 
      // Callers receive the live list, so changes made through UpdateColumnNames alter this
      // trigger directly.
      if (m_columnNames == null)
      {
        m_columnNames = new ArrayList ();
      }

      return m_columnNames; 
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// returns false if any of the triggers no longer exists in the
    /// database while refreshing
    /// </summary>
    /// <param name="htriggers"></param>
    /// <param name="conn"></param>
    /// <param name="refresh"></param>
    protected static bool BatchUpdate (Hashtable htriggers, Connection conn,
      bool refresh)
    {
      OracleDataReader reader = null;
      OracleParameter param = null;
      ArrayList paramList = null;

      try
      {
        // An empty table counts as success, and no query is run.
        if (htriggers.Count <= 0)
        {
          return true;
        }

        bool isFirstTime = true;
        bool fetchSomething = false;
        StringBuilder srccText = null;
        StringBuilder text = new StringBuilder(); 

        foreach (DictionaryEntry dEntry in htriggers)
        {
          TriggerBase tObj = (TriggerBase) dEntry.Value;
          string qualifier = Utils.EscapeSpecialStringLiteralCharacters(
            tObj.m_ownerSchema);
          string tNameQualifier = Utils.EscapeSpecialStringLiteralCharacters(
            tObj.m_name);

          // With refresh, every trigger is first marked missing. The row loop handles those it
          // finds, and any entry still Dropped afterwards is removed from its parent.
          if (refresh)
          {
            // Since we do a BULK sql, things where DB can be missing
            // cannot be refreshed. Hence set the final value as not in db
            tObj.m_state = ObjectState.NotInDatabase;
            tObj.m_internalState = InternalObjectState.Dropped;
          }

          // Two conditions are built side by side: text covers every trigger against the AT alias,
          // and srccText covers only triggers whose source was already fetched, for a follow-up
          // source query.
          if (!isFirstTime)
          { 
            text.Append ("\r\n");
            text.Append ("OR").Append (' ');
            if (refresh && tObj.SourceFetched)
            {
              if (fetchSomething)
              {
                srccText.Append ("\r\n");
                srccText.Append ("OR").Append (' ');
              }
            }
          }
          else
          {
            if (refresh)
            {
              srccText = new StringBuilder ();
              srccText.Append ('(');
            }

            text.Append ('(');
            isFirstTime  = false;
          }

          text.Append ('(').Append ("AT.OWNER").Append ('=');
          text
            .Append ('\'').Append (qualifier).Append ('\'')
            .Append (' ').Append ("AND").Append (' ');
          text.Append ("AT.TRIGGER_NAME").Append ('=');
          text
            .Append ('\'').Append (tNameQualifier).Append ('\'')
            .Append (' ').Append (')').Append (' ');

          // Source clauses are written only above 8i, and an OR for srccText is added only after a
          // clause has been written, so that condition never starts with OR.
          if (refresh && tObj.SourceFetched && conn.DBVersion > DatabaseVersion.Ora8i)
          {
            srccText.Append ('(').Append ("OWNER").Append ('=');
            srccText
              .Append ('\'').Append (qualifier).Append ('\'')
              .Append (' ').Append ("AND").Append (' ');
            srccText.Append ("NAME").Append ('=');
            srccText
              .Append ('\'').Append (tNameQualifier).Append ('\'')
              .Append (' ').Append (')').Append (' ');

            fetchSomething = true;
          }
        }

        if (!isFirstTime)
        {
          text.Append (')');

          if (refresh)
          {
            srccText.Append (')');
          }
        }
        
        TriggerBase trg;
        // A single query serves all triggers, using the DDL/event refresh SQL whatever kinds the
        // table holds, with the TYPE bind set to the trigger type.
        string sql = TriggerSQLContainer.GetTriggerRefreshSQL (
          TriggerBasedOn.DDLOrEvent, true, conn.DBVersion,
          false);

        sql = sql.Replace (OmoObject.whereClsMarker, text.ToString ());

        TriggerBase lastTrigInProcess = null;

        paramList = new ArrayList ();
        param = new OracleParameter ("TYPE", OracleDbType.Varchar2, 
          Utils.GetSchemaObjectType (SchemaObjectType.Trigger),
          ParameterDirection.Input);
        paramList.Add (param);

        reader = Utils.Execute (conn, sql, paramList, true, false, null);

        string currTrigName = string.Empty;
        string currTrigOwner = string.Empty;
        bool foundRow = true;
        string oldParentName = string.Empty;
        string oldParentOwner = string.Empty;

        while (reader.Read ())
        {
          string ownerSchema = (string) reader ["OWNER"];
          string triggName = (string) reader ["NAME"];

          // When the owner/name pair changes, the previous trigger is closed with ObjectExists and
          // the next one is looked up by its "OWNER.NAME" key.
          if ((currTrigName.Length == 0) || (currTrigOwner.Length == 0) ||
            (currTrigName != triggName) || (currTrigOwner != ownerSchema))
          {
            if (lastTrigInProcess != null)
            {
              // This marks the end processing of previous
              // trigger in the loop
              lastTrigInProcess.ObjectExists ();
            }

            lastTrigInProcess = (TriggerBase) 
              htriggers [ownerSchema + '.' + triggName];
            // The trigger's stored name and owner are captured before its row is read, and then
            // passed as the old values to NameOwnerChanged.
            oldParentName = lastTrigInProcess.m_name;
            oldParentOwner = lastTrigInProcess.m_ownerSchema;
          }

          if (lastTrigInProcess != null)
          {
            // Attributes are reset only for initialized objects, before this row's values are read
            // into them.
            if (lastTrigInProcess.IsInitialized)
            {
              // Initialize Attributes
              lastTrigInProcess.InitAttributes ();
            }

            // Change the owner of this trigger if its changed
            (lastTrigInProcess.m_parent as Schema).NameOwnerChanged (
              lastTrigInProcess, oldParentOwner, oldParentName,
              SchemaObjectType.Trigger);

            // false means body text is not taken from this query; FetchBodyFromDB loads it later
            // during a refresh.
            lastTrigInProcess.ReadTriggerProperties (reader, false);

            currTrigName = triggName;
            currTrigOwner = ownerSchema;
          }
        }

        // Closes the final trigger, which has no following row to reach the change branch.
        if (lastTrigInProcess != null)
        {
          // This marks the end processing of previous
          // trigger in the loop
          lastTrigInProcess.ObjectExists ();
        }

        // Find all those that are not existing in DB
        foreach (DictionaryEntry dEntry in htriggers)
        {
          trg = (TriggerBase) dEntry.Value;

          // Entries still in the Dropped state are detached from their parent without an
          // exception, and the result becomes false.
          if (trg.m_internalState == InternalObjectState.Dropped)
          {
            trg.ObjectNotExists (false);
            foundRow = false;
          }
        }

        if (refresh)
        {
          // Source is reloaded only above 9i R1, and only if at least one trigger received a
          // source clause.
          if (fetchSomething && (conn.DBVersion > DatabaseVersion.Ora9iR1))
          {
            // get source for triggers
            string sqlForSource = SrcTypeSQLContainer.GetSourceSQL
              (conn.DBVersion, SchemaObjectType.Trigger, true);
            sqlForSource = sqlForSource.Replace (OmoObject.whereClsMarker, 
              srccText.ToString ());
            SrcTypeHelper.GetBatchSourceFromDB (htriggers, 
              sqlForSource, conn, SchemaObjectType.Trigger);
          }
        }

        // Fetch trigger body
        if (refresh)       
        {
          // Only triggers whose body-fetched flag is already set get a new body here.
          FetchBodyFromDB (htriggers, conn);
        }

        // A load without refresh marks every trigger initialized and returns true whatever rows
        // were missing.
        if (!refresh)
        {
          foreach (DictionaryEntry dEntry in htriggers)
          {
            TriggerBase tObj = (TriggerBase) dEntry.Value;
            tObj.m_isInitialized = true;
          }

          return true;
        }

        return foundRow;
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
      finally
      {
        // Releases the reader and the parameter even when a query fails.
        if (reader != null)
        {
          reader.Close();
          reader.Dispose();
        }

        if (param != null)
        {
          param.Dispose ();
        }

        if (paramList != null)
        {
          paramList.Clear ();
          paramList = null;
        }
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="sourceObject"></param>
    protected void CopyAttributes (TriggerBase sourceObject)
    {
      // Base state is copied first, then each trigger field. Attribute objects are cloned or
      // copied so the two triggers never share an instance, and a null source attribute set
      // becomes null here too.
      base.CopyAttributes (sourceObject);

      if (sourceObject.m_currAttributes != null)
      {
        if (m_currAttributes == null)
        {
          m_currAttributes = sourceObject.m_currAttributes.Clone ();
        }
        else
        {
          m_currAttributes.Copy (sourceObject.m_currAttributes);
        }
      }
      else
      {
        m_currAttributes = null;
      }

      if (sourceObject.m_dbAttributes != null)
      {
        if (m_dbAttributes == null)
        {
          m_dbAttributes = sourceObject.m_dbAttributes.Clone ();
        }
        else
        {
          m_dbAttributes.Copy (sourceObject.m_dbAttributes);
        }
      }
      else
      {
        m_dbAttributes = null;
      }

      m_schemaForTrigger = sourceObject.m_schemaForTrigger;
      m_referencingNames = sourceObject.m_referencingNames;
      m_whenClause = sourceObject.m_whenClause;
      m_type = sourceObject.m_type;

      // The column list is refilled item by item when one already exists, or shallow-cloned
      // otherwise; the name strings themselves are shared.
      if (sourceObject.m_columnNames != null)
      {
        if (m_columnNames == null)
        {
          m_columnNames = (ArrayList) sourceObject.m_columnNames.Clone ();
        }
        else
        {
          m_columnNames.Clear ();

          foreach (string s in sourceObject.m_columnNames)
          {
            m_columnNames.Add (s);
          }
        }
      }
      else
      {
        m_columnNames = null;
      }

      m_isRowLevel = sourceObject.m_isRowLevel;
    }

    /////////////////////////////////////////////////////////////////////
    protected override void CloneAttributes ()
    {
      // Snapshots the current attributes as the database values.
      m_dbAttributes = m_currAttributes.Clone ();
    }

    /////////////////////////////////////////////////////////////////////
    protected internal override void InitAttributes ()
    {
      // Only the base reset runs; m_currAttributes keeps its enabled value.
      base.InitAttributes ();
    }

    /////////////////////////////////////////////////////////////////////
    protected override SchemaObjectType GiveMyType ()
    {
      return SchemaObjectType.Trigger;
    }

    /////////////////////////////////////////////////////////////////////
    internal static TriggerSQLGenerator GetSQLGenerator ()
    {
      return m_triggerSQLGenerator;
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="reader"></param>
    /// <param name="readBodyText"></param>
    internal void ReadTriggerProperties (OracleDataReader reader, 
      bool readBodyText)
    {
      // The first pattern collapses whitespace runs, the second finds the first whitespace, and
      // the third separates events joined by " OR ".
      Regex one = new Regex (@"(?<char>\s+)");
      Regex two = new Regex(@"\s");
      Regex three = new Regex (" OR ");
      object o = null;
      string propStr;
      string[] split = null;

      // Each column is applied only when it is non-null, so a null leaves the earlier value in
      // place.
      o = reader ["BASE_OBJECT_TYPE"];
      if (!(o is System.DBNull))
      {
        SetObjectType ((string) o);
      }

      o = reader ["TRIGGER_TYPE"];
      if (!(o is System.DBNull))
      {
        propStr = (string) o;
        propStr = propStr.Trim ().ToUpper ();
        propStr = one.Replace (propStr, " ");

        // Splits into at most two parts at the first space. Example: "BEFORE  EACH ROW" becomes
        // "BEFORE EACH ROW", then ["BEFORE", "EACH ROW"], which gives BEFORE timing and row level.
        split = two.Split (propStr, 2);
        // "INSTEAD OF" splits into ["INSTEAD", "OF"], so the halves are joined again before the
        // timing lookup.
        if (split[0] == "INSTEAD")
        {
          split [0] = split [0] + ' ' + split [1];
        }

        // The row-level flag is only ever set here, never cleared.
        foreach (string s in split)
        {
          if (String.Compare (s, "EACH ROW", true) == 0)
          { 
            m_isRowLevel = true;
          }
        }

        // An unrecognised timing raises an internal error instead of falling back to a default.
        TriggerType t = Utils.GetTriggerType (split[0].ToUpper ());
        if ((int) t == Utils.ENTRY_NOT_FOUND)
        {
          throw new OmoException (ErrRes.OMO_INTERNAL_ERR, null);
        }

        m_type = t;
      }

      o = reader ["TRIGGERING_EVENT"];
      if (!(o is System.DBNull))
      {
        propStr = (string) o;
        propStr = propStr.Trim ().ToUpper ();
        propStr = one.Replace (propStr, " ");

        // Example: "INSERT OR UPDATE OR DELETE" becomes ["INSERT", "UPDATE", "DELETE"] for the
        // subclass's SetTriggerEvent.
        split = three.Split (propStr);
        SetTriggerEvent (split);
      }

      // The body is taken from this row only when the caller asks for it and the body is already
      // marked fetched.
      if (m_isBodyTextFetched)
      {
        if (readBodyText)
        {
          o = reader ["TRIGGER_BODY"];

          if (!(o is System.DBNull))
          {
            SetBodyText ((string) o);
          }
        }
      }

      // TABLE_OWNER is read only for non-DML triggers and is stored as the schema the trigger acts
      // on.
      if (m_triggerBase != TriggerBasedOn.DML)
      {
        o = reader ["TABLE_OWNER"];
        if (!(o is System.DBNull))
        {
          m_schemaForTrigger = (string) o;
        }
      }

      // Any value other than ENABLED after trimming, such as DISABLED, gives false.
      o = reader ["ISENABLED"];
      if (!(o is System.DBNull))
      {
        m_currAttributes.m_isEnabled = 
          (((string) o).Trim () == "ENABLED" ? true : false);
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="throwException"></param>
    internal override void ObjectNotExists (bool throwException)
    {
      // State is cleared first, then the trigger is detached from the collection that matches its
      // kind: the schema for DDL/event triggers, the table or view for DML triggers.
      ReInitialize ();

      if (m_triggerBase == TriggerBasedOn.DDLOrEvent)
      {
        (m_parent as Schema).RemoveDBObject (this, 
          SchemaObjectType.Trigger);
      }
      else if (m_triggerBase == TriggerBasedOn.DML)
      {
        (m_parent as TableViewBase).Remove (this);
      }
      else
      {
        throw new OmoException (ErrRes.OMO_INTERNAL_ERR, null);
      }

      // The exception comes after detaching, so the object has left its parent even when the
      // caller receives OBJECT_DELETED.
      if (throwException)
      {
        string[] args =
        {
          Utils.GetQualifiedName (null, InternalOwnerSchemaName, InternalName,
            false, true)
        };
        throw new OmoException (ErrRes.OBJECT_DELETED, args);
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="reader"></param>
    internal void ReadColumnNames (OracleDataReader reader)
    {
      // Reads the reader to its end and replaces the list; null column names are skipped, and each
      // other name is passed through AddQuotes.
      object o = null;
      ArrayList cols = GetColumnNames ();
      cols.Clear ();

      while (reader.Read ())
      {
        o = reader ["COLUMN_NAME"];

        if (!(o is System.DBNull))
        {
          cols.Add (AddQuotes ((string) o));
        }
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="sourceText"></param>
    internal virtual void SetBodyText (string sourceText)
    {
      // Once marked fetched, BodyText and InternalBodyText stop querying the database.
      m_triggerBodyText = sourceText;
      m_isBodyTextFetched = true;
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="hashTriggers"></param>
    /// <param name="conn"></param>
    /// <param name="forTable"></param>
    /// <param name="useSchemasOnly"></param>
    internal static void FetchBodyAndSourceFromDB (Hashtable hashTriggers,
      Connection conn, bool forTable, bool useSchemasOnly)
    {
      // Bodies are loaded first, then sources on servers above 8i; on 8i and below only bodies are
      // loaded.
      FetchBodyFromDB (hashTriggers, conn);

      if (conn.DBVersion > DatabaseVersion.Ora8i)
      {
        FetchBatchSourceFromDB (hashTriggers, conn, forTable, useSchemasOnly);
      }
    }

    /////////////////////////////////////////////////////////////////////
    ///<summary>
    /// Marks the object as initialized. Throws an
    /// InvalidOperationException if the object is not in the database.
    ///</summary>
    public override void Initialize ()
    {
      // Only checks existence and sets the flag; no properties are loaded here.
      if (m_state == ObjectState.NotInDatabase)
      {
        throw new InvalidOperationException ();
      }

      m_isInitialized = true;
    }

    /////////////////////////////////////////////////////////////////////
    protected override void DoRefresh ()
    {
      // When LAST_DDL_TIME has changed, child objects are marked not fetched.
      CheckInitializedOnly ();

      try
      {
        if (GetTriggerDataFromDB (true))
        {
          MarkChildObjectsAsNotFetched (false);
        }
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
    }

    /////////////////////////////////////////////////////////////////////
    public virtual void RefreshAllProperties ()
    {
      // Unlike DoRefresh, this skips the initialization check and also reloads debug flags and
      // source every time.
      try
      {
        GetTriggerDataFromDB (true);
        FetchDebugFlags (SchemaObjectType.Trigger);
        SrcTypeHelper.GetSourceFromDB (this, SchemaObjectType.Trigger);
      }
      catch (OracleException e)
      {
        throw new OmoException (e);
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// creates trigger in database.
    /// </summary>
    /// <param name="useProperties"></param>
    /// <param name="replaceFlag"></param>
    /// <param name="wrapped"></param>
    /// <param name="appendSchemaName"></param>
    protected override  bool CreateOrReplace (bool useProperties, 
      bool replaceFlag, bool wrapped, bool appendSchemaName)
    {
      try
      {
        // The CREATE or CREATE OR REPLACE text comes from the shared generator and runs through
        // the object's command.
        string cSQL =
          m_triggerSQLGenerator.GetCreateSQL (this, true, 
          replaceFlag, useProperties, appendSchemaName);

        // Errors from an earlier compile are cleared before the statement runs.
        ReInitErrorCollection ();

        InitAndGetOracleCommand.CommandText = cSQL;
        Utils.ExecuteNonQuery (InitAndGetOracleCommand);

        // Registration follows execution, so a failing statement leaves the parent collection
        // unchanged.
        ObjectExists ();

        // DML triggers go into the table or view collection, replacing a same-named entry when
        // replaceFlag is set, and the parent edit is committed. DDL/event triggers go into the
        // schema.
        if (m_triggerBase == TriggerBasedOn.DML)
        {
          if (replaceFlag)
          {
            (m_parent as TableViewBase).AddOrReplace (this);
          }
          else
          {
            (m_parent as TableViewBase).Add (this);
          }

          (m_parent as TableViewBase).CommitEdit (); 
          
        }
        else if (m_triggerBase == TriggerBasedOn.DDLOrEvent)
        {
          (m_parent as Schema).AddOrReplaceDBObject (this,
            SchemaObjectType.Trigger);
        }
        else
        {
          throw new OmoException (ErrRes.OMO_INTERNAL_ERR, null);
        }
                
        // SourceText becomes the statement minus its leading keywords: 18 characters for "CREATE
        // OR REPLACE ", or 7 for "CREATE ". With useProperties false the existing source is kept.
        if (replaceFlag && useProperties != false)
        {
          SourceText = cSQL.Substring (18, (cSQL.Length - 18));
        }
        else if (useProperties)
        {
          SourceText = cSQL.Substring (7, (cSQL.Length - 7));
        }

        // Compilation warnings leave the trigger created but Invalid, and the method then returns
        // false.
        if (!m_gotWarnings)
        {
          m_status = Status.Valid;
        }
        else
        {
          m_status = Status.Invalid;
        }

        return !m_gotWarnings;
      }
      catch (OracleException e)
      {
        throw new OmoException(e);
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="useProperties"></param>
    /// <param name="appendSchemaName"></param>
    public override bool CreateWrapped (bool useProperties,
      bool appendSchemaName)
    {
      // Wrapped creation is not offered for triggers; both wrapped create methods and both wrapped
      // SQL getters throw.
      throw new OmoException (ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="useProperties"></param>
    /// <param name="appendSchemaName"></param>
    public override bool CreateOrReplaceWrapped (bool useProperties, 
      bool appendSchemaName)
    {
      throw new OmoException (ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="appendSchemaName"></param>
    public void Drop (bool appendSchemaName)
    {
      // Dropping requires an initialized object and an initialized parent.
      if (!m_isInitialized)
      {
        throw new InvalidOperationException ();
      }

      CheckInitializedForParent ();
      
      // The internal state is saved before SaveDBAttributes marks the object Dropped, so a failed
      // DROP can restore it.
      InternalObjectState iState = m_internalState;
      SaveDBAttributes (InternalObjectState.Dropped);

      try
      {
        ArrayList sqlList = 
          m_triggerSQLGenerator.GetDropSQLs (this, true, appendSchemaName);
        
        // Only the first generated statement is executed.
        string dSQL = sqlList[0] as string;
        Utils.ExecuteNonQuery (m_conn, dSQL, null, false);
        m_status = Status.Invalid;
        // On success the trigger is detached without an exception, and for DML triggers the parent
        // edit is committed.
        ObjectNotExists (false);
        
        if (m_triggerBase == TriggerBasedOn.DML)
        {
          (m_parent as TableViewBase).CommitEdit ();
        }
      }
      catch (OracleException e)
      {
        m_internalState = iState;
        throw new OmoException(e);
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="appendSchemaName"></param>
    public void Alter (bool appendSchemaName)
    {
      if (m_state != ObjectState.InDatabase)
      {
        throw new InvalidOperationException ();
      }

      CheckInitializedForParent ();

      try
      {
        // Nothing is sent unless an edit, such as changing IsEnabled, has marked the object
        // Modified.
        if (m_internalState != InternalObjectState.Modified)
        {
          return;
        }

        ArrayList sqlList =
          m_triggerSQLGenerator.GetAlterSQLs (this, true, appendSchemaName);

        string text = String.Empty;

        // An empty statement list or empty text also sends nothing and leaves the state unchanged.
        if (sqlList.Count != 0)
        {
          text = sqlList[0] as string;
        }

        if (text != null && text.Length != 0)
        {
          Utils.ExecuteNonQuery (m_conn, text, null, false);

          if (m_triggerBase == TriggerBasedOn.DML)
          {
            (m_parent as TableViewBase).CommitEdit ();
          }
          m_status = Status.Valid;
          ObjectExists ();
          // Clearing the snapshot makes the current attributes stand as the database values.
          m_dbAttributes = null;
        }
      }
      catch (OracleException e)
      {
        throw new OmoException(e);
      }
    }


    /////////////////////////////////////////////////////////////////////
    public string GetAlterSQL (bool appendSchemaName)
    {
      // Returns the first generated statement without running it, or an empty string when there is
      // none.
      ArrayList sqlList = 
        m_triggerSQLGenerator.GetAlterSQLs (this, false, appendSchemaName);

      if (sqlList.Count > 0) 
      {
        return (string) sqlList[0];
      }

      return String.Empty;
    }

    /////////////////////////////////////////////////////////////////////
    public string GetDropSQL (bool appendSchemaName)
    {
      ArrayList sqlList = 
        m_triggerSQLGenerator.GetDropSQLs (this, false, appendSchemaName);
      
      if (sqlList.Count > 0) 
      {
        return (string) sqlList[0];
      }

      return String.Empty;
    }

    /////////////////////////////////////////////////////////////////////
    protected override string GetCreateSQLInternal (bool useProperties, 
      bool appendSchemaName)
    {
      // Uses the same generator call as CreateOrReplace, with the replace flag false here and true
      // in GetCreateOrReplaceSQLInternal.
      return m_triggerSQLGenerator.GetCreateSQL (this, false, false, 
        useProperties, appendSchemaName);
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="useProperties"></param>
    /// <param name="appendSchemaName"></param>
    public override string GetCreateWrappedSQL (bool useProperties, 
      bool appendSchemaName)
    {
      throw new OmoException (ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="useProperties"></param>
    /// <param name="appendSchemaName"></param>
    protected override string GetCreateOrReplaceSQLInternal
      (bool useProperties, bool appendSchemaName)
    {
      return m_triggerSQLGenerator.GetCreateSQL (this, false, true, 
        useProperties, appendSchemaName);
    }

    /////////////////////////////////////////////////////////////////////
    /// <param name="useProperties"></param>
    /// <param name="appendSchemaName"></param>
    public override string GetCreateOrReplaceWrappedSQL
      (bool useProperties, bool appendSchemaName)
    {
      throw new OmoException (ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
    }

    /////////////////////////////////////////////////////////////////////
    protected string SchemaToAct
    {
      get
      {
        return m_schemaForTrigger;
      }

      set
      {
        // null is stored as an empty string; any other value is formatted according to the
        // connection's PreserveCase setting.
        CheckInitializedIfInDB ();

        if (value == null)
        {
          m_schemaForTrigger = String.Empty;
        }
        else
        {
          m_schemaForTrigger = Utils.DBFormattedString (
            value, m_conn.PreserveCase);
        }
      }
    }

    /////////////////////////////////////////////////////////////////////
    internal string BodyText
    {
      get
      {
        // For an object in the database, reading requires initialization and loads the body with a
        // one-trigger fetch on first use.
        if (ObjectState.InDatabase == m_state)
        {
          if (!IsInitialized)
          {
            throw new InvalidOperationException ();
          }

          if (!m_isBodyTextFetched)
          {
            Hashtable hashTrigs = new Hashtable ();
            hashTrigs.Add (m_ownerSchema + '.' + m_name, this);

            // The flag has to be set before the call because FetchBodyFromDB includes only flagged
            // triggers; it stays true even if no row comes back.
            m_isBodyTextFetched = true;
            FetchBodyFromDB (hashTrigs, m_conn);
            m_isBodyTextFetched = true;
          }
        }

        return m_triggerBodyText;
      }

      set
      {
        CheckInitializedIfInDB ();
        
        if (value == null)
        {
          m_triggerBodyText = String.Empty;
        }
        else
        {
          m_triggerBodyText = value;
        }

        // Marking the body fetched means later reads return this value instead of the database
        // text.
        m_isBodyTextFetched = true;
      }
    }

    /////////////////////////////////////////////////////////////////////
    public TriggerType Type
    {
      get
      {
        return m_type;
      }

      set
      {
        CheckInitializedIfInDB ();

        if ( ( (m_triggObjectType != SchemaObjectType.View)
          && (value == TriggerType.InsteadOf)) ||
          ( (m_triggObjectType == SchemaObjectType.View)
          && (value != TriggerType.InsteadOf)))
        {
          // If the Object based on Table or Schema, then no support for
          // InsteadOf. OTOH, if its based on View, then before and after
          // are not allowed.
          throw new ArgumentException ();
        }

        m_type = value;
      }
    }

    /////////////////////////////////////////////////////////////////////
    public bool IsEnabled
    {
      get
      {
        return m_currAttributes.m_isEnabled;
      }

      set
      {
        CheckInitializedIfInDB ();

        // SaveDBAttributes runs only on a real change and before the assignment; setting the same
        // value leaves the object unmodified.
        if (m_currAttributes.m_isEnabled != value)
        {
          SaveDBAttributes (InternalObjectState.Modified);
          m_currAttributes.m_isEnabled = value;
        }
      }
    }

    /////////////////////////////////////////////////////////////////////
    protected bool RowLevel
    {
      get
      {
        return m_isRowLevel;
      }

      set
      {
        CheckInitializedIfInDB ();
        m_isRowLevel = value;
      }
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Referencing names of the trigger.
    /// </summary>
    protected string GivenNames
    {
      get
      {
        return m_referencingNames;
      }
   
      set
      {
        CheckInitializedIfInDB ();
        // As with WhenClause and SchemaToAct, null is stored as an empty string.
        if (value == null)
        {
          m_referencingNames = String.Empty;
        }
        else
        {
          m_referencingNames = value;
        }
      }
    }
    
    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// The condition to be evaluated in a trigger,
    /// when trigger fires.
    /// In trigger's body text, "When" clause should not be included.
    /// In trigger attributes, WhenClause property should be used to
    /// mention the "when" expression instead.
    /// </summary>
    public string WhenClause
    {
      get
      {
        return m_whenClause;
      }

      set
      {
        CheckInitializedIfInDB ();
        
        if (value == null)
        {
          m_whenClause = String.Empty;
        }
        else
        {
          m_whenClause = value;
        }
      }
    }

    /////////////////////////////////////////////////////////////////////
    protected ArrayList UpdateColumnNames
    {
      get
      {
        // Returns the live list, creating it first if it is absent.
        return GetColumnNames ();
      }
    }

    /////////////////////////////////////////////////////////////////////
    internal TriggerBasedOn TriggerOn
    {
      get
      {
        return m_triggerBase;
      }
    }

    /////////////////////////////////////////////////////////////////////
    internal string InternalBodyText
    {
      get
      {
        // Loads the body lazily like BodyText, but without requiring initialization.
        if (ObjectState.InDatabase == m_state)
        {
          if (!m_isBodyTextFetched)
          {
            Hashtable hashTrigs = new Hashtable ();
            hashTrigs.Add (m_ownerSchema + '.' + m_name, this);

            m_isBodyTextFetched = true;
            FetchBodyFromDB (hashTrigs, m_conn);
            m_isBodyTextFetched = true;
          }
        }

        return m_triggerBodyText;
      }
    }

    /////////////////////////////////////////////////////////////////////
    internal SchemaObjectType BaseObjectType
    {
      get
      {
        // Table, View or Trigger, as set by the constructor for the parent kind.
        return m_triggObjectType;
      }
    }
  }
} // namespace
