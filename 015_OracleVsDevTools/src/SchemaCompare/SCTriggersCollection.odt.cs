/*
 * Loads all triggers of the active schema from the database and sorts them into four lists by the
 * kind of object each fires on: table, view, schema or database, as named in column 12 of each
 * row. Two loading paths share the same row layout. PopulateObjects runs a version-specific SQL
 * text with the schema as a bound parameter. PopulateObjectsGCS runs a generated command and reads
 * either a live data reader or, when a sort filter comes back, a DataView. Both clear and refill
 * the four lists, sort each one and return them joined in table, view, schema, database order, and
 * the overloads taking a child object type load once on demand and then return one stored list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScTriggersAggregateContainerDbPopulator : OracleScAggregateContainerDbPopulator
  {
    /// <summary>
    /// InitializeCollections fills these four together, so a null table list is how the per-type
    /// overloads tell that nothing has been loaded yet.
    /// </summary>
    protected List<IOracleScObject>
      m_vTableTriggers                    = null,
      m_vViewTriggers                     = null,
      m_vSchemaTriggers                   = null,
      m_vDatabaseTriggers                 = null;

    public OracleScTriggersAggregateContainerDbPopulator(OracleScObjectDbPopulatorBuilder parentBuilder)
      : base(OracleScAggregateType.Triggers, parentBuilder)
    {
    }

    /// <summary>
    /// Reads columns 0 to 11 of the current row of m_vDataReader, so Read must already have
    /// returned true. Owner and name are read with no null check, so the query must never return
    /// null for them. Column 12, the kind of base object, is read by the callers instead.
    /// </summary>
    public override void PopulateObjectData(OracleScTrigger trigger)
    {
      // Owner.
      trigger.Owner = m_vDataReader.GetString(0);
      // Object name.
      trigger.Name = m_vDataReader.GetString(1);

      // Trigger Type:  BEFORE STATEMENT, BEFORE EACH ROW, AFTER STATEMENT, AFTER EACH ROW, INSTEAD OF.
      trigger.Type = (m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2));
      // Trigger Event: string made up of {INSERT or DELETE or UPDATE or UPDATE OF column-name} - separated by OR.
      trigger.TriggeringEvent = (m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3));
      // Table Owner.
      trigger.TableOwner = (m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4));
      // Table Name.
      trigger.TableName = (m_vDataReader.IsDBNull(5) ? null : m_vDataReader.GetString(5));
      // Column name.
      trigger.ColumnName = (m_vDataReader.IsDBNull(6) ? null : m_vDataReader.GetString(6));
      // Referencing Names (OLD AS OLD, NEW AS NEW, PARENT AS PARENT).
      trigger.ReferencingNames = (m_vDataReader.IsDBNull(7) ? null : m_vDataReader.GetString(7));
      // WhenClause.
      trigger.WhenClause = (m_vDataReader.IsDBNull(8) ? null : m_vDataReader.GetString(8));
      // Description.
      trigger.Description = (m_vDataReader.IsDBNull(9) ? null : m_vDataReader.GetString(9));
      // Action Type: either CALL or PL/SQL.
      trigger.ActionType = (m_vDataReader.IsDBNull(10) ? null : m_vDataReader.GetString(10));
      // Trigger Body.
      trigger.TriggerBody = (m_vDataReader.IsDBNull(11) ? null : m_vDataReader.GetString(11));
    }

    public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
    {
      OracleScObjectDbPopulatorBuilder vBuilder = m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder;
      OracleScDbPopulationProcessingContext vPopulationContext = vBuilder.PopulationContext;

      // The query text is chosen by database version. The only value bound is the active schema,
      // as PARAMETER_OWNER.
      string vSql = OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(vPopulationContext.DbVersion, OracleScAggregateType.Triggers);

      DbCommand vBasicCmd = vPopulationContext.DbProvider.CreateDbProviderCommand(vSql, vPopulationContext.Connection);

      vBasicCmd.Parameters.Add(
        vPopulationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", vPopulationContext.ActiveSchema, ParameterDirection.Input));

      // Set before ExecuteReader so the reader it creates uses this setting. The caller owns the
      // returned reader and must close it.
      vPopulationContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(vBasicCmd, -1);

      return (vBasicCmd.ExecuteReader());
    }

    public override IEnumerable<IOracleScObject> PopulateObjects(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
    {
      OracleScDbProcessingContext vProcessingContext = (m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder).ProcessingContext;
      // The whole trigger aggregate counts as one processed item: if ProcessedItems is 7, the
      // start is reported at 7 and the end at 8.
      uint vCurrentProcessedItems = vProcessingContext.ProcessedItems;

      vProcessingContext.NotifyProgressChanged(vCurrentProcessedItems, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.StartProcessing, OracleScProcessingItem.None, OracleScObjectType.Trigger));

      List<IOracleScObject> vPopulatedObjectTriggers = new List<IOracleScObject>();

      // Clears the lists left by an earlier call, so calling again reloads them instead of
      // appending duplicates.
      InitializeCollections();

      m_vDataReader = RetrieveObjectsData(setOfParentObjects, requestType);

      OracleScObject vScTrigger;
      OracleScObjectType vScTriggerType;
      List<IOracleScObject> vScTriggerCollection;
      string vTriggerType;

      while (m_vDataReader.Read())
      {
        vTriggerType = (m_vDataReader.IsDBNull(12) ? null : m_vDataReader.GetString(12));

        if (vTriggerType != null)
        {
          // Trimmed so that a padded value such as "TABLE " still matches the exact,
          // case-sensitive labels in GetTriggerTypeAndCollection.
          vTriggerType = vTriggerType.Trim();
        }

        vScTriggerCollection = null;

        // Rows whose kind is null or not one of the four labels are skipped. For each remaining
        // row the builder creates the matching trigger subtype, which is then filled from the
        // current row.
        if (GetTriggerTypeAndCollection(vTriggerType, out vScTriggerType, out vScTriggerCollection))
        {
          vScTrigger = OracleScObjectBuilder.BuildObject(vScTriggerType);
          PopulateObjectData(vScTrigger as OracleScTrigger);
          vScTriggerCollection.Add(vScTrigger);
        }
      }

      // Closed only after the last row, because the loop reads straight from the reader.
      m_vDataReader.Close();
      m_vDataReader.Dispose();

      // Each list is sorted on its own and then appended in a fixed order. The result is grouped
      // by kind, with table triggers first and database triggers last, and ordered within each
      // group.
      OracleScGenericObjectComparer vComparer = new OracleScGenericObjectComparer();
      m_vTableTriggers.Sort(vComparer);
      m_vViewTriggers.Sort(vComparer);
      m_vSchemaTriggers.Sort(vComparer);
      m_vDatabaseTriggers.Sort(vComparer);

      vPopulatedObjectTriggers.AddRange(m_vTableTriggers);
      vPopulatedObjectTriggers.AddRange(m_vViewTriggers);
      vPopulatedObjectTriggers.AddRange(m_vSchemaTriggers);
      vPopulatedObjectTriggers.AddRange(m_vDatabaseTriggers);

      vCurrentProcessedItems++;
      vProcessingContext.ProcessedItems = vCurrentProcessedItems;

      vProcessingContext.NotifyProgressChanged(vCurrentProcessedItems, new OracleScPopulationNotificationData(OracleScProcessingNotificationType.EndProcessing, OracleScProcessingItem.None, OracleScObjectType.Trigger));

      return (vPopulatedObjectTriggers);
    }

    public override IEnumerable<IOracleScObject> PopulateObjects(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType)
    {
      List<IOracleScObject> vPopulatedObjects = null;

      // Loads on the first request only; later calls for any of the four kinds return the stored
      // lists without querying again.
      if (m_vTableTriggers == null)
      {
        PopulateObjects(setOfParentObjects, requestType);
      }

      // Returns the stored list itself, not a copy, so a later full load, which clears and refills
      // it, changes what the caller holds.
      switch (childObjectType)
      {
        case OracleScObjectType.TableTrigger:
          vPopulatedObjects = m_vTableTriggers;
          break;

        case OracleScObjectType.ViewTrigger:
          vPopulatedObjects = m_vViewTriggers;
          break;

        case OracleScObjectType.SchemaTrigger:
          vPopulatedObjects = m_vSchemaTriggers;
          break;

        case OracleScObjectType.DatabaseTrigger:
          vPopulatedObjects = m_vDatabaseTriggers;
          break;

        default:
          // Only the four trigger kinds are served; any other type throws.
          throw (new System.NotSupportedException(string.Format("The current populator does not support objects of type: {0}", childObjectType)));
      }

      return (vPopulatedObjects);
    }

    /// <summary>
    /// Creates each list on first use and clears it afterwards, so the same list instances are kept
    /// across loads.
    /// </summary>
    private void InitializeCollections()
    {
      if (m_vTableTriggers == null)
      {
        m_vTableTriggers = new List<IOracleScObject>();
      }
      else
      {
        m_vTableTriggers.Clear();
      }

      if (m_vViewTriggers == null)
      {
        m_vViewTriggers = new List<IOracleScObject>();
      }
      else
      {
        m_vViewTriggers.Clear();
      }

      if (m_vSchemaTriggers == null)
      {
        m_vSchemaTriggers = new List<IOracleScObject>();
      }
      else
      {
        m_vSchemaTriggers.Clear();
      }


      if (m_vDatabaseTriggers == null)
      {
        m_vDatabaseTriggers = new List<IOracleScObject>();
      }
      else
      {
        m_vDatabaseTriggers.Clear();
      }
    }

    /// <summary>
    /// Maps a trimmed kind label to the trigger object type and the list it belongs in. A null
    /// label falls to the default case, as does any other text, and the method then returns false
    /// with None and a null list, which the callers use to skip the row.
    /// </summary>
    private bool GetTriggerTypeAndCollection(string objectType, out OracleScObjectType triggerType, out List<IOracleScObject> sl)
    {
      triggerType = OracleScObjectType.None;
      sl = null;

      switch (objectType)
      {
        case "TABLE":
          triggerType = OracleScObjectType.TableTrigger;
          sl = m_vTableTriggers;
          break;

        case "VIEW":
          triggerType = OracleScObjectType.ViewTrigger;
          sl = m_vViewTriggers;
          break;

        case "SCHEMA":
          triggerType = OracleScObjectType.SchemaTrigger;
          sl = m_vSchemaTriggers;
          break;

        case "DATABASE":
          triggerType = OracleScObjectType.DatabaseTrigger;
          sl = m_vDatabaseTriggers;
          break;

        default:
          return false;
      }

      return true;
    }

    public override IEnumerable<IOracleScObject> PopulateObjectsGCS(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType)
    {
      List<IOracleScObject>         vPopulatedObjectsList         = null;

      // Same on-demand pattern as the PopulateObjects overload, except that a first load goes
      // through the generated-command path.
      if(m_vTableTriggers == null)
      {
        PopulateObjectsGCS(setOfParentObjects, requestType);
      }

      switch (childObjectType)
      {
        case OracleScObjectType.TableTrigger:
          vPopulatedObjectsList = m_vTableTriggers;
          break;
        case OracleScObjectType.ViewTrigger:
          vPopulatedObjectsList = m_vViewTriggers;
          break;
        case OracleScObjectType.SchemaTrigger:
          vPopulatedObjectsList = m_vSchemaTriggers;
          break;
        case OracleScObjectType.DatabaseTrigger:
          vPopulatedObjectsList = m_vDatabaseTriggers;
          break;
        default:
          throw (new System.NotSupportedException(string.Format("The current populator does not support objects of type: {0}", childObjectType)));
      }

      return (vPopulatedObjectsList);
    }

    /// <summary>
    /// Returns true here, so this class always uses the generated command; a subclass that returns
    /// false makes PopulateObjectsGCS fall back to PopulateObjects. The out values describe the
    /// query to generate: relational tables as parent, triggers as the aggregate, and the long
    /// fetch size setting turned on.
    /// </summary>
    protected virtual bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
    {
      scParentObjType               = OracleScObjectType.RelationalTable;
      scChildObjType                = OracleScObjectType.None;
      scAggObjType                  = OracleScAggregateType.Triggers;
      bSetLongFetchSize             = true;

      return (true);
    }

    internal override IEnumerable<IOracleScObject> PopulateObjectsGCS(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
    {
      OracleScObjectType  vScParentObjType        = OracleScObjectType.None,
                          vScChildObjType         = OracleScObjectType.None;
      bool                bSetLongFetchSize       = false;
      OracleScAggregateType vScAggregateObjType;

      if(!UseGCSPopulator(out vScParentObjType, out vScChildObjType, out vScAggregateObjType, out bSetLongFetchSize))
      {
        return (PopulateObjects(setOfParentObjects, requestType));
      }

      List<IOracleScObject> vPopulatedObjects = new List<IOracleScObject>();
      // The lists are cleared before the command is built, so when no command comes back the
      // result and all four lists are empty.
      InitializeCollections();

      string vSortFilter;
      DbCommand vCmd = OracleScSqlGeneratorUtilsGCS.CreateCommandToExecute(m_vPopulatorBuilder,
                                                                    vScParentObjType, vScChildObjType,
                                                                    vScAggregateObjType,
                                                                    bSetLongFetchSize,
                                                                    setOfParentObjects, out vSortFilter);

      if (vCmd != null)
      {
        OracleScObject vScTrigger;
        OracleScObjectType vScTriggerType;
        List<IOracleScObject> vScTriggerCollection;
        string vTriggerType;

        // With no sort filter the rows are read straight from a reader. Otherwise the helper loads
        // the results into a DataView built with the filter, and the rows are read from that view.
        if (string.IsNullOrWhiteSpace(vSortFilter))
        {
          m_vDataReader = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataReader(vCmd);

          while (m_vDataReader.Read())
          {
            vTriggerType = (m_vDataReader.IsDBNull(12) ? null : m_vDataReader.GetString(12));

            if (vTriggerType != null)
            {
              vTriggerType = vTriggerType.Trim();
            }

            vScTriggerCollection = null;

            if (GetTriggerTypeAndCollection(vTriggerType, out vScTriggerType, out vScTriggerCollection))
            {
              vScTrigger = OracleScObjectBuilder.BuildObject(vScTriggerType);
              PopulateObjectData(vScTrigger as OracleScTrigger);
              vScTriggerCollection.Add(vScTrigger);
            }
          }

          m_vDataReader.Close();
          m_vDataReader.Dispose();
        }
        else
        {
          OracleScObjectDbPopulatorBuilder vBuilder = m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder;
          DataView dataView = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataView(vBuilder.PopulationContext, vCmd, vSortFilter);

          object vTriggerTypeAsObject;

          foreach (DataRowView drv in dataView)
          {
            vTriggerTypeAsObject = drv[12];
            // Uses the same column 12 kind value and the same mapping as the reader path, so both
            // paths classify rows the same way.
            vTriggerType = (vTriggerTypeAsObject is System.DBNull) ? null : (string)vTriggerTypeAsObject;

            if (vTriggerType != null)
            {
              vTriggerType = vTriggerType.Trim();
            }

            vScTriggerCollection = null;

            if (GetTriggerTypeAndCollection(vTriggerType, out vScTriggerType, out vScTriggerCollection))
            {
              vScTrigger = OracleScObjectBuilder.BuildObject(vScTriggerType);
              // Calls the DataRowView overload, which reads the same column layout as the
              // reader-based overload.
              PopulateObjectData(vScTrigger as IOracleScObject, drv);
              vScTriggerCollection.Add(vScTrigger);
            }
          }
        }

        // Sorted and joined exactly as in PopulateObjects, so the order of the result does not
        // depend on which path loaded it.
        OracleScGenericObjectComparer vComparer = new OracleScGenericObjectComparer();
        m_vTableTriggers.Sort(vComparer);
        m_vViewTriggers.Sort(vComparer);
        m_vSchemaTriggers.Sort(vComparer);
        m_vDatabaseTriggers.Sort(vComparer);

        vPopulatedObjects.AddRange(m_vTableTriggers);
        vPopulatedObjects.AddRange(m_vViewTriggers);
        vPopulatedObjects.AddRange(m_vSchemaTriggers);
        vPopulatedObjects.AddRange(m_vDatabaseTriggers);
      }

      return (vPopulatedObjects);
    }

    protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
    {
      // scObject must be an OracleScTrigger: the as cast gives null for anything else, and the
      // first assignment would then throw NullReferenceException. Owner and name are cast straight
      // from the row, so a DBNull in either throws InvalidCastException.
      OracleScTrigger vScObject     = scObject as OracleScTrigger;
      // Owner.
      vScObject.Owner                 = (string)drv[ 0];

      // Object name.
      vScObject.Name                  = (string)drv[ 1];

      // Trigger Type:  BEFORE STATEMENT, BEFORE EACH ROW, AFTER STATEMENT, AFTER EACH ROW, INSTEAD OF.
      object vValue = drv[ 2]; vScObject.Type = (vValue is System.DBNull) ? null : (string)vValue;

      // Trigger Event: string made up of {INSERT or DELETE or UPDATE or UPDATE OF column-name} - separated by OR.
      vValue = drv[ 3]; vScObject.TriggeringEvent = (vValue is System.DBNull) ? null : (string)vValue;

      // Table Owner.
      vValue = drv[ 4]; vScObject.TableOwner      = (vValue is System.DBNull) ? null : (string    )vValue;

      // Table Name.
      vValue = drv[ 5]; vScObject.TableName       = (vValue is System.DBNull) ? null : (string    )vValue;

      // Column name.
      vValue = drv[ 6]; vScObject.ColumnName      = (vValue is System.DBNull) ? null : (string    )vValue;

      // Referencing Names (OLD AS OLD, NEW AS NEW, PARENT AS PARENT).
      vValue = drv[ 7]; vScObject.ReferencingNames = (vValue is System.DBNull) ? null : (string    )vValue;

      // WhenClause.
      vValue = drv[ 8]; vScObject.WhenClause       = (vValue is System.DBNull) ? null : (string    )vValue;

      // Description.
      vValue = drv[ 9]; vScObject.Description      = (vValue is System.DBNull) ? null : (string    )vValue;

      // Action Type: either CALL or PL/SQL.
      vValue = drv[10]; vScObject.ActionType       = (vValue is System.DBNull) ? null : (string    )vValue;

      // Trigger Body.
      vValue = drv[11]; vScObject.TriggerBody      = (vValue is System.DBNull) ? null : (string    )vValue;

    }
  }
}
