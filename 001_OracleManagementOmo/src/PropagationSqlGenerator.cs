/*
 * Builds PL/SQL blocks that call DBMS_AQADM to schedule, alter, unschedule, enable and disable a
 * Propagation's schedule. Each Get...SQLs method first calls InitStatement, which resets the
 * builder and parameter list and writes in the procedure name. The method then adds 'name =>
 * value' fragments taken from the Propagation and its parent queue. Last, it puts the joined
 * fragments where the parameter placeholder was. The builder and list are instance fields, and
 * Propagation keeps a single static generator, so each statement must be taken as a string before
 * the next one is started. The value AQ$_LOCAL marks a local destination, and destination
 * arguments are left out when it is seen.
 */
namespace Oracle.Management.Omo
{
  using System;
	using System.Text;
	using System.Collections;
  using Oracle.DataAccess.Types;

  /// <summary>
  /// Generates the DBMS_AQADM statements for propagation schedules.
  /// </summary>
  internal class PropagationSqlGenerator : OmoSQLGenerator
  {
    #region SQL commands
    /// <summary>
    /// Names of DBMS_AQADM procedures that replace the OPERATION placeholder; each Get...SQLs
    /// method uses exactly one of them.
    /// </summary>
    private const string	CREATE			= "SCHEDULE_PROPAGATION";
    private const string	ALTER			= "ALTER_PROPAGATION_SCHEDULE";
    private const string	DROP			= "UNSCHEDULE_PROPAGATION";
    private const string  ENABLE			= "ENABLE_PROPAGATION_SCHEDULE";
    private const string  DISABLE			= "DISABLE_PROPAGATION_SCHEDULE";

    /// <summary>
    /// Destination value that stands for the local database; the destination and destination_queue
    /// arguments are left out whenever the value compares equal to it.
    /// </summary>
    private const string PROPAGATION_LOCAL = "AQ$_LOCAL";

    /// <summary>
    /// Named-notation argument templates; {0} receives a value that has already been escaped. Text
    /// arguments sit inside single quotes, while the numeric duration and latency do not.
    /// </summary>
    private const string QUEUE_NAME_PRM = "queue_name => '{0}'";
    private const string DESTINATION_PRM = "destination => '{0}'";
    private const string START_TIME_PRM = "start_time => TO_DATE('{0}')";
    private const string DURATION_PRM = "duration => {0}";
    private const string NEXT_TIME_PRM = "next_time => '{0}'";
    private const string LATENCY_PRM = "latency => {0}";
    private const string DESTINATION_QUEUE_PRM = "destination_queue => '{0}'";

    /// <summary>
    /// Statement skeleton; both placeholders are replaced in place inside the builder, so a fresh
    /// copy must be appended for every statement.
    /// </summary>
    private const string PROPAGATIONCMD = "BEGIN\n"+
      "DBMS_AQADM.<OPERATION>(\n"+
      "<PARAMSLIST>\n" + 
      "\t);\n" +
      "END;";
		
    private const string OPERATION = "<OPERATION>";
    private const string PARAMSLIST = "<PARAMSLIST>";
    #endregion

    // StringBuilder to hold the Dynamic SQL
    private StringBuilder expression = new StringBuilder(string.Empty,300);

    // ArrayList to hold the various fragments of the command.
    private ArrayList paramList = new ArrayList(7);

    internal PropagationSqlGenerator()
    {}

    /// <summary>
    /// Resets the shared state for a new statement. Example: InitStatement(DROP) leaves
    /// "BEGIN\nDBMS_AQADM.UNSCHEDULE_PROPAGATION(\n&lt;PARAMSLIST&gt;\n\t);\nEND;" and an empty
    /// list. Without this call the builder would still hold the previous statement, whose
    /// placeholder is already gone, so the later Replace would change nothing.
    /// </summary>
    internal void InitStatement(string operation)
    {
      // Setting Length to zero empties the builder but keeps its 300-character capacity.
      expression.Length = 0;
      expression.Append(PROPAGATIONCMD);
      expression.Replace(OPERATION,operation);
      paramList.Clear();
    }

    /// <summary>
    /// Builds the SCHEDULE_PROPAGATION call. The queue_name argument comes from the parent queue,
    /// not from the propagation. Each optional argument is added only when it differs from its
    /// unset marker (null, or -1 for duration and latency, which matches the PropagationAttributes
    /// defaults), so DBMS_AQADM defaults apply to the rest.
    /// </summary>
    internal string GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
    {			InitStatement(CREATE);

      // obj must be a Propagation: for any other type the as-cast gives null, and the first use of
      // prop throws.
      Propagation prop = obj as Propagation;

      // Propagation is created on a queue, this must be specified as
      // parent.name
      paramList.Add(string.Format(QUEUE_NAME_PRM,
        Utils.GetQualifiedName(obj.m_parent.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
        Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName), checkRequired, appendSchemaName)));

      // unless the destination is local, the destination DB needs to be set
      if ((prop.DestinationDB != null) && (prop.DestinationDB.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        // destination carries the database-link part; it is omitted when DestinationDB is null or
        // AQ$_LOCAL.
        paramList.Add(string.Format(DESTINATION_PRM, Utils.EscapeSpecialStringLiteralCharacters(prop.DestinationDB)));
      }
      if (prop.StartTime != null)
      {
        // The start time passes through OracleDate, so the text inside TO_DATE is whatever
        // OracleDate.ToString produces for that value.
        OracleDate oraDate = new OracleDate(prop.StartTime.Value);
        paramList.Add(string.Format(START_TIME_PRM, oraDate.ToString()));
      }
      if (prop.Duration != -1)
      {
        paramList.Add(string.Format(DURATION_PRM, prop.Duration.ToString()));
      }
      if (prop.NextTime != null)
      {
        paramList.Add(string.Format(NEXT_TIME_PRM, Utils.EscapeSpecialStringLiteralCharacters(prop.NextTime)));
      }
      if (prop.Latency != -1)
      {
        paramList.Add(string.Format(LATENCY_PRM, prop.Latency));
      }

      // destination_queue is written only on connections at or above Ora10gR2, and only for a
      // non-local queue. The null test reads the property and the local test reads the field, but
      // both return m_currAttributes.m_destinationQueue.
      if ((obj.m_conn.DBVersion >= DatabaseVersion.Ora10gR2) 
        && (prop.DestinationQueue != null) 
        && (prop.m_currAttributes.m_destinationQueue.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        string destQSchema = string.Empty; 
        string destQName = string.Empty;
        Utils.ExtractOwnerAndName(prop.DestinationQueue, out destQSchema, out destQName);

        // A destination queue given without a schema part takes the parent queue's owner schema.
        // GetQualifiedName is then called with appendSchemaName forced to true, so the argument
        // always names both schema and queue.
        if (destQSchema.Length == 0)
        {
          destQSchema = obj.m_parent.InternalOwnerSchemaName;
        }
        paramList.Add(string.Format(DESTINATION_QUEUE_PRM, Utils.GetQualifiedName(obj.m_parent.m_conn, 
          Utils.EscapeSpecialStringLiteralCharacters(destQSchema),
          Utils.EscapeSpecialStringLiteralCharacters(destQName), checkRequired, true)));
      }
      // GetParameters joins the fragments, and the result replaces the placeholder; the builder
      // keeps this text until the next InitStatement.
      return expression.Replace(PARAMSLIST,OmoSQLGenerator.GetParameters(paramList)).ToString();
    }

    /// <summary>
    /// Builds ALTER_PROPAGATION_SCHEDULE. Arguments are collected only when the object is Modified
    /// and a saved copy of its attributes exists. Otherwise paramList stays empty, and the
    /// placeholder is filled with whatever GetParameters returns for an empty list. Values are not
    /// compared with m_dbAttributes, so the current values are sent whether or not they changed.
    /// </summary>
    internal string GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
    {
      InitStatement(ALTER);
      Propagation prop = obj as Propagation;

      if ((obj.m_internalState == InternalObjectState.Modified) && (prop.m_dbAttributes != null))
      {
        // queue name needs to be schema.queue_name for queue_schedules
        // view. but only name for the all_queue_schedules
        paramList.Add(string.Format(QUEUE_NAME_PRM,
          Utils.GetQualifiedName(obj.m_parent.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
          Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName), checkRequired, appendSchemaName)));

        if ((prop.DestinationDB != null) && (prop.DestinationDB.CompareTo(PROPAGATION_LOCAL) != 0))
        {
          paramList.Add(string.Format(DESTINATION_PRM, Utils.EscapeSpecialStringLiteralCharacters(prop.DestinationDB)));
        }
        if (prop.m_currAttributes.m_duration != -1)
        {
          paramList.Add(string.Format(DURATION_PRM, prop.Duration.ToString()));
        }
        // next_time is always written. A null NextTime becomes next_time => '' because
        // string.Format writes a null argument as empty text.
        paramList.Add(string.Format(NEXT_TIME_PRM,
          prop.NextTime != null ? Utils.EscapeSpecialStringLiteralCharacters(prop.NextTime) : null));
        // Here the skip test is against 60 rather than -1, so any latency other than 60 is
        // written, including the -1 default.
        if (prop.m_currAttributes.m_latency != 60)
        {
          paramList.Add(string.Format(LATENCY_PRM, prop.Latency));
        }

        if ((obj.m_conn.DBVersion >= DatabaseVersion.Ora10gR2) 
          && (prop.m_currAttributes.m_destinationQueue != null) 
          && (prop.m_currAttributes.m_destinationQueue.CompareTo(PROPAGATION_LOCAL) != 0))
        {
          // the destination queue value is a schema.name combination
          // unless the schema is not specified in which case, it must
          // be the queue's own schema.
          string destQSchema = string.Empty; 
          string destQName = string.Empty;
          Utils.ExtractOwnerAndName(prop.DestinationQueue, out destQSchema, out destQName);

          if (destQSchema.Length == 0)
          {
            destQSchema = obj.m_parent.InternalOwnerSchemaName;
          }
          paramList.Add(string.Format(DESTINATION_QUEUE_PRM, 
            Utils.GetQualifiedName(obj.m_parent.m_conn, 
            Utils.EscapeSpecialStringLiteralCharacters(destQSchema),
            Utils.EscapeSpecialStringLiteralCharacters(destQName), checkRequired, true)));
        }
      }
      return expression.Replace(PARAMSLIST,OmoSQLGenerator.GetParameters(paramList)).ToString();
    }

    /// <summary>
    /// Builds UNSCHEDULE_PROPAGATION with only the arguments that identify the schedule: the source
    /// queue, the destination link and, from Ora10gR2 on, the destination queue. Window settings
    /// such as duration or latency are not sent.
    /// </summary>
    internal string GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
    {
      InitStatement(DROP);
      Propagation prop = obj as Propagation;

      paramList.Add(string.Format(QUEUE_NAME_PRM,
        Utils.GetQualifiedName(obj.m_parent.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
        Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName), checkRequired, appendSchemaName)));

      if ((prop.DestinationDB != null) && (prop.DestinationDB.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        paramList.Add(string.Format(DESTINATION_PRM, Utils.EscapeSpecialStringLiteralCharacters(prop.DestinationDB)));
      }
      if ((obj.m_conn.DBVersion >= DatabaseVersion.Ora10gR2) 
        && (prop.DestinationQueue != null) 
        && (prop.DestinationQueue.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        string destQSchema = string.Empty; 
        string destQName = string.Empty;
        Utils.ExtractOwnerAndName(prop.DestinationQueue, out destQSchema, out destQName);

        if (destQSchema.Length == 0)
        {
          destQSchema = obj.m_parent.InternalOwnerSchemaName;
        }
        paramList.Add(string.Format(DESTINATION_QUEUE_PRM, Utils.GetQualifiedName(obj.m_parent.m_conn, 
          Utils.EscapeSpecialStringLiteralCharacters(destQSchema),
          Utils.EscapeSpecialStringLiteralCharacters(destQName), checkRequired, true)));
      }
      return expression.Replace(PARAMSLIST,OmoSQLGenerator.GetParameters(paramList)).ToString();
    }
    /// <summary>
    /// Sends the same identifying arguments as the drop call, but under
    /// ENABLE_PROPAGATION_SCHEDULE. The Propagation's IsEnabled flag is neither read nor changed
    /// here.
    /// </summary>
    internal string GetEnableSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
    {
      InitStatement(ENABLE);
      Propagation prop = obj as Propagation;

      paramList.Add(string.Format(QUEUE_NAME_PRM,
        Utils.GetQualifiedName(obj.m_parent.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
        Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName), checkRequired, appendSchemaName)));

      if ((prop.DestinationDB != null) && (prop.DestinationDB.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        paramList.Add(string.Format(DESTINATION_PRM, Utils.EscapeSpecialStringLiteralCharacters(prop.DestinationDB)));
      }
      if ((obj.m_conn.DBVersion >= DatabaseVersion.Ora10gR2) 
        && (prop.DestinationQueue != null) 
        && (prop.DestinationQueue.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        string destQSchema = string.Empty; 
        string destQName = string.Empty;
        Utils.ExtractOwnerAndName(prop.DestinationQueue, out destQSchema, out destQName);

        if (destQSchema.Length == 0)
        {
          destQSchema = obj.m_parent.InternalOwnerSchemaName;
        }
        paramList.Add(string.Format(DESTINATION_QUEUE_PRM, Utils.GetQualifiedName(obj.m_parent.m_conn, 
          Utils.EscapeSpecialStringLiteralCharacters(destQSchema),
          Utils.EscapeSpecialStringLiteralCharacters(destQName), checkRequired, true)));
      }
      return expression.Replace(PARAMSLIST,OmoSQLGenerator.GetParameters(paramList)).ToString();
    }

    /// <summary>
    /// Mirrors the enable call under DISABLE_PROPAGATION_SCHEDULE, with the same source queue,
    /// destination link and version-gated destination queue arguments.
    /// </summary>
    internal string GetDisableSQLs (OmoObject obj, bool checkRequired, bool appendSchemaName)
    {
      InitStatement(DISABLE);
      Propagation prop = obj as Propagation;

      paramList.Add(string.Format(QUEUE_NAME_PRM,
        Utils.GetQualifiedName(obj.m_parent.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
        Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName), checkRequired, appendSchemaName)));

      if ((prop.DestinationDB != null) && (prop.DestinationDB.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        paramList.Add(string.Format(DESTINATION_PRM, Utils.EscapeSpecialStringLiteralCharacters(prop.DestinationDB)));
      }
      if ((obj.m_conn.DBVersion >= DatabaseVersion.Ora10gR2) 
        && (prop.DestinationQueue != null) 
        && (prop.DestinationQueue.CompareTo(PROPAGATION_LOCAL) != 0))
      {
        string destQSchema = string.Empty; 
        string destQName = string.Empty;
        Utils.ExtractOwnerAndName(prop.DestinationQueue, out destQSchema, out destQName);

        if (destQSchema.Length == 0)
        {
          destQSchema = obj.m_parent.InternalOwnerSchemaName;
        }
        paramList.Add(string.Format(DESTINATION_QUEUE_PRM, Utils.GetQualifiedName(obj.m_parent.m_conn, 
          Utils.EscapeSpecialStringLiteralCharacters(destQSchema),
          Utils.EscapeSpecialStringLiteralCharacters(destQName), checkRequired, true)));
      }
      return expression.Replace(PARAMSLIST,OmoSQLGenerator.GetParameters(paramList)).ToString();
    }
  }
}
