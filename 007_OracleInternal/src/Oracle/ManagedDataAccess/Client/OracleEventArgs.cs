/*
 * Defines the argument objects passed to the provider's events: connection open, info messages,
 * failover, high-availability events, change notifications, token refresh, data adapter row
 * updates and bulk copy progress. Most of them expose public read-only properties over internal
 * fields that provider code fills, either through internal constructors or, for the
 * high-availability and notification arguments, by setting the fields after an empty constructor.
 * A few also carry a value back from the handler: the token refresh arguments take an AccessToken,
 * and the bulk copy arguments take Abort.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>Passed to OracleConnection.ConnectionOpen after a connection opens.</summary>
  public sealed class OracleConnectionOpenEventArgs : EventArgs
  {
    internal OracleConnection m_connection;
    internal OracleConnectionOpenReason m_reason;
    /// <summary>
    /// This overload leaves m_reason at the enum's default value; no public property exposes the
    /// reason.
    /// </summary>
    internal OracleConnectionOpenEventArgs(OracleConnection connection) { m_connection = connection; }
    internal OracleConnectionOpenEventArgs(OracleConnection connection, OracleConnectionOpenReason reason) { m_connection = connection; m_reason = reason; }
    public OracleConnection Connection { get { return m_connection; } }
  }

  /// <summary>Warnings the database sent with a call.</summary>
  public sealed class OracleInfoMessageEventArgs : EventArgs
  {
    internal OracleErrorCollection m_errors;
    internal string m_source;
    internal OracleInfoMessageEventArgs(OracleErrorCollection errors, string source) { m_errors = errors; m_source = source; }
    public OracleErrorCollection Errors { get { return m_errors; } }
    public string Source { get { return m_source; } }
    /// <summary>
    /// The first error's text, or null when the collection is null or empty.
    /// </summary>
    public string Message { get { return m_errors != null && m_errors.Count > 0 ? m_errors[0].Message : null; } }
  }

  /// <summary>Passed to the failover callback while a connection fails over.</summary>
  public sealed class OracleFailoverEventArgs : EventArgs
  {
    internal OracleFailoverType m_failoverType;
    internal OracleFailoverEvent m_failoverEvent;
    internal OracleFailoverEventArgs(OracleFailoverType failoverType, OracleFailoverEvent failoverEvent)
    {
      m_failoverType = failoverType;
      m_failoverEvent = failoverEvent;
    }
    public OracleFailoverType FailoverType { get { return m_failoverType; } }
    public OracleFailoverEvent FailoverEvent { get { return m_failoverEvent; } }
  }

  /// <summary>A high-availability event (service or instance up/down).</summary>
  public sealed class OracleHAEventArgs : EventArgs
  {
    internal OracleHAEventSource m_source;
    internal OracleHAEventStatus m_status;
    internal string m_serviceName;
    internal string m_databaseName;
    internal string m_instanceName;
    internal string m_hostName;
    internal DateTime m_eventTime;
    /// <summary>
    /// The empty constructor leaves every field for its creator to set, so fields that are never
    /// assigned read as null or default(DateTime).
    /// </summary>
    internal OracleHAEventArgs() { }
    public OracleHAEventSource Source { get { return m_source; } }
    public OracleHAEventStatus Status { get { return m_status; } }
    public string ServiceName { get { return m_serviceName; } }
    public string DatabaseName { get { return m_databaseName; } }
    public string InstanceName { get { return m_instanceName; } }
    public string HostName { get { return m_hostName; } }
    public DateTime EventTime { get { return m_eventTime; } }
  }

  /// <summary>A change notification for registered queries.</summary>
  public sealed class OracleNotificationEventArgs : EventArgs
  {
    internal OracleNotificationType m_type;
    internal OracleNotificationInfo m_info;
    internal OracleNotificationSource m_source;
    internal DataTable m_details;
    /// <summary>
    /// Same pattern as the high-availability arguments: the fields are filled after construction,
    /// and Details stays null unless it is assigned.
    /// </summary>
    internal OracleNotificationEventArgs() { }
    public OracleNotificationType Type { get { return m_type; } }
    public OracleNotificationInfo Info { get { return m_info; } }
    public OracleNotificationSource Source { get { return m_source; } }
    public DataTable Details { get { return m_details; } }
  }

  /// <summary>Asks the application for a fresh access token.</summary>
  public sealed class OracleRefreshAccessTokenEventArgs : EventArgs
  {
    internal OracleRefreshAccessTokenEventArgs() { }
    /// <summary>
    /// Settable, so a handler can hand the token back through the arguments; it stays null until
    /// one is assigned.
    /// </summary>
    public OracleAccessToken AccessToken { get; set; }
  }

  /// <summary>Passed while the data adapter updates a row.</summary>
  public sealed class OracleRowUpdatingEventArgs : RowUpdatingEventArgs
  {
    /// <summary>
    /// Only passes its arguments on to the base class and adds no members.
    /// </summary>
    public OracleRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
      : base(row, command, statementType, tableMapping) { }
  }

  /// <summary>Passed after the data adapter updated a row.</summary>
  public sealed class OracleRowUpdatedEventArgs : RowUpdatedEventArgs
  {
    /// <summary>
    /// Like the updating arguments, it only forwards to the base class.
    /// </summary>
    public OracleRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
      : base(row, command, statementType, tableMapping) { }
  }

  /// <summary>Progress of a bulk copy.</summary>
  public sealed class OracleRowsCopiedEventArgs : EventArgs
  {
    internal long m_rowsCopied;
    /// <summary>
    /// Public constructor: the row count is fixed here, while Abort starts false and is left for
    /// the handler to set.
    /// </summary>
    public OracleRowsCopiedEventArgs(long rowsCopied) { m_rowsCopied = rowsCopied; }
    public long RowsCopied { get { return m_rowsCopied; } }
    public bool Abort { get; set; }
  }
}
