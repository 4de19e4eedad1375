using System;
using System.Diagnostics;
using OracleInternal.ConnectionPool;
using OracleInternal.ServiceObjects;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The spans of the round trips OracleCommandImpl makes, and the trace context sent to the database.</summary>
  internal sealed partial class OracleActivitySource
  {
    /// <summary>Starts the span of one round trip of a command (null when nothing listens).</summary>
    internal object SpanStart(string operation, OracleConnectionImpl connectionImpl, OracleCommandImpl commandImpl, bool bRoundTrip)
    {
      if (RequireApplicationRootSpanCreation && Activity.Current == null)
        return null;
      Activity activity = s_activitySource.StartActivity(operation, ActivityKind.Client,
        commandImpl != null && commandImpl.m_parentActivity != null ? commandImpl.m_parentActivity.Context : default(ActivityContext));
      if (activity == null)
        return null;
      activity.SetTag("db.system", "oracle");
      if (bRoundTrip)
        activity.SetTag("db.operation", operation);
      return activity;
    }

    /// <summary>
    /// Starts the span of a connect or open (null when nothing listens): under the open span when
    /// one is given, with the connection's server and user when connection-level attributes are on.
    /// </summary>
    internal object SpanStart(string operation, OracleConnectionImpl connectionImpl, OracleCommandImpl commandImpl,
      ConnectionString cs, object parentActivity = null)
    {
      if (RequireApplicationRootSpanCreation && Activity.Current == null && parentActivity == null)
        return null;
      Activity parent = parentActivity as Activity;
      Activity activity = s_activitySource.StartActivity(operation, ActivityKind.Client,
        parent != null ? parent.Context : default(ActivityContext));
      if (activity == null)
        return null;
      activity.SetTag("db.system", "oracle");
      if (EnableConnectionLevelAttributes && cs != null)
      {
        activity.SetTag("server.address", cs.m_host);
        activity.SetTag("server.port", cs.m_port);
        activity.SetTag("db.user", cs.m_userId);
      }
      return activity;
    }

    /// <summary>A connect span starts a trace of its own, not under the caller's current activity.</summary>
    internal void SetNullToCurrentActivity()
    {
      Activity.Current = null;
    }

    /// <summary>Ends a span: with the SQL id and row count, or with the error.</summary>
    internal void SpanStop(ref object span, string stmtText = null, int? rowCount = null, OracleCommandImpl commandImpl = null,
      OracleConnection connection = null, OracleConnectionImpl dbConnection = null, Exception exception = null)
    {
      Activity activity = span as Activity;
      span = null;
      if (activity == null)
        return;
      if (!string.IsNullOrEmpty(stmtText))
        activity.SetTag("db.oracle.sql_id", stmtText);
      SpanStop(activity, rowCount ?? -1, exception);
    }

    /// <summary>Time since a Stopwatch timestamp, in ticks.</summary>
    internal long CalculateDuration(long startTimestamp)
    {
      return (long)((Stopwatch.GetTimestamp() - startTimestamp) * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency));
    }

    /// <summary>The trace context goes to the database when the connection enabled database tracing.</summary>
    internal bool IsSendingTraceCtxEnabled(OracleConnectionImpl connectionImpl)
    {
      return connectionImpl != null && connectionImpl.m_endToEndMetrics != null
        && string.Equals(connectionImpl.m_endToEndMetrics[7], bool.TrueString, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The application context of the next call carries the activity's trace parent.</summary>
    internal void AddTraceContext(Activity activity, OracleConnectionImpl connectionImpl)
    {
      connectionImpl.m_traceParent = activity.Id;
    }
  }
}
