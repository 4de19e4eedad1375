// DN REM ====================================================================
// DN REM
// DN REM NAME
// DN REM   omo/DMLTrigger.cs
// DN REM
// DN REM DESCRIPTION
// DN REM   Contains the methods of the DMLTrigger.
// DN REM
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
/// <summary>
/// Represents a DML trigger defined on a table or view.
/// </summary>
public class DMLTrigger : TriggerBase
{
  private DMLEvents m_triggerEvent = new DMLEvents();

  /// <summary>
  /// Initializes a new instance of the DMLTrigger class.
  /// </summary>
  /// <returns> Nothing.</returns>
  public DMLTrigger(TableViewBase parentObj) : base(parentObj, TriggerBasedOn.DML)
  {
  }

  /// <summary>
  /// Batch mode. use the trigger collection and populate the dependencies for all the
  /// triggers LIST.
  /// </summary>
  /// <params>trigger collection, connection handler</params>
  public static
  void FetchDependenciesForTriggersInBatch(ICollection trigColl, Connection conn, SchemaObjectType typeOfObject, bool useSchemasOnly)
  {
    // A null or empty collection returns before any query is built or run.
    int collCnt = (trigColl == null) ? 0 : trigColl.Count;

    if (collCnt <= 0)
      return;

    try
    {
      //hash agains SysTriggers, we don't want anything like TableName here.
      Hashtable hashSchemaTrigNames = new Hashtable(20);
      // Each element is cast to TriggerBase. Names are grouped per owner schema for the batch
      // where clause.
      foreach (TriggerBase dmlTrig in trigColl)
      {
        if (!hashSchemaTrigNames.ContainsKey(dmlTrig.m_ownerSchema))
          hashSchemaTrigNames[dmlTrig.m_ownerSchema] = new ArrayList(20);

        ((ArrayList)hashSchemaTrigNames[dmlTrig.m_ownerSchema]).Add(dmlTrig.m_name);
      }

      ArrayList bindVarArray = new ArrayList(30);
      StringBuilder sbBatchWhereClause = new StringBuilder(256);

      //complete the batch where clause string
      Utils.completeBatchWhereClause(sbBatchWhereClause, "AD.OWNER", "AD.NAME",
        hashSchemaTrigNames, bindVarArray, useSchemasOnly);

      // TYPE binds the trigger object type and TYPE1 binds the parent object type. Both come after
      // the owner and name variables and must match the dependency SQL.
      bindVarArray.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
        Utils.GetSchemaObjectType(SchemaObjectType.Trigger),
        ParameterDirection.Input));

      // bind the table type towards the end so that all the ownerN and nameN variables are
      // at the beginning of the array
      bindVarArray.Add(new OracleParameter("TYPE1", OracleDbType.Varchar2,
        Utils.GetSchemaObjectType(typeOfObject), ParameterDirection.Input));

      // prepare the query based on how many tables we have
      string SQLBatch = TriggerSQLContainer.GetDependencySQLBatch(conn.DBVersion);

      // now replace the where clause marker
      SQLBatch = SQLBatch.Replace("<WHERECLAUSE>", sbBatchWhereClause.ToString());

      using (OracleDataReader rdr = Utils.Execute(conn, SQLBatch, bindVarArray, true, false, null))
      {
        // Every element must be assignable to OmoObject for CopyTo to succeed.
        OmoObject[] arrSchObj = new OmoObject[collCnt];
        trigColl.CopyTo(arrSchObj, 0);

        OmoObject.FillObjectCollectionDependencies(arrSchObj, rdr);
      }
    }
    catch (OracleException e)
    {
      // Only OracleException is wrapped. Other exceptions reach the caller unchanged.
      throw new OmoException(e);
    }
  }

  /****************************************************************
  * Function: SetObjectType
  * Description: Set the type of trigger referencing item (table/view)
  *
  * Parameters:
  *           objType - string value passed by GetPropertyList
  *
  * Notes:
  *    - we never write to Oracle - no CheckWriteAllowed() supported
  ******************************************************************/
  protected override void SetObjectType(string objType)
  {
    // The match ignores case and surrounding spaces. Anything other than TABLE or VIEW is an
    // internal error, and a null objType throws on Trim.
    string val = objType.Trim();
    if (String.Compare(val, "TABLE", true) == 0)
      m_triggObjectType = SchemaObjectType.Table;
    else if (String.Compare(val, "VIEW", true) == 0)
      m_triggObjectType = SchemaObjectType.View;
    else throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
  }

  /****************************************************************
  * Function: SetTriggerEvent
  * Description: Set the event list, internal helper function
  *
  * Parameters:
  *          string[] eventList - codes of the events the trigger
  *                               fires on (INSERT, UPDATE, DELETE)
  *
  * Notes:
  *    - we never write to Oracle - no CheckWriteAllowed() supported
  ******************************************************************/
  protected override void SetTriggerEvent(string[] eventList)
  {
    // Reset every flag first so that events missing from eventList end up false. An unknown code
    // throws part way through, leaving the earlier flags set.
    m_triggerEvent.SetAllEvents(false);
    foreach (string evCode in eventList)
    {
      PropertyInfo prop = DMLEvents.GetPropertyHash()[evCode] as PropertyInfo;
      if (prop == null)
        throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

      prop.SetValue(m_triggerEvent, true, null);
    }
  }

  /// <summary>
  /// Copy internal attributes (copy constructor support).
  /// </summary>
  /// <param name="sourceObject">The source object.</param>
  /// <returns> Nothing.</returns>
  protected void CopyAttributes(DMLTrigger sourceObject)
  {
    m_triggerEvent.Copy(sourceObject.EventList);
    base.CopyAttributes(sourceObject);
  }

  //
  // Public Properties and Methods
  //
  /// <summary>
  /// ReferencingName is a performance affecting method that could be
  /// quite expensive to call because of the number of round trips it might make
  /// to the database.
  /// </summary>
  /// <returns>Returns the referencing name.</returns>
  public string ReferencingNames
  {
    get
    {
      return GivenNames;
    }
    set
    {
      GivenNames = value;
    }
  }

  /// <summary>
  /// ColumnNames is a performance affecting method that could be quite expensive to call
  /// because of the number of round trips it might make to the database.
  /// </summary>
  /// <returns>Return the column name.</returns>
  public ArrayList ColumnNames
  {
    get
    {
      return UpdateColumnNames;
    }
  }

  /// <summary>
  /// Whether the trigger fires for each row.
  /// </summary>
  /// <returns>True for a row level trigger.</returns>
  public bool IsRowLevel
  {
    get
    {
      return RowLevel;
    }
    set
    {
      RowLevel = value;
    }
  }

  /// <summary>
  /// Returns the event list.
  /// </summary>
  /// <returns>DMLEvents.</returns>
  public DMLEvents EventList
  {
    get
    {
      return m_triggerEvent;
    }
  }

  /// <summary>
  /// Object can return the parent schema to which the current object belongs.
  /// </summary>
  /// <returns>Returns the parent schema.</returns>
  public override Schema ParentSchema
  {
    get
    {
      //Parent should be the table or view and grandparent should be schema
      Schema retSch = m_parent.m_parent as Schema;
      // The parent must be a table or view whose parent is a Schema. Any other chain throws.
      if (retSch == null)
        throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

      return retSch;
    }
  }

  /// <summary>
  /// Generates the event list used by insert/update of triggers.
  /// </summary>
  /// <returns>Returns the event list used by insert/Update of triggers.</returns>
  internal override string GetEventList()
  {
    return GetEventList(true);
  }

  //internal helper method
  /// <summary>
  /// Generates the event list.
  /// </summary>
  /// <param name="withColumns">Bool to decide with column or without</param>
  /// <returns>Returns the event list used by insert/Update of triggers.</returns>
  private string GetEventList(bool withColumns)
  {
    StringBuilder strBuder = new StringBuilder();

    Hashtable hashProps = DMLEvents.GetPropertyHash();
    bool isFirstElem = true;

    // Hashtable order is unspecified, so the event order in the clause follows the hash, not
    // INSERT, UPDATE, DELETE. Each key is appended as written, e.g. INSERT OR UPDATE OF "C1",
    // "C2".
    foreach (DictionaryEntry entry in hashProps)
    {
      PropertyInfo prop = entry.Value as PropertyInfo;
      if ((bool)prop.GetValue(m_triggerEvent, null))
      {
        if (!isFirstElem)
          strBuder.Append(" OR ");
        else
          isFirstElem = false;

        strBuder.Append(entry.Key);
        // The OF column list is added only for UPDATE on a table. On a view, UPDATE is always
        // written without columns.
        if ((entry.Key as string) == "UPDATE" && m_triggObjectType != SchemaObjectType.View)
        {
          if (withColumns)
          {
            ArrayList colList = GetColumnNames();
            // An empty list gives a plain UPDATE, which fires on any column.
            if (colList.Count != 0) // if we have columns we append else not
            {
              for (int ind = 0; ind < colList.Count; ind++)
              {
                if (ind == 0)
                  strBuder.Append(" ").Append("OF");
                else
                  strBuder.Append(",");
                //we QUOTE it ... since double quoted column
                //names are legit in oracle 10g

                strBuder.Append(" ").Append(AddQuotes(Utils.DBFormattedString
                     ((string)colList[ind], m_conn.PreserveCase)));
              }
            }
          }
        }
      }
    }
    return strBuder.ToString();
  }

  //internal helper method, used to generate the correct whenclause
  //here every column is specified individually  ex col1, col2, col3
  internal string GetEventListWithoutColumns()
  {
    return GetEventList(false);
  }

  //internal helper function (not callable from outside) for copy
  //constructor support
  internal TriggerBase Clone()
  {
    DMLTrigger trigger = null;
    // The clone gets the same parent, and its events are copied into its own DMLEvents instance.
    trigger = new DMLTrigger(m_parent as TableViewBase);
    trigger.CopyAttributes(this);
    return trigger;
  }

  //internal method
  internal void Copy(DMLTrigger src)
  {
    CopyAttributes(src);
  }

  //Batch mode
  internal static void FetchBatchColumnNames(Hashtable hashTriggers, Connection conn, SchemaObjectType objType, bool useSchemas)
  {
    // Declared outside try so that the finally block can dispose it.
    OracleDataReader rdr = null;
    StringBuilder batchWhereCls = new StringBuilder(20);

    try
    {
      Hashtable hashTblNames = new Hashtable(20);
      DMLTrigger dmlTrig = null;
      foreach (DictionaryEntry objEntry in hashTriggers)
      {
        dmlTrig = (DMLTrigger)objEntry.Value;
        // Clear first so that fetching again replaces the update columns instead of appending to
        // them.
        dmlTrig.ColumnNames.Clear();
        if (!hashTblNames.ContainsKey(dmlTrig.m_ownerSchema))
          hashTblNames[dmlTrig.m_ownerSchema] = new ArrayList(20);

        ((ArrayList)hashTblNames[dmlTrig.m_ownerSchema]).Add(dmlTrig.m_name);
      }

      ArrayList sqlBindVariables = new ArrayList();
      Utils.completeBatchWhereClause(batchWhereCls, "AC.TRIGGER_OWNER", "AC.TRIGGER_NAME",
        hashTblNames, sqlBindVariables, useSchemas);

      string fetch = string.Empty;
      if (!useSchemas)
        fetch = TriggerSQLContainer.GetTriggerInitializedSQL(conn.DBVersion, true).Replace(
          "<WHERECLSMARKER>", batchWhereCls.ToString());
      else
      {
        fetch = TriggerSQLContainer.GetTriggerBatchColumnSQL(conn.DBVersion).Replace(
          "<WHERECLSMARKER>", batchWhereCls.ToString());
        // Only the schema SQL gets the TYPE variable. The other statement is bound with the
        // where-clause variables alone.
        sqlBindVariables.Add(new OracleParameter("TYPE", OracleDbType.Varchar2,
          Utils.GetSchemaObjectType(objType), ParameterDirection.Input));
      }

      rdr = Utils.Execute(conn, fetch, sqlBindVariables, true, false, null);

      // Now read the columns information
      string prevName = string.Empty;
      string prevOwner = string.Empty;
      string newName = string.Empty;
      string newOwner = string.Empty;
      DMLTrigger trigger = null;
      object objColName;

      while (rdr.Read())
      {
        newOwner = (string)rdr["OWNER"];
        newName = (string)rdr["NAME"];
        // Look up the trigger only when owner or name differs from the previous row, so
        // consecutive rows for one trigger reuse it. The key is "OWNER.NAME", so hashTriggers must
        // be keyed that way. If the lookup finds nothing, prev values are left unchanged and the
        // row is skipped.
        if (prevName.Length == 0 || prevOwner.Length == 0
          || prevName != newName || prevOwner != newOwner)
          trigger = (DMLTrigger)hashTriggers[newOwner + "." + newName];

        if (trigger != null)
        {
          objColName = rdr["COLUMN_NAME"];
          // A DBNull COLUMN_NAME adds nothing. A trigger with no column rows keeps an empty list,
          // and GetEventList then writes a bare UPDATE.
          if (!(objColName is DBNull))
            trigger.ColumnNames.Add(OmoObject.AddQuotes((string)objColName));

          prevName = newName;
          prevOwner = newOwner;
        }
      }
    }
    catch (OracleException e)
    {
      throw new OmoException(e);
    }
    finally
    {
      // Disposes the reader on both success and failure.
      if (rdr != null)
        rdr.Dispose();
    }
  }

  //internal method for populating style 1 sql query with only basic
  //trigger attributes
  internal
  void ReadBasicPropertiesFromTblSQL(OracleDataReader reader, string nameColumn, string ownerColumn)
  {
    // The caller passes the column names so that queries with different aliases can share this
    // method. A DBNull value fails the string cast.
    m_name = ((string)reader[nameColumn]);
    m_ownerSchema = ((string)reader[ownerColumn]);
    ReadStatusAndDates(reader);
  }
}

}
