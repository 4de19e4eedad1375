using System;
using System.Data;
using System.Diagnostics;
using Oracle.ManagedDataAccess.OpenTelemetry;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The driver's OpenTelemetry tracing: spans of database calls under the activity source
  /// "Oracle.ManagedDataAccess.Core". Set (with its switches) on OracleCommand.OracleActivitySource
  /// by the OpenTelemetry plug-in; no spans are made while it is not set.
  /// </summary>
  internal sealed partial class OracleActivitySource
  {
    internal const string SourceName = "Oracle.ManagedDataAccess.Core";
    static readonly ActivitySource s_activitySource = new ActivitySource(SourceName);

    public bool EnableConnectionLevelAttributes { get; set; }
    public bool SetDbStatementForStoredProcedure { get; set; } = true;
    public bool SetDbStatementForText { get; set; }
    public bool RecordException { get; set; }
    public bool InstrumentOracleDataReaderRead { get; set; }
    public bool RequireApplicationRootSpanCreation { get; set; }
    public bool EnableDBRoundTripTracing { get; set; } = true;
    public EnableOpenCloseTracing EnableOpenCloseTracing { get; set; }
    public bool AddDBInfoToDisplayName { get; set; }
    public bool EnableSqlIdTracing { get; set; }

    /// <summary>
    /// Starts the span of one call (null when nothing listens, or when a root span is required and
    /// the application has none).
    /// </summary>
    internal Activity SpanStart(string operation, OracleConnection conn, string sqlText, CommandType commandType)
    {
      if (RequireApplicationRootSpanCreation && Activity.Current == null)
        return null;
      Activity activity = s_activitySource.StartActivity(operation, ActivityKind.Client);
      if (activity == null)
        return activity;
      string dbName = conn == null ? null : conn.Database;
      if (AddDBInfoToDisplayName && !string.IsNullOrEmpty(dbName))
        activity.DisplayName = operation + " " + dbName;
      activity.SetTag("db.system", "oracle");
      if (!string.IsNullOrEmpty(dbName))
        activity.SetTag("db.name", dbName);
      if (EnableConnectionLevelAttributes && conn != null && conn.m_cs != null)
      {
        activity.SetTag("server.address", conn.m_cs.m_host);
        activity.SetTag("server.port", conn.m_cs.m_port);
        activity.SetTag("db.user", conn.m_cs.m_userId);
      }
      if (sqlText != null &&
          ((commandType == CommandType.StoredProcedure && SetDbStatementForStoredProcedure) ||
           (commandType != CommandType.StoredProcedure && SetDbStatementForText)))
        activity.SetTag("db.statement", sqlText);
      return activity;
    }

    /// <summary>Ends a span: with the row count, or with the error (recorded when RecordException).</summary>
    internal void SpanStop(Activity activity, int rowCount, Exception exception)
    {
      if (activity == null)
        return;
      if (exception != null)
      {
        activity.SetStatus(ActivityStatusCode.Error, exception.Message);
        if (RecordException)
        {
          ActivityTagsCollection tags = new ActivityTagsCollection();
          tags["exception.type"] = exception.GetType().FullName;
          tags["exception.message"] = exception.Message;
          tags["exception.stacktrace"] = exception.ToString();
          activity.AddEvent(new ActivityEvent("exception", default(DateTimeOffset), tags));
        }
      }
      else if (rowCount >= 0)
        activity.SetTag("db.response.returned_rows", rowCount);
      activity.Stop();
    }
  }
}
